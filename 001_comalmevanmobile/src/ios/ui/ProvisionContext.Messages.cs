using System;

using com.almevan.mobile.application;
using com.almevan.mobile.data;
using com.almevan.mobile.util;
using com.almevan.servicesapi.messages;

namespace com.almevan.mobile.data
{
    /// <summary>
    /// What the screens hand on to each other: here the message chosen in the list, and the
    /// message actions of the screens.
    /// </summary>
    public static partial class ProvisionContext
    {
        private static MessageHandler.DrvMessage lastMessage;

        /// <summary>
        /// Choosing a message also makes its index the current one.
        /// </summary>
        public static MessageHandler.DrvMessage LastMessage
        {
            get { return lastMessage; }
            set { lastMessage = value; LastMessageIndex = value.index; }
        }

        public static int LastMessageIndex = MessageListHandler.MESSAGE_INDEX_NEW;

        internal static ios.ui.MessageActions Handlers = new ios.ui.MessageActions();
    }
}

namespace com.almevan.mobile.ios.ui
{

    /// <summary>
    /// The message screens' actions, onto the app's MessageHandler; server requests run on the
    /// worker thread, one after another.
    /// </summary>
    internal class MessageActions
    {
        private MessageHandler messageHandler
        {
            get { return LandeVo.app.getData().messageHandler; }
        }

        /// <summary>
        /// Polls the server; the listener hears when the poll is done.
        /// </summary>
        public void PollForNewMessages(EventHandler<MessageHandler.MessagePollFinishedEventArgs> onPollFinished)
        {
            messageHandler.MessagePollFinished -= onPollFinished;
            messageHandler.MessagePollFinished += onPollFinished;
            new BrightpointThread(data => messageHandler.poll()).Start();
        }

        /// <summary>
        /// Tells the server the message was read; a failure is logged and reported as
        /// MessageHandler.pollMessages does.
        /// </summary>
        public void HandleMessageConfirm(MessageHandler.DrvMessage message)
        {
            String request = "read" + DataAccessor.STRING_DELIMITER + LandeVo.app.getDriverCode() + DataAccessor.STRING_DELIMITER + message.index;
            new BrightpointThread(data => {
                try
                {
                    LandeVo.app.getDataAccessor().sendMessage(new WriteMessagesRequestMessage(request));
                }
                catch(Exception e)
                {
                    Log.alert("Exception sending message request: " + e);
                    BrightpointApp.instance().strMessagingDebug = "An " + e.GetType() + " exception occurred at " + DateHelper.getLocalTimestampString();
                    Log.write(BrightpointApp.instance().strMessagingDebug + " while confirming a message read:");
                    if(Log.DEBUG) { Console.Error.WriteLine(e); }
                }
            }).Start();
        }

        public void HandleMessageDelete(MessageHandler.DrvMessage message)
        {
            messageHandler.deleteMessage(message.index);
        }

        /// <summary>
        /// The reply screen, for the message chosen.
        /// </summary>
        public void HandleMessageReply(MessageHandler.DrvMessage message)
        {
            LandeVo.app.transitionState(StateMachine.MESSAGE_SEND_STATE);
        }

        /// <summary>
        /// A reply goes with the index of the message it answers; a new text is sent by the HTTP
        /// state (MODE_SEND_TEXT_MESSAGE), which then returns to the list's back screen, the main
        /// menu.
        /// </summary>
        public void HandleMessageReplySend(MessageHandler.DrvMessage message)
        {
            if (message.index != MessageListHandler.MESSAGE_INDEX_NEW)
            {
                messageHandler.queueMessageToSend(message.ReplyMessage, message.index);
                return;
            }
            IApplication app = LandeVo.app;
            GenericState list = app.getState(typeof(MessageListState));
            list.setBackScreenName(MenuState.STATE_NAME);
            app.startHttp(HttpHandler.MODE_SEND_TEXT_MESSAGE, (com.almevan.mobile.ui.IUI)list, message.ReplyMessage);
        }
    }
}
