/*
 * Turns native frame-listener callbacks from a data capture context into calls on .NET event
 * handlers. The native side calls the four IDataCaptureContextFrameListener methods. Each one
 * wraps its arguments in the matching EventArgs object and invokes the public handler field of the
 * same name. Handlers are plain delegate fields, so callers assign or combine them directly. A
 * callback with no handler attached does nothing because of the null-conditional Invoke.
 */
using System;
using Foundation;
using ObjCRuntime;
using Evsanix.DataCapture.Core.Data;

namespace Evsanix.DataCapture.Core.Capture
{
    internal sealed class DataCaptureContextFrameListenerImplementor : NSObject, IDataCaptureContextFrameListener, INativeObject, IDisposable
    {
        /// <summary>
        /// Reported as the event source to every handler in place of the context. It is set once in
        /// the constructor and passed through unchanged, even when null.
        /// </summary>
        private readonly object sender;

        public EventHandler<FrameObservationStartedEventArgs> OnObservationStartedHandler;

        public EventHandler<FrameObservationStoppedEventArgs> OnObservationStoppedHandler;

        public EventHandler<FrameProcessingStartedEventArgs> OnFrameProcessingStartedHandler;

        public EventHandler<FrameProcessingFinishedEventArgs> OnFrameProcessingFinishedHandler;

        public DataCaptureContextFrameListenerImplementor(object sender)
        {
            this.sender = sender;
        }

        public void OnFrameProcessingFinished(DataCaptureContext context, IFrameData frameData)
        {
            OnFrameProcessingFinishedHandler?.Invoke(sender, new FrameProcessingFinishedEventArgs(context, frameData));
        }

        public void OnFrameProcessingStarted(DataCaptureContext context, IFrameData frameData)
        {
            OnFrameProcessingStartedHandler?.Invoke(sender, new FrameProcessingStartedEventArgs(context, frameData));
        }

        public void OnObservationStarted(DataCaptureContext context)
        {
            OnObservationStartedHandler?.Invoke(sender, new FrameObservationStartedEventArgs(context));
        }

        public void OnObservationStopped(DataCaptureContext context)
        {
            OnObservationStoppedHandler?.Invoke(sender, new FrameObservationStoppedEventArgs(context));
        }
    }
}
