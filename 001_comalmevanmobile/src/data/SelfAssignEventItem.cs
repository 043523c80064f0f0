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
            // The first eight fields are required in this order, and nextToken fails if one is
            // absent. The temporary ID is an optional ninth field.
            StringTokenizer tokens = new StringTokenizer(data, FIELD_DELIMITER);
            manifestID = tokens.nextToken();
            eventType = tokens.nextToken();
            location = tokens.nextToken();
            note = tokens.nextToken();
            eventRef = tokens.nextToken();
            eventRefSource = tokens.nextToken();
            occurredDateTime = tokens.nextToken();
            containerRef = tokens.nextToken();
            if(tokens.hasMoreTokens())
                tempID = tokens.nextToken();
        }

        public String getPersistenceString()
        {
            return manifestID + FIELD_DELIMITER + eventType + FIELD_DELIMITER + location + FIELD_DELIMITER + note + FIELD_DELIMITER + eventRef + FIELD_DELIMITER + eventRefSource + FIELD_DELIMITER + occurredDateTime + FIELD_DELIMITER + containerRef + (tempID == null ? "" : FIELD_DELIMITER + tempID);
        }

        public String getDisplayString()
        {
            return eventType + " " + occurredDateTime;
        }

        public String getDisplayString(int mode)
        {
            return getDisplayString();
        }

        public Object getUpdateData()
        {
            return getPersistenceString();
        }
    }
}
