namespace com.almevan.mobile.data
{
   /**
   *  This class provides storage for individual orders and is a subclass of Address.
   */
   public class JobStopInfo : Address, IPersistable
   {
      /// <summary>
      /// Private, so only code inside this class decides whether the stop is the active one.
      /// </summary>
      private bool bActiveJobStop;

      public string JobStopID;
      public string JobID;

      public string StopType;
      public string ScheduledDate;
      public string ScheduledTime;

      /// <summary>
      /// Kept as text, exactly as the server sends it.
      /// </summary>
      public string JobStopStatus;
      public string ManifestSequence;
      public string JobStopSequence;

      /**
      *  JobStopInfo constructor.
      */
      protected JobStopInfo () {
      }

      public JobStopInfo (string text) : this (text.Split ('\t')) {
      }

      /**
      *  JobStopInfo constructor.
      *  @param  aInfo   and array of strings which are parsed into address components
      */
      public JobStopInfo (string[] aInfo) {
         JobStopID = aInfo[0];
         JobID = aInfo[1];
         StopType = aInfo[2];
         ScheduledDate = aInfo[3];
         ScheduledTime = aInfo[4];
         JobStopStatus = aInfo[5];
         ManifestSequence = aInfo[6];
         JobStopSequence = aInfo[7];
         name = aInfo[8];
         streetNumber = aInfo[9];
         streetName = aInfo[10];
         city = aInfo[11];
         state = aInfo[12];
         postalCode = aInfo[13];
         country = aInfo[14];
      }

      /**
      *   Puts the JobStopInfo contents to the log file
      */
      public virtual void debugPrint () {
      }

   	public virtual string getPersistenceString() {
   		return JobStopID + "\t" + JobID + "\t" + StopType + "\t" + ScheduledDate + "\t" + ScheduledTime + "\t" + JobStopStatus + "\t" + ManifestSequence + "\t" + JobStopSequence
   		     + "\t" + name + "\t" + streetNumber + "\t" + streetName + "\t" + city + "\t" + state + "\t" + postalCode + "\t" + country;
   	}
   }
}
