/*
 * Adapts frame source listener callbacks into .NET events. Each callback builds the matching event
 * argument object and invokes its handler field with the sender given at construction. Subscribers
 * therefore see the owning object, not this adapter, as the event sender.
 */
using System;
using Foundation;

using Evsanix.DataCapture.Core.Data;

namespace Evsanix.DataCapture.Core.Source
{
    internal sealed class FrameSourceListenerImplementor : NSObject, IFrameSourceListener, IDisposable
    {
        private readonly object sender;

        /// <summary>
        /// These are public delegate fields, so several subscribers can be combined with += and a
        /// null field means there is no subscriber.
        /// </summary>
        public EventHandler<FrameOutputEventArgs> OnFrameOutputHandler;
        public EventHandler<ObservationStartedEventArgs> OnObservationStartedHandler;
        public EventHandler<ObservationStoppedEventArgs> OnObservationStoppedHandler;
        public EventHandler<StateChangedEventArgs> OnStateChangedHandler;

        public FrameSourceListenerImplementor(object sender)
        {
            // A null sender is rejected here, so every raised event carries a non-null sender.
            this.sender = sender ?? throw new ArgumentNullException(nameof(sender));
        }

        public void OnFrameOutput(IFrameSource frameSource, IFrameData frameData)
        {
            // When no handler is attached, the whole call is skipped, including building the
            // argument object.
            OnFrameOutputHandler?.Invoke(sender, new FrameOutputEventArgs(frameSource, frameData));
        }

        public void OnObservationStarted(IFrameSource frameSource)
        {
            OnObservationStartedHandler?.Invoke(sender, new ObservationStartedEventArgs(frameSource));
        }

        public void OnObservationStopped(IFrameSource frameSource)
        {
            OnObservationStoppedHandler?.Invoke(sender, new ObservationStoppedEventArgs(frameSource));
        }

        public void OnStateChanged(IFrameSource frameSource, FrameSourceState state)
        {
            OnStateChangedHandler?.Invoke(sender, new StateChangedEventArgs(frameSource, state));
        }
    }
}
