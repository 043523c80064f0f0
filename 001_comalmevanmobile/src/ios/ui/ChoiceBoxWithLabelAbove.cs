/*
 * Combines a label with an EcChoiceBox into one choice control that implements the shared
 * choice-box, focus, visibility and label interfaces. Nearly every member forwards to the base
 * class's control, read as an EcChoiceBox. Only setupView and setEnabled also touch the label.
 * Item insertion, selection and text calls therefore behave exactly as the inner box does.
 */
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
    // a choice box with a label above it.  the entire component
    // looks like a single choice box in the application, though there
    // are two UIKit UI components contained in this control.
    //
    public class ChoiceBoxWithLabelAbove : UIViewWithLabel, IChoiceBox, IFocusable, IVisibility, ILabel
    {
        public ChoiceBoxWithLabelAbove(string labelText) : base(labelText, typeof(EcChoiceBox))
        {
        }

        /// <summary>
        /// The box of a screen's field, labelled with the field's descriptor.
        /// </summary>
        public ChoiceBoxWithLabelAbove(Fields fieldDescriptors, string field) : this(fieldDescriptors[field] ?? field)
        {
            // The label and the placeholder take the same text: the descriptor for the field, or
            // the field name itself when the descriptor is null. A field "zip" with no descriptor
            // therefore shows "zip" in both.
            fldValue.Placeholder = fieldDescriptors[field] ?? field;
        }

        /// <summary>
        /// The label's font size; the rows are shown as the box shows them.
        /// </summary>
        public void setupView(int fontSize, UITableViewCellStyle style)
        {
            // Only the label's font size changes; the style argument is not read.
            uiLabel.Font = uiLabel.Font.WithSize(fontSize);
        }

        /// <summary>
        /// The box itself, as its value field and its picker; what its change events carry.
        /// </summary>
        public EcChoiceBox fldValue
        {
            get { return control as EcChoiceBox; }
        }

        /// <summary>
        /// Returns the same object as fldValue, under a second name.
        /// </summary>
        public EcChoiceBox picker
        {
            get { return control as EcChoiceBox; }
        }

        public NSMutableDictionary storedEventData;

        /// <summary>
        /// The screen shows again: the box keeps its place.
        /// </summary>
        public void navigationController_WillShowViewController(object navigationController, object viewController)
        {
        }

        /// <summary>
        /// This and the setters below are write-only pass-throughs: each stores the value on the
        /// inner box and offers no getter.
        /// </summary>
        public EcChoiceBox.ItemSelected itemSelectedDelegate
        {
            set
            {
                (control as EcChoiceBox).itemSelectedDelegate = value;
            }
        }

        public event System.EventHandler ChoiceBoxSelectionChanged
        {
            // Handlers are attached to the inner box itself, so removing one needs the same
            // delegate instance that was added.
            add { (control as EcChoiceBox).ChoiceBoxSelectionChanged += value; }
            remove { (control as EcChoiceBox).ChoiceBoxSelectionChanged -= value; }
        }

        public string btnOneText
        {
            set
            {
                (control as EcChoiceBox).btnOneText = value;
            }
        }

        public string btnTwoText
        {
            set
            {
                (control as EcChoiceBox).btnTwoText = value;
            }
        }

        public string popupTitle
        {
            set
            {
                (control as EcChoiceBox).popupTitle = value;
            }
        }

        public bool selectable
        {
            set
            {
                (control as EcChoiceBox).selectable = value;
            }
        }


        /// <summary>
        /// Index and count rules are the inner box's; nothing is checked here.
        /// </summary>
        public void insert(int index, string text, object obj)
        {
            (control as EcChoiceBox).insert(index, text, obj);
        }

        public void insert(int index, object obj)
        {
            (control as EcChoiceBox).insert(index, obj);
        }

        public int append(string text, object obj)
        {
            return (control as EcChoiceBox).append(text, obj);
        }

        public int append(object obj)
        {
            return (control as EcChoiceBox).append(obj);
        }

        public int getSelectedIndex()
        {
            return (control as EcChoiceBox).getSelectedIndex();
        }

        public object getSelectedObject()
        {
            return (control as EcChoiceBox).getSelectedObject();
        }

        public string getSelectedString()
        {
            return (control as EcChoiceBox).getSelectedString();
        }

        public object getObject(int index)
        {
            return (control as EcChoiceBox).getObject(index);
        }

        public string getString(int index)
        {
            return (control as EcChoiceBox).getString(index);
        }

        public bool isEnabled()
        {
            return (control as EcChoiceBox).isEnabled();
        }

        public int size()
        {
            return (control as EcChoiceBox).size();
        }

        public bool requestFocus()
        {
            return (control as EcChoiceBox).requestFocus();
        }

        public bool isVisible()
        {
            // Reports the box's visibility only; the label is not considered.
            return (control as EcChoiceBox).isVisible();
        }

        public string getText()
        {
            // Reads the box's Text property directly, while setText goes through the box's own
            // setText method.
            return (control as EcChoiceBox).Text;
        }

        public void delete(int index)
        {
            (control as EcChoiceBox).delete(index);
        }

        public object window
        {
            // Returns this wrapper, not a UIWindow.
            get { return this; }
        }

        public void deleteAll()
        {
            (control as EcChoiceBox).deleteAll();
        }

        public void setEnabled(bool bEnabled)
        {
            (control as EcChoiceBox).setEnabled(bEnabled);
            // Enabling also dims or restores the label. setVisible differs: it shows or hides only
            // the box and leaves the label as it is.
            uiLabel.Enabled = bEnabled;
        }

        public void setSelectedIndex(int index)
        {
            (control as EcChoiceBox).setSelectedIndex(index);
        }

        public void setText(string text)
        {
            (control as EcChoiceBox).setText(text);
        }

        public void setTextColor(int color)
        {
            (control as EcChoiceBox).setTextColor(color);
        }

        public void setVisible(bool bVisible)
        {
            (control as EcChoiceBox).setVisible(bVisible);
        }
    }
}
