using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Drawing;
using Foundation;
using UIKit;

namespace com.almevan.mobile.ios.ui {
	[Register ("StopDetailUITabInfo")]
	public class StopDetailUITabInfo : UIViewController, ITabContent {
		protected StopDetailUI tabHost;

		protected static bool UserInterfaceIdiomIsPhone {
			get { return UIDevice.CurrentDevice.UserInterfaceIdiom == UIUserInterfaceIdiom.Phone; }
		}

		[Outlet]
		UIButton btnAck { get; set; }

		[Outlet]
		UIButton btnStopComplete { get; set; }

		[Outlet]
		UILabel lblDateTime { get; set; }

		[Outlet]
		UILabel lblEarly { get; set; }

		[Outlet]
		UILabel lblLate { get; set; }

		[Outlet]
		UILabel lblPieces { get; set; }

		[Outlet]
		[GeneratedCode ("iOS Designer", "1.0")]
		UILabel lblPackage { get; set; }

		[Outlet]
		[GeneratedCode ("iOS Designer", "1.0")]
		UILabel lblPhone { get; set; }

		[Outlet]
		[GeneratedCode ("iOS Designer", "1.0")]
		UILabel lblPriority { get; set; }

		[Outlet]
		[GeneratedCode ("iOS Designer", "1.0")]
		UILabel lblService { get; set; }

		[Outlet]
		UILabel lblSee { get; set; }

		[Outlet]
		UILabel lblSite { get; set; }

		[Outlet]
		UILabel lblWeight { get; set; }

		[Outlet]
		UILabel tfAddr { get; set; }

		[Outlet]
		UILabel tfCity { get; set; }

		[Outlet]
		UILabel tfDateTime { get; set; }

		[Outlet]
		UILabel tfEarly { get; set; }

		[Outlet]
		UILabel tfLate { get; set; }

		[Outlet]
		UILabel tfName { get; set; }

		[Outlet]
		UILabel tfPieces { get; set; }

		[Outlet]
		[GeneratedCode ("iOS Designer", "1.0")]
		UILabel tfPackage { get; set; }

		[Outlet]
		[GeneratedCode ("iOS Designer", "1.0")]
		UILabel tfPhone { get; set; }

		[Outlet]
		[GeneratedCode ("iOS Designer", "1.0")]
		UILabel tfPriority { get; set; }

		[Outlet]
		[GeneratedCode ("iOS Designer", "1.0")]
		UILabel tfService { get; set; }

		[Outlet]
		UILabel tfRoom { get; set; }

		[Outlet]
		UILabel tfSee { get; set; }

		[Outlet]
		UILabel tfSite { get; set; }

		[Outlet]
		UILabel tfWeight { get; set; }

		[Outlet]
		UILabel tfZip { get; set; }


		[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public StopDetailUITabInfo (StopDetailUI _tabHost, string nibName, NSBundle bundle) : base (nibName, bundle) {
			this.tabHost = _tabHost;
		}

		[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public StopDetailUITabInfo (StopDetailUI _tabHost) :
			base (UserInterfaceIdiomIsPhone ? "StopDetailUITabInfo_iPhone" : "StopDetailUITabInfo", null) {
			this.tabHost = _tabHost;
		}

		[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected virtual void initUI () {
			btnStopComplete.TouchUpInside += (sender, e) => {
				ViewController displayer = Globals.AppGlobals.frontController ();

				StopToCompleteEvent evt = new StopToCompleteEvent (StopToCompleteEvent.STOP_TO_COMPLETE_STATUS, ViewController.StopList [ViewController.SelectedStopIndex].id,
					Globals.KEY_STATUS_COMPLETE);
				EventProcessor eventProcessor = new EventProcessor (displayer, Globals.AppGlobals.SynchMaster, Globals.AppGlobals.Repository, Globals.AppGlobals.Preferences, Globals.AppGlobals.URLFactory);
				eventProcessor.onEvent (evt);
			};

			ViewController vc = ViewController.instance ();
			StopVO[] stopsAllArray = vc.model.list<StopVO> ("StopVO", true);
			List<StopVO> stopsAll = new List<StopVO> (stopsAllArray);
			StopVO sv = null;
			foreach (var stop in stopsAll)
			{
				if (stop.id == vc.model.SelectedStopId)
				{
					sv = stop;
				}
			}

			sv.checkTimes ();

			lblDateTime.HighlightedTextColor = Globals.ColorWarning;
			lblLate.HighlightedTextColor = Globals.ColorWarning;
			lblEarly.HighlightedTextColor = Globals.ColorWarning;
			lblService.HighlightedTextColor = Globals.ColorWarning;
		}

		public override void DidReceiveMemoryWarning()
		{
			Console.WriteLine("StopDetailUITabInfo.DidReceiveMemoryWarning");

			base.DidReceiveMemoryWarning();
		}

		public override void ViewDidLoad()
		{
			Console.WriteLine("StopDetailUITabInfo.viewDidLoad");
			base.ViewDidLoad();

			UIButton navbarButton = UIButton.FromType(UIButtonType.RoundedRect);
			navbarButton.Frame = new RectangleF(0, 6f, 280f, 30f);
			navbarButton.TouchUpInside += delegate {
				Globals.AppGlobals.frontController().onSearch(null);
			};

			UIImage image = UIImage.FromFile("bar_button.png");

			if (image != null)
			{
				image = image.StretchableImage(15, 0);
				navbarButton.SetBackgroundImage(image, UIControlState.Normal);
			}

			initUI();
		}

		com.almevan.mobile.ui.IButton ackWrapper, completeWrapper;

		/// <summary>
		/// The handler writes the stop into this tab's fields and buttons.
		/// </summary>
		internal virtual void setHandler (com.almevan.mobile.data.StopDetailHandler handler) {
			handler.stopName = new LabelWrapper (tfName);
			handler.stopAddress = new LabelWrapper (tfAddr);
			handler.stopCity = new LabelWrapper (tfCity);
			handler.stopZip = new LabelWrapper (tfZip);
			handler.stopRoom = new LabelWrapper (tfRoom);
			handler.stopScheduledTime = new LabelWrapper (tfDateTime);
			handler.stopSee = new LabelWrapper (tfSee);
			handler.stopPhone = new LabelWrapper (tfPhone);
			handler.stopEarly = new LabelWrapper (tfEarly);
			handler.stopLate = new LabelWrapper (tfLate);
			handler.stopPieces = new LabelWrapper (tfPieces);
			handler.stopWeight = new LabelWrapper (tfWeight);
			handler.stopService = new LabelWrapper (tfService);
			handler.stopPriority = new LabelWrapper (tfPriority);
			handler.stopPackage = new LabelWrapper (tfPackage);
			handler.stopSite = new LabelWrapper (tfSite);
			handler.ackButton = ackWrapper ?? (ackWrapper = new ButtonWrapper (btnAck));
			handler.stopCompleteButton = completeWrapper ?? (completeWrapper = new ButtonWrapper (btnStopComplete));
		}

		void ReleaseDesignerOutlets ()
		{
			if (btnAck != null) { btnAck.Dispose (); btnAck = null; }
			if (btnStopComplete != null) { btnStopComplete.Dispose (); btnStopComplete = null; }
			if (lblDateTime != null) { lblDateTime.Dispose (); lblDateTime = null; }
			if (lblEarly != null) { lblEarly.Dispose (); lblEarly = null; }
			if (lblLate != null) { lblLate.Dispose (); lblLate = null; }
			if (lblPieces != null) { lblPieces.Dispose (); lblPieces = null; }
			if (lblSee != null) { lblSee.Dispose (); lblSee = null; }
			if (lblSite != null) { lblSite.Dispose (); lblSite = null; }
			if (lblWeight != null) { lblWeight.Dispose (); lblWeight = null; }
			if (tfAddr != null) { tfAddr.Dispose (); tfAddr = null; }
			if (tfCity != null) { tfCity.Dispose (); tfCity = null; }
			if (tfDateTime != null) { tfDateTime.Dispose (); tfDateTime = null; }
			if (tfEarly != null) { tfEarly.Dispose (); tfEarly = null; }
			if (tfLate != null) { tfLate.Dispose (); tfLate = null; }
			if (tfName != null) { tfName.Dispose (); tfName = null; }
			if (tfPieces != null) { tfPieces.Dispose (); tfPieces = null; }
			if (tfRoom != null) { tfRoom.Dispose (); tfRoom = null; }
			if (tfSee != null) { tfSee.Dispose (); tfSee = null; }
			if (tfSite != null) { tfSite.Dispose (); tfSite = null; }
			if (tfWeight != null) { tfWeight.Dispose (); tfWeight = null; }
			if (tfZip != null) { tfZip.Dispose (); tfZip = null; }
			if (lblPackage != null) { lblPackage.Dispose (); lblPackage = null; }
			if (lblPhone != null) { lblPhone.Dispose (); lblPhone = null; }
			if (lblPriority != null) { lblPriority.Dispose (); lblPriority = null; }
			if (lblService != null) { lblService.Dispose (); lblService = null; }
			if (tfPackage != null) { tfPackage.Dispose (); tfPackage = null; }
			if (tfPhone != null) { tfPhone.Dispose (); tfPhone = null; }
			if (tfPriority != null) { tfPriority.Dispose (); tfPriority = null; }
			if (tfService != null) { tfService.Dispose (); tfService = null; }
		}
	}
}
