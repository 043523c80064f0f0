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

      //
      // The job stop as the stop detail's job list shows it. The records hold no appointment and
      // no wait-for-pickup data: an appointment's contact and address are the stop's own.
      //
      public bool isPickupStop () { return StopType == JobStopItem.PICKUP; }
      public bool isCurrentStop () { return bActiveJobStop; }
      /// <summary>
      /// The job stop the stop detail shows is the active one.
      /// </summary>
      public void setActiveJobStop (bool bActive) { bActiveJobStop = bActive; }
      public string getStatus () { return JobStopStatus; }
      public string getFormattedStopTime () { return (ScheduledDate + " " + ScheduledTime).Trim (); }
      public bool getRescheduleFlag () { return JobStopStatus == "Rescheduled"; }
      public bool getWaitForPickupFlag () { return false; }
      public bool getApptFlag () { return false; }
      public string getCompany () { return name; }
      public virtual string getContactName () { return name; }
      public string getAddress1 () { return address1; }
      public virtual string getAddress2 () { return ""; }
      public string getCity () { return city; }
      public string getZip () { return postalCode; }
      public virtual string getFormattedContactPhone () { return null; }
      public string getApptCompany () { return getCompany (); }
      public string getApptName () { return getContactName (); }
      public string getApptAddress1 () { return getAddress1 (); }
      public string getApptAddress2 () { return getAddress2 (); }
      public string getApptCity () { return getCity (); }
      public string getApptZip () { return getZip (); }
      public string getFormattedApptPhone () { return getFormattedContactPhone (); }
   }
}
