namespace Evsanix.DataCapture.Core.Data
{
    using Foundation;
    using ObjCRuntime;

    using Evsanix.DataCapture.Core.Common.Graphics;

    /// <summary>
    /// Data of a single frame.
    /// </summary>
    [Protocol]
    interface FrameData
    {
        /// <summary>
        /// The image buffers of the frame.
        /// </summary>
        [Abstract]
        [Export("imageBuffers")]
        ImageBuffer[] ImageBuffers { get; }
    }

    /// <summary>
    /// The empty interface is the type used for frame parameters in listener callbacks, such as
    /// IFrameData in DataCaptureContextFrameListener.
    /// </summary>
    interface IFrameData
    {
    }
}
