/*
 * Result of a match that gives submatches by index and replacement text.
 */
using System;

namespace com.almevan.mobile
{
	public interface IRegularExpressionMatch
	{
        String getSubMatch(int index);
        String replace(String replacement);
	}
}
