/*
 * Prints a PDF byte array through the window's system print dialog. PrintPdfAsync renders the PDF
 * into page images and wraps them in a PdfPrintJob, whose PrintDocument lays each image on a white
 * page. It then subscribes a PrintTaskHandler to the window's PrintManager and opens the print UI.
 * The static manager and handler pair holds at most one live subscription. Detach clears that
 * subscription before each new job, on failure, and when the print task completes.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Printing;
using Windows.ApplicationModel.DataTransfer;
using Windows.Data.Pdf;
using Windows.Foundation;
using Windows.Graphics.Printing;

namespace Bills.App.Services;

/// <summary>
/// Native system printing for a generated PDF. The PDF is rendered to page images and laid
/// out on a XAML <see cref="PrintDocument"/> handed to the Windows print pipeline, which opens
/// the real system print dialog (preview, printer, copies, paper) through
/// <see cref="PrintManagerInterop.ShowPrintUIForWindowAsync"/>.
/// </summary>
public static class PrintService
{
    /// <summary>Render scale for the page images laid onto the <see cref="PrintDocument"/>.</summary>
    public const double PrintScale = 2.0;

    /// <summary>
    /// Holds the one subscription made by PrintPdfAsync so that Detach can remove exactly that
    /// delegate later.
    /// </summary>
    private static PrintManager? _manager;
    private static TypedEventHandler<PrintManager, PrintTaskRequestedEventArgs>? _handler;

    public static bool IsSupported
    {
        get
        {
            try
            {
                // Any exception from the platform check is treated as "not supported".
                return PrintManager.IsSupported();
            }
            catch
            {
                return false;
            }
        }
    }

    /// <summary>Sends a generated PDF to a printer through the native system print dialog.</summary>
    public static async Task<bool> PrintPdfAsync(byte[] pdf, string jobName)
    {
        var window = WindowService.Handle;
        // Returns false without doing any work if there is no window handle or the PDF is null or
        // empty.
        if (window == IntPtr.Zero || pdf is null || pdf.Length == 0) return false;
        if (!IsSupported) return false;

        try
        {
            Detach();

            // 1. Render the PDF to page images.
            var pages = await PdfPreviewService.RenderPageImagesAsync(pdf, PrintScale);
            // A PDF that yields no page images registers nothing and reports false.
            if (pages.Count == 0) return false;

            // 2. Build a PrintDocument from those images.
            var job = new PdfPrintJob(pages);

            // 3. Register the print task request handler.
            var manager = PrintManagerInterop.GetForWindow(window);
            // Declared before the lambda so the closure sees the delegate assigned below. A
            // finished task then detaches only if its own subscription is still current, which
            // leaves a newer job's handler in place.
            TypedEventHandler<PrintManager, PrintTaskRequestedEventArgs>? subscription = null;
            var handler = new PrintTaskHandler(job, string.IsNullOrWhiteSpace(jobName) ? "Bills" : jobName, () =>
                WindowService.RunOnUi(() =>
                {
                    if (ReferenceEquals(_handler, subscription)) Detach();
                }));
            subscription = handler.OnPrintTaskRequested;
            // Clears again because another call may have registered a handler while the render
            // above was awaited.
            Detach();
            manager.PrintTaskRequested += subscription;
            _manager = manager;
            _handler = subscription;

            // 4. Open the system print dialog (Windows gives the real preview/settings UI).
            return await PrintManagerInterop.ShowPrintUIForWindowAsync(window);
        }
        catch (Exception ex)
        {
            AppLog.Error("PrintPdfAsync failed", ex);
            // Removes a handler that may already be registered, so a failed attempt leaves no
            // stale subscription.
            Detach();
            return false;
        }
    }

    private static void Detach()
    {
        // Removal only happens when both are set, and an exception during removal is swallowed.
        // Both fields are reset either way.
        if (_manager is not null && _handler is not null)
            try { _manager.PrintTaskRequested -= _handler; } catch { /* already removed */ }
        _manager = null;
        _handler = null;
    }

    private sealed class PrintTaskHandler
    {
        private readonly PdfPrintJob _job;
        private readonly string _jobName;
        private readonly Action _done;

        public PrintTaskHandler(PdfPrintJob job, string jobName, Action done)
        {
            _job = job;
            _jobName = jobName;
            _done = done;
        }

        public void OnPrintTaskRequested(PrintManager sender, PrintTaskRequestedEventArgs args)
        {
            var request = args.Request;
            // The document source is handed over inside the source-requested callback that the
            // task supplies.
            var task = request.CreatePrintTask(_jobName, source =>
            {
                source.SetSource(_job.Source);
            });
            // Fires the done callback on completion whatever the outcome, which is how the
            // subscription gets released.
            task.Completed += (_, _) => _done();
        }
    }

    private sealed class PdfPrintJob
    {
        private readonly List<PdfPageImage> _pages;
        private readonly PrintDocument _document;
        /// <summary>
        /// Rebuilt on every pagination and then shared by preview and final page output.
        /// </summary>
        private readonly List<UIElement> _visuals = [];

        public IPrintDocumentSource Source { get; }

        public PdfPrintJob(List<PdfPageImage> pages)
        {
            _pages = pages;
            _document = new PrintDocument();
            Source = _document.DocumentSource;

            _document.Paginate += OnPaginate;
            _document.GetPreviewPage += OnGetPreviewPage;
            _document.AddPages += OnAddPages;
        }

        private void OnPaginate(object? sender, PaginateEventArgs e)
        {
            _visuals.Clear();
            var pageSize = new Windows.Foundation.Size(816, 1056); // 8.5x11 inch (Letter) at 96 DPI
            try
            {
                // Uses the printer's first page description when it has a positive width and
                // height, and otherwise keeps Letter.
                var desc = e.PrintTaskOptions.GetPageDescription(0);
                if (desc.PageSize.Width > 0 && desc.PageSize.Height > 0)
                    pageSize = desc.PageSize;
            }
            catch
            {
                // Keep the default Letter size.
            }

            foreach (var page in _pages)
            {
                // Uniform stretch keeps the page's aspect ratio, top-aligned within a white
                // container of the printable page size.
                var image = new Image
                {
                    Source = page.Image,
                    Stretch = Stretch.Uniform,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Top
                };
                var container = new Grid
                {
                    Width = pageSize.Width,
                    Height = pageSize.Height,
                    Background = new SolidColorBrush(Microsoft.UI.Colors.White),
                    Children = { image }
                };
                _visuals.Add(container);
            }

            // The preview count equals the number of rendered pages and is declared final.
            _document.SetPreviewPageCount(_visuals.Count, PreviewPageCountType.Final);
        }

        private void OnGetPreviewPage(object? sender, GetPreviewPageEventArgs e)
        {
            // PageNumber is 1-based and is clamped into range. With 2 visuals, page 3 maps to
            // index 1 and page 0 to index 0.
            var index = Math.Clamp(e.PageNumber - 1, 0, Math.Max(0, _visuals.Count - 1));
            if (_visuals.Count > 0)
                _document.SetPreviewPage(e.PageNumber, _visuals[index]);
        }

        private void OnAddPages(object? sender, AddPagesEventArgs e)
        {
            // Adds every page in order, then signals completion so printing can proceed.
            foreach (var visual in _visuals)
                _document.AddPage(visual);
            _document.AddPagesComplete();
        }
    }
}
