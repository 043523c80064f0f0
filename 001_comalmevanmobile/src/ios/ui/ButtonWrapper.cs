/*
 * Adapts a UIKit button to the app's button, label, visibility, wrapper and focus interfaces, so
 * shared screen code can drive it without touching UIKit types. A wrapped button reports each
 * TouchUpInside to buttonClicked, which passes it on to the current listener. The listener
 * receives the wrapper, the stored data object and the button's Tag.
 */
namespace com.almevan.mobile.ios.ui
{
    using System;
    using System.CodeDom.Compiler;
    using UIKit;
    using Foundation;

    // json
    using com.almevan.mobile.ui;

    public class ButtonWrapper : IButton, ILabel, IVisibility, IWrapper, IFocusable
    {
        private UIButton button;

        private Object data;

        private ButtonListener listener;

        /// <summary>
        /// Leaves the wrapper empty; setWrappedObject can supply the button later.
        /// </summary>
        public ButtonWrapper()
        {
            button = null;
        }

        // constructor for a button with no listener
        public ButtonWrapper(UIButton _button)
        {
            setButton(_button);
        }

        // constructor for a button with a listener
        public ButtonWrapper(UIButton _button, ButtonListener _listener)
        {
            setButton(_button);
            setListener(_listener);
        }

        // set up the UI button component, and set up the click event
        private void setButton(UIButton _button)
        {
            button = _button;

            // A null button is stored as it is and gets no click handler.
            if (_button != null)
            {
                // done this way to prevent long press event being fired
                _button.TouchUpInside += buttonClicked;
            }
        }

        // IWrapper interface implementation
        public void setWrappedObject(Object objectToWrap)
        {
            // The object must be a UIButton; the cast throws InvalidCastException for any other
            // type.
            setButton((UIButton)objectToWrap);
        }

        public void setEnabled(bool bEnabled)
        {
            button.Enabled = bEnabled;
        }

        public void setData(Object data)
        {
            this.data = data;
        }

        public void setListener(ButtonListener listener)
        {
            this.listener = listener;
        }

        public void setText(String text)
        {
            button.SetTitle(text, UIControlState.Normal);
        }

        public void setTextColor(int color)
        {
            // Only the low 24 bits are read, as 0xRRGGBB, and alpha is fixed at 255. For example,
            // 0x336699 gives red 51, green 102 and blue 153.
            button.SetTitleColor(UIColor.FromRGBA((color & 0x00FF0000) >> 16, (color & 0x0000FF00) >> 8, (color & 0x000000FF), 0xFF), UIControlState.Normal);
        }

        public void setVisible(bool bVisible)
        {
            button.Hidden = !bVisible;
        }

        public Object getWrappedObject()
        {
            return button;
        }

        public bool isEnabled()
        {
            return button.Enabled;
        }

        public Object getData()
        {
            return data;
        }

        public ButtonListener getListener()
        {
            return listener;
        }

        public String getText()
        {
            return button.Title(UIControlState.Normal);
        }

        public bool isVisible()
        {
            return !button.Hidden;
        }

        public bool requestFocus()
        {
            return button.BecomeFirstResponder();
        }

        // pass the click on to the listener
        private void buttonClicked(object sender, EventArgs e)
        {
            // With no listener the tap is dropped. The sender's Tag is passed as an int, so one
            // listener can receive taps from several buttons and tell them apart.
            if (listener != null)
                listener.clicked(this, data, (int)((UIView)sender).Tag);
        }
    }
}
