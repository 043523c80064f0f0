using Evsanix.DataCapture.Barcode;

using Foundation;
using ObjCRuntime;

namespace Evsanix.DataCapture.Barcode.Data
{
	/// <include file="Barcode/Data/LocalizedOnlyBarcode.xml" path='docs/member[@name="LocalizedOnlyBarcode"]/summary/*'/>
	[Register("SDCLocalizedOnlyBarcode", true)]
	unsafe public sealed class LocalizedOnlyBarcode : NSObject
	{
	}
}
