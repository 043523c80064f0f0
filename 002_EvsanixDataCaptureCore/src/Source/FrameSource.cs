/*
 * Defines the contract every frame source follows: report its current and desired state, accept
 * and remove listeners, and switch to a desired state with a completion handler that receives a
 * success flag. FrameSource is an abstract base that registers those members under the
 * SDCFrameSource selectors, so a subclass only supplies the bodies.
 */
using System;
using Foundation;
using ObjCRuntime;

using Evsanix.DataCapture.Core.Serialization;
using Evsanix.DataCapture.Core.Data;

namespace Evsanix.DataCapture.Core.Source
{
    public interface IFrameSource
    {
        FrameSourceState CurrentState { get; }

        FrameSourceState DesiredState { get; }

        void AddListener(IFrameSourceListener listener);

        void RemoveListener(IFrameSourceListener listener);

        /// <summary>
        /// The implementations shown pass true only when the native switch reported success and no
        /// error.
        /// </summary>
        void SwitchToDesiredState(FrameSourceState state, Action<bool> completionHandler);
    }

    [Register("SDCFrameSource", true)]
    public abstract class FrameSource : NSObject, IFrameSource
    {
        private static readonly IntPtr class_ptr = Class.GetHandle("SDCFrameSource");

        /// <summary>
        /// Sealed, so a subclass cannot change the native class it is bound to.
        /// </summary>
        public sealed override IntPtr ClassHandle => class_ptr;

        [Export("init")]
        protected FrameSource() {}

        protected FrameSource(NSObjectFlag t) : base(t) { }

        protected internal FrameSource(IntPtr handle) : base(handle) { }

        [Export("addListener:")]
        public abstract void AddListener(IFrameSourceListener listener);

        [Export("removeListener:")]
        public abstract void RemoveListener(IFrameSourceListener listener);

        [Export("switchToDesiredState:completionHandler:")]
        public abstract void SwitchToDesiredState(FrameSourceState state, Action<bool> completionHandler);

        [Export("currentState")]
        public abstract FrameSourceState CurrentState { get; }

        [Export("desiredState")]
        public abstract FrameSourceState DesiredState { get; }
    }
}
