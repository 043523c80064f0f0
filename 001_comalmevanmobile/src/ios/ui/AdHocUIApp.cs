namespace com.almevan.mobile.ios.ui
{
	using System;
	using System.CodeDom.Compiler;
	using System.Linq;
	using System.Runtime.Serialization.Json;
	using CoreGraphics;
	using Foundation;
	using UIKit;

	using com.almevan.compatibility.java;
	using com.almevan.mobile.ios.utils;
	using com.almevan.mobile.data;
	using com.almevan.mobile.global;
	using com.almevan.mobile.ui;
	using com.almevan.mobile.utils;

	// DELIVERY TAB
	[Foundation.Register("AdHocDeliveryUITabDelivery")]
	public class AdHocDeliveryUITabDelivery : UIViewController, ITabContent
	{
		private AdHocPuDlHandler dataHandler;

		private Date podDateTime;
		UIDatePicker podDatePicker;

		Uri photoURI;

		static bool UserInterfaceIdiomIsPhone
		{
			get { return UIDevice.CurrentDevice.UserInterfaceIdiom == UIUserInterfaceIdiom.Phone; }
		}

		public AdHocDeliveryUITabDelivery(AdHocPuDlHandler _dataHandler) : base("AdHocDeliveryUITabDelivery", null)
		{
			dataHandler = _dataHandler;
		}

		protected void initUI()
		{
			photoURI = null;

			// default all the buttons to disabled
			btnEnter.Enabled = false;
			this.btnPhoto.Enabled = false;
			btnScan.Enabled = true;

			// set up the photo image click event 
			IOSDevice device = new IOSDevice();
			device.PhotoCaptured += new EventHandler<IOSDevice.PhotoCapturedEventArgs>((sender, e) =>
			{
				onPhotoCapturedEvent(sender, e);
			});

			Common.makeEnterKeyReturnFocus(new UITextField[] { tfDeliver, tfPodDateTime, tfPodName });
			dataHandler.tfPiece = new TextFieldWrapper(tfDeliver);
			dataHandler.tfPodName = new TextFieldWrapper(tfPodName);

			podDatePicker = new UIDatePicker();

			// set up the scan button click event & ui behavior
			btnScan.TouchUpInside += delegate
			{
				tfDeliver.ResignFirstResponder();
				tfPodDateTime.ResignFirstResponder();
				tfPodName.ResignFirstResponder();

				btnEnter.Enabled = true;
				btnScan.Enabled = false;
				this.btnPhoto.Enabled = true;
				tfPodName.Text = "";

				podDatePicker.Mode = UIDatePickerMode.DateAndTime;

				// collect this date
				podDateTime = Global.getDevice().getCalendarInstance(Global.getDevice().TimeZone).getTime();

				podDatePicker.Date = NSDate.FromTimeIntervalSince1970(podDateTime.getTime() / 1000.0);
				podDatePicker.MinimumDate = NSDate.FromTimeIntervalSince1970(Global.getDevice().MinimumPODDate.getTime() / 1000.0);
				podDatePicker.MaximumDate = NSDate.FromTimeIntervalSince1970(Global.getDevice().MaximumPODDate.getTime() / 1000.0);
				tfPodDateTime.InputView = podDatePicker;

				tfDeliver.BecomeFirstResponder();
				
			};

			// set up the pod date picker event
			podDatePicker.ValueChanged += delegate
			{
				// collect this date
				podDateTime = new Date(new DateTimeOffset((DateTime)podDatePicker.Date).ToUnixTimeMilliseconds());

				tfPodName.Text = (String)dataHandler.handleData(PuDlHandler.FILL_POD_NAME, null, null, null, podDateTime);
			};

			// set up the enter button click event
			btnEnter.TouchUpInside += delegate
			{
				dataHandler.handleData(PuDlHandler.BEGIN_DELIVERY, tfDeliver.Text, tfPodName.Text, photoURI, podDateTime);
				
				btnEnter.Enabled = false;
				btnScan.Enabled = true;
				this.btnPhoto.Enabled = false;
				clearPhoto();

				// this works setting the date to 0 UTC
				podDateTime = new Date(0);
				podDatePicker.Date = NSDate.FromTimeIntervalSince1970(podDateTime.getTime() / 1000.0);


			};

			this.btnPhoto.TouchUpInside += (sender, e) => { device.TakePhoto(); };
		}

		// delegate event from IOSDevice class
		internal void onPhotoCapturedEvent(object sender, IOSDevice.PhotoCapturedEventArgs e)
		{
			photoURI = e.photoUri;
		}

		// called after a photo is uploaded
		protected virtual void clearPhoto()
		{
			photoURI = null;
		}

		public void disposeImage()
		{
			photoURI = null;
		}

		public override void DidReceiveMemoryWarning()
		{
			// Releases the view if it doesn't have a superview.
			base.DidReceiveMemoryWarning();

			// Release any cached data, images, etc that aren't in use.
		}

		// Scrolling stuff
		protected virtual void setScrollViewSize()
		{
			// We need to adjust the content size s.t. scrolling can stop at the bottom of the page.
			this.scrollView.ContentSize = new CoreGraphics.CGSize(this.View.Frame.Width, btnScan.Frame.Y + btnScan.Frame.Height);    
		}

		public override void ViewDidLoad()
		{
			base.ViewDidLoad();
			initUI();
			this.setScrollViewSize();
		}

		[Outlet]
		UIButton btnEnter { get; set; }

		[Outlet]
		UIButton btnScan { get; set; }

		[Outlet]
		UITextField tfDeliver { get; set; }

		[Outlet]
		UITextField tfPodDateTime { get; set; }

		[Outlet]
		UITextField tfPodName { get; set; }

		[Outlet]
		[GeneratedCode("iOS Designer", "1.0")]
		UIButton btnPhoto { get; set; }

		[Outlet]
		[GeneratedCode("iOS Designer", "1.0")]
		UIImageView imageView { get; set; }

		[Outlet]
		[GeneratedCode("iOS Designer", "1.0")]
		UIScrollView scrollView { get; set; }
	}

	[Foundation.Register("AdHocDeliveryUITabSignature")]
	public class AdHocDeliveryUITabSignature : UIViewController
	{
		private AdHocPuDlHandler dataHandler;

		internal SignaturePad signaturePad;
		UIButton btnClear;
		UIButton btnDecline;
		protected CGRect topRect;

		static bool UserInterfaceIdiomIsPhone
		{
			get { return UIDevice.CurrentDevice.UserInterfaceIdiom == UIUserInterfaceIdiom.Phone; }
		}

		public AdHocDeliveryUITabSignature(AdHocPuDlHandler _dataHandler) : base("AdHocDeliveryUITabSignature", null)
		{
			dataHandler = _dataHandler;
		}

		private void initUI()
		{
			//create a signature pad
			signaturePad = new SignaturePad();
            signaturePad.titleLabel = lblHeader;
			signaturePad.sigPadView = sigPadView;
			signaturePad.footerTextView = tvFooter;
			signaturePad.CreateNewSignaturePad(View.Frame);

			//create clear button, this will clear the signaturepad BezierPath
			btnClear = new UIButton(UIButtonType.RoundedRect);
			btnClear.SetTitleColor(UIColor.Blue, UIControlState.Normal);
			btnClear.Layer.BorderColor = UIColor.Blue.CGColor;
			btnClear.Layer.BorderWidth = 1;
			btnClear.Layer.CornerRadius = 8;
			btnClear.SetTitle("Clear", UIControlState.Normal);
			btnClear.Frame = new CoreGraphics.CGRect(sigPadView.Frame.X + 20, sigPadView.Frame.Height + sigPadView.Frame.Y - 60, 30, 20);
			btnClear.TouchUpInside += this.clearSignaturePad;

			View.AddSubview(btnClear);

			//create decline button, this will decline to sign
			btnDecline = new UIButton(UIButtonType.RoundedRect);
			btnDecline.SetTitleColor(UIColor.Blue, UIControlState.Normal);
			btnDecline.Layer.BorderColor = UIColor.Blue.CGColor;
			btnDecline.Layer.BorderWidth = 1;
			btnDecline.Layer.CornerRadius = 8;
			btnDecline.SetTitle("Decline", UIControlState.Normal);
			btnDecline.Frame = new CoreGraphics.CGRect(sigPadView.Frame.X + 20, sigPadView.Frame.Height + sigPadView.Frame.Y - 30, 30, 20);
			btnDecline.TouchUpInside += this.declineToSign;

			View.AddSubview(btnDecline);
		}
        internal void layoutSigPad()
        {
            double titleHeight = lblHeader.Frame.Height;
            var ht = tvFooter.Frame.Y - lblHeader.Frame.Y - titleHeight - 2;
            CGRect rect = new CGRect(lblHeader.Frame.X, lblHeader.Frame.Y + titleHeight + 1,
                sigPadView.Frame.Width, ht);
            // The signature drawn goes onto the new pad, which the handler then reads; the old pad's
            // buttons go with it.
            string drawn = signaturePad.getEncodedSignatureData();
            foreach (var v in sigPadView.Subviews) v.RemoveFromSuperview();
            btnClear.RemoveFromSuperview();
            btnDecline.RemoveFromSuperview();
            sigPadView.Frame = rect;
            initUI();
            signaturePad.loadSignature(drawn);
            dataHandler.signaturePad = signaturePad;
        }

		public override void DidReceiveMemoryWarning()
		{
			// Releases the view if it doesn't have a superview.
			base.DidReceiveMemoryWarning();

			// Release any cached data, images, etc that aren't in use.
		}

		public override void ViewDidLoad()
		{
			base.ViewDidLoad();
			initUI();
		}

		public override void ViewDidAppear(bool animated)
		{
			base.ViewDidAppear(animated);
		}

		public override void WillAnimateRotation(UIInterfaceOrientation toInterfaceOrientation, double duration)
		{
			switch (toInterfaceOrientation)
			{
				case UIInterfaceOrientation.Portrait:
				case UIInterfaceOrientation.PortraitUpsideDown:
					// we now know we are vertical
					break;
				case UIInterfaceOrientation.LandscapeLeft:
				case UIInterfaceOrientation.LandscapeRight:
					// yes, horizontal
					break;
			}
			layoutSigPad();
		}

		void clearSignaturePad(object sender, EventArgs args)
		{
			string strSig = signaturePad.GetSignatureAsString();

			dataHandler.handleData(PuDlHandler.CLEAR_SIGNATURE, strSig, null, null, null);

			if (strSig != null)
			{
				if (ScreenUtils.confirm(PortalApp.getApp(), PortalApp.getApp().getTopActivity(), "", I18N.mString("Are you sure you want to clear?")))
				{
					signaturePad.ClearSignature();
				}
			}
		}
		void declineToSign(object sender, EventArgs args)
		{
			string strSig = signaturePad.GetSignatureAsString();
			dataHandler.handleData(PuDlHandler.DECLINE_TO_SIGN, strSig, null, null, null);
		}

		[Outlet]
		UILabel lblHeader { get; set; }

		[Outlet]
		UIView sigPadView { get; set; }

		[Outlet]
		UITextView tvFooter { get; set; }
	}

	[Foundation.Register("AdHocDeliveryUI")]
	public class AdHocDeliveryUI : TabBarState
	{
		// Data handler
		private new AdHocPuDlHandler dataHandler;

		// Tab elements
		AdHocDeliveryUITabDelivery deliveryTab;
		AdHocDeliveryUITabSignature signatureTab;

		UIBarButtonItem[] aBarButtons;
		UIBarButtonItem[] nullBarButtons;

		public override void deinitState()
		{
			// deinit objects
			// The tabs stay: the screen is built once, and shows them again on the next visit.
			if (deliveryTab != null)
				deliveryTab.disposeImage();

			aBarButtons = null;

			nullBarButtons = null;

			base.deinitState();
		}

		protected override void createDataHandler()
		{
			if (dataHandler == null)
				dataHandler = new AdHocPuDlHandler(this);
		}

		protected override void initUI()
		{
			base.initUI();

			deliveryTab = new AdHocDeliveryUITabDelivery(dataHandler);
			deliveryTab.View.Frame = new CGRect(0, 0, contentScrollView.Frame.Width, contentScrollView.Frame.Height);

			contentScrollView.AddSubview(deliveryTab.View);

			signatureTab = new AdHocDeliveryUITabSignature(dataHandler);
			signatureTab.View.Frame = new CGRect(0, 0, contentScrollView.Frame.Width, contentScrollView.Frame.Height);

			contentScrollView.AddSubview(signatureTab.View);
			dataHandler.signaturePad = signatureTab.signaturePad;
			dataHandler.tabController = this;
			tabBar.Delegate = new MyUITabBarDelegate(this);
			navBar.Delegate = new MyUINavigationBarDelegate(this);
			btnBack = UIButton.FromType(UIButtonType.RoundedRect);
			btnBack.SetTitle(I18N.mString("Back"), UIControlState.Normal);
			btnBack.TouchUpInside += (sender, e) => backButtonPressed();
			View.AddSubview(btnBack);
			contentScrollView.PagingEnabled = true;

			contentScrollView.Bounces = false;
			contentScrollView.ShowsHorizontalScrollIndicator = false;
			contentScrollView.ShowsVerticalScrollIndicator = false;

			// back and sign out button handled by superclass

			// tab bar handled by superclass

			navBar.Items[0].RightBarButtonItem = null;

			// add tabs to the tab bar
			if (tabBar.Items.Length > 0)
			{
				NSObject tab = tabBar.Items[0];
				if (tab is UITabBarItem)
				{
					UITabBarItem uitab = (UITabBarItem)tab;
					uitab.Title = (I18N.mString((string)tabs.get(0)));
				}
			}

			CGRect rect = contentScrollView.Frame;
			contentScrollView.ContentSize = new CGSize(rect.Width * 2, rect.Height);

			deliveryTab.View.Hidden = false;
			signatureTab.View.Hidden = true;
			tabBar.SelectedItem = tabBar.Items[0];

			signatureTab.signaturePad.ClearSignature();
		}

		public override void selectTab(nint tabIndex)
		{
			if ((int)tabIndex == 0)
			{
				btnBack.SetTitle(I18N.mString("Back"), UIControlState.Normal);
				deliveryTab.View.Hidden = false;
				signatureTab.View.Hidden = true;
			}
			else
			{
				navBar.BackItem.Title = I18N.mString("Complete Delivery");
				btnBack.SetTitle(I18N.mString("Complete Delivery"), UIControlState.Normal);
				deliveryTab.View.Hidden = true;
				signatureTab.View.Hidden = false;
			}

			base.selectTab(tabIndex);
		}

		internal void clearSignaturePad(object sender, EventArgs args)
		{
			string sig;

			sig = signatureTab.signaturePad.GetSignatureAsString();

			dataHandler.handleData(PuDlHandler.CLEAR_SIGNATURE, sig, null, null, null);

			if (sig != null)
			{
				signatureTab.signaturePad.ClearSignature();
			}
		}

		internal void declineToSign(object sender, EventArgs args)
		{
			string sig = signatureTab.signaturePad.GetSignatureAsString();
			dataHandler.handleData(PuDlHandler.DECLINE_TO_SIGN, sig, null, null, null);
		}

		protected override void backButtonPressed()
		{
			dataHandler.handleData(PuDlHandler.BACK_BUTTON, null, null, null, null);
			base.backButtonPressed();
		}

		/// <summary>
		/// The screen's result is handed on at once: Cancel goes back to the ad hoc menu.
		/// </summary>
		public override void setStateOutput(object output)
		{
			if (output == EcMessage.Cancel)
				transitionToState(StateMachine.AD_HOC_MENU_STATE);
		}

		/// <summary>
		/// The tabs show in the scroll view; the button over them goes back, or completes the
		/// delivery from the signature tab.
		/// </summary>
		UIScrollView contentScrollView
		{
			get { return scrollView; }
		}

		UIButton btnBack;

		Vector tabs = JavaHelpers.toVector(new string[] { "Delivery", "Signature" });

		[Outlet]
		UINavigationBar navBar { get; set; }

		[Outlet]
		UIScrollView scrollView { get; set; }

		[Outlet]
		UITabBar tabBar { get; set; }
	}
}
