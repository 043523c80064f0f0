using System;
using System.CodeDom.Compiler;

using Foundation;
using UIKit;

using ZXing.Mobile;

using com.almevan.mobile;
using com.almevan.mobile.ui;
using com.almevan.mobile.data;

namespace com.almevan.mobile.ios.ui
{
	[Register("AdHocPickupUI")]
	public class AdHocPickupUI : NavBarBarcodeState
	{
		AdHocPuDlHandler dataHandler;
		System.Uri photoURI;

		UIButton _btnEnter;
		UIButton _btnScan;
		UINavigationBar _navBar;
		UITextField _tfPickup;
		UIButton _btnPhoto;
		EcChoiceBox _cbLastNScanned;
		UIImageView _imageView;
		UIScrollView _scrollView;

		public override void deinitState()
		{
		}

		/// <summary>
		/// A photo taken before the screen opened is not the pickup's.
		/// </summary>
		public override void enterState(object stateInput)
		{
			base.enterState(stateInput);
			device.clearLastPhoto();
		}

		protected override void createDataHandler()
		{
			dataHandler = (AdHocPuDlHandler)app.dataHandler.getAppdataHandler(StateIDs.AD_HOC_MENU);
			dataHandler.setHandler(this);
		}
		protected override void initUI()
		{
			base.initUI();
			initUI(_navBar);
			
			((ScrollViewLinearVertFormUI)getWidget("scrollView")).setScrollToBottom(true);

			_btnScan.TouchDown += delegate
			{
				device.stopCapture();
			};
			_btnScan.TouchUpInside += delegate
			{
				EcBarcode.Pickup();
			};
            _btnEnter.TouchUpInside += delegate
            {
                EcBarcode.PickupData(((EditFormTextUI)getWidget("tfPickup")).getText(), "");
            };
            _cbLastNScanned.itemSelectedDelegate = (ecChoiceBox, selectedIndex, buttonIndex) =>
            {
                ((EditFormTextUI)getWidget("tfPickup")).setText(_cbLastNScanned.getObject(selectedIndex) as string);
            };
			_btnPhoto.TouchUpInside += delegate
			{
				// Closing a photo clears the device's photo callbacks: the screen hears of each photo it asks for.
				device.PhotoCaptured -= onPhotoCapturedEvent;
				device.PhotoCaptured += onPhotoCapturedEvent;
				device.startNewPhotoCapture(false);
			};
			dataHandler.tfPiece = (EditFormTextUI)getWidget("tfPickup");
			dataHandler.cbScanned = _cbLastNScanned;

			device.PhotoCaptured += onPhotoCapturedEvent;
			_imageView.UserInteractionEnabled = true;
			_imageView.AddGestureRecognizer(new UITapGestureRecognizer(() =>
			{
				// Close image view
				setScrollViewSize();
				_btnPhoto.Hidden = false;
				clearPhoto();
			}));
		}

		public override void onReadBarcode(String barcodeData)
		{
			if (barcodeData == null)
			{
				return;
			}

			((EditFormTextUI)getWidget("tfPickup")).setText(barcodeData);

			if (String.IsNullOrEmpty(((EditFormTextUI)getWidget("tfPickup")).getText()))
			{
				dataHandler.SelectItems();
			}
			else
			{
				var pickupScanArg = ((EditFormTextUI)getWidget("tfPickup")).getText();
				dataHandler.Pickup(pickupScanArg, "");
			}
		}

		internal void onPhotoCapturedEvent(object sender, IOSDevice.PhotoCapturedEventArgs e)
		{
			// E.g. empty file returned (just a path) 
			if (e.image == null)
			{
				Console.WriteLine("failed to capture photo");
				return;
			}

			// Toggle button
			_btnPhoto.Hidden = true;
			var image = e.image;
			app.getData().photoURI = e.photoUri;

			_imageView.Image = image;

			setScrollViewSize();
			UIView.Animate(0.5f,
			() => { _imageView.Frame = new CoreGraphics.CGRect(0, 0, _scrollView.Frame.Width, _scrollView.Frame.Width); },
			() => { _scrollView.ContentSize = _imageView.Frame.Size; }
			);
		}

		protected virtual void setScrollViewSize()
		{
			UIView.Animate(0.5f,
				() => { _imageView.Frame = new CoreGraphics.CGRect(0, 0, _scrollView.Frame.Width, _scrollView.Frame.Width / 4); },
				() => { _scrollView.ContentSize = _scrollView.Frame.Size; }
			);
		}
		protected virtual void clearPhoto()
		{
			device.clearLastPhoto();
			device.clearPhotoCallbacks();
			disposeImage();
		}
		protected void disposeImage()
		{
			_imageView.Image = null;
		}

		protected override void backButtonPressed()
		{
			_btnPhoto.Hidden = false;
			clearPhoto();
			setStateOutput(EcMessage.Cancel);
		}

		/// <summary>
		/// The screen's result is handed on at once: Cancel goes back to the ad hoc menu.
		/// </summary>
		public override void setStateOutput(object output)
		{
			if (output == EcMessage.Cancel)
				transitionToState(StateMachine.AD_HOC_MENU_STATE);
		}

		private IOSDevice device
		{
			get { return (IOSDevice)app.getDevice(); }
		}

		/// <summary>
		/// The form widget of an outlet: the scroll view, else the pickup field.
		/// </summary>
		private object getWidget(string name)
		{
			return name == "scrollView" ? (object)new ScrollViewLinearVertFormUI(_scrollView) : new EditFormTextUI(_tfPickup);
		}

		[Outlet]
		UIButton btnEnter
		{
			set { _btnEnter = value; }
		}

		[Outlet]
		UIButton btnScan
		{
			set { _btnScan = value; }
		}

		[Outlet]
		UINavigationBar navBar
		{
			set { _navBar = value; }
		}

		[Outlet]
		UITextField tfPickup
		{
			set { _tfPickup = value; }
		}

		[Outlet]
		[GeneratedCode("iOS Designer", "1.0")]
		UIButton btnPhoto
		{
			set { _btnPhoto = value; }
		}

		[Outlet]
		[GeneratedCode("iOS Designer", "1.0")]
		EcChoiceBox cbLastNScanned
		{
			set { _cbLastNScanned = value; }
		}

		[Outlet]
		[GeneratedCode("iOS Designer", "1.0")]
		UIImageView imageView
		{
			set { _imageView = value; }
		}

		[Outlet]
		[GeneratedCode("iOS Designer", "1.0")]
		UIScrollView scrollView
		{
			set { _scrollView = value; }
		}

		private void ReleaseDesignerOutlets()
		{
			if (_btnEnter != null)
			{
				_btnEnter.Dispose();
				_btnEnter = null;
			}

			if (_btnScan != null)
			{
				_btnScan.Dispose();
				_btnScan = null;
			}

			if (_tfPickup != null)
			{
				_tfPickup.Dispose();
				_tfPickup = null;
			}

			if (_btnPhoto != null)
			{
				_btnPhoto.Dispose();
				_btnPhoto = null;
			}

			if (_cbLastNScanned != null)
			{
				_cbLastNScanned.Dispose();
				_cbLastNScanned = null;
			}

			if (_imageView != null)
			{
				_imageView.Dispose();
				_imageView = null;
			}

			if (_navBar != null)
			{
				_navBar.Dispose();
				_navBar = null;
			}

			if (_scrollView != null)
			{
				_scrollView.Dispose();
				_scrollView = null;
			}
		}
	}

	/// <summary>
	/// A text field of a form.
	/// </summary>
	public class EditFormTextUI : TextFieldWrapper
	{
		public EditFormTextUI(UITextField tf) : base(tf)
		{
		}
	}

	/// <summary>
	/// A form laid out down a scroll view; it can keep its bottom in sight.
	/// </summary>
	public class ScrollViewLinearVertFormUI
	{
		private UIScrollView scrollView;

		public ScrollViewLinearVertFormUI(UIScrollView scrollView)
		{
			this.scrollView = scrollView;
		}

		public void setScrollToBottom(bool bToBottom)
		{
			if (bToBottom)
				scrollView.SetContentOffset(new CoreGraphics.CGPoint(0, Math.Max(0, scrollView.ContentSize.Height - scrollView.Frame.Height)), false);
		}
	}

	/// <summary>
	/// The ad hoc screens' barcodes: a camera scan, or data given in its place, reaches the current
	/// screen as a barcode read.
	/// </summary>
	public static class EcBarcode
	{
		public static async void Pickup()
		{
			ZXing.Result result = await new MobileBarcodeScanner().Scan();
			if (result != null)
				PickupData(result.Text, result.BarcodeFormat.ToString());
		}

		public static void PickupData(String barcodeData, String symbology)
		{
			((IBarcodeListener)ApplicationData.app.getCurrentState()).onReadBarcode(barcodeData);
		}
	}
}
