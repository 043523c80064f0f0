/*
 * Turns torch state callbacks into .NET events. TorchListenerImplementor receives each state
 * change and raises its Handler with the stored sender and a TorchEventArgs carrying the new
 * state.
 */
using System;
using Foundation;

namespace Evsanix.DataCapture.Core.Source
{
    public sealed class TorchEventArgs : EventArgs
    {
        private readonly TorchState state;

        public TorchState State => state;

        public TorchEventArgs(TorchState state)
        {
            this.state = state;
        }
    }

    internal sealed class TorchListenerImplementor : NSObject, ITorchListener, IDisposable
    {
        private readonly object sender;

        public EventHandler<TorchEventArgs> Handler;

        public TorchListenerImplementor(object sender)
        {
            this.sender = sender ?? throw new ArgumentNullException(nameof(sender));
        }

        public void OnTorchStateChanged(TorchState state)
        {
            // When no handler is attached, the call and its argument allocation are skipped.
            Handler?.Invoke(sender, new TorchEventArgs(state));
        }
    }
}
