using System;

namespace com.almevan.mobile
{
    /// <summary>
    /// Shared entry point for regular expressions: the device installs its implementation in
    /// regexDotNet and each new expression is a fresh instance of that type.
    /// </summary>
    public class RegularExpression
    {
        public static IRegularExpression regexDotNet;
    }

    public class RegularExpressionFactory
    {
        public static IRegularExpression createRegularExpression(string pattern)
        {
            var regex = (IRegularExpression)Activator.CreateInstance(RegularExpression.regexDotNet.GetType());
            regex.compile(pattern);
            return regex;
        }
    }
}
