/*
 * Callback that receives the row index and the object of a selected list item.
 */
namespace com.almevan.mobile.ui
{
	public interface IListSelectionListener
	{
		void listItemSelected(int row, object selectedObject);
	}
}
