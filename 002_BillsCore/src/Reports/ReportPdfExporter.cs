// Invoice
// src/Bills.Core/Pdf/ReportPdfExporter.cs
//
// Renders a sales report to a PDF: the company header, a summary, the period
// bars, the per-status / per-customer / per-item and tax tables, and a register
// of the invoices behind the period.
//
// Built on PDFsharp, which has no flowing layout, so the report is drawn page
// by page and a new page started whenever the next row would slip under the
// bottom margin. Text is measured and truncated rather than wrapped - the
// register carries the invoice number, so nothing is lost.

using Bills.Core.Data;
using Bills.Core.Models;
using Bills.Core.Pdf;
using Bills.Core.Services;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace Bills.Core.Reports;

public static class ReportPdfExporter
{
    // --- Page geometry, in points ---

    private const double PageWidth = 595.2;
    private const double PageHeight = 841.8;
    private const double Side = 40;

    private const double ContentWidth = PageWidth - Side * 2;

    /// <summary>
    /// Where a row may start by, leaving room for the page number at the
    /// bottom - rows break on their own, numbers need it reserved.
    /// </summary>
    private const double BottomLimit = PageHeight - Side - 6;

    // --- The palette ---

    private static readonly XColor Ink = XColor.FromArgb(0x15, 0x18, 0x1E);
    private static readonly XColor Muted = XColor.FromArgb(0x8A, 0x8E, 0x96);
    private static readonly XColor Accent = XColor.FromArgb(0x0E, 0xA0, 0x6E);
    private static readonly XColor Hairline = XColor.FromArgb(0xE6, 0xE7, 0xEB);

    /// <param name="entries">The invoices behind the period, listed in the register.</param>
    public static byte[] Build(ReportsData data, IReadOnlyList<ReportInvoiceEntry> entries, Company company, string heading, DateTime? now = null)
    {
        PdfFonts.EnsureConfigured();

        var currentDate = now ?? DateTime.Now;

        using var document = new PdfDocument();
        document.Info.Title = heading;
        document.Info.Creator = "Invoice";

        var writer = new Writer(document);
        writer.StartPage();

        // --- Letterhead ---
        writer.Draw(company.Name ?? "", Side, writer.Y, ContentWidth, Font(20, PdfWeight.Bold), Ink);
        writer.Y += 26;
        writer.Draw(heading, Side, writer.Y, ContentWidth, Font(13, PdfWeight.Semibold), Accent);
        writer.Y += 18;
        writer.Draw($"{data.Period.LongTitle()} · {CompanyFormatter.MediumDate(company, currentDate)}", Side, writer.Y, ContentWidth, Font(10, PdfWeight.Regular), Muted);
        writer.Y += 18;

        // --- Summary ---
        var twoColumns = new[] { 0.5, 0.5 };

        writer.Section("Summary");
        writer.Row(["Revenue", CompanyFormatter.Money(company, data.Revenue)], twoColumns, bold: true, trailingFrom: 1);
        writer.Row(["Outstanding", CompanyFormatter.Money(company, data.Outstanding)], twoColumns, trailingFrom: 1);
        writer.Row(["Paid", CompanyFormatter.Money(company, data.Paid)], twoColumns, trailingFrom: 1);
        writer.Row(["Overdue", CompanyFormatter.Money(company, data.Overdue)], twoColumns, trailingFrom: 1);
        writer.Row(["Invoices", data.InvoiceCount.ToString(System.Globalization.CultureInfo.InvariantCulture)], twoColumns, trailingFrom: 1);

        // --- The period's bars ---
        if (data.Buckets.Count > 0 && data.BucketTotal > 0)
        {
            writer.Section(data.Period.TrendTitle());

            // 90 points of column plus a label that has to fit under it.
            writer.Ensure(112);

            // The columns share the content width; each is kept at least two
            // points wide.
            var count = data.Buckets.Count;
            var gap = 4.0;
            var width = Math.Max(2, (ContentWidth - gap * (count - 1)) / count);
            var baseline = writer.Y + 90;
            var largest = data.Buckets.Max(bucket => bucket.Value);
            var labelFont = Font(7, PdfWeight.Medium);

            for (int index = 0; index < count; index++)
            {
                var bucket = data.Buckets[index];
                double fraction = largest > 0 ? bucket.Value / largest : 0;
                var height = Math.Max(2, 86 * fraction);
                var x = Side + index * (width + gap);

                writer.Gfx.DrawRoundedRectangle(
                    new XSolidBrush(bucket.Value > 0 ? Accent : Hairline),
                    x, baseline - height, width, height, 4, 4);

                writer.Draw(bucket.Label, x - 3, baseline + 3, width + 6, labelFont, Muted, Align.Center);
            }

            writer.Y = baseline + 16;
        }

        // --- Breakdown tables ---
        var three = new[] { 0.5, 0.2, 0.3 };

        if (data.Statuses.Count > 0)
        {
            writer.Section("By status");
            writer.Row(["Status", "Invoices", "Amount"], three, bold: true, color: Muted);
            foreach (var slice in data.Statuses)
                writer.Row([slice.State.Label(), slice.Count.ToString(System.Globalization.CultureInfo.InvariantCulture), CompanyFormatter.Money(company, slice.Total)], three);
        }

        if (data.Customers.Count > 0)
        {
            writer.Section("Customers");
            writer.Row(["Customer", "Invoices", "Amount"], three, bold: true, color: Muted);
            foreach (var row in data.Customers)
                writer.Row([row.Name, row.Count.ToString(System.Globalization.CultureInfo.InvariantCulture), CompanyFormatter.Money(company, row.Total)], three);
        }

        if (data.Items.Count > 0)
        {
            writer.Section("Items");
            writer.Row(["Item", "Quantity", "Amount"], three, bold: true, color: Muted);
            foreach (var row in data.Items)
                writer.Row([row.Name, row.Count.ToString(System.Globalization.CultureInfo.InvariantCulture), CompanyFormatter.Money(company, row.Total)], three);
        }

        if (data.Taxes.Count > 0)
        {
            var threeOfFour = new[] { 0.25, 0.25, 0.25, 0.25 };

            writer.Section("Tax summary");
            writer.Row(["Rate", "Net", "Tax", "Gross"], threeOfFour, bold: true, color: Muted);
            foreach (var tax in data.Taxes)
                writer.Row(
                    [TaxService.FormatRate(tax.Rate), CompanyFormatter.Money(company, tax.Net), CompanyFormatter.Money(company, tax.Tax), CompanyFormatter.Money(company, tax.Gross)],
                    threeOfFour);

            writer.Row(["Total tax", "", "", CompanyFormatter.Money(company, data.TaxTotal)], threeOfFour, bold: true);
        }

        // --- The register ---
        if (entries.Count > 0)
        {
            var register = new[] { 0.14, 0.16, 0.30, 0.14, 0.26 };

            writer.Section("Invoices");
            writer.Row(["Number", "Date", "Customer", "Status", "Total"], register, bold: true, color: Muted, trailingFrom: 4);

            foreach (var entry in entries)
                writer.Row(
                    [entry.Number, CompanyFormatter.ShortDate(company, entry.InvoiceDate), entry.CustomerName, entry.State.Label(), CompanyFormatter.Money(company, entry.Total)],
                    register, trailingFrom: 4);
        }

        writer.Finish();

        var output = new MemoryStream();
        document.Save(output);
        return output.ToArray();
    }

    private static XFont Font(double size, PdfWeight weight) =>
        PdfFonts.Font(InvoiceTemplate.FontKind.System, size, weight);

    /// <summary>
    /// Lays the report out top-down, starting a new page and continuing
    /// whenever the next piece would pass the bottom margin. Every page
    /// carries "Page n" so a shared PDF's pages say which they are.
    /// </summary>
    private sealed class Writer(PdfDocument doc)
    {
        private XGraphics? _gfx;
        private int _pageNumber;

        /// <summary>The next drawing point.</summary>
        public double Y;

        public XGraphics Gfx => _gfx ?? throw new InvalidOperationException("No page started.");

        public void StartPage()
        {
            _gfx?.Dispose();

            var page = doc.AddPage();
            page.Width = XUnit.FromPoint(PageWidth);
            page.Height = XUnit.FromPoint(PageHeight);
            _gfx = XGraphics.FromPdfPage(page);

            _pageNumber++;
            Y = Side;

            Draw($"Page {_pageNumber}", Side, BottomLimit + 14, ContentWidth, Font(8.5, PdfWeight.Regular), Muted, Align.Right);
        }

        public void Finish()
        {
            _gfx?.Dispose();
            _gfx = null;
        }

        /// <summary>Starts a new page unless `needed` points still fit above the footer.</summary>
        public void Ensure(double needed)
        {
            if (Y + needed > BottomLimit)
                StartPage();
        }

        /// <summary>An upper-case heading over a hairline.</summary>
        public void Section(string title)
        {
            Ensure(Side);

            Y += 12;
            Draw(title.ToUpperInvariant(), Side, Y, ContentWidth, Font(10, PdfWeight.Bold), Muted);
            Y += 16;

            Gfx.DrawRectangle(new XSolidBrush(Hairline), Side, Y, ContentWidth, 0.5);
            Y += 8;
        }

        /// <summary>
        /// A fixed-height row of cells. The first `trailingFrom` columns read
        /// left; the rest read right (the register keeps all but its total
        /// column left).
        /// </summary>
        public void Row(IReadOnlyList<string> values, IReadOnlyList<double> widths, bool bold = false, XColor? color = null, int trailingFrom = 1)
        {
            Ensure(18);

            double x = Side;
            var font = Font(9.5, bold ? PdfWeight.Bold : PdfWeight.Regular);

            for (int index = 0; index < values.Count; index++)
            {
                double width = index < widths.Count ? widths[index] : 0.2;
                double cellWidth = ContentWidth * width;
                bool trailing = index >= trailingFrom;

                Draw(values[index], x, Y, cellWidth - 6, font, color ?? Ink, trailing ? Align.Right : Align.Left);
                x += cellWidth;
            }

            Y += 15;
        }

        /// <summary>
        /// Draws a single line at the top-left of a box `width` points wide,
        /// trimmed with an ellipsis when it will not fit. The report has no
        /// need to wrap: every string on it (a title, a number, a name, a
        /// money figure) is short enough that trimming keeps the point.
        /// </summary>
        public void Draw(string text, double x, double y, double width, XFont font, XColor color, Align align = Align.Left)
        {
            if (string.IsNullOrEmpty(text) || width <= 0)
                return;

            var gfx = Gfx;

            // The report's strings are single-line, so any stray newline is
            // flattened to a space before the fit check below.
            var line = text.Replace('\n', ' ');

            if (gfx.MeasureString(line, font).Width > width)
            {
                while (line.Length > 1 && gfx.MeasureString(line + "…", font).Width > width)
                    line = line[..^1];
                line = line.TrimEnd() + "…";
            }

            // The box is one line tall, with a hair for the descender.
            var rect = new XRect(x, y, width, font.Size * 1.193 + 2);
            var format = align switch
            {
                Align.Right => XStringFormats.TopRight,
                Align.Center => XStringFormats.TopCenter,
                _ => XStringFormats.TopLeft
            };

            gfx.DrawString(line, font, new XSolidBrush(color), rect, format);
        }
    }

    private enum Align
    {
        Left,
        Right,
        Center
    }
}
