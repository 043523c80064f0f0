/*
 * Adjusts per-symbology options on a native settings object: extensions, active symbol counts,
 * checksum flags, color inversion and enablement. Each setter sends one selector to the native
 * handle. ActiveSymbolCounts first turns its collection of shorts into an NSSet of NSNumber.
 */
using Foundation;
using ObjCRuntime;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Evsanix.DataCapture.Barcode.Capture
{

	/// <include file="Barcode/Capture/SymbologySettings.xml" path='docs/member[@name="SymbologySettings"]/summary/*'/>
	[Register("SDCSymbologySettings", true)]
	unsafe public sealed class SymbologySettings : NSObject
	{
		/// <include file="Barcode/Capture/SymbologySettings.xml" path='docs/member[@name="SymbologySettings.SetExtensionEnabled"]/summary/*'/>
		[Export("setExtension:enabled:")]
		public void SetExtensionEnabled(string extension, bool enabled)
		{
			// The native extension string is released right after the send, balancing
			// CreateNative.
			var nsExtension = NSString.CreateNative(extension);
			global::ApiDefinition.Messaging.void_objc_msgSend_IntPtr_bool(this.Handle, Selector.GetHandle("setExtension:enabled:"), nsExtension, enabled);
			NSString.ReleaseNative(nsExtension);
		}

		/// <include file="Barcode/Capture/SymbologySettings.xml" path='docs/member[@name="SymbologySettings.ActiveSymbolCounts"]/summary/*'/>
		public ICollection<short> ActiveSymbolCounts
		{
			set
			{
				// The set removes duplicate counts, so {8, 8, 10} is sent as the two numbers 8 and
				// 10. A null collection makes Select throw ArgumentNullException.
				var nsArray = value.Select(x => new NSNumber(x)).ToArray();
				var set = new NSSet<NSNumber>(nsArray);

				ActiveSymbolCountsInternal = set;
			}
		}

		internal Foundation.NSSet<Foundation.NSNumber> ActiveSymbolCountsInternal {
			[Export ("setActiveSymbolCounts:", ArgumentSemantic.Retain)]
			set {
				global::ApiDefinition.Messaging.void_objc_msgSend_IntPtr (this.Handle, Selector.GetHandle ("setActiveSymbolCounts:"), value == null ? IntPtr.Zero : value.Handle);
			}
		}

		public Data.Checksum Checksums {
			[Export ("setChecksums:", ArgumentSemantic.Assign)]
			set {
				// Checksum flags are widened through ulong to nuint, so combined bits pass intact.
				global::ApiDefinition.Messaging.void_objc_msgSend_nuint (this.Handle, Selector.GetHandle ("setChecksums:"), (nuint)(ulong)value);
			}
		}

		public bool ColorInvertedEnabled {
			[Export ("setColorInvertedEnabled:")]
			set {
				global::ApiDefinition.Messaging.void_objc_msgSend_bool (this.Handle, Selector.GetHandle ("setColorInvertedEnabled:"), value);
			}
		}

		public bool Enabled {
			[Export ("setEnabled:")]
			set {
				global::ApiDefinition.Messaging.void_objc_msgSend_bool (this.Handle, Selector.GetHandle ("setEnabled:"), value);
			}
		}

	}
}
