// Stand-in for Xamarin.iOS UIKit: enums, and the remaining small views the project calls.
using System;
using CoreGraphics;
using Foundation;
using nfloat = System.Runtime.InteropServices.NFloat;

namespace UIKit
{
    public enum UIUserInterfaceIdiom { Unspecified = -1, Phone = 0, Pad = 1 }
    [Flags] public enum UIControlState : ulong { Normal = 0, Highlighted = 1, Disabled = 2, Selected = 4, Focused = 8 }
    [Flags] public enum UIControlEvent : ulong { TouchDown = 1, TouchUpInside = 64, ValueChanged = 4096, EditingDidBegin = 65536, EditingChanged = 131072, EditingDidEnd = 262144, EditingDidEndOnExit = 524288, AllEditingEvents = 983040 }
    public enum UIButtonType { Custom = 0, System = 1, RoundedRect = 1, DetailDisclosure = 2, InfoLight = 3, InfoDark = 4, ContactAdd = 5 }
    public enum UILineBreakMode { WordWrap = 0, CharacterWrap, Clip, HeadTruncation, TailTruncation, MiddleTruncation }
    public enum UITextAlignment { Left = 0, Center = 1, Right = 2, Justified = 3, Natural = 4 }
    public enum UIKeyboardType { Default = 0, ASCIICapable, NumbersAndPunctuation, Url, NumberPad, PhonePad, NamePhonePad, EmailAddress, DecimalPad }
    public enum UIReturnKeyType { Default = 0, Go, Google, Join, Next, Route, Search, Send, Yahoo, Done }
    public enum UITextBorderStyle { None = 0, Line, Bezel, RoundedRect }
    public enum UITextAutocorrectionType { Default = 0, No, Yes }
    public enum UITextAutocapitalizationType { None = 0, Words, Sentences, AllCharacters }
    public enum UITextSpellCheckingType { Default = 0, No, Yes }
    public enum UIBarButtonItemStyle { Plain = 0, Bordered = 1, Done = 2 }
    public enum UIBarButtonSystemItem { Done = 0, Cancel, Edit, Save, Add, FlexibleSpace, FixedSpace, Compose, Reply, Action, Organize, Bookmarks, Search, Refresh, Stop, Camera, Trash, Play, Pause, Rewind, FastForward, Undo, Redo }
    public enum UIBarStyle { Default = 0, Black = 1, BlackTranslucent = 2 }
    public enum UITableViewCellStyle { Default = 0, Value1, Value2, Subtitle }
    public enum UITableViewCellAccessory { None = 0, DisclosureIndicator, DetailDisclosureButton, Checkmark }
    public enum UITableViewScrollPosition { None = 0, Top, Middle, Bottom }
    public enum UIAlertActionStyle { Default = 0, Cancel, Destructive }
    public enum UIAlertControllerStyle { ActionSheet = 0, Alert }
    public enum UIInterfaceOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeRight = 3, LandscapeLeft = 4 }
    [Flags] public enum UIViewAutoresizing : ulong { None = 0, FlexibleLeftMargin = 1, FlexibleWidth = 2, FlexibleRightMargin = 4, FlexibleTopMargin = 8, FlexibleHeight = 16, FlexibleBottomMargin = 32, FlexibleMargins = 45, FlexibleDimensions = 18, All = 63 }
    public enum UIViewContentMode { ScaleToFill = 0, ScaleAspectFit, ScaleAspectFill, Redraw, Center, Top, Bottom, Left, Right }
    [Flags] public enum UIViewAnimationOptions : ulong { LayoutSubviews = 1, CurveEaseInOut = 0, CurveEaseIn = 65536, CurveEaseOut = 131072, CurveLinear = 196608, TransitionNone = 0, TransitionFlipFromLeft = 1048576, TransitionFlipFromRight = 2097152, TransitionCrossDissolve = 5242880 }
    public enum UIApplicationState { Active = 0, Inactive, Background }
    public enum UIBackgroundFetchResult { NewData = 0, NoData, Failed }
    public enum UIDatePickerMode { Time = 0, Date, DateAndTime, CountDownTimer }

    public partial class UIDatePicker : UIControl
    {
        private NSDate date = NSDate.Now;
        public UIDatePicker() { }
        public UIDatePickerMode Mode { get; set; } = UIDatePickerMode.DateAndTime;
        public NSDate Date { get { return date; } set { date = value; UIApplication.Host.changed(); } }
        public NSDate MinimumDate { get; set; }
        public NSDate MaximumDate { get; set; }
        public NSTimeZone TimeZone { get; set; }
    }

    public partial class UIWebView : UIView
    {
        public UIWebView() { }
        private string html;
        public NSUrlRequest Request { get; private set; }
        public bool ScalesPageToFit { get; set; }
        public UIWebViewDelegate Delegate { get; set; }

        /// <summary>Nothing is fetched: the page is its address, and a file that is not there fails to load.</summary>
        public void LoadRequest(NSUrlRequest request)
        {
            Request = request;
            html = null;
            UIApplication.Host.changed();
            if (Delegate == null) return;
            Delegate.LoadStarted(this);
            if (request.Url.ToString().StartsWith("file://") && !System.IO.File.Exists(request.Url.Path))
                Delegate.LoadFailed(this, new NSError(new NSString("NSURLErrorDomain"), (nint)(long)NSUrlError.FileDoesNotExist));
            else
                Delegate.LoadingFinished(this);
        }

        public void LoadHtmlString(string html, NSUrl baseUrl) { this.html = html; UIApplication.Host.changed(); }
        public void StopLoading() { }

        internal override void describe(UIApplication.Screen screen)
        {
            if (html != null) screen.line("web page", html, null);
            else if (Request != null) screen.line("web page", Request.Url.ToString(), null);
        }
    }

    public partial class UIWebViewDelegate : NSObject
    {
        public virtual void LoadStarted(UIWebView webView) { }
        public virtual void LoadingFinished(UIWebView webView) { }
        public virtual void LoadFailed(UIWebView webView, NSError error) { }
    }

    public partial class UILocalNotification : NSObject
    {
        public string AlertAction { get; set; }
        public string AlertBody { get; set; }
    }

    public partial class UIEvent : NSObject { }
}

namespace UIKit
{
    public interface IUITextFieldDelegate { }

    public partial class UITextFieldDelegate : NSObject, IUITextFieldDelegate
    {
        public virtual bool ShouldChangeCharacters(UITextField textField, NSRange range, string replacementString) { return true; }
        public virtual bool ShouldReturn(UITextField textField) { return true; }
        public virtual bool ShouldBeginEditing(UITextField textField) { return true; }
        public virtual void EditingStarted(UITextField textField) { }
        public virtual void EditingEnded(UITextField textField) { }
    }

    public partial class UITextField
    {
        public UITextField(IntPtr handle) { }
        public void ReloadInputViews() { }
        public UITextRange SelectedTextRange { get; set; }
        public UITextPosition BeginningOfDocument { get; } = new UITextPosition();
        public UITextRange GetTextRange(UITextPosition fromPosition, UITextPosition toPosition) { return new UITextRange(); }
    }

    public partial class UITextPosition : NSObject { }
    public partial class UITextRange : NSObject { }

    public partial class UIDevice
    {
        public static class Notifications
        {
            public static NSObject ObserveOrientationDidChange(EventHandler<NSNotificationEventArgs> handler) { return new NSObject(); }
        }
    }
}

namespace Foundation
{
    public class NSNotificationEventArgs : EventArgs
    {
        public NSNotification Notification { get; private set; }
    }
}

namespace UIKit
{
    public static class UIKeyboard
    {
        public static class Notifications
        {
            public static NSObject ObserveWillShow(Action<NSNotification> handler) { return new NSObject(); }
            public static NSObject ObserveWillHide(Action<NSNotification> handler) { return new NSObject(); }
            public static NSObject ObserveDidShow(Action<NSNotification> handler) { return new NSObject(); }
            public static NSObject ObserveDidHide(Action<NSNotification> handler) { return new NSObject(); }
        }
    }
}

namespace UIKit
{
    /// <summary>Posts to the host's main thread.</summary>
    public class UIKitSynchronizationContext : System.Threading.SynchronizationContext
    {
        public override void Post(System.Threading.SendOrPostCallback d, object state) { UIApplication.Host.post(() => d(state)); }
        public override void Send(System.Threading.SendOrPostCallback d, object state) { UIApplication.Host.run(() => d(state)); }
    }

    public partial class UIApplication
    {
        public static readonly NSString DidBecomeActiveNotification = new NSString("UIApplicationDidBecomeActiveNotification");
        public static readonly NSString WillResignActiveNotification = new NSString("UIApplicationWillResignActiveNotification");
    }
}

namespace Foundation
{
    public partial class NSNotificationCenter
    {
        public NSObject AddObserver(NSString name, Action<NSNotificationEventArgs> notify) { return new NSObject(); }
    }
}

namespace UIKit
{
    [Flags] public enum UIAccessibilityTrait : long { None = 0, Button = 1, Link = 2, Image = 4, Selected = 8, StaticText = 64 }

    public partial class UIView
    {
        public CoreAnimation.CALayer Layer { get; } = new CoreAnimation.CALayer();
        public UIAccessibilityTrait AccessibilityTraits { get; set; }
        public string AccessibilityLabel { get; set; }
        public bool AccessibilityElementsHidden { get; set; }
        public virtual bool CanBecomeFirstResponder { get { return true; } }
    }

    public partial class UITextField
    {
        public event EventHandler Started
        {
            add { EditingDidBegin += value; }
            remove { EditingDidBegin -= value; }
        }

        public event EventHandler Ended
        {
            add { EditingDidEnd += value; }
            remove { EditingDidEnd -= value; }
        }

        public bool Editing { get { return IsFirstResponder; } }

        private IUITextFieldDelegate textFieldDelegate;

        /// <summary>The delegate's answers are asked through the field's own callbacks.</summary>
        public IUITextFieldDelegate Delegate
        {
            get { return textFieldDelegate; }
            set
            {
                textFieldDelegate = value;
                UITextFieldDelegate d = value as UITextFieldDelegate;
                if (d == null) return;
                ShouldReturn = d.ShouldReturn;
                ShouldBeginEditing = d.ShouldBeginEditing;
                ShouldChangeCharacters = d.ShouldChangeCharacters;
                EditingDidBegin += (s, e) => d.EditingStarted(this);
                EditingDidEnd += (s, e) => d.EditingEnded(this);
            }
        }
    }

    public partial class UINavigationController
    {
        public UINavigationBar NavigationBar { get; } = new UINavigationBar();
    }

    public partial class UIViewController
    {
        public void Add(UIView view) { View.AddSubview(view); }
    }

    public abstract partial class UITableViewSource
    {
        public virtual void MoveRow(UITableView tableView, NSIndexPath sourceIndexPath, NSIndexPath destinationIndexPath) { }
    }
}

namespace CoreAnimation
{
    public partial class CALayer : Foundation.NSObject
    {
        public nfloat CornerRadius { get; set; }
        public nfloat BorderWidth { get; set; }
        public CoreGraphics.CGColor BorderColor { get; set; }
        public bool MasksToBounds { get; set; }
    }
}

namespace UIKit
{
    public partial class UIBarItem
    {
        public string AccessibilityIdentifier { get; set; }
    }
}
