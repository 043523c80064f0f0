using System;

namespace com.almevan.mobile.ios.ui
{
    /// <summary>
    /// A screen's output: how it ended, and the data it hands on.
    /// </summary>
    public class EcMessage
    {
        public enum Status { ok, cancel }

        public static readonly EcMessage Cancel = new EcMessage(Status.cancel);

        public Status status;
        public Object Data;

        public EcMessage(Status status)
        {
            this.status = status;
        }
    }
}
