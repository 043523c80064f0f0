using System;
using UIKit;
using com.almevan.mobile.dotNet;
using com.almevan.compatibility.java;
using com.almevan.mobile.ui;
using com.almevan.mobile.data;
using com.almevan.mobile.dotNet.ui;
using System.Drawing;

namespace com.almevan.mobile.ios.ui
{
    /**
     * Custom dialog with <code>Displayed</code> event
     */
    public class EcAlertDialog : IDisposable
    {
        private static EventHandler<EcAlertDialogDisplayedEventArgs> displayedHandlers;

        /// <summary>
        /// Add an event handler delegate method for the dialog displayed event.
        /// </summary>
        public static event EventHandler<EcAlertDialogDisplayedEventArgs> EcAlertDialogDisplayed
        {
            add { displayedHandlers += value; }
            remove { displayedHandlers -= value; }
        }

        /**
         * Event args for the dialog displayed event.
         */
        public class EcAlertDialogDisplayedEventArgs : EventArgs
        {
            private readonly bool bDisplayed;
            private readonly int nCurrentlyDisplayed;

            public bool Displayed
            {
                get { return bDisplayed; }
            }

            public int currentlyDisplayed
            {
                get { return nCurrentlyDisplayed; }
            }

            public EcAlertDialogDisplayedEventArgs(bool bDisplayed)
            {
                this.bDisplayed = bDisplayed;
            }
        }

        private static int displayingDialog = 0;
        private UIAlertView alertOld = null;
        private UIAlertController alert = null;
        /// <summary>
        /// The legacy UIAlertView path is taken on 32-bit processes (4-byte pointers) and on
        /// systems older than iOS 8; everything else uses UIAlertController.
        /// </summary>
        private bool bUseOldAlert = (IntPtr.Size == 4) || (EcDevice.version < EcDevice.iOS8);
        private IApplication app;
        private int dialogID;
        private object data;
        private string soundKey;
        private int fallback;
        private int soundTimeout;
        private bool bPlaySound;
        private EcAlertBeepTimer beepTimer;
        private EventHandler<EcAlertDialogDisplayedEventArgs> queuedShow;

        /**
         * Ctor
         */
        public EcAlertDialog(IApplication app, int dialogID, string title, string message,
             ButtonSpec buttonOneSpec, ButtonSpec buttonTwoSpec, ButtonSpec buttonThreeSpec, object data,
            string soundKey, int fallback, int soundTimeout)
        {
            this.app = app;
            this.dialogID = dialogID;
            this.data = data;
            this.soundKey = soundKey;
            this.fallback = fallback;
            this.soundTimeout = soundTimeout;
            this.bPlaySound = true;

            if (bUseOldAlert)
            {
                this.alertOld = new UIKit.UIAlertView();

                this.alertOld.Title = title;
                this.alertOld.Message = message;

                ButtonSpec[] aButtons = Array.FindAll(new ButtonSpec[] { buttonOneSpec, buttonTwoSpec, buttonThreeSpec }, b => b != null);

                if (buttonOneSpec != null)
                {
                    this.alertOld.AddButton(buttonOneSpec.label);
                    // Each added button overwrites CancelButtonIndex, so the last non-null button
                    // becomes the cancel button, e.g. two buttons give index 1.
                    this.alertOld.CancelButtonIndex = 0;
                }
                if (buttonTwoSpec != null)
                {
                    this.alertOld.AddButton(buttonTwoSpec.label);
                    this.alertOld.CancelButtonIndex = 1;
                }
                if (buttonThreeSpec != null)
                {
                    this.alertOld.AddButton(buttonThreeSpec.label);
                    this.alertOld.CancelButtonIndex = 2;
                }

                // Button indexes follow the order buttons were added, and aButtons holds only the
                // buttons added, in that order, so a tap maps to its own button's spec.
                this.alertOld.Clicked += (object sender, UIButtonEventArgs e) => {
                    // Clearing bPlaySound before the callback means any tap counts as an answer,
                    // whether or not a callback is set.
                    bPlaySound = false;
                    int buttonIndex = (int)e.ButtonIndex;
                    if (buttonIndex >= 0 && buttonIndex < aButtons.Length && aButtons[buttonIndex] != null)
                        buttonPressed(aButtons[buttonIndex]);
                    // The reset runs after the callback, so a dialog shown from inside a callback
                    // still sees displayingDialog as nonzero and is queued; the event that follows
                    // shows the queued dialog.
                    EcAlertDialog.resetDisplayingDialog();
                    OnEcAlertDialogDisplayed(new EcAlertDialogDisplayedEventArgs(false));
                };
            }
            else
            {
                this.alert = UIAlertController.Create(title, message, UIAlertControllerStyle.Alert);

                ButtonSpec[] aButtons = new ButtonSpec[] { buttonOneSpec, buttonTwoSpec, buttonThreeSpec };

                foreach (ButtonSpec buttonSpec in aButtons)
                {
                    if (buttonSpec != null)
                    {
                        // Each action closes over its own buttonSpec, because foreach gives a
                        // fresh loop variable per iteration in C# 5 and later.
                        alert.AddAction(UIAlertAction.Create(buttonSpec.label, UIAlertActionStyle.Default,
                            (UIAlertAction action) => { bPlaySound = false; buttonPressed(buttonSpec); })
                        );
                    }
                }
            }
        }

        /// <summary>
        /// A dialog shown over the given view controller: its message, with an OK button when
        /// no buttons are given.
        /// </summary>
        public class EcAlertDialogDefinition
        {
            internal UIViewController presentingViewController;
            internal string message;
            internal ButtonSpec buttonOneSpec, buttonTwoSpec;

            public EcAlertDialogDefinition(UIViewController presentingViewController, string message, ButtonSpec buttonOneSpec, ButtonSpec buttonTwoSpec)
            {
                this.presentingViewController = presentingViewController;
                this.message = message;
                this.buttonOneSpec = buttonOneSpec;
                this.buttonTwoSpec = buttonTwoSpec;
            }

            /// <summary>
            /// A dialog of the style: Cancel alone; its answer raises the dialog's delegate event.
            /// </summary>
            public EcAlertDialogDefinition(UIViewController presentingViewController, string message, EcAlertDialogStyle style, EcAlertDialogDelegateStyle delegateStyle)
                : this(presentingViewController, message, new ButtonSpec(ButtonSpec.CANCEL), null)
            {
            }
        }

        public enum EcAlertDialogStyle { AlertDialogStyle_Cancel }
        public enum EcAlertDialogDelegateStyle { AlertDialogDelegateStyle_GenericPrimary }

        /// <summary>
        /// The button the driver answered with.
        /// </summary>
        public class EcAlertDialogDelegateEventArgs : EventArgs
        {
            public readonly string buttonText;

            public EcAlertDialogDelegateEventArgs(string buttonText)
            {
                this.buttonText = buttonText;
            }
        }

        public event EventHandler<EcAlertDialogDelegateEventArgs> dialogDelegate;

        public EcAlertDialog(EcAlertDialogDefinition definition)
            : this(ios.LandeVo.app, 0, null, definition.message, definition.buttonOneSpec ?? ButtonSpec.Ok.NoOp, definition.buttonTwoSpec, null, null)
        {
        }

        public void display()
        {
            show();
        }

        public EcAlertDialog(IApplication app, int dialogID, string title, string message,
             ButtonSpec buttonOneSpec, ButtonSpec buttonTwoSpec, ButtonSpec buttonThreeSpec, object data)
            : this(app, dialogID, title, message, buttonOneSpec, buttonTwoSpec, buttonThreeSpec, data, null, EcConstants.DEFAULT_FALLBACK, 0)
        {
        }

        /// <summary>
        /// Any dialog answering clears the counter for all dialogs, since it is static and shared.
        /// </summary>
        internal static void resetDisplayingDialog()
        {
            //To workaround a UIAlertView limit on iOS7 that prevents having multiple dialogs simultaneously enqueued,
            //MobileCore does not immediately display dialogs, but queue them through setting property EcAlertDialog.Displayed

            displayingDialog = 0;
        }

        /**
         * Common button processing - invoke the callback if there is one.
         */
        private void buttonPressed(ButtonSpec buttonSpec)
        {
            // The callback is read before Dispose so it is still in hand once the alert has been
            // released.
            var callback = buttonSpec.callback;
            dialogDelegate?.Invoke(this, new EcAlertDialogDelegateEventArgs(buttonSpec.label));
            // An answer ends the dialog's repeating sound.
            cancelSound();

            // Only the legacy alert is disposed here; the UIAlertController stays until Dispose is
            // called by the owner.
            if (bUseOldAlert)
                Dispose();

            if (callback != null)
                callback();
        }

        public void show()
        {
            if (bUseOldAlert)
            {
                //Queue dialog until any pending dialog has been closed
                if (EcAlertDialog.displayingDialog != 0)
                    EcAlertDialog.EcAlertDialogDisplayed += queuedShow = new EventHandler<EcAlertDialogDisplayedEventArgs>((object sender,
                        EcAlertDialogDisplayedEventArgs eventArgs) => { if (!eventArgs.Displayed) { EcAlertDialog.EcAlertDialogDisplayed -= queuedShow; show(); } });
                else
                {
                    //Displaying a dialog on iOS7 or higher if one is already queued but not yet showed fails (few exceptions are
                    //thrown, one over an invalid call to [xxx superview], but this is a safety net for future changes of this code or
                    //for possible odd user interaction)
                    if (!alertOld.Visible)
                    {
                        alertOld.Show();

                        // The counter and the event are only raised on 64-bit processes, so on
                        // 32-bit devices displayingDialog stays 0 and nothing is ever queued.
                        if (IntPtr.Size == 8)
                        {
                            //Raise an event for those interested to change the items enqueued on the main loop
                            EcAlertDialog.displayingDialog++;
                            OnEcAlertDialogDisplayed(new EcAlertDialogDisplayedEventArgs(true));
                        }
                    }
                }
            }
            else
                app.UISynchronizationContext.Post((o) => { app.UIViewController.PresentViewController(alert, true, null); }, null);

            // The sound starts on every call to show, including the deferred call a queued dialog
            // makes later.
            playSound();
        }

        public void playSound()
        {
            if (soundKey != null)
            {
                bPlaySound = true;
                // A new timer replaces beepTimer without finishing the previous one, so call
                // cancelSound first when calling this twice.
                beepTimer = new EcAlertBeepTimer(this.app, GlobalValues.instance.getAlertDialog(soundKey), fallback, soundTimeout);
                beepTimer.start();
            }
        }

        public void cancelSound()
        {
            if (beepTimer != null)
            {
                beepTimer.stop();
                beepTimer = null;
            }
        }

        public void Dispose()
        {
            //UIAlertView needs to be invoked and disposed from instantiating thread
            if (alertOld != null)
            {
                alertOld.Dispose();
                alertOld = null;
            }
            if (alert != null)
            {
                alert.Dispose();
                alert = null;
            }
        }

        /**
         * When an <code>EcAlertDialog</code> is shown then an <code>EcAlertDialogDisplayed</code> event is surfaced that is a candidate for 
         * synchronized processing with unhandled phyisical barcode
         */
        protected virtual void OnEcAlertDialogDisplayed(EcAlertDialogDisplayedEventArgs eventArgs)
        {
            // Copying the static delegate into a local means a handler removed during dispatch
            // cannot null it between the check and the call.
            EventHandler<EcAlertDialogDisplayedEventArgs> handler = displayedHandlers;
            if (handler != null)
            {
                handler(this, eventArgs);
            }
        }
    }
}
