// Stand-in for Xamarin.iOS PdfKit (the PDF view, its document, pages and annotations), with the
// UIKit and Foundation members the document, map and web screens call. Nothing is drawn: the
// host prints the document's file and page count, and the annotations on the page shown.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using CoreGraphics;
using Foundation;
using UIKit;
using nfloat = System.Runtime.InteropServices.NFloat;

namespace PdfKit
{
    public enum PdfAnnotationSubtype { Ink = 9 }

    public partial class PdfBorder : NSObject
    {
        public nfloat LineWidth { get; set; }
    }

    public partial class PdfAnnotation : NSObject
    {
        private readonly List<UIBezierPath> paths = new List<UIBezierPath>();
        /// <summary>
        /// All three arguments are ignored in this stub, so the annotation has no bounds or
        /// subtype, unlike PdfKit, which keeps them.
        /// </summary>
        public PdfAnnotation(CGRect bounds, PdfAnnotationSubtype annotationType, NSDictionary properties) { }
        public UIBezierPath[] Paths { get { return paths.ToArray(); } }
        public PdfBorder Border { get; set; }
        public UIColor BackgroundColor { get; set; }
        public UIColor Color { get; set; }
        public void AddBezierPath(UIBezierPath path) { paths.Add(path); }
    }

    public partial class PdfPage : NSObject
    {
        private readonly List<PdfAnnotation> annotations = new List<PdfAnnotation>();
        public PdfAnnotation[] Annotations { get { return annotations.ToArray(); } }
        public void AddAnnotation(PdfAnnotation annotation) { annotations.Add(annotation); UIApplication.Host.changed(); }
        public void RemoveAnnotation(PdfAnnotation annotation) { annotations.Remove(annotation); UIApplication.Host.changed(); }
    }

    /// <summary>A PDF file: its pages are counted from the file's page objects.</summary>
    public partial class PdfDocument : NSObject
    {
        private readonly PdfPage[] pages;
        public NSUrl DocumentUrl { get; private set; }

        public PdfDocument(NSUrl url)
        {
            DocumentUrl = url;
            string text = System.IO.File.ReadAllText(url.Path, System.Text.Encoding.Latin1);
            pages = new PdfPage[Regex.Matches(text, @"/Type\s*/Page\b").Count];
            for (int i = 0; i < pages.Length; i++) pages[i] = new PdfPage();
        }

        public nint PageCount { get { return pages.Length; } }
        public PdfPage GetPage(nint index) { return pages[(int)index]; }
    }

    public partial class PdfView : UIView
    {
        private PdfDocument document;
        public PdfView() { }
        public PdfView(CGRect frame) : base(frame) { }
        public PdfDocument Document { get { return document; } set { document = value; CurrentPage = value != null && value.PageCount > 0 ? value.GetPage(0) : null; UIApplication.Host.changed(); } }
        public PdfPage CurrentPage { get; private set; }
        public void AnnotationsChanged(PdfPage page) { UIApplication.Host.changed(); }

        internal override void describe(UIApplication.Screen screen)
        {
            if (document == null) return;
            screen.line("document", System.IO.Path.GetFileName(document.DocumentUrl.Path) + ", " + document.PageCount + " page(s)", null);
            if (CurrentPage != null && CurrentPage.Annotations.Length > 0) screen.line("annotations", CurrentPage.Annotations.Length.ToString(), null);
        }
    }
}

namespace UIKit
{
    public partial class UIBezierPath : NSObject
    {
        private readonly List<CGPoint> points = new List<CGPoint>();
        public bool Empty { get { return points.Count == 0; } }

        public CGRect Bounds
        {
            get
            {
                if (points.Count == 0) return CGRect.Empty;
                double minX = double.MaxValue, minY = double.MaxValue, maxX = double.MinValue, maxY = double.MinValue;
                foreach (CGPoint p in points) { minX = Math.Min(minX, (double)p.X); minY = Math.Min(minY, (double)p.Y); maxX = Math.Max(maxX, (double)p.X); maxY = Math.Max(maxY, (double)p.Y); }
                return new CGRect(minX, minY, maxX - minX, maxY - minY);
            }
        }

        public void MoveTo(CGPoint point) { points.Add(point); }
        public void AddLineTo(CGPoint point) { points.Add(point); }
        public void RemoveAllPoints() { points.Clear(); }
    }

    public partial class UITouch : NSObject
    {
        /// <summary>
        /// The view is ignored in this stub and every view gets the same stored location, while
        /// UIKit converts the touch point into that view's coordinates.
        /// </summary>
        public CGPoint LocationInView(UIView view) { return location; }
    }

    public partial class UIGestureRecognizer : NSObject { }

    /// <summary>The host's tap on a view that has one runs its action.</summary>
    public partial class UITapGestureRecognizer : UIGestureRecognizer
    {
        internal readonly Action action;
        public UITapGestureRecognizer() { }
        public UITapGestureRecognizer(Action action) { this.action = action; }
    }

    public partial class UIView
    {
        private readonly List<UIGestureRecognizer> gestureRecognizers = new List<UIGestureRecognizer>();
        public UIGestureRecognizer[] GestureRecognizers { get { return gestureRecognizers.ToArray(); } }
        public void RemoveGestureRecognizer(UIGestureRecognizer gestureRecognizer) { gestureRecognizers.Remove(gestureRecognizer); }
        public void AddGestureRecognizer(UIGestureRecognizer gestureRecognizer) { gestureRecognizers.Add(gestureRecognizer); }
        /// <summary>
        /// Empty in this stub; in UIKit it marks that rect of the view for redrawing.
        /// </summary>
        public virtual void SetNeedsDisplayInRect(CGRect rect) { }

        public void SendSubviewToBack(UIView view)
        {
            if (view.Superview == this) InsertSubview(view, 0);
        }
    }

    public partial class UIApplication
    {
        /// <summary>
        /// The height is a fixed 20 points in this stub, unlike UIKit, where the status bar frame
        /// depends on the device and orientation.
        /// </summary>
        public CGRect StatusBarFrame { get { return new CGRect(0, 0, UIScreen.MainScreen.Bounds.Width, 20); } }
    }
}

namespace Foundation
{
    public enum NSUrlError : long { Cancelled = -999, FileDoesNotExist = -1100 }

    public partial class NSBundle
    {
        /// <summary>The app bundle is the program's folder.</summary>
        public NSUrl BundleUrl { get { return NSUrl.FromFilename(AppContext.BaseDirectory); } }
    }

    public partial class NSProcessInfo : NSObject
    {
        public static NSProcessInfo ProcessInfo { get; } = new NSProcessInfo();
        public double SystemUptime { get { return Environment.TickCount64 / 1000.0; } }
    }
}
