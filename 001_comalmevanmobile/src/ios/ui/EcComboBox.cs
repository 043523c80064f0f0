/*
 * A text field that chooses from a list through a one-column picker, shown as its input view with
 * a Cancel/OK toolbar above it. Items are text/data pairs kept in a Vector, and the picker model
 * reads its rows from that Vector. Tapping the field or its popup button calls showPicker, which
 * moves the picker to the committed index. Scrolling writes the row's text into the field at once,
 * but only OK commits the row as selectedIndex and raises ChoiceBoxSelectionChanged. Cancel
 * restores the committed row's text. Both buttons end editing and then call itemSelectedDelegate.
 */
using System;

using UIKit;
using Foundation;
using CoreGraphics;
using com.almevan.mobile.ui;
using com.almevan.compatibility.java;
using com.almevan.mobile.data;

namespace com.almevan.mobile.ios.ui
{
    [Register("EcComboBox")]
    public partial class EcComboBox : UITextField, ITextField, ILabel, IVisibility, IFocusable, IChoiceBox
    {

        /// <summary>
        /// The text is shown in the picker and the field. The data is what getObject returns and
        /// what setText matches, through ToString.
        /// </summary>
        private class ChoiceBoxItemInternal
        {
            internal String text; internal Object data;
			internal ChoiceBoxItemInternal(String text, Object data)
			{
                this.text = text; this.data = data;
			}
		}

		private class PickerHandler : UIPickerViewModel {
			private EcComboBox ecComboBox;
			internal PickerHandler (EcComboBox _ecComboBox) {
				this.ecComboBox = _ecComboBox;
			}
			public override nint GetComponentCount (UIPickerView picker) {
				return 1;
			}
			public override nint GetRowsInComponent (UIPickerView picker, nint component) {
				return ecComboBox.vData.size();
			}
			public override string GetTitle (UIPickerView picker, nint row, nint component) {
				return ((ChoiceBoxItemInternal)ecComboBox.vData.elementAt((int)row)).text;
			}
			/// <summary>
			/// This only previews the row's text in the field; selectedIndex stays unchanged until
			/// OK is pressed.
			/// </summary>
			public override void Selected (UIPickerView picker, nint row, nint component) {
				ecComboBox.Text = ((ChoiceBoxItemInternal)ecComboBox.vData.elementAt((int)row)).text;
			}
		}

        /// <summary>
        /// buttonIndex is ComboBox.OK or ComboBox.CANCEL. selectedIndex is the highlighted row on
        /// OK and ComboBox.NONE on Cancel.
        /// </summary>
        public delegate void ItemSelected(EcComboBox comboBox, int selectedIndex, int buttonIndex);
		public ItemSelected itemSelectedDelegate { set; private get; }
		private UIButton btnPicker;
		Vector vData;
		int selectedIndex;
		int highlightedIndex;
		bool bSelectable;
		bool bEditable;

		public string btnOneText { set { btnOne.Title = value; } }
		public string btnTwoText { set { btnTwo.Title = value; } }
		public string popupTitle { set; private get; }

		public bool selectable { set { bSelectable = value; } }
		public bool editable { set { bEditable = value; }}

		UIPickerView picker;
		UIToolbar doneToolbar;
		private UIBarButtonItem btnOne;
		UIBarButtonItem btnTwo;

		/// <summary>
		/// Unlike the parameterless constructor, this one does not call setupControls, so the
		/// picker, item Vector and popup button are not created by it.
		/// </summary>
		public EcComboBox (IntPtr ptr) : base (ptr){ }

		private void setupControls () {

			// The button is 30x30 at the field's right edge, placed from the frame width at setup
			// time; for example, a width of 200 puts it at x 170.
			btnPicker = new UIButton (new CGRect (base.Frame.Width-30.0f,0.0f,30.0f,30.0f));
			btnPicker.SetBackgroundImage (UIImage.FromFile ("LaunchIcons/popup.png"), UIControlState.Normal);
            btnPicker.SetTitle("",UIControlState.Normal);
			base.AddSubview (btnPicker);
			btnPicker.TouchUpInside += pickerButtonPressed;

			// Both indexes start at NONE (-1), so no row counts as chosen.
			selectedIndex = highlightedIndex = ComboBox.NONE;
			vData = new Vector ();

			picker = new UIPickerView ();
			picker.AutoresizingMask = UIViewAutoresizing.FlexibleWidth;
			picker.ShowSelectionIndicator = true;
			picker.Model = new PickerHandler (this);

			setButtons ();

			// bEditable false makes showPicker install the picker instead of the keyboard.
			bEditable = false;
			base.TextColor = UIColor.Black;

			EditingDidBegin += editingBegan;
			// On rotation the input views are reloaded so the picker and toolbar lay out again.
			// The observer token is kept in orientationNotification.
			orientationNotification = UIDevice.Notifications.ObserveOrientationDidChange (orientationChanged);
		}

		private void setInputView (bool bKeyboard) {

			// A null InputView brings back the system keyboard. ReloadInputViews applies the
			// change while the field is first responder.
			if (bKeyboard) {
                this.InputView = null;
                this.ReloadInputViews();
			} else {
                this.InputView = picker;
                this.ReloadInputViews();
            }
		}

		public EcComboBox() : base() {
			setupControls ();
		}

		private void setButtons () {
			
			selectHandler = selectPressed;
			// The lambda only adapts cancelPressed to the EventHandler signature.
			cancelHandler = (a, b) =>
			{
				cancelPressed(a);
			};
			btnOne = new UIBarButtonItem (ComboBox.BTN_ONE_DEFAULT,UIBarButtonItemStyle.Plain,selectHandler);
			btnTwo = new UIBarButtonItem (ComboBox.BTN_TWO_DEFAULT,UIBarButtonItemStyle.Plain,cancelHandler);

			doneToolbar = new UIToolbar ();
			doneToolbar.BarStyle = UIBarStyle.BlackTranslucent;
			doneToolbar.Frame = new CGRect (0,base.Frame.Y,base.Frame.Width,30);
			doneToolbar.SizeToFit ();
            // The flexible space pushes OK to the right edge and leaves Cancel on the left.
            doneToolbar.Items = new UIBarButtonItem[]
            {
                btnTwo,
                new UIBarButtonItem(UIBarButtonSystemItem.FlexibleSpace),
                btnOne
            };
            doneToolbar.UserInteractionEnabled = true;
            this.InputAccessoryView = doneToolbar;

        }

        private void cancelPressed(Object sender)
        {
            this.EndEditing(true);

            // itemSelected(CANCEL) skips the commit and re-selects the committed row. That
            // restores its text, undoing any preview made while scrolling.
            itemSelected (ComboBox.CANCEL);
            if (itemSelectedDelegate != null)
                itemSelectedDelegate (this, ComboBox.NONE, ComboBox.CANCEL);
		}

        EventHandler selectHandler, cancelHandler;
        NSObject orientationNotification;

		public event EventHandler ChoiceBoxSelectionChanged;

		private void itemSelected (int buttonIndex) {

			// OK reads the picker's current row, the one the driver scrolled to, whether or not
			// something was selected before.
			if (buttonIndex == ComboBox.OK)
				highlightedIndex = (int)picker.SelectedRowInComponent (0);

			// The committed index changes, and the event fires, only on OK.
			if (buttonIndex == ComboBox.OK) {
				selectedIndex = highlightedIndex;
				if (ChoiceBoxSelectionChanged != null)
					ChoiceBoxSelectionChanged (this, EventArgs.Empty);
			}
			
			picker.Select (selectedIndex, 0, true);
			// NONE or an index past the end clears the field through setText(""). That call also
			// selects any item whose data reads as an empty string.
			if (selectedIndex == ComboBox.NONE || selectedIndex >= getItemCount ())
				setText ("");
			else
				Text = ((ChoiceBoxItemInternal)vData.elementAt (selectedIndex)).text;
        }

        public IUITextFieldDelegate editDelegate;

        /// <summary>
        /// The rows as the list design names them: their texts (a text changed shows when its row
        /// is chosen), set from a list and chosen by index; its title and how its list closes.
        /// </summary>
        public System.Collections.Generic.List<String> buttons = new System.Collections.Generic.List<String>();
        public UIColor TitleColor { get; set; }
        public Object ReleaseGroup { get; set; }
        public UILabel TitleLabel { get; } = new UILabel();
        public bool ListViewTouchCloses { get; set; }

        public void initUI()
        {
        }

        public void refreshButtonList(String[] list)
        {
            // Each string becomes both the text and the data of an item, and the field is cleared.
            // selectedIndex is not reset here.
            buttons = new System.Collections.Generic.List<String>(list);
            deleteAll();
            Text = "";
            foreach (String text in list)
                append(text, text);
        }

        public void setList(String[] list)
        {
            refreshButtonList(list);
        }

        public void setIndex(int index)
        {
            // The index is checked against the string list, not the Vector; after
            // refreshButtonList both have the same length.
            if (index < buttons.Count)
            {
                setSelectedIndex(index);
                Text = buttons[index];
            }
        }

        public void enable(bool bEnable)
        {
            setEnabled(bEnable);
        }

        public void showPicker()
		{
			// The highlight falls back to the committed row, so an earlier cancelled scroll is not
			// kept.
			highlightedIndex = selectedIndex;
			picker.Select (selectedIndex, 0, true);
			setInputView (bEditable);

		}

        public void setText(String text)
        {
            // Matching is against each item's data string, not its display text, and the first
            // match is selected. The field shows text whether or not anything matched; with no
            // match, selectedIndex keeps its old value. For example, with item ("English", "en"),
            // setText("en") selects row 0 but shows "en".
            int n = getItemCount ();
            string itemData;
            for (int i = 0; i < n; ++i) {
                itemData = ((ChoiceBoxItemInternal)vData.elementAt (i)).data.ToString ();
                if (text != null && text.Equals (itemData)) {
                    picker.Select (i, 0, true);
                    selectedIndex = i;
                    break;
                }
            }

            Text = text;
            this.ReloadInputViews();
        }

        public void setTextColor(int color)
        {
            TextColor = IOSDevice.getColorForColorId(color);
        }

        public void insert(int index, String text, Object obj)
        {
            // Unlike append, insert does not reload the picker's rows.
            vData.insertElementAt(new ChoiceBoxItemInternal(text, obj), index);
        }

        public void insert(int index, Object obj)
        {
            vData.insertElementAt(new ChoiceBoxItemInternal(obj.ToString(), obj), index);
        }

        public void delete(int index)
        {
            vData.removeElementAt(index);
        }

        public object window
        {
            get { return this; }
        }

        public void deleteAll()
        {
            vData.removeAllElements();
        }

        public void setEnabled(bool _bEnabled)
        {
            // bSelectable is false until selectable is set, so before that setEnabled(true) still
            // leaves the field and its button disabled.
            bool bEnabled = _bEnabled && bSelectable;
            Enabled = bEnabled;
            if (null != btnPicker)
                btnPicker.Enabled = bEnabled;
        }

        public void setSelectedIndex(int index)
        {
            picker.Select(index, 0, true);
            selectedIndex = index;
            // NONE clears the text; any other index must be within the items, or elementAt is
            // asked for a missing element.
            Text = selectedIndex == ComboBox.NONE ? "" : ((ChoiceBoxItemInternal)vData.elementAt(index)).text;
            this.ReloadInputViews();
        }

        public void setBackgroundColor(UIColor color)
        {
            BackgroundColor = color;
        }

        public void setVisible(bool bVisible)
        {
            Hidden = !bVisible;
            if (btnPicker != null)
                btnPicker.Hidden = !bVisible;
        }

        void selectPressed(Object a, EventArgs b)
        {
            // itemSelected commits before editing ends, so the delegate receives highlightedIndex
            // already equal to the new selectedIndex.
            itemSelected(ComboBox.OK);
            this.EndEditing(true);
            if (itemSelectedDelegate != null)
            {
                itemSelectedDelegate(this, highlightedIndex, ComboBox.OK);
            }
        }

        void pickerButtonPressed(object sender, EventArgs e)
        {
            // The sender is the button hooked in setupControls.
            btnPicker = (UIButton)sender;
            showPicker();
        }
        void editingBegan(Object sender, EventArgs e)
        {
            showPicker();
        }
        void orientationChanged(object sender, NSNotificationEventArgs args)
        {
            ReloadInputViews();
        }

        /// <summary>
        /// Opens the picker, as a tap on the field does.
        /// </summary>
        public void Open()
        {
            // Becoming first responder first lets the input view chosen by showPicker appear.
            BecomeFirstResponder();
            showPicker();
        }

        public int getItemCount()
        {
            return vData.size();
        }

        public int size()
        {
            return getItemCount();
        }

        public int append(String text, Object obj)
        {
            vData.addElement(new ChoiceBoxItemInternal(text, obj));
            picker.ReloadAllComponents();
            // Returns the new item's index; the third append returns 2.
            return vData.size() - 1;
        }

        public int append(Object obj)
        {
            return append(obj.ToString(), obj);
        }

        public int getSelectedIndex()
        {
            return selectedIndex;
        }

        public Object getSelectedObject()
        {
            // With nothing committed, this returns null instead of indexing the Vector.
            return selectedIndex == ComboBox.NONE ? null : getObject(selectedIndex);
        }

        public String getSelectedString()
        {
            return selectedIndex == ComboBox.NONE ? null : getString(selectedIndex);
        }

        public Object getObject(int index)
        {
            return ((ChoiceBoxItemInternal)vData.elementAt(index)).data;
        }

        public String getString(int index)
        {
            return ((ChoiceBoxItemInternal)vData.elementAt(index)).text;
        }

        public bool isEnabled()
        {
            return Enabled;
        }

        public String getText()
        {
            return Text;
        }

        public bool isVisible()
        {
            return !Hidden;
        }

        public bool requestFocus()
        {
            return BecomeFirstResponder();
        }
    }

    /// <summary>
    /// Indexes and button titles of a combo box's picker.
    /// </summary>
    public static class ComboBox
    {
        /// <summary>
        /// NONE (-1) marks no committed row; OK and CANCEL are the button indexes passed to
        /// itemSelected and the delegate.
        /// </summary>
        public const int NONE = -1;
        public const int OK = 0;
        public const int CANCEL = 1;
        public const string BTN_ONE_DEFAULT = "OK";
        public const string BTN_TWO_DEFAULT = "Cancel";
    }

}
