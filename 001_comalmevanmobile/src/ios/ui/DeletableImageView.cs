/*
 * An image view that carries its own delete button and remembers the URI of the image it shows.
 * Tapping the button logs the deletion. If the caller supplied a listener, the view is passed to
 * that listener. Otherwise the URI and a photo-delete code are written into the shared application
 * data, and the view rearranges the surrounding views itself. How it does that depends on whether
 * an image is set.
 */
using System;
using System.Drawing;
using Foundation;
using UIKit;
using CoreGraphics;

using com.almevan.mobile.data;
using com.almevan.mobile.ui;
using com.almevan.mobile.Views;

namespace com.almevan.mobile.ios.ui
{
    [Register("DeletableImageView")]
    public class DeletableImageView : UIImageView
    {

        protected Uri uri;
        protected UIButton btnDelete;

        /// <summary>
        /// This constructor does not call init, so uri and btnDelete stay null and the view has no
        /// delete button.
        /// </summary>
        public DeletableImageView() : base()
        {
        }

        public DeletableImageView(Uri imageURI, ButtonListener deleteListener) : base()
        {
            init(null, imageURI, deleteListener);
        }

        public DeletableImageView(UIImage image, Uri imageURI, ButtonListener deleteListener)
        : base(image)
         {
             init(image, imageURI, deleteListener);
         }

        protected void init(UIImage image, Uri imageURI, ButtonListener deleteListener)
         {
            this.uri = imageURI;
            // The button sits at (0,0) as a subview, so it covers the image's top-left corner and
            // moves with the image.
            this.btnDelete = GuiToolkit.CreateImageButton(new PointF(0f, 0f), "LaunchIcons/deletePhoto.png", GuiToolkit.VIEW_CLOSE_SIZE);
            AddSubview(btnDelete);

            btnDelete.TouchUpInside += delegate
            {
                ApplicationData appData = ApplicationData.sharedApplicationData();
                appData.appLogFile.log(GetType().Name + ": image capture deleted: " + uri.ToString());

                // With a listener, the handler only writes the log line and calls the listener;
                // the application data is left as it was.
                if (deleteListener == null)
                {
                    appData.photoURI = uri;
                    appData.photoConfirmCode = ApplicationData.PostOperation.PHOTO_DELETE;

                    if (Image != null)
                    {
                        var uivParent = Superview;
                        // The parent's first subview is cast to UIScrollView, and the cast throws
                        // if it is anything else.
                        var scrollView = (UIScrollView)uivParent.Subviews[0];
                        this.RemoveFromSuperview();
                        for (int i = 0; i < scrollView.Subviews.Length; ++i)
                        {
                            var uiv = scrollView.Subviews[i];
                            // Each scroll-view subview whose frame contains the origin moves to y
                            // 0 and takes the scroll view's height plus the app's extra spacing.
                            // For example, 400 plus 50 gives 450. The subview's delete-tagged
                            // child is then set 10 points above its top.
                            if (uiv.Frame.Contains(new CGPoint(0f, 0f)))
                            {
                                uiv.BackgroundColor = UIColor.White;
                                uiv.Frame = new CGRect
                                (
                                    uiv.Frame.X,
                                    0f,
                                    uiv.Frame.Width,
                                    scrollView.Frame.Height + Application.getCurrentApp().getScrollableFormExtraSpacing()
                                );
                                uiv.ViewWithTag(GuiToolkit.PHOTO_BTN_DELETE).Frame = new CGRect
                                (
                                uiv.ViewWithTag(GuiToolkit.PHOTO_BTN_DELETE).Frame.X,
                                -10f,
                                GuiToolkit.VIEW_CLOSE_SIZE,
                                GuiToolkit.VIEW_CLOSE_SIZE
                                );
                            }
                        }
                    }
                    else
                    {
                        // With no image, the stored photo URI is cleared. The scroll view that
                        // holds the button's parent frame is removed whole.
                        appData.photoURI = null;
                        var btnParent = btnDelete.Superview;
                        var photoFrame = btnParent.Superview;
                        ((UIScrollView)photoFrame.Superview).RemoveFromSuperview();
                    }
                }
                else
                {
                    deleteListener(this);
                }
            };
        }
    }
}
