/*
 * Contract for an event entry that gives display text, optionally by mode, and update data.
 */
using System;

namespace com.almevan.mobile.data
{
	public interface IEventItem
	{
        String getDisplayString();
        String getDisplayString(int mode);

        Object getUpdateData();
	}
}
