/*
 * Binds the managed BarcodeCapture mode to a native Objective-C object by sending selector
 * messages to its Handle. Arguments are marshalled as handles, a bool, a PointWithUnit, or a stack
 * block for the completion callback. BarcodeCaptureListenerWrapper carries calls the other way,
 * forwarding the managed listener interface to a native listener object. The properties declared
 * here have setters only, so their state is held on the native side.
 */
using System;

using CoreFoundation;
using Foundation;
using ObjCRuntime;

namespace Evsanix.DataCapture.Barcode.Capture
{
	[Register("SDCBarcodeCapture", true)]
	unsafe public sealed partial class BarcodeCapture : NSObject, Evsanix.DataCapture.Core.Capture.IDataCaptureMode
	{

		/// <include file="Barcode/Capture/BarcodeCapture.xml" path='docs/member[@name="BarcodeCapture.UpdateFromJson"]/summary/*'/>
		public void UpdateFromJson (string json)
		{
			// TryUpdateFromJson reports failure through its return value and this out string. The
			// string becomes the exception message, so a failed update surfaces as
			// InvalidOperationException instead of a false result.
			string error;
			if (!TryUpdateFromJson(json, out error)) {
				throw new InvalidOperationException(error);
			}
		}

		[Export ("addListener:")]
		public void AddListener (IBarcodeCaptureListener listener)
		{
			// listener.Handle is read before the send, so a null listener throws
			// NullReferenceException rather than reaching the native side.
			global::ApiDefinition.Messaging.void_objc_msgSend_IntPtr (this.Handle, Selector.GetHandle ("addListener:"), listener.Handle);
		}

		[Export ("applySettings:completionHandler:")]
		internal void ApplySettings (BarcodeCaptureSettings settings, Action completionHandler)
		{
			// The block lives on this stack frame. A null completionHandler leaves the pointer
			// null, and a zero block pointer is sent.
			BlockLiteral *block_ptr_completionHandler = null;
			BlockLiteral block_completionHandler;
			if (completionHandler != null) {
				block_completionHandler = new BlockLiteral ();
				block_ptr_completionHandler = &block_completionHandler;
				block_completionHandler.SetupBlockUnsafe (Trampolines.SDAction.Handler, completionHandler);
			}

			global::ApiDefinition.Messaging.void_objc_msgSend_IntPtr_IntPtr (this.Handle, Selector.GetHandle ("applySettings:completionHandler:"), settings.Handle, (IntPtr)block_ptr_completionHandler);

			if (block_ptr_completionHandler != null) {
				// Cleanup runs only when a block was set up, and only after the send, because the
				// stack block must stay valid for the whole call.
				block_ptr_completionHandler->CleanupBlock ();
			}
			// Keeps the settings wrapper reachable until the native call has returned, so its
			// handle stays valid while the message is in flight.
			GC.KeepAlive (settings);
		}

		[Export ("removeListener:")]
		public void RemoveListener (IBarcodeCaptureListener listener)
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

		public Evsanix.DataCapture.Barcode.Feedback.BarcodeCaptureFeedback Feedback
		{
			[Export ("setFeedback:", ArgumentSemantic.Retain)]
			set {
				// Unlike the listener methods, a null feedback is accepted and sent as
				// IntPtr.Zero.
				global::ApiDefinition.Messaging.void_objc_msgSend_IntPtr (this.Handle, Selector.GetHandle ("setFeedback:"), value == null ? IntPtr.Zero : value.Handle);
			}
		}

		public Evsanix.DataCapture.Core.Common.Geometry.PointWithUnit PointOfInterest
		{
			[Export ("setPointOfInterest:", ArgumentSemantic.Assign)]
			set {
				global::ApiDefinition.Messaging.void_objc_msgSend_PointWithUnit (this.Handle, Selector.GetHandle ("setPointOfInterest:"), value);
			}
		}

	}

	/// <summary>
	/// Each method sends the matching selector to the native listener with the handles of its
	/// arguments. A null argument throws NullReferenceException before the send.
	/// </summary>
	internal sealed class BarcodeCaptureListenerWrapper : BaseWrapper, IBarcodeCaptureListener
	{

		public BarcodeCaptureListenerWrapper (IntPtr handle, bool owns)
			: base (handle, owns)
		{
		}

		[Export ("barcodeCapture:didScanInSession:frameData:")]
		public void OnBarcodeScanned (BarcodeCapture barcodeCapture, BarcodeCaptureSession session, Evsanix.DataCapture.Core.Data.IFrameData frameData)
		{
			global::ApiDefinition.Messaging.void_objc_msgSend_IntPtr_IntPtr_IntPtr (this.Handle, Selector.GetHandle ("barcodeCapture:didScanInSession:frameData:"), barcodeCapture.Handle, session.Handle, frameData.Handle);
		}

		[Export ("barcodeCapture:didUpdateSession:frameData:")]
		public void OnSessionUpdated (BarcodeCapture barcodeCapture, BarcodeCaptureSession session, Evsanix.DataCapture.Core.Data.IFrameData frameData)
		{
			global::ApiDefinition.Messaging.void_objc_msgSend_IntPtr_IntPtr_IntPtr (this.Handle, Selector.GetHandle ("barcodeCapture:didUpdateSession:frameData:"), barcodeCapture.Handle, session.Handle, frameData.Handle);
		}

		[Export ("didStartObservingBarcodeCapture:")]
		public void OnObservationStarted (BarcodeCapture barcodeCapture)
		{
			global::ApiDefinition.Messaging.void_objc_msgSend_IntPtr (this.Handle, Selector.GetHandle ("didStartObservingBarcodeCapture:"), barcodeCapture.Handle);
		}

		[Export ("didStopObservingBarcodeCapture:")]
		public void OnObservationStopped (BarcodeCapture barcodeCapture)
		{
			global::ApiDefinition.Messaging.void_objc_msgSend_IntPtr (this.Handle, Selector.GetHandle ("didStopObservingBarcodeCapture:"), barcodeCapture.Handle);
		}
	}

	[Register ("SDCBarcodeCaptureListener", true)]
	unsafe public abstract partial class BarcodeCaptureListener : NSObject, IBarcodeCaptureListener
	{
	}
}
