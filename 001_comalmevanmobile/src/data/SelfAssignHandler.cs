using com.almevan.servicesapi.messages;
using System;
using com.almevan.compatibility.java;
using com.almevan.mobile.application;
using com.almevan.mobile.ui;
using System.Collections.Generic;
using UIKit;

namespace com.almevan.mobile.data
{
    public class SelfAssignHandler : CreateEventHandler
    {
        public override void loadContainer()
        {
        }

        public override void loadCreatedEvents()
        {
            // this data is only used for display in list and so this value is only
            // used when loading states after the event has been created off-line,
            // otherwise sentEvents would be empty vector at this point;  this raw
            // data string should never be stored and passed back to server
            for(int i = 0; i < createdEvents.size(); ++i)
            {
                SelfAssignEventItem eitem = (SelfAssignEventItem)createdEvents.elementAt(i);
				
                if(Log.DEBUG) { Log.write("FIX ME: This class data needs to be plugged into the list differently for this screen");	}
            }
        }
		
        public override void setInitialFocus()
        {
            // first field (container number) is pre-filled, no focus selected initially
        }

        /// <summary>
        /// The reference is a work order of the board, which only the server knows.
        /// </summary>
        public override int findReference(string reference)
        {
            return REF_TYPE_UNKNOWN;
        }

        /// <summary>
        /// The work order of the reference is asked for: the request is kept for the manifest and
        /// sent with what was recorded; the server puts its job on the manifest.
        /// </summary>
        public override void createEvent()
        {
            String reference = fieldsFromModel[com.almevan.mobile.Constants.FIELD_REFERENCE];
            SelfAssignEventItem eitem = new SelfAssignEventItem(appData.ManifestID, fieldsFromModel[com.almevan.mobile.Constants.FIELD_EVENT_TYPE],
                fieldsFromModel[com.almevan.mobile.Constants.FIELD_LOCATION], fieldsFromModel[com.almevan.mobile.Constants.FIELD_NOTE], reference, eventRefSource,
                fieldsFromModel[com.almevan.mobile.Constants.FIELD_CONTAINER_ID]);
            appData.addSelfAssign(eitem);
            createdEvents.addElement(eitem.getDisplayString() + " " + reference);
            createdEventReference = reference;
            eventRefSource = "typed";
        }
    }
}
