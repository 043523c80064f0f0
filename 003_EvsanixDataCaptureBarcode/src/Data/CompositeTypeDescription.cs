using Foundation;
using ObjCRuntime;

namespace Evsanix.DataCapture.Barcode.Data
{
	/// <include file="Barcode/Data/CompositeTypeDescription.xml" path='docs/member[@name="CompositeTypeDescription"]/summary/*'/>
	[Register("SDCCompositeTypeDescription", true)]
	unsafe public sealed class CompositeTypeDescription : NSObject
	{
	}
}
