using UIKit;
using Foundation;

namespace com.almevan.mobile.ios.ui
{
    /// <summary>
    /// The camera scanner's screen of the Main storyboard: what it reads goes to barCodeListener.
    /// </summary>
    [Register("BarcodeScannerUI")]
    public class BarcodeScannerUI : UIViewController
    {
        public IBarcodeListener barCodeListener;
    }
}
