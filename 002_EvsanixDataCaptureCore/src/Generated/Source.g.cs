using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ApiDefinition;
using CoreFoundation;
using Foundation;
using ObjCRuntime;
using UIKit;

using Evsanix.DataCapture.Core.Data;
using Evsanix.DataCapture.Core.Serialization;

namespace Evsanix.DataCapture.Core.Serialization
{
    /// <summary>
    /// Completes a native call: the result, or the error the native side gave.
    /// </summary>
    internal static class FinishCallbackHandler
    {
        internal struct Void { }
    }

    internal sealed class FinishCallbackHandler<T>
    {
        private readonly Action<T, NSError, object> callback;

        public FinishCallbackHandler(Action<T, NSError, object> callback)
        {
            this.callback = callback;
        }

        public void Finish(T result, NSError error)
        {
            callback(result, error, null);
        }
    }

    /// <summary>
    /// The listeners of a frame source or torch, each called on the queue it was added with; a
    /// listener is told when it starts and stops observing.
    /// </summary>
    internal sealed class ListenerCollection<T>
    {
        private readonly List<(object Key, T Listener, DispatchQueue Queue)> entries = new List<(object, T, DispatchQueue)>();
        private readonly Action<T> started;
        private readonly Action<T> stopped;

        public ListenerCollection(Action<T> started, Action<T> stopped)
        {
            this.started = started;
            this.stopped = stopped;
        }

        public void Add(object key, T listener, DispatchQueue queue)
        {
            lock (entries)
            {
                if (entries.Exists(e => e.Key == key)) return;
                entries.Add((key, listener, queue));
            }
            queue.DispatchSync(() => started(listener));
        }

        public void Remove(object key)
        {
            (object Key, T Listener, DispatchQueue Queue) entry;
            lock (entries)
            {
                entry = entries.Find(e => e.Key == key);
                if (entry.Key == null) return;
                entries.Remove(entry);
            }
            entry.Queue.DispatchSync(() => stopped(entry.Listener));
        }

        public void Notify(Action<T> call)
        {
            (object Key, T Listener, DispatchQueue Queue)[] all;
            lock (entries) all = entries.ToArray();
            foreach (var e in all) e.Queue.DispatchSync(() => call(e.Listener));
        }
    }
}

namespace Evsanix.DataCapture.Core.Source
{
    /// <summary>
    /// Generated: the native side of switching a frame source, shared by Camera and ImageFrameSource.
    /// </summary>
    internal static class NativeFrameSource
    {
        internal static FrameSourceState CurrentState(NSObject source)
        {
            return (FrameSourceState)Messaging.nuint_objc_msgSend(source.Handle, Selector.GetHandle("currentState"));
        }

        internal static FrameSourceState DesiredState(NSObject source)
        {
            return (FrameSourceState)Messaging.nuint_objc_msgSend(source.Handle, Selector.GetHandle("desiredState"));
        }

        /// <summary>
        /// The native source switches; when its state changed the listeners are told, then the
        /// switch finishes with success.
        /// </summary>
        internal static void Switch(NSObject source, ListenerCollection<IFrameSourceListener> listeners, FrameSourceState state, FinishCallbackHandler<bool> finishCallback)
        {
            var before = CurrentState(source);
            var frame = Messaging.IntPtr_objc_msgSend_nuint(source.Handle, Selector.GetHandle("switchToState:"), (nuint)(ulong)state);
            var after = CurrentState(source);
            if (after != before)
            {
                listeners.Notify(l => l.OnStateChanged((IFrameSource)source, after));
            }
            var frameData = Runtime.GetNSObject(frame) as IFrameData;
            if (frameData != null)
            {
                listeners.Notify(l => l.OnFrameOutput((IFrameSource)source, frameData));
            }
            finishCallback.Finish(after == state, null);
        }
    }

    public sealed partial class Camera
    {
        private ListenerCollection<IFrameSourceListener> listeners;
        private ListenerCollection<ITorchListener> torchListeners;
        private Torch torch;

        private ListenerCollection<IFrameSourceListener> Listeners => listeners ??= new ListenerCollection<IFrameSourceListener>(l => l.OnObservationStarted(this), l => l.OnObservationStopped(this));

        private ListenerCollection<ITorchListener> TorchListeners => torchListeners ??= new ListenerCollection<ITorchListener>(l => { }, l => { });

        internal Torch Torch => torch ??= Runtime.GetNSObject<Torch>(Messaging.IntPtr_objc_msgSend(Handle, Selector.GetHandle("torch")));

        public static Camera GetDefaultCamera()
        {
            return DefaultCamera;
        }

        private static Camera DefaultCameraImpl()
        {
            return Runtime.GetNSObject<Camera>(Messaging.IntPtr_objc_msgSend(class_ptr, Selector.GetHandle("defaultCamera")));
        }

        public Task<bool> SwitchToDesiredStateAsync(FrameSourceState state)
        {
            var tcs = new TaskCompletionSource<bool>();
            SwitchToDesiredState(state, tcs.SetResult);
            return tcs.Task;
        }

        public Task ApplySettingsAsync(CameraSettings settings)
        {
            var tcs = new TaskCompletionSource<bool>();
            ApplySettingsInternal(settings, () => tcs.SetResult(true));
            return tcs.Task;
        }

        private void SetDesiredState(FrameSourceState state)
        {
            Messaging.void_objc_msgSend_nuint(Handle, Selector.GetHandle("setDesiredState:"), (nuint)(ulong)state);
        }

        private void SetStateOnFinished(FinishCallbackHandler<bool> finishCallback)
        {
            NativeFrameSource.Switch(this, Listeners, FrameSourceState.On, finishCallback);
        }

        private void SetStateOffFinished(FinishCallbackHandler<bool> finishCallback)
        {
            NativeFrameSource.Switch(this, Listeners, FrameSourceState.Off, finishCallback);
        }

        private void ApplySettingsCompletionHandler(CameraSettings settings, FinishCallbackHandler<FinishCallbackHandler.Void> finishCallback)
        {
            Messaging.void_objc_msgSend_IntPtr(Handle, Selector.GetHandle("applySettings:"), settings.Handle);
            finishCallback.Finish(default, null);
        }

        private void SetDesiredTorchState(TorchState state)
        {
            TellTorchListeners(() => Torch.State = state);
        }

        /// <summary>
        /// Runs a change on the native side, then tells the torch listeners if the torch changed.
        /// </summary>
        private void TellTorchListeners(Action change)
        {
            var before = Torch.State;
            change();
            var after = Torch.State;
            if (after != before)
            {
                TorchListeners.Notify(l => l.OnTorchStateChanged(after));
            }
        }

        private void UpdateFromJsonString(string json, out NSError error)
        {
            var nsJson = NSString.CreateNative(json);
            IntPtr errorHandle = IntPtr.Zero;
            TellTorchListeners(() => errorHandle = Messaging.IntPtr_objc_msgSend_IntPtr(Handle, Selector.GetHandle("updateFromJSONString:"), nsJson));
            NSString.ReleaseNative(nsJson);
            error = Runtime.GetNSObject<NSError>(errorHandle);
        }

        private void Delete()
        {
            Messaging.void_objc_msgSend(Handle, Selector.GetHandle("dispose"));
        }
    }

    [Register("SDCTorch", true)]
    internal sealed class Torch : NSObject
    {
        protected internal Torch(IntPtr handle) : base(handle) { }

        public TorchState State
        {
            [Export("state")]
            get { return (TorchState)Messaging.nuint_objc_msgSend(Handle, Selector.GetHandle("state")); }
            [Export("setState:")]
            set { Messaging.void_objc_msgSend_nuint(Handle, Selector.GetHandle("setState:"), (nuint)(ulong)value); }
        }

        public void Delete()
        {
            Messaging.void_objc_msgSend(Handle, Selector.GetHandle("dispose"));
        }
    }

    public sealed partial class ImageFrameSource
    {
        private ListenerCollection<IFrameSourceListener> listeners;

        private ListenerCollection<IFrameSourceListener> Listeners => listeners ??= new ListenerCollection<IFrameSourceListener>(l => l.OnObservationStarted(this), l => l.OnObservationStopped(this));

        [Export("frameSourceWithImage:")]
        public static ImageFrameSource Create(UIImage image)
        {
            return Runtime.GetNSObject<ImageFrameSource>(Messaging.IntPtr_objc_msgSend_IntPtr(class_ptr, Selector.GetHandle("frameSourceWithImage:"), image.Handle));
        }

        public Task<bool> SwitchToDesiredStateAsync(FrameSourceState state)
        {
            var tcs = new TaskCompletionSource<bool>();
            SwitchToDesiredState(state, tcs.SetResult);
            return tcs.Task;
        }

        private void SetDesiredState(FrameSourceState state)
        {
            Messaging.void_objc_msgSend_nuint(Handle, Selector.GetHandle("setDesiredState:"), (nuint)(ulong)state);
        }

        private void SetStateOnFinished(FinishCallbackHandler<bool> finishCallback)
        {
            NativeFrameSource.Switch(this, Listeners, FrameSourceState.On, finishCallback);
        }

        private void SetStateOffFinished(FinishCallbackHandler<bool> finishCallback)
        {
            NativeFrameSource.Switch(this, Listeners, FrameSourceState.Off, finishCallback);
        }

        private void Delete()
        {
            Messaging.void_objc_msgSend(Handle, Selector.GetHandle("dispose"));
        }
    }
}
