// Stand-in for Xamarin.iOS UIApplication, with the text-mode host that stands in for the phone:
// it runs what was queued for the main thread, prints the screen when it changed, and reads one
// command line from standard input (see README.md for the commands).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Foundation;

namespace UIKit
{
    public partial class UIApplication : UIResponder
    {
        public static UIApplication SharedApplication { get; } = new UIApplication();
        /// <summary>
        /// Not part of UIKit: the text-mode loop that drives the app here, reached through
        /// NSObject's main-thread calls and the image picker.
        /// </summary>
        public static readonly MainLoop Host = new MainLoop();

        internal readonly List<UIWindow> windows = new List<UIWindow>();
        public UIWindow KeyWindow { get; internal set; }
        public UIWindow[] Windows { get { return windows.ToArray(); } }
        public UIApplicationDelegate Delegate { get; set; }
        private nint badge;
        /// <summary>The app icon's badge: the host shows it under the screen while it is not 0.</summary>
        public nint ApplicationIconBadgeNumber { get { return badge; } set { badge = value; Host.changed(); } }
        public UIApplicationState ApplicationState { get; internal set; } = UIApplicationState.Active;
        public bool IdleTimerDisabled { get; set; }

        /// <summary>
        /// Unlike UIKit's Main, principalClassName is ignored, and the call stays in the host loop
        /// until standard input ends or `quit` comes, then the process exits instead of returning.
        /// </summary>
        public static void Main(string[] args, string principalClassName, string delegateClassName)
        {
            Host.run(args, delegateClassName);
        }

        /// <summary>Finds a class by its [Register] name, else by its type name.</summary>
        internal static Type findRegistered(string name)
        {
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                foreach (Type t in types)
                {
                    RegisterAttribute reg = t.GetCustomAttribute<RegisterAttribute>(false);
                    if (reg != null && reg.Name == name) return t;
                }
            }
            return null;
        }

        internal static string registeredName(Type t)
        {
            RegisterAttribute reg = t.GetCustomAttribute<RegisterAttribute>(false);
            return reg != null && reg.Name != null ? reg.Name : t.Name;
        }

        /// <summary>The elements of one printed screen, numbered in the order they are shown.</summary>
        public class Screen
        {
            internal readonly StringBuilder text = new StringBuilder();
            internal readonly List<Action> taps = new List<Action>();
            internal readonly List<object> targets = new List<object>();
            internal readonly List<string> texts = new List<string>();

            internal void line(string kind, string value, object target)
            {
                text.Append("    ").Append(kind).Append(": ").Append(value).Append('\n');
                texts.Add(value);
            }

            internal void element(string kind, string value, Action tap, object target)
            {
                taps.Add(tap);
                targets.Add(target);
                text.Append('[').Append(taps.Count).Append("] ").Append(kind).Append(": ").Append(value).Append('\n');
                texts.Add(value);
            }

            internal void walk(UIView view)
            {
                if (view == null || view.Hidden) return;
                view.describe(this);
                foreach (UIView sub in view.Subviews) walk(sub);
            }
        }

        public class MainLoop
        {
            private readonly BlockingCollection<Action> actions = new BlockingCollection<Action>();
            private readonly BlockingCollection<string> lines = new BlockingCollection<string>();
            private readonly AutoResetEvent signal = new AutoResetEvent(false);
            private Thread mainThread;
            private volatile bool dirty = true;
            private DateTime lastWork = DateTime.Now;
            private Screen screen = new Screen();
            private string lastShown;

            /// <summary>How long the host waits for queued work to settle before it reads the next command.</summary>
            public int quietMilliseconds = 300;
            /// <summary>The next camera capture or scan returns this image file (the `camera` command).</summary>
            public string cameraFile;
            /// <summary>Raised by the `scan`, `gps`, `push`, `touch` and `camera` commands for the parts that serve them.</summary>
            public event Action<string, string[]> command;

            public bool IsMainThread { get { return Thread.CurrentThread == mainThread; } }

            public void changed() { dirty = true; }

            public void post(Action action)
            {
                actions.Add(action);
                signal.Set();
            }

            public void run(Action action)
            {
                // Before the loop has started (mainThread still null), or on the loop's own
                // thread, the action runs inline; otherwise the caller blocks until the loop has
                // run it.
                if (mainThread == null || IsMainThread) { action(); return; }
                ManualResetEventSlim done = new ManualResetEventSlim();
                post(() => { try { action(); } finally { done.Set(); } });
                done.Wait();
            }

            internal void run(string[] args, string delegateClassName)
            {
                mainThread = Thread.CurrentThread;
                Type t = findRegistered(delegateClassName);
                UIApplicationDelegate appDelegate = (UIApplicationDelegate)Activator.CreateInstance(t);
                SharedApplication.Delegate = appDelegate;
                appDelegate.FinishedLaunching(SharedApplication, new NSDictionary());
                appDelegate.OnActivated(SharedApplication);

                Thread reader = new Thread(() =>
                {
                    string l;
                    while ((l = Console.In.ReadLine()) != null) { lines.Add(l); signal.Set(); }
                    lines.CompleteAdding();
                    signal.Set();
                });
                reader.IsBackground = true;
                reader.Start();

                while (true)
                {
                    Action a;
                    while (actions.TryTake(out a))
                    {
                        lastWork = DateTime.Now;
                        try { a(); }
                        catch (Exception e) { Console.Error.WriteLine("unhandled exception: " + e); }
                    }
                    if (dirty) { dirty = false; print(); }
                    // Commands wait until queued work has been quiet for quietMilliseconds: with
                    // 300 and the last action 120 ms ago, it waits up to 180 ms, and a new post or
                    // input line wakes it early to drain again.
                    int quiet = quietMilliseconds - (int)(DateTime.Now - lastWork).TotalMilliseconds;
                    if (quiet > 0) { signal.WaitOne(quiet); continue; }
                    string line;
                    if (lines.TryTake(out line))
                    {
                        lastWork = DateTime.Now;
                        // Clearing lastShown makes the screen print again after every command,
                        // even when its text did not change.
                        lastShown = null;
                        Console.WriteLine("> " + line);
                        try { execute(line.Trim()); }
                        catch (Exception e) { Console.Error.WriteLine("unhandled exception: " + e); }
                        continue;
                    }
                    if (lines.IsCompleted) { terminate(); return; }
                    signal.WaitOne();
                }
            }

            private void terminate()
            {
                SharedApplication.ApplicationState = UIApplicationState.Background;
                SharedApplication.Delegate.WillTerminate(SharedApplication);
                Action a;
                // Work queued during WillTerminate still runs, and the drain ends once nothing
                // arrives for quietMilliseconds.
                while (actions.TryTake(out a, quietMilliseconds))
                    a();
                Console.Out.Flush();
                Environment.Exit(0);
            }

            private void print()
            {
                screen = new Screen();
                UIWindow window = SharedApplication.KeyWindow;
                if (window == null || window.RootViewController == null) return;
                UIViewController root = window.RootViewController;
                UIViewController shown = visibleController(root.View) ?? root;
                string title = shown.Title ?? shown.NavigationItem.Title;
                screen.text.Append("=== ").Append(registeredName(shown.GetType())).Append(string.IsNullOrEmpty(title) ? "" : ": " + title).Append(" ===\n");
                screen.walk(root.View);
                for (UIViewController p = root.PresentedViewController; p != null; p = p.PresentedViewController)
                {
                    screen.text.Append("--- ").Append(p.Title ?? registeredName(p.GetType())).Append(" ---\n");
                    screen.walk(p.View);
                    if (p is UIAlertController) ((UIAlertController)p).describeActions(screen);
                }
                foreach (UIAlertView alert in UIAlertView.visible.ToArray())
                    alert.describe(screen);
                foreach (UIActionSheet sheet in UIActionSheet.visible.ToArray())
                    sheet.describe(screen);
                if (SharedApplication.ApplicationIconBadgeNumber != 0)
                    screen.line("app badge", SharedApplication.ApplicationIconBadgeNumber.ToString(), null);
                string text = screen.text.ToString();
                if (text == lastShown) return;
                lastShown = text;
                Console.Write(text);
                Console.Out.Flush();
            }

            /// <summary>The first controller below the root whose view is on screen: the current state.</summary>
            private static UIViewController visibleController(UIView view)
            {
                foreach (UIView sub in view.Subviews)
                {
                    if (sub.Hidden) continue;
                    if (sub.controller != null) return sub.controller;
                    UIViewController c = visibleController(sub);
                    if (c != null) return c;
                }
                return null;
            }

            private void execute(string line)
            {
                string[] parts = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 0) return;
                string verb = parts[0];
                int n;
                switch (verb)
                {
                    case "quit":
                        terminate();
                        return;
                    case "tap":
                        if (parts.Length > 1 && int.TryParse(parts[1], out n) && n >= 1 && n <= screen.taps.Count && screen.taps[n - 1] != null)
                            screen.taps[n - 1]();
                        else
                            Console.WriteLine("nothing to tap there");
                        break;
                    case "type":
                    case "return":
                        if (parts.Length > 1 && int.TryParse(parts[1], out n) && n >= 1 && n <= screen.targets.Count)
                        {
                            object target = screen.targets[n - 1];
                            string value = parts.Length > 2 ? parts[2] : "";
                            if (target is UITextField)
                            {
                                if (verb == "type") ((UITextField)target).typeText(value); else ((UITextField)target).pressReturn();
                            }
                            else if (target is UITextView)
                            {
                                if (verb == "type") ((UITextView)target).typeText(value); else ((UITextView)target).pressReturn();
                            }
                            else Console.WriteLine("not a text field");
                        }
                        else Console.WriteLine("not a text field");
                        break;
                    case "pick":
                        if (parts.Length > 2 && int.TryParse(parts[1], out n) && n >= 1 && n <= screen.taps.Count)
                        {
                            int row;
                            int.TryParse(parts[2], out row);
                            // a picker's rows are numbered elements of their own: N is the first of them
                            if (n - 1 + row < screen.taps.Count && screen.taps[n - 1 + row] != null) screen.taps[n - 1 + row]();
                        }
                        break;
                    case "move":
                        // move N M: row N is dragged to the place of row M of the same table, as
                        // when the rows of a table in editing mode are reordered
                        int m;
                        string[] rows = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                        // Table rows put an array of their table and index path in targets, so
                        // both numbers must name rows of the same table.
                        if (rows.Length > 2 && int.TryParse(rows[1], out n) && int.TryParse(rows[2], out m) && n >= 1 && m >= 1
                            && n <= screen.targets.Count && m <= screen.targets.Count && screen.targets[n - 1] is object[] && screen.targets[m - 1] is object[]
                            && ((object[])screen.targets[n - 1])[0] == ((object[])screen.targets[m - 1])[0])
                        {
                            UITableView table = (UITableView)((object[])screen.targets[n - 1])[0];
                            table.moveRow((NSIndexPath)((object[])screen.targets[n - 1])[1], (NSIndexPath)((object[])screen.targets[m - 1])[1]);
                        }
                        else
                            Console.WriteLine("no rows to move there");
                        break;
                    case "scan":
                        // Everything after `scan ` is kept, spaces included; it goes to listeners
                        // and is then typed into a focused text field, followed by return.
                        string code = line.Length > 5 ? line.Substring(5) : "";
                        if (command != null) command(verb, new[] { code });
                        if (UIResponder.firstResponder is UITextField)
                        {
                            UITextField tf = (UITextField)UIResponder.firstResponder;
                            tf.typeText(code);
                            tf.pressReturn();
                        }
                        break;
                    case "camera":
                        // `camera` with no file name clears it, so the next picker reports
                        // Canceled.
                        cameraFile = line.Length > 7 ? line.Substring(7) : null;
                        if (command != null) command(verb, new[] { cameraFile });
                        break;
                    case "touch":
                        string[] xy = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                        // For example, `touch 3 10 20 30 40` strokes the view of element 3 through
                        // the given numbers; a number that does not parse throws, and the loop
                        // reports it.
                        if (xy.Length > 3 && int.TryParse(xy[1], out n) && n >= 1 && n <= screen.targets.Count && screen.targets[n - 1] is UIView)
                            UITouch.stroke((UIView)screen.targets[n - 1], xy.Skip(2).Select(double.Parse).ToArray());
                        else
                            Console.WriteLine("nothing to touch there");
                        break;
                    default:
                        if (command != null) command(verb, line.Split(' ').Skip(1).ToArray());
                        else Console.WriteLine("unknown command");
                        break;
                }
                changed();
            }
        }
    }

    public partial class UIApplicationDelegate : UIResponder
    {
        public virtual bool FinishedLaunching(UIApplication application, NSDictionary launchOptions) { return true; }
        public virtual void OnActivated(UIApplication application) { }
        public virtual void DidEnterBackground(UIApplication application) { }
        public virtual void WillTerminate(UIApplication application) { }
        public virtual void ReceivedLocalNotification(UIApplication application, UILocalNotification notification) { }
        public virtual void DidReceiveRemoteNotification(UIApplication application, NSDictionary userInfo, Action<UIBackgroundFetchResult> completionHandler) { }
        public virtual void RegisteredForRemoteNotifications(UIApplication application, NSData deviceToken) { }
        public virtual void FailedToRegisterForRemoteNotifications(UIApplication application, NSError error) { }
    }

    public partial class UIView
    {
        /// <summary>The controller whose view this is, for the host's screen title.</summary>
        internal UIViewController controller;
    }

    public partial class UIAlertView : UIView
    {
        internal static readonly List<UIAlertView> visible = new List<UIAlertView>();
        private readonly List<string> buttons = new List<string>();
        public string Title { get; set; }
        public string Message { get; set; }
        public nint CancelButtonIndex { get; set; } = -1;
        public bool Visible { get { return visible.Contains(this); } }
        public event EventHandler<UIButtonEventArgs> Clicked;
        public event EventHandler<UIButtonEventArgs> Dismissed;

        public UIAlertView() { }
        public UIAlertView(string title, string message, IUIAlertViewDelegate del, string cancelButtonTitle, params string[] otherButtons)
        {
            Title = title;
            Message = message;
            if (cancelButtonTitle != null) { CancelButtonIndex = 0; buttons.Add(cancelButtonTitle); }
            if (otherButtons != null) foreach (string b in otherButtons) if (b != null) buttons.Add(b);
        }

        public nint AddButton(string title) { buttons.Add(title); return buttons.Count - 1; }
        public string ButtonTitle(nint index) { return buttons[(int)index]; }
        public void Show() { visible.Add(this); UIApplication.Host.changed(); }

        public void DismissWithClickedButtonIndex(nint index, bool animated)
        {
            visible.Remove(this);
            UIApplication.Host.changed();
            Dismissed?.Invoke(this, new UIButtonEventArgs(index));
        }

        internal override void describe(UIApplication.Screen screen)
        {
            screen.text.Append("--- ").Append(Title ?? "alert").Append(" ---\n");
            if (!string.IsNullOrEmpty(Message)) screen.line("message", Message, null);
            for (int i = 0; i < buttons.Count; i++)
            {
                int index = i;
                // An alert raises Clicked and then dismisses, which raises Dismissed; an action
                // sheet dismisses first and raises only Clicked.
                screen.element("alert button", buttons[i], () =>
                {
                    Clicked?.Invoke(this, new UIButtonEventArgs(index));
                    DismissWithClickedButtonIndex(index, true);
                }, null);
            }
        }
    }

    public interface IUIAlertViewDelegate { }

    public class UIButtonEventArgs : EventArgs
    {
        public nint ButtonIndex;
        public UIButtonEventArgs(nint buttonIndex) { ButtonIndex = buttonIndex; }
    }

    public partial class UIActionSheet : UIView
    {
        internal static readonly List<UIActionSheet> visible = new List<UIActionSheet>();
        private readonly List<string> buttons = new List<string>();
        public string Title { get; set; }
        public nint CancelButtonIndex { get; set; } = -1;
        public event EventHandler<UIButtonEventArgs> Clicked;

        public UIActionSheet() { }
        public UIActionSheet(string title) { Title = title; }

        public nint AddButton(string title) { buttons.Add(title); return buttons.Count - 1; }
        public string ButtonTitle(nint index) { return buttons[(int)index]; }
        /// <summary>
        /// The view is ignored, and the sheet is only listed on the next printed screen.
        /// </summary>
        public void ShowInView(UIView view) { visible.Add(this); UIApplication.Host.changed(); }
        public void DismissWithClickedButtonIndex(nint index, bool animated) { visible.Remove(this); UIApplication.Host.changed(); }

        internal override void describe(UIApplication.Screen screen)
        {
            screen.text.Append("--- ").Append(Title ?? "actions").Append(" ---\n");
            for (int i = 0; i < buttons.Count; i++)
            {
                int index = i;
                screen.element("action", buttons[i], () =>
                {
                    DismissWithClickedButtonIndex(index, true);
                    Clicked?.Invoke(this, new UIButtonEventArgs(index));
                }, null);
            }
        }
    }
}
