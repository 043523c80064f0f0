using System;
using com.almevan.compatibility.java;

namespace com.almevan.compatibility.java
{
    /// <summary>
    /// Java-style names so that code shared with the Android version compiles unchanged against
    /// .NET exceptions.
    /// </summary>
    public static class ExceptionExtensions
    {
        public static void printStackTrace(this Exception _exception) { Console.Error.WriteLine(_exception); }
        public static void dummy(this Exception _exception) { }
    }
}

namespace com.almevan.compatibility
{
    /// <summary>
    /// Java's IOException under the name the streams throw.
    /// </summary>
    public class IOException : System.IO.IOException
    {
        public IOException() : base() { }
        public IOException(string message) : base(message) { }
    }
}
