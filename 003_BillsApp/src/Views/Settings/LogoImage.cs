/*
 * The bytes are decoded with the Windows imaging codecs. One transform scales the picture and cuts
 * the centred square, and the result is encoded again as PNG. A failure at any step is logged, and
 * null is returned.
 */
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.Graphics.Imaging;
using Windows.Storage.Streams;

namespace Bills.App.Views.Settings;

/// <summary>Prepares a picked logo for the company: a PNG of its centred square, at most 512 pixels a side.</summary>
internal static class LogoImage
{
    private const uint MaxSide = 512;

    /// <summary>The cropped PNG, or null when the picture can't be read (the pick is then ignored).</summary>
    public static async Task<byte[]?> CropToPngAsync(byte[] bytes)
    {
        try
        {
            using var input = new InMemoryRandomAccessStream();
            await input.WriteAsync(bytes.AsBuffer());
            // Writing leaves the position at the end, and the decoder reads from the current
            // position.
            input.Seek(0);
            var decoder = await BitmapDecoder.CreateAsync(input);

            // Oriented sizes are used because the pixels are fetched with EXIF orientation
            // applied. For example, 3000×2000 gives side 2000, target 512, scale 0.256, a scaled
            // 768×512 picture, and bounds X 128, Y 0. A 400×300 picture keeps scale 1 and is not
            // enlarged.
            var side = Math.Min(decoder.OrientedPixelWidth, decoder.OrientedPixelHeight);
            var target = Math.Min(side, MaxSide);
            var scale = (double)target / side;
            var width = (uint)Math.Round(decoder.OrientedPixelWidth * scale);
            var height = (uint)Math.Round(decoder.OrientedPixelHeight * scale);
            var transform = new BitmapTransform
            {
                ScaledWidth = width,
                ScaledHeight = height,
                InterpolationMode = BitmapInterpolationMode.Fant,
                Bounds = new BitmapBounds { X = (width - target) / 2, Y = (height - target) / 2, Width = target, Height = target },
            };
            var pixels = await decoder.GetPixelDataAsync(BitmapPixelFormat.Bgra8, BitmapAlphaMode.Premultiplied, transform,
                ExifOrientationMode.RespectExifOrientation, ColorManagementMode.DoNotColorManage);

            using var output = new InMemoryRandomAccessStream();
            var encoder = await BitmapEncoder.CreateAsync(BitmapEncoder.PngEncoderId, output);
            // The pixel buffer is target×target, the size of the cropped bounds.
            encoder.SetPixelData(BitmapPixelFormat.Bgra8, BitmapAlphaMode.Premultiplied, target, target, 96, 96, pixels.DetachPixelData());
            await encoder.FlushAsync();

            // After the flush, the stream size is the encoded length. The position is rewound
            // before reading, for the same reason as with the input stream.
            var png = new byte[output.Size];
            output.Seek(0);
            await output.ReadAsync(png.AsBuffer(), (uint)png.Length, InputStreamOptions.None);
            return png;
        }
        catch (Exception ex)
        {
            AppLog.Error("Logo: cannot read the picture", ex);
            return null;
        }
    }
}
