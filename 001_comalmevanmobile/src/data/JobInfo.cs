namespace com.almevan.mobile.data
{
   /**
   *  This class provides storage for individual orders.
   */
   public class JobInfo : IPersistable
   {
      public string JobID;
      public string JobNumber;
      public string JobSequence;
      public string JobStatus;

      public string OrderID;
      public string OrderNumber;
      /// <summary>
      /// Number of jobs that share the same OrderID.
      /// </summary>
      public int numJobsInOrder;

      public int numJobStops;
      public JobStopInfo [] aJobStops;

      public string RouteNumber;
      /// <summary>
      /// Whether the job goes by the accept-to-station flow.
      /// </summary>
      public bool atsFlow;

      /**
      *  JobInfo constructor.
      */
      public JobInfo (string text) : this (text.Split ('\t')) {
      }

      /**
      *  JobInfo constructor.
      *  @param  aInfo   and array of strings which are parsed into address components
      */
      public JobInfo (string[] aInfo) {
         JobID = aInfo[0];
         JobNumber = aInfo[1];
         JobSequence = aInfo[2];
         JobStatus = aInfo[3];
         OrderID = aInfo[4];
         OrderNumber = aInfo[5];
         RouteNumber = aInfo[6];
      }

      /**
      *   Puts the JobInfo contents to the log file
      */
      public virtual void debugPrint () {
      }

   	public string getPersistenceString() {
   		return JobID + "\t" + JobNumber + "\t" + JobSequence + "\t" + JobStatus + "\t" + OrderID + "\t" + OrderNumber + "\t" + RouteNumber;
   	}
   }
}
