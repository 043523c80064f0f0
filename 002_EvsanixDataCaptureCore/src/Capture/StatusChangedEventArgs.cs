/*
 * Event data raised on a context status change. It stores the DataCaptureContext and the
 * ContextStatus value given to the context listener bridge's OnStatusChanged.
 */
using System;
using Evsanix.DataCapture.Core.Common;

namespace Evsanix.DataCapture.Core.Capture
{
    public sealed class StatusChangedEventArgs : EventArgs
    {
        private readonly DataCaptureContext context;
        private readonly ContextStatus contextStatus;

        public StatusChangedEventArgs(DataCaptureContext context, ContextStatus contextStatus)
        {
            this.context = context;
            this.contextStatus = contextStatus;
        }
    }
}
