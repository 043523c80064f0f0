/*
 * A row view with a text label on the left and a control on the right, both inside one holder view
 * with rounded corners. create builds the row from its own width (280 by default, 50 high), makes
 * the control of the given type by reflection, and keeps the label and control for subclasses and
 * layout. When width resizing is on, which create turns on for wide screens, LayoutSubviews
 * stretches the holder to the row's width, pins the control near the right edge and narrows the
 * label to fit.
 */
using System;

using Foundation;
using UIKit;
using CoreGraphics;

using com.almevan.mobile.ui;

namespace com.almevan.mobile.ios.ui
{
    [Register("UIViewWithLabel")]
    public class UIViewWithLabel : UIView
    {
        UILabel _label;
        UIView _view;
        bool _autoResizeWidth;

        protected bool bResizeToFitText;

        internal UILabel label
        {
            set { _label = value; }
        }

        internal UIView view
        {
            set { _view = value; }
        }

        /// <summary>
        /// The label and the control beside it, for the subclasses.
        /// </summary>
        protected UILabel uiLabel
        {
            get { return _label; }
        }

        protected UIView control
        {
            get { return _view; }
        }

        internal nfloat maxViewHeight
        {
            set
            {
                // This only shrinks the control: one already shorter than the value is left as is.
                if (_view != null && _view.Frame.Height > value)
                {
                    var rect = _view.Frame;
                    rect.Height = value;
                    _view.Frame = rect;
                }
            }
        }

        internal bool autoResizeWidth
        {
            set { _autoResizeWidth = value; }
        }

		public UIViewWithLabel(string _labelText, Type _viewType) : base()
		{
		    create(_labelText, _viewType);
		}

		public UIViewWithLabel(string _labelText, Type _viewType, bool _bResizeToFitText) : base()
		{
            bResizeToFitText = _bResizeToFitText;
			create(_labelText, _viewType, _bResizeToFitText);
		}

        public UIViewWithLabel(IntPtr ptr) : base(ptr)
        {}

        public void create(string _labelText, Type _viewType)
        {
            create(_labelText, _viewType, false);
        }

		public void create(string _labelText, Type _viewType, bool _bResizeToFitText)
		{
			// Defaults are a 280 by 50 area with 5-point margins, the control taking a quarter of
			// the width; e.g. at width 280 the control is 70 wide and 40 high, placed at x 205, y
			// 5.
			var areaSize = new CGSize(280f, 50f);
			var viewMargin = new CGSize(5, 5);

            bResizeToFitText = _bResizeToFitText;

			// A width already set on the view (over 0) replaces the default of 280.
			if (Bounds.Size.Width > 0) areaSize.Width = Bounds.Size.Width;
			var viewSize = new CGSize(areaSize.Width * 0.25f, areaSize.Height - 2 * viewMargin.Height);

			var holderLabel = new UILabel();

			const float LAYOUT_WITH_LABEL_X_MAX_WIDTH = 376;
			// Screens wider than 376 points get a font 5 points above the small system size and
			// turn on width resizing in LayoutSubviews.
			if (UIScreen.MainScreen.Bounds.Size.Width > LAYOUT_WITH_LABEL_X_MAX_WIDTH) // if iPad set somewhat bigger (PopOver will be 600 x 600)
			{
				holderLabel.Font = UIFont.FromName(holderLabel.Font.Name, UIFont.SmallSystemFontSize + 5);
			    autoResizeWidth = true;
            }
            holderLabel.Text = _labelText;
			// This label is sized only to measure the line height for its font; it is never added
			// to the view.
			holderLabel.SizeToFit();

            Frame = new CGRect(0f, 0f, areaSize.Width, areaSize.Height);

            AutoresizingMask = UIViewAutoresizing.FlexibleWidth;

			var holder = new UIView();
            holder.Frame = new CGRect(0f, 0f, areaSize.Width, areaSize.Height);

            // The type must be a UIView with a public parameterless constructor; otherwise this
            // throws.
            var newView = (UIView)Activator.CreateInstance(_viewType);
            newView.Frame = new CGRect(areaSize.Width - viewSize.Width - viewMargin.Width, viewMargin.Height, viewSize.Width, viewSize.Height);

			var labelHeight = holderLabel.Frame.Height;

            // The label is centred vertically and fills the width left of the control minus three
            // margins; e.g. at width 280 it spans x 5 to 200, leaving 5 points before the control
            // at 205.
            var newLabel = new UILabel(new CGRect(
						viewMargin.Width,
						areaSize.Height / 2 - labelHeight / 2,
						areaSize.Width - viewSize.Width - 3 * viewMargin.Width,
						labelHeight));
            newLabel.Font = holderLabel.Font;
			newLabel.Text = _labelText;
            // With this on, the font shrinks when the text is wider than the label.
            if (bResizeToFitText) newLabel.AdjustsFontSizeToFitWidth = true;

			holder.AddSubview(newLabel);
			holder.AddSubview(newView);
			holder.Layer.CornerRadius = 4f;
			AddSubview(holder);

            // Kept for LayoutSubviews and the subclasses; a view made with the IntPtr constructor
            // has neither until create is called.
            label = newLabel;
            view = newView;
		}

        /// <summary>
        /// The row is one line of text high.
        /// </summary>
        public void setAutoHeight(nfloat lineHeight)
        {
            // Only the height changes; position and width stay as they are.
            Frame = new CGRect(Frame.X, Frame.Y, Frame.Width, lineHeight);
        }

        public override void LayoutSubviews()
        {
            base.LayoutSubviews();

            // Nothing moves unless resizing is on and create has set both the label and the
            // control.
            if (!_autoResizeWidth || _label == null || _view == null)
                return;

            var width = Bounds.Width;
            var holder = _label.Superview;
            if (holder != null)
                holder.Frame = new CGRect(0f, 0f, width, holder.Frame.Height);

            var viewFrame = _view.Frame;
            // The control keeps its width and sits one label margin in from the right edge, and
            // the label stretches to one margin before it. E.g. at width 600 with a 70-wide
            // control and a margin of 5, the control sits at x 525 and the label is 515 wide.
            viewFrame.X = width - viewFrame.Width - _label.Frame.X;
            _view.Frame = viewFrame;

            var labelFrame = _label.Frame;
            labelFrame.Width = viewFrame.X - 2 * labelFrame.X;
            _label.Frame = labelFrame;
        }
    }
}
