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
        public IMessagingDelegate Delegate { get; set; }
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
