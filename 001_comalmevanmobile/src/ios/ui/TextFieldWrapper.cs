/*
 * Wraps a UIKit text field behind the shared UI interfaces and sets up fields for an external
 * barcode scanner. setDefaults gives a field plain-text defaults and, when the app has a scanner,
 * one of two shared delegates. On the SLS2200 kind, Return hands the field's text to the app as a
 * scan; on any other kind, edits are limited to appending at the end.
 */
using System;
using UIKit;
using CoreGraphics;
using Foundation;

using com.almevan.mobile.ui;
namespace com.almevan.mobile.ios.ui
{
    public class TextFieldWrapper : ITextField, ILabel, IVisibility, IFocusable, IWrapper
    {
        /// <summary>
        /// Shared by every wrapper and read by setDefaults and by the Return delegate; it must be
        /// set before either runs, or reading MyASIScanner throws.
        /// </summary>
        internal static IApplication app;

        UITextField uiTextField;

        internal class IgnoreAllKeystrokesDelegate : UITextFieldDelegate
        {
            public IgnoreAllKeystrokesDelegate() : base()
            {
            }

            public override bool ShouldChangeCharacters(UITextField textField, NSRange range, string replacementString)
            {
                // An edit is allowed only when it starts at the end of the text. E.g. with "AB", a
                // change at location 2 passes, while one at 0 or 1 is refused. So characters can
                // be appended but not inserted, and deleting the last character (location 1) is
                // refused as well.
                return range.Location == textField.Text.Length;
            }
        };
        /// <summary>
        /// One instance serves every field, as does textFieldDelegate below.
        /// </summary>
        internal static readonly IgnoreAllKeystrokesDelegate ignoreAllKeystrokesDelegate = new IgnoreAllKeystrokesDelegate();

        internal class FilterKeystrokesDelegate : UITextFieldDelegate
        {
            // External Scanner always sends a "return" so ...

            public override bool ShouldReturn(UITextField tf)
            {
                // Only a scanner of the SLS2200 kind takes Return as the end of a scan: the
                // keyboard is dismissed and the field's text is fired as a scanner read. Returning
                // false means Return never inserts anything.
                if (app.MyASIScanner != null)
                    if (app.MyASIScanner.SLS2200)
                    {
                        tf.ResignFirstResponder();
                        app.fireASIScannerRead(tf.Text);
                    }
                return false;
            }
        };
        internal static readonly FilterKeystrokesDelegate textFieldDelegate = new FilterKeystrokesDelegate();

        public TextFieldWrapper()
        {

        }

        public TextFieldWrapper(UITextField tf)
        {
            uiTextField = tf;
        }

        public static void setDefaults(UITextField tf)
        {
            setDefaults(tf, UIKeyboardType.ASCIICapable);
        }

        public static void setDefaults(UITextField tf, UIKeyboardType keyboardType)
        {
            // The field is cleared and given left-aligned black text, no spell check,
            // autocorrection or capitalization, and the keyboard type passed in (ASCII-capable
            // from the one-argument overload).
            tf.Text = "";
            tf.TextAlignment = UITextAlignment.Left;
            tf.TextColor = UIColor.Black;
            tf.SpellCheckingType = UITextSpellCheckingType.No;
            tf.AutocorrectionType = UITextAutocorrectionType.No;
            tf.KeyboardType = keyboardType;
            tf.BorderStyle = UITextBorderStyle.RoundedRect;
            tf.AutocapitalizationType = UITextAutocapitalizationType.None;

            // For some reason ... text cursor will not ALWAYS show at fields start 
            // even when it should after opening keyboard
            // This makes it consistent
            tf.EditingDidEnd += delegate { tf.SelectedTextRange = tf.GetTextRange(tf.BeginningOfDocument, tf.BeginningOfDocument); };

            // With no scanner, the field keeps whatever delegate it already had.
            if (app.MyASIScanner != null)
                if (app.MyASIScanner.SLS2200)
                {
                    tf.Delegate = textFieldDelegate;
                }
                else
                {
                    /* Because scanning with external keyboard device sends the \R we need
                    to not show keyboard, and filter return
                    in between scanning could confuse
                    delete old text on scanning in */
                    tf.Delegate = ignoreAllKeystrokesDelegate;
                }
        }

        public void setWrappedObject(Object objectToWrap)
        {
            uiTextField = (UITextField)objectToWrap;
        }

        public Object getWrappedObject()
        {
            return uiTextField;
        }

        public string getText()
        {
            return uiTextField.Text;
        }

        public bool isVisible()
        {
            return uiTextField.Alpha != 0;
        }

        public bool requestFocus()
        {
            return uiTextField.BecomeFirstResponder();
        }

        public void setText(string text)
        {
            uiTextField.Text = text;
        }

        public void setTextColor(int color)
        {
            // The int is read as 0xRRGGBB, with each byte divided by 255; e.g. 0x00FF00 gives pure
            // green at full alpha.
            uiTextField.TextColor = new UIColor(((color >> 16) & 0xFF) / 255.0f, ((color >> 8) & 0xFF) / 255.0f, (color & 0xFF) / 255.0f, 1.0f);
        }

        public void setEnabled(bool bEnabled)
        {
            uiTextField.Enabled = bEnabled;
            // Enabling or disabling also resets the text color, to black or dark gray, replacing
            // any color set by setTextColor.
            if (bEnabled)
                 uiTextField.TextColor = UIColor.Black;
            else uiTextField.TextColor = UIColor.DarkGray;
        }

        public void setVisible(bool bVisible)
        {
            if (bVisible)
            {
                // Alpha is written only when it changes; since visibility is kept in alpha, a
                // hidden field still takes its place in the layout.
                if (uiTextField.Alpha == 1)
                    return;
                uiTextField.Alpha = 1;
            }
            else
            {
                if (uiTextField.Alpha == 0)
                    return;
                uiTextField.Alpha = 0;
            }
        }
    }
}
