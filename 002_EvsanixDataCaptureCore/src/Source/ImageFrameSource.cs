/*
 * Binds the native SDCImageFrameSource as an IFrameSource, with the same listener and state-switch
 * flow as Camera but without torch or settings members. Listeners are registered together with the
 * main dispatch queue. A state switch records the desired state and starts the matching native
 * transition with a finish callback. A task continuation then turns that callback's outcome into
 * the success flag passed to the caller.
 */
using System;
using System.Threading.Tasks;
using Foundation;
using UIKit;
using CoreFoundation;

using Evsanix.DataCapture.Core.Data;
using Evsanix.DataCapture.Core.Error;
using Evsanix.DataCapture.Core.Json;

using ObjCRuntime;

using Evsanix.DataCapture.Core.Serialization;

namespace Evsanix.DataCapture.Core.Source
{
    [Register("SDCImageFrameSource", true)]
    public sealed partial class ImageFrameSource : NSObject, IFrameSource
    {
        private static readonly IntPtr class_ptr = Class.GetHandle("SDCImageFrameSource");

        public override IntPtr ClassHandle => class_ptr;

        protected ImageFrameSource(NSObjectFlag t) : base(t) { }

        protected internal ImageFrameSource(IntPtr handle) : base(handle) { }

        [Export("addListener:")]
        public void AddListener(IFrameSourceListener listener)
        {
            // The listener object is passed as both arguments with the main dispatch queue, and
            // RemoveListener takes that same instance to unregister it.
            Listeners.Add(listener, listener, DispatchQueue.MainQueue);
        }

        [Export("removeListener:")]
        public void RemoveListener(IFrameSourceListener listener)
        {
            Listeners.Remove(listener);
        }

        [Export("switchToDesiredState:")]
        internal void SwitchToDesiredState(FrameSourceState state) { }

        [Export("switchToDesiredState:completionHandler:")]
        public void SwitchToDesiredState(FrameSourceState state, Action<bool> completionHandler)
        {
            SetDesiredState(state);
            var tcs = new TaskCompletionSource<bool>();
            // An NSError faults the task with a CoreException, otherwise the task completes with
            // the reported success flag. TrySet keeps a repeated callback from throwing on an
            // already completed task.
            var handler = new FinishCallbackHandler<bool>((success, error, context) =>
            {
                if (error != null)
                {
                    var ex = CoreException.FromSwiftError(error);
                    tcs.TrySetException(ex);
                }
                else
                {
                    tcs.TrySetResult(success);
                }
            });

            // Only On and Off start a native transition, each with the handler built above.
            switch (state)
            {
                case FrameSourceState.On:
                    SetStateOnFinished(finishCallback: handler);
                    break;
                case FrameSourceState.Off:
                    SetStateOffFinished(finishCallback: handler);
                    break;
            }

            // A native error is observed here and completionHandler is called with false.
            tcs.Task.ContinueWith((obj) =>
            {
                // The && short-circuits, so Result is not read on a faulted task. For example, an
                // error gives false, and success false with no error also gives false.
                completionHandler(obj.Exception == null && obj.Result);
            });
        }

        [Export("currentState")]
        public FrameSourceState CurrentState { get => NativeFrameSource.CurrentState(this); }

        [Export("desiredState")]
        public FrameSourceState DesiredState { get => NativeFrameSource.DesiredState(this); }

        /// <summary>
        /// The native object is deleted, then the base disposal runs.
        /// </summary>
        protected sealed override void Dispose(bool disposing)
        {
            Delete();
            base.Dispose(disposing);
        }
    }
}
