/*
 * Wraps the native SDCImageBuffer and SDCImagePlane classes so an image's width, height and planes
 * can be read from .NET. A buffer holds an array of planes. Each plane reports its row stride,
 * pixel stride, horizontal and vertical subsampling, the channel it carries and a raw pointer to
 * its bytes.
 */
using System;
using System.Collections.Generic;
using Foundation;
using ObjCRuntime;

using Evsanix.DataCapture.Core.Serialization;

namespace Evsanix.DataCapture.Core.Common.Graphics
{
    [Register("SDCImageBuffer", true)]
    public sealed class ImageBuffer : NSObject
    {
        private static readonly IntPtr class_ptr = Class.GetHandle("SDCImageBuffer");

        public override IntPtr ClassHandle => class_ptr;

        protected ImageBuffer(NSObjectFlag t) : base(t) { }

        protected internal ImageBuffer(IntPtr handle) : base(handle) { }

        [Export("width")]
        public uint Width { get; }

        [Export("height")]
        public uint Height { get; }

        [Export("planes")]
        internal ImagePlane[] PlanesInternal { get; }

        /// <summary>
        /// Array.AsReadOnly wraps the native-backed array without copying it, so callers cannot
        /// replace planes through this list, and a new wrapper is built on each access.
        /// </summary>
        public IList<ImagePlane> Planes => Array.AsReadOnly(PlanesInternal);
    }

    [Register("SDCImagePlane", true)]
    public sealed class ImagePlane : NSObject
    {
        private static readonly IntPtr class_ptr = Class.GetHandle("SDCImagePlane");

        public override IntPtr ClassHandle => class_ptr;

        protected ImagePlane(NSObjectFlag t) : base(t) { }

        protected internal ImagePlane(IntPtr handle) : base(handle) { }

        [Export("rowStride")]
        public uint RowStride { get; }

        [Export("pixelStride")]
        public uint PixelStride { get; }

        [Export("subsamplingX")]
        public uint SubsamplingX { get; }

        [Export("subsamplingY")]
        public uint SubsamplingY { get; }

        [Export("channel")]
        public Channel Channel { get; }

        /// <summary>
        /// Data is a raw unmanaged pointer, not a managed copy of the plane's bytes.
        /// </summary>
        [Export("data")]
        public IntPtr Data { get; }
    }
}
