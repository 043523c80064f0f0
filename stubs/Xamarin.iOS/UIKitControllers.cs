// Stand-in for Xamarin.iOS UIKit: bars, tables, pickers, alerts and view controllers the
// project calls, kept in memory and shown by the text-mode host (Host.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CoreGraphics;
using Foundation;
using nfloat = System.Runtime.InteropServices.NFloat;

namespace UIKit
{
    public partial class UINavigationBar : UIView
    {
        private readonly List<UINavigationItem> items = new List<UINavigationItem>();
        public UINavigationBar() { }
        public UINavigationBarDelegate Delegate { get; set; }
        public UIBarStyle BarStyle { get; set; }
        public UIColor TintColor { get; set; }
        public UIImage ShadowImage { get; set; }
        public bool Translucent { get; set; }
        public UINavigationItem[] Items { get { return items.ToArray(); } set { items.Clear(); if (value != null) items.AddRange(value); UIApplication.Host.changed(); } }
        public UINavigationItem TopItem { get { return items.Count > 0 ? items[items.Count - 1] : null; } }
        public UINavigationItem BackItem { get { return items.Count > 1 ? items[items.Count - 2] : null; } }
        public void PushNavigationItem(UINavigationItem item, bool animated) { items.Add(item); UIApplication.Host.changed(); }
        public UINavigationItem PopNavigationItem(bool animated)
        {
            UINavigationItem top = TopItem;
            if (top != null && (Delegate == null || Delegate.ShouldPopItem(this, top)))
            {
                items.Remove(top);
                UIApplication.Host.changed();
            }
            return top;
        }
        public void SetItems(UINavigationItem[] items, bool animated) { Items = items; }

        internal override void describe(UIApplication.Screen screen)
        {
            UINavigationItem top = TopItem;
            if (top == null) return;
            if (BackItem != null && !top.HidesBackButton && top.LeftBarButtonItem == null)
                screen.element("back", BackItem.Title ?? "Back", () => PopNavigationItem(true), null);
            if (!string.IsNullOrEmpty(top.Prompt)) screen.line("prompt", top.Prompt, null);
            if (!string.IsNullOrEmpty(top.Title)) screen.line("title", top.Title, null);
            foreach (UIBarButtonItem b in top.buttons())
                screen.element("bar button", b.Title ?? "", b.press, null);
        }
    }

    public partial class UINavigationBarDelegate : NSObject
    {
        public virtual bool ShouldPopItem(UINavigationBar navigationBar, UINavigationItem item) { return true; }
    }

    public partial class UIToolbar : UIView
    {
        public UIToolbar() { }
        public UIToolbar(CGRect frame) : base(frame) { }
        public UIBarButtonItem[] Items { get; set; }
        public UIBarStyle BarStyle { get; set; }
        public bool Translucent { get; set; }
        public void SetItems(UIBarButtonItem[] items, bool animated) { Items = items; }

        internal override void describe(UIApplication.Screen screen)
        {
            if (Items != null)
                foreach (UIBarButtonItem b in Items)
                    if (!string.IsNullOrEmpty(b.Title)) screen.element("bar button", b.Title, b.press, null);
        }
    }

    public partial class UITabBarItem : UIBarItem
    {
        public UITabBarItem() { }
        public UITabBarItem(string title, UIImage image, nint tag) { Title = title; Image = image; Tag = tag; }
        public string BadgeValue { get; set; }
    }

    public partial class UITabBar : UIView
    {
        private UITabBarItem[] items = new UITabBarItem[0];
        private UITabBarItem selectedItem;
        public UITabBar() { }
        public UITabBarDelegate Delegate { get; set; }
        /// <summary>Set by a UITabBarController that owns this bar.</summary>
        internal Action<UITabBarItem> onSelect;
        public UITabBarItem[] Items { get { return items; } set { items = value ?? new UITabBarItem[0]; UIApplication.Host.changed(); } }
        public UITabBarItem SelectedItem { get { return selectedItem; } set { selectedItem = value; UIApplication.Host.changed(); } }
        public void SetItems(UITabBarItem[] items, bool animated) { Items = items; }

        internal override void describe(UIApplication.Screen screen)
        {
            foreach (UITabBarItem item in items)
            {
                UITabBarItem it = item;
                screen.element("tab", (it.Title ?? "") + (it == selectedItem ? " (selected)" : "") + (string.IsNullOrEmpty(it.BadgeValue) ? "" : " [" + it.BadgeValue + "]"), () =>
                {
                    SelectedItem = it;
                    if (onSelect != null) onSelect(it);
                    if (Delegate != null) Delegate.ItemSelected(this, it);
                }, null);
            }
        }
    }

    public partial class UITabBarDelegate : NSObject
    {
        public virtual void ItemSelected(UITabBar tabbar, UITabBarItem item) { }
    }

    public partial class NSIndexPath : NSObject
    {
        public nint Row { get; private set; }
        public nint Section { get; private set; }
        public static NSIndexPath FromRowSection(nint row, nint section) { return new NSIndexPath { Row = row, Section = section }; }
        public static NSIndexPath Create(params int[] indexes) { return FromRowSection(indexes.Length > 1 ? indexes[1] : 0, indexes[0]); }
    }

    public partial class UITableViewCell : UIView
    {
        public UITableViewCell() { TextLabel = new UILabel(); DetailTextLabel = new UILabel(); }
        /// <summary>
        /// The style argument is ignored, so every cell gets both labels. In UIKit a cell of the
        /// Default style has no detail label, and its DetailTextLabel is null.
        /// </summary>
        public UITableViewCell(UITableViewCellStyle style, string reuseIdentifier) : this() { ReuseIdentifier = reuseIdentifier; }
        public UITableViewCell(UITableViewCellStyle style, NSString reuseIdentifier) : this() { ReuseIdentifier = reuseIdentifier?.ToString(); }
        /// <summary>
        /// The handle is ignored and a fresh, empty cell is made. In Xamarin.iOS this constructor
        /// wraps the existing native cell that the handle points to.
        /// </summary>
        public UITableViewCell(IntPtr handle) : this() { }
        public UILabel TextLabel { get; private set; }
        public UILabel DetailTextLabel { get; private set; }
        public UIImageView ImageView { get; } = new UIImageView();
        /// <summary>
        /// ContentView is the cell itself here, so subviews added to it land directly on the cell.
        /// In UIKit the content view is a separate subview of the cell.
        /// </summary>
        public UIView ContentView { get { return this; } }
        public string ReuseIdentifier { get; private set; }
        public UITableViewCellAccessory Accessory { get; set; }

        internal string rowText()
        {
            List<string> parts = new List<string>();
            if (!string.IsNullOrEmpty(TextLabel.Text)) parts.Add(TextLabel.Text);
            if (!string.IsNullOrEmpty(DetailTextLabel.Text)) parts.Add(DetailTextLabel.Text);
            UIApplication.Screen inner = new UIApplication.Screen();
            foreach (UIView v in Subviews) inner.walk(v);
            parts.AddRange(inner.texts);
            if (ImageView.Image != null && ImageView.Image.fileName != null) parts.Add("image " + System.IO.Path.GetFileNameWithoutExtension(ImageView.Image.fileName));
            if (Accessory == UITableViewCellAccessory.Checkmark) parts.Add("(checked)");
            return string.Join(" | ", parts);
        }
    }

    public abstract partial class UITableViewSource : NSObject
    {
        public virtual nint NumberOfSections(UITableView tableView) { return 1; }
        public abstract nint RowsInSection(UITableView tableview, nint section);
        public abstract UITableViewCell GetCell(UITableView tableView, NSIndexPath indexPath);
        public virtual void RowSelected(UITableView tableView, NSIndexPath indexPath) { }
        public virtual string TitleForHeader(UITableView tableView, nint section) { return null; }
    }

    public partial class UITableView : UIScrollView
    {
        private UITableViewSource source;
        private NSIndexPath selected;
        public UITableView() { }
        public UITableViewSource Source { get { return source; } set { source = value; cells.Clear(); UIApplication.Host.changed(); } }
        /// <summary>The cells on screen, kept as iOS keeps its visible cells until the data is reloaded.</summary>
        private readonly Dictionary<(nint, nint), UITableViewCell> cells = new Dictionary<(nint, nint), UITableViewCell>();
        public bool AllowsSelection { get; set; } = true;
        public UIView TableFooterView { get; set; }
        public NSIndexPath IndexPathForSelectedRow { get { return selected; } }
        public nint NumberOfSections() { return source == null ? 0 : source.NumberOfSections(this); }
        public void ReloadData() { cells.Clear(); UIApplication.Host.changed(); }
        /// <summary>
        /// Always returns null, so every row shown comes from a GetCell call on the source. UIKit
        /// hands back a queued cell with this identifier when one is free.
        /// </summary>
        public UITableViewCell DequeueReusableCell(string identifier) { return null; }
        public UITableViewCell DequeueReusableCell(NSString identifier) { return null; }
        public UITableViewCell CellAt(NSIndexPath indexPath)
        {
            UITableViewCell cell;
            if (source == null) return null;
            if (!cells.TryGetValue((indexPath.Section, indexPath.Row), out cell))
                cells[(indexPath.Section, indexPath.Row)] = cell = source.GetCell(this, indexPath);
            return cell;
        }
        public void SelectRow(NSIndexPath indexPath, bool animated, UITableViewScrollPosition scrollPosition) { selected = indexPath; }

        /// <summary>The host's `move`: the dragged cell takes its new place on screen, as iOS moves it, then the source is told.</summary>
        internal void moveRow(NSIndexPath from, NSIndexPath to)
        {
            List<UITableViewCell> shown = new List<UITableViewCell>();
            for (nint r = 0; r < source.RowsInSection(this, from.Section); r++) shown.Add(CellAt(NSIndexPath.FromRowSection(r, from.Section)));
            UITableViewCell cell = shown[(int)from.Row];
            shown.RemoveAt((int)from.Row);
            shown.Insert((int)to.Row, cell);
            for (int r = 0; r < shown.Count; r++) cells[(from.Section, r)] = shown[r];
            source.MoveRow(this, from, to);
        }

        internal override void describe(UIApplication.Screen screen)
        {
            if (source == null) return;
            nint sections = source.NumberOfSections(this);
            for (nint s = 0; s < sections; s++)
            {
                string header = source.TitleForHeader(this, s);
                if (!string.IsNullOrEmpty(header)) screen.line("section", header, null);
                nint rows = source.RowsInSection(this, s);
                for (nint r = 0; r < rows; r++)
                {
                    NSIndexPath path = NSIndexPath.FromRowSection(r, s);
                    UITableViewCell cell = CellAt(path);
                    screen.element("row", cell == null ? "" : cell.rowText(), () =>
                    {
                        if (!AllowsSelection || !UserInteractionEnabled) return;
                        selected = path;
                        source.RowSelected(this, path);
                    }, new object[] { this, path });
                }
            }
        }
    }

    public abstract partial class UIPickerViewModel : NSObject
    {
        public virtual nint GetComponentCount(UIPickerView pickerView) { return 0; }
        public virtual nint GetRowsInComponent(UIPickerView pickerView, nint component) { return 0; }
        public virtual string GetTitle(UIPickerView pickerView, nint row, nint component) { return null; }
        public virtual void Selected(UIPickerView pickerView, nint row, nint component) { }
    }

    public partial class UIPickerView : UIView
    {
        private readonly Dictionary<nint, nint> selectedRows = new Dictionary<nint, nint>();
        public UIPickerView() { }
        public UIPickerViewModel Model { get; set; }
        public bool ShowSelectionIndicator { get; set; }
        public void ReloadAllComponents() { UIApplication.Host.changed(); }
        public nint SelectedRowInComponent(nint component) { nint r; return selectedRows.TryGetValue(component, out r) ? r : 0; }
        public void Select(nint row, nint component, bool animated) { selectedRows[component] = row; UIApplication.Host.changed(); }

        internal void pick(nint row)
        {
            Select(row, 0, false);
            if (Model != null) Model.Selected(this, row, 0);
        }

        internal override void describe(UIApplication.Screen screen)
        {
            if (Model == null) return;
            nint rows = Model.GetRowsInComponent(this, 0);
            for (nint r = 0; r < rows; r++)
            {
                nint row = r;
                screen.element("picker row", Model.GetTitle(this, r, 0) + (r == SelectedRowInComponent(0) ? " (selected)" : ""), () => pick(row), null);
            }
        }
    }

    public partial class UIViewController : UIResponder
    {
        private UIView view;
        private string title;
        private readonly List<UIViewController> children = new List<UIViewController>();
        private UINavigationItem navigationItem;

        public string NibName { get; private set; }
        public NSBundle NibBundle { get; private set; }

        public UIViewController() { }
        public UIViewController(string nibName, NSBundle bundle) { NibName = nibName; NibBundle = bundle; }
        /// <summary>
        /// The handle is ignored and a new controller is made, whereas in Xamarin.iOS this
        /// constructor wraps an existing native controller.
        /// </summary>
        public UIViewController(IntPtr handle) { }

        public UIView View
        {
            get
            {
                if (view == null)
                {
                    LoadView();
                    if (view == null) View = new UIView(UIScreen.MainScreen.Bounds);
                    ViewDidLoad();
                }
                return view;
            }
            set { view = value; if (value != null) value.controller = this; UIApplication.Host.changed(); }
        }

        public virtual void LoadView()
        {
            XibLoader.load(this);
        }

        /// <summary>
        /// Setting Title here leaves an already made NavigationItem or TabBarItem with the old
        /// title. UIKit updates the title of those items too.
        /// </summary>
        public string Title { get { return title; } set { title = value; UIApplication.Host.changed(); } }
        public UINavigationItem NavigationItem { get { return navigationItem ?? (navigationItem = new UINavigationItem(title)); } }
        public UITabBarItem TabBarItem { get { return tabBarItem ?? (tabBarItem = new UITabBarItem(title, null, 0)); } set { tabBarItem = value; } }
        private UITabBarItem tabBarItem;
        public UIViewController ParentViewController { get; private set; }
        public UIViewController PresentedViewController { get; private set; }
        public UIViewController PresentingViewController { get; private set; }
        public UINavigationController NavigationController { get; internal set; }

        public virtual void ViewDidLoad() { }
        public virtual void ViewWillAppear(bool animated) { }
        public virtual void ViewDidAppear(bool animated) { }
        public virtual void ViewWillDisappear(bool animated) { }
        public virtual void ViewDidDisappear(bool animated) { }
        public virtual void DidReceiveMemoryWarning() { }
        public virtual void WillAnimateRotation(UIInterfaceOrientation toInterfaceOrientation, double duration) { }
        public virtual void DidMoveToParentViewController(UIViewController parent) { }
        public virtual void TouchesBegan(NSSet touches, UIEvent evt) { }
        public virtual void TouchesMoved(NSSet touches, UIEvent evt) { }
        public virtual void TouchesEnded(NSSet touches, UIEvent evt) { }

        public void AddChildViewController(UIViewController childController)
        {
            if (childController.ParentViewController != null) childController.ParentViewController.children.Remove(childController);
            children.Add(childController);
            childController.ParentViewController = this;
        }

        public virtual void PresentViewController(UIViewController viewControllerToPresent, bool animated, Action completionHandler)
        {
            // Presented controllers stack on the key window's root, where the host shows them.
            UIWindow window = UIApplication.SharedApplication.KeyWindow;
            // Presentation always starts from the key window's root and climbs to its topmost
            // presented controller. So presenting from a controller that is already presenting
            // succeeds here, while UIKit refuses that case with a warning.
            UIViewController top = window != null && window.RootViewController != null ? window.RootViewController : this;
            while (top.PresentedViewController != null) top = top.PresentedViewController;
            top.PresentedViewController = viewControllerToPresent;
            viewControllerToPresent.PresentingViewController = top;
            // ViewWillAppear and ViewDidAppear run at once, without loading the presented view, so
            // its ViewDidLoad can come later. In UIKit the view is loaded first, and the
            // completion runs after the transition ends.
            viewControllerToPresent.ViewWillAppear(animated);
            viewControllerToPresent.ViewDidAppear(animated);
            UIApplication.Host.changed();
            completionHandler?.Invoke();
        }

        public void PresentModalViewController(UIViewController modalViewController, bool animated)
        {
            PresentViewController(modalViewController, animated, null);
        }

        public virtual void DismissViewController(bool animated, Action completionHandler)
        {
            UIViewController presenter = PresentingViewController ?? this;
            UIViewController presented = presenter.PresentedViewController;
            if (presented != null)
            {
                presenter.PresentedViewController = null;
                presented.PresentingViewController = null;
                // The disappear callbacks and the completion run synchronously. Only the
                // controller directly presented by the presenter is detached, whereas UIKit's
                // dismissal also takes down controllers presented on top of it.
                presented.ViewWillDisappear(animated);
                presented.ViewDidDisappear(animated);
                UIApplication.Host.changed();
            }
            completionHandler?.Invoke();
        }
    }

    /// <summary>A storyboard: its view controllers are made by their [Register] names.</summary>
    public partial class UIStoryboard : NSObject
    {
        /// <summary>
        /// The name and bundle are ignored and no storyboard file is read, so a missing storyboard
        /// never fails here as it does in UIKit.
        /// </summary>
        public static UIStoryboard FromName(string name, NSBundle storyboardBundleOrNil) { return new UIStoryboard(); }
        /// <summary>
        /// The controller is made from the class registered under the identifier, with a non-public
        /// constructor allowed, not from a storyboard scene. So no outlets or scene settings are
        /// applied.
        /// </summary>
        public UIViewController InstantiateViewController(string identifier) { return (UIViewController)Activator.CreateInstance(UIApplication.findRegistered(identifier), true); }
    }

    public partial class UINavigationController : UIViewController
    {
        private readonly List<UIViewController> stack = new List<UIViewController>();
        public UINavigationController() { }
        public UIViewController TopViewController { get { return stack.Count > 0 ? stack[stack.Count - 1] : null; } }
        public UIViewController[] ViewControllers { get { return stack.ToArray(); } }
    }

    public partial class UITableViewController : UIViewController
    {
    }

    public partial class UITabBarController : UIViewController
    {
        private UIViewController[] controllers = new UIViewController[0];
        private readonly UITabBar tabBar = new UITabBar();
        private nint selectedIndex = -1;

        public UITabBarController()
        {
            tabBar.onSelect = item => SelectedIndex = Array.FindIndex(controllers, c => c.TabBarItem == item);
        }

        public UITabBarControllerDelegate Delegate { get; set; }
        public UIViewController[] ViewControllers { get { return controllers; } set { SetViewControllers(value, false); } }

        public void SetViewControllers(UIViewController[] viewControllers, bool animated)
        {
            controllers = viewControllers ?? new UIViewController[0];
            foreach (UIViewController c in controllers)
            {
                AddChildViewController(c);
                if (c.TabBarItem == null) c.TabBarItem = new UITabBarItem(c.Title, null, 0);
            }
            tabBar.Items = controllers.Select(c => c.TabBarItem).ToArray();
            SelectedIndex = controllers.Length > 0 ? 0 : -1;
        }

        public UIViewController SelectedViewController
        {
            get { return selectedIndex >= 0 && selectedIndex < controllers.Length ? controllers[(int)selectedIndex] : null; }
            set { SelectedIndex = Array.IndexOf(controllers, value); }
        }

        public nint SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                if (value < 0 || value >= controllers.Length) return;
                UIViewController old = SelectedViewController;
                if (old != null && old != controllers[(int)value]) old.View.RemoveFromSuperview();
                selectedIndex = value;
                UIViewController sel = controllers[(int)value];
                tabBar.SelectedItem = sel.TabBarItem;
                if (tabBar.Superview != View) View.AddSubview(tabBar);
                View.InsertSubview(sel.View, 0);
                if (Delegate != null) Delegate.ViewControllerSelected(this, sel);
            }
        }
    }

    public partial class UITabBarControllerDelegate : NSObject
    {
        public virtual void ViewControllerSelected(UITabBarController tabBarController, UIViewController viewController) { }
    }

    public partial class UIAlertAction : NSObject
    {
        public string Title { get; private set; }
        public UIAlertActionStyle Style { get; private set; }
        public bool Enabled { get; set; } = true;
        internal Action<UIAlertAction> handler;
        public static UIAlertAction Create(string title, UIAlertActionStyle style, Action<UIAlertAction> handler)
        {
            return new UIAlertAction { Title = title, Style = style, handler = handler };
        }
    }

    public partial class UIAlertController : UIViewController
    {
        private readonly List<UIAlertAction> actions = new List<UIAlertAction>();
        private readonly List<UITextField> textFields = new List<UITextField>();
        public string Message { get; set; }
        public UIAlertControllerStyle PreferredStyle { get; private set; }
        public UITextField[] TextFields { get { return textFields.ToArray(); } }

        public static UIAlertController Create(string title, string message, UIAlertControllerStyle preferredStyle)
        {
            UIAlertController c = new UIAlertController { Message = message, PreferredStyle = preferredStyle };
            c.Title = title;
            return c;
        }

        public void AddAction(UIAlertAction action) { actions.Add(action); UIApplication.Host.changed(); }
        /// <summary>
        /// Text fields are accepted for any preferred style. UIKit throws when one is added to an
        /// action sheet.
        /// </summary>
        public void AddTextField(Action<UITextField> configurationHandler)
        {
            UITextField tf = new UITextField();
            configurationHandler?.Invoke(tf);
            textFields.Add(tf);
        }

        public override void LoadView()
        {
            View = new UIView();
            if (!string.IsNullOrEmpty(Message)) View.AddSubview(new UILabel { Text = Message });
            foreach (UITextField tf in textFields) View.AddSubview(tf);
        }

        internal void describeActions(UIApplication.Screen screen)
        {
            foreach (UIAlertAction a in actions)
            {
                UIAlertAction action = a;
                // Each action is listed and runs even when Enabled is false, unlike UIKit, where a
                // disabled action cannot be tapped.
                screen.element("alert action", action.Title, () =>
                {
                    DismissViewController(true, null);
                    action.handler?.Invoke(action);
                }, null);
            }
        }
    }
}

namespace UIKit
{
    public partial class UIViewController
    {
        public void LoadViewIfNeeded() { UIView v = View; }
        public bool IsViewLoaded { get { return view != null; } }
    }
}
