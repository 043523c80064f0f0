/*
 * Delegate form of the list selection callback, taking the same row and object.
 */
namespace com.almevan.mobile.ui
{
    public delegate void ListSelectionListener(int row, object selectedObject);
}
