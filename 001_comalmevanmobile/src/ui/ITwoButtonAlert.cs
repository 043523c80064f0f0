/*
 * Two-button alert configured through title, message, both button texts and listeners, and
 * displayed with show.
 */
namespace com.almevan.mobile.ui
{
	public interface ITwoButtonAlert
	{
		void addListener(ITwoButtonAlertListener listener);
		void setMessage(string message);
		void setTitle(string title);
		void setButtonOneText(string text);
		void setButtonTwoText(string text);
		void show();
	}
}
