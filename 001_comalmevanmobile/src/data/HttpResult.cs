/*
 * Holds the outcome of one HTTP exchange: the response text, status code and message, session
 * length, and any exception thrown. A value of -1 marks a status or session length that has not
 * been set.
 */
namespace com.almevan.mobile.data
{
	public class HttpResult
	{
		/// <summary>
		/// These negative values lie outside the range of real HTTP status codes.
		/// </summary>
		public const int RESULT_WEAK_SIGNAL			= -2;
		public const int RESULT_NO_NETWORK			= -1;

		public const string STR_HTTP_STATUS			= "HTTP Status: ";
		public const string STR_GOT_EXCEPTION		= "Got Exception: \n";
        public const string STR_NO_NETWORK          = "You are not currently connected to the internet";
		public const string STR_WEAK_SIGNAL			= "Signal is weak, please try again later";
		public const string STR_SESSION_EXPIRED		= "Session Expired; Please log in again";
		public const string STR_CONCURRENT_LOGINS_EXCEEDED = "Exceeded the number of concurrent logins allowed for this user";
		public const string STR_NEW_VERSION_REQUIRED = "The courier company you are using this app for requires a newer version to be used.  Please upgrade lorraLor to continue using it";

		public string response = null;
		public int				statusCode = -1;
		public string statusMessage = null;
		public int				sessionDuration = -1;
		public System.Exception httpException = null;

		/// <summary>
		/// Negative durations are ignored; for example, -5 leaves a fresh result at -1.
		/// </summary>
		public void setSessionDuration(int duration) {
			if (duration < 0)
				return;
			sessionDuration = duration;
		}
	}
}
