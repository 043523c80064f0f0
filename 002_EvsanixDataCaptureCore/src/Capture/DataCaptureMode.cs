namespace Evsanix.DataCapture.Core.Capture
{
    using Foundation;
    using ObjCRuntime;

    /// <summary> 
    /// Abstract base class for data capture modes. Data capture modes are attached to a data capture context
    /// and control the capture process.
    /// </summary>
    [Protocol]
    [BaseType(typeof(NSObject), Name = "SDCDataCaptureMode")]
    interface DataCaptureMode
    {
        /// <summary>
        /// Parent context of this mode.
        /// </summary>
        [Abstract]
        [Export("context")]
        DataCaptureContext Context { get; }

        /// <summary>
        /// Indicates whether the mode is enabled.
        /// </summary>
        [Abstract]
        [Export("enabled")]
        bool Enabled { [Bind("isEnabled")] get; set; }
    }
}
