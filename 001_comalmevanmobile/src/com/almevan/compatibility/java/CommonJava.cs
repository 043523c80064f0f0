using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using com.almevan.compatibility.java;
using com.almevan.mobile.data;

namespace com.almevan.compatibility.java
{
    /// <summary>
    /// Java-style list calls for shared code, keeping its lowercase method names.
    /// </summary>
    public static class ListExtensions
    {
        public static void add<T>(this List<T> _list, T item) { }
        public static void clear<T>(this List<T> _list) { }
    }
    /// <summary>
    /// Because this inherits Dictionary&lt;object, object&gt;, the Dictionary indexer overwrites an
    /// existing key while Add throws on a duplicate key.
    /// </summary>
    public class Hashtable : Dictionary<object, object>
    {
        public Hashtable() { }
        public Hashtable(int initialCapacity) { }
        public void clear() { }
        public void put(object key, object value) { }
        /// <summary>
        /// Adapts a .NET IEnumerator to the Java-style Enumeration interface that shared code
        /// expects.
        /// </summary>
        class IEnumeratorWrapper : Enumeration
        {
            IEnumerator enumerator;
            internal IEnumeratorWrapper(IEnumerator _enumerator) { }
        }
    }
    /// <summary>
    /// Inherits List&lt;object&gt;, so indexes are zero-based and out-of-range indexes throw
    /// ArgumentOutOfRangeException from List.
    /// </summary>
    public class Vector : List<object>
    {
        public Vector() : base() { }
        public Vector(int initialCapacity) : base(initialCapacity) { }

        public void addElement(object obj) { }
        public void insertElementAt(object obj, int index) { }
        public void setElementAt(object obj, int index) { }
        public void removeElementAt(int index) { }
        public void removeAllElements() { }
    }
    /// <summary>
    /// Java StringBuffer calls for shared code, mapped onto StringBuilder.
    /// </summary>
    public static class StringBufferExtensions
    {
        public static void ensureCapacity(this StringBuilder _sb, int minimumCapacity) { }
        public static void setLength(this StringBuilder _sb, int newLength) { }
    }
    public static class StringExtensions
    {
        /// <summary>
        /// Keeps the Java argument order: source range srcBegin to srcEnd, then the destination
        /// array and its start offset.
        /// </summary>
        public static void getChars(this string _str, int srcBegin, int srcEnd, ref char[] dst, int dstBegin) { }
    }
    public static class StreamExtensions
    {
        public static void flush(this Stream _stream) { }
        public static void close(this Stream _stream) { }
        public static void close(this StreamReader _stream) { }
    }
    /// <summary>
    /// Java-style Date over a DateTime, with times kept in milliseconds since epoch.
    /// </summary>
    public sealed class Date : Comparable
    {
        public static DateTime epoch;
        /// <summary>
        /// A DateTime tick is 100 ns, so one millisecond is 10,000 ticks. For example, 1500 ms is
        /// 15,000,000 ticks.
        /// </summary>
        public const long TICKS_PER_MILLISECOND = 10000;
        private DateTime _dateTime;

        public Date() { }
        public Date(DateTime dt) { }
        public Date(DateTime dt, DateTimeKind kind) { }
        public Date(long milliseconds) { }

        public void setTime(long milliseconds) { }
    }
    public sealed class Float
    {
        public const float NaN = Single.NaN;
        float _floatValue;
        public Float(float value) { }
    }
    public sealed class Double
    {
        public const double NaN = double.NaN;
        public const double POSITIVE_INFINITY = double.PositiveInfinity;
        public const double NEGATIVE_INFINITY = double.NegativeInfinity;
        double _doubleValue;

        public Double(double value) { }
    }
    /// <summary>
    /// Java exception names so shared catch blocks compile; the other two derive from the nearest
    /// .NET base type.
    /// </summary>
    public class IllegalThreadStateException : Exception
    {
        public IllegalThreadStateException() : base() { }
        public IllegalThreadStateException(string message) : base(message) { }
    }
    public class IllegalStateException : InvalidOperationException
    {
        public IllegalStateException() : base() { }
        public IllegalStateException(string message) : base(message) { }
    }
    public class NumberFormatException : FormatException
    {
        public NumberFormatException() : base() { }
        public NumberFormatException(string message) : base(message) { }
    }
    public sealed class Integer
    {
        /// <summary>
        /// These equal int.MinValue and int.MaxValue, written out as Java declares them.
        /// </summary>
        public const int MIN_VALUE = -2147483648;
        public const int MAX_VALUE = 2147483647;
        int _intValue;
        public Integer(int value) { }
    }

    public sealed class Long
    {
        long _longValue;
        public static long MIN_VALUE => long.MinValue;
        public static long MAX_VALUE => long.MaxValue;
        public Long(long value) { }
    }
}
