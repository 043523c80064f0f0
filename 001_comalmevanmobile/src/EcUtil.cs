using System;
using com.almevan.mobile.barcode;
using com.almevan.compatibility.java;
using com.almevan.mobile; using com.almevan.mobile.data;

namespace com.almevan.mobile
{
    /// <summary>
    /// Private constructor: only static members are used, and no instance is ever created.
    /// </summary>
    public class EcUtil
    {
        public const bool TRUE = true;
        public const bool FALSE = false;
        /// <summary>
        /// Algorithm names use the Java spelling, including the hyphens.
        /// </summary>
        public const string HASH_MD5 = "MD5";
        public const string HASH_SHA1 = "SHA-1";
        public const string HASH_SHA256 = "SHA-256";

        private EcUtil() { }
        public static void checkBounds(int length, int fromIndex, int toIndex) { }
        public static void print(string s) { }
        public static void println(string s) { }
        public static void println() { }
        public static void printErr(string s) { }
        public static void printlnErr(string s) { }
        public static void printStackTrace(Exception e) { }
        public static void sleep(int milliseconds) { }
    }
}
