namespace Evsanix.DataCapture.Core.Capture
{
    using Foundation;
    using ObjCRuntime;

    /// <summary>
    /// The <c>DataCaptureVersion</c> class can be used to obtain the SDK version.
    /// </summary>
    [BaseType(typeof(NSObject), Name = "SDCDataCaptureVersion")]
    [DisableDefaultCtor]
    interface DataCaptureVersion
    {
        /// <summary>
        /// Get the version of the SDK in the form of a String.
        /// </summary>
        [Static]
        [Export("version")]
        string Version { get; }
    }
}
