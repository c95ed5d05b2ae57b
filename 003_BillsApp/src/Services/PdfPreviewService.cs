using System.Runtime.InteropServices.WindowsRuntime;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using Windows.Data.Pdf;
using Windows.Storage.Streams;

namespace Bills.App.Services;

/// <summary>One rendered page of a PDF.</summary>
public sealed record PdfPageImage(ImageSource Image);

/// <summary>Renders a generated PDF to page images with Windows' own PDF renderer, for previews and printing.</summary>
public static class PdfPreviewService
{
    /// <summary>Every page at <paramref name="scale"/> times its size in points. Runs on the UI thread (the images are XAML bitmaps).</summary>
    public static async Task<List<PdfPageImage>> RenderPageImagesAsync(byte[] pdf, double scale)
    {
        using var input = new InMemoryRandomAccessStream();
        await input.WriteAsync(pdf.AsBuffer());
        input.Seek(0);
        var document = await PdfDocument.LoadFromStreamAsync(input);

        var pages = new List<PdfPageImage>();
        for (uint i = 0; i < document.PageCount; i++)
        {
            using var page = document.GetPage(i);
            using var output = new InMemoryRandomAccessStream();
            await page.RenderToStreamAsync(output, new PdfPageRenderOptions
            {
                DestinationWidth = (uint)Math.Max(1, page.Size.Width * scale),
                DestinationHeight = (uint)Math.Max(1, page.Size.Height * scale),
            });
            output.Seek(0);
            var bitmap = new BitmapImage();
            await bitmap.SetSourceAsync(output);
            pages.Add(new PdfPageImage(bitmap));
        }
        return pages;
    }
}
