/*
 * Binds the managed BarcodeTracking mode to a native object: each member sends its selector to the
 * native handle. Arguments are marshalled as handles, a bool, or a stack block for the completion
 * callback. BarcodeTrackingListenerWrapper carries calls the other way, forwarding the managed
 * listener interface to a native listener object.
 */
using System;

using Foundation;
using ObjCRuntime;

namespace Evsanix.DataCapture.Barcode.Tracking.Capture
{
	[Register("SDCBarcodeTracking", true)]
	unsafe public sealed partial class BarcodeTracking : NSObject, Evsanix.DataCapture.Core.Capture.IDataCaptureMode
	{
		public void UpdateFromJson(string json)
		{
			// A false result from TryUpdateFromJson is turned into InvalidOperationException
			// carrying its error text.
			string error;
			if (!TryUpdateFromJson(json, out error))
			{
				throw new InvalidOperationException(error);
			}
		}

		[Export ("addListener:")]
		public void AddListener (IBarcodeTrackingListener listener)
		{
			global::ApiDefinition.Messaging.void_objc_msgSend_IntPtr (this.Handle, Selector.GetHandle ("addListener:"), listener.Handle);
		}

		[Export("applySettings:completionHandler:")]
		internal void ApplySettings (BarcodeTrackingSettings settings, Action completionHandler)
		{
			// A null completionHandler leaves this pointer null, so the native call gets a zero
			// block pointer and no block is cleaned up afterwards.
			BlockLiteral *block_ptr_completionHandler = null;
			BlockLiteral block_completionHandler;
			if (completionHandler != null) {
				block_completionHandler = new BlockLiteral ();
				block_ptr_completionHandler = &block_completionHandler;
				block_completionHandler.SetupBlockUnsafe (Trampolines.SDAction.Handler, completionHandler);
			}

			global::ApiDefinition.Messaging.void_objc_msgSend_IntPtr_IntPtr (this.Handle, Selector.GetHandle ("applySettings:completionHandler:"), settings.Handle, (IntPtr)block_ptr_completionHandler);

			if (block_ptr_completionHandler != null) {
				block_ptr_completionHandler->CleanupBlock ();
			}
			// Keeps the settings wrapper alive until the native call returns, so its handle stays
			// valid during the send.
			GC.KeepAlive (settings);
		}

		[Export ("removeListener:")]
		public void RemoveListener (IBarcodeTrackingListener listener)
		{
			global::ApiDefinition.Messaging.void_objc_msgSend_IntPtr (this.Handle, Selector.GetHandle ("removeListener:"), listener.Handle);
		}

		public bool Enabled
		{
			[Export ("setEnabled:")]
			set {
				global::ApiDefinition.Messaging.void_objc_msgSend_bool (this.Handle, Selector.GetHandle ("setEnabled:"), value);
			}
		}

	}

	/// <summary>
	/// Each method forwards to the native listener with the handles of its arguments. A null
	/// argument throws NullReferenceException before any message is sent.
	/// </summary>
	internal sealed class BarcodeTrackingListenerWrapper : BaseWrapper, IBarcodeTrackingListener
	{

		public BarcodeTrackingListenerWrapper (IntPtr handle, bool owns)
			: base (handle, owns)
		{
		}

		[Export ("barcodeTracking:didUpdate:frameData:")]
		public void OnSessionUpdated (BarcodeTracking barcodeTracking, BarcodeTrackingSession session, Evsanix.DataCapture.Core.Data.IFrameData frameData)
		{
			global::ApiDefinition.Messaging.void_objc_msgSend_IntPtr_IntPtr_IntPtr (this.Handle, Selector.GetHandle ("barcodeTracking:didUpdate:frameData:"), barcodeTracking.Handle, session.Handle, frameData.Handle);
		}

		[Export ("didStartObservingBarcodeTracking:")]
		public void OnObservationStarted (BarcodeTracking barcodeTracking)
		{
			global::ApiDefinition.Messaging.void_objc_msgSend_IntPtr (this.Handle, Selector.GetHandle ("didStartObservingBarcodeTracking:"), barcodeTracking.Handle);
		}

		[Export ("didStopObservingBarcodeTracking:")]
		public void OnObservationStopped (BarcodeTracking barcodeTracking)
		{
			global::ApiDefinition.Messaging.void_objc_msgSend_IntPtr (this.Handle, Selector.GetHandle ("didStopObservingBarcodeTracking:"), barcodeTracking.Handle);
		}
	}

	[Register ("SDCBarcodeTrackingListener", true)]
	unsafe public abstract partial class BarcodeTrackingListener : NSObject, IBarcodeTrackingListener
	{
	}
}
