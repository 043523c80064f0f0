using System.CodeDom.Compiler;
using Foundation;
using UIKit;

namespace com.almevan.mobile.ios.ui
{
    [Register("StopDetailUITabInfoOnDemand")]
	public partial class StopDetailUITabInfoOnDemand : StopDetailUITabInfo, ITabContent {

		/// <summary>
		/// The first address, its buttons and times are the base class's outlets, which base
		/// initUI reads.
		/// </summary>
		[Outlet]
		UILabel lblPickup { get; set; }

		[Outlet]
		UILabel tfAddr2 { get; set; }

		[Outlet]
		UILabel tfCity2 { get; set; }

		[Outlet]
		UILabel tfDue { get; set; }

		[Outlet]
		UILabel tfName2 { get; set; }

		[Outlet]
		UILabel tfReady { get; set; }

		[Outlet]
		UILabel tfRoom2 { get; set; }

		[Outlet]
		UILabel tfZip2 { get; set; }


		[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override void initUI () {
			// Base initUI expects the model's SelectedStopId to match a listed stop before it
			// calls checkTimes.
			base.initUI ();
		}

		/// <summary>
		/// Disposes and nulls only this class's outlets; the base outlets are released by the
		/// base class's own method.
		/// </summary>
		void ReleaseDesignerOutlets ()
		{
			if (lblPickup != null) { lblPickup.Dispose (); lblPickup = null; }
			if (tfAddr2 != null) { tfAddr2.Dispose (); tfAddr2 = null; }
			if (tfCity2 != null) { tfCity2.Dispose (); tfCity2 = null; }
			if (tfDue != null) { tfDue.Dispose (); tfDue = null; }
			if (tfName2 != null) { tfName2.Dispose (); tfName2 = null; }
			if (tfReady != null) { tfReady.Dispose (); tfReady = null; }
			if (tfRoom2 != null) { tfRoom2.Dispose (); tfRoom2 = null; }
			if (tfZip2 != null) { tfZip2.Dispose (); tfZip2 = null; }
		}
	}
}
