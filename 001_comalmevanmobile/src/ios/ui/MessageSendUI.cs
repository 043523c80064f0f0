/*
 * Composes the reply to ProvisionContext.LastMessage and sends it. The fields are reset only when
 * the message index differs from the one shown last time, so a draft survives leaving and
 * re-entering for the same message. Send stores the typed text on the message, hands it to
 * HandleMessageReplySend, and returns to the list. Back returns to the message's detail screen.
 */
using CoreGraphics;
using Foundation;
using System;
using UIKit;

using com.almevan.mobile.data;

namespace com.almevan.mobile.ios.ui
{
	[Register ("MessageSendUI")]
	public class MessageSendUI : NavBarState
	{
		private int messageIndex = -1;
		LabelWrapper lwTimestamp = null;
		TextViewWrapper tvwMsgReceived = null;

		public override void enterState(object stateInput)
		{
			base.enterState (stateInput);

			// For example, entering for message 3 and again for 3 keeps the typed text, while a
			// later entry for message 5 resets the fields.
			if (ProvisionContext.LastMessageIndex != messageIndex)
			{
				messageIndex = ProvisionContext.LastMessageIndex;
				
				if (messageIndex >= 0) 
				{
					lwTimestamp.Label = ProvisionContext.LastMessage.getMessageTimestamp ();
					this.tvwMsgReceived = new TextViewWrapper(ProvisionContext.LastMessage.getMessageBody(), this.msgReceived);
				}
				else
				{
					// A new text answers no message.
					lwTimestamp.Label = "";
					this.tvwMsgReceived = new TextViewWrapper("", this.msgReceived);
				}
				// The draft is cleared only when the message changes.
				this.msgSend.Text = "";
			}
		}

		protected override void initUI()
		{
			createBackButton (MessageListState.STATE_NAME);
			setBackScreenName (MessageListState.STATE_NAME);
			
			navBar.Items[0].Title = AppConstants.TITLE_MESSAGE;
			btnSend.SetTitle (AppConstants.BTN_SEND, UIControlState.Normal);

			lwTimestamp = new LabelWrapper(lblTimestamp);
		
			btnSend.TouchUpInside += this.OnBtnSend_Clicked;
		}
		
		protected override void showUI(bool bSetVisible)
		{
		}

		private void OnBtnSend_Clicked(object sender, EventArgs e)
		{
			// The reply text goes onto LastMessage itself, so the handler reads it from the
			// message.
			ProvisionContext.LastMessage.ReplyMessage = this.msgSend.Text;
			ProvisionContext.Handlers.HandleMessageReplySend(ProvisionContext.LastMessage);
			this.setNextState(MessageListState.STATE_NAME, false);
		}
		
		//==================================================================
		// Methods - General methods for accessing member variables
		//==================================================================
		#region General_Methods
		protected override void backButtonPressed()
		{
			// Back goes to the detail screen, not to the list that Send goes to.
			this.setNextState(MessageDetailState.STATE_NAME, true);
		}
		#endregion

		#region Outlets
		[Outlet]
		UINavigationBar navBar { get; set; }

		[Outlet]
		UIScrollView scrollView { get; set; }

		[Outlet]
		UILabel lblTimestamp { get; set; }

		[Outlet]
		UITextView msgReceived { get; set; }

		[Outlet]
		UITextView msgSend { get; set; }

		[Outlet]
		UIButton btnSend { get; set; }

		/// <summary>
		/// Disposes each outlet and sets it to null; null outlets are skipped.
		/// </summary>
		void ReleaseDesignerOutlets ()
		{
			if (navBar != null) {
				navBar.Dispose ();
				navBar = null;
			}

			if (scrollView != null) {
				scrollView.Dispose ();
				scrollView = null;
			}

			if (lblTimestamp != null) {
				lblTimestamp.Dispose ();
				lblTimestamp = null;
			}

			if (msgReceived != null) {
				msgReceived.Dispose ();
				msgReceived = null;
			}

			if (msgSend != null) {
				msgSend.Dispose ();
				msgSend = null;
			}

			if (btnSend != null) {
				btnSend.Dispose ();
				btnSend = null;
			}
		}
		#endregion
	}
}
