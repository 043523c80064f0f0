/*
 * Event data storing the DataCaptureContext and the IDataCaptureMode passed to the context
 * listener bridge's OnModeAdded.
 */
using System;

namespace Evsanix.DataCapture.Core.Capture
{
    public sealed class ModeAddedEventArgs : EventArgs
    {
        private readonly DataCaptureContext context;
        private readonly IDataCaptureMode mode;

        public ModeAddedEventArgs(DataCaptureContext context, IDataCaptureMode mode)
        {
            this.context = context;
            this.mode = mode;
        }
    }
}
