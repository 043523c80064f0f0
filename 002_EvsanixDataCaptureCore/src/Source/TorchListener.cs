/*
 * Declares the torch state callback and an abstract base registered as SDCTorchListener that maps
 * it to didChangeTorchToState:, so subclasses receive torch changes from native code.
 */
using System;
using Foundation;
using ObjCRuntime;

namespace Evsanix.DataCapture.Core.Source
{
    public interface ITorchListener
    {
        void OnTorchStateChanged(TorchState state);
    }

    [Register("SDCTorchListener", true)]
    public abstract class TorchListener : NSObject, ITorchListener
    {
        private static readonly IntPtr class_ptr = Class.GetHandle("SDCTorchListener");

        public sealed override IntPtr ClassHandle => class_ptr;

        [Export("init")]
        protected TorchListener() { }

        protected TorchListener(NSObjectFlag t) : base(t) { }

        protected internal TorchListener(IntPtr handle) : base(handle) { }

        /// <summary>
        /// The new torch state is passed in directly.
        /// </summary>
        [Export("didChangeTorchToState:")]
        public abstract void OnTorchStateChanged(TorchState state);
    }
}
