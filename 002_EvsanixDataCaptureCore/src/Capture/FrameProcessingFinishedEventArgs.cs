/*
 * Event data for the end of processing one frame. It holds the DataCaptureContext and the
 * IFrameData exactly as the frame listener bridge's OnFrameProcessingFinished received them.
 */
using System;
using Evsanix.DataCapture.Core.Data;

namespace Evsanix.DataCapture.Core.Capture
{
    public sealed class FrameProcessingFinishedEventArgs : EventArgs
    {
        private readonly DataCaptureContext context;
        private readonly IFrameData frameData;

        public FrameProcessingFinishedEventArgs(DataCaptureContext context, IFrameData frameData)
        {
            this.context = context;
            this.frameData = frameData;
        }
    }
}
