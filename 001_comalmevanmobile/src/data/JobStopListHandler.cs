using System;
using com.almevan.compatibility.java;
using com.evderio.logistics.mobile.model;

namespace com.almevan.mobile.data
{
    /// <summary>
    /// The job stops of the selected stop, as rows the driver ticks to reject them.
    /// </summary>
    public class JobStopListHandler : StopListHandlerBase
    {
        public JobStopListHandler(Object actionController, HandlerData handlerData)
        {
        }

        public override Vector getStopList(bool addPunctuation)
        {
            Vector vItems = new Vector();
            StopItem stop = app.getData().getCurrentStop();
            if (stop != null)
                foreach (JobStopItem jsitem in stop.vJobStops)
                    vItems.addElement(new EcListItem(jsitem.JobNumber + " " + jsitem.StopType + " " + jsitem.name, 0, jsitem));
            return vItems;
        }

        /// <summary>
        /// The IDs of the ticked rows' job stops, comma-separated.
        /// </summary>
        public String getCheckedJobStopIDs(Vector vItems)
        {
            Vector vIDs = new Vector();
            foreach (EcListItem item in vItems)
                if (item.bChecked)
                    vIDs.addElement(((JobStopItem)item.objData).Id);
            return String.Join(",", vIDs);
        }
    }
}
