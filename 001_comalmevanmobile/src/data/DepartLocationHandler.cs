namespace com.almevan.mobile.data
{
	using System.Runtime.CompilerServices;
	using com.almevan.compatibility.java;
	using com.almevan.mobile.ui;

	/// <summary>
	/// Handler for the depart-location screen; it only holds the location code field.
	/// </summary>
	public class DepartLocationHandler : DataHandler
	{
		public ITextField tfLocationCode;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public DepartLocationHandler(IApplication app)
			: base(app)
		{
		}
	}
}
