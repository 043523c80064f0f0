/*
 * Lets a control ask for input focus and report whether it got it.
 */
namespace com.almevan.mobile.ui
{
	public interface IFocusable
	{
		bool requestFocus();
	}
}
