/*
 * Extends the two-button alert listener with a callback for a third button.
 */
namespace com.almevan.mobile.ui
{
	public interface IThreeButtonAlertListener : ITwoButtonAlertListener
	{
		void buttonThreePressed(object data);
	}
}
