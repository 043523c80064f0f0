/*
 * Contract for a pattern that is compiled, optionally with flags, then matched against input.
 */
using System;

namespace com.almevan.mobile
{
	public interface IRegularExpression
	{
        void compile(String regularExpression);
        void compile(String regularExpression, int flags);
        IRegularExpressionMatch match(String input);
        String getPattern();
        int getFlags();
	}
}
