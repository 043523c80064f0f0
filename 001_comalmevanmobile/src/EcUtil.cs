/*
 * Static helpers in Java style: a from/to index range check, plus thin wrappers over Console
 * output, Console error output and Thread.Sleep. The private constructor keeps the class from
 * being instantiated.
 */
using System;
using com.almevan.compatibility.java;
using com.almevan.mobile; using com.almevan.mobile.data;

namespace com.almevan.mobile
{
    public class EcUtil
    {
        public const bool TRUE = true;
        public const bool FALSE = false;
        public const string HASH_MD5 = "MD5";
        public const string HASH_SHA1 = "SHA-1";
        public const string HASH_SHA256 = "SHA-256";

        private EcUtil() { }
        /// <summary>
        /// The order of the checks decides the exception. With length 5, from 3 and to 2, it throws
        /// ArgumentException although both are in range. From -1 throws IndexOutOfRangeException. A
        /// toIndex equal to length passes, because the range excludes toIndex.
        /// </summary>
        public static void checkBounds(int length, int fromIndex, int toIndex)
        {
            if (fromIndex > toIndex) throw new ArgumentException("fromIndex(" + fromIndex + ") > toIndex(" + toIndex + ")");
            if (fromIndex < 0) throw new IndexOutOfRangeException("fromIndex " + fromIndex);
            if (toIndex > length) throw new IndexOutOfRangeException("toIndex " + toIndex);
        }
        public static void print(string s) { Console.Write(s); }
        public static void println(string s) { Console.WriteLine(s); }
        public static void println() { Console.WriteLine(); }
        public static void printErr(string s) { Console.Error.Write(s); }
        public static void printlnErr(string s) { Console.Error.WriteLine(s); }
        public static void printStackTrace(Exception e) { Console.Error.WriteLine(e); }
        public static void sleep(int milliseconds) { System.Threading.Thread.Sleep(milliseconds); }
    }
}
