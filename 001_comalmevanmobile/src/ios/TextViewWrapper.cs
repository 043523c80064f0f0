/*
 * Adapts a UITextView to the label and wrapper interfaces, passing text, colour and visibility
 * straight to the wrapped view.
 */
using System;
using Foundation;
using UIKit;
using com.almevan.mobile.ui;

namespace com.almevan.mobile.ios
{
    public class TextViewWrapper : ILabel, IWrapper
    {
        UITextView uiTextView;

        /// <summary>
        /// Leaves no view, so setWrappedObject must come first or the other calls throw a
        /// NullReferenceException.
        /// </summary>
        public TextViewWrapper() {}

        public TextViewWrapper(UITextView tv)
        {
            uiTextView = tv;
        }

        /// <summary>
        /// Wraps the view and shows the text in it.
        /// </summary>
        public TextViewWrapper(String text, UITextView tv) : this(tv)
        {
            setText(text);
        }

        public Object getWrappedObject()
        {
            return uiTextView;
        }

        public String getText()
        {
            return uiTextView.Text;
        }

        public bool isVisible()
        {
            return !uiTextView.Hidden;
        }

        public void setWrappedObject(Object objectToWrap)
        {
            // An object that is not a UITextView throws InvalidCastException here.
            this.uiTextView = (UITextView)objectToWrap;
        }

        public void setText(String text)
        {
            uiTextView.Text = text;
        }

        /// <summary>
        /// The integer color is converted by LandeVo.getColor.
        /// </summary>
        public void setTextColor(int color)
        {
            uiTextView.TextColor = LandeVo.getColor(color);
        }

        public void setVisible(bool bVisible)
        {
            uiTextView.Hidden = !bVisible;
        }
    }
}
