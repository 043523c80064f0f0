using System;

namespace lorraLor.utility
{
    /// <summary>
    /// Reads a record string; the record classes take one in their string constructors.
    /// </summary>
    public class StringReader : System.IO.StringReader
    {
        public StringReader(String s) : base(s)
        {
        }
    }
}

namespace lorraLor.utility
{
    using com.almevan.compatibility.java;

    /// <summary>
    /// Photo lists are kept as a Vector of URIs in an object field.
    /// </summary>
    public class AppUtility
    {
        /// <summary>
        /// Speaks the text; this device has no speech, so it goes to the trace.
        /// </summary>
        public static void playBlockToSpeech(String block, String text)
        {
            com.almevan.mobile.Trace.WriteLine(block + ": " + text);
        }

        public static Vector toVector(object photoURIs)
        {
            return photoURIs == null ? new Vector() : (Vector)photoURIs;
        }

        /// <summary>
        /// A screen's input as strings: an array of them, or the one value.
        /// </summary>
        public static object[] toStringArray(object stateInput)
        {
            return stateInput is object[] ? (object[])stateInput : new object[] { stateInput.ToString() };
        }

        public static void removePhoto(object photoURIs, System.Uri photoURI)
        {
            toVector(photoURIs).remove(photoURI);
        }
    }
}
