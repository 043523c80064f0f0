/*
 * Contract for holding one object that can be read back or swapped.
 */
using System;

namespace com.almevan.mobile
{
	public interface IWrapper
	{
        Object getWrappedObject();
        void setWrappedObject(Object objectToWrap);
	}
}
