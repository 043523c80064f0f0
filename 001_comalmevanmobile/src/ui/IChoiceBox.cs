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

        /// <summary>
        /// The box its items' labels are laid out in.
        /// </summary>
        Object window { get; }

        /// <summary>
        /// Raised when a row is chosen.
        /// </summary>
        event EventHandler ChoiceBoxSelectionChanged;
	}

	/// <summary>
	/// The calls of the other designs on a choice box, joined onto its own.
	/// </summary>
	public static class IChoiceBoxExtensions
	{
		public static void setSelection(this IChoiceBox cb, int index)
		{
			cb.setSelectedIndex(index);
		}

		public static String getSelectedItemText(this IChoiceBox cb)
		{
			return cb.getSelectedString();
		}

		public static int getSelectionIndex(this IChoiceBox cb)
		{
			return cb.getSelectedIndex();
		}

		public static void removeAllItems(this IChoiceBox cb)
		{
			cb.deleteAll();
		}

		public static void addItem(this IChoiceBox cb, Object item)
		{
			cb.append(item);
		}

		/// <summary>
		/// Selects the row showing the text, if there is one.
		/// </summary>
		public static void setSelectedValue(this IChoiceBox cb, String text)
		{
			for (int i = 0; i < cb.size(); i++)
				if (cb.getString(i) == text)
					cb.setSelectedIndex(i);
		}

		public static void removeAll(this IChoiceBox cb)
		{
			cb.deleteAll();
		}

		public static void add(this IChoiceBox cb, Object item)
		{
			cb.append(item);
		}

		/// <summary>
		/// The choices, after the first given, if there is one; the first is selected.
		/// </summary>
		public static void setChoices(this IChoiceBox cb, Object first, Object choices)
		{
			cb.deleteAll();
			if (first != null)
				cb.append(first);
			foreach (Object choice in (com.almevan.compatibility.java.Vector)choices)
				if (choice.ToString() != (first == null ? null : first.ToString()))
					cb.append(choice);
			if (cb.size() > 0)
				cb.setSelectedIndex(0);
		}

		public static void setChoices(this IChoiceBox cb, Object choices)
		{
			cb.setChoices(null, choices);
		}

		/// <summary>
		/// The row selected, or -1 in an empty box.
		/// </summary>
		public static int getIndex(this IChoiceBox cb)
		{
			return cb.size() == 0 ? -1 : cb.getSelectedIndex();
		}

		public static Object getSelection(this IChoiceBox cb)
		{
			return cb.getSelectedObject();
		}

		/// <summary>
		/// What the selected row stands for: a choice's value, else its object, as text.
		/// </summary>
		public static String getDataAsString(this IChoiceBox cb)
		{
			Object data = cb.getSelectedObject();
			return data is com.almevan.mobile.data.NVPair ? ((com.almevan.mobile.data.NVPair)data).Value.ToString() : data.ToString();
		}

		public static void removeItemAt(this IChoiceBox cb, int index)
		{
			cb.delete(index);
		}

		/// <summary>
		/// The items replace those shown; the first is selected.
		/// </summary>
		public static void setItems(this IChoiceBox cb, com.almevan.compatibility.java.Vector vItems)
		{
			cb.deleteAll();
			foreach (Object item in vItems)
				cb.append(item);
			if (cb.size() > 0)
				cb.setSelectedIndex(0);
		}
	}
}
