/*
 * Wraps a UIKit label behind the shared UI interfaces, so shared screen code can read and set its
 * text, color and visibility; visibility is kept in the label's alpha, not its Hidden flag.
 */
using System;
using UIKit;
using CoreGraphics;
using Foundation;

using com.almevan.mobile.ui;
namespace com.almevan.mobile.ios.ui
{
	public class LabelWrapper : ILabel, IVisibility, IWrapper
	{
		private UILabel uiLabel;

		public LabelWrapper()
		{
		}

		public LabelWrapper(UILabel _label)
		{
			uiLabel = _label;
		}

		public void setWrappedObject (Object objectToWrap)
		{
			uiLabel =(UILabel)objectToWrap;
		}

		public Object getWrappedObject()
		{
			return uiLabel;
		}

		public String getText()
		{
			return uiLabel.Text;
		}

		public bool isVisible()
		{
			return uiLabel.Alpha != 0;
		}

		/// <summary>
		/// The label's text, as the message screens set it.
		/// </summary>
		public String Label
		{
			set { setText(value); }
		}

		public void setText(String text){
		    uiLabel.Text = text;
		}

		public void setTextColor(int color){
		    // The int is read as 0xRRGGBB, with each byte scaled to 0–1; e.g. 0xFF8000 gives red
		    // 1, green 128/255 and blue 0. Higher bits are dropped, and alpha is always 1.
		    uiLabel.TextColor =  new UIColor((float) ((color >> 16) & 0xFF) / 255, (float)((color >> 8) & 0xFF) / 255, (float)(color & 0xFF) / 255,1.0f);
		}

		public void setVisible(bool bVisible)
		{
			if (bVisible) {
				if (uiLabel.Alpha == 1)
					return;
				uiLabel.Alpha = 1;
			} else {
				if (uiLabel.Alpha == 0)
					return;
				uiLabel.Alpha = 0;
			}
		}
	}
}
