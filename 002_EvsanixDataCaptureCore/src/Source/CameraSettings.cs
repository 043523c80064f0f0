/*
 * Binds the native SDCCameraSettings so camera options can be built in .NET and handed to the
 * camera's settings application. A settings object is created with init, or from another settings
 * object through initWithSettings:. Focus gesture strategy, focus range, maximum frame rate,
 * preferred resolution and the two zoom factors are then set through exported setter selectors.
 */
using System;
using Foundation;
using ObjCRuntime;

namespace Evsanix.DataCapture.Core.Source
{
    [Register("SDCCameraSettings", true)]
    public sealed class CameraSettings : NSObject
    {
        private static readonly IntPtr class_ptr = Class.GetHandle("SDCCameraSettings");

        public override IntPtr ClassHandle => class_ptr;

        [Export("init")]
        public CameraSettings(){ }

        protected CameraSettings(NSObjectFlag t) : base(t) { }

        protected internal CameraSettings(IntPtr handle) : base(handle) { }

        [Export("initWithSettings:")]
        public CameraSettings(CameraSettings settings){ }

        public void SetProperty(string p, object o)
        {
        }

        /// <summary>
        /// Exported as setValue:forProperty:, so a named property can be given any Foundation
        /// object as its value.
        /// </summary>
        [Export("setValue:forProperty:")]
        internal void SetValue(Foundation.NSObject value, string key) { }

        /// <summary>
        /// Each property below exports only its setter selector, and its getter is private.
        /// </summary>
        [Export("setFocusGestureStrategy:", ArgumentSemantic.Assign)]
        public FocusGestureStrategy FocusGestureStrategy { private get; set; }

        [Export("setFocusRange:", ArgumentSemantic.Assign)]
        public FocusRange FocusRange { private get; set; }

        [Export("setMaxFrameRate:")]
        public nfloat MaxFrameRate { private get; set; }

        [Export("setPreferredResolution:", ArgumentSemantic.Assign)]
        public VideoResolution PreferredResolution { private get; set; }

        [Export("setZoomFactor:")]
        public nfloat ZoomFactor { private get; set; }

        [Export("setZoomGestureZoomFactor:")]
        public nfloat ZoomGestureZoomFactor { private get; set; }
    }
}
