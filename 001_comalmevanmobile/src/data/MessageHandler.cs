/*
 * Polls the message service for the driver's texts and counts, keeps the last result, and lets the
 * UI show, reply to, delete or clear texts. start arms a timer that polls at once and then every
 * minute, and poll runs the same path on demand. Both skip the work while the main screen is in
 * the background or another poll is running. A successful poll stores the texts and counts, sets
 * bNewItems and bleeps when anything is new, then hands the counts to app.uiEvent and the
 * MessagePollFinished event. Each write operation sends a WriteMessagesRequestMessage on its own
 * BrightpointThread and only logs failures. DrvMessage turns a polled line into a list row.
 */
using com.almevan.servicesapi.messages;
using System;
using com.almevan.compatibility.java;
using com.almevan.mobile.ui;
using com.almevan.mobile.application;
using com.almevan.mobile.util;

namespace com.almevan.mobile.data
{
    public class MessageHandler
    {
        IApplication app;
        internal System.Threading.Timer pollTimer;
        /// <summary>
        /// Guard for polling: 1 while a poll runs and 0 otherwise. It is changed only through
        /// Interlocked, so timer polls and manual polls cannot overlap.
        /// </summary>
        int bNowPolling;
        string[] aMessages;
        int nNewJobs;
        int nNewText;
        int nUnreadText;
        string sOptimizeMessage;
        public bool bNewItems;			// set to false by the messages screen when viewed - set to true by message handler when new messages received
        public bool bFirstPoll = true;
        public bool bMessageStatusChanged = false; // set to true when the driver messages page is loaded, messages are deleted, pinned messages changed, unpinned messages changed, marked messages viewed (if they were unviewed before...so this should never really happen)
        public long lastPoll;
		
        /// <summary>
        /// Raised on the polling thread after app.uiEvent, and only after a successful poll.
        /// </summary>
        internal event EventHandler<MessagePollFinishedEventArgs> MessagePollFinished;
        private void OnMessagePollFinished(MessagePollFinishedEventArgs e)
        {
            if(MessagePollFinished != null)
            {
                MessagePollFinished(this, e); // raise the event (notify all listeners!)
            }
        }
		
        public MessageHandler(IApplication app)
        {
            this.app = app;
        }
		
        public void start()
        {
            Log.write("Starting Message Handler");
            // Due time 0 polls immediately, then every 60000 ms; the timer calls back on a
            // thread-pool thread.
            pollTimer = new System.Threading.Timer(pollMessages, null, 0, 60000);
        }

        public void stop()
        {
            Log.write("Stop message poll requested");
        }

        /// <summary>
        /// Passes through the same foreground and overlap checks as the timer callback.
        /// </summary>
        public void poll() {
            pollMessages(null);
        }

        internal void pollMessages(object data)
        {
            if (!app.getApplicationState().getMainIsInForeground()) {
                return;
            }
            // Exchange stores 1 and returns the old value, so only a caller that finds 0 goes on
            // to poll. A call that arrives during a poll is dropped, not queued.
            if (System.Threading.Interlocked.Exchange(ref bNowPolling, 1) != 1)
            {
                pollMessages();
            }
        }

        internal void pollMessages()
        {
            // Sending, parsing and storing all sit in one try. Any failure logs, records
            // strMessagingDebug, leaves the fields from the failing step onward unchanged and
            // raises no event.
            GetMessagesResponseMessage myMsgs = null;
			
            var msgReq = new GetMessagesRequestMessage("query");
			
            try
            {
                Log.write("Connecting to poll messages");

                app.getDataAccessor().sendMessage(msgReq);
                myMsgs = msgReq.getResponseMessage();
				
                var clean = new string[myMsgs.Texts.size()];
                myMsgs.Texts.copyInto(clean);

                aMessages = clean;
                nNewJobs = myMsgs.numNewJobs();
                nNewText = myMsgs.numNewTexts();
                nUnreadText = myMsgs.numUnreadTexts();
                sOptimizeMessage = myMsgs.OptimizeMessage;
                // Set only on success, so lastPoll marks the last poll that completed.
                lastPoll = DateHelper.getSapTimestampLong();
                this.ackNewItems();
				
                // The event carries the new jobs and new texts only; the unread count and the
                // optimize message are not passed on.
                var mpfea = new MessagePollFinishedEventArgs(nNewJobs, nNewText);
                app.uiEvent(mpfea);
                OnMessagePollFinished(mpfea);
            }
            catch(Exception e)
            {
                Log.alert("Exception sending message request: " + e);
                BrightpointApp.instance().strMessagingDebug = "An " + e.GetType() + " exception occurred at " + DateHelper.getLocalTimestampString();
                Log.write(BrightpointApp.instance().strMessagingDebug + " while polling for messages:");
                if(Log.DEBUG) { Console.Error.WriteLine(e); }
            }
			
            // The reset comes after the try and catch, so a failed poll does not block later ones.
            System.Threading.Interlocked.Exchange(ref bNowPolling, 0);
        }
		
        // set flags in this thread, not in main
        public void ackNewItems()
        {
            // Any positive count or a non-empty optimize message marks new items. Otherwise
            // bNewItems keeps its earlier value, since only clearNewItems and markMessagesUpdated
            // set it to false.
            if(this.nNewJobs > 0 || this.nNewText > 0 || this.nUnreadText > 0 || (this.sOptimizeMessage != null && this.sOptimizeMessage.Length > 0) )
            {
                this.bNewItems = true;
				
                // The bleep needs both a UI and an active tab; without them only the flag is set.
                if(app.getUI() != null && app.getUI().getActiveTab() != null)
                    app.getUI().getActiveTab().playBleep();
				
            }
        }
		
        public void clearNewItems()
        {
            this.bNewItems = false;
        }
		
        public void markMessagesUpdated()
        {
            this.bFirstPoll = false;    // subsequent polls will not play a bleep
            this.bMessageStatusChanged = true;  // will cause the messages to refresh on the return to the driver message page
            this.bNewItems = false;
        }

        /// <summary>
        /// The texts of the last poll, a line ID|TIMESTAMP|TEXT|UNREAD|ALLOWREPLY each, or null
        /// before the first.
        /// </summary>
        public string[] getMessages()
        {
            return aMessages;
        }

        public void displayMessage(int messageIndex, bool bMarkAsRead, ILabel lblMsgID, ILabel lblTimestamp, ILabel lblMsgBody)
        {
            // An index outside aMessages, or no poll yet, leaves the labels unchanged.
            if(aMessages != null && messageIndex < aMessages.Length && messageIndex >= 0)
            {
                var tokens = DataAccessor.parseMessageString(aMessages[messageIndex]);
                lblMsgID.setText(tokens.nextToken());
                var timestamp = tokens.nextToken();
                // Characters 8–9 and 10–11 of the timestamp token are joined by a colon, followed
                // by characters 19–22, and passed to DateHelper.formatTime. A token shorter than
                // 23 characters makes Substring throw.
                lblTimestamp.setText(DateHelper.formatTime(timestamp.Substring(8, 2) + ":" + timestamp.Substring(10, 2) + timestamp.Substring(19, 4)));
                lblMsgBody.setText(tokens.nextToken());
                // This overwrites the flag, so a call with bMarkAsRead false clears a change set
                // earlier; DrvMessage's constructor makes such a call.
                bMessageStatusChanged = bMarkAsRead;
            }
        }
		
        public void zapAllMessages()
        {
            // The text is built on the new thread. After the driver code it appends every whole
            // line of the texts stored at the moment the thread runs.
            new BrightpointThread(new BrightpointHandler((data) =>{
                String myMsg = "zap" + DataAccessor.STRING_DELIMITER + app.getDriverCode();
				
                for(int i = 0; i < aMessages.Length; ++i)
                    myMsg = myMsg + DataAccessor.STRING_DELIMITER + aMessages[i];
				
                try
                {
                    app.getDataAccessor().sendMessage(new WriteMessagesRequestMessage(myMsg));
                }
                catch(Exception e)
                {
                    Log.alert("Exception zapping messages: " + e.ToString());
                    BrightpointApp.instance().strMessagingDebug = "An " + e + " exception occurred at " + DateHelper.getLocalTimestampString();
                    Log.write(BrightpointApp.instance().strMessagingDebug + " for zap messages:");
                    if(Log.DEBUG) { Console.Error.WriteLine(e); }
                }
            })).Start();
        }
		
        public void deleteMessage(int messageIndex)
        {
            new BrightpointThread(new BrightpointHandler(delegate(object data) {
                // The value sent is the row's position in the polled list, not the ID token of its
                // line.
                var myMsg = "delete" + DataAccessor.STRING_DELIMITER + app.getDriverCode() + DataAccessor.STRING_DELIMITER + messageIndex;
				
                try
                {
                    app.getDataAccessor().sendMessage(new WriteMessagesRequestMessage(myMsg));
                }
                catch(Exception e)
                {
                    Log.alert("Exception sending message request: " + e);
                    BrightpointApp.instance().strMessagingDebug = "An " + e + " exception occurred at " + DateHelper.getLocalTimestampString();
                    Log.write(BrightpointApp.instance().strMessagingDebug + " while deleting a message:");
                    if(Log.DEBUG) { Console.Error.WriteLine(e); }
                }
            })).Start();
        }

        public void queueMessageToSend(String message)
        {
            // Sends the text with -1 as the reply index.
            this.queueMessageToSend(message, -1);
        }

        public void queueMessageToSend(String message, int replyToMessageIndex)
        {
            // Built before the thread starts. It puts INT_DELIMITER between fields, where zap and
            // delete use STRING_DELIMITER.
            String myMsg = "write" + DataAccessor.INT_DELIMITER + app.getDriverCode() + DataAccessor.INT_DELIMITER + message + DataAccessor.INT_DELIMITER + replyToMessageIndex;
            new BrightpointThread(new BrightpointHandler(delegate(object data) {
                try
                {
                    app.getDataAccessor().sendMessage(new WriteMessagesRequestMessage(myMsg));
                    Log.write("Message sent");
                }
                catch(Exception e)
                {
                    Log.alert("Exception sending message request: " + e);
                    BrightpointApp.instance().strMessagingDebug = "An " + e + " exception occurred at " + DateHelper.getLocalTimestampString();
                    Log.write(BrightpointApp.instance().strMessagingDebug + " while sending a message:");
                    if(Log.DEBUG) { Console.Error.WriteLine(e); }
                }
            })).Start();
        }
		
        /// <summary>
        /// A row of the message list: a text of the last poll and its index there, or the row to
        /// write a new text (index MessageListHandler.MESSAGE_INDEX_NEW).
        /// </summary>
        public class DrvMessage : EcListItem
        {
            public bool UnRead;
            public bool Allow2Way;
            public String ReplyMessage;
            private String timestamp = "";
            private String body = "";

            /// <summary>
            /// The row for writing a new text: it has no polled line, and replying is allowed.
            /// </summary>
            public DrvMessage(String itemText) : base(itemText, MessageListHandler.MESSAGE_INDEX_NEW, null)
            {
                Allow2Way = true;
            }

            /// <summary>
            /// The ID and timestamp tokens are skipped. The body, unread flag and reply flag
            /// follow, and each flag is true only for exactly "1".
            /// </summary>
            public DrvMessage(String line, int index) : base(new String[1], index, line)
            {
                var tokens = DataAccessor.parseMessageString(line);
                tokens.nextToken();
                tokens.nextToken();
                // The time as displayMessage shows it: "HH:mm" and the zone, in 12-hour form.
                ILabel lblTimestamp = new ios.ui.LabelWrapper(new UIKit.UILabel()), lblOther = new ios.ui.LabelWrapper(new UIKit.UILabel());
                // The shown time comes from displayMessage by index, so index must match this
                // line's position in the last poll. The same label takes the ID and then the body,
                // and only the timestamp label is kept.
                ApplicationData.app.getData().messageHandler.displayMessage(index, false, lblOther, lblTimestamp, lblOther);
                timestamp = lblTimestamp.getText();
                body = tokens.nextToken();
                UnRead = tokens.nextToken() == "1";
                Allow2Way = tokens.nextToken() == "1";
                // For an unread line with body Hello, the row reads "* ", the time, a space and
                // Hello; a read line has no star.
                text[0] = (UnRead ? "* " : "") + timestamp + " " + body;
            }

            public int index
            {
                get { return intData; }
            }

            public String getMessageTimestamp()
            {
                return timestamp;
            }

            public String getMessageBody()
            {
                return body;
            }
        }

        internal class MessagePollFinishedEventArgs : EventArgs
        {
            /// <summary>
            /// The new jobs and new texts of the poll that raised the event.
            /// </summary>
            public readonly int numJobs;
            public readonly int numTexts;

            public MessagePollFinishedEventArgs(int numJobs, int numTexts)
            {
                this.numJobs = numJobs;
                this.numTexts = numTexts;
            }
        }

    }
}
