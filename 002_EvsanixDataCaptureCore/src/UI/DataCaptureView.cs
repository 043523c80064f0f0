/*
 * Lets a data capture view's size changes reach .NET code. The implementor adapts each size change
 * into its Handler event, passing the stored sender and an argument object built from the view,
 * the new size and the target orientation. DataCaptureViewListener is the abstract base registered
 * as SDCDataCaptureViewListener for listeners bound to the native class.
 */
using System;
using CoreGraphics;
using Foundation;
using ObjCRuntime;
using UIKit;

using Evsanix.DataCapture.Core.Serialization;

namespace Evsanix.DataCapture.Core.UI
{
    internal sealed class IDataCaptureViewListenerImplementor : NSObject, IDataCaptureViewListener, IDisposable
    {
        private readonly object sender;

        public EventHandler<DataCaptureViewEventArgs> Handler;

        public IDataCaptureViewListenerImplementor(object sender)
        {
            // A null sender is rejected, so raised events always carry a sender.
            this.sender = sender ?? throw new ArgumentNullException(nameof(sender));
        }

        public void OnSizeChanged(DataCaptureView view, CGSize size, UIInterfaceOrientation targetOrientation)
        {
            // The call is skipped entirely when no handler is attached.
            Handler?.Invoke(sender, new DataCaptureViewEventArgs(view, size, targetOrientation));
        }
    }

    [Register("SDCDataCaptureViewListener", true)]
    public abstract class DataCaptureViewListener : NSObject, IDataCaptureViewListener
    {
        private static readonly IntPtr class_ptr = Class.GetHandle("SDCDataCaptureViewListener");

        public sealed override IntPtr ClassHandle => class_ptr;

        [Export("init")]
        protected DataCaptureViewListener() { }

        protected DataCaptureViewListener(NSObjectFlag t) : base(t) { }

        protected internal DataCaptureViewListener(IntPtr handle) : base(handle) { }
    }
}
