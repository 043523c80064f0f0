using System;
using UIKit;
using Foundation;
using com.almevan.mobile.ios;
using com.almevan.mobile.ios.ui;

namespace AlmevanCommonLibraryiOS.iOS
{
    /// <summary>
    /// A text the driver may enter, shown by its tag on a screen.
    /// </summary>
    [Register("EcLabel")]
    public class EcLabel : UITextField
    {
        public void setVisible(bool bVisible)
        {
            Hidden = !bVisible;
        }
    }

    /// <summary>
    /// The app's dialogs that ask the driver a choice.
    /// </summary>
    public class EcDialog
    {
        private static readonly string[] serviceNames = { "None", "This service type", "Delivery", "Pickup", "Returns" };

        /// <summary>
        /// Asks which service the piece is for; the one chosen is kept as the service type, and the
        /// reference goes to the screen again.
        /// </summary>
        public void chooseServiceTypeForPiece(NavBarBarcodeState state, string sReference, int[] services)
        {
            UIAlertController alert = UIAlertController.Create("Service type", sReference, UIAlertControllerStyle.Alert);
            foreach (int service in services)
            {
                int chosen = service;
                alert.AddAction(UIAlertAction.Create(serviceNames[service], UIAlertActionStyle.Default, a =>
                {
                    Preference.setPreference(com.almevan.mobile.Constants.SERVICE_TYPE_PREFERENCE, chosen);
                    state.onReadBarcode(sReference);
                }));
            }
            state.PresentViewController(alert, true, null);
        }
    }
}

namespace com.almevan.mobile.ebo.exception
{
    public static class HastyRetryCommunicationLayerException
    {
        /// <summary>
        /// What the driver is told when the network failed during a request.
        /// </summary>
        public static string handleNetworkProgressError(com.almevan.compatibility.java.CompatibleException exception)
        {
            return com.almevan.mobile.data.HttpHandler.MSG_CONNECT_FAILED;
        }
    }
}

namespace com.almevan.mobile.ios.objc
{
    /// <summary>
    /// The services activity of the add piece screen: this app has no throughput mode.
    /// </summary>
    public static class AlmevanServicesActivity
    {
        public static bool getThroughputMode()
        {
            return false;
        }

        /// <summary>
        /// Throughput mode's step before a failure is shown; there is none here.
        /// </summary>
        public static void ccclG20()
        {
        }
    }
}

namespace java.util { }
