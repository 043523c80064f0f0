/*
 * Binds the native SDCCamera as an IFrameSource and adds torch control, settings application and
 * JSON updates. State switches and settings changes finish asynchronously on the native side. Each
 * call builds a FinishCallbackHandler that completes a TaskCompletionSource, and a continuation on
 * that task then calls the caller's completion handler. Native errors arrive as NSError and are
 * turned into CoreException through CoreException.FromSwiftError.
 */
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;

using CoreFoundation;
using Foundation;
using ObjCRuntime;

using Evsanix.DataCapture.Core.Data;
using Evsanix.DataCapture.Core.Error;
using Evsanix.DataCapture.Core.Json;
using Evsanix.DataCapture.Core.Serialization;

namespace Evsanix.DataCapture.Core.Source
{
    [Register("SDCCamera", true)]
    public sealed partial class Camera : NSObject, IFrameSource
    {
        private static readonly IntPtr class_ptr = Class.GetHandle("SDCCamera");

        public override IntPtr ClassHandle => class_ptr;

        protected Camera(NSObjectFlag t) : base(t) { }

        protected internal Camera(IntPtr handle) : base(handle) { }

        [Export("addListener:")]
        public void AddListener(IFrameSourceListener listener)
        {
            // The same listener object is passed as both arguments along with the main dispatch
            // queue, and RemoveListener takes that same instance to unregister it.
            Listeners.Add(listener, listener, DispatchQueue.MainQueue);
        }

        [Export("addTorchListener:")]
        public void AddTorchListener(ITorchListener listener)
        {
            TorchListeners.Add(listener, listener, DispatchQueue.MainQueue);
        }

        [Export("removeListener:")]
        public void RemoveListener(IFrameSourceListener listener)
        {
            Listeners.Remove(listener);
        }

        [Export("removeTorchListener:")]
        public void RemoveTorchListener(ITorchListener listener)
        {
            TorchListeners.Remove(listener);
        }

        [Export("switchToDesiredState:completionHandler:")]
        public void SwitchToDesiredState(FrameSourceState state, Action<bool> completionHandler)
        {
            SetDesiredState(state);
            var tcs = new TaskCompletionSource<bool>();
            // Runs when the native transition finishes. An NSError faults the task with a
            // CoreException, otherwise the task completes with the reported success flag. TrySet
            // is used so that a second callback returns false on the already completed task
            // instead of throwing.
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
                // The && short-circuits, so Result is never read on a faulted task, where reading
                // it would throw. For example, an error gives false, and success true with no
                // error gives true.
                completionHandler(obj.Exception == null && obj.Result);
            });
        }

        [Export("applySettings:completionHandler:")]
        internal void ApplySettingsInternal(CameraSettings settings, Action completionHandler)
        {
            var tcs = new TaskCompletionSource<bool>();
            // The Void type argument carries no value, so only whether an error arrived decides
            // how the task completes.
            var handler = new FinishCallbackHandler<FinishCallbackHandler.Void>((arg1, error, data) =>
            {
                if (error == null)
                {
                    tcs.TrySetResult(true);
                }
                else
                {
                    var exception = CoreException.FromSwiftError(error);
                    tcs.TrySetException(exception);
                }
            });

            ApplySettingsCompletionHandler(settings, handler);

            // completionHandler runs once the task completes either way, so a failed apply still
            // calls it while the exception stays on the task.
            tcs.Task.ContinueWith((obj) =>
            {
                completionHandler();
            });
        }

        [Export("currentState")]
        public FrameSourceState CurrentState { get => NativeFrameSource.CurrentState(this); }

        [Export("desiredState")]
        public FrameSourceState DesiredState { get => NativeFrameSource.DesiredState(this); }

        /// <summary>
        /// Only the setter selector is exported, and the private getter reads the torch's state
        /// rather than asking the camera.
        /// </summary>
        [Export("setDesiredTorchState:", ArgumentSemantic.Assign)]
        public TorchState DesiredTorchState { private get => Torch.State; set => SetDesiredTorchState(value); }

        [Export("position")]
        public CameraPosition Position { get; }

        [Export("isTorchAvailable")]
        public bool TorchAvailable { get; }

        [Export("defaultCamera")]
        internal static Camera DefaultCamera => DefaultCameraImpl();

        /// <summary>
        /// The torch is deleted before the camera, once, then the base disposal runs.
        /// </summary>
        protected sealed override void Dispose(bool disposing)
        {
            // Native deletes are attempted only while this wrapper still holds a non-zero handle.
            if (Handle != IntPtr.Zero)
            {
                Torch.Delete();
                Delete();
            }
            base.Dispose(disposing);
        }

        public void UpdateFromJson(string json)
        {
            NSError error;
            UpdateFromJsonString(json, out error);

            // A null error means the update succeeded; otherwise the NSError is converted and
            // thrown to the caller.
            if (error == null) return;

            var exception = CoreException.FromSwiftError(error);
            throw exception;
        }
    }
}
