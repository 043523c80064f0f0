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

		protected override void createDataHandler()
		{
			dataHandler = (AdHocPuDlHandler)app.dataHandler.getAppdataHandler(StateIDs.AD_HOC_MENU);
			dataHandler.setHandler(this);
		}
		protected override void initUI()
		{
			base.initUI();
			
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
            _cbLastNScanned.ItemSelected += (ecChoiceBox, selectedIndex, buttonIndex) =>
            {
                ((EditFormTextUI)getWidget("tfPickup")).setText(_cbLastNScanned.getList().get(selectedIndex) as string);
            };

			device.onPhotoCapturedEvent += onPhotoCapturedEvent;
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
			if (!e.photoSize.HasValue)
			{
				Console.WriteLine("failed to capture photo");
				return;
			}

			// Toggle button
			_btnPhoto.Hidden = true;
			var image = UIImage.FromFile(e.filePath);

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
			clearPhoto();
			setStateOutput(EcMessage.Cancel);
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
}
