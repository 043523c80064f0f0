using Evsanix.DataCapture.Barcode;

using Foundation;
using ObjCRuntime;

namespace Evsanix.DataCapture.Barcode.Data
{
	/// <include file="Barcode/Data/SymbologyDescription.xml" path='docs/member[@name="SymbologyDescription"]/summary/*'/>
	[Register("SDCSymbologyDescription", true)]
	unsafe public sealed class SymbologyDescription : NSObject
	{
	}
}
