namespace com.almevan.mobile.ios.ui
{
    using Foundation;
    using System.CodeDom.Compiler;
    using UIKit;

    // json
    // data
    using com.almevan.mobile.data;
    using com.almevan.compatibility.java;
    using com.almevan.mobile.ui;

    //
    // a text field with a label above it.  the entire component
    // looks like a single text field in the application, though there
    // are two UIKit UI components contained in this control.
    //
    public class TextFieldWithLabelAbove : UIViewWithLabel, ITextField, ILabel, IVisibility, IFocusable
    {
        public TextFieldWithLabelAbove(string labelText) : base(labelText, typeof(UITextField))
        {
        }

        /// <summary>
        /// The field of a screen's field, labelled with the field's descriptor.
        /// </summary>
        public TextFieldWithLabelAbove(Fields fieldDescriptors, string field) : this(fieldDescriptors[field] ?? field)
        {
            fldValue.Placeholder = fieldDescriptors[field] ?? field;
        }

        public void setupView(int fontSize, UITableViewCellStyle style)
        {
            uiLabel.Font = uiLabel.Font.WithSize(fontSize);
        }

        public UITextField fldValue
        {
            get { return (UITextField)control; }
        }

        /// <summary>
        /// Once an edit of the field ends, the handler hears of its value, with the event data.
        /// </summary>
        public void watchReferenceChange(NSString selector, NSMutableDictionary eventData, string key, DAC.Core.Constants.NotificationEvent handler)
        {
            fldValue.EditingDidEnd += (sender, e) => handler(this, new EventDataV2(eventData, key, fldValue.Text));
        }

        public void setHint(string hint)
        {
            ((UITextField)control).Placeholder = hint;
        }

        public string getText()
        {
            return (control as UITextField).Text;
        }

        public bool isVisible()
        {
            return !(control as UITextField).Hidden;
        }

        public bool requestFocus()
        {
            return (control as UITextField).BecomeFirstResponder();
        }

        public void setEnabled(bool bEnabled)
        {
            (control as UITextField).Enabled = bEnabled;
            // The label follows the field's enabled state so the pair reads as one control.
            uiLabel.Enabled = bEnabled;
        }

        public void setText(string text)
        {
            (control as UITextField).Text = text;
        }

        /// <summary>
        /// Takes 0xRRGGBB and ignores the top byte, so the color is always opaque. For 0x336699
        /// that gives red 51, green 102, blue 153.
        /// </summary>
        public void setTextColor(int color)
        {
            (control as UITextField).TextColor = UIColor.FromRGBA((color & 0x00FF0000) >> 16, (color & 0x0000FF00) >> 8, (color & 0x000000FF), 0xFF);
        }

        /// <summary>
        /// Only the text field is hidden; the label above it is left as it is.
        /// </summary>
        public void setVisible(bool bVisible)
        {
            (control as UITextField).Hidden = !bVisible;
        }
    }
}
