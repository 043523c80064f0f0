using System;
using System.IO;

namespace com.almevan.mobile.data {
	/// <summary>
	/// What the About and Settings screens read and set, joined onto the fields of ApplicationData.
	/// </summary>
	public partial class ApplicationData
	{
		public String LANGUAGE_ENG = "English";
		public String LANGUAGE_SPA = "Spanish";
		/// <summary>
		/// The index of the language and of the server in the Settings screen's lists, kept in the
		/// user preferences.
		/// </summary>
		public int languageChoice = 0;
		public int serverChoice = 0;

		public HttpUtil httpUtil = new HttpUtil();
		public AppLogFile appLogFile = new AppLogFile();

		public static ApplicationData sharedApplicationData() {
			return app.getData();
		}

		public DriverInfo driver {
			get { return new DriverInfo(this); }
		}

		public String version {
			get { return EC_VERSION; }
		}

		/// <summary>
		/// When this version of the app was put on the device.
		/// </summary>
		public DateTime lastUpdateDate {
			get { return File.GetLastWriteTime(typeof(ApplicationData).Assembly.Location); }
		}

		public String evsanixId {
			get { return app.getDevice().getEvsanixID(); }
		}

		/// <summary>
		/// The servers the Settings screen offers: the one of Setup, the web site, and for testing
		/// the one of Setup again, as no other is set up.
		/// </summary>
		public String getRealTimeServerURL() {
			return Server;
		}

		public String getRealTimeAlternativeServerURL() {
			return WebSite;
		}

		public String getRealTimeTestingServerURL() {
			return Server;
		}

		public int getServerChoice() {
			return serverChoice;
		}

		public static void setServerChoice(int choice) {
			app.getData().serverChoice = choice;
			app.getData().saveUserPrefs();
		}

		public static void setLanguageChoice(int choice) {
			app.getData().languageChoice = choice;
			app.getData().saveUserPrefs();
		}

		/// <summary>
		/// The logged-in driver, as the About screen shows it.
		/// </summary>
		public class DriverInfo
		{
			private ApplicationData appData;

			internal DriverInfo(ApplicationData appData) {
				this.appData = appData;
			}

			public String getDriverCode() { return appData.DriverCode; }
			public String getDeviceID() { return appData.mobileDeviceID; }
			public String getUserGUID() { return appData.UserGUID; }
			public long getBytesSent() { return appData.totalBytesSent; }
			public long getBytesReceived() { return appData.totalBytesReceived; }
		}

		public class HttpUtil
		{
			/// <summary>
			/// The connect and read timeouts of a server request in seconds; the one timeout of
			/// the HTTP client serves both.
			/// </summary>
			public double[] getTimeouts() {
				double timeout = new System.Net.Http.HttpClient().Timeout.TotalSeconds;
				return new double[] { timeout, timeout };
			}
		}

		public class AppLogFile
		{
			public void logError(String where, Exception e) {
				Trace.WriteLine("error in " + where + ": " + e);
			}

			public void log(String message) {
				Trace.WriteLine(message);
			}
		}
	}

	public static class ErrorReportingState
	{
		/// <summary>
		/// Errors go to the trace as they are logged, so no list is left to write.
		/// </summary>
		public static void dumpErrorListToFile() {
		}
	}

	public static class DateExtensions
	{
		/// <summary>
		/// A time kept as milliseconds since 1970 (UTC), in local time; 0 is never.
		/// </summary>
		public static DateTime ToLocalTime(this long millis) {
			return DateTimeOffset.FromUnixTimeMilliseconds(millis).LocalDateTime;
		}
	}
}
