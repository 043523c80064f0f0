namespace com.almevan.mobile.data
{
    using com.almevan.mobile.ui;

    /// <summary>
    /// Summary description for LateReasonHandler.
    /// </summary>
    public class LateReasonHandler : DataHandler
    {
        /// <summary>
        /// -1 means no trigger; the real triggers count up from 0.
        /// </summary>
        public const int TRIGGER_NONE = -1;
        public const int TRIGGER_STOP_COMPLETE = 0;
        public const int TRIGGER_ARRIVE_LOCATION = 1;
        public const int TRIGGER_STOP_SELECTED = 2; // For Field Trip

        /// <summary>
        /// Tells which trigger opened the late-reason screen.
        /// </summary>
        protected int    trigger;

        // implemented here and in each subclass
        public virtual void  loadLateReasonEventTypes (IChoiceBox cbLateReason) {
        }

        public virtual void  setLateJobStops (IChoiceBox cbLateReason,
                                              string      note) {
        }


    } // LateReasonHandler
}
