using Foundation;
using System.CodeDom.Compiler;
using UIKit;
using com.almevan.mobile.data;

namespace com.almevan.mobile.ios.ui
{
	[Register ("CodUI")]
	public class CodUI : NavBarState
	{
		[Outlet]
		private UINavigationBar navBar { get; set; }

		[Outlet]
		private UIScrollView scrollView { get; set; }

		[Outlet]
		private UILabel lblCodAmount { get; set; }

		[Outlet]
		private EcChoiceBox cbCodReceived { get; set; }

		[Outlet]
		private UIButton btnEnter { get; set; }

		[Outlet]
		[GeneratedCode ("iOS Designer", "1.0")]
		private EcChoiceBox cbCodCollected { get; set; }

		[Outlet]
		[GeneratedCode ("iOS Designer", "1.0")]
		private EcChoiceBox cbPaymentType { get; set; }

		[Outlet]
		[GeneratedCode ("iOS Designer", "1.0")]
		private UILabel lblAmountReceived { get; set; }

		[Outlet]
		[GeneratedCode ("iOS Designer", "1.0")]
		private UILabel lblPaymentType { get; set; }

		[Outlet]
		[GeneratedCode ("iOS Designer", "1.0")]
		private UITextField tfAmountReceived { get; set; }

		// handler is used to hit the server and provide network support
		CodHandler dataHandler;

		public override void enterState (object stateInput)
		{
			base.enterState (stateInput);

			createDataHandler ();

			startCodRejectTask ();
		}

		protected override void createDataHandler ()
		{
			handlerData = new com.evderio.logistics.mobile.model.HandlerData ();
			dataHandler = new CodHandler (currentActionController, handlerData);
		}

		protected override void initUI ()
		{
			cbCodReceived.OnSelectItem += (ecChoiceBox, selectedIndex, buttonIndex) => {
				if (selectedIndex == ecChoiceBox.NegativeChoice) {
					cbCodCollected.CurrentValue = cbCodCollected.NegativeChoice;
					cbCodCollected.Disable ();

					cbPaymentType.CurrentValue = cbPaymentType.NegativeChoice;
					cbPaymentType.Disable ();

					lblAmountReceived.Text = "$" + "0.00";
					tfAmountReceived.Text = "";
					tfAmountReceived.Enabled = false;
				} else {
					cbCodCollected.CurrentValue = 0;
					cbCodCollected.Enable ();

					cbPaymentType.CurrentValue = 0;
					cbPaymentType.Enable ();

					handlerData.costAmount = lblCodAmount.Text;
					lblAmountReceived.Text = "$" + handlerData.costAmount;
					tfAmountReceived.Text = handlerData.costAmount;
					tfAmountReceived.Enabled = true;
				}
			};

			btnEnter.TouchUpInside += (sender, e) => {
				processCodStart ();
			};
		}
		protected override void showUI (bool bSetVisible)
		{
			lblCodAmount.Hidden = !bSetVisible;
			cbCodReceived.Hidden = !bSetVisible;
			cbCodCollected.Hidden = !bSetVisible;
			cbPaymentType.Hidden = !bSetVisible;
			lblAmountReceived.Hidden = !bSetVisible;
			tfAmountReceived.Hidden = !bSetVisible;
			lblPaymentType.Hidden = !bSetVisible;
			btnEnter.Hidden = !bSetVisible;
		}

		protected override void backButtonPressed ()
		{
			NSDictionary stateObject = ChooseStopDetail.GetEnterStateObject (1, 0);
			transitionToNewState (ZENRIVEXActionController.FD_VIEW_CHOOSE_STOP_DETAIL, stateObject);
		}

		private void ReleaseDesignerOutlets ()
		{
			if (navBar != null) {
				navBar.Dispose ();
				navBar = null;
			}

			if (scrollView != null) {
				scrollView.Dispose ();
				scrollView = null;
			}

			if (lblCodAmount != null) {
				lblCodAmount.Dispose ();
				lblCodAmount = null;
			}

			if (cbCodReceived != null) {
				cbCodReceived.Dispose ();
				cbCodReceived = null;
			}

			if (btnEnter != null) {
				btnEnter.Dispose ();
				btnEnter = null;
			}

			if (cbCodCollected != null) {
				cbCodCollected.Dispose ();
				cbCodCollected = null;
			}

			if (cbPaymentType != null) {
				cbPaymentType.Dispose ();
				cbPaymentType = null;
			}

			if (lblAmountReceived != null) {
				lblAmountReceived.Dispose ();
				lblAmountReceived = null;
			}

			if (lblPaymentType != null) {
				lblPaymentType.Dispose ();
				lblPaymentType = null;
			}

			if (tfAmountReceived != null) {
				tfAmountReceived.Dispose ();
				tfAmountReceived = null;
			}
		}
	}
}
