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
		/// A screen's input, for the handlers that read it.
		/// </summary>
		public virtual void loadStateInput(object stateInput)
		{
		}

		protected void debugMessage(string message)
		{
			Trace.WriteLine(message);
		}
	}
}
