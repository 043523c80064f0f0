using System;
using Foundation;
using UIKit;
using com.almevan.compatibility.java;
using com.almevan.mobile.dotNet;
using CoreAnimation;
using CoreGraphics;
using System.Runtime.CompilerServices;
using com.almevan.mobile.uicommon;

namespace com.almevan.mobile.ios.ui
{
    public class EcTableViewSource : UITableViewSource, IAssociatedObjectList
    {
        protected UITableView associatedTableView;
        protected IListListener listListener;
        protected Vector vListItems;
        protected UIFont font;
        protected UIFont italicFont;
        protected bool bEditable;
        protected bool bShowDetails = false;
        
        internal EcTableViewSource(UITableView _tableView, IListListener _listListener)
        {
            this.associatedTableView = _tableView;
            this.listListener = _listListener;
            // The source holds the Vector returned by the listener, so edits here through insert,
            // move and set act on that same object.
            this.vListItems = _listListener.getListItems();
        }

        /// <summary>
        /// A source whose rows are set later (setData), and one for a listener's rows alone.
        /// </summary>
        protected EcTableViewSource()
        {
            this.vListItems = new Vector();
        }

        internal EcTableViewSource(IListListener _listListener) : this(null, _listListener)
        {
        }

        internal EcTableViewSource(UITableView _tableView, IListListener _listListener, UIFont _font) : this(_tableView, _listListener)
        {
            this.font = _font;
            if (_font != null)
                this.italicFont = UIFont.FromName(_font.FontName + "-Oblique", _font.PointSize);
        }

        internal EcTableViewSource(UITableView _tableView, IListListener _listListener, UIFont _font, bool _bShowDetails) : this(_tableView, _listListener, _font)
        {
            this.bShowDetails = _bShowDetails;
        }

        public override nint RowsInSection(UITableView tableview, nint section)
        {
            return vListItems.size();
        }

        /// <summary>
        /// A cell shows its item's text, with the accessory the listener gives the row.
        /// </summary>
        public override UITableViewCell GetCell(UITableView tableView, NSIndexPath indexPath)
        {
            int row = (int)indexPath.Row;
            object item = vListItems.elementAt(row);
            UITableViewCell cell = new UITableViewCell(bShowDetails ? UITableViewCellStyle.Subtitle : UITableViewCellStyle.Default, "EcTableViewCell");
            cell.TextLabel.Text = ((IListItem)item).getText();
            if (font != null)
                cell.TextLabel.Font = font;
            cell.Accessory = listListener.getCellAccessory(row, item);
            return cell;
        }

        public int append(object obj)
        {
            vListItems.addElement(obj);
            return vListItems.size() - 1;
        }

        public object getObject(int index)
        {
            return vListItems.elementAt(index);
        }

        public int size()
        {
            return vListItems.size();
        }

        public void setEditable(bool _bEditable)
        {
            this.bEditable = _bEditable;
        }
        public void reloadListItems()
        {
            vListItems = listListener.getListItems();
        }

        /// <summary>
        /// The rows are the data's items.
        /// </summary>
        public void setData(System.Collections.Generic.List<object> data)
        {
            vListItems = new Vector();
            vListItems.AddRange(data);
        }

        public void selectRow(UITableView tableView, int row)
        {
            var touchedRow = NSIndexPath.FromRowSection (row, 0);
			tableView.SelectRow(touchedRow, true, UITableViewScrollPosition.None);
        }

        public void setAllChecked(UITableView tableView, bool bChecked)
        {
            // Changing the flags has no visible effect until the ReloadData that follows.
            for (int i = 0; i < vListItems.size(); i++)
                ((IListItem)vListItems.elementAt(i)).setChecked(bChecked);

            tableView.ReloadData();
        }

        /**
         * Message send to <code>EcTableViewSource.listListener (<code>IListListener</code>)</code> with selected item
         */
        public override void RowSelected(UITableView tableView, NSIndexPath indexPath)
        {
            int row = (int)indexPath.Row;
            // In non-editable mode a tap selects an item; in editable mode it only toggles the
            // checkmark on the cell and leaves the item's checked flag as is.
            if (!bEditable)
            {
                // lets go ahead and blow up if hte array is too small, it means out code is broken and have to figure out
                // why we deliver a selectname to a list with fewer slots
                IListItem listItem = (IListItem)vListItems.elementAt(row);
                this.doInvokeOnMainThread("EcTableViewSource.RowSelected", () => listListener.listItemSelected(row, listItem));
            }
            else
            {
                // Cells with any other accessory type are left unchanged.
                if (tableView.CellAt(indexPath).Accessory == UITableViewCellAccessory.Checkmark)
                {
                    tableView.CellAt(indexPath).Accessory = UITableViewCellAccessory.None;
                }
                else if (tableView.CellAt(indexPath).Accessory == UITableViewCellAccessory.None)
                {
                    tableView.CellAt(indexPath).Accessory = UITableViewCellAccessory.Checkmark;
                }
            }
        }

        public override void MoveRow(UITableView tableView, NSIndexPath sourceIndexPath, NSIndexPath destinationIndexPath)
        {
            // The rows are moved as the table shows them; the move is reported through
            // listItemSelected with the source row as index and the destination row boxed as the
            // item.
            move((int)sourceIndexPath.Row, (int)destinationIndexPath.Row);
            listListener.listItemSelected((int)sourceIndexPath.Row, (int)destinationIndexPath.Row);
        }

        public void insert(int index, object obj)
        {
            // update the array
            vListItems.insert(index, (IListItem)obj);
        }

        public void move(int fromIndex, int toIndex)
        {
            // Moving to the same index is skipped, since removing then inserting would be
            // redundant.
            if (fromIndex != toIndex)
            {
                object obj = vListItems.elementAt(fromIndex);
                vListItems.removeAt(fromIndex);
                vListItems.insert(toIndex, obj);
            }
        }

        public void set(int index, object obj)
        {
            vListItems.setElementAtValue(index, (IListItem)obj);
        }
    }
}
