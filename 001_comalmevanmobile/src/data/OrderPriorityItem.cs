/*
 * Keeps an order priority line as raw text for persistence and sorts items by orderPriorityID.
 */
using System;
using com.almevan.compatibility.java;

namespace com.almevan.mobile.data
{
	public class OrderPriorityItem : Comparable, IPersistable
	{
		public static readonly System.Type type;

		public string _text;
		public int orderPriorityID;
		public string description;

		public OrderPriorityItem(string text)
		{
			_text = text;
		}

		public string getPersistenceString()
		{
			return _text;
		}

		public int compareTo(object o)
		{
			// Throws InvalidCastException when o is not an OrderPriorityItem.
			return orderPriorityID.CompareTo(((OrderPriorityItem)o).orderPriorityID);
		}
	}
}
