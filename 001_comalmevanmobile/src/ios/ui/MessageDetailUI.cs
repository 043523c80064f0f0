/*
 * Shows one message, ProvisionContext.LastMessage, with its timestamp and body, and lets the
 * driver delete it or reply to it. On each entry the screen reads the current message again. It
 * shows Reply only for two-way messages, marks an unread message as read, and confirms it through
 * ProvisionContext.Handlers. enterState writes through lwTimestamp, which initUI creates, so
 * initUI has to run first. Delete and Reply pass the message to their handlers and then return to
 * the message list.
 */
using CoreGraphics;
using Foundation;
using System;
using UIKit;

using com.almevan.mobile.data;

namespace com.almevan.mobile.ios.ui
{
	[Register ("MessageDetailUI")]
	public class MessageDetailUI : NavBarState
	{	
		/// <summary>
		/// -1 means no message is chosen, and only an index of 0 or more fills the fields.
		/// </summary>
		private int messageIndex = -1;
		LabelWrapper lwTimestamp = null;
		TextViewWrapper tvwMsgBody = null;

		public override void enterState(object stateInput)
		{
			base.enterState (stateInput);

			{
				// The screen is set up once, so the message chosen is read on each entry.
				messageIndex = ProvisionContext.LastMessageIndex;
				// Reply is hidden and disabled together from the one Allow2Way flag.
				this.btnReply.Hidden = !ProvisionContext.LastMessage.Allow2Way;
				this.btnReply.Enabled = ProvisionContext.LastMessage.Allow2Way;
				
				if (messageIndex >= 0) 
				{
					lwTimestamp.Label = ProvisionContext.LastMessage.getMessageTimestamp ();
					// Each entry wraps tvMessage again with the current body.
					this.tvwMsgBody = new TextViewWrapper(ProvisionContext.LastMessage.getMessageBody(), this.tvMessage);
					
					// The read state is cleared before confirming; the screen stays on the
					// message, whose back screen is the list.
					if(ProvisionContext.LastMessage.UnRead) 
					{
						ProvisionContext.LastMessage.UnRead = false;
						// UnRead is cleared before the confirm, so entering this message a second
						// time sends no second confirm.
						ProvisionContext.Handlers.HandleMessageConfirm(ProvisionContext.LastMessage);
					}
				}
			}
		}

		/// <summary>
		/// Sets the back target to the message list, the titles, the button handlers, and the
		/// timestamp wrapper that enterState writes to.
		/// </summary>
		protected override void initUI()
		{
			createBackButton (MessageListState.STATE_NAME);
			setBackScreenName (MessageListState.STATE_NAME);
			
			navBar.Items[0].Title = AppConstants.TITLE_MESSAGE;
			btnDelete.SetTitle (AppConstants.BTN_DELETE, UIControlState.Normal);
			btnReply.SetTitle (AppConstants.BTN_REPLY, UIControlState.Normal);
			
			btnDelete.TouchUpInside += this.OnBtnDelete_Clicked;
			btnReply.TouchUpInside += this.OnBtnReply_Clicked;

			lwTimestamp = new LabelWrapper(lblTimestamp);
		}
		
		protected override void showUI(bool bSetVisible)
		{
		}

		private void OnBtnDelete_Clicked(object sender, EventArgs e)
		{
			// The message is marked read before it is handed over for deletion.
			ProvisionContext.LastMessage.UnRead = false;
			ProvisionContext.Handlers.HandleMessageDelete(ProvisionContext.LastMessage);
			this.setNextState(MessageListState.STATE_NAME, false);
		}

		private void OnBtnReply_Clicked(object sender, EventArgs e)
		{
			// No reply text is typed on this screen; the message goes to HandleMessageReply, then
			// the screen moves to the list.
			ProvisionContext.Handlers.HandleMessageReply(ProvisionContext.LastMessage);
			this.setNextState(MessageListState.STATE_NAME, false);
		}

		//==================================================================
		// Methods - General methods for accessing member variables
		//==================================================================
		#region General_Methods
		protected override void backButtonPressed()
		{
			// Back passes true, while Delete and Reply pass false.
			this.setNextState(MessageListState.STATE_NAME, true);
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
		UITextView tvMessage { get; set; }

		[Outlet]
		UIButton btnDelete { get; set; }

		[Outlet]
		UIButton btnReply { get; set; }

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

			if (tvMessage != null) {
				tvMessage.Dispose ();
				tvMessage = null;
			}

			if (btnDelete != null) {
				btnDelete.Dispose ();
				btnDelete = null;
			}

			if (btnReply != null) {
				btnReply.Dispose ();
				btnReply = null;
			}
		}
		#endregion
	}
}
