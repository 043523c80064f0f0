using System;
using com.almevan.compatibility.java;

namespace com.almevan.mobile.data
{
    /// <summary>
    /// Summary description for JobStopItem.
    /// </summary>
    public class JobStopItem : JobStopInfo, Comparable, IPersistable, com.almevan.mobile.uicommon.IListItem
    {
        /// <summary>
        /// Static counters shared by every instance and never reset in this class; they are not
        /// guarded by a lock.
        /// </summary>
        public static long totalBytes = 0;
        public static int totalInstances = 0;

        public static readonly System.Type type = typeof(JobStopItem);

        /// <summary>
        /// Stop type values of StopType.
        /// </summary>
        public const string PICKUP = "P";
        public const string DELIVERY = "D";
        /// <summary>
        /// The parameter set of MSIS customers, whose scans count one piece each.
        /// </summary>
        public const int MSIS_PARAM_SET_ID = 1;

        public string deliveryService;
        public bool bAllowConsolidation;
        public bool bHasOrderPriority;
        public string consolidationStreetNumber;
        public string consolidationStreetName;
        public string consolidationName;
        public string consolidationRoom;

        public string Id { get { return JobStopID; } set { JobStopID = value; } }
        public int stopIndex { get { return vStopIndex; } set { vStopIndex = value; } }
        public string customerCode { get { return CustomerCode; } set { CustomerCode = value; } }
        public string customerName { get { return CustomerName; } set { CustomerName = value; } }
        public string StopStatus { get { return JobStopStatus; } set { JobStopStatus = value; } }
        public string ProjTime { get { return ProjectedTime; } set { ProjectedTime = value; } }
        public int paramSetID { get { return customerParamSetID; } set { customerParamSetID = value; } }

        /// <summary>
        /// Counts and weights arrive as strings; parse them before doing any arithmetic.
        /// </summary>
        public string Pieces;
        public string Weight;
        /// <summary>
        /// Hides the JobNumber inherited through JobInfo-style data; this field belongs to the stop
        /// item itself.
        /// </summary>
        public string JobNumber;
        public string DriverPay1;
        public string See;
        public string Room;
        public string Note;
        public string Phone;
        public string OrderNumber;
        public string OrderAlias;
        public string Caller;
        public string CallerPhone;
        public string AmountCharged;
        public string OrderNotes; // arrives with transferAll=false
        /// <summary>
        /// Plain int, so it is 0 until it is set.
        /// </summary>
        public int servicePointer;
        public string Auth;
        public string Description;
        public string PodRequired;

        public string CustomerShipToCode;
        public string CustomerName;
        public string CustomerCode;
        public int CustomerID;

        /// <summary>
        /// Holds the PieceItem objects added through addPiece.
        /// </summary>
        public Vector vPieces;
        public string SendStatus;

        public string PodName;
        public string PodDateTime;
        public string ArriveDateTime;
        public string DepartDateTime;
        public string WaitTime;
        public string ArriveDateTimeSource;
        public string DepartDateTimeSource;
        public string PodSign;
        /// <summary>
        /// Typed as object, so callers must know what kind of photo value is stored before casting.
        /// </summary>
        public Object PodPhoto;

        // prior to implementing pieces, it was never the case that OrderNotes was delivered by website with DriverNotes,
        // since now we are dealing with piece level, there may be cases of delivered website JSON objects with driverNotes
        // AND orderNotes, only knowing jobstop
        public string DriverNotes;     // OrderNotes
        public string LateTriggers;
        public string LateEventType;
        public string LateEventNote;
        public string OrderPieces;
        public string OrderWeight;
        /// <summary>
        /// A float, so currency amounts may not be exact.
        /// </summary>
        public float  CodAmount;
        public string CodStatus;
        public string EarlyDate;
        public string EarlyTime;
        public string LateDate;
        public string LateTime;
        public string ProjectedDate;
        public string ProjectedTime;
        public string OrderPriorityID;
        public string cachedOrderPriorityDesc;

        public string OriginalPieces;
        public string OriginalWeight;

        public int    customerParamSetID;
        /// <summary>
        /// Never persisted, so it must be set again after the data is reloaded.
        /// </summary>
        public int    pieceTypeGroupID; // *** in memory only; from Customer website: this integer tells you both what package types to use and know what character sets to use in barcodes authenticating the pieces ***
        public string siteCode; // replaced by customerParamSetID, the whole point of encapsulating the Customer Package Types, PQC values etc...
        public string packageTypeID; // Added to DataHandler.deviceFileSystemStructure - this must be migrated for open transfers upon install + 1 session
        public string supplementalForms;
        public string numOrderStops;

        public double latitude;
        public double longitude;

        /// <summary>
        /// Position in the stop vector; it goes stale when the vector is reordered.
        /// </summary>
        public int vStopIndex;
        public int recordID;
        /// <summary>
        /// Transfer IDs stored as one string; change them through addTransferID and
        /// removeTransferID.
        /// </summary>
        public string transferIDs;

        public JobStopItem() {
        }

        /// <summary>
        /// A job stop record: the JobStopInfo fields, then the job, order, customer, pieces,
        /// weight, note, arrive and depart fields below, the amount to collect, the early and
        /// late times, whether a POD is required and the supplemental forms' IDs, tab-separated.
        /// </summary>
        public JobStopItem(string text) : this(text.Split('\t')) {
        }

        public JobStopItem(string[] aInfo) : base(aInfo) {
            JobNumber = aInfo[15];
            OrderNumber = aInfo[16];
            CustomerName = aInfo[17];
            Pieces = aInfo[18];
            Weight = aInfo[19];
            Note = aInfo[20];
            ArriveDateTime = aInfo[21];
            DepartDateTime = aInfo[22];
            CustomerShipToCode = aInfo[23];
            CodAmount = aInfo[24].Length > 0 ? float.Parse(aInfo[24], System.Globalization.CultureInfo.InvariantCulture) : 0;
            EarlyTime = aInfo[25];
            LateTime = aInfo[26];
            PodRequired = aInfo[27];
            supplementalForms = aInfo[28];
            latitude = double.Parse(aInfo[29], System.Globalization.CultureInfo.InvariantCulture);
            longitude = double.Parse(aInfo[30], System.Globalization.CultureInfo.InvariantCulture);
            vPieces = new Vector();
        }

        public override string getPersistenceString() {
            return base.getPersistenceString() + "\t" + JobNumber + "\t" + OrderNumber + "\t" + CustomerName + "\t" + Pieces
                 + "\t" + Weight + "\t" + Note + "\t" + ArriveDateTime + "\t" + DepartDateTime + "\t" + CustomerShipToCode
                 + "\t" + CodAmount.ToString(System.Globalization.CultureInfo.InvariantCulture) + "\t" + EarlyTime + "\t" + LateTime + "\t" + PodRequired + "\t" + supplementalForms
                 + "\t" + latitude.ToString(System.Globalization.CultureInfo.InvariantCulture) + "\t" + longitude.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        public virtual void addPiece(PieceItem piece) {
            piece.stop = this;
            vPieces.addElement(piece);
        }

        public virtual void registerTransferIDs (ApplicationData appData) {
        }
        public virtual void addTransferID (ApplicationData appData, long transferID) {
        }
        public virtual void removeTransferID (String transferID) {
        }

        /**
        *   Puts the JobStopItem contents to the log file
        */
        public override void debugPrint () {
        }



        /// <summary>
        /// A job stop is acknowledged once, while it is open; it can be completed until it is.
        /// </summary>
        public const string STATUS_OPEN = "Open";
        public const string STATUS_ACKNOWLEDGED = "Acknowledged";
        public const string STATUS_COMPLETED = "Completed";
        public bool canBeAcknowledged() { return JobStopStatus == STATUS_OPEN; }
        public bool canBeCompleted() { return JobStopStatus != STATUS_COMPLETED; }

        /// <summary>
        /// A row of the stop detail's job list: its job and type.
        /// </summary>
        public string getText() { return "Job #" + JobNumber + (isPickupStop() ? " pickup" : " delivery"); }
        public void setChecked(bool bChecked) { }

        public override string getContactName() { return CustomerName; }
        public override string getAddress2() { return Room; }
        public override string getFormattedContactPhone() { return Phone; }

        //
        // The job stop under the names the stop detail reads. The records hold no RSA stops and no
        // loose totes; the site is the driver's.
        //
        public string jobStopID { get { return JobStopID; } }
        public string jobNumber { get { return JobNumber; } }
        public bool isPickup { get { return isPickupStop(); } }
        public string contactName { get { return name; } }
        public string address { get { return address1; } }
        public string cityArea { get { return city; } }
        public string room { get { return Room; } }
        public string phone { get { return Phone; } }
        public string rsaScheduledDate { get { return ScheduledDate; } }
        public string rsaScheduledTimeWindow { get { return getFormattedStopTime(); } }
        public string rsaScheduledTimeSeeString { get { return See; } }
        public string jsScheduledTimeSeeString { get { return See; } }
        public string rsaScheduledTimeEarlyString { get { return (EarlyDate + " " + EarlyTime).Trim(); } }
        public string rsaScheduledTimeLateString { get { return (LateDate + " " + LateTime).Trim(); } }
        public int pieces { get { int n; return int.TryParse(Pieces, out n) ? n : 0; } }
        public int lts { get { return 0; } }
        public float weight { get { float f; return float.TryParse(Weight, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out f) ? f : 0; } }
        public string orderServiceName { get { return deliveryService; } }
        public int orderPriority { get { int n; return int.TryParse(OrderPriorityID, out n) ? n : 0; } }
        public string rsaPackageTypeDesc { get { return packageTypeID; } }
        public string orderPackageTypeDesc { get { return packageTypeID; } }
        public bool isRsa { get { return false; } }
        public string rsaSiteNumber { get { return siteCode; } }
        public string jsSiteNumber { get { return siteCode; } }
        public string siteName { get { return ApplicationData.app.getData().SiteName; } }
        public string orderID { get { return String.IsNullOrEmpty(OrderNumber) ? null : OrderNumber; } }
        public string orderDescription { get { return Description; } }
        public string orderDriverPay { get { return DriverPay1; } }
        public string orderAuthorization { get { return Auth; } }
        public string orderCallerName { get { return Caller; } }
        public string orderCallerCompany { get { return CustomerName; } }
        public string orderPhone { get { return CallerPhone; } }
        public string orderAlias { get { return OrderAlias; } }

    	public int compareTo(object o)
    	{
    	    return string.Compare(JobStopSequence, ((JobStopItem)o).JobStopSequence, StringComparison.Ordinal);
    	}
    }
}
