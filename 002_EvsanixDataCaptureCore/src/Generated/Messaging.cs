/*
 * Typed wrappers that pass a receiver handle, a selector handle and up to three arguments to
 * Runtime.Send, with one wrapper per call shape used by the bindings. The void wrappers drop the
 * result. The IntPtr wrappers turn a null result into IntPtr.Zero. The nuint and bool wrappers
 * unbox or convert it. The class is partial, and its later parts add two more IntPtr shapes.
 */
using System;
using ObjCRuntime;
using Evsanix.DataCapture.Core.Common.Geometry;
using CoreGraphics;

namespace ApiDefinition
{
    /// <summary>
    /// Generated: the typed objc_msgSend entry points this library calls, one per signature.
    /// </summary>
    static partial class Messaging
    {
        public static void void_objc_msgSend(IntPtr receiver, IntPtr selector) { Runtime.Send(receiver, selector); }
        public static void void_objc_msgSend_IntPtr(IntPtr receiver, IntPtr selector, IntPtr arg1) { Runtime.Send(receiver, selector, arg1); }
        public static void void_objc_msgSend_IntPtr_IntPtr(IntPtr receiver, IntPtr selector, IntPtr arg1, IntPtr arg2) { Runtime.Send(receiver, selector, arg1, arg2); }
        /// <summary>
        /// Callers cast enum states through ulong to nuint, so FrameSourceState.On is passed as its
        /// underlying number.
        /// </summary>
        public static void void_objc_msgSend_nuint(IntPtr receiver, IntPtr selector, nuint arg1) { Runtime.Send(receiver, selector, arg1); }
        public static void void_objc_msgSend_FloatWithUnit(IntPtr receiver, IntPtr selector, FloatWithUnit arg1) { Runtime.Send(receiver, selector, arg1); }
        public static void void_objc_msgSend_FloatWithUnit_nfloat(IntPtr receiver, IntPtr selector, FloatWithUnit arg1, nfloat arg2) { Runtime.Send(receiver, selector, arg1, arg2); }
        public static void void_objc_msgSend_SizeWithUnit(IntPtr receiver, IntPtr selector, SizeWithUnit arg1) { Runtime.Send(receiver, selector, arg1); }
        public static void void_objc_msgSend_IntPtr_PointWithUnit(IntPtr receiver, IntPtr selector, IntPtr arg1, PointWithUnit arg2) { Runtime.Send(receiver, selector, arg1, arg2); }
        /// <summary>
        /// A null result becomes IntPtr.Zero before the cast. Any other result must be a boxed
        /// IntPtr, or the unboxing cast throws.
        /// </summary>
        public static IntPtr IntPtr_objc_msgSend(IntPtr receiver, IntPtr selector) { return (IntPtr)(Runtime.Send(receiver, selector) ?? IntPtr.Zero); }
        public static IntPtr IntPtr_objc_msgSend_IntPtr(IntPtr receiver, IntPtr selector, IntPtr arg1) { return (IntPtr)(Runtime.Send(receiver, selector, arg1) ?? IntPtr.Zero); }
        public static IntPtr IntPtr_objc_msgSend_IntPtr_CGRect(IntPtr receiver, IntPtr selector, IntPtr arg1, CGRect arg2) { return (IntPtr)(Runtime.Send(receiver, selector, arg1, arg2) ?? IntPtr.Zero); }
        public static IntPtr IntPtr_objc_msgSend_IntPtr_IntPtr_IntPtr(IntPtr receiver, IntPtr selector, IntPtr arg1, IntPtr arg2, IntPtr arg3) { return (IntPtr)(Runtime.Send(receiver, selector, arg1, arg2, arg3) ?? IntPtr.Zero); }
        public static IntPtr IntPtr_objc_msgSend_IntPtr_IntPtr_nfloat(IntPtr receiver, IntPtr selector, IntPtr arg1, IntPtr arg2, nfloat arg3) { return (IntPtr)(Runtime.Send(receiver, selector, arg1, arg2, arg3) ?? IntPtr.Zero); }
        /// <summary>
        /// A boxed nuint is returned as is. Anything else goes through Convert.ToUInt64, so null
        /// gives 0 and a negative number throws OverflowException. NativeFrameSource reads
        /// currentState and desiredState this way.
        /// </summary>
        public static nuint nuint_objc_msgSend(IntPtr receiver, IntPtr selector) { var r = Runtime.Send(receiver, selector); return r is nuint u ? u : (nuint)Convert.ToUInt64(r); }
        /// <summary>
        /// Unboxing needs a boxed bool; null or any other type throws.
        /// </summary>
        public static bool bool_objc_msgSend(IntPtr receiver, IntPtr selector) { return (bool)Runtime.Send(receiver, selector); }
    }
}

namespace ApiDefinition
{
    static partial class Messaging
    {
        public static IntPtr IntPtr_objc_msgSend_NormalizedQuadrilateral(IntPtr receiver, IntPtr selector, NormalizedQuadrilateral arg1) { return (IntPtr)(Runtime.Send(receiver, selector, arg1) ?? IntPtr.Zero); }
    }
}

namespace ApiDefinition
{
    static partial class Messaging
    {
        /// <summary>
        /// NativeFrameSource.Switch sends switchToState: through this. It treats the returned
        /// handle as frame data only if the object it resolves to is IFrameData.
        /// </summary>
        public static IntPtr IntPtr_objc_msgSend_nuint(IntPtr receiver, IntPtr selector, nuint arg1) { return (IntPtr)(Runtime.Send(receiver, selector, arg1) ?? IntPtr.Zero); }
    }
}
