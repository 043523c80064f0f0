/*
 * Abstract base for table screens that also serve as application states: a UITableViewController
 * that takes on the IState and IUI roles. The view lifecycle overrides only pass through to UIKit,
 * and the state and UI hooks do nothing. Subclasses override only the hooks they need, but they
 * must supply the state ID, exit result, output and active flag.
 */
namespace com.almevan.mobile.ios.ui
{
	using System;

	using DataHandler = com.almevan.mobile.data.DataHandler;
	using IUI = com.almevan.mobile.ui.IUI;

	public abstract class UITableViewControllerState : UIKit.UITableViewController, IState, IUI
	{
		public override void DidReceiveMemoryWarning()
		{
			base.DidReceiveMemoryWarning();
		}

		public override void ViewDidLoad()
		{
			base.ViewDidLoad();
		}

		public override void ViewWillAppear(bool animated)
		{
			base.ViewWillAppear(animated);
		}

		public override void ViewWillDisappear(bool animated)
		{
			base.ViewWillDisappear(animated);
		}

		protected virtual void ReleaseDesignerOutlets()
		{
		}

		public virtual void initState(IApplication app, int stateID, object stateConfig)
		{
		}

		public virtual void enterState(object stateInput)
		{
		}

		public virtual void deinitState()
		{
		}

		public abstract int getStateID();
		public abstract object exitState();
		public abstract object getStateOutput();
		public abstract bool isActive();

		public virtual void setStateOutput(object output)
		{
		}

		protected virtual void createDataHandler()
		{
		}

		protected virtual void initUI()
		{
		}

		protected virtual void showUI(bool bSetVisible)
		{
		}
	}
}
