// Stand-in for Xamarin.iOS UIKit: the views and controllers the project calls, kept in memory
// and shown by the text-mode host (Host.cs). No layout, colours or fonts are drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using CoreGraphics;
using Foundation;
using nfloat = System.Runtime.InteropServices.NFloat;

namespace UIKit
{
    public partial class UIResponder : NSObject
    {
        internal static UIResponder firstResponder;

        /// <summary>
        /// Always succeeds here and simply replaces the static first responder:
        /// CanBecomeFirstResponder is not asked and the previous responder gets no
        /// ResignFirstResponder call, unlike UIKit.
        /// </summary>
        public virtual bool BecomeFirstResponder() { firstResponder = this; return true; }
        public virtual bool ResignFirstResponder() { if (firstResponder == this) firstResponder = null; return true; }
        public virtual bool IsFirstResponder { get { return firstResponder == this; } }
    }

    public partial class UIColor : NSObject
    {
        public readonly string name;
        public UIColor(string name) { this.name = name; }
        /// <summary>
        /// The colour components are ignored in this stub and only a name is kept, as in the
        /// FromRGB and FromRGBA factories below.
        /// </summary>
        public UIColor(nfloat red, nfloat green, nfloat blue, nfloat alpha) { name = "rgba"; }
        public static UIColor FromRGB(int red, int green, int blue) { return new UIColor("rgb"); }
        public static UIColor FromRGBA(int red, int green, int blue, int alpha) { return new UIColor("rgba"); }
        public static UIColor Blue { get { return new UIColor("blue"); } }
        public static UIColor Orange { get { return new UIColor("orange"); } }
        public static UIColor Red { get { return new UIColor("red"); } }
        public static UIColor Yellow { get { return new UIColor("yellow"); } }
        public static UIColor White { get { return new UIColor("white"); } }
        public static UIColor Black { get { return new UIColor("black"); } }
        public static UIColor Clear { get { return new UIColor("clear"); } }
        public static UIColor DarkGray { get { return new UIColor("darkGray"); } }
    }

    public partial class UIView : UIResponder
    {
        private readonly List<UIView> subviews = new List<UIView>();

        public UIView() { }
        public UIView(CGRect frame) { Frame = frame; }
        /// <summary>
        /// The handle is ignored in this stub, so the view is not bound to it.
        /// </summary>
        public UIView(IntPtr handle) { }

        public virtual CGRect Frame { get; set; }
        /// <summary>
        /// Bounds always starts at (0,0) here and setting it keeps Frame's origin, while in UIKit
        /// bounds can have its own origin and a size change keeps the center fixed.
        /// </summary>
        public virtual CGRect Bounds { get { return new CGRect(0, 0, Frame.Width, Frame.Height); } set { Frame = new CGRect(Frame.X, Frame.Y, value.Width, value.Height); } }
        /// <summary>
        /// Center is stored apart from Frame here; in UIKit setting it moves the frame.
        /// </summary>
        public CGPoint Center { get; set; }
        public virtual bool Hidden { get; set; }
        public nfloat Alpha { get; set; } = 1;
        public nint Tag { get; set; }
        public bool UserInteractionEnabled { get; set; } = true;
        public virtual UIColor BackgroundColor { get; set; }
        public UIView Superview { get; private set; }
        public UIView[] Subviews { get { return subviews.ToArray(); } }
        public UIViewAutoresizing AutoresizingMask { get; set; }
        public UIViewContentMode ContentMode { get; set; }
        public string AccessibilityIdentifier { get; set; }

        public virtual void AddSubview(UIView view)
        {
            if (view == null) return;
            view.RemoveFromSuperview();
            subviews.Add(view);
            view.Superview = this;
            UIApplication.Host.changed();
        }

        public void Add(UIView view) { AddSubview(view); }

        public void InsertSubview(UIView view, nint index)
        {
            view.RemoveFromSuperview();
            subviews.Insert(Math.Min((int)index, subviews.Count), view);
            view.Superview = this;
            UIApplication.Host.changed();
        }

        public virtual void RemoveFromSuperview()
        {
            if (Superview != null)
            {
                Superview.subviews.Remove(this);
                Superview = null;
                UIApplication.Host.changed();
            }
        }

        public bool IsDescendantOfView(UIView view)
        {
            for (UIView v = this; v != null; v = v.Superview)
                if (v == view) return true;
            return false;
        }

        public UIView ViewWithTag(nint tag)
        {
            if (Tag == tag) return this;
            foreach (UIView v in subviews)
            {
                UIView found = v.ViewWithTag(tag);
                if (found != null) return found;
            }
            return null;
        }

        /// <summary>
        /// These do nothing in this stub; UIKit redraws, lays out or resizes the view.
        /// </summary>
        public virtual void SetNeedsDisplay() { }
        public virtual void LayoutSubviews() { }
        public virtual void SizeToFit() { }
        /// <summary>
        /// Clears the first responder whichever view holds it, without calling its
        /// ResignFirstResponder, while UIKit only resigns a first responder inside this view's
        /// hierarchy.
        /// </summary>
        public virtual bool EndEditing(bool force) { UIResponder.firstResponder = null; return true; }

        /// <summary>
        /// Runs the animation block at once and the completion synchronously, ignoring duration,
        /// delay and options; in UIKit the changes animate and the completion runs after they
        /// finish.
        /// </summary>
        public static void Animate(double duration, Action animation) { animation(); }
        public static void Animate(double duration, Action animation, Action completion) { animation(); completion?.Invoke(); }
        public static void Animate(double duration, double delay, UIViewAnimationOptions options, Action animation, Action completion)
        {
            animation();
            completion?.Invoke();
        }

        /// <summary>Puts toView in fromView's place in its superview, as iOS does.</summary>
        public static void Transition(UIView fromView, UIView toView, double duration, UIViewAnimationOptions options, Action<bool> completion)
        {
            UIView parent = fromView.Superview;
            if (parent != null && toView != fromView)
            {
                int index = parent.subviews.IndexOf(fromView);
                fromView.RemoveFromSuperview();
                parent.InsertSubview(toView, index);
            }
            // The completion runs at once with true here, not after an animation as in UIKit.
            completion?.Invoke(true);
        }

        /// <summary>Lines the host prints for this view itself; its subviews are walked after.</summary>
        internal virtual void describe(UIApplication.Screen screen) { describeDrawing(screen); }
    }

    public partial class UIWindow : UIView
    {
        private UIViewController rootViewController;

        public UIWindow() { }
        public UIWindow(CGRect frame) : base(frame) { }

        public UIViewController RootViewController
        {
            get { return rootViewController; }
            set { rootViewController = value; UIApplication.Host.changed(); }
        }

        public void MakeKeyAndVisible()
        {
            UIApplication.SharedApplication.KeyWindow = this;
            if (!UIApplication.SharedApplication.windows.Contains(this))
                UIApplication.SharedApplication.windows.Add(this);
            UIApplication.Host.changed();
        }
    }

    public partial class UIScreen : NSObject
    {
        public static UIScreen MainScreen { get; } = new UIScreen();
        /// <summary>
        /// A fixed size in this stub, unlike UIKit, where it depends on the device.
        /// </summary>
        public CGRect Bounds { get { return new CGRect(0, 0, 375, 667); } }
    }

    public partial class UIDevice : NSObject
    {
        public static UIDevice CurrentDevice { get; } = new UIDevice();
        /// <summary>
        /// Fixed values in this stub, whatever machine the program runs on.
        /// </summary>
        public UIUserInterfaceIdiom UserInterfaceIdiom { get { return UIUserInterfaceIdiom.Phone; } }
        public string SystemVersion { get { return "12.0"; } }
        public string Model { get { return "iPhone"; } }
        public string Name { get { return "iPhone"; } }
        private NSUuid identifierForVendor;
        /// <summary>The same for one install, as on a phone: kept in the app's Library folder.</summary>
        public NSUuid IdentifierForVendor
        {
            get
            {
                if (identifierForVendor != null) return identifierForVendor;
                string file = System.IO.Path.Combine(new NSFileManager().GetUrls(NSSearchPathDirectory.LibraryDirectory, NSSearchPathDomain.User)[0].Path, "identifierForVendor");
                if (!System.IO.File.Exists(file)) { System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(file)); System.IO.File.WriteAllText(file, new NSUuid().AsString()); }
                return identifierForVendor = new NSUuid(System.IO.File.ReadAllText(file));
            }
        }
        public void PlayInputClick() { }
    }

    public partial class UIFont : NSObject
    {
        public string FontName { get; private set; }
        public nfloat PointSize { get; private set; }
        public static UIFont FromName(string name, nfloat size) { return new UIFont { FontName = name, PointSize = size }; }
        public static UIFont SystemFontOfSize(nfloat size) { return FromName("System", size); }
        public UIFont WithSize(nfloat size) { return FromName(FontName, size); }
        public string Name { get { return FontName; } }
        public static nfloat SmallSystemFontSize { get { return 12; } }
    }

    public partial class UIImage : NSObject
    {
        public string fileName;
        public byte[] data;
        public UIImage() { }
        public UIImage(string filename) { fileName = filename; }
        public static UIImage FromFile(string filename) { return new UIImage(filename); }
        /// <summary>
        /// Nothing is loaded and an image is returned even for a missing file, whereas UIKit's
        /// FromFile and FromBundle give null when no image is found; Size stays zero unless set.
        /// </summary>
        public static UIImage FromBundle(string name) { return new UIImage(name); }
        public CGSize Size { get; set; }
    }

    public partial class UILabel : UIView
    {
        public UILabel() { }
        public UILabel(CGRect frame) : base(frame) { }
        private string text;
        public virtual string Text { get { return text; } set { text = value; UIApplication.Host.changed(); } }
        public UIFont Font { get; set; } = UIFont.SystemFontOfSize(17);
        public UIColor TextColor { get; set; }
        public UIColor HighlightedTextColor { get; set; }
        public UITextAlignment TextAlignment { get; set; }
        public nint Lines { get; set; } = 1;
        public UILineBreakMode LineBreakMode { get; set; }
        public bool AdjustsFontSizeToFitWidth { get; set; }
        public bool Enabled { get; set; } = true;

        internal override void describe(UIApplication.Screen screen)
        {
            if (!string.IsNullOrEmpty(Text)) screen.line("label", Text, null);
        }
    }

    public partial class UIControl : UIView
    {
        public UIControl() { }
        public UIControl(CGRect frame) : base(frame) { }
        public virtual bool Enabled { get; set; } = true;
        public virtual bool Selected { get; set; }
        public event EventHandler TouchUpInside;
        public event EventHandler TouchDown;
        public event EventHandler ValueChanged;
        public event EventHandler EditingChanged;
        public event EventHandler EditingDidBegin;
        public event EventHandler EditingDidEnd;
        public event EventHandler EditingDidEndOnExit;
        public event EventHandler AllEditingEvents;

        public void SendActionForControlEvents(UIControlEvent events)
        {
            if ((events & UIControlEvent.TouchDown) != 0) TouchDown?.Invoke(this, EventArgs.Empty);
            if ((events & UIControlEvent.TouchUpInside) != 0) TouchUpInside?.Invoke(this, EventArgs.Empty);
            if ((events & UIControlEvent.ValueChanged) != 0) ValueChanged?.Invoke(this, EventArgs.Empty);
            if ((events & UIControlEvent.EditingDidBegin) != 0) { EditingDidBegin?.Invoke(this, EventArgs.Empty); AllEditingEvents?.Invoke(this, EventArgs.Empty); }
            if ((events & UIControlEvent.EditingChanged) != 0) { EditingChanged?.Invoke(this, EventArgs.Empty); AllEditingEvents?.Invoke(this, EventArgs.Empty); }
            // AllEditingEvents is raised with begin, changed and end but not with
            // EditingDidEndOnExit, which UIKit's all-editing-events mask includes.
            if ((events & UIControlEvent.EditingDidEndOnExit) != 0) EditingDidEndOnExit?.Invoke(this, EventArgs.Empty);
            if ((events & UIControlEvent.EditingDidEnd) != 0) { EditingDidEnd?.Invoke(this, EventArgs.Empty); AllEditingEvents?.Invoke(this, EventArgs.Empty); }
        }
    }

    public partial class UIButton : UIControl
    {
        private readonly Dictionary<UIControlState, string> titles = new Dictionary<UIControlState, string>();

        public UIButton() { }
        public UIButton(CGRect frame) : base(frame) { }
        /// <summary>
        /// The button type is ignored in this stub.
        /// </summary>
        public UIButton(UIButtonType type) { }
        public static UIButton FromType(UIButtonType type) { return new UIButton(type); }

        public UILabel TitleLabel { get; } = new UILabel();
        public UIColor TintColor { get; set; }
        public UILineBreakMode LineBreakMode { get; set; }
        public UIImageView ImageView { get; } = new UIImageView();

        public void SetTitle(string title, UIControlState forState) { titles[forState] = title; UIApplication.Host.changed(); }
        public void SetAttributedTitle(NSAttributedString title, UIControlState forState) { SetTitle(title.Value, forState); }
        public string Title(UIControlState state) { string t; return titles.TryGetValue(state, out t) ? t : null; }
        public string CurrentTitle { get { return Title(UIControlState.Normal); } }
        /// <summary>
        /// Title colours and images per state are ignored in this stub, unlike UIKit, which keeps
        /// them for each state.
        /// </summary>
        public void SetTitleColor(UIColor color, UIControlState forState) { }
        public void SetImage(UIImage image, UIControlState forState) { }
        public void SetBackgroundImage(UIImage image, UIControlState forState) { }

        internal override void describe(UIApplication.Screen screen)
        {
            string t = CurrentTitle ?? TitleLabel.Text ?? "";
            screen.element("button", t + (Enabled ? "" : " (disabled)"), () => { if (Enabled) SendActionForControlEvents(UIControlEvent.TouchDown | UIControlEvent.TouchUpInside); }, null);
        }
    }

    public partial class UITextField : UIControl
    {
        private string text = "";
        public UITextField() { }
        public UITextField(CGRect frame) : base(frame) { }
        public virtual string Text { get { return text; } set { text = value ?? ""; UIApplication.Host.changed(); } }
        public string Placeholder { get; set; }
        public bool SecureTextEntry { get; set; }
        public UIFont Font { get; set; }
        public UIColor TextColor { get; set; }
        public UITextAlignment TextAlignment { get; set; }
        public UIKeyboardType KeyboardType { get; set; }
        public UIReturnKeyType ReturnKeyType { get; set; }
        public UITextBorderStyle BorderStyle { get; set; }
        public UITextAutocorrectionType AutocorrectionType { get; set; }
        public UITextAutocapitalizationType AutocapitalizationType { get; set; }
        public UITextSpellCheckingType SpellCheckingType { get; set; }
        public UIView InputView { get; set; }
        public UIView InputAccessoryView { get; set; }
        public Func<UITextField, bool> ShouldReturn { get; set; }
        public Func<UITextField, bool> ShouldBeginEditing { get; set; }
        public ShouldChangeCharacters ShouldChangeCharacters { get; set; }

        /// <summary>What the host's `type` command does: focus, set the text, raise the editing events.</summary>
        internal void typeText(string value)
        {
            if (ShouldBeginEditing != null && !ShouldBeginEditing(this)) return;
            BecomeFirstResponder();
            SendActionForControlEvents(UIControlEvent.EditingDidBegin);
            if (ShouldChangeCharacters == null || ShouldChangeCharacters(this, new NSRange(0, Text.Length), value))
                Text = value;
            SendActionForControlEvents(UIControlEvent.EditingChanged);
        }

        internal void pressReturn()
        {
            if (ShouldReturn != null) ShouldReturn(this);
            SendActionForControlEvents(UIControlEvent.EditingDidEndOnExit | UIControlEvent.EditingDidEnd);
        }

        internal override void describe(UIApplication.Screen screen)
        {
            string shown = SecureTextEntry ? new string('*', Text.Length) : Text;
            screen.element("text field", (Placeholder ?? "") + ": \"" + shown + "\"", () => typeText(Text), this);
            // a field being edited shows its input view (a picker instead of the keyboard) and the bar above it
            if (IsFirstResponder) { screen.walk(InputView); screen.walk(InputAccessoryView); }
        }
    }

    public delegate bool ShouldChangeCharacters(UITextField textField, NSRange range, string replacementString);

    public partial class UITextView : UIView
    {
        private string text = "";
        public UITextView() { }
        public virtual string Text { get { return text; } set { text = value ?? ""; UIApplication.Host.changed(); } }
        public UIFont Font { get; set; }
        public UIColor TextColor { get; set; }
        public UIKeyboardType KeyboardType { get; set; }
        public event EventHandler Changed;
        public event EventHandler Started;
        public event EventHandler Ended;

        internal void typeText(string value)
        {
            BecomeFirstResponder();
            Started?.Invoke(this, EventArgs.Empty);
            Text = value;
            Changed?.Invoke(this, EventArgs.Empty);
        }

        internal void pressReturn() { Ended?.Invoke(this, EventArgs.Empty); }

        internal override void describe(UIApplication.Screen screen)
        {
            screen.element("text view", "\"" + Text + "\"", null, this);
        }
    }

    public partial class UISwitch : UIControl
    {
        public UISwitch() { }
        private bool on;
        public bool On { get { return on; } set { on = value; UIApplication.Host.changed(); } }
        public void SetState(bool newState, bool animated) { On = newState; }

        internal override void describe(UIApplication.Screen screen)
        {
            screen.element("switch", On ? "on" : "off", () => { On = !On; SendActionForControlEvents(UIControlEvent.ValueChanged); }, null);
        }
    }

    public partial class UISegmentedControl : UIControl
    {
        private readonly List<string> segments = new List<string>();
        private nint selected = -1;
        public UISegmentedControl() { }
        public nint SelectedSegment { get { return selected; } set { selected = value; UIApplication.Host.changed(); } }
        public nint NumberOfSegments { get { return segments.Count; } }
        public void InsertSegment(string title, nint pos, bool animated) { segments.Insert(Math.Min((int)pos, segments.Count), title); }
        public void SetTitle(string title, nint segment) { while (segments.Count <= segment) segments.Add(""); segments[(int)segment] = title; }

        internal override void describe(UIApplication.Screen screen)
        {
            for (int i = 0; i < segments.Count; i++)
            {
                int index = i;
                screen.element("segment", segments[i] + (i == selected ? " (selected)" : ""), () => { SelectedSegment = index; SendActionForControlEvents(UIControlEvent.ValueChanged); }, null);
            }
        }
    }

    public partial class UIImageView : UIView
    {
        public UIImageView() { }
        public UIImageView(CGRect frame) : base(frame) { }
        public UIImageView(UIImage image) { Image = image; }
        private UIImage image;
        public UIImage Image { get { return image; } set { image = value; UIApplication.Host.changed(); } }

        /// <summary>An image a tap gesture recognizer watches shows as "image: FILE"; the host's tap runs the recognizers.</summary>
        internal override void describe(UIApplication.Screen screen)
        {
            UITapGestureRecognizer[] taps = GestureRecognizers.OfType<UITapGestureRecognizer>().ToArray();
            if (Image != null && taps.Length > 0)
                screen.element("image", System.IO.Path.GetFileName(Image.fileName ?? ""), () => { foreach (UITapGestureRecognizer t in taps) t.action?.Invoke(); }, this);
        }
    }

    public partial class UIScrollView : UIView
    {
        public UIScrollView() { }
        public CGSize ContentSize { get; set; }
        public CGPoint ContentOffset { get; set; }
        public UIEdgeInsets ContentInset { get; set; }
        public bool ScrollEnabled { get; set; } = true;
        /// <summary>
        /// Bounces and both indicators default to false here, though UIKit's scroll views default
        /// them to true.
        /// </summary>
        public bool Bounces { get; set; }
        public bool PagingEnabled { get; set; }
        public bool ShowsHorizontalScrollIndicator { get; set; }
        public bool ShowsVerticalScrollIndicator { get; set; }
        /// <summary>
        /// The animated flag is ignored and the offset is set at once.
        /// </summary>
        public void SetContentOffset(CGPoint offset, bool animated) { ContentOffset = offset; }
    }

    public struct UIEdgeInsets
    {
        public nfloat Top, Left, Bottom, Right;
        public static readonly UIEdgeInsets Zero;
        public UIEdgeInsets(nfloat top, nfloat left, nfloat bottom, nfloat right) { Top = top; Left = left; Bottom = bottom; Right = right; }
    }

    public partial class UIBarItem : NSObject
    {
        private string title;
        public string Title { get { return title; } set { title = value; UIApplication.Host.changed(); } }
        public UIImage Image { get; set; }
        public bool Enabled { get; set; } = true;
        public nint Tag { get; set; }
    }

    public partial class UIBarButtonItem : UIBarItem
    {
        public event EventHandler Clicked;
        public UIBarButtonItemStyle Style { get; set; }
        public UIView CustomView { get; set; }
        public UIColor TintColor { get; set; }

        public UIBarButtonItem() { }
        public UIBarButtonItem(string title, UIBarButtonItemStyle style, EventHandler handler) { Title = title; Style = style; if (handler != null) Clicked += handler; }
        public UIBarButtonItem(UIImage image, UIBarButtonItemStyle style, EventHandler handler) { Image = image; if (handler != null) Clicked += handler; }
        /// <summary>
        /// The title is the enum member's name in this stub, whereas UIKit shows the system item's
        /// own glyph or text.
        /// </summary>
        public UIBarButtonItem(UIBarButtonSystemItem systemItem, EventHandler handler) { Title = systemItem.ToString(); if (handler != null) Clicked += handler; }
        public UIBarButtonItem(UIBarButtonSystemItem systemItem) { Title = systemItem.ToString(); }
        public UIBarButtonItem(UIView customView) { CustomView = customView; }

        /// <summary>The host's tap: a custom view's button gets the touch, as on a phone; else the item is clicked.</summary>
        internal void press()
        {
            if (!Enabled) return;
            if (CustomView is UIControl) { if (((UIControl)CustomView).Enabled) ((UIControl)CustomView).SendActionForControlEvents(UIControlEvent.TouchDown | UIControlEvent.TouchUpInside); }
            else Clicked?.Invoke(this, EventArgs.Empty);
        }
    }

    public partial class UINavigationItem : NSObject
    {
        private string title;
        public UINavigationItem() { }
        public UINavigationItem(string title) { this.title = title; }
        public string Title { get { return title; } set { title = value; UIApplication.Host.changed(); } }
        public UIBarButtonItem LeftBarButtonItem { get; set; }
        public UIBarButtonItem RightBarButtonItem { get; set; }
        public UIBarButtonItem[] LeftBarButtonItems { get; set; }
        public UIBarButtonItem[] RightBarButtonItems { get; set; }
        public UIView TitleView { get; set; }
        public bool HidesBackButton { get; set; }
        public string Prompt { get { return prompt; } set { prompt = value; UIApplication.Host.changed(); } }
        private string prompt;

        internal IEnumerable<UIBarButtonItem> buttons()
        {
            if (LeftBarButtonItems != null) foreach (var b in LeftBarButtonItems) yield return b;
            else if (LeftBarButtonItem != null) yield return LeftBarButtonItem;
            if (RightBarButtonItems != null) foreach (var b in RightBarButtonItems) yield return b;
            else if (RightBarButtonItem != null) yield return RightBarButtonItem;
        }
    }
}
