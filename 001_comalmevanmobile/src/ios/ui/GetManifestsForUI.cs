using System;

using Foundation;
using UIKit;

using com.almevan.mobile.ui;
using com.almevan.mobile.ios.data;

namespace com.almevan.mobile.ios.ui
{
    [Register ("GetManifestsForUI")]
    public class GetManifestsForUI : NavBarState
    {
        //=======================================================
        //
        // Containing components
        //
        //=======================================================

        UINavigationBar _navBar;
        UIScrollView _searchFormView;

        EcChoiceBox _cbDriverRoute;
        UITextField _tfDriverRoute;
        UIButton _btnEnter;

		protected override void initUI ()
        {
            base.initUI();

            _cbDriverRoute.ItemSelected += cbDriverRoute_ItemSelected;
            _btnEnter.TouchUpInside += EnterButton_TouchUpInside;
        }

		protected override void backButtonPressed()
		{
			setStateOutput(EcMessage.Cancel);
		}

        [Outlet]
        UINavigationBar navBar
        {
            set { _navBar = value; }
        }

        [Outlet]
        UIScrollView scrollView
        {
            set { _searchFormView = value; }
        }


        [Outlet]
        EcChoiceBox cbDriverRoute
        {
            set { _cbDriverRoute = value; }
        }

        [Outlet]
        UITextField tfDriverRoute
        {
            set { _tfDriverRoute = value; }
        }

        [Outlet]
        UIButton btnEnter 
        {
            set { _btnEnter = value; }
        }

		private void ReleaseDesignerOutlets ()
		{
			if (_navBar != null) {
				_navBar.Dispose ();
				_navBar = null;
			}
			if (_searchFormView != null) {
				_searchFormView.Dispose ();
				_searchFormView = null;
			}
			if (_cbDriverRoute != null) {
				_cbDriverRoute.Dispose ();
				_cbDriverRoute = null;
			}
			if (_tfDriverRoute != null) {
				_tfDriverRoute.Dispose ();
				_tfDriverRoute = null;
			}
			if (_btnEnter != null) {
				_btnEnter.Dispose ();
				_btnEnter = null;
			}
		}

        /// <summary>
        /// Picking from the list finishes at once with that item; no Enter press is needed.
        /// </summary>
        private void cbDriverRoute_ItemSelected(EcChoiceBox ecChoiceBox, int selectedIndex, int buttonIndex)
        {
			System.Diagnostics.Debug.WriteLine("Route id '" + ecChoiceBox.ItemAtIndex(selectedIndex) + "'");
            var returnValue = new EcMessage(EcMessage.Status.ok);
            returnValue.Data = ecChoiceBox.ItemAtIndex(selectedIndex);
            setStateOutput(returnValue);
		}

        private void EnterButton_TouchUpInside(object sender, EventArgs e)
        {
            Console.WriteLine("OK clicked");

            // An empty field is ignored, so no output is set.
            if (String.IsNullOrEmpty(_tfDriverRoute.Text))
            {
                System.Diagnostics.Debug.WriteLine("no text");
                return;
            }

            string route = _tfDriverRoute.Text;
            System.Diagnostics.Debug.WriteLine("Route id: " + route + ".");

            var returnValue = new EcMessage(EcMessage.Status.ok);
            returnValue.Data = route;
            setStateOutput(returnValue);
        }
    }
}
