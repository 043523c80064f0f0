using Foundation;
using ObjCRuntime;

namespace Evsanix.DataCapture.Barcode.Data
{
	/// <include file="Barcode/Data/Barcode.xml" path='docs/member[@name="Barcode"]/summary/*'/>
	[Register("SDCBarcode", true)]
	unsafe public sealed partial class Barcode: NSObject
	{
	}
}
