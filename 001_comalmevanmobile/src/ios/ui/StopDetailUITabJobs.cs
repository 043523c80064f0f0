using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.Drawing;
using System.Linq;
using CoreGraphics;
using Foundation;
using UIKit;

namespace com.almevan.mobile.ios.ui {
    [Register ("StopDetailUITabJobs")]
    public partial class StopDetailUITabJobs : UIViewController, IListListener, ITabContent {
        private IApplication app;
        private StopDetailUI tabHost;

        private static bool UserInterfaceIdiomIsPhone {
            get { return UIDevice.CurrentDevice.UserInterfaceIdiom == UIUserInterfaceIdiom.Phone; }
        }

        [Outlet]
        UITableView tableView { get; set; }

        [Outlet]
        [GeneratedCode ("iOS Designer", "1.0")]
        EcChoiceBox cbJobJobs { get; set; }

        [Outlet]
        [GeneratedCode ("iOS Designer", "1.0")]
        UILabel lblStopDetailJobsHeader { get; set; }

        class JobsTableViewSource : EcTableViewSource {
            StopDetailUITabJobs tabJobs;

            public JobsTableViewSource (StopDetailUITabJobs ctl) : base (ctl) {
                this.tabJobs = ctl;
            }

            /// <summary>
            /// A job stop's row is its cell.
            /// </summary>
            public override UITableViewCell GetCell (UITableView tableView, NSIndexPath indexPath) {
                com.almevan.mobile.data.JobStopItem jsItem = (com.almevan.mobile.data.JobStopItem)getObject ((int)indexPath.Row);
                StopDetailUITabJobsTableViewCell cell = StopDetailUITabJobsTableViewCell.Create ();
                cell.setValues (jsItem, jsItem);
                return cell;
            }

        }

        [System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public StopDetailUITabJobs (IApplication _app, StopDetailUI _tabhost) : base ("StopDetailUITabJobs", null) {
            app = _app;
            tabHost = _tabhost;
            Title = NSBundle.MainBundle.GetLocalizedString ("Tabs_Jobs", "Jobs");
            TabBarItem.SetTitlePositionAdjustment (new UIOffset (0f, -3f));
            TabBarItem.Image = UIImage.FromBundle ("images/Jobs.png");
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void jobChanged(object sender, JobSelectedEventArgs e)
		{
			ViewController vc = ViewController.instance();
			vc.tracker.trackEvent("Stop Detail", "Job Changed", "", 77);

			Repository repository = vc.model;
			CurrentOnDemandStopVO currentOnDemandStop = vc.model.list<CurrentOnDemandStopVO>("CurrentOnDemandStopVO", true).FirstOrDefault();

			NSString sql = new NSString("SELECT * FROM JobVO WHERE id = ? LIMIT 1");

			int selectedId = Convert.ToInt32(table.rows_[e.RowUsed - 1][0]);

			IDataRow[] jobs = repository.SelectList(sql, false, new Object[] { selectedId }).ToArray();

			if (jobs.Length == 1)
			{
				Object[] parms = {
				   jobs[0].Column("CardMerchAddressID"),
				   jobs[0].Column("CardMerchCity"),
				   jobs[0].Column("CardMerchCompany"),
				   jobs[0].Column("CardMerchDescription"),
				   jobs[0].Column("CardMerchName"),
				   jobs[0].Column("CardMerchPhone"),
				   jobs[0].Column("CardMerchRoom"),
				   jobs[0].Column("CardMerchState"),
				   jobs[0].Column("CardMerchZip"),
				   jobs[0].Column("DueTime"),
				   jobs[0].Column("HideReadyTime"),
				   jobs[0].Column("id"),
				   jobs[0].Column("JobID"),
				   jobs[0].Column("NoteList"),
				   jobs[0].Column("NoteType1List"),
				   jobs[0].Column("NoteType2List"),
				   jobs[0].Column("NoteType3List"),
				   jobs[0].Column("Ordinal"),
				   jobs[0].Column("PackageList"),
				   jobs[0].Column("ReadyTime"),
				   Globals.KEY_STATUS_PENDING,
				   jobs[0].Column("TrackingNoList")};

				NSString sqlCom = new NSString("INSERT INTO CurrentOnDemandStopVO(entityState,CardMerchAddressID,CardMerchCity,CardMerchCompany,CardMerchDisplayText,CardMerchName,CardMerchPhone,CardMerchRoom,CardMerchState,CardMerchZip,DueTime,HideReadyTime,id,JobID,NoteList,NoteType1List,NoteType2List,NoteType3List,Ordinal,PackageList,ReadyTime,StopStatus,TrackingNoList) "
					+ "VALUES(0,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?)");

				repository.Dbcon.Execute(sqlCom, parms);
			}

			Globals.AppGlobals.frontController().refreshDetail(2);

			tabHost.segJobInfo.SelectedSegment = StopDetailUI.TAB_INFO;
			tabHost.tabSelected(StopDetailUI.TAB_INFO);
		}

        [System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void initUI () {
			tableView.TableFooterView = new UIView (CGRect.Empty);
			tableView.Source = new JobsTableViewSource (this);

			ArrayList rows = new ArrayList();
			String[] row;

			row = new String[] { "", "Loading Available Jobs List..." };
			rows.Add(row);
			
			table = new EcTable(rows);

			tableView.ReloadData();

			ViewController vc = ViewController.instance ();
			vc.model = new Repository (vc.Databasefilepath);
			vc.preferences.ShowDetailOK = vc.model.getShowEarlyLateFlag ();
			Repository repository = new Repository (vc.Databasefilepath);

			tabHost.tabInfoOnDemand = new StopDetailUITabInfoOnDemand (tabHost);

			lblStopDetailJobsHeader.Text = Globals.AppGlobals.JobsForStop ();
			lblStopDetailJobsHeader.TextColor = UIColor.White;

			cbJobJobs.cbItems = Constants.EcChoiceBoxItems;
			cbJobJobs.lw_ = this;
			cbJobJobs.tableView_ = tableView;
        }

		public override void DidReceiveMemoryWarning()
		{
			Console.WriteLine("StopDetailUITabJobs.DidReceiveMemoryWarning");

			base.DidReceiveMemoryWarning();
		}

		public override void ViewDidLoad() {
			Console.WriteLine("StopDetailUITabJobs.viewDidLoad");
			base.ViewDidLoad();

			UIButton navbarButton = UIButton.FromType(UIButtonType.RoundedRect);
			navbarButton.Frame = new RectangleF(0, 6f, 280f, 30f);
			navbarButton.TouchUpInside += delegate {
				Globals.AppGlobals.frontController().onSearch(null);
			};

			UIImage image = UIImage.FromFile("bar_button.png");

			if (image != null)
			{
				image = image.StretchableImage(15, 0);
				navbarButton.SetBackgroundImage(image, UIControlState.Normal);
			}

			initUI();
		}

		public void listItemSelected(int row, Object selectedObject) {
			jobChanged(null, new JobSelectedEventArgs(row));
		}

		void ReleaseDesignerOutlets ()
		{
			if (tableView != null) { tableView.Dispose (); tableView = null; }
			if (cbJobJobs != null) { cbJobJobs.Dispose (); cbJobJobs = null; }
			if (lblStopDetailJobsHeader != null) { lblStopDetailJobsHeader.Dispose (); lblStopDetailJobsHeader = null; }
		}
    }
}
