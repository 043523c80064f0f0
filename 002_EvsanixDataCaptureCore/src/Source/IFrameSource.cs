namespace Evsanix.DataCapture.Core.Source
{
    using System;

    using Foundation;
    using ObjCRuntime;

    /// <summary>
    /// A source of frames for the data capture context.
    /// </summary>
    [Protocol]
    interface FrameSource
    {
        /// <summary>
        /// Switches the frame source to the given state.
        /// </summary>
        /// <param name="state">The desired state.</param>
        /// <param name="completionHandler">Called with the outcome of the switch.</param>
        [Abstract]
        [Export("switchToDesiredState:completionHandler:")]
        void SwitchToDesiredState(FrameSourceState state, Action<bool> completionHandler);

        /// <summary>
        /// Adds a listener to the frame source.
        /// </summary>
        /// <param name="listener">The listener to add.</param>
        [Abstract]
        [Export("addListener:")]
        void AddListener(IFrameSourceListener listener);

        /// <summary>
        /// Removes a listener from the frame source.
        /// </summary>
        /// <param name="listener">The listener to remove.</param>
        [Abstract]
        [Export("removeListener:")]
        void RemoveListener(IFrameSourceListener listener);

        /// <summary>
        /// The state the frame source should be in.
        /// </summary>
        [Abstract]
        [Export("desiredState")]
        FrameSourceState DesiredState { get; }

        /// <summary>
        /// The state the frame source is in.
        /// </summary>
        [Abstract]
        [Export("currentState")]
        FrameSourceState CurrentState { get; }
    }

    /// <summary>
    /// This empty interface is the type that DataCaptureContext and the listener callbacks use for
    /// frame sources. SwitchToDesiredState reports its outcome through a bool callback, and
    /// DesiredState can differ from CurrentState while a switch is in progress.
    /// </summary>
    interface IFrameSource
    {
    }
}
