// Stand-in for the ZXing.Net.Mobile camera scanner (not served here). There is no camera: the
// picture the camera sees is the image file named by the environment variable
// SCANNER_CAMERA_IMAGE, decoded with ZXing.Net. No file, no picture or no barcode answers null,
// as a cancelled scan does.
using System;
using System.IO;
using System.Threading.Tasks;
using StbImageSharp;

namespace ZXing.Mobile
{
    public class MobileBarcodeScanner
    {
        public Task<Result> Scan()
        {
            return Task.Run(() =>
            {
                var path = Environment.GetEnvironmentVariable("SCANNER_CAMERA_IMAGE");
                if (string.IsNullOrEmpty(path) || !File.Exists(path))
                    return null;

                ImageResult image;
                try
                {
                    using (var stream = File.OpenRead(path))
                        image = ImageResult.FromStream(stream, ColorComponents.RedGreenBlueAlpha);
                }
                catch (Exception)
                {
                    return null;
                }

                var source = new RGBLuminanceSource(image.Data, image.Width, image.Height, RGBLuminanceSource.BitmapFormat.RGBA32);
                var reader = new BarcodeReaderGeneric();
                reader.Options.TryHarder = true;
                return reader.Decode(source);
            });
        }
    }
}
