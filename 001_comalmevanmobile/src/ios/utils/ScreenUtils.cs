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
