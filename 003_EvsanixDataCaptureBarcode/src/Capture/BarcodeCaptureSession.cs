/*
 * Exposes the native barcode capture session object to managed code. Reset sends the parameterless
 * reset selector straight to the native session through its handle, passing no arguments and
 * returning nothing.
 */
using Foundation;
using ObjCRuntime;

namespace Evsanix.DataCapture.Barcode.Capture
{
	/// <include file="Barcode/Capture/BarcodeCaptureSession.xml" path='docs/member[@name="BarcodeCaptureSession"]/summary/*'/>
	[Register("SDCBarcodeCaptureSession", true)]
	unsafe public sealed partial class BarcodeCaptureSession : NSObject
	{

		/// <include file="Barcode/Capture/BarcodeCaptureSession.xml" path='docs/member[@name="BarcodeCaptureSession.Reset"]/summary/*'/>
		[Export("reset")]
		public void Reset()
		{
			global::ApiDefinition.Messaging.void_objc_msgSend(this.Handle, Selector.GetHandle("reset"));
		}
	}
}
