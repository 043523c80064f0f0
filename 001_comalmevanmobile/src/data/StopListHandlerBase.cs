/*
 * Defines the abstract base for stop list handlers: sort and format constants, a list row type,
 * and an accumulator of job stop details for one stop. Each subclass supplies the stops through
 * getStopList. getListItems asks for them without punctuation, orders them with the optional
 * comparer, and copies them into a new Vector. The format values are Integer objects built once in
 * the static constructor. afterStopListEntered passes control to the app's state machine with the
 * given state config.
 */
using System;
using com.almevan.compatibility.java;
using com.almevan.mobile.ui;

namespace com.almevan.mobile.data
{
    public abstract class StopListHandlerBase : DataHandler
    {
        /// <summary>
        /// A stop list row that also records whether its stop has an order priority; its type field
        /// is set once by the static constructor.
        /// </summary>
        public class StopListItem : EcListItem
        {
            public static readonly Type type;
            public bool bHasOrderPriority;

            static StopListItem()
            {
                type = typeof(com.almevan.mobile.data.StopListHandlerBase.StopListItem);
            }
        }

        /// <summary>
        /// The sort modes are plain ints, while the formats below are Integer objects.
        /// </summary>
        public const int SORT_DISPATCH = 0;
        public const int SORT_ALPHABETICAL = 1;
        public const int SORT_PROXIMITY = 2;
        public static readonly Integer FORMAT_CHOOSE_JOBSTOP;
        public static readonly Integer FORMAT_ON_DEMAND;
        public static readonly Integer FORMAT_0;
        public static readonly Integer FORMAT_1;
        public static readonly Integer FORMAT_2;
        public static readonly Integer FORMAT_3;
        public static readonly Integer FORMAT_4;
        public static readonly Integer FORMAT_5;
        public static readonly Integer FORMAT_6;
        public static readonly Integer FORMAT_7;

        /// <summary>
        /// Gathers the job stops of one stop; clear() resets every field so one instance can be
        /// reused from stop to stop.
        /// </summary>
        protected class AggregateJobStopInfo
        {
            protected internal int numJobStops;
            protected internal bool bAllDone;
            protected internal string stopType;
            protected internal string jobNumber;
            protected internal string orderNumber;
            protected internal string jobStopID;
            string jobStopStatus;
            protected internal string service;
            protected internal string scheduledTime;
            protected internal string scheduledDate;
            protected internal string projectedTime;
            protected internal string customer;

            protected internal void clear()
            {
                this.numJobStops = 0;
                this.bAllDone = false;
                this.stopType = null;
                this.jobNumber = null;
                this.orderNumber = null;
                this.jobStopID = null;
                this.jobStopStatus = null;
                this.service = null;
                this.scheduledTime = null;
                this.scheduledDate = null;
                this.projectedTime = null;
                this.customer = null;
            }
			
            protected internal void add(JobStopItem jsitem)
            {
                // Only the count accumulates; every other field takes the values of the latest job
                // stop added. For example, after adding two job stops, numJobStops is 2 and
                // jobStopID is the second one's Id.
                ++this.numJobStops;
                this.bAllDone = (this.numJobStops == 0);

                this.stopType = "x";
				
                this.jobNumber = "x";
                this.orderNumber = "x";
                this.jobStopID = jsitem.Id;
                this.jobStopStatus = jsitem.StopStatus;
                this.service = jsitem.deliveryService;
                this.scheduledTime = jsitem.ScheduledTime;
                this.scheduledDate = jsitem.ScheduledDate;
                this.projectedTime = jsitem.ProjTime;
                this.customer = jsitem.customerName;
			}
        }
        protected Integer overrideFormat;

        /// <summary>
        /// getListItems always passes false here.
        /// </summary>
        public abstract Vector getStopList(bool addPunctuation);

        /// <summary>
        /// The order the list shows the stops in, or null for the dispatch order.
        /// </summary>
        public System.Collections.Generic.IComparer<Object> comparer;

        /// <summary>
        /// The stops, in the order chosen; stops the order holds equal keep their dispatch order.
        /// </summary>
        public new Vector getListItems()
        {
            // Because this method is declared with new, it hides the DataHandler version, so a
            // call through a DataHandler reference does not reach it.
            Vector v = new Vector();
            // OrderBy is lazy, but AddRange enumerates it at once, so the returned Vector is a
            // fixed snapshot of the stops in their sorted order.
            v.AddRange(comparer == null ? getStopList(false) : System.Linq.Enumerable.OrderBy(getStopList(false), s => s, comparer));
            return v;
        }

        public const int ST_CHOOSE_STOP_COMPLETE = StateMachine.CHOOSE_STOP_COMPLETE_STATE;

        /// <summary>
        /// The stop list was entered: on to the screen the action names, with the list's format.
        /// </summary>
        protected void afterStopListEntered(int postStopAction, int format, object stateConfig)
        {
            app.transitionState(postStopAction, stateConfig);
        }

        static StopListHandlerBase()
        {
            // The two special formats take -2 and -1, below the numbered formats 0 to 7.
            FORMAT_CHOOSE_JOBSTOP = new Integer(-2);
            FORMAT_ON_DEMAND = new Integer(-1);
            FORMAT_0 = new Integer(0);
            FORMAT_1 = new Integer(1);
            FORMAT_2 = new Integer(2);
            FORMAT_3 = new Integer(3);
            FORMAT_4 = new Integer(4);
            FORMAT_5 = new Integer(5);
            FORMAT_6 = new Integer(6);
            FORMAT_7 = new Integer(7);
        }
    }
}
