// Stand-in for Firebase push messaging: the host's `push TEXT` command hands a message to the
// registered messaging delegate; tokens are made on this machine.
using System;
using Foundation;

namespace Firebase.Core
{
    public static class App
    {
        public static void Configure() { }
    }
}

namespace Firebase.CloudMessaging
{
    public interface IMessagingDelegate
    {
        void ApplicationReceivedRemoteMessage(RemoteMessage remoteMessage);
        void DidRefreshRegistrationToken(Messaging messaging, string fcmToken);
    }

    public class RemoteMessage : NSObject
    {
        public NSDictionary AppData { get; private set; }

        public RemoteMessage(NSDictionary appData)
        {
            AppData = appData;
        }
    }

    public class Messaging : NSObject
    {
        public static Messaging SharedInstance { get; } = new Messaging();
        public NSData ApnsToken { get; set; }
        private IMessagingDelegate messagingDelegate;

        /// <summary>
        /// The delegate gets the token at once, as on a first launch, and then each `push TEXT`
        /// of the host as a message whose data holds TEXT under "message", on the main thread.
        /// </summary>
        public IMessagingDelegate Delegate
        {
            get { return messagingDelegate; }
            set
            {
                if (messagingDelegate == null)
                    UIKit.UIApplication.Host.command += onCommand;
                messagingDelegate = value;
                value.DidRefreshRegistrationToken(this, Firebase.InstanceID.InstanceId.SharedInstance.Token);
            }
        }

        private void onCommand(string verb, string[] args)
        {
            if (verb != "push") return;
            NSMutableDictionary data = new NSMutableDictionary();
            data.Add(new NSString("message"), new NSString(string.Join(" ", args)));
            UIKit.UIApplication.Host.post(() => messagingDelegate.ApplicationReceivedRemoteMessage(new RemoteMessage(data)));
        }
    }
}

namespace Firebase.InstanceID
{
    public class InstanceId : NSObject
    {
        public static InstanceId SharedInstance { get; } = new InstanceId();
        public string Token { get; } = Guid.NewGuid().ToString("N");
    }
}
