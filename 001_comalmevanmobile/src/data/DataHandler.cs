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
	}
}
