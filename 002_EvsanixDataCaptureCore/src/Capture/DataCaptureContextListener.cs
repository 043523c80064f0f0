namespace Evsanix.DataCapture.Core.Capture
{
    using Foundation;
    using ObjCRuntime;

    using Evsanix.DataCapture.Core.Common;
    using Evsanix.DataCapture.Core.Source;

    /// <summary>
    /// The DataCaptureContextListener class can be used to get notified about the changes in certain states of 
    /// <see cref="DataCaptureContext"/>.
    /// </summary>
    [Protocol]
    [BaseType(typeof(NSObject), Name = "SDCDataCaptureContextListener")]
    interface DataCaptureContextListener
    {
        /// <summary>
        /// The method is called when the frame source of <see cref="DataCaptureContext"/> instance is changed.
        /// </summary>
        /// <param name="context">A context that is sending the updates.</param>
        /// <param name="frameSource">New frame source.</param>
        [Abstract]
        [Export("context:didChangeFrameSource:")]
        void OnFrameSourceChanged(DataCaptureContext context, IFrameSource frameSource);

        /// <summary>
        /// Tells the receiver that a new <see cref="DataCaptureMode"/> is added to the context.
        /// </summary>
        /// <param name="context">A context that is sending the updates.</param>
        /// <param name="mode">Data Capture mode that was added to the context.</param>
        [Abstract]
        [Export("context:didAddMode:")]
        void OnModeAdded(DataCaptureContext context, IDataCaptureMode mode);

        /// <summary>
        /// Tells the receiver that a <see cref="DataCaptureMode"/> is removed from the context.
        /// </summary>
        /// <param name="context">A context that is sending the updates.</param>
        /// <param name="mode">Data Capture mode that was removed from the context.</param>
        [Abstract]
        [Export("context:didRemoveMode:")]
        void OnModeRemoved(DataCaptureContext context, IDataCaptureMode mode);

        /// <summary>
        /// Called when observation begins.
        /// </summary>
        /// <param name="context">Instance of <see cref="DataCaptureContext"/> start observing of.</param>
        [Abstract]
        [Export("didStartObservingContext:")]
        void OnObservationStarted(DataCaptureContext context);

        /// <summary>
        /// Called when observation ends.
        /// </summary>
        /// <param name="context">Instance of <see cref="DataCaptureContext"/> stop observing of.</param>
        [Abstract]
        [Export("didStopObservingContext:")]
        void OnObservationStopped(DataCaptureContext context);

        /// <summary>
        /// Callback called when the state of <see cref="DataCaptureContext"/> changes.
        /// </summary>
        /// <param name="context">A context that is sending the updates.</param>
        /// <param name="newStatus">New context status.</param>
        [Abstract]
        [Export("context:didChangeStatus:")]
        void OnStatusChanged(DataCaptureContext context, ContextStatus newStatus);
    }
}
