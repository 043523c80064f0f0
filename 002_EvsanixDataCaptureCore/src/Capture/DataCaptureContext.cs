namespace Evsanix.DataCapture.Core.Capture
{
    using System;

    using Foundation;
    using ObjCRuntime;

    using Evsanix.DataCapture.Core.License;
    using Evsanix.DataCapture.Core.Source;

    /// <summary>
    /// Responsible for connecting all objects of Data Capture SDK. It provides acces to <see cref="IFrameSource"/> and
    /// <see cref="License.LicenseInfo"/>. It's also responsible for notifying all
    /// <see cref="DataCaptureMode"/>s objects and its own listeners (<see cref="DataCaptureContextListener"/> and
    /// <see cref="DataCaptureContextFrameListener"/>).
    /// </summary> 
    [BaseType(typeof(NSObject), Name = "SDCDataCaptureContext")]
    [DisableDefaultCtor]
    interface DataCaptureContext
    {
        /// <summary>
        /// The identifier of the device.
        /// </summary>
        [Static]
        [Export("deviceID")]
        string DeviceId { get; }

        /// <summary>
        /// The frame source currently used by the context.
        /// </summary>
        [Export("frameSource")]
        IFrameSource FrameSource { get; }

        /// <summary>
        /// Information about the license used by the context.
        /// </summary>
        [Export("licenseInfo")]
        LicenseInfo LicenseInfo { get; }

        /// <summary>
        /// Adds a frame listener to the context.
        /// </summary>
        /// <param name="listener">The listener to add.</param>
        [Export("addFrameListener:")]
        void AddFrameListener(IDataCaptureContextFrameListener listener);

        /// <summary>
        /// Adds a listener to the context.
        /// </summary>
        /// <param name="listener">The listener to add.</param>
        [Export("addListener:")]
        void AddListener(IDataCaptureContextListener listener);

        /// <summary>
        /// Adds a data capture mode to the context.
        /// </summary>
        /// <param name="mode">The mode to add.</param>
        [Export("addMode:")]
        void AddMode(IDataCaptureMode mode);

        /// <summary>
        /// Releases the context.
        /// </summary>
        [Export("dispose")]
        void Release();

        /// <summary>
        /// Removes all data capture modes from the context.
        /// </summary>
        [Export("removeAllModes")]
        void RemoveAllModes();

        /// <summary>
        /// Removes a frame listener from the context.
        /// </summary>
        /// <param name="listener">The listener to remove.</param>
        [Export("removeFrameListener:")]
        void RemoveFrameListener(IDataCaptureContextFrameListener listener);

        /// <summary>
        /// Removes a listener from the context.
        /// </summary>
        /// <param name="listener">The listener to remove.</param>
        [Export("removeListener:")]
        void RemoveListener(IDataCaptureContextListener listener);

        /// <summary>
        /// Removes a data capture mode from the context.
        /// </summary>
        /// <param name="mode">The mode to remove.</param>
        [Export("removeMode:")]
        void RemoveMode(IDataCaptureMode mode);

        /// <summary>
        /// Sets the frame source of the context.
        /// </summary>
        /// <param name="frameSource">The new frame source.</param>
        /// <param name="completionHandler">Called when the frame source has been set.</param>
        [Internal]
        [Async]
        [Export("setFrameSource:completionHandler:")]
        void SetFrameSource(IFrameSource frameSource, Action completionHandler);
    }
}
