namespace com.almevan.mobile.ios.ui
{
    using Foundation;
    using System.CodeDom.Compiler;
    using UIKit;

    // json
    using com.almevan.mobile.json;
    // data
    using com.almevan.mobile.data;
    using com.almevan.mobile.exception;
    using com.almevan.compatibility.java;
    using com.almevan.mobile.ui;
    using com.almevan.mobile.utils;

    //
    // a choice box with a label above it.  the entire component
    // looks like a single choice box in the application, though there
    // are two UIKit UI components contained in this control.
    //
    public class ChoiceBoxWithLabelAbove : UIViewWithLabel, IChoiceBox, IFocusable, IVisibility, ILabel
    {
        /// <summary>
        /// Each member casts the wrapped control with "as"; if it is not an EcChoiceBox the cast
        /// gives null and the call throws NullReferenceException.
        /// </summary>
        public EcChoiceBox.ItemSelected itemSelectedDelegate
        {
            set
            {
                (control as EcChoiceBox).itemSelectedDelegate = value;
            }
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
        /// Forwards to the choice box; index rules are those of EcChoiceBox.
        /// </summary>
        public void insert(int index, string text, object obj)
        {
            (control as EcChoiceBox).insert(index, text, obj);
        }

        public void insert(int index, object obj)
        {
            (control as EcChoiceBox).insert(index, obj);
        }

        public void delete(int index)
        {
            (control as EcChoiceBox).delete(index);
        }

        public void deleteAll()
        {
            (control as EcChoiceBox).deleteAll();
        }

        /// <summary>
        /// The label is enabled or disabled together with the box so the pair looks like one
        /// control.
        /// </summary>
        public void setEnabled(bool bEnabled)
        {
            (control as EcChoiceBox).setEnabled(bEnabled);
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

        /// <summary>
        /// Only the choice box is hidden; the label above it keeps its own visibility.
        /// </summary>
        public void setVisible(bool bVisible)
        {
            (control as EcChoiceBox).setVisible(bVisible);
        }
    }
}
