using System;

using Foundation;
using UIKit;

using com.almevan.mobile.ui;
using com.almevan.mobile.data;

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

            initUI(_navBar);
            // The box's rows are the kinds of value, in the order of ApplicationData.MANIFESTS_FOR_*.
            _cbDriverRoute.append("Driver ID", ApplicationData.MANIFESTS_FOR_DRIVER_ID);
            _cbDriverRoute.append("Driver code", ApplicationData.MANIFESTS_FOR_DRIVER_CODE);
            _cbDriverRoute.append("Route name", ApplicationData.MANIFESTS_FOR_ROUTE_NAME);
            _cbDriverRoute.setSelectedIndex(ApplicationData.MANIFESTS_FOR_DRIVER_ID);
            _cbDriverRoute.itemSelectedDelegate = cbDriverRoute_ItemSelected;
            _btnEnter.TouchUpInside += EnterButton_TouchUpInside;
        }

		protected override void backButtonPressed()
		{
			setStateOutput(EcMessage.Cancel);
		}

        /// <summary>
        /// The screen's result is handed on at once: the server lists the manifests for the kind
        /// the box shows and the value typed; Cancel goes back to the menu.
        /// </summary>
        public override void setStateOutput(object output)
        {
            // Not kept: the machine would read a kept output as the menu's redirect.
            if (((EcMessage)output).status == EcMessage.Status.cancel)
                app.transitionState(this, StateMachine.MENU_STATE);
            else
                app.startHttp(HttpHandler.MODE_GET_MANIFESTS, (IUI)app.getState(StateMachine.HTTP_STATE),
                              new object[] { Array.IndexOf(_cbDriverRoute.buttons, _cbDriverRoute.Text), _tfDriverRoute.Text });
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
        /// Picking from the list (OK) finishes at once with that item, as Enter does, and sends
        /// nothing while the value is empty; Cancel shows the item picked before.
        /// </summary>
        private void cbDriverRoute_ItemSelected(EcChoiceBox ecChoiceBox, int selectedIndex, int buttonIndex)
        {
			System.Diagnostics.Debug.WriteLine("Route id '" + ecChoiceBox.ItemAtIndex(selectedIndex) + "'");
            ecChoiceBox.setSelectedIndex(selectedIndex);
            if (buttonIndex != ComboBox.OK || String.IsNullOrEmpty(_tfDriverRoute.Text))
                return;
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
