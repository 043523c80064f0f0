using System;
using Foundation;
using UIKit;

using com.almevan.compatibility.java;
using com.almevan.mobile.data;
using com.almevan.mobile.ui;
using com.almevan.mobile.driver.address.capture;

namespace com.almevan.mobile.ios.ui
{
    /// <summary>
    /// Signature capture (SIGNATURE_CAPTURE_STATE), entered with the state that asks for the
    /// signature: its tabs are the signature pad (Sign), the stop's Info and the documents to scan
    /// (Docs). Done gives the signature back to the state that asked, as its input; Clear wipes
    /// the pad, Decline asks to go back without a signature.
    /// </summary>
    [Register("SignatureCaptureUI")]
    public class SignatureCaptureUI : NavBarState, ITabController
    {
        public const int TAB_SIGN = 0;
        public const int TAB_INFO = 1;
        public const int TAB_DOCS = 2;

        private SignatureCaptureHandler dataHandler;
        private SignatureCaptureUITabInfo tabInfo;
        private SignatureCaptureUITabDocs tabDocs;
        private SignaturePad signaturePad;
        private int askingStateID;

        /// <summary>
        /// Set when a document type's description shows with the pad, after a document scan.
        /// </summary>
        internal bool showDocTypeDescription;

        private class TabBarDelegate : UITabBarDelegate
        {
            private SignatureCaptureUI host;

            internal TabBarDelegate(SignatureCaptureUI host)
            {
                this.host = host;
            }

            public override void ItemSelected(UITabBar tabbar, UITabBarItem item)
            {
                host.selectTab((int)item.Tag);
            }
        }

        protected override void createDataHandler()
        {
            dataHandler = new SignatureCaptureHandler();
        }

        protected override void initUI()
        {
            initUI(navBar);
            tabInfo = new SignatureCaptureUITabInfo(this);
            tabDocs = new SignatureCaptureUITabDocs(app, this);
            signaturePad = new SignaturePad();
            signaturePad.CreateNewSignaturePad(lblHeader, sigPadView, tvFooter);
            tabBar.Delegate = new TabBarDelegate(this);
            btnClear.TouchUpInside += (sender, e) => dataHandler.clearSignaturePad(signaturePad);
            btnDecline.TouchUpInside += (sender, e) => dataHandler.declineToSign(stateConfig, stateOutput, this, signaturePad);
            btnDone.TouchUpInside += (sender, e) => done();
        }

        /// <summary>
        /// Entered with the asking state's ID: the signature is for the POD's job stops, or over a
        /// document for the stop's; the output holds a place for each of them and, last, the
        /// signature. Confirming a decline goes back to the asking state with an empty signature.
        /// </summary>
        public override void enterState(Object stateInput)
        {
            base.enterState(stateInput);
            askingStateID = (int)stateInput;
            dataHandler.createEventHandler.stopitem = app.getData().getCurrentStop();
            dataHandler.createEventHandler.jobHandler.jobstops = askingStateID == StateMachine.POD_STATE ? new PodHandler(this).getPodJobStops() : dataHandler.createEventHandler.stopitem.vJobStops;
            stateOutput = new Object[dataHandler.createEventHandler.jobHandler.jobstops.size() + 1];
            stateConfig = new Object[] { new BrightpointHandler(data => app.transitionState(this, askingStateID, "")) };
            signaturePad.clear();
            selectTab(TAB_SIGN);
        }

        /// <summary>
        /// Done: the handler takes the signature on the pad as it is now (a decline cancelled
        /// leaves none); one long enough goes back to the state that asked.
        /// </summary>
        private void done()
        {
            Object[] output = (Object[])stateOutput;
            output[output.Length - 1] = null;
            dataHandler.transition(stateConfig, stateOutput, signaturePad.getData(), this);
            if (output[output.Length - 1] != null)
                app.transitionState(this, askingStateID, output[output.Length - 1]);
        }

        public void selectTab(int tabIndex)
        {
            tabBar.SelectedItem = tabBar.Items[tabIndex];
            setCurrentTab(tabIndex, tabIndex == TAB_SIGN ? podView : tabIndex == TAB_INFO ? tabInfo.View : tabDocs.View, null);
        }

        /// <summary>
        /// Shows the tab's view in the content view; the Info tab shows the stop and its job stops.
        /// </summary>
        public void setCurrentTab(int tab, UIView view, Object data)
        {
            foreach (UIView shown in contentView.Subviews)
                shown.RemoveFromSuperview();
            contentView.AddSubview(view);
            if (tab == TAB_INFO)
                showInfo();
        }

        private void showInfo()
        {
            StopItem stop = app.getData().getCurrentStop();
            String jobs = "";
            int pieces = 0;
            float cod = 0;
            foreach (JobStopItem jsitem in dataHandler.createEventHandler.jobHandler.jobstops)
            {
                jobs += (jobs.Length > 0 ? ", " : "Jobs: ") + jsitem.JobNumber;
                pieces += jsitem.vPieces.size();
                cod += jsitem.CodAmount;
            }
            String[] lines = { stop.name, stop.streetNumber + " " + stop.streetName, stop.city + " " + stop.postalCode, jobs, "Pieces: " + pieces, "COD: " + (cod > 0 ? cod.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) : "") };
            for (int i = 1; i <= lines.Length; ++i)
                ((UILabel)tabInfo.View.ViewWithTag(i)).Text = lines[i - 1];
        }

        /// <summary>
        /// The job stop a document photographed goes with: the POD's first, or over a document the
        /// one of the document's order (the stop's last document viewed).
        /// </summary>
        internal JobStopItem docJobStop()
        {
            Vector vViewed = dataHandler.createEventHandler.stopitem.vViewedOrderDocs;
            return (JobStopItem)dataHandler.createEventHandler.jobHandler.jobstops.Find(js => askingStateID == StateMachine.POD_STATE
                || ((JobStopItem)js).OrderNumber == ((OrderDocItem)vViewed.elementAt(vViewed.size() - 1)).orderNumber);
        }

        /// <summary>
        /// The views that mark the documents required; this screen lists them on its Docs tab.
        /// </summary>
        internal void setRequiredImageViewsVisible(bool bVisible)
        {
        }

        /// <summary>
        /// Back: the asking state gets this screen's output, with no signature in it.
        /// </summary>
        protected override void backButtonPressed()
        {
            app.transitionState(this, askingStateID, stateOutput);
        }

        [Outlet]
        UINavigationBar navBar { get; set; }

        [Outlet]
        UITabBar tabBar { get; set; }

        [Outlet]
        UIView contentView { get; set; }

        /// <summary>
        /// The Sign tab: the pad between its title and footer, and its buttons.
        /// </summary>
        [Outlet]
        internal UIView podView { get; set; }

        [Outlet]
        UILabel lblHeader { get; set; }

        [Outlet]
        UIView sigPadView { get; set; }

        [Outlet]
        UITextView tvFooter { get; set; }

        [Outlet]
        UIButton btnClear { get; set; }

        [Outlet]
        UIButton btnDecline { get; set; }

        [Outlet]
        UIButton btnDone { get; set; }
    }

    /// <summary>
    /// The rest of the Docs tab: the document types as its list, a row a section; a photo of a
    /// document becomes an order document to send once the stop is complete.
    /// </summary>
    public partial class SignatureCaptureUITabDocs
    {
        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
            initUI();
        }

        public Vector getListItems()
        {
            return new Vector(ApplicationData.sharedApplicationData().hDocumentTypes.Keys);
        }

        public UITableViewCellAccessory getCellAccessory(int row, Object item)
        {
            return UITableViewCellAccessory.None;
        }

        /// <summary>
        /// The photo of the document taken: it goes with the order of its job stop, and its row is
        /// checked.
        /// </summary>
        private void onPhotoCapturedEvent(Object sender, EventArgs e)
        {
            ApplicationData appData = ApplicationData.sharedApplicationData();
            String docType = null;
            foreach (Object type in hDocsViewed.Keys)
                if (hDocsViewed.get(type).Equals(appData.lastPhotoFile.getAbsolutePath()))
                    docType = (String)type;
            JobStopItem jsitem = tabHost.docJobStop();
            JobInfo job = (JobInfo)appData.vJobInfo.Find(j => ((JobInfo)j).JobID == jsitem.JobID);
            lock (appData.vDocsToSendLock)
                appData.vPendingDocsToSend.addElement(new OrderDocItem(appData.lastPhotoFile.getAbsolutePath(), job.OrderID, docType) { orderNumber = jsitem.OrderNumber });
            setDocsViewedChecked();
            tabHost.selectTab(SignatureCaptureUI.TAB_DOCS);
        }
    }

    /// <summary>
    /// A table of the items in the order given (the Docs tab gives its types already reversed),
    /// one a section, whose rows tell their listener when tapped.
    /// </summary>
    public class ListViewSource : UITableViewSource
    {
        private Vector vItems;
        private IListListener listener;

        public ListViewSource(Vector vItems, IListListener listener)
        {
            this.vItems = vItems;
            this.listener = listener;
        }

        public override nint NumberOfSections(UITableView tableView)
        {
            return vItems.size();
        }

        public override nint RowsInSection(UITableView tableview, nint section)
        {
            return 1;
        }

        public override UITableViewCell GetCell(UITableView tableView, NSIndexPath indexPath)
        {
            UITableViewCell cell = new UITableViewCell(UITableViewCellStyle.Default, "ListViewCell");
            cell.TextLabel.Text = vItems.elementAt((int)indexPath.Section).ToString();
            return cell;
        }

        public override void RowSelected(UITableView tableView, NSIndexPath indexPath)
        {
            listener.listItemSelected((int)indexPath.Section, vItems.elementAt((int)indexPath.Section));
        }
    }
}

namespace com.almevan.mobile.ios
{
    /// <summary>
    /// The app keeps the documents viewed on the signature capture screen, by type.
    /// </summary>
    public partial class LandeVo : driver.address.capture.SignatureCaptureActivity
    {
        public Hashtable hDocsViewed { get; set; }
    }
}
