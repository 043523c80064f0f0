/*
 * Event data for the start of processing one frame. It holds the DataCaptureContext and the
 * IFrameData exactly as the frame listener bridge's OnFrameProcessingStarted received them.
 */
using System;
using Evsanix.DataCapture.Core.Data;

namespace Evsanix.DataCapture.Core.Capture
{
    public sealed class FrameProcessingStartedEventArgs : EventArgs
    {
        private readonly DataCaptureContext context;
        private readonly IFrameData frameData;

        public FrameProcessingStartedEventArgs(DataCaptureContext context, IFrameData frameData)
        {
            this.context = context;
            this.frameData = frameData;
        }
    }
}
