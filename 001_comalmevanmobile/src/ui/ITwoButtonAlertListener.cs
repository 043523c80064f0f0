/*
 * Adds a second-button callback to the one-button alert listener.
 */
namespace com.almevan.mobile.ui
{
	public interface ITwoButtonAlertListener : IOneButtonAlertListener
	{
		void buttonTwoPressed(object data);
	}
}
