// Stand-in for Xamarin.iOS NSFileManager and UIImagePickerController: the app's Library folder
// is $HOME/Library; the camera returns the image file named by the host's `camera` command, whose
// pixels a picture's CGImage gives (read with ImageSharp).
using System;
using System.IO;
using Foundation;
using nfloat = System.Runtime.InteropServices.NFloat;

namespace Foundation
{
    public enum NSSearchPathDirectory : ulong { DocumentDirectory = 9, LibraryDirectory = 5, CachesDirectory = 13 }
    [Flags] public enum NSSearchPathDomain : ulong { None = 0, User = 1, Local = 2 }

    public partial class NSFileManager : NSObject
    {
        public NSUrl[] GetUrls(NSSearchPathDirectory directory, NSSearchPathDomain domains)
        {
            string home = Environment.GetEnvironmentVariable("HOME") ?? Path.GetTempPath();
            // The domains argument is ignored and exactly one URL is always returned; any
            // directory other than Library or Caches gives Documents.
            string name = directory == NSSearchPathDirectory.LibraryDirectory ? "Library" : directory == NSSearchPathDirectory.CachesDirectory ? "Library/Caches" : "Documents";
            return new[] { NSUrl.FromFilename(Path.Combine(home, name)) };
        }

        public bool FileExists(string path)
        {
            return File.Exists(path) || Directory.Exists(path);
        }

        public bool FileExists(string path, ref bool isDirectory)
        {
            isDirectory = Directory.Exists(path);
            return isDirectory || File.Exists(path);
        }

        public bool CreateDirectory(string path, bool createIntermediates, NSDictionary attributes, out NSError error)
        {
            error = null;
            // createIntermediates and attributes are ignored, so missing parents are always
            // created and an existing folder succeeds, whereas NSFileManager fails on both when
            // createIntermediates is false.
            try { Directory.CreateDirectory(path); return true; }
            catch (Exception e) { error = new NSError(new NSString("NSCocoaErrorDomain"), 0) { description = e.Message }; return false; }
        }
    }
}

namespace CoreGraphics
{
    public partial class CGImage
    {
        public nint Width { get; set; }
        public nint Height { get; set; }
        public CGDataProvider DataProvider { get; set; }
    }

    public partial class CGDataProvider : NSObject
    {
        internal NSData data;
        public NSData CopyData() { return data; }
    }
}

namespace UIKit
{
    public enum UIImagePickerControllerSourceType { PhotoLibrary = 0, Camera = 1, SavedPhotosAlbum = 2 }

    public partial class UIImage
    {
        public NSData AsJPEG(nfloat compressionQuality)
        {
            // The compression quality is ignored and the picture's bytes come back unchanged,
            // where UIImage encodes them as JPEG.
            return NSData.FromArray(data ?? (fileName != null && File.Exists(fileName) ? File.ReadAllBytes(fileName) : new byte[0]));
        }

        /// <summary>The picture's pixels, 4 bytes (RGBA) each, row by row.</summary>
        public CoreGraphics.CGImage CGImage
        {
            get
            {
                using (SixLabors.ImageSharp.Image<SixLabors.ImageSharp.PixelFormats.Rgba32> image = SixLabors.ImageSharp.Image.Load<SixLabors.ImageSharp.PixelFormats.Rgba32>(AsJPEG(1).ToArray()))
                {
                    byte[] rgba = new byte[image.Width * image.Height * 4];
                    image.CopyPixelDataTo(rgba);
                    return new CoreGraphics.CGImage { Width = image.Width, Height = image.Height, DataProvider = new CoreGraphics.CGDataProvider { data = NSData.FromArray(rgba) } };
                }
            }
        }

        /// <summary>
        /// Gives back this same image, where UIKit returns a new image with that rendering mode.
        /// </summary>
        public UIImage ImageWithRenderingMode(UIImageRenderingMode renderingMode) { return this; }
    }

    public enum UIImageRenderingMode { Automatic, AlwaysOriginal, AlwaysTemplate }

    public partial class UIImagePickerControllerDelegate : NSObject
    {
        public virtual void FinishedPickingMedia(UIImagePickerController picker, NSDictionary info) { }
        public virtual void Canceled(UIImagePickerController picker) { }
    }

    public partial class UIImagePickerController : UIViewController
    {
        public UIImagePickerControllerSourceType SourceType { get; set; }
        public string[] MediaTypes { get; set; }
        public NSObject Delegate { get; set; }

        /// <summary>Taking the picture: the image file set by the host's `camera` command, if any.</summary>
        public override void ViewDidAppear(bool animated)
        {
            UIImagePickerControllerDelegate del = Delegate as UIImagePickerControllerDelegate;
            string file = UIApplication.Host.cameraFile;
            if (del == null) return;
            UIApplication.Host.post(() =>
            {
                if (file == null || !File.Exists(file)) { del.Canceled(this); return; }
                NSMutableDictionary info = new NSMutableDictionary();
                info.Add(new NSString("UIImagePickerControllerOriginalImage"), new UIImage(file) { data = File.ReadAllBytes(file) });
                del.FinishedPickingMedia(this, info);
            });
        }
    }
}
