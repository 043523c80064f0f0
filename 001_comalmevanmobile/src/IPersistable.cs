/*
 * Contract for objects that render themselves as a single string for storage.
 */
using System;

namespace com.almevan.mobile
{
	public interface IPersistable
	{
        String getPersistenceString();
	}
}
