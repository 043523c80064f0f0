/*
 * A drawing surface that records a signature as line segments and renders them into an offscreen
 * bitmap. Draw copies that bitmap to the screen. Touch moves append segments to sigData.paths and
 * stroke them into the bitmap. When a layout pass makes a new bitmap, LayoutSubviews replays the
 * recorded segments into it. The segments serialize as space-separated "x1,y1,x2,y2" groups of
 * integers, which loadSignature parses back and which can be written to and read from a text file.
 * sigData stays null until init runs, usually through CreateNewSignaturePad.
 */
using System.Linq;

using Foundation;
using UIKit;
using CoreAnimation;
using CoreGraphics;

using com.almevan.mobile.ui;
using com.almevan.mobile.data;
using com.almevan.mobile.dotNet;
using com.almevan.compatibility.java;
using System.Runtime.CompilerServices;
using System;
using Math = System.Math;

namespace com.almevan.mobile.ios.ui
{
    /// <summary>
    /// Register exposes the class to the Objective-C runtime under this name, so a storyboard or
    /// XIB can create it through the IntPtr constructor.
    /// </summary>
    [Register("SignaturePad")]
    public class SignaturePad : UIView, ISignaturePad
    {
        /// <summary>
        /// An offscreen RGB bitmap with 8 bits per component and premultiplied alpha stored first.
        /// It stays null until the frame has a nonzero size.
        /// </summary>
        CGBitmapContext bitmap;
        /// <summary>
        /// Set by the first bitmap creation and never cleared. Until then, initGraphics always
        /// builds a bitmap.
        /// </summary>
        bool bReady;
        bool bReadOnly;
        /// <summary>
        /// Null before init. LayoutSubviews also sets it to null for a moment so that its clear
        /// call does not touch the old record.
        /// </summary>
        SignatureData sigData;
        UIScrollView scrollView;

        public SignaturePad() : base()
        {
        }

        public SignaturePad(IntPtr ptr) : base(ptr)
        {
        }

        public void init()
        {
            EcTraceLog.trace("SignaturePad.init()");

            this.initGraphics(true);
            this.sigData = new SignatureData();
        }

        public void setReadOnly(bool bReadOnly)
        {
            this.bReadOnly = bReadOnly;
        }

        /// <summary>
        /// Copies the whole bitmap into its clip bounding box. The clip set afterwards affects only
        /// drawing that follows in this context.
        /// </summary>
        public override void Draw(CGRect rect)
        {
            base.Draw(rect);

            CGContext graphics = UIGraphics.GetCurrentContext();
            if (graphics != null && bitmap != null)
            {
                using (CGImage cgImage = bitmap.ToImage()) graphics.DrawImage(bitmap.GetClipBoundingBox(), cgImage);
                graphics.AddRect(rect);
                graphics.Clip();
            }
            else
                EcTraceLog.trace("graphics or bitmap are null in SignaturePad.Draw");
        }

        /// <summary>
        /// A frame that grows past the bitmap gets a new bitmap. For example, growing from 300 by
        /// 100 to 400 by 150 creates one, and the recorded paths are replayed into it. A frame that
        /// shrinks keeps the existing bitmap.
        /// </summary>
        public override void LayoutSubviews()
        {
            EcTraceLog.trace("SignaturePad.LayoutSubviews() frame: " + this.Frame);
            EcTraceLog.trace("SignaturePad.LayoutSubviews() superview: " + this.Superview);

            base.LayoutSubviews();

            CGBitmapContext previousBitmap = this.bitmap;
            this.initGraphics(false);

            if (this.bitmap != previousBitmap)
            {
                EcTraceLog.trace("SignaturePad.LayoutSubviews() recreated graphics bitmap");
                var sig = this.sigData;

                if (sig != null)
                {
                    // With sigData null, clear only wipes the bitmap. The new record then fills as
                    // each segment is redrawn.
                    this.sigData = null;
                    this.clear();
                    this.sigData = new SignatureData();

                    foreach (LinePath e in sig.paths)
                    {
                        // Each replayed segment is appended again by drawLine. A replayed clear
                        // marker empties the new record and leaves a single marker in it.
                        if (e is LinePathPoint)
                            this.drawLine(e.x1, e.y1, e.x2, e.y2);
                        else if (e is LinePathClear)
                            this.clear();
                    }
                }
            }
            else
                EcTraceLog.trace("SignaturePad.LayoutSubviews() reusing graphics bitmap");
        }

        /// <summary>
        /// A tap records a one-point segment from (x,y) to (x+1,y+1). It is recorded only, not
        /// stroked into the bitmap here, yet it counts for hasData and the encoded data.
        /// </summary>
        public override void TouchesBegan(NSSet touches, UIEvent e)
        {
            if (!bReadOnly && (sigData != null))
            {
                UITouch touch = touches.AnyObject as UITouch;
                CGPoint loc = touch.LocationInView(this);
                sigData.paths.addElement(new LinePathPoint(loc.X, loc.Y, loc.X + 1.0f, loc.Y + 1.0f));

                SetNeedsDisplay();
            }
        }

        /// <summary>
        /// Forwards to TouchesEnded, which does nothing.
        /// </summary>
        public override void TouchesCancelled(NSSet touches, UIEvent e)
        {
            TouchesEnded(touches, e);
        }

        public override void TouchesEnded(NSSet touches, UIEvent e)
        {
        }

        /// <summary>
        /// Each move draws and records a segment from the current touch point back to the previous
        /// one.
        /// </summary>
        public override void TouchesMoved(NSSet touches, UIEvent e)
        {
            if (!bReadOnly)
            {
                UITouch touch = touches.AnyObject as UITouch;
           
                CGPoint loc = touch.LocationInView(this);
                CGPoint prevloc = touch.PreviousLocationInView(this);

                this.drawLine((float)loc.X, (float)loc.Y, (float)prevloc.X, (float)prevloc.Y);
            }
        }

        /// <summary>
        /// Makes a fresh white bitmap and replaces the record with a single LinePathClear, so
        /// hasData is false until something new is drawn.
        /// </summary>
        public void clear()
        {
            EcTraceLog.trace("SignaturePad.clear()");

            initGraphics(true);
            if (sigData != null)
            {
                sigData.paths.removeAllElements();
                sigData.paths.addElement(new LinePathClear());
            }
            SetNeedsDisplay();
        }

        /// <summary>
        /// Does nothing while the frame has zero width or height. A new bitmap is built when none
        /// exists yet, when the frame is larger than the bitmap in either direction (a missing
        /// bitmap counts as -1), or when bForceInit is true.
        /// </summary>
        private void initGraphics(bool bForceInit)
        {
            CGRect frame = Frame;
            int widthFrame = (int)frame.Width;
            int heightFrame = (int)frame.Height;

            if (widthFrame > 0 && heightFrame > 0)
            {
                int widthBitmap = bitmap != null ? (int)bitmap.Width : -1;
                int heightBitmap = bitmap != null ? (int)bitmap.Height : -1;

                if (!bReady || (widthFrame > widthBitmap || heightFrame > heightBitmap) || bForceInit)
                {
                    // IntPtr.Zero lets Core Graphics allocate the pixel buffer. The bytes per row
                    // are 4 times the width because each pixel is 4 bytes.
                    bitmap = new CGBitmapContext(IntPtr.Zero, widthFrame, heightFrame, 8, 4 * widthFrame,
                        CGColorSpace.CreateDeviceRGB(), CGImageAlphaInfo.PremultipliedFirst);
                    bitmap.SetFillColor(UIColor.White.CGColor);
                    bitmap.FillRect(new CGRect(0, 0, widthFrame, heightFrame));
                    bitmap.SetStrokeColor(UIColor.Black.CGColor);
                    // Every new bitmap starts with a black 2-point stroke, so an earlier
                    // SetLineWidth call does not carry over.
                    bitmap.SetLineWidth(2);
                    bReady = true;

                    EcTraceLog.trace("SignaturePad.initGraphics() created graphics: " + widthFrame + " - " + heightFrame);
                }
                else
                    EcTraceLog.trace("SignaturePad.initGraphics() reusing graphics: " + widthFrame + " - " + heightFrame);
            }
            else
                EcTraceLog.trace("SignaturePad.initGraphics() width of frame zero, not drawn yet? bForceInit = " + bForceInit);
        }

        public void drawLine(float x1, float y1, float x2, float y2)
        {
            EcTraceLog.trace("SignaturePad.drawLine(" + x1 + "," + y1 + ", " + x2 + "," + y2 + ")");

            // Records the segment before drawing it, so sigData must exist.
            sigData.paths.addElement(new LinePathPoint(x1, y1, x2, y2));

            CGPoint[] points = new CGPoint[3];
            points[0] = new CGPoint((nfloat)x1, (nfloat)y1);
            // Clamps the second point into the frame. For example, x2 = -5 becomes 0, and x2 = 500
            // becomes 300 on a 300-point-wide pad.
            points[1] = new CGPoint((nfloat)Math.Max(0, Math.Min(x2, this.Frame.Width)), (nfloat)Math.Max(0, Math.Min(y2, this.Frame.Height)));
            points[2] = new CGPoint(Frame.Width, Frame.Height);
            bitmap.SetFillColor(UIColor.White.CGColor);
            bitmap.StrokeLineSegments(points);
            
            SetNeedsDisplay();
        }

        private void drawSignature()
        {
            EcTraceLog.trace("SignaturePad.drawSignature()");

            //clear the signature first (we dont copy this component)
            sigData.paths.removeAllElements();

            //copy all the drawing onto the target sigData.paths
            foreach (LinePath e in sigData.paths)
            {
                if (e is LinePathPoint)
                    drawLine(e.x1, e.y1, e.x2, e.y2);
                else if (e is LinePathClear)
                    clear();
            }
        }

        /// <summary>
        /// Clears the pad first. Each space-separated group must hold four comma-separated numbers,
        /// parsed with the current culture. For example, "10,20,11,21 30,40,31,41" draws two
        /// segments, and an empty string just clears the pad.
        /// </summary>
        public void loadSignature(string encodedSignatureData)
        {
            EcTraceLog.trace("SignaturePad.loadSignature(" + encodedSignatureData + ")");
            clear();
            foreach (string segment in encodedSignatureData.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                float[] xy = segment.Split(',').Select(float.Parse).ToArray();
                drawLine(xy[0], xy[1], xy[2], xy[3]);
            }
        }

        /// <summary>
        /// The title above the pad, the view that holds it and the text below it.
        /// </summary>
        public UILabel titleLabel;
        public UIView sigPadView;
        public UITextView footerTextView;

        /// <summary>
        /// Stores the label, holder view and footer, then sizes the pad to the holder's bounds so
        /// the pad fills the holder.
        /// </summary>
        public void CreateNewSignaturePad(UILabel lblHeader, UIView padView, UITextView tvFooter)
        {
            titleLabel = lblHeader;
            sigPadView = padView;
            footerTextView = tvFooter;
            CreateNewSignaturePad(padView.Bounds);
        }

        /// <summary>
        /// The pad takes the frame given in sigPadView, empty.
        /// </summary>
        /// <summary>
        /// The pad made last.
        /// </summary>
        public static SignaturePad current;

        /// <summary>
        /// sigPadView must already be set. The frame is set before init so that initGraphics has a
        /// size to build the bitmap from.
        /// </summary>
        public void CreateNewSignaturePad(CGRect frame)
        {
            current = this;
            Frame = frame;
            sigPadView.AddSubview(this);
            init();
        }

        public bool hasData()
        {
            // Only LinePathPoint entries count, so a record holding only the clear marker reports
            // false.
            return sigData != null && sigData.paths.OfType<LinePathPoint>().Any();
        }

        public int getWidth()
        {
            return (int)Frame.Width;
        }

        public int getHeight()
        {
            return (int)Frame.Height;
        }

        /// <summary>
        /// The segments drawn, "x1,y1,x2,y2" each, separated by spaces; empty when nothing is drawn.
        /// </summary>
        public string getEncodedSignatureData()
        {
            // The int casts truncate toward zero, so 12.7 is written as 12.
            return sigData == null ? "" : string.Join(" ", sigData.paths.OfType<LinePathPoint>().Select(p => (int)p.x1 + "," + (int)p.y1 + "," + (int)p.x2 + "," + (int)p.y2));
        }

        /// <summary>
        /// The signature, or null when nothing is drawn.
        /// </summary>
        public string getData()
        {
            // Returns null rather than an empty string when there is no drawing.
            return hasData() ? getEncodedSignatureData() : null;
        }

        public string GetSignatureAsString()
        {
            return getEncodedSignatureData();
        }

        public void ClearSignature()
        {
            clear();
        }

        public void SetLineWidth(nfloat width)
        {
            // Affects only the current bitmap; the next bitmap from initGraphics goes back to 2.
            if (bitmap != null)
                bitmap.SetLineWidth(width);
        }

        /// <summary>
        /// The signature kept in the file, if there is one, is drawn again; else the pad is empty.
        /// </summary>
        public void LoadImagePath(string path)
        {
            // A null path or a missing file leaves the pad cleared.
            if (path != null && System.IO.File.Exists(path))
                loadSignature(System.IO.File.ReadAllText(path));
            else
                clear();
        }

        public void saveDataToFile(string path)
        {
            // Creates the directory first, then overwrites any existing file with the encoded
            // segments.
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
            System.IO.File.WriteAllText(path, getEncodedSignatureData());
        }
        
        public override void MovedToSuperview()
        {
            // Replaces scrollView with its own superview cast to a scroll view, or with null when
            // either is missing.
            this.scrollView = ((scrollView != null) && (scrollView.Superview != null)) ?
                (UIScrollView)scrollView.Superview : null;
        }
    }
}
