/*
 * Event data holding the DataCaptureContext whose observation started, created by
 * DataCaptureContextListenerImplementor for its observation-started handler.
 */
using System;

namespace Evsanix.DataCapture.Core.Capture
{
    public sealed class ContextObservationStartedEventArgs : EventArgs
    {
        private readonly DataCaptureContext context;

        public ContextObservationStartedEventArgs(DataCaptureContext context)
        {
            this.context = context;
        }
    }
}
