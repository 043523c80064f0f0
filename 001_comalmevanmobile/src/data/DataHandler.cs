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
