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

		/// <summary>
		/// The COD task starts with the screen: the choices are listed (the one that says no
		/// last), the amount to collect shown, and the handler takes the screen's fields.
		/// </summary>
		private void startCodRejectTask ()
		{
			foreach (EcChoiceBox cb in new EcChoiceBox[] { cbCodReceived, cbCodCollected }) {
				cb.clearItems ();
				cb.addItem (CodHandler.COD_RECEIVED);
				cb.addItem (CodHandler.COD_NOT_RECEIVED);
			}
			cbPaymentType.clearItems ();
			foreach (string payType in new string[] { CodHandler.COD_PAY_TYPE_UNASSIGNED, CodHandler.COD_PAY_TYPE_CASH, CodHandler.COD_PAY_TYPE_CHECK, CodHandler.COD_PAY_TYPE_CREDIT, CodHandler.COD_PAY_TYPE_NOT_RECEIVED })
				cbPaymentType.addItem (payType);
			lblCodAmount.Text = app.getStopCOD ();
			dataHandler.cbCodCollected = cbCodCollected;
			dataHandler.cbPaymentType = cbPaymentType;
			dataHandler.tfAmountReceived = new TextFieldWrapper (tfAmountReceived);
			dataHandler.enterState (stateInput);
		}

		/// <summary>
		/// Enter: the handler checks and commits the COD on a worker thread, as it waits for the
		/// server and for the driver's answers.
		/// </summary>
		private void processCodStart ()
		{
			new System.Threading.Thread (() => dataHandler.processCod ()).Start ();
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
