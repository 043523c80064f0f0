// Stand-in for Xamarin.iOS UserNotifications, SystemConfiguration and MobileCoreServices: the
// types and members the app calls.
using System;
using Foundation;

namespace UserNotifications
{
    public interface IUNUserNotificationCenterDelegate { }

    public class UNUserNotificationCenter : NSObject
    {
        public static UNUserNotificationCenter Current { get; } = new UNUserNotificationCenter();
    }

    public class UNNotification : NSObject { }

    [Flags]
    public enum UNNotificationPresentationOptions : ulong { None = 0, Badge = 1, Sound = 2, Alert = 4 }
}

namespace SystemConfiguration
{
    [Flags]
    public enum NetworkReachabilityFlags : uint { TransientConnection = 1, Reachable = 2, ConnectionRequired = 4, IsLocalAddress = 65536, IsDirect = 131072 }

    public class NetworkReachability : IDisposable
    {
        public void Dispose() { }
    }
}

namespace MobileCoreServices
{
    public static class UTType
    {
        public const string Image = "public.image";
        public const string RTF = "public.rtf";
    }
}
