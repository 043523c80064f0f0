/*
 * Opens the camera on entry and, once a photo arrives, records it against the current stop's job
 * stops, saves it for sending and returns to the menu. The PhotoCaptured handler is added on entry
 * and removed both when the photo arrives and on back, so a later capture does not reach this
 * screen.
 */
using System;
using Foundation;
using UIKit;

using com.almevan.compatibility.java;
using com.almevan.mobile.data;

namespace com.almevan.mobile.ios.ui
{
    /// <summary>
    /// Takes a generic photo at the selected stop (CAMERA_STATE): the camera opens on entry, and
    /// the photo taken is kept with the stop's job stops and queued for sending.
    /// </summary>
    [Register("CameraUI")]
    public class CameraUI : NavBarState
    {
        private PhotoDataHandler dataHandler;

        [Outlet]
        UINavigationBar navBar { get; set; }

        protected override void createDataHandler()
        {
            dataHandler = new PhotoDataHandler();
        }

        protected override void initUI()
        {
            initUI(navBar);
        }

        public override void enterState(object stateInput)
        {
            base.enterState(stateInput);
            IOSDevice device = (IOSDevice)app.getDevice();
            // Subscribed before the capture starts, so a photo reported at once still reaches the
            // handler.
            device.PhotoCaptured += onPhotoCapturedEvent;
            device.capturePhoto(this, null);
        }

        internal void onPhotoCapturedEvent(object sender, IOSDevice.PhotoCapturedEventArgs e)
        {
            ((IOSDevice)app.getDevice()).PhotoCaptured -= onPhotoCapturedEvent;
            ApplicationData appData = app.getData();
            // Job stop IDs joined by ID_DELIMITER: job stops 7 and 9 give "7", the delimiter, then
            // "9"; no job stops leaves it empty.
            String ids = "";
            foreach (JobStopItem jsitem in appData.getCurrentStop().vJobStops)
                ids += (ids.Length > 0 ? PhotoInfo.ID_DELIMITER : "") + jsitem.JobStopID;
            Vector vPhotoURIs = new Vector();
            vPhotoURIs.addElement(e.photoUri);
            dataHandler.photoURIs = vPhotoURIs;
            // The commit runs under vPhotosLock, the lock on the app's photo list.
            lock (appData.vPhotosLock)
                dataHandler.commitPhotosToSend(PhotoInfo.UNSPECIFIED, ids, true);
            appData.savePhotos();
            transitionToState(StateMachine.MENU_STATE);
        }

        protected override void backButtonPressed()
        {
            ((IOSDevice)app.getDevice()).PhotoCaptured -= onPhotoCapturedEvent;
            transitionToState(StateMachine.MENU_STATE);
        }
    }
}
