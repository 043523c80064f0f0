/*
 * A text field that shows a picker wheel instead of a keyboard and lists text and data pairs, with
 * a toolbar above the wheel holding two buttons around a title. The items live in vData, and
 * PickerHandler reads the row count and row titles from it, so every change to vData is followed
 * by ReloadAllComponents. Scrolling the wheel only copies a row's text into the field. The first
 * button copies the wheel's row into selectedIndex and notifies the listeners, while the second
 * ends editing and reports the index unchanged. Most of the remaining members are alternate names
 * for the same few operations.
 */
using System;
using System.Linq;

using Foundation;
using UIKit;
using CoreGraphics;

using com.almevan.mobile.dotNet;
using com.almevan.compatibility.java;
using com.almevan.mobile.ui;

namespace com.almevan.mobile.ios.ui
{
    /// <summary>
    /// Register exposes the class to the Objective-C runtime under this name, so a storyboard or
    /// XIB can create it; that path goes through the IntPtr constructor.
    /// </summary>
    [Register("EcChoiceBox")]
    public class EcChoiceBox : UITextField, IChoiceBox, IFocusable, IVisibility
    {
        /// <summary>
        /// buttonIndex is ComboBox.OK or ComboBox.CANCEL, the values the two toolbar buttons pass
        /// to itemSelected.
        /// </summary>
        public delegate void ItemSelected(EcChoiceBox choiceBox, int selectedIndex, int buttonIndex);

        /// <summary>
        /// Runs last in itemSelected, after every event, for both buttons.
        /// </summary>
        ItemSelected itemSelectedCallback;
        public ItemSelected itemSelectedDelegate {
            set { itemSelectedCallback = value; }
        }
        /// <summary>
        /// The label starts from the ComboBox default. A value set later appears only on toolbars
        /// built afterwards by setButtons, not on the toolbar made in setupControls.
        /// </summary>
        string btnOneLabel = ComboBox.BTN_ONE_DEFAULT;
        public string btnOneText
        {
            set { btnOneLabel = value; }
        }
        string btnTwoLabel = ComboBox.BTN_TWO_DEFAULT;
        public string btnTwoText
        {
            set { btnTwoLabel = value; }
        }
        /// <summary>
        /// The title is null until it is set. It shows as the plain middle toolbar item that has no
        /// action.
        /// </summary>
        string popupTitleLabel;
        public string popupTitle
        {
            set { popupTitleLabel = value; }
        }
        public bool selectable
        {
            set { bSelectable = value; }
        }

        /// <summary>
        /// Pairs the text shown in the wheel with the caller's object, which getObject returns.
        /// </summary>
        private class ChoiceBoxItemInternal
        {
            internal string text;
            internal object data;

            internal ChoiceBoxItemInternal(string text, object data)
            {
                this.text = text;
                this.data = data;
            }
        }

        /// <summary>
        /// Holds only ChoiceBoxItemInternal entries, and an entry's index in vData is its picker
        /// row.
        /// </summary>
        Vector vData;
        /// <summary>
        /// Starts at 0 even while the box is empty. It changes only through the OK button or
        /// setSelectedIndex.
        /// </summary>
        internal int selectedIndex;
        internal int highlightedIndex;
        private bool bSelectable;
        UIPickerView picker;
        UIToolbar doneToolbar;
        UIBarButtonItem btnOne;
        UIBarButtonItem btnTwo;
        EventHandler selectHandler;
        EventHandler cancelHandler;
        NSObject orientationNotification;

        private class PickerHandler : UIPickerViewModel
        {
            private EcChoiceBox ecChoiceBox;

            internal PickerHandler(EcChoiceBox _ecChoiceBox)
            {
                this.ecChoiceBox = _ecChoiceBox;
            }

            /// <summary>
            /// Reads the count live, which is why every change to vData reloads the picker.
            /// </summary>
            public override nint GetRowsInComponent(UIPickerView pickerView, nint component)
            {
                return ecChoiceBox.vData.size();
            }

            public override string GetTitle(UIPickerView pickerView, nint row, nint component)
            {
                return ((ChoiceBoxItemInternal)ecChoiceBox.vData.elementAt((int)row)).text;
            }

            /// <summary>
            /// Selecting a row only updates the text; the first button commits the row as the
            /// selection.
            /// </summary>
            public override void Selected(UIPickerView picker, nint row, nint component)
            {
                // The row must be within vData, whose size is the picker's row count.
                ChoiceBoxItemInternal selectedItem = (ChoiceBoxItemInternal)ecChoiceBox.vData.elementAt((int)row);
                ecChoiceBox.Text = selectedItem.text;
            }
        }

        /// <summary>
        /// Both constructors run setupControls, so every box has its picker, toolbar and rotation
        /// observer from the start.
        /// </summary>
        public EcChoiceBox() : base()
        {
            this.setupControls();
        }
        
        /// <summary>
        /// Used when the native side creates the view, for example from a storyboard.
        /// </summary>
        public EcChoiceBox(IntPtr ptr) : base(ptr)
        {
            setupControls();
        }

        private void setupControls()
        {
            vData = new Vector();

            picker = new UIPickerView();
            picker.Model = new PickerHandler(this);

            // These two button objects are kept in fields and reused by orientationChanged.
            btnOne = new UIBarButtonItem(btnOneLabel, UIBarButtonItemStyle.Done, btnOneClicked);
            btnTwo = new UIBarButtonItem(btnTwoLabel, UIBarButtonItemStyle.Done, btnTwoClicked);
            // The toolbar has a fixed frame of 320 by 44 points.
            doneToolbar = new UIToolbar(new CGRect(0.0f, 0.0f, 320.0f, 44.0f));
            doneToolbar.Items = new UIBarButtonItem[] {
                btnOne,
                new UIBarButtonItem(popupTitleLabel, UIBarButtonItemStyle.Plain, null),
                btnTwo
            };
            // When the field becomes first responder, the picker appears in place of the keyboard
            // and the toolbar sits above it.
            this.InputView = this.picker;
            this.InputAccessoryView = this.doneToolbar;

            // The observer token is kept only so it is not lost; it is never released.
            orientationNotification = UIDevice.Notifications.ObserveOrientationDidChange(orientationChanged);
        }

        /// <summary>
        /// Builds new buttons from the current labels and title and installs them in a fresh
        /// toolbar. The btnOne and btnTwo fields keep the buttons made in setupControls.
        /// </summary>
        private void setButtons()
        {
            UIBarButtonItem btnItemOne = new UIBarButtonItem(btnOneLabel, UIBarButtonItemStyle.Done, btnOneClicked);
            UIBarButtonItem btnItemTwo = new UIBarButtonItem(btnTwoLabel, UIBarButtonItemStyle.Done, btnTwoClicked);
            
            var newToolbar = new UIToolbar();
            newToolbar.Items = new UIBarButtonItem[] {
                btnItemOne,
                new UIBarButtonItem(popupTitleLabel, UIBarButtonItemStyle.Plain, null),
                btnItemTwo
            };
            this.InputAccessoryView = newToolbar;
        }

        /// <summary>
        /// Notifies listeners in a fixed order: OnSelectItem, dialogSelectedEventListener, then on
        /// OK only ChoiceBoxSelectionChanged, jobListener and lw_, and finally
        /// itemSelectedCallback.
        /// </summary>
        private void itemSelected(int buttonIndex)
        {
            // A toolbar button ends the picking.
            this.EndEditing(true);
            // Only OK reads the wheel. After CANCEL, selectedIndex keeps its earlier value even if
            // the wheel was scrolled.
            if (buttonIndex == ComboBox.OK)
                selectedIndex = (int)picker.SelectedRowInComponent(0);
            if (OnSelectItem != null)
                OnSelectItem(this, selectedIndex, buttonIndex);
            if (dialogSelectedEventListener != null)
                dialogSelectedEventListener(this, selectedIndex, buttonIndex);
            if (buttonIndex == ComboBox.OK && ChoiceBoxSelectionChanged != null)
                ChoiceBoxSelectionChanged(this, EventArgs.Empty);
            // A job box tells its tab the job chosen, and a list's box selects its row.
            if (buttonIndex == ComboBox.OK && jobListener != null)
                jobListener.jobChanged(this, new JobSelectedEventArgs(selectedIndex));
            // Passes getSelectedObject, the data object of the row just committed.
            if (buttonIndex == ComboBox.OK && lw_ != null)
                lw_.listItemSelected(selectedIndex, getSelectedObject());
            if (this.itemSelectedCallback != null)
            {
                itemSelectedCallback(this, selectedIndex, buttonIndex);
                return;
            }
        }

        /// <summary>
        /// Inserting into an empty box shows that item's text at once, which matches
        /// selectedIndex's starting value of 0.
        /// </summary>
        public void insert(int index, string text, object obj)
        {
            vData.insert(index, new ChoiceBoxItemInternal(text, obj));
            picker.ReloadAllComponents();
            if (vData.size() == 1)
            {
                Text = text;
            }
        }

        /// <summary>
        /// Indexes at or past the end are ignored. Text and selectedIndex are left as they were.
        /// </summary>
        public void delete(int index)
        {
            if (index < vData.size())
                vData.remove(index);
            picker.ReloadAllComponents();
        }

        /// <summary>
        /// Returns the box itself.
        /// </summary>
        public object window
        {
            get { return this; }
        }

        public void deleteAll()
        {
            vData.removeAllElements();
            // No row is shown once the rows are gone.
            Text = "";
            picker.ReloadAllComponents();
        }

        /// <summary>
        /// Sets Enabled and UserInteractionEnabled together, so a disabled box also ignores
        /// touches.
        /// </summary>
        public void setEnabled(bool _bEnabled)
        {
            UserInteractionEnabled = this.Enabled = _bEnabled;
        }

        /// <summary>
        /// A negative index is ignored. Otherwise the field text and the wheel are updated without
        /// animation and without raising any selection event.
        /// </summary>
        public void setSelectedIndex(int index)
        {
            if (index > -1)
            {
                selectedIndex = index;
                ChoiceBoxItemInternal selectedItem = (ChoiceBoxItemInternal)vData.elementAt(selectedIndex);
                Text = selectedItem.text;
                picker.Select(selectedIndex, 0, false);
            }
        }

        public void insert(int index, object obj)
        {
            insert(index, obj.ToString(), obj);
        }

        /// <summary>
        /// Returns the new item's index. For example, with 2 items the new one goes to index 2 and
        /// 2 is returned.
        /// </summary>
        public int append(string text, object obj)
        {
            insert(vData.size(), text, obj);
            return vData.size() - 1;
        }

        public int append(object obj)
        {
            return append(obj.ToString(), obj);
        }

        public int getSelectedIndex()
        {
            return selectedIndex;
        }

        /// <summary>
        /// On an empty box selectedIndex is still 0, so there is no row to read.
        /// </summary>
        public object getSelectedObject()
        {
            return getObject(selectedIndex);
        }

        public string getSelectedString()
        {
            return getString(selectedIndex);
        }

        public object ItemAtIndex(int index)
        {
            return getObject(index);
        }

        public object getObject(int index)
        {
            return ((ChoiceBoxItemInternal)vData.elementAt(index)).data;
        }

        public string getString(int index)
        {
            return ((ChoiceBoxItemInternal)vData.elementAt(index)).text;
        }

        public bool isEnabled()
        {
            return Enabled;
        }

        public int size()
        {
            return vData.size();
        }

        public bool requestFocus()
        {
            return BecomeFirstResponder();
        }

        public bool isVisible()
        {
            return !Hidden;
        }

        public void setText(string text)
        {
            Text = text;
        }

        /// <summary>
        /// Expects a packed 0xRRGGBB value and always sets full opacity. For example, 0x336699
        /// becomes red 0x33, green 0x66 and blue 0x99.
        /// </summary>
        public void setTextColor(int color)
        {
            TextColor = UIColor.FromRGBA((color >> 16) & 0xFF, (color >> 8) & 0xFF, color & 0xFF, 0xFF);
        }

        public void setBackgroundColor(UIColor color)
        {
            BackgroundColor = color;
        }

        /// <summary>
        /// False when the box takes no typing, only a choice from its list.
        /// </summary>
        public bool isEditable;

        /// <summary>
        /// Raised when a toolbar button ends the picking, and when a row is chosen.
        /// </summary>
        public event ItemSelected OnSelectItem;

        /// <summary>
        /// The other design's name of the selection event.
        /// </summary>
        public delegate void dialogSelectedEventHandler(EcChoiceBox choiceBox, int selectedIndex, int buttonIndex);
        /// <summary>
        /// Raised at the same point and with the same arguments as OnSelectItem.
        /// </summary>
        public event dialogSelectedEventHandler dialogSelectedEventListener;
        /// <summary>
        /// Raised only when OK commits a row.
        /// </summary>
        public event EventHandler ChoiceBoxSelectionChanged;

        /// <summary>
        /// The row that says no (the last), and the row shown, by index.
        /// </summary>
        /// <summary>
        /// The box as a picker: its text field, whether the driver changed it, its rows from a
        /// list, and the handler of its changes.
        /// </summary>
        public UITextField textField
        {
            // Returns the box itself.
            get { return this; }
        }

        /// <summary>
        /// Returns the box itself.
        /// </summary>
        public EcChoiceBox fldValue
        {
            get { return this; }
        }

        /// <summary>
        /// Set to true by the handler from setWatchTextChange when OK commits a row. No shown code
        /// resets it.
        /// </summary>
        public bool slimPickerChanged;

        /// <summary>
        /// buttonIndex is not used. Indexes at or past the end are skipped, and negative ones are
        /// skipped by setSelectedIndex.
        /// </summary>
        public void setSelectedIndex(int index, int buttonIndex)
        {
            if (index < size())
                setSelectedIndex(index);
        }

        /// <summary>
        /// A null array leaves the box empty. Each string serves as both the text and the data.
        /// </summary>
        public void setItemsAsString(string[] items)
        {
            clearItems();
            if (items != null)
                foreach (string item in items)
                    addItem(item);
        }

        /// <summary>
        /// A row chosen (OK) goes to the handler, with the event data, the key and the row's text.
        /// </summary>
        public void setWatchTextChange(NSString selector, NSMutableDictionary eventData, string key, DAC.Core.Constants.NotificationEvent handler)
        {
            // Each call adds another subscription, so calling it twice runs the handler twice per
            // OK.
            OnSelectItem += (cb, index, buttonIndex) =>
            {
                if (buttonIndex == ComboBox.OK)
                {
                    slimPickerChanged = true;
                    handler(this, new EventDataV2(eventData, key, getSelectedString()));
                }
            };
        }

        /// <summary>
        /// The last row's index, or -1 when the box is empty.
        /// </summary>
        public int NegativeChoice
        {
            get { return size() - 1; }
        }

        public int CurrentValue
        {
            get { return getSelectedIndex(); }
            set { setSelectedIndex(value); }
        }

        /// <summary>
        /// The other designs' names: the rows are set from a list, a row chosen by index.
        /// </summary>
        public void initUI(Object config)
        {
        }

        /// <summary>
        /// Same as setItemsAsString, except that list must not be null.
        /// </summary>
        public void refreshButtonList(string[] list)
        {
            clearItems();
            foreach (string text in list)
                addItem(text);
        }

        public void setIndex(int index)
        {
            // An empty box, as a list with nothing in it yet, has no row to select.
            if (index < vData.size())
                setSelectedIndex(index);
        }

        public void enable(bool bEnable)
        {
            setEnabled(bEnable);
        }

        public void Disable()
        {
            setEnabled(false);
        }

        public void Enable()
        {
            setEnabled(true);
        }

        /// <summary>
        /// The box is its own text field.
        /// </summary>
        public UITextField tfField
        {
            get { return this; }
        }

        public void clearItems()
        {
            deleteAll();
        }

        public void addItem(string text)
        {
            append(text, text);
        }

        /// <summary>
        /// Sets Alpha together with Hidden, so isVisible follows Hidden.
        /// </summary>
        public void setVisible(bool bVisible)
        {
            Alpha = bVisible ? 1.0f : 0f;
            Hidden = !bVisible;
        }

        /// <summary>
        /// The texts of the rows, in their order.
        /// </summary>
        public string[] buttons
        {
            // Built fresh on each read from vData's current order.
            get
            {
                string[] texts = new string[vData.size()];
                for (int i = 0; i < texts.Length; ++i)
                    texts[i] = getString(i);
                return texts;
            }
        }

        private void btnOneClicked(object sender, EventArgs e)
        {
            this.itemSelected(ComboBox.OK);
        }

        private void btnTwoClicked(object sender, EventArgs e)
        {
            this.itemSelected(ComboBox.CANCEL);
        }

        //
        // The job boxes of the stop detail's tabs
        //
        public const int MODE_NORMAL = 0;
        /// <summary>
        /// Shared by all boxes and taken from EcBaseView when the class initializes.
        /// </summary>
        public static readonly WrapCore wrapCore = EcBaseView.wrapCore;
        int mode;
        /// <summary>
        /// Only one job listener is held; AddJobListener replaces the previous one.
        /// </summary>
        IJobListener jobListener;

        /// <summary>
        /// The list the box's rows stand for, and its table.
        /// </summary>
        public IListListener lw_;
        /// <summary>
        /// Holds the table view for the list this box stands for.
        /// </summary>
        public UITableView tableView_;

        /// <summary>
        /// The box's mode, and the title its picker shows over the controller given.
        /// </summary>
        public void init(int mode, UIViewController parent, string title)
        {
            // Applies the title through the popupTitle setter, then rebuilds the toolbar so the
            // title and current labels appear.
            this.mode = mode;
            popupTitle = title;
            setButtons();
        }

        /// <summary>
        /// Applies only the row height, the text colour and the point size, which selects the
        /// system font. The other arguments are not used.
        /// </summary>
        public void initAttributes(nfloat rowHeight, UIFont labelFont, UIFont textFont, UIColor labelColor, UIImage requiredImage,
                                   object labelStyle, object textStyle, object requiredStyle, UIColor textColor, nfloat textPointSize)
        {
            Frame = new CGRect(Frame.X, Frame.Y, Frame.Width, rowHeight);
            TextColor = textColor;
            Font = UIFont.SystemFontOfSize(textPointSize);
        }

        /// <summary>
        /// Changes only the width and keeps the origin and height.
        /// </summary>
        public void setAutoLayout(nfloat width)
        {
            Frame = new CGRect(Frame.X, Frame.Y, width, Frame.Height);
        }

        public void AddJobListener(IJobListener listener)
        {
            jobListener = listener;
        }

        /// <summary>
        /// The B2 scanning hardware's SDK reads into the box; this device has none.
        /// </summary>
        public void setB2SDK(object service, object exam)
        {
        }

        /// <summary>
        /// Each item's text comes from its ToString, and the item itself is kept as the data.
        /// </summary>
        public void setChoiceList(Vector vItems)
        {
            deleteAll();
            foreach (object item in vItems)
                append(item);
        }

        public Vector cbItems
        {
            set { setChoiceList(value); }
        }

        /// <summary>
        /// Rotation notifications can arrive off the main thread, so the toolbar is rebuilt on the
        /// main thread. The new toolbar is 200 points wide and reuses the buttons made in
        /// setupControls.
        /// </summary>
        private void orientationChanged(object sender, NSNotificationEventArgs args)
        {
            this.doInvokeOnMainThread("EcChoiceBox.orientationChanged", () => {
                var newToolbar = new UIToolbar(new CGRect(0.0f, 0.0f, 200.0f, 44.0f));
                newToolbar.Items = new UIBarButtonItem[] {
                    btnOne,
                    new UIBarButtonItem(popupTitleLabel, UIBarButtonItemStyle.Plain, null),
                    btnTwo
                };
                this.InputAccessoryView = newToolbar;
            });
        }
    }
}
