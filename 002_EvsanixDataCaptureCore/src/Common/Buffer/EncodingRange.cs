/*
 * Binds the native SDCEncodingRange class as a read-only .NET object that describes one encoded
 * span: an IANA encoding name, a start index and an end index. It also has a JSON string form that
 * is exposed only inside the assembly.
 */
using System;
using Foundation;
using ObjCRuntime;

using Evsanix.DataCapture.Core.Serialization;

namespace Evsanix.DataCapture.Core.Common.Buffer
{
    [Register("SDCEncodingRange", true)]
    public sealed class EncodingRange : NSObject
    {
        private static readonly IntPtr class_ptr = Class.GetHandle("SDCEncodingRange");

        public override IntPtr ClassHandle => class_ptr;

        protected EncodingRange(NSObjectFlag t) : base(t) { }

        protected internal EncodingRange(IntPtr handle) : base(handle) { }

        [Export("ianaName")]
        public string IanaName { get; }

        [Export("startIndex")]
        public uint StartIndex { get; }

        [Export("endIndex")]
        public uint EndIndex { get; }

        [Export("JSONString")]
        internal string Json { get; }
    }
}
