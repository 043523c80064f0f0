// Stand-in for the UIKit, Foundation and CoreGraphics members the stop screens call: a table
// cell's XIB (UINib), the navigation controller a tab sits in, bar item offsets, stretchable
// images and localized strings (the app has no localizations: the value given is the text).
using System;
using Foundation;
using nfloat = System.Runtime.InteropServices.NFloat;

namespace UIKit
{
    /// <summary>A XIB whose top objects are views, such as a table cell and its labels.</summary>
    public partial class UINib : NSObject
    {
        private readonly string name;

        private UINib(string name) { this.name = name; }

        public static UINib FromName(string name, NSBundle bundle) { return new UINib(name); }

        public NSObject[] Instantiate(NSObject ownerOrNil, NSDictionary optionsOrNil) { return XibLoader.instantiate(name, ownerOrNil); }
    }

    public partial class UINavigationController
    {
        public UINavigationController(UIViewController rootViewController)
        {
            stack.Add(rootViewController);
            rootViewController.NavigationController = this;
            AddChildViewController(rootViewController);
            View.AddSubview(rootViewController.View);
        }
    }

    public partial class UIViewController
    {
        public UIView ViewIfLoaded { get { return view; } }
    }

    public struct UIOffset
    {
        public nfloat Horizontal, Vertical;
        public UIOffset(nfloat horizontal, nfloat vertical) { Horizontal = horizontal; Vertical = vertical; }
    }

    public partial class UIBarItem
    {
        public UIOffset TitlePositionAdjustment { get; private set; }
        public void SetTitlePositionAdjustment(UIOffset adjustment) { TitlePositionAdjustment = adjustment; }
    }

    public partial class UIImage
    {
        public UIImage StretchableImage(nint leftCapWidth, nint topCapHeight) { return this; }
    }
}

namespace Foundation
{
    public partial class NSBundle
    {
        public string GetLocalizedString(string key, string value) { return value ?? key; }
    }
}
