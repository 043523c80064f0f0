/*
 * Turns native data capture context listener callbacks into .NET events. Each of the six
 * IDataCaptureContextListener methods packs the context and its payload (frame source, mode or
 * status) into the matching EventArgs. It then calls the handler field of the same name, with the
 * sender captured at construction. A handler that is not assigned is skipped, so the native side
 * can call back while no subscriber is attached. Frame-level callbacks go through
 * DataCaptureContextFrameListenerImplementor instead.
 */
using System;
using Foundation;
using ObjCRuntime;
using Evsanix.DataCapture.Core.Source;
using Evsanix.DataCapture.Core.Common;

namespace Evsanix.DataCapture.Core.Capture
{
    internal sealed class DataCaptureContextListenerImplementor : NSObject, IDataCaptureContextListener, INativeObject, IDisposable
    {
        /// <summary>
        /// Source object handed to every handler as the sender argument, fixed in the constructor.
        /// </summary>
        private readonly object sender;

        public EventHandler<FrameSourceChangedEventArgs> OnFrameSourceChangedHandler;

        public EventHandler<ModeAddedEventArgs> OnModeAddedHandler;

        public EventHandler<ModeRemovedEventArgs> OnModeRemovedHandler;

        public EventHandler<ContextObservationStartedEventArgs> OnObservationStartedHandler;

        public EventHandler<ContextObservationStoppedEventArgs> OnObservationStoppedHandler;

        public EventHandler<StatusChangedEventArgs> OnStatusChangedHandler;

        public DataCaptureContextListenerImplementor(object sender)
        {
            this.sender = sender;
        }

        public void OnFrameSourceChanged(DataCaptureContext context, IFrameSource frameSource)
        {
            OnFrameSourceChangedHandler?.Invoke(sender, new FrameSourceChangedEventArgs(context, frameSource));
        }

        public void OnModeAdded(DataCaptureContext context, IDataCaptureMode mode)
        {
            OnModeAddedHandler?.Invoke(sender, new ModeAddedEventArgs(context, mode));
        }

        public void OnModeRemoved(DataCaptureContext context, IDataCaptureMode mode)
        {
            OnModeRemovedHandler?.Invoke(sender, new ModeRemovedEventArgs(context, mode));
        }

        public void OnObservationStarted(DataCaptureContext context)
        {
            // Builds ContextObservationStartedEventArgs, not the frame listener's
            // FrameObservationStartedEventArgs, so a subscriber can tell which listener raised the
            // event from the argument type.
            OnObservationStartedHandler?.Invoke(sender, new ContextObservationStartedEventArgs(context));
        }

        public void OnObservationStopped(DataCaptureContext context)
        {
            OnObservationStoppedHandler?.Invoke(sender, new ContextObservationStoppedEventArgs(context));
        }

        public void OnStatusChanged(DataCaptureContext context, ContextStatus contextStatus)
        {
            OnStatusChangedHandler?.Invoke(sender, new StatusChangedEventArgs(context, contextStatus));
        }
    }
}
