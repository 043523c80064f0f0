/*
 * Callback for an alert's first button, passing along a data object.
 */
namespace com.almevan.mobile.ui
{
	public interface IOneButtonAlertListener
	{
		void buttonOnePressed(object data);
	}
}
