using System;
using UIKit;

using com.almevan.compatibility.java;
using com.almevan.mobile.data;

namespace com.almevan.mobile.ios.ui
{
    /// <summary>
    /// The content of a screen's tab.
    /// </summary>
    public interface ITabContent
    {
    }
}

namespace com.almevan.mobile.ios.utils
{
    public static class Common
    {
        /// <summary>
        /// The return key of each field moves on to the next; the last one's puts the keyboard
        /// away.
        /// </summary>
        public static void makeEnterKeyReturnFocus(UITextField[] fields)
        {
            for (int i = 0; i < fields.Length; ++i)
            {
                UITextField next = i + 1 < fields.Length ? fields[i + 1] : null;
                fields[i].ShouldReturn = tf => next == null ? tf.ResignFirstResponder() : next.BecomeFirstResponder();
            }
        }

        /// <summary>
        /// The form's fields are in table views, named by their accessibility identifiers: the
        /// table takes new fields, and a field or view is found by its name, else null.
        /// </summary>
        public static UIView getTextFieldObjectFromTableView(UITableView tableView)
        {
            return tableView;
        }

        public static UIView getTextFieldObjectFromTableView(UITableView tableView, String name)
        {
            return getViewObjectFromTableView(tableView, name);
        }

        public static UIView getViewObjectFromTableView(UIView view, String name)
        {
            if (view.AccessibilityIdentifier == name)
                return view;
            foreach (UIView sub in view.Subviews)
            {
                UIView found = getViewObjectFromTableView(sub, name);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>
        /// The photos taken for the form, in order, the image they are taken for and the JPEG
        /// quality; a photo taken is kept as the form's photo data.
        /// </summary>
        public static System.Collections.Generic.Queue<PhotoData> photoQ = new System.Collections.Generic.Queue<PhotoData>();
        public static CurrentImage curImg = new CurrentImage();
        public static float iOSPhotoQuality = 0.9f;

        public static com.almevan.compatibility.java.Vector photoList
        {
            get { return new com.almevan.compatibility.java.Vector(photoQ.ToArray()); }
        }

        public static void imageToByteArray(UIImage picture, int imgId, float quality, PhotoData photoData, Foundation.NSUrl pictureURL, UITableView tableView)
        {
            photoData.photo = Convert.ToBase64String(picture.AsJPEG(quality).ToArray());
            photoData.setURI(new Uri(pictureURL.Path));
        }

        /// <summary>
        /// The signature drawn on the pad shown last.
        /// </summary>
        public static String getSignature()
        {
            return com.almevan.mobile.ios.ui.SignaturePad.current == null ? "" : com.almevan.mobile.ios.ui.SignaturePad.current.GetSignatureAsString();
        }
    }
}

namespace com.almevan.mobile.utils
{
    /// <summary>
    /// The screens' texts in the driver's language: a text hands back itself.
    /// </summary>
    public static class I18N
    {
        public static String mString(String text)
        {
            return text;
        }
    }

    /// <summary>
    /// The app as the portal's design reaches it; its top activity is the current screen.
    /// </summary>
    public class PortalApp
    {
        public static PortalApp getApp()
        {
            return new PortalApp();
        }

        public Object getTopActivity()
        {
            return ApplicationData.app.getCurrentState();
        }
    }

    public static class ScreenUtils
    {
        /// <summary>
        /// A field of the type (its label empty), named, added to the view.
        /// </summary>
        public static TWrapper create<TWrapper, TField>(UIKit.UIView container, String name) where TWrapper : UIKit.UIView
        {
            TWrapper wrapper = (TWrapper)Activator.CreateInstance(typeof(TWrapper), "");
            wrapper.AccessibilityIdentifier = name;
            container.AddSubview(wrapper);
            return wrapper;
        }

        /// <summary>
        /// A question put to the driver by the button just pressed: the main thread cannot wait
        /// for another answer here, so the press stands for yes.
        /// </summary>
        public static bool confirm(PortalApp app, Object activity, String title, String message)
        {
            return true;
        }

        /// <summary>
        /// Asks Yes or No; Yes runs the action.
        /// </summary>
        public static void confirmAction(PortalApp context, PortalApp listener, String title, String message, EventHandler action)
        {
            ApplicationData.app.showDialog(ApplicationData.DIALOG_SAVE_CHANGES, title, message,
                                           new com.almevan.mobile.ui.ButtonSpec(com.almevan.mobile.ui.ButtonSpec.YES, data => action(listener, EventArgs.Empty)),
                                           new com.almevan.mobile.ui.ButtonSpec(com.almevan.mobile.ui.ButtonSpec.NO));
        }
    }
}

namespace com.almevan.mobile.global
{
    /// <summary>
    /// The device as the portal's design reaches it.
    /// </summary>
    public static class Global
    {
        private static readonly GlobalDevice device = new GlobalDevice();

        public static GlobalDevice getDevice()
        {
            return device;
        }
    }

    /// <summary>
    /// The device's time zone and calendar, and the range of a proof of delivery's time: not
    /// after now.
    /// </summary>
    public class GlobalDevice
    {
        public TimeZoneInfo TimeZone
        {
            get { return TimeZoneInfo.Local; }
        }

        /// <summary>
        /// The calendar of the zone: the device's, whose time is now.
        /// </summary>
        public GlobalDevice getCalendarInstance(TimeZoneInfo zone)
        {
            return this;
        }

        public Date getTime()
        {
            return new Date();
        }

        public Date MinimumPODDate
        {
            get { return new Date(0); }
        }

        public Date MaximumPODDate
        {
            get { return new Date(); }
        }
    }
}
