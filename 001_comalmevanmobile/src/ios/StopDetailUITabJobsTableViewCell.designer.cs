using Foundation;
using System.CodeDom.Compiler;

namespace com.almevan.mobile.ios
{
	[Register ("StopDetailUITabJobsItem")]
	partial class StopDetailUITabJobsTableViewCell
	{
		[Outlet]
		[GeneratedCode ("iOS Designer", "1.0")]
		UIKit.UILabel lblAction { get; set; }

		[Outlet]
		[GeneratedCode ("iOS Designer", "1.0")]
		UIKit.UILabel lblAddr { get; set; }

		[Outlet]
		[GeneratedCode ("iOS Designer", "1.0")]
		UIKit.UILabel lblCity { get; set; }

		[Outlet]
		[GeneratedCode ("iOS Designer", "1.0")]
		UIKit.UILabel lblDateTime { get; set; }

		[Outlet]
		[GeneratedCode ("iOS Designer", "1.0")]
		UIKit.UILabel lblName { get; set; }

		[Outlet]
		[GeneratedCode ("iOS Designer", "1.0")]
		UIKit.UILabel lblPhone { get; set; }

		[Outlet]
		[GeneratedCode ("iOS Designer", "1.0")]
		UIKit.UILabel lblRoom { get; set; }

		[Outlet]
		[GeneratedCode ("iOS Designer", "1.0")]
		UIKit.UILabel lblSee { get; set; }

		[Outlet]
		[GeneratedCode ("iOS Designer", "1.0")]
		UIKit.UILabel lblStatus { get; set; }

		[Outlet]
		[GeneratedCode ("iOS Designer", "1.0")]
		UIKit.UILabel lblThisStop { get; set; }

		[Outlet]
		[GeneratedCode ("iOS Designer", "1.0")]
		UIKit.UILabel lblZip { get; set; }

		void ReleaseDesignerOutlets ()
		{
			if (lblAction != null) {
				lblAction.Dispose ();
				lblAction = null;
			}

			if (lblAddr != null) {
				lblAddr.Dispose ();
				lblAddr = null;
			}

			if (lblCity != null) {
				lblCity.Dispose ();
				lblCity = null;
			}

			if (lblDateTime != null) {
				lblDateTime.Dispose ();
				lblDateTime = null;
			}

			if (lblName != null) {
				lblName.Dispose ();
				lblName = null;
			}

			if (lblPhone != null) {
				lblPhone.Dispose ();
				lblPhone = null;
			}

			if (lblRoom != null) {
				lblRoom.Dispose ();
				lblRoom = null;
			}

			if (lblSee != null) {
				lblSee.Dispose ();
				lblSee = null;
			}

			if (lblStatus != null) {
				lblStatus.Dispose ();
				lblStatus = null;
			}

			if (lblThisStop != null) {
				lblThisStop.Dispose ();
				lblThisStop = null;
			}

			if (lblZip != null) {
				lblZip.Dispose ();
				lblZip = null;
			}
		}
	}
}
