/*
 * Ties a text field to a UIDatePicker installed as its input view and keeps one Date that the
 * picker and the setters both replace. The picker's mode also decides the display format: setDate
 * switches it to date mode and setTime to time mode, and setText reads that mode to render the
 * stored Date as month/day/year or hours:minutes. The getters return the stored Date or render it
 * again, so they need a date from a setter or a picker change first.
 */
using System;
using UIKit;
using com.almevan.mobile.ui;
using Foundation;
using com.almevan.mobile.data;


namespace com.almevan.mobile.ios
{ 
    public class EcDateTimePicker : IDatePicker, ITimePicker
    {
        UITextField textField;

        com.almevan.compatibility.java.Date date;

        /// <summary>
        /// The date stays null here until a setter or a picker change, so calling a string getter
        /// before that throws a NullReferenceException.
        /// </summary>
        public EcDateTimePicker(UITextField _textField)
        {
            setTextField(_textField);
        }

        public EcDateTimePicker(UITextField _textField, com.almevan.compatibility.java.Date date)
        {
            setTextField(_textField);
            setDate(date);
        }

        private void setTextField(UITextField _textField)
        {
            this.textField = _textField;

            UIDatePicker picker = new UIDatePicker();

            // A change takes the picker's date as the date, whether or not setDate or setTime
            // gave one before.
            picker.ValueChanged += (sender, e) =>
            {
                NSDate nsdate = picker.Date;

                this.date = new com.almevan.compatibility.java.Date(LandeVo.ToDateTime(nsdate));

                setText();
            };

            picker.Mode = UIDatePickerMode.Date;

            textField.InputView = picker;
        }

        private void setText()
        {
            // The cast takes the input view to be the picker made in setTextField.
            switch (((UIDatePicker)textField.InputView).Mode)
            {
                case UIDatePickerMode.Date:
                    // Parts are not zero-padded.
                    textField.Text = date.Month.ToString() + "/" + date.Day.ToString() + "/" + date.Year.ToString();
                    break;
                default:
                    // Not zero-padded either: 9:05 renders as "9:5".
                    textField.Text = date.Hours.ToString() + ":" + date.Minutes.ToString();
                    break;
            }
        }

        public virtual void setDate(String dateString)
        {
            // Expects "month/day/year". Fewer than three pieces throws IndexOutOfRangeException,
            // and a non-number throws FormatException. The month is lowered by one for the
            // zero-based month the constructor takes, so "12/25/2023" becomes Date(2023, 11, 25).
            String[] datePieces = dateString.Split(new char[] { '/' });
            com.almevan.compatibility.java.Date date = new com.almevan.compatibility.java.Date(int.Parse(datePieces[2]), int.Parse(datePieces[0]) - 1, int.Parse(datePieces[1]));

            setDate(date);
        }

        public virtual void setDate(com.almevan.compatibility.java.Date _date)
        {
            date = _date;
            ((UIDatePicker)textField.InputView).Mode = UIDatePickerMode.Date;
            setText();
        }

        public virtual void setTime(String time)
        {
            String[] timePieces = time.Split(new char[] { ':' });
            // "14:30" becomes today's date at 14:30. The current month is lowered by one, like the
            // parsed month in setDate(String), and fewer than two pieces throws
            // IndexOutOfRangeException.
            com.almevan.compatibility.java.Date date = new com.almevan.compatibility.java.Date(DateTime.Now.Year, DateTime.Now.Month - 1, DateTime.Now.Day, int.Parse(timePieces[0]), int.Parse(timePieces[1]));

            setTime(date);
        }

        public virtual void setTime(com.almevan.compatibility.java.Date _date)
        {
            date = _date;
            ((UIDatePicker)textField.InputView).Mode = UIDatePickerMode.Time;
            setText();
        }

        public virtual string getDateString()
        {
            return date.Month + "/" + date.Day + "/" + date.Year;
        }

        public virtual com.almevan.compatibility.java.Date getDate()
        {
            return date;
        }

        public virtual string getTimeString()
        {
            return date.Hours + ":" + date.Minutes;
        }

        /// <summary>
        /// This is the same object as getDate returns; only the string getters differ in format.
        /// </summary>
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
    }
}
