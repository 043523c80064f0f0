/*
 * Configures a native barcode capture settings object from managed code. Managed-friendly members
 * convert their input into a form the internal members take: a collection of symbologies becomes
 * an NSSet, a TimeSpan becomes seconds, and an object becomes an NSObject. The internal members
 * then send the Objective-C message to the native handle. Enum flags are cast to native-sized
 * integers on the way out, and nothing is read back.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Foundation;
using ObjCRuntime;
using Evsanix.DataCapture.Barcode.Data;

namespace Evsanix.DataCapture.Barcode.Capture
{
	/// <include file="Barcode/Capture/BarcodeCaptureSettings.xml" path='docs/member[@name="BarcodeCaptureSettings"]/summary/*'/>
	[Register("SDCBarcodeCaptureSettings", true)]
	unsafe public sealed partial class BarcodeCaptureSettings : NSObject, INSCopying
	{
		/// <include file="Barcode/Capture/BarcodeCaptureSettings.xml" path='docs/member[@name="BarcodeCaptureSettings.EnableSymbologies"]/summary/*'/>
		public void EnableSymbologies(ICollection<Symbology> symbologies)
		{
			// Each symbology becomes an NSNumber of its int value. Building an NSSet collapses
			// duplicates, so a collection naming one symbology twice sends it once, and an empty
			// collection sends an empty set.
			var nsArray = symbologies.Select(x => new NSNumber((int)x)).ToArray();
			var set = new NSSet<NSNumber>(nsArray);

			EnableSymbologiesInternal(set);
		}

		/// <include file="Barcode/Capture/BarcodeCaptureSettings.xml" path='docs/member[@name="BarcodeCaptureSettings.CodeDuplicateFilter"]/summary/*'/>
		public TimeSpan CodeDuplicateFilter
		{
			// The native side takes seconds as a double: a TimeSpan of 500 ms becomes 0.5, and two
			// minutes becomes 120.
			set { CodeDuplicateFilterInternal = value.TotalSeconds; }
		}

		/// <include file="Barcode/Capture/BarcodeCaptureSettings.xml" path='docs/member[@name="BarcodeCaptureSettings.LocationSelection"]/summary/*'/>
		public Core.Area.ILocationSelection LocationSelection
		{
			set { LocationSelectionInternal = value; }
		}

		public void SetProperty(string name, object value)
		{
			// Argument order flips here: SetValue takes the converted value first and the property
			// name second, matching the setValue:forProperty: selector.
			SetValue(NSObject.FromObject(value), name);
		}

		[Export ("enableSymbologiesForCompositeTypes:")]
		public void EnableSymbologies (Data.CompositeType compositeTypes)
		{
			// The CompositeType flags go through ulong to nuint, so their combined bits reach the
			// native side unchanged.
			global::ApiDefinition.Messaging.void_objc_msgSend_nuint (this.Handle, Selector.GetHandle ("enableSymbologiesForCompositeTypes:"), (nuint)(ulong)compositeTypes);
		}

		[Export ("enableSymbologies:")]
		internal void EnableSymbologiesInternal (Foundation.NSSet<Foundation.NSNumber> symbologies)
		{
			global::ApiDefinition.Messaging.void_objc_msgSend_IntPtr (this.Handle, Selector.GetHandle ("enableSymbologies:"), symbologies.Handle);
		}

		[Export ("setSymbology:enabled:")]
		public void EnableSymbology (Evsanix.DataCapture.Barcode.Data.Symbology symbology, bool enabled)
		{
			global::ApiDefinition.Messaging.void_objc_msgSend_nint_bool (this.Handle, Selector.GetHandle ("setSymbology:enabled:"), (nint)(long)symbology, enabled);
		}

		[Export ("setValue:forProperty:")]
		internal void SetValue (Foundation.NSObject value, string name)
		{
			// CreateNative makes a native string for the name, which ReleaseNative frees after the
			// send.
			var nsName = NSString.CreateNative (name);
			global::ApiDefinition.Messaging.void_objc_msgSend_IntPtr_IntPtr (this.Handle, Selector.GetHandle ("setValue:forProperty:"), value == null ? IntPtr.Zero : value.Handle, nsName);
			NSString.ReleaseNative (nsName);
		}

		internal double CodeDuplicateFilterInternal {
			[Export ("setCodeDuplicateFilter:")]
			set {
				global::ApiDefinition.Messaging.void_objc_msgSend_Double (this.Handle, Selector.GetHandle ("setCodeDuplicateFilter:"), value);
			}
		}

		public Data.CompositeType EnabledCompositeTypes {
			[Export ("setEnabledCompositeTypes:", ArgumentSemantic.Assign)]
			set {
				global::ApiDefinition.Messaging.void_objc_msgSend_nuint (this.Handle, Selector.GetHandle ("setEnabledCompositeTypes:"), (nuint)(ulong)value);
			}
		}

		internal Core.Area.ILocationSelection LocationSelectionInternal {
			[Export ("setLocationSelection:", ArgumentSemantic.Retain)]
			set {
				global::ApiDefinition.Messaging.void_objc_msgSend_IntPtr (this.Handle, Selector.GetHandle ("setLocationSelection:"), value == null ? IntPtr.Zero : value.Handle);
			}
		}

	}
}
