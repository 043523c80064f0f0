// Stand-in for the native data capture core SDK's frame sources: the phone's camera with its torch
// and settings, and a frame source that shows one image. The camera has no picture of its own: the
// text-mode host's `camera FILE` command gives the image of its next frame.
using System;
using System.Text.Json;
using Foundation;
using UIKit;

using Evsanix.DataCapture.Core.Common.Graphics;
using Evsanix.DataCapture.Core.Data;
using Evsanix.DataCapture.Core.Source;

namespace EvsanixNative
{
    public class SDCFrameData : SDCObject, IFrameData
    {
        public UIImage Image { get; set; }

        /// <summary>The image is kept as it came, so there are no decoded buffers.</summary>
        [Export("imageBuffers")] public ImageBuffer[] ImageBuffers { get; } = new ImageBuffer[0];
    }

    /// <summary>A frame source goes through Starting to On, or Stopping to Off; switching to the state it is in does nothing.</summary>
    public abstract class SDCFrameSource : SDCObject
    {
        [Export("currentState")] public FrameSourceState CurrentState { get; set; }
        [Export("desiredState")] public FrameSourceState DesiredState { get; set; }
        [Export("setDesiredState:")] public void SetDesiredState(FrameSourceState state) { DesiredState = state; }

        /// <summary>Returns the first frame once the source is on, if it has one.</summary>
        [Export("switchToState:")]
        public SDCFrameData SwitchToState(FrameSourceState state)
        {
            if (state == CurrentState || (state != FrameSourceState.On && state != FrameSourceState.Off)) return null;
            CurrentState = state == FrameSourceState.On ? FrameSourceState.Starting : FrameSourceState.Stopping;
            CurrentState = state;
            return state == FrameSourceState.On ? NextFrame() : null;
        }

        protected abstract SDCFrameData NextFrame();

        [Export("dispose")] public void Dispose_() { SwitchToState(FrameSourceState.Off); }
    }

    public class SDCCamera : SDCFrameSource
    {
        private static SDCCamera defaultCamera;

        [Export("defaultCamera")]
        public static SDCCamera DefaultCamera() { return defaultCamera ??= new SDCCamera(); }

        [Export("position")] public CameraPosition Position { get; set; } = CameraPosition.WorldFacing;
        [Export("torch")] public SDCTorch Torch { get; } = new SDCTorch();
        [Export("settings")] public NSObject Settings { get; set; }

        [Export("applySettings:")]
        public void ApplySettings(NSObject settings) { Settings = settings; }

        protected override SDCFrameData NextFrame()
        {
            string file = UIApplication.Host.cameraFile;
            if (file == null) return null;
            UIApplication.Host.cameraFile = null;
            return new SDCFrameData { Image = UIImage.FromFile(file) };
        }

        /// <summary>Takes the keys it knows from a JSON object; returns the error, or null.</summary>
        [Export("updateFromJSONString:")]
        public NSError UpdateFromJson(string json)
        {
            try
            {
                using var doc = JsonDocument.Parse(json);
                if (doc.RootElement.ValueKind != JsonValueKind.Object) return Error(2, "The JSON is not an object.");
                foreach (var p in doc.RootElement.EnumerateObject())
                {
                    if (p.Name != "desiredTorchState") return Error(3, "Unknown key '" + p.Name + "'.");
                    if (p.Value.ValueKind != JsonValueKind.String || !Enum.TryParse(p.Value.GetString(), true, out TorchState state)) return Error(4, "Bad value for 'desiredTorchState': " + p.Value.GetRawText() + ".");
                    Torch.State = state;
                }
                return null;
            }
            catch (JsonException e)
            {
                return Error(1, "Invalid JSON: " + e.Message);
            }
        }
    }

    public class SDCTorch : SDCObject
    {
        [Export("state")] public TorchState State { get; set; }
        [Export("setState:")] public void SetState(TorchState state) { State = state; }
        [Export("dispose")] public void Dispose_() { State = TorchState.Off; }
    }

    /// <summary>Each time it is switched on, its one image is its frame.</summary>
    public class SDCImageFrameSource : SDCFrameSource
    {
        private UIImage image;

        [Export("frameSourceWithImage:")]
        public static SDCImageFrameSource Create(UIImage image) { return new SDCImageFrameSource { image = image }; }

        protected override SDCFrameData NextFrame() { return new SDCFrameData { Image = image }; }
    }
}
