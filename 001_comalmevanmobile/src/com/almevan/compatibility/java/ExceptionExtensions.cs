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

    /// <summary>
    /// Java's checked exceptions, under the name the code catches them by.
    /// </summary>
    public class CompatibleException : Exception
    {
    }

    /// <summary>
    /// A checked exception passed on unchecked.
    /// </summary>
    public class CompatibleRuntimeException : Exception
    {
        public CompatibleRuntimeException(Exception cause) : base(cause.Message, cause) { }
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
