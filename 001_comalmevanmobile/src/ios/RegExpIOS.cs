/*
 * Exposes the .NET regular-expression class as the iOS IRegularExpression, adding nothing.
 */
using Foundation;

namespace com.almevan.mobile.ios
{
    public class RegExpIOS : dotNet.RegExpDotNet, IRegularExpression
    {
    }
}
