/*
 * Declares the callbacks a frame source makes to its listeners: a frame was output, observation
 * started, observation stopped, and the state changed. FrameSourceListener is an abstract base
 * registered as SDCFrameSourceListener whose members carry the native selectors. A subclass that
 * overrides them is therefore called back from native code.
 */
using System;
using Foundation;
using ObjCRuntime;

using Evsanix.DataCapture.Core.Data;
using Evsanix.DataCapture.Core.Serialization;

namespace Evsanix.DataCapture.Core.Source
{
    public interface IFrameSourceListener
    {
        void OnFrameOutput(IFrameSource frameSource, IFrameData frameData);

        void OnObservationStarted(IFrameSource frameSource);

        void OnObservationStopped(IFrameSource frameSource);

        void OnStateChanged(IFrameSource frameSource, FrameSourceState state);
    }

    [Register("SDCFrameSourceListener", true)]
    public abstract class FrameSourceListener : NSObject, IFrameSourceListener
    {
        private static readonly IntPtr class_ptr = Class.GetHandle("SDCFrameSourceListener");

        public sealed override IntPtr ClassHandle => class_ptr;

        [Export("init")]
        protected FrameSourceListener() { }

        protected FrameSourceListener(NSObjectFlag t) : base(t) { }

        protected internal FrameSourceListener(IntPtr handle) : base(handle) { }

        /// <summary>
        /// Called for each output frame with the source and that frame's data.
        /// </summary>
        [Export("frameSource:didOutputFrame:")]
        public abstract void OnFrameOutput(IFrameSource frameSource, IFrameData frameData);

        /// <summary>
        /// The start and stop callbacks carry only the source.
        /// </summary>
        [Export("didStartObservingFrameSource:")]
        public abstract void OnObservationStarted(IFrameSource frameSource);

        [Export("didStopObservingFrameSource:")]
        public abstract void OnObservationStopped(IFrameSource frameSource);

        /// <summary>
        /// The new state arrives as an argument, so the listener does not need to read
        /// CurrentState.
        /// </summary>
        [Export("frameSource:didChangeState:")]
        public abstract void OnStateChanged(IFrameSource frameSource, FrameSourceState state);
    }
}
