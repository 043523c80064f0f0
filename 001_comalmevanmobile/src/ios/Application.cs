using System;
using UIKit;

using IntPtr = System.IntPtr;

using com.almevan.mobile.data;
using com.almevan.mobile;
using com.almevan.mobile.ios.ui;


namespace com.almevan.mobile.ios
{
	/// <summary>
	/// Holds only the process entry point.
	/// </summary>
	public class Application
	{
		// This is the main entry point of the application.
		static void Main(string[] args)
		{
			// The name "AppDelegate" must match the Register attribute on the delegate class.
			UIApplication.Main(args, null, "AppDelegate");
		}

		public static Application getCurrentApp()
		{
			return new Application();
		}

		/// <summary>
		/// The room left under the last field of a scrolling form.
		/// </summary>
		public nfloat getScrollableFormExtraSpacing()
		{
			return 20;
		}

	}
}
