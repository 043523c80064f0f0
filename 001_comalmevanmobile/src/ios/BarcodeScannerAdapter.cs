using UIKit;
using com.almevan.mobile;
using com.almevan.mobile.ios;

namespace BarcodeScanner
{
    /// <summary>
    /// The camera scanner a screen shows: the picture taken goes to the device's barcode reader,
    /// whose decoding reaches the screen; then the scanner goes.
    /// </summary>
    public class BarcodeScannerAdapter : UIViewController
    {
        public IOSDevice eDevice;
        private IBarcodeReader barcodeReader;
        private IBarcodeListener listener;

        public BarcodeScannerAdapter(ref IBarcodeReader barcodeReader, IBarcodeListener listener, IApplication app)
        {
            this.barcodeReader = barcodeReader;
            this.listener = listener;
        }

        /// <summary>
        /// Takes the picture over the presenting screen.
        /// </summary>
        public void presentModalViewController(UIViewController presenter, bool animated)
        {
            eDevice.PhotoCaptured += onPhotoCaptured;
            eDevice.capturePhoto(presenter, null);
        }

        private void onPhotoCaptured(object sender, IOSDevice.PhotoCapturedEventArgs e)
        {
            eDevice.PhotoCaptured -= onPhotoCaptured;
            View.RemoveFromSuperview();
            barcodeReader.addBarcodeListener(listener);
            ((com.almevan.mobile.dotNet.BarcodeReader)barcodeReader).decode(e.image);
            barcodeReader.removeBarcodeListener(listener);
        }
    }
}
