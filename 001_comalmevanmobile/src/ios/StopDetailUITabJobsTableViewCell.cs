/*
 * Fills one row of the stop-detail jobs table from a JobStopInfo and a JobStopItem. setValues
 * picks the text for the time, action, address, phone, status and marker labels. The item's
 * reschedule and appointment flags decide which fields show, and the info's own state decides the
 * action and marker.
 */
using Foundation;
using UIKit;

using com.almevan.mobile.data;
using java.lang;

namespace com.almevan.mobile.ios
{
    public partial class StopDetailUITabJobsTableViewCell : UITableViewCell
    {
		/// <summary>
		/// Runs once, before the cell type is first used, so FrameworkLauncher.class_init is called
		/// before any cell exists.
		/// </summary>
		static StopDetailUITabJobsTableViewCell()
		{
            FrameworkLauncher.class_init();
		}


        /// <summary>
        /// Cells are reused, so each label is set on every call; the phone label is cleared first
        /// and stays empty when no phone is available.
        /// </summary>
        public void setValues(JobStopInfo jsInfo, JobStopItem jsItem)
        {
            // Cleared first so that a reused cell shows no stale time when the item is
            // rescheduled.
            this.lblDateTime.Text = null;
            if (!jsItem.getRescheduleFlag())
                this.lblDateTime.Text = jsInfo.getFormattedStopTime();

            // Pickup stops read Pickup; every other stop reads Wait for or Delivery, depending on
            // the wait-for-pickup flag.
            if (jsInfo.isPickupStop())
            {
                    this.lblAction.Text = "Pickup";
            }
            else
            {
                if (jsInfo.getWaitForPickupFlag())
                    this.lblAction.Text = "Wait for";
                else
                    this.lblAction.Text = "Delivery";
            }

            this.lblPhone.Text = null;

            // The item's appointment flag selects the appointment company, address and name over
            // the stop's contact details.
            if (jsItem.getApptFlag())
            {
                this.lblName.Text = jsInfo.getApptCompany();
                this.lblAddr.Text = jsInfo.getApptAddress1();
                this.lblCity.Text = jsInfo.getApptCity();
                this.lblZip.Text = jsInfo.getApptZip();
                this.lblThisStop.Text = jsInfo.getApptName();
                this.lblRoom.Text = jsInfo.getApptAddress2();

                // Also needs the info's own appointment flag; if either check fails, the phone
                // stays cleared from above.
                if (jsInfo.getApptFlag() && jsInfo.getFormattedApptPhone() != null)
                    this.lblPhone.Text = jsInfo.getFormattedApptPhone();

            }
            else
            {
                this.lblName.Text = jsInfo.getCompany();
                this.lblAddr.Text = jsInfo.getAddress1();
                this.lblCity.Text = jsInfo.getCity();
                this.lblZip.Text = jsInfo.getZip();
                this.lblThisStop.Text = jsInfo.getContactName();
                this.lblRoom.Text = jsInfo.getAddress2();

                if (jsInfo.getFormattedContactPhone() != null)
                    this.lblPhone.Text = jsInfo.getFormattedContactPhone();
            }

            // A rescheduled item shows the fixed marker instead of the status message for the
            // stop's status.
            if (jsItem.getRescheduleFlag())
            {
                   this.lblStatus.Text = "***Resched***";
            }
            else
            {
                this.lblStatus.Text = JobItem.getStatusMessage(jsInfo.getStatus());
            }

            // Set to an empty string rather than left alone, so a reused cell loses the marker
            // from an earlier row.
            if (jsInfo.isCurrentStop())
                this.lblSee.Text = "<- See";
            else
                this.lblSee.Text = "";
        }

	}
}
