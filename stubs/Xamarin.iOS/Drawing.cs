// Stand-in for Xamarin.iOS drawing, touches, NSThread.IsMain, NSTimer, the document controller's and picker view's delegates: CoreGraphics bitmap contexts that count the line
// segments stroked on them (nothing is rendered), the current drawing context of a view, and the
// touches the host's `touch` command delivers to a view. A view that draws itself is a numbered
// element of the screen, shown with the lines its last drawing holds.
using System;
using System.Linq;
using CoreGraphics;
using Foundation;
using nfloat = System.Runtime.InteropServices.NFloat;

namespace CoreGraphics
{
    public enum CGImageAlphaInfo { PremultipliedFirst = 2 }

    public partial class CGColor : NSObject { }

    public partial class CGColorSpace : NSObject
    {
        public static CGColorSpace CreateDeviceRGB() { return new CGColorSpace(); }
    }

    public partial class CGImage : NSObject
    {
        public int lines;
    }

    public partial class CGContext : NSObject
    {
        /// <summary>The line segments drawn so far.</summary>
        public int lines;
        public void AddRect(CGRect rect) { }
        public void Clip() { }
        public void DrawImage(CGRect rect, CGImage image) { lines += image.lines; }
        public void SetFillColor(CGColor color) { }
        public void SetStrokeColor(CGColor color) { }
        public void SetLineWidth(nfloat width) { }
        /// <summary>Filling wipes out what was drawn.</summary>
        public void FillRect(CGRect rect) { lines = 0; }
        /// <summary>The points are taken two by two, a segment each.</summary>
        public void StrokeLineSegments(CGPoint[] points) { lines += points.Length / 2; }
    }

    public partial class CGBitmapContext : CGContext
    {
        public nint Width { get; private set; }
        public nint Height { get; private set; }

        public CGBitmapContext(IntPtr data, nint width, nint height, nint bitsPerComponent, nint bytesPerRow, CGColorSpace colorSpace, CGImageAlphaInfo bitmapInfo)
        {
            Width = width;
            Height = height;
        }

        public CGImage ToImage() { return new CGImage { lines = lines }; }
        public CGRect GetClipBoundingBox() { return new CGRect(0, 0, (double)Width, (double)Height); }
    }
}

namespace Foundation
{
    public partial class NSThread : NSObject
    {
        public static bool IsMain { get { return UIKit.UIApplication.Host.IsMainThread; } }
    }

    /// <summary>A timer that fires once on the main thread after the interval.</summary>
    public partial class NSTimer : NSObject
    {
        private System.Threading.Timer timer;

        public static NSTimer CreateScheduledTimer(TimeSpan interval, Action<NSTimer> action)
        {
            NSTimer t = new NSTimer();
            t.timer = new System.Threading.Timer(state => UIKit.UIApplication.Host.post(() => action(t)), null, interval, System.Threading.Timeout.InfiniteTimeSpan);
            return t;
        }
    }
}

namespace UIKit
{
    public partial class UIColor
    {
        public CGColor CGColor { get { return new CGColor(); } }
        public static UIColor DarkTextColor { get { return new UIColor("darkText"); } }
    }

    public partial class UIDocumentInteractionControllerDelegate : NSObject { }
    public partial class UIPickerViewDelegate : NSObject { }
    public abstract partial class UIPickerViewDataSource : NSObject
    {
        public abstract nint GetComponentCount(UIPickerView pickerView);
        public abstract nint GetRowsInComponent(UIPickerView pickerView, nint component);
    }

    public static class UIGraphics
    {
        internal static CGContext current;
        public static CGContext GetCurrentContext() { return current; }
    }

    public partial class UITouch
    {
        private CGPoint location, previousLocation;
        public CGPoint PreviousLocationInView(UIView view) { return previousLocation; }

        /// <summary>One stroke on the view: a touch begins at the first point, moves through the others and ends.</summary>
        internal static void stroke(UIView view, double[] xy)
        {
            UITouch touch = new UITouch { location = new CGPoint(xy[0], xy[1]) };
            touch.previousLocation = touch.location;
            view.TouchesBegan(new NSSet(touch), new UIEvent());
            for (int i = 2; i + 1 < xy.Length; i += 2)
            {
                touch.previousLocation = touch.location;
                touch.location = new CGPoint(xy[i], xy[i + 1]);
                view.TouchesMoved(new NSSet(touch), new UIEvent());
            }
            view.TouchesEnded(new NSSet(touch), new UIEvent());
            UIApplication.Host.changed();
        }
    }

    public partial class UIView
    {
        public virtual void Draw(CGRect rect) { }
        public virtual void MovedToSuperview() { }
        public virtual void TouchesBegan(NSSet touches, UIEvent evt) { }
        public virtual void TouchesMoved(NSSet touches, UIEvent evt) { }
        public virtual void TouchesEnded(NSSet touches, UIEvent evt) { }
        public virtual void TouchesCancelled(NSSet touches, UIEvent evt) { }

        /// <summary>A view that draws itself draws into a context, and shows as "drawing: N lines".</summary>
        internal void describeDrawing(UIApplication.Screen screen)
        {
            if (GetType().GetMethod("Draw", new[] { typeof(CGRect) }).DeclaringType == typeof(UIView)) return;
            CGContext context = new CGContext();
            UIGraphics.current = context;
            Draw(Bounds);
            UIGraphics.current = null;
            screen.element("drawing", context.lines + " lines", null, this);
        }
    }
}
