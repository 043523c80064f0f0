using System;

namespace com.almevan.mobile.ui
{
	/// <summary>
	/// A selectable list of strings, each paired with an object.
	/// </summary>
	public interface IChoiceBox : IFocusable, IVisibility
	{
        // Insert/Append/Delete methods
        void insert(int index, String text, Object obj);
        /// <summary>
        /// Without a text argument, the display string comes from the object itself.
        /// </summary>
        void insert(int index, Object obj);
        /// <summary>
        /// Returns the index the new entry was placed at.
        /// </summary>
        int append(String text, Object obj);
        int append(Object obj);
        void delete(int index);
        void deleteAll();

        // Selection methods
        int getSelectedIndex();
        /// <summary>
        /// Selection getters act on the index from getSelectedIndex.
        /// </summary>
        Object getSelectedObject();
        String getSelectedString();

        // Get the info without modifying the selection
        Object getObject(int index);
        String getString(int index);

        bool isEnabled();
        void setEnabled(bool bEnabled);
        void setSelectedIndex(int index);

        int size();
	}
}

namespace com.almevan.mobile.ui
{
	using com.almevan.compatibility.java;

	/// <summary>
	/// The list calls of the scan screens' design, onto the choice box's own.
	/// </summary>
	public static class ChoiceBoxExtensions
	{
		public static void removeAllItems(this IChoiceBox cb)
		{
			cb.deleteAll();
		}

		public static void addItem(this IChoiceBox cb, String text)
		{
			cb.append(text, text);
		}

		public static void removeItemAt(this IChoiceBox cb, int index)
		{
			cb.delete(index);
		}

		/// <summary>
		/// The items replace those shown; the first is selected.
		/// </summary>
		public static void setItems(this IChoiceBox cb, Vector vItems)
		{
			cb.deleteAll();
			foreach (Object item in vItems)
				cb.append(item);
			if (cb.size() > 0)
				cb.setSelectedIndex(0);
		}
	}
}
