/*
 * Event data storing the DataCaptureContext and the IDataCaptureMode passed to the context
 * listener bridge's OnModeRemoved.
 */
using System;

namespace Evsanix.DataCapture.Core.Capture
{
    public sealed class ModeRemovedEventArgs : EventArgs
    {
        private readonly DataCaptureContext context;
        private readonly IDataCaptureMode mode;

        public ModeRemovedEventArgs(DataCaptureContext context, IDataCaptureMode mode)
        {
            this.context = context;
            this.mode = mode;
        }
    }
}
