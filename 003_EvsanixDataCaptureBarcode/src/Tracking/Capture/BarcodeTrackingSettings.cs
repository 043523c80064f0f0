/*
 * Configures a native barcode tracking settings object. Symbologies are enabled as a set or one at
 * a time, and arbitrary properties are set by name through an NSObject value.
 */
using Evsanix.DataCapture.Barcode.Data;
using System;
using System.Collections.Generic;

using Foundation;
using ObjCRuntime;
using System.Linq;

namespace Evsanix.DataCapture.Barcode.Tracking.Capture
{
	/// <include file="Barcode/Tracking/Capture/BarcodeTrackingSettings.xml" path='docs/member[@name="BarcodeTrackingSettings"]/summary/*'/>
	[Register("SDCBarcodeTrackingSettings", true)]
	unsafe public sealed partial class BarcodeTrackingSettings : NSObject, INSCopying
	{
		public void EnableSymbologies(ICollection<Symbology> symbologies)
		{
			// Symbologies become NSNumbers of their int value in an NSSet, so duplicates are sent
			// once.
			var nsArray = symbologies.Select(x => new NSNumber((int)x)).ToArray();
			var set = new NSSet<NSNumber>(nsArray);

			EnableSymbologiesInternal(set);
		}

		public void SetProperty(string name, object value)
		{
			SetValue(NSObject.FromObject(value), name);
		}

		[Export ("enableSymbologies:")]
		internal void EnableSymbologiesInternal (Foundation.NSSet<Foundation.NSNumber> symbologies)
		{
			global::ApiDefinition.Messaging.void_objc_msgSend_IntPtr (this.Handle, Selector.GetHandle ("enableSymbologies:"), symbologies.Handle);
		}

		[Export ("setSymbology:enabled:")]
		public void EnableSymbology (Evsanix.DataCapture.Barcode.Data.Symbology symbology, bool enabled)
		{
			// The Symbology value is widened through long to nint for the native integer
			// parameter.
			global::ApiDefinition.Messaging.void_objc_msgSend_nint_bool (this.Handle, Selector.GetHandle ("setSymbology:enabled:"), (nint)(long)symbology, enabled);
		}

		[Export ("setValue:forProperty:")]
		internal void SetValue (Foundation.NSObject value, string name)
		{
			// The native name string lives only for this send and is released right after it.
			var nsName = NSString.CreateNative (name);
			global::ApiDefinition.Messaging.void_objc_msgSend_IntPtr_IntPtr (this.Handle, Selector.GetHandle ("setValue:forProperty:"), value == null ? IntPtr.Zero : value.Handle, nsName);
			NSString.ReleaseNative (nsName);
		}

	}
}
