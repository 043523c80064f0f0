/*
 * Contract for an indexed list of objects that supports appending, inserting, replacing, reading
 * by position and counting.
 */
using System;

namespace com.almevan.mobile
{
	public interface IAssociatedObjectList
	{
        int append(Object obj);
        void insert(int index, Object obj);
        void set(int index, Object obj);
        Object getObject(int index);
        int size();
	}
}
