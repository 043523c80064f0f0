using System;

using Foundation;
using UIKit;


using com.almevan.mobile.data;
using UserNotifications;
using Firebase.Core;

namespace com.almevan.mobile.ios
{
	// The UIApplicationDelegate for the application. This class is responsible for launching the
	// User Interface of the application, as well as listening (and optionally responding) to application events from iOS.
	[Register("AppDelegate")]
	public class AppDelegate : UIApplicationDelegate, IUNUserNotificationCenterDelegate, Firebase.CloudMessaging.IMessagingDelegate
	{
		/// <summary>
		/// The app; FinishedLaunching assigns it.
		/// </summary>
		private LandeVo lorraLor;
		private UIWindow window;

		internal IOSDevice device
		{
			get { return (IOSDevice)lorraLor.getDevice (); }
		}

		public override bool FinishedLaunching (UIApplication application, NSDictionary launchOptions)
		{
			window = new UIWindow (UIScreen.MainScreen.Bounds);
			window.RootViewController = new ui.PopOverRootUI ();
			window.MakeKeyAndVisible ();
			lorraLor = new LandeVo (application, window);
			lorraLor.start ();
			// Push messages and token refreshes come to this delegate.
			App.Configure ();
			Firebase.CloudMessaging.Messaging.SharedInstance.Delegate = this;
			return true;
		}

		public  override void ReceivedLocalNotification (UIApplication application, UILocalNotification notification)
		{
			// The alert is built from the notification's action title and body but is never
			// presented by this method.
			UIAlertController okayAlertController = UIAlertController.Create(notification.AlertAction, notification.AlertBody, UIAlertControllerStyle.Alert);
			okayAlertController.AddAction (UIAlertAction.Create ("OK", UIAlertActionStyle.Default, null));
		}

		public override void DidReceiveRemoteNotification (UIApplication application, NSDictionary userInfo, System.Action<UIBackgroundFetchResult> completionHandler)
		{
			//   App state is not active.
			System.Console.WriteLine("notification received  State is ${UIApplication.SharedApplication.ApplicationState.Name}");
			completionHandler(UIBackgroundFetchResult.NoData);
		}

		[Export ("userNotificationCenter:willPresentNotification:withCompletionHandler:")]
		public void WillPresentNotification (UNUserNotificationCenter center, UNNotification notification, Action<UNNotificationPresentationOptions> completionHandler)
		{
			//   App is in the foreground when user clicks the notification.
			System.Console.WriteLine("notification received - WillPresentNotification.  State is ${UIApplication.SharedApplication.ApplicationState.Name}");
			// Passing None suppresses any banner, sound or badge while the app is in the
			// foreground.
			completionHandler(UNNotificationPresentationOptions.None);

		}

		/// <summary>
		/// A push only acts as a trigger to poll; the payload is logged but never read.
		/// </summary>
		public void ApplicationReceivedRemoteMessage(Firebase.CloudMessaging.RemoteMessage remoteMessage) {
			//   App is in the background.
			System.Console.WriteLine("push notification received.  State is ${UIApplication.SharedApplication.ApplicationState.Name}");
			System.Console.WriteLine(remoteMessage.AppData);

			// Without a stored authorization key the poll is skipped, so unauthenticated devices
			// ignore pushes.
			if (Preference.hasPreference (com.almevan.mobile.data.Constants.AUTHORIZATION_KEY_ID)) {
				lorraLor.ExecuteSaveState (typeof(PromptForActionState));
			}else {
				lorraLor.LogDebug ("App not Authenticated.  Ignoring PUSH msg request.");
			}

		}

		public void DidRefreshRegistrationToken (Firebase.CloudMessaging.Messaging messaging, string fcmToken)
		{
			// Note that this callback will be fired everytime a new token is generated, including the first
			// time. So if you need to retrieve the token as soon as it is available this is where that
			// should be done.
			System.Console.WriteLine ("InstanceID token: " + fcmToken);
			// Called on every token change, including the first one, so the server always has the
			// current token.
			lorraLor.HandleNotificationTokenRefresh(fcmToken, LandeVo.PLATFORM_ID);
		}

		public override void RegisteredForRemoteNotifications(UIApplication application, NSData deviceToken) {
			// The APNs token must be handed to Firebase before its token is read on the next line.
			Firebase.CloudMessaging.Messaging.SharedInstance.ApnsToken = deviceToken;
			string token = Firebase.InstanceID.InstanceId.SharedInstance.Token;
			System.Console.WriteLine ("Device token: " + deviceToken);
			lorraLor.HandleNotificationTokenRefresh(token, LandeVo.PLATFORM_ID);
		}

		public override void FailedToRegisterForRemoteNotifications(UIApplication application, NSError error) {
		}

		public override void OnActivated (UIApplication application)
		{
			// Polling on activation is gated by bUpdateApp, so activation alone does not always
			// start a poll.
			if (lorraLor.bUpdateApp ()) {
				pollMessages ();
			}
		}

		public override void DidEnterBackground(UIApplication application) {
		}

		public override void WillTerminate(UIApplication application) {
			// Clearing the stored device token on termination makes the next launch register it
			// again.
			Preference.setPreference(com.almevan.mobile.data.Constants.DEVICE_TOKEN_ID, "");
			lorraLor.transitionState (StateMachine.SHUTDOWN_STATE);
		}

		/// <summary>
		/// Same authorization gate as the push handler, so both paths enter PromptForActionState
		/// only when authenticated.
		/// </summary>
		private void pollMessages() {
			if (Preference.hasPreference (com.almevan.mobile.data.Constants.AUTHORIZATION_KEY_ID)) {
				lorraLor.ExecuteSaveState (typeof(PromptForActionState));
			} else {
				lorraLor.LogDebug ("Not Authenticated.  Ignoring PUSH msg request.");
			}
		}
	}
}
