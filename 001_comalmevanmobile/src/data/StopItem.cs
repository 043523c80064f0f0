using System;
using com.almevan.compatibility.java;
using com.almevan.mobile.ui;

namespace com.almevan.mobile.data
{
    public class StopItem : Address, com.almevan.mobile.uicommon.IListItem
    {
        public static readonly Type type;
        public const String PICKUP = JobStopItem.PICKUP;
        public const String DELIVERY = JobStopItem.DELIVERY;
        public const String LINE_HAUL = "L";
        public String Id;
        public int stopIndex;
        public String StopType;
        public String Room;
        public String See;
        public String CustomerShipToCode;
        public String CustomerCode;
        public String ScheduledDate;
        public String ScheduledTime;
        public String ArriveDateTime;
        public String ArriveDateTimeSource;
        public String DepartDateTime;
        public String DepartDateTimeSource;
        public int paramSetID;
        public bool bAllowConsolidation;
        public bool bHasOrderPriority;
        public String consolidationStreetNumber;
        public String consolidationStreetName;
        public String consolidationName;
        public String consolidationRoom;
        public int numJobStops;        // this is used only to provide a cleaner interface to ScanOnOffHandler
        public Vector vJobStops;       // corresponding job stop items
        public Vector[] supFormTriggers;    // dynamically generated: [0] vector = Vector of job stop indices (as Integer objects) for each piece requiring form, [1] vector = list of all contacts that apply
        public Vector vRegExPieceFormatID4;  // dynamically generated: [i] vectors = Vector of RegExPieceFormatID4 vectors containing "{[regExPieceFormatID4][supForm]}" for each formName, [j] = total number of scans required for each supForm
        public Vector vViewedOrderDocs;  // each attemptPod keeps track of the docs it reviews
        public double cachedLatitude;
        public double latitude { get { return cachedLatitude; } }
        public double longitude { get { return cachedLongitude; } }
        /// <summary>
        /// The sites of the stop, as the map dialogs read them: the stop is its own single site.
        /// </summary>
        public StopItem[] sitestops { get { return new StopItem[] { this }; } }
        public double cachedLongitude;		

        /// <summary>
        /// What the job stops being completed here have to collect ("" for nothing), the pieces
        /// left unscanned when the stop is committed, and its type.
        /// </summary>
        public String codAmount
        {
            get
            {
                float total = 0;
                foreach (JobStopItem jsitem in vJobStops)
                    if (ApplicationData.app.getData().vJobStopsToSetCompleted.contains(jsitem))
                        total += jsitem.CodAmount;
                return total > 0 ? total.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) : "";
            }
        }
        public System.Collections.Generic.List<String> commitUnscannedPieces = new System.Collections.Generic.List<String>();
        public String cityLocType { get { return StopType; } }

        public bool isPickupStop()
        {
            return StopType == PICKUP;
        }

        public StopItem(JobStopItem jsitem)
        {
            vJobStops = new Vector();
            supFormTriggers = new Vector[2];
            vRegExPieceFormatID4 = new Vector();
            vViewedOrderDocs = new Vector();
            this.Id = jsitem.Id;
            this.stopIndex = jsitem.stopIndex;
            this.name = jsitem.name;
            this.streetNumber = jsitem.streetNumber;
            this.streetName = jsitem.streetName;
            this.city = jsitem.city;
            this.state = jsitem.state;
            this.postalCode = jsitem.postalCode;
            this.country = jsitem.country;
            this.geoCoords = jsitem.geoCoords;
            this.StopType = jsitem.StopType;
            this.Room = jsitem.Room;
            this.See = jsitem.See;
            this.CustomerShipToCode = jsitem.CustomerShipToCode;
            this.CustomerCode = jsitem.customerCode;
            this.ScheduledDate = jsitem.ScheduledDate;
            this.ScheduledTime = jsitem.ScheduledTime;
            this.ArriveDateTime = jsitem.ArriveDateTime;
            this.ArriveDateTimeSource = jsitem.ArriveDateTimeSource;
            this.stopIndex = jsitem.stopIndex;
            this.DepartDateTime = jsitem.DepartDateTime;
            this.DepartDateTimeSource = jsitem.DepartDateTimeSource;
            this.paramSetID = jsitem.paramSetID;
            this.bAllowConsolidation = jsitem.bAllowConsolidation;
            this.bHasOrderPriority = jsitem.bHasOrderPriority;
            this.consolidationStreetNumber = jsitem.consolidationStreetNumber;
            this.consolidationStreetName = jsitem.consolidationStreetName;
            this.consolidationName = jsitem.consolidationName;
            this.consolidationRoom = jsitem.consolidationRoom;
            this.cachedLatitude = jsitem.latitude;
            this.cachedLongitude = jsitem.longitude;
			
            // The constructor passes its own type, which covers the first-assignment case.
            // StopType must not be null here because Equals is called on it.
            addStopType(this.StopType);
        }
		
        public void addJobStop(JobStopItem jsitem)
        {
            // The counter and the vector are updated together; ScanOnOffHandler loops over
            // numJobStops as the vector's length.
            ++this.numJobStops;
			
            this.vJobStops.addElement(jsitem);
			
            addStopType(jsitem.StopType);
            addFormsForJobstop(jsitem);
        }
		
        protected void addStopType(string stopType)
        {
            if(Log.DEBUG) { Log.write("StopItem address: \n" + this); }
			
            // A line-haul stop never changes type. Otherwise a pickup switches to delivery, or a
            // delivery to pickup, when the other type is added, and any line haul wins. For
            // example, pickup then delivery gives delivery; pickup, delivery, line haul gives line
            // haul.
            if(!this.StopType.Equals(StopItem.LINE_HAUL))
            {
                if(this.StopType.Equals(JobStopItem.PICKUP))		// first set to pickup...
                {
                    if(stopType.Equals(StopItem.DELIVERY))
                        this.StopType = stopType;
                    else if(stopType.Equals(StopItem.LINE_HAUL))	// any single linehaul in the jobstop means the entire arriveStop should be linehaul
                        this.StopType = stopType;
                }
                else if(this.StopType.Equals(JobStopItem.DELIVERY))	// first set to delivery...
                {
                    if(stopType.Equals(StopItem.PICKUP))
                        this.StopType = stopType;
                    else if(stopType.Equals(StopItem.LINE_HAUL))	// any single linehaul in the jobstop means the entire arriveStop should be linehaul
                        this.StopType = stopType;
                }
                else	// first assignment
                {
                    this.StopType = stopType;
                }
            }
        }
		
        protected void addFormsForJobstop(JobStopItem jsitem)		// add forms not duplicated - address section - for each jobstop within arrive stop
        {
        }
		
        public void addViewedDocument(OrderDocItem orderDoc)
        {
            // if a copy of the same order doc is already there...
            for(int i = vViewedOrderDocs.size() - 1; i >= 0; --i)
            {
                OrderDocItem doc = (OrderDocItem)vViewedOrderDocs.elementAt(i);
                // ...remove the original
                if(doc.@ref == orderDoc.@ref)
                {
                    vViewedOrderDocs.remove(doc);
                }
            }
            vViewedOrderDocs.add(orderDoc);
        }

        /// <summary>
        /// The stop as the stop list names it: its index in the manifest's stops, and the job
        /// stop ID of the job chosen at it.
        /// </summary>
        public int ID { get { return stopIndex; } }
        public String JobCode;

        /// <summary>
        /// A row of the stop lists: the stop's name and address.
        /// </summary>
        public String getText()
        {
            return name + ", " + address1 + ", " + city + " " + postalCode;
        }

        public void setChecked(bool bChecked)
        {
        }

        static StopItem()
        {
            type = typeof(com.almevan.mobile.data.StopItem);
        }

        /// <summary>
        /// The stop's data by the names the arrive and depart code reads: its location (the
        /// ship-to code and name), its arrival and departure times, its place in the manifest.
        /// </summary>
        public String locationCode { get { return CustomerShipToCode; } }
        public String locationName { get { return name; } }
        public String arriveDateTime { get { return ArriveDateTime; } }
        public String departDateTime { get { return DepartDateTime; } }
        public String sequence { get { return ((JobStopItem)vJobStops.elementAt(0)).ManifestSequence; } }
        /// <summary>
        /// The stop's location type for departing (ApplicationData.LOC_TYPE_NO_DEPART) and the
        /// event an arrival at it records.
        /// </summary>
        public String departLocType = "";
        public String eventType = StopItemDataAccessor.EVENTTYPE_ARRIVE;
    }
}
