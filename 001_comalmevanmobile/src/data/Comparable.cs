/*
 * Java-style ordering contract that compares this object with another and returns an int.
 */
using System;

namespace com.almevan.mobile.data
{
	public interface Comparable
	{
        int compareTo(Object obj);
	}
}
