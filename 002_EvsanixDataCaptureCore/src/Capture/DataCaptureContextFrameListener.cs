namespace Evsanix.DataCapture.Core.Capture
{
    using Foundation;
    using ObjCRuntime;

    using Evsanix.DataCapture.Core.Data;

    /// <summary>
    /// The DataCaptureContextFrameListener class can be used to get notified when frames are being processed.
    /// </summary>
    [Protocol]
    [BaseType(typeof(NSObject), Name = "SDCDataCaptureContextFrameListener")]
    interface DataCaptureContextFrameListener
    {
        /// <summary>
        /// Called when the frame is received by <see cref="DataCaptureContext"/> and before being passed to 
        /// <see cref="DataCaptureMode"/>.
        /// </summary>
        /// <param name="context">A context that is sending the updates.</param>
        /// <param name="frameData">Data being processed.</param>
        [Abstract]
        [Export("context:willProcessFrame:")]
        void OnFrameProcessingStarted(DataCaptureContext context, IFrameData frameData);

        /// <summary>
        /// Called when the frame processing is finished by any of the <see cref="DataCaptureMode"/>.
        /// </summary>
        /// <param name="context">A context that is sending the updates.</param>
        /// <param name="frameData">Data being processed.</param>
        [Abstract]
        [Export("context:didProcessFrame:")]
        void OnFrameProcessingFinished(DataCaptureContext context, IFrameData frameData);
    }
}
