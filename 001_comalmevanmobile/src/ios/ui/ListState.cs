using UIKit;

using com.almevan.compatibility.java;
using com.almevan.mobile.dotNet;

using com.almevan.mobile.ui;

namespace com.almevan.mobile.ios.ui
{
    /**
     * Joint base class for states with <code>TableView</code> and anavigation bar with optionally Barcode scanner
     */
    public abstract class ListState : NavBarBarcodeState, IListListener
    {
        /**
         * Implements <code>IListListener</code> method to populate an <code>EcTableViewSource</code> passed in <code>initUI</code>
         */
        public abstract Vector getListItems();

        /**
         * Implements <code>IListListener</code> method to interact with an <code>EcTableViewSource</code> passed in <code>initUI</code>
         */
        public virtual void listItemSelected(int index, object item) { }

        /**
         * Rows show no accessory unless the state gives one
         */
        public virtual UITableViewCellAccessory getCellAccessory(int row, object item)
        {
            return UITableViewCellAccessory.None;
        }

        /**
         * If the <code>TableView</code> and <code>NavigationBar</code> require non-default behavior in this state then
         * this method should be overridden
         */
        protected virtual void initUI(UITableView tableView, UINavigationBar navBar)
        {
            // These overloads default the font to null and details to false.
            this.initUI(tableView, navBar, null, false);
        }
        protected virtual void initUI(UITableView tableView, UINavigationBar navBar, bool bShowDetails)
        {
            this.initUI(tableView, navBar, null, bShowDetails);
        }
        protected virtual void initUI(UITableView tableView, UINavigationBar navBar, UIFont font)
        {
            this.initUI(tableView, navBar, font, false);
        }
        protected virtual void initUI(UITableView tableView, UINavigationBar navBar, UIFont font, bool bShowDetails)
        {
            // The navigation bar is set up before the table gets its source.
            base.initUI(navBar);

            // The listener passed is this state, so the source reads its items from getListItems.
            EcTableViewSource tableSource = new EcTableViewSource(tableView, this, font, bShowDetails);          // need better way to pass the tableSource to each UI widget
            tableView.Source = tableSource;
            tableView.ReloadData();
        }

        /**
         * Editable lists (where the items can be checked and unchecked with batch operations) must implement this method
         * 
         * @param _bEditable <code>true</code> if the list items can be marked/unmared
         */
        public void setEditable(UITableView tableView, bool _bEditable)
        {
            // The cast assumes tableView.Source was set by initUI; any other source type throws
            // InvalidCastException.
            EcTableViewSource tableSource = (EcTableViewSource)tableView.Source;
            tableSource.setEditable(_bEditable);
        }

        /**
         * Reloads the items of the <code>EcTableViewSource</code> passed in <code>initUI</code>
         */
        public virtual void reloadList(UITableView tableView)
        {
            EcTableViewSource tableSource = (EcTableViewSource)tableView.Source;
            // The items are refreshed first and the table is redrawn on the main thread
            // afterwards, so the new rows are what ReloadData reads.
            tableSource.reloadListItems();
            this.doInvokeOnMainThread("ListState.reloadList", () => tableView.ReloadData());
        }
    }
}
