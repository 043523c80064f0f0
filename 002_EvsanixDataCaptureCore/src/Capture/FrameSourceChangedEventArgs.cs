/*
 * Event data raised when a context's frame source changes. It stores the DataCaptureContext and
 * the new IFrameSource given to the context listener bridge's OnFrameSourceChanged.
 */
using System;
using Evsanix.DataCapture.Core.Source;

namespace Evsanix.DataCapture.Core.Capture
{
    public sealed class FrameSourceChangedEventArgs : EventArgs
    {
        private readonly DataCaptureContext context;
        private readonly IFrameSource frameSource;

        public FrameSourceChangedEventArgs(DataCaptureContext context, IFrameSource frameSource)
        {
            this.context = context;
            this.frameSource = frameSource;
        }
    }
}
