/*
 * Shows a time of day in a text field whose input view is a custom picker view that offers nothing
 * to pick. The time comes only through setTime, which stores the Date and renders it as
 * hours:minutes. Whenever editing ends, the field is rendered again from that stored Date, so text
 * typed into the field is replaced.
 */
using System;
using UIKit;
using com.almevan.mobile.ui;
using Foundation;
using com.almevan.mobile.data;

namespace com.almevan.mobile.ios
{
    public class EcElapsedTimePicker : ITimePicker
    {
        /// <summary>
        /// A UIPickerView subclass whose delegate is empty and whose data source counts no
        /// components or rows, so it supplies no rows.
        /// </summary>
        UITimePickerView picker;
        UITextField textField;
        com.almevan.compatibility.java.Date date;

        /// <summary>
        /// Leaves date null; if editing ends before any setTime, setText throws a
        /// NullReferenceException.
        /// </summary>
        public EcElapsedTimePicker(UITextField _textField)
        {
            setTextField(_textField);
        }

        public EcElapsedTimePicker(UITextField _textField, com.almevan.compatibility.java.Date date)
        {
            setTextField(_textField);
            setTime(date);
        }

        private void setTextField(UITextField _textField)
        {
            this.textField = _textField;

            picker = new UITimePickerView();

            picker.Hidden = false;

            // Rewrites the text from the stored date each time the field loses focus.
            textField.EditingDidEnd += textField_EditingDidEnd;

            textField.InputView = picker;
        }

        private void setText()
        {
            // Not zero-padded: 7:05 shows as "7:5".
            textField.Text = date.Hours.ToString() + ":" + date.Minutes.ToString();
        }

        public virtual void setTime(String time)
        {
            String[] timePieces = time.Split(new char[] { ':' });
            // "8:15" becomes today's date at 08:15, with the current month lowered by one for the
            // constructor's zero-based month. Fewer than two pieces throws
            // IndexOutOfRangeException.
            com.almevan.compatibility.java.Date date = new com.almevan.compatibility.java.Date(DateTime.Now.Year, DateTime.Now.Month - 1, DateTime.Now.Day, int.Parse(timePieces[0]), int.Parse(timePieces[1]));

            setTime(date);
        }

        public virtual void setTime(com.almevan.compatibility.java.Date _date)
        {
            // The date is stored first, because setText reads the field rather than the argument.
            date = _date;

            picker.setDate(date);

            setText();
        }

        public virtual string getTimeString()
        {
            return date.Hours + ":" + date.Minutes;
        }

        public virtual com.almevan.compatibility.java.Date getTime()
        {
            return date;
        }

        public virtual bool isEnabled()
        {
            return textField.Enabled;
        }

        public virtual bool requestFocus()
        {
            return textField.BecomeFirstResponder();
        }

        public virtual bool isVisible()
        {
            return !textField.Hidden;
        }

        public virtual void setEnabled(bool bEnabled)
        {
            textField.Enabled = bEnabled;
        }

        public virtual void setVisible(bool bVisible)
        {
            textField.Hidden = !bVisible;
        }

        private void textField_EditingDidEnd(object sender, EventArgs e)
        {
            setText();
        }

        class UITimePickerView : UIPickerView
        {
            class UITimePickerViewDelegate : UIPickerViewDelegate
            {
            }

            class UITimePickerViewDataSource : UIPickerViewDataSource
            {
                /// <summary>
                /// With zero components the picker view shows no wheels.
                /// </summary>
                public override nint GetComponentCount(UIPickerView pickerView)
                {
                    return 0;
                }

                public override nint GetRowsInComponent(UIPickerView pickerView, nint component)
                {
                    return 0;
                }
            }

            internal UITimePickerView()
            {
            }

            internal void setDate(com.almevan.compatibility.java.Date date)
            {
            }
        }
    }
}
