/*
 * Keeps one self-assign event of a manifest as a "|"-delimited text record, so it can be stored
 * and read back. The field constructor stamps the time of the event and leaves the temporary ID
 * unset. The string constructor reads fields back in the order getPersistenceString writes them,
 * and getUpdateData hands on that same string.
 */
using System;
using com.almevan.compatibility.java;
using com.almevan.mobile.ui;
using com.almevan.mobile.util;

namespace com.almevan.mobile.data
{
    public class SelfAssignEventItem : IEventItem, IPersistable
    {
        public const String FIELD_DELIMITER = "|";
        private String manifestID;
        protected String eventType;
        protected String location;
        protected String note;
        protected String eventRef;
        protected String eventRefSource;   // (usually a scancode - can be one of several different types depending on the containerType in the job stop record)
        protected String occurredDateTime;
        protected String containerRef;
        protected String tempID;
		
        /// <summary>
        /// The occurrence time is not passed in; it is taken from DateHelper.getSapTimestamp when
        /// the item is made.
        /// </summary>
        public SelfAssignEventItem(String _manifestID,
            String _eventType,
            String _location,
            String _note,
            String _eventRef,
            String _eventRefSource,
            String _containerRef

            )
        {
            manifestID = _manifestID;
            eventType = _eventType;
            location = _location;
            note = _note;
            eventRef = _eventRef;
            eventRefSource = _eventRefSource;
            occurredDateTime = DateHelper.getSapTimestamp();
            containerRef = _containerRef;
            tempID = null;
        }
		
        public SelfAssignEventItem(String data)
        {
            // The first eight fields come in this order, an empty one read back empty (a
            // tokenizer would skip it). The temporary ID is an optional ninth field.
            String[] tokens = data.Split(FIELD_DELIMITER[0]);
            manifestID = tokens[0];
            eventType = tokens[1];
            location = tokens[2];
            note = tokens[3];
            eventRef = tokens[4];
            eventRefSource = tokens[5];
            occurredDateTime = tokens[6];
            containerRef = tokens[7];
            // A record of eight fields leaves tempID null, so writing it back again gives eight
            // fields, not nine.
            if(tokens.Length > 8)
                tempID = tokens[8];
        }

        public String getPersistenceString()
        {
            // The temporary ID is appended only when it is set; a "|" inside any field would split
            // it in two on reading back.
            return manifestID + FIELD_DELIMITER + eventType + FIELD_DELIMITER + location + FIELD_DELIMITER + note + FIELD_DELIMITER + eventRef + FIELD_DELIMITER + eventRefSource + FIELD_DELIMITER + occurredDateTime + FIELD_DELIMITER + containerRef + (tempID == null ? "" : FIELD_DELIMITER + tempID);
        }

        public String getDisplayString()
        {
            // Shows the event type and time, for example the type, a space, then the timestamp.
            return eventType + " " + occurredDateTime;
        }

        public String getDisplayString(int mode)
        {
            return getDisplayString();
        }

        /// <summary>
        /// The update data is the persisted record itself.
        /// </summary>
        public Object getUpdateData()
        {
            return getPersistenceString();
        }
    }
}
