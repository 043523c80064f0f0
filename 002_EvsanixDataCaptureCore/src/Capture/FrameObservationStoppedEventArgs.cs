/*
 * Event data holding the DataCaptureContext passed to the frame listener bridge's
 * OnObservationStopped callback.
 */
using System;

namespace Evsanix.DataCapture.Core.Capture
{
    public sealed class FrameObservationStoppedEventArgs : EventArgs
    {
        private readonly DataCaptureContext context;

        public FrameObservationStoppedEventArgs(DataCaptureContext context)
        {
            this.context = context;
        }
    }
}
