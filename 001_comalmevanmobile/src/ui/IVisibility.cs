/*
 * Lets a control report and change whether it is visible.
 */
namespace com.almevan.mobile.ui
{
	public interface IVisibility
	{
		bool isVisible();
		void setVisible(bool bVisible);
	}
}
