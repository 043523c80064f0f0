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

        /// <summary>
        /// The late reasons (the event types that are late reasons) are the field descriptors
        /// Constants.FIELD_LATE_REASON + 0, + 1...; Back leads to the screen the completion
        /// started from.
        /// </summary>
        public Fields fieldDescriptors = new Fields();
        public Fields fieldsFromModel = new Fields();
        public int previousState = StateMachine.CHOOSE_STOP_COMPLETE_STATE;

        public LateReasonHandler () {
            appData = app.getData();
            foreach (EventTypeItem item in appData.vEventTypes)
                if (item.lateReason == "1")
                    fieldDescriptors[com.almevan.mobile.Constants.FIELD_LATE_REASON + fieldDescriptors.Count] = item.eventType;
        }

        /// <summary>
        /// The reason and note go on each late job stop being completed, and the completion goes
        /// on; a reason must be one of the late reasons.
        /// </summary>
        public void createEventForTask (string reason, string note) {
            EventTypeItem item = appData.getEventType(reason);
            if (item == null || item.lateReason != "1") {
                app.showOkDialog(ApplicationData.DIALOG_INPUT_REQUIRED, "Late Reason", "Pick the reason the stop is late.");
                return;
            }
            foreach (JobStopItem jsitem in appData.vJobStopsToSetCompleted)
                if (appData.isLate(jsitem)) {
                    jsitem.LateEventType = reason;
                    jsitem.LateEventNote = note;
                }
            appData.processStopComplete(ApplicationData.STOP_COMPLETE_STEP_CHECK_COD);
        }

        // implemented here and in each subclass
        public virtual void  loadLateReasonEventTypes (IChoiceBox cbLateReason) {
        }

        public virtual void  setLateJobStops (IChoiceBox cbLateReason,
                                              string      note) {
        }


    } // LateReasonHandler
}
