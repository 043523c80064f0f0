/*
 * Java collection, string, date and boxed-number APIs over .NET types. Hashtable and Vector
 * subclass Dictionary and List, adding Java method names and Enumeration adapters. Extension
 * classes add Java names to List, StringBuilder, string and Stream. Date keeps a UTC DateTime and
 * converts to and from milliseconds since 1970, and the number classes wrap a value and parse with
 * the invariant culture.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using com.almevan.compatibility.java;
using com.almevan.mobile.data;

namespace com.almevan.compatibility.java
{
    public static class ListExtensions
    {
        public static void add<T>(this List<T> _list, T item) { _list.Add(item); }
        public static void clear<T>(this List<T> _list) { _list.Clear(); }
    }
    public class Hashtable : Dictionary<object, object>
    {
        public Hashtable() { }
        public Hashtable(int initialCapacity) : base(initialCapacity) { }
        public void clear() { Clear(); }
        /// <summary>
        /// put overwrites an existing key, whereas Dictionary.Add would throw.
        /// </summary>
        public void put(object key, object value) { this[key] = value; }
        /// <summary>
        /// A missing key gives null, so a stored null and an absent key look the same.
        /// </summary>
        public object get(object key) { object value; return TryGetValue(key, out value) ? value : null; }
        /// <summary>
        /// Returns the old value or null; removing an absent key does nothing.
        /// </summary>
        public object remove(object key) { object value = get(key); Remove(key); return value; }
        public int size() { return Count; }
        public bool containsKey(object key) { return ContainsKey(key); }
        /// <summary>
        /// Both enumerations read the live key and value collections; changing the table while one
        /// is in use makes the next MoveNext throw.
        /// </summary>
        public Enumeration keys() { return new IEnumeratorWrapper(Keys.GetEnumerator()); }
        public Enumeration elements() { return new IEnumeratorWrapper(Values.GetEnumerator()); }
        class IEnumeratorWrapper : Enumeration
        {
            IEnumerator enumerator;
            bool bHasNext;
            /// <summary>
            /// Moves once at construction so hasMoreElements can answer without moving. nextElement
            /// returns the current item and then looks one ahead.
            /// </summary>
            internal IEnumeratorWrapper(IEnumerator _enumerator) { enumerator = _enumerator; bHasNext = enumerator.MoveNext(); }
            public bool hasMoreElements() { return bHasNext; }
            public object nextElement() { object o = enumerator.Current; bHasNext = enumerator.MoveNext(); return o; }
        }
    }
    public class Vector : List<object>
    {
        public Vector() : base() { }
        public Vector(int initialCapacity) : base(initialCapacity) { }
        /// <summary>
        /// Copies the items in enumeration order into a list presized to their count.
        /// </summary>
        public Vector(System.Collections.ICollection items) : base(items.Count) { foreach (object o in items) Add(o); }

        public void addElement(object obj) { Add(obj); }
        /// <summary>
        /// insertElementAt takes the object first and insert takes the index first; both insert
        /// before the index.
        /// </summary>
        public void insertElementAt(object obj, int index) { Insert(index, obj); }
        public void insert(int index, object obj) { Insert(index, obj); }
        /// <summary>
        /// setElementAtValue takes the index first, setElementAt the object first.
        /// </summary>
        public void setElementAtValue(int index, object obj) { this[index] = obj; }
        public void removeAt(int index) { RemoveAt(index); }
        public void setElementAt(object obj, int index) { this[index] = obj; }
        public void removeElementAt(int index) { RemoveAt(index); }
        public void removeAllElements() { Clear(); }
        public void clear() { Clear(); }
        public object elementAt(int index) { return this[index]; }
        public object ElementAt(int index) { return this[index]; }
        public object get(int index) { return this[index]; }
        /// <summary>
        /// Returns the replaced value, as Java's set does.
        /// </summary>
        public object set(int index, object obj) { object old = this[index]; this[index] = obj; return old; }
        /// <summary>
        /// remove with an int removes by position and returns the element; remove with an object
        /// removes the first equal element and reports whether one was found.
        /// </summary>
        public object remove(int index) { object old = this[index]; RemoveAt(index); return old; }
        public bool remove(object obj) { return Remove(obj); }
        public int size() { return Count; }
        public int Size() { return Count; }
        public bool isEmpty() { return Count == 0; }
        public bool contains(object obj) { return Contains(obj); }
        public int indexOf(object obj) { return IndexOf(obj); }
        /// <summary>
        /// Both copyInto overloads fill the target from index 0. The string version casts each
        /// element, so a non-string element throws InvalidCastException.
        /// </summary>
        public void copyInto(object[] anArray) { CopyTo(anArray); }
        public void copyInto(string[] anArray) { for (int i = 0; i < Count; i++) anArray[i] = (string)this[i]; }
        public Enumeration elements() { return new VectorEnumeration(this); }
        public void addAll(Vector v) { AddRange(v); }
        public void sort(Comparison<object> comparison) { Sort(comparison); }
        /// <summary>
        /// The ICollection lock object, for callers that lock the vector the way Java code
        /// synchronizes on it.
        /// </summary>
        public object SyncRoot { get { return ((ICollection)this).SyncRoot; } }
        class VectorEnumeration : Enumeration
        {
            Vector v;
            int i;
            internal VectorEnumeration(Vector _v) { v = _v; }
            /// <summary>
            /// Reads Count on every call, so elements added during enumeration are returned too; no
            /// modification check is made.
            /// </summary>
            public bool hasMoreElements() { return i < v.Count; }
            public object nextElement() { return v[i++]; }
        }
    }
    /// <summary>
    /// Java StringTokenizer: splits at any of the delimiter characters and skips empty tokens.
    /// </summary>
    public class StringTokenizer
    {
        private string[] tokens;
        private int position;

        public StringTokenizer(string str) : this(str, " \t\n\r\f") { }
        public StringTokenizer(string str, string delim)
        {
            // With "," as the delimiter, "a,,b" gives the tokens a and b, and the delimiters are
            // never returned as tokens.
            tokens = str.Split(delim.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
        }

        public bool hasMoreTokens() { return position < tokens.Length; }
        public string nextToken()
        {
            // Reading past the end throws InvalidOperationException.
            if (position >= tokens.Length) throw new InvalidOperationException("no more tokens");
            return tokens[position++];
        }
        /// <summary>
        /// Counts only the tokens not yet read.
        /// </summary>
        public int countTokens() { return tokens.Length - position; }
    }
    public static class StringBufferExtensions
    {
        public static void ensureCapacity(this StringBuilder _sb, int minimumCapacity) { _sb.EnsureCapacity(minimumCapacity); }
        /// <summary>
        /// A shorter length truncates the text; a longer one pads it with '\0' characters.
        /// </summary>
        public static void setLength(this StringBuilder _sb, int newLength) { _sb.Length = newLength; }
    }
    public static class StringExtensions
    {
        /// <summary>
        /// Copies from srcBegin up to but not including srcEnd: 2 and 5 copy three characters into
        /// dst starting at dstBegin.
        /// </summary>
        public static void getChars(this string _str, int srcBegin, int srcEnd, ref char[] dst, int dstBegin) { _str.CopyTo(srcBegin, dst, dstBegin, srcEnd - srcBegin); }
        /// <summary>
        /// Java split: the argument is a regular expression; trailing empty strings are dropped.
        /// </summary>
        public static string[] split(this string _str, string regex)
        {
            // Regex.Split keeps empty strings, so "a,b,," with "," first gives a, b, "" and "".
            // The loop trims this to a and b, but always keeps one element, so an empty input
            // gives one empty string.
            var parts = new List<string>(System.Text.RegularExpressions.Regex.Split(_str, regex));
            while (parts.Count > 1 && parts[parts.Count - 1].Length == 0) parts.RemoveAt(parts.Count - 1);
            return parts.ToArray();
        }
        /// <summary>
        /// string.Equals(object) is true only for another string with the same characters in
        /// ordinal comparison.
        /// </summary>
        public static bool equals(this string _str, object o) { return _str.Equals(o); }
    }
    public static class StreamExtensions
    {
        public static void flush(this Stream _stream) { _stream.Flush(); }
        public static void close(this Stream _stream) { _stream.Close(); }
        public static void close(this StreamReader _stream) { _stream.Close(); }
    }
    public sealed class Date : Comparable
    {
        /// <summary>
        /// Midnight, 1 January 1970 UTC, set by the static constructor and also used by
        /// FileWrapper.modTime.
        /// </summary>
        public static DateTime epoch;
        /// <summary>
        /// A tick is 100 ns, so one millisecond is 10,000 ticks.
        /// </summary>
        public const long TICKS_PER_MILLISECOND = 10000;
        private DateTime _dateTime;

        public Date() { _dateTime = DateTime.UtcNow; }
        /// <summary>
        /// Stored as UTC. ToUniversalTime treats a DateTime of Unspecified kind as local time.
        /// </summary>
        public Date(DateTime dt) { _dateTime = dt.ToUniversalTime(); }
        /// <summary>
        /// Relabels the kind without moving the clock value, then converts. A Utc kind keeps the
        /// same time, and a Local kind is shifted by the device offset.
        /// </summary>
        public Date(DateTime dt, DateTimeKind kind) { _dateTime = DateTime.SpecifyKind(dt, kind).ToUniversalTime(); }
        public Date(long milliseconds) { setTime(milliseconds); }
        /// <summary>
        /// A local date (and time); the month counts from 0, as Java's does.
        /// </summary>
        public Date(int year, int month, int day) : this(new DateTime(year, month + 1, day)) { }
        /// <summary>
        /// Also counts the month from 0 and sets seconds to 0. A month of 12 or more makes the
        /// DateTime constructor throw ArgumentOutOfRangeException.
        /// </summary>
        public Date(int year, int month, int day, int hours, int minutes) : this(new DateTime(year, month + 1, day, hours, minutes, 0)) { }
        /// <summary>
        /// The local year, month (from 1), day, hours and minutes.
        /// </summary>
        public int Year { get { return _dateTime.ToLocalTime().Year; } }
        public int Month { get { return _dateTime.ToLocalTime().Month; } }
        public int Day { get { return _dateTime.ToLocalTime().Day; } }
        public int Hours { get { return _dateTime.ToLocalTime().Hour; } }
        public int Minutes { get { return _dateTime.ToLocalTime().Minute; } }
        static Date() { epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc); }

        /// <summary>
        /// 1500 ms adds 15,000,000 ticks, giving 1.5 seconds past the epoch; negative values give
        /// earlier times.
        /// </summary>
        public void setTime(long milliseconds) { _dateTime = epoch.AddTicks(milliseconds * TICKS_PER_MILLISECOND); }
        /// <summary>
        /// Integer division drops any sub-millisecond ticks, so 1.9 ms past the epoch reads as 1.
        /// </summary>
        public long getTime() { return (_dateTime - epoch).Ticks / TICKS_PER_MILLISECOND; }
        /// <summary>
        /// Compares by milliseconds; an argument that is not a Date throws InvalidCastException.
        /// </summary>
        public int compareTo(object o) { return getTime().CompareTo(((Date)o).getTime()); }
    }
    public sealed class Float
    {
        public const float NaN = Single.NaN;
        float _floatValue;
        public Float(float value) { _floatValue = value; }
        public float floatValue() { return _floatValue; }
    }
    public sealed class Double
    {
        public const double NaN = double.NaN;
        public const double POSITIVE_INFINITY = double.PositiveInfinity;
        public const double NEGATIVE_INFINITY = double.NegativeInfinity;
        double _doubleValue;

        public Double(double value) { _doubleValue = value; }
        public double doubleValue() { return _doubleValue; }
        /// <summary>
        /// Invariant culture: "1.5" parses as 1.5 on any device, and an unparsable string throws
        /// FormatException.
        /// </summary>
        public static double Parse(string s) { return double.Parse(s, System.Globalization.CultureInfo.InvariantCulture); }
        public static double parseDouble(string s) { return Parse(s); }
    }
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
        public const int MIN_VALUE = -2147483648;
        public const int MAX_VALUE = 2147483647;
        int _intValue;
        public Integer(int value) { _intValue = value; }
        public int intValue() { return _intValue; }
        public static int parseInt(string s)
        {
            int value;
            // Only a leading sign is allowed, so "-42" gives -42. " 42", "4,2", "4.2" and values
            // outside the Int32 range throw NumberFormatException carrying the input.
            if (!int.TryParse(s, System.Globalization.NumberStyles.AllowLeadingSign, System.Globalization.CultureInfo.InvariantCulture, out value)) throw new NumberFormatException(s);
            return value;
        }
        public override string ToString() { return _intValue.ToString(); }
    }

    public sealed class Long
    {
        long _longValue;
        public static long MIN_VALUE => long.MinValue;
        public static long MAX_VALUE => long.MaxValue;
        public Long(long value) { _longValue = value; }
        public long longValue() { return _longValue; }
    }
}
