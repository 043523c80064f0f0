namespace com.almevan.mobile.data
{
	using System.Runtime.CompilerServices;

	/// <summary>
	/// Base for screen handlers. appData is not set by this constructor.
	/// </summary>
	public abstract class DataHandler
	{
		protected IApplication app;

		protected ApplicationData appData;

		/// <summary>
		/// The PHT design's runtime, for the handlers written against it.
		/// </summary>
		protected PHTRuntime runtime;

		/// <summary>
		/// Handlers made without an app use the one the app registered in ApplicationData.
		/// </summary>
		protected DataHandler() : this(ApplicationData.app)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public DataHandler(IApplication app)
		{
			this.app = app;
		}

		/// <summary>
		/// A list screen's rows, and its listener, told when they were loaded again.
		/// </summary>
		protected com.almevan.compatibility.java.Vector vListItems = new com.almevan.compatibility.java.Vector();
		protected System.Action stateRefreshListener;

		public void registerStateRefreshListener(System.Action listener)
		{
			stateRefreshListener = listener;
		}

		public com.almevan.compatibility.java.Vector getListItems()
		{
			return vListItems;
		}

		/// <summary>
		/// A screen's input, for the handlers that read it.
		/// </summary>
		public virtual void loadStateInput(object stateInput)
		{
		}

		/// <summary>
		/// The app as the handlers of the stop screens reach it.
		/// </summary>
		protected MobileApplication myApp
		{
			get { return new MobileApplication(app); }
		}

		/// <summary>
		/// Runs the action on a later pass of the main thread.
		/// </summary>
		protected void async(System.Action<object> action)
		{
			UIKit.UIApplication.SharedApplication.BeginInvokeOnMainThread(() => action(null));
		}

		protected void debugMessage(string message)
		{
			Trace.WriteLine(message);
		}

		/// <summary>
		/// An action the driver cancelled: nothing is done.
		/// </summary>
		public static void ignoreAction()
		{
		}

		/// <summary>
		/// The app's handler of the screens an ID names: the ad hoc menu's serves the ad hoc
		/// screens.
		/// </summary>
		public DataHandler getAppdataHandler(int id)
		{
			return id == StateIDs.AD_HOC_MENU ? app.getHandler(typeof(AdHocPuDlHandler)) : this;
		}
	}
}

namespace com.almevan.mobile.data
{
	/// <summary>
	/// A screen's fields by name: their labels (field descriptors) or their values (fields from
	/// the model); a name not set reads as null.
	/// </summary>
	public class Fields : System.Collections.Generic.Dictionary<string, string>
	{
		public new string this[string name]
		{
			get { string value; return TryGetValue(name, out value) ? value : null; }
			set { base[name] = value; }
		}
	}
}
