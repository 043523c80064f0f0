// Stand-in for ZXing.Mobile's camera scanner: "scanning" reads the image file the host's `camera`
// command named and hands it to ZXing.Net to decode.
using System.IO;
using System.Threading.Tasks;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;
using ZXing;
using ZXing.Common;

namespace ZXing.Mobile
{
    public class MobileBarcodeScanner
    {
        /// <summary>The decoded barcode, or null when there is no image or nothing in it decodes.</summary>
        public Task<Result> Scan()
        {
            string file = UIKit.UIApplication.Host.cameraFile;
            if (file == null || !File.Exists(file))
                return Task.FromResult<Result>(null);
            using (Image<Rgb24> image = Image.Load<Rgb24>(file))
            {
                byte[] rgb = new byte[image.Width * image.Height * 3];
                image.CopyPixelDataTo(rgb);
                BarcodeReaderGeneric reader = new BarcodeReaderGeneric { Options = new DecodingOptions { TryHarder = true } };
                return Task.FromResult(reader.Decode(new RGBLuminanceSource(rgb, image.Width, image.Height, RGBLuminanceSource.BitmapFormat.RGB24)));
            }
        }
    }
}
