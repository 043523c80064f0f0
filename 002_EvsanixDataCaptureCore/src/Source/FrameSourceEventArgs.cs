/*
 * Event argument types that carry the values of the four frame source callbacks, so those
 * callbacks can be raised as .NET events. Each class is sealed and captures its values in readonly
 * fields at construction.
 */
using System;

using Evsanix.DataCapture.Core.Data;

namespace Evsanix.DataCapture.Core.Source
{
    /// <summary>
    /// Built once per output frame by the listener adapter, pairing the emitting source with that
    /// frame's data.
    /// </summary>
    public sealed class FrameOutputEventArgs : EventArgs
    {
        private readonly IFrameSource frameSource;
        private readonly IFrameData frameData;

        public FrameOutputEventArgs(IFrameSource frameSource, IFrameData frameData)
        {
            this.frameSource = frameSource;
            this.frameData = frameData;
        }
    }

    public sealed class ObservationStartedEventArgs : EventArgs
    {
        private readonly IFrameSource frameSource;

        public ObservationStartedEventArgs(IFrameSource frameSource)
        {
            this.frameSource = frameSource;
        }
    }

    public sealed class ObservationStoppedEventArgs : EventArgs
    {
        private readonly IFrameSource frameSource;

        public ObservationStoppedEventArgs(IFrameSource frameSource)
        {
            this.frameSource = frameSource;
        }
    }

    /// <summary>
    /// Pairs the source with the state it reported changing to.
    /// </summary>
    public sealed class StateChangedEventArgs : EventArgs
    {
        private readonly IFrameSource frameSource;
        private readonly FrameSourceState state;

        public StateChangedEventArgs(IFrameSource frameSource, FrameSourceState state)
        {
            this.frameSource = frameSource;
            this.state = state;
        }
    }
}
