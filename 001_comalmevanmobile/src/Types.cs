/*
 * Caches System.Type handles for types referred to by name, resolved once when the class is first
 * used. Type.GetType with a bare full name searches only the calling assembly and the core
 * library. An entry whose type lives elsewhere without an assembly name therefore holds null
 * instead of throwing.
 */
using System;
using com.almevan.mobile.data;
using com.almevan.mobile.http;

namespace com.almevan.mobile
{
    public class Types
    {
        public static readonly Type Boolean_t = Type.GetType("System.Boolean");
        public static readonly Type Date_t = Type.GetType("com.almevan.compatibility.java.Date");
        public static readonly Type Double_t = Type.GetType("com.almevan.compatibility.java.Double");
        public static readonly Type IChoiceBox_t = Type.GetType("com.almevan.mobile.ui.IChoiceBox");
        public static readonly Type IDatePicker_t = Type.GetType("com.almevan.mobile.ui.IDatePicker");
        public static readonly Type IFile_t = Type.GetType("com.almevan.mobile.IFile");
        public static readonly Type IFocusable_t = Type.GetType("com.almevan.mobile.ui.IFocusable");
        public static readonly Type Integer_t = Type.GetType("com.almevan.compatibility.java.Integer");
        public static readonly Type intArray_t = Type.GetType("System.Int32[]");
        public static readonly Type ILabel_t = Type.GetType("com.almevan.mobile.ui.ILabel");
        public static readonly Type IRegularExpression_t = Type.GetType("com.almevan.mobile.IRegularExpression");
        public static readonly Type ISignaturePad_t = Type.GetType("com.almevan.mobile.ui.ISignaturePad");
        public static readonly Type IState_t = Type.GetType("com.almevan.mobile.IState");
        public static readonly Type ITextField_t = Type.GetType("com.almevan.mobile.ui.ITextField");
        public static readonly Type IVisibility_t = Type.GetType("com.almevan.mobile.ui.IVisibility");
        public static readonly Type ObjectArray_t = Type.GetType("System.Object[]");
        public static readonly Type String_t = Type.GetType("System.String");
        public static readonly Type StringArray_t = Type.GetType("System.String[]");
        /// <summary>
        /// StringBuffer_t is the .NET StringBuilder, which StringBufferExtensions gives Java-style
        /// method names.
        /// </summary>
        public static readonly Type StringBuffer_t = Type.GetType("System.Text.StringBuilder");
        public static readonly Type ITimePicker_t = Type.GetType("com.almevan.mobile.ui.ITimePicker");
        /// <summary>
        /// The ", System" part names an assembly, so the lookup is not limited to the calling
        /// assembly and the core library.
        /// </summary>
        public static readonly Type URI_t = Type.GetType("System.Uri, System");
        /// <summary>
        /// Date_t, Double_t, Integer_t and Vector_t resolve to the compatibility classes of that
        /// name, not to System types.
        /// </summary>
        public static readonly Type Vector_t = Type.GetType("com.almevan.compatibility.java.Vector");
    }
}
