/*
 * Java-style iterator that checks for more elements, then takes the next.
 */
using System;

namespace com.almevan.compatibility.java
{
	public interface Enumeration
    {
        bool hasMoreElements();
        Object nextElement();
	}
}
