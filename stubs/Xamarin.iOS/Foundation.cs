// Stand-in for Xamarin.iOS Foundation: only the types and members the project calls.
using System;

namespace Foundation
{
    public partial class NSObject : IDisposable
    {
        public NSObject() { }

        /// <summary>
        /// Empty in this stub, so nothing native is released, unlike Xamarin.iOS, where Dispose
        /// frees the object's native handle.
        /// </summary>
        public virtual void Dispose() { }

        public void BeginInvokeOnMainThread(Action action)
        {
            UIKit.UIApplication.Host.post(action);
        }

        public void InvokeOnMainThread(Action action)
        {
            UIKit.UIApplication.Host.run(action);
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class RegisterAttribute : Attribute
    {
        public string Name;
        public bool IsWrapper;
        public RegisterAttribute() { }
        public RegisterAttribute(string name) { Name = name; }
        public RegisterAttribute(string name, bool isWrapper) { Name = name; IsWrapper = isWrapper; }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class OutletAttribute : Attribute
    {
        public OutletAttribute() { }
    }

    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Constructor | AttributeTargets.Interface | AttributeTargets.Class, AllowMultiple = true)]
    public sealed class ExportAttribute : Attribute
    {
        public string Selector;
        public ObjCRuntime.ArgumentSemantic ArgumentSemantic;
        public ExportAttribute() { }
        public ExportAttribute(string selector) { Selector = selector; }
        public ExportAttribute(string selector, ObjCRuntime.ArgumentSemantic semantic) { Selector = selector; ArgumentSemantic = semantic; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ActionAttribute : Attribute
    {
        public ActionAttribute() { }
        public string Selector;
        public ActionAttribute(string selector) { Selector = selector; }
    }
}

namespace ObjCRuntime
{
    public enum ArgumentSemantic { None = -1, Assign = 0, Copy = 3, Retain = 1, Weak = 5, Strong = 1, UnsafeUnretained = 0 }
}

namespace Foundation
{
    public partial class NSString : NSObject
    {
        private readonly string value;
        public NSString(string str) { value = str; }
        public override string ToString() { return value; }
        public static implicit operator string(NSString s) { return s == null ? null : s.value; }
        public static explicit operator NSString(string s) { return new NSString(s); }
    }

    public partial class NSAttributedString : NSObject
    {
        public readonly string Value;
        public NSAttributedString(string str) { Value = str; }
    }

    public struct NSRange
    {
        public nint Location;
        public nint Length;
        public NSRange(nint start, nint len) { Location = start; Length = len; }
    }

    public partial class NSUuid : NSObject
    {
        private readonly Guid guid = Guid.NewGuid();
        public NSUuid() { }
        public NSUuid(string str) { guid = Guid.Parse(str); }
        public string AsString() { return guid.ToString().ToUpperInvariant(); }
    }

    public partial class NSDictionary : NSObject
    {
        protected readonly System.Collections.Generic.Dictionary<object, object> items = new System.Collections.Generic.Dictionary<object, object>();
        public NSObject ValueForKey(NSString key)
        {
            foreach (var kv in items) if (kv.Key.ToString() == key.ToString()) return kv.Value as NSObject;
            return null;
        }
        public nuint Count { get { return (nuint)items.Count; } }
        public override string ToString() { return "{ " + string.Join(", ", System.Linq.Enumerable.Select(items, kv => kv.Key + " = " + kv.Value)) + " }"; }
    }

    public partial class NSMutableDictionary : NSDictionary
    {
        public void Add(NSObject key, NSObject value) { items[key] = value; }
    }

    public partial class NSData : NSObject
    {
        public byte[] bytes;
        public static NSData FromArray(byte[] buffer) { return new NSData { bytes = buffer }; }
        public static NSData FromFile(string path) { return System.IO.File.Exists(path) ? FromArray(System.IO.File.ReadAllBytes(path)) : null; }
        public byte[] ToArray() { return bytes; }
        public nuint Length { get { return (nuint)(bytes == null ? 0 : bytes.Length); } }
        public bool Save(string file, bool auxiliaryFile, out NSError error)
        {
            error = null;
            try { System.IO.File.WriteAllBytes(file, bytes ?? new byte[0]); return true; }
            catch (Exception e) { error = new NSError(new NSString("NSCocoaErrorDomain"), 0) { description = e.Message }; return false; }
        }
        public override string ToString() { return "<" + BitConverter.ToString(bytes ?? new byte[0]).Replace("-", "").ToLowerInvariant() + ">"; }
    }

    public partial class NSError : NSObject
    {
        internal string description;
        public NSError() { }
        public NSError(NSString domain, nint code) { Domain = domain; Code = code; }
        public string Domain { get; private set; }
        public nint Code { get; private set; }
        public string LocalizedDescription { get { return description ?? Domain + " " + Code; } }
        public override string ToString() { return LocalizedDescription; }
    }

    public partial class NSBundle : NSObject
    {
        public static NSBundle MainBundle { get; } = new NSBundle();
    }

    public partial class NSDate : NSObject
    {
        public static readonly DateTime reference = new DateTime(2001, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        public double SecondsSinceReferenceDate { get; private set; }
        public NSDate() { SecondsSinceReferenceDate = (DateTime.UtcNow - reference).TotalSeconds; }
        public static NSDate Now { get { return new NSDate(); } }
        public static NSDate FromTimeIntervalSinceReferenceDate(double secs) { return new NSDate { SecondsSinceReferenceDate = secs }; }
        public static NSDate FromTimeIntervalSince1970(double secs) { return FromTimeIntervalSinceReferenceDate(secs - (reference - DateTime.UnixEpoch).TotalSeconds); }
        public double SecondsSince1970 { get { return SecondsSinceReferenceDate + (reference - DateTime.UnixEpoch).TotalSeconds; } }
        public DateTime ToDateTime() { return reference.AddSeconds(SecondsSinceReferenceDate); }
        public static explicit operator DateTime(NSDate d) { return d.ToDateTime(); }
        public static explicit operator NSDate(DateTime dt) { return FromTimeIntervalSinceReferenceDate((dt.ToUniversalTime() - reference).TotalSeconds); }
    }

    public partial class NSTimeZone : NSObject
    {
    }

    public partial class NSUrl : NSObject
    {
        private readonly string url;
        public NSUrl(string urlString) { url = urlString; }
        public static NSUrl FromFilename(string path) { return path == null ? null : new NSUrl("file://" + System.IO.Path.GetFullPath(path)); }
        public string Path { get { return url.StartsWith("file://") ? url.Substring(7) : new Uri(url).AbsolutePath; } }
        public NSUrl Append(string pathComponent, bool isDirectory) { return new NSUrl(url.TrimEnd('/') + "/" + pathComponent + (isDirectory ? "/" : "")); }
        public override string ToString() { return url; }
    }

    public enum NSUrlRequestCachePolicy { UseProtocolCachePolicy = 0, ReloadIgnoringLocalCacheData = 1, ReturnCacheDataElseLoad = 2, ReturnCacheDataDoNotLoad = 3 }

    public partial class NSUrlRequest : NSObject
    {
        public NSUrl Url { get; private set; }
        /// <summary>
        /// The cache policy and timeout are dropped here and only the URL is kept, unlike
        /// NSUrlRequest, which keeps both.
        /// </summary>
        public NSUrlRequest(NSUrl url, NSUrlRequestCachePolicy cachePolicy, double timeoutInterval) { Url = url; }
    }

    public partial class NSSet : NSObject
    {
        internal readonly NSObject[] objects;
        public NSSet(params NSObject[] objs) { objects = objs ?? new NSObject[0]; }
        public NSObject AnyObject { get { return objects.Length > 0 ? objects[0] : null; } }
        public nuint Count { get { return (nuint)objects.Length; } }
        public T[] ToArray<T>() where T : class { return System.Linq.Enumerable.ToArray(System.Linq.Enumerable.OfType<T>(objects)); }
    }

    public partial class NSNotification : NSObject
    {
        public NSString Name { get; set; }
        public NSObject Object { get; set; }
    }

    public partial class NSNotificationCenter : NSObject
    {
        public static NSNotificationCenter DefaultCenter { get; } = new NSNotificationCenter();
        /// <summary>
        /// Nothing is registered in this stub, so notify is never called, whereas
        /// NSNotificationCenter calls it for each matching notification that is posted.
        /// </summary>
        public NSObject AddObserver(NSString name, Action<NSNotification> notify) { return new NSObject(); }
        public NSObject AddObserver(NSString name, Action<NSNotification> notify, NSObject fromObject) { return new NSObject(); }
    }
}
