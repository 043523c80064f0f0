/*
 * Lets callers switch the selected tab by giving its index.
 */
namespace com.almevan.mobile.ui
{
	public interface ITabController
	{
		void selectTab(int tabIndex);
	}
}
