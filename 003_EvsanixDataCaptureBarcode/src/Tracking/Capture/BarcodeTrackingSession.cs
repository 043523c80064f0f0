using Foundation;

namespace Evsanix.DataCapture.Barcode.Tracking.Capture
{
	/// <include file="Barcode/Tracking/Capture/BarcodeTrackingSession.xml" path='docs/member[@name="BarcodeTrackingSession"]/summary/*'/>
	[Register("SDCBarcodeTrackingSession", true)]
	unsafe public sealed class BarcodeTrackingSession : NSObject
	{
	}
}
