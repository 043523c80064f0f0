// Stand-in for the Xamarin.iOS Objective-C runtime (ObjCRuntime) and the NSObject plumbing that the
// binding libraries call: object and class handles, selectors, message sends (dispatched to the
// receiver's method of that [Export] selector), wrapper lookup and blocks.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using Foundation;

namespace ObjCRuntime
{
    public interface INativeObject
    {
        IntPtr Handle { get; }
    }

    [AttributeUsage(AttributeTargets.Enum)]
    public sealed class NativeAttribute : Attribute { }

    /// <summary>A native class is the NSObject subclass of the class's name in a loaded assembly.</summary>
    public static class Class
    {
        private static readonly ConcurrentDictionary<string, IntPtr> classes = new ConcurrentDictionary<string, IntPtr>();

        public static IntPtr GetHandle(string name)
        {
            return classes.GetOrAdd(name, n =>
            {
                Type t = AppDomain.CurrentDomain.GetAssemblies().SelectMany(Runtime.typesOf)
                    .FirstOrDefault(x => x.Name == n && typeof(NSObject).IsAssignableFrom(x) && x.GetCustomAttribute<RegisterAttribute>() == null);
                return t == null ? IntPtr.Zero : Runtime.add(t);
            });
        }
    }

    public static class Selector
    {
        private static readonly ConcurrentDictionary<string, IntPtr> selectors = new ConcurrentDictionary<string, IntPtr>();
        private static readonly ConcurrentDictionary<IntPtr, string> names = new ConcurrentDictionary<IntPtr, string>();

        public static IntPtr GetHandle(string name)
        {
            return selectors.GetOrAdd(name, n => { IntPtr h = Runtime.add(n); names[h] = n; return h; });
        }

        internal static string name(IntPtr sel) { return names[sel]; }
    }

    public static class Runtime
    {
        /// <summary>What each handle stands for: a native object, a class (Type) or a selector.</summary>
        internal static readonly ConcurrentDictionary<IntPtr, object> objects = new ConcurrentDictionary<IntPtr, object>();
        /// <summary>The managed wrapper of each handle.</summary>
        internal static readonly ConcurrentDictionary<IntPtr, NSObject> wrappers = new ConcurrentDictionary<IntPtr, NSObject>();
        private static long next = 0x1000;

        internal static Type[] typesOf(Assembly asm)
        {
            try { return asm.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); }
        }

        internal static IntPtr add(object o)
        {
            IntPtr h = (IntPtr)Interlocked.Add(ref next, 16);
            objects[h] = o;
            return h;
        }

        internal static IntPtr alloc(IntPtr classHandle)
        {
            return ((NSObject)Activator.CreateInstance((Type)objects[classHandle], true)).Handle;
        }

        public static NSObject GetNSObject(IntPtr handle)
        {
            return GetNSObject<NSObject>(handle);
        }

        /// <summary>The wrapper of the handle: the one already made, else the object itself, else a new T.</summary>
        public static T GetNSObject<T>(IntPtr handle) where T : NSObject
        {
            if (handle == IntPtr.Zero) return null;
            if (wrappers.TryGetValue(handle, out NSObject w) && w is T) return (T)w;
            if (objects.TryGetValue(handle, out object o) && o is T) return (T)o;
            ConstructorInfo c = typeof(T).GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(IntPtr) }, null);
            if (c != null) return (T)c.Invoke(new object[] { handle });
            T t = (T)Activator.CreateInstance(typeof(T), true);
            t.handle = handle;
            wrappers[handle] = t;
            return t;
        }

        /// <summary>objc_msgSend: calls the receiver's method exported under the selector; nil receivers answer nil.</summary>
        public static object Send(IntPtr receiver, IntPtr selector, params object[] args)
        {
            if (receiver == IntPtr.Zero) return null;
            object target = objects[receiver];
            string sel = Selector.name(selector);
            Type type = target as Type ?? target.GetType();
            MethodInfo m = find(type, sel, target is Type);
            if (m == null) throw new ObjCException("unrecognized selector sent to instance of " + type.Name + ": " + sel);
            ParameterInfo[] ps = m.GetParameters();
            object[] values = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++) values[i] = convert(args[i], ps[i].ParameterType);
            object result = m.Invoke(target is Type ? null : target, values);
            if (result is NSObject ns) return ns.Handle;
            if (result is string s) return new NSString(s).Handle;
            return result;
        }

        private static MethodInfo find(Type type, string sel, bool isStatic)
        {
            BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
            for (Type t = type; t != null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(flags | BindingFlags.DeclaredOnly))
                    if (m.GetCustomAttributes<ExportAttribute>().Any(e => e.Selector == sel)) return m;
                foreach (PropertyInfo p in t.GetProperties(flags | BindingFlags.DeclaredOnly))
                    if (p.GetCustomAttributes<ExportAttribute>().Any(e => e.Selector == sel)) return sel.EndsWith(":") ? p.SetMethod : p.GetMethod;
            }
            if (isStatic) return null;
            foreach (Type i in type.GetInterfaces())
            {
                InterfaceMapping map = type.GetInterfaceMap(i);
                for (int n = 0; n < map.InterfaceMethods.Length; n++)
                    if (map.InterfaceMethods[n].GetCustomAttributes<ExportAttribute>().Any(e => e.Selector == sel)) return map.TargetMethods[n];
            }
            return null;
        }

        /// <summary>An object handle becomes the native object, else its wrapper, of the parameter's type.</summary>
        private static object convert(object arg, Type type)
        {
            if (arg is IntPtr h && type != typeof(IntPtr))
            {
                if (h == IntPtr.Zero) return null;
                object o = objects[h];
                if (type == typeof(string)) return o.ToString();
                if (type.IsInstanceOfType(o)) return o;
                if (wrappers.TryGetValue(h, out NSObject w) && type.IsInstanceOfType(w)) return w;
                if (!typeof(NSObject).IsAssignableFrom(type))
                {
                    // A protocol parameter gets the wrapper class registered under the native class's name.
                    if (type.IsInstanceOfType(w) || !(o is NSObject)) return w ?? o;
                    type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(typesOf)
                        .FirstOrDefault(t => type.IsAssignableFrom(t) && t.GetCustomAttribute<RegisterAttribute>()?.Name == o.GetType().Name) ?? o.GetType();
                }
                return typeof(Runtime).GetMethod("GetNSObject", 1, new[] { typeof(IntPtr) }).MakeGenericMethod(type).Invoke(null, new object[] { h });
            }
            if (type.IsEnum) return Enum.ToObject(type, Convert.ToInt64(arg is nuint u ? (ulong)u : arg is nint n ? (long)n : arg));
            return arg;
        }
    }

    public class ObjCException : Exception
    {
        public ObjCException(string message) : base(message) { }
    }

    /// <summary>A block: the trampoline that calls it and the managed delegate it calls.</summary>
    public unsafe struct BlockLiteral
    {
        private IntPtr invoke;
        private IntPtr target;

        public void SetupBlockUnsafe(Delegate trampoline, Delegate userDelegate)
        {
            invoke = GCHandle.ToIntPtr(GCHandle.Alloc(trampoline));
            target = GCHandle.ToIntPtr(GCHandle.Alloc(userDelegate));
        }

        public void CleanupBlock()
        {
            GCHandle.FromIntPtr(invoke).Free();
            GCHandle.FromIntPtr(target).Free();
        }

        public static T GetTarget<T>(IntPtr block) where T : class
        {
            return (T)GCHandle.FromIntPtr(((BlockLiteral*)block)->target).Target;
        }

        /// <summary>Calls the block, as the native side does with a block it was given.</summary>
        public static void Invoke(IntPtr block, params object[] args)
        {
            Delegate trampoline = (Delegate)GCHandle.FromIntPtr(((BlockLiteral*)block)->invoke).Target;
            trampoline.DynamicInvoke(new object[] { block }.Concat(args).ToArray());
        }
    }

    public class BaseWrapper : NSObject
    {
        /// <summary>
        /// The owns flag is ignored in this stub; in Xamarin.iOS it decides whether the wrapper
        /// takes over the native reference or retains it.
        /// </summary>
        public BaseWrapper(IntPtr handle, bool owns) : base(handle) { }
    }
}

namespace Foundation
{
    using ObjCRuntime;

    public sealed class NSObjectFlag
    {
        public static readonly NSObjectFlag Empty = null;
    }

    public partial class NSObject : INativeObject
    {
        internal IntPtr handle;

        /// <summary>Allocates the native object of ClassHandle; init is sent by the caller.</summary>
        protected NSObject(NSObjectFlag x)
        {
            IntPtr cls = ClassHandle;
            if (cls != IntPtr.Zero) InitializeHandle(Runtime.alloc(cls), "alloc");
        }

        public NSObject(IntPtr handle)
        {
            InitializeHandle(handle, null);
        }

        /// <summary>An object made in managed code is its own native object.</summary>
        public IntPtr Handle
        {
            get
            {
                if (handle == IntPtr.Zero)
                {
                    handle = Runtime.add(this);
                    Runtime.wrappers[handle] = this;
                }
                return handle;
            }
        }

        /// <summary>
        /// Always IntPtr.Zero in this stub, so the NSObjectFlag constructor allocates nothing
        /// unless a subclass overrides this. In Xamarin.iOS, NSObject itself answers the handle of
        /// the NSObject class.
        /// </summary>
        public virtual IntPtr ClassHandle { get { return IntPtr.Zero; } }

        protected void InitializeHandle(IntPtr handle, string initSelector)
        {
            if (handle == IntPtr.Zero) throw new Exception("Could not initialize an instance of " + GetType() + ": the native '" + initSelector + "' returned nil.");
            this.handle = handle;
            Runtime.wrappers[handle] = this;
        }

        /// <summary>
        /// Empty in this stub, so nothing is released, whereas in Xamarin.iOS disposing an NSObject
        /// releases its native object.
        /// </summary>
        protected virtual void Dispose(bool disposing) { }

        public static NSObject FromObject(object obj)
        {
            if (obj == null || obj is NSObject) return (NSObject)obj;
            if (obj is string s) return new NSString(s);
            if (obj is bool b) return new NSNumber(b);
            return new NSNumber(Convert.ToDouble(obj));
        }
    }

    public partial class NSString
    {
        public static IntPtr CreateNative(string str) { return str == null ? IntPtr.Zero : new NSString(str).Handle; }

        public static void ReleaseNative(IntPtr handle)
        {
            Runtime.objects.TryRemove(handle, out _);
            Runtime.wrappers.TryRemove(handle, out _);
        }

        public static string FromHandle(IntPtr handle) { return handle == IntPtr.Zero ? null : Runtime.objects[handle].ToString(); }
    }

    public class NSNumber : NSObject
    {
        private readonly double value;
        public NSNumber(int value) { this.value = value; }
        public NSNumber(double value) { this.value = value; }
        public NSNumber(bool value) { this.value = value ? 1 : 0; }
        public int Int32Value { get { return (int)value; } }
    }

    public class NSSet<T> : NSSet where T : NSObject
    {
        public NSSet(params T[] objs) : base(objs) { }
    }

    public interface INSCopying { }
}

namespace Foundation
{
    using ObjCRuntime;

    public partial class NSError
    {
        public static readonly NSString LocalizedDescriptionKey = new NSString("NSLocalizedDescription");

        public static NSError FromDomain(NSString domain, nint code, NSDictionary userInfo)
        {
            return new NSError(domain, code) { description = userInfo?.ValueForKey(LocalizedDescriptionKey)?.ToString() };
        }
    }

    public partial class NSArray : NSObject
    {
        internal readonly NSObject[] items;
        public NSArray(params NSObject[] items) { this.items = items; }

        public static T[] ArrayFromHandle<T>(IntPtr handle) where T : NSObject
        {
            if (handle == IntPtr.Zero) return null;
            return System.Array.ConvertAll(((NSArray)Runtime.objects[handle]).items, o => Runtime.GetNSObject<T>(o.Handle));
        }
    }
}
