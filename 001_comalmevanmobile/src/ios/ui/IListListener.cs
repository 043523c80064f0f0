/*
 * Contract a table list uses to fetch its rows, choose a row's cell accessory and report a
 * selected row.
 */
using System;
using com.almevan.mobile.ui;
using com.almevan.compatibility.java;
using UIKit;

namespace com.almevan.mobile.ios.ui
{
	public interface IListListener
	{
		Vector getListItems();
		UITableViewCellAccessory getCellAccessory(int row, Object item);
        void listItemSelected(int row, Object selectedObject);
	}
}
