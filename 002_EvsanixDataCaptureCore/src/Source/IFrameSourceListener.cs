namespace Evsanix.DataCapture.Core.Source
{
    using Foundation;
    using ObjCRuntime;

    using Evsanix.DataCapture.Core.Data;

    /// <summary>
    /// Can be used to get notified about the changes of a frame source.
    /// </summary>
    [Protocol]
    interface FrameSourceListener
    {
        /// <summary>
        /// Called when the state of the frame source changes.
        /// </summary>
        /// <param name="source">The frame source that is sending the updates.</param>
        /// <param name="newState">The new state.</param>
        [Abstract]
        [Export("frameSource:didChangeState:")]
        void OnStateChanged(IFrameSource source, FrameSourceState newState);

        /// <summary>
        /// Called when the frame source outputs a frame.
        /// </summary>
        /// <param name="source">The frame source that is sending the updates.</param>
        /// <param name="frame">The frame that was output.</param>
        [Abstract]
        [Export("frameSource:didOutputFrame:")]
        void OnFrameOutput(IFrameSource source, IFrameData frame);

        /// <summary>
        /// Called when observation begins.
        /// </summary>
        /// <param name="source">The observed frame source.</param>
        [Abstract]
        [Export("didStartObservingFrameSource:")]
        void OnObservationStarted(IFrameSource source);

        /// <summary>
        /// Called when observation ends.
        /// </summary>
        /// <param name="source">The observed frame source.</param>
        [Abstract]
        [Export("didStopObservingFrameSource:")]
        void OnObservationStopped(IFrameSource source);
    }

    /// <summary>
    /// This empty interface is the parameter type for FrameSource.AddListener and RemoveListener.
    /// Each listener gets OnObservationStarted and OnObservationStopped callbacks around its state
    /// and frame callbacks, and it receives the source with each call so one listener can watch
    /// several sources.
    /// </summary>
    interface IFrameSourceListener
    {
    }
}
