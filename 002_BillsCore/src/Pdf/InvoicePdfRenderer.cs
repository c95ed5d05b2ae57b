/*
 * Turns a company, an optional invoice with its calculated lines, an optional customer and a
 * template into the bytes of a PDF, drawn with PdfSharp. The public entry points normalise their
 * arguments and pass them to a nested renderer. Its constructor converts the calculator lines into
 * display rows, sums the totals, sizes the page from the company's paper setting and opens the
 * first page. Rendering then picks one of three layouts, each of which walks its content downward.
 * Every layout starts new pages through one shared routine, which swaps the graphics context the
 * text engine draws into and advances the page counter. The last page's graphics are released
 * before the document is saved to a memory stream and returned as an array.
 */
using Bills.Core.Data;
using Bills.Core.Models;
using Bills.Core.Services;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace Bills.Core.Pdf;

/// <summary>
/// Holds no state of its own; all per-document state lives in the nested renderer, which each call
/// creates and disposes.
/// </summary>
public static class InvoicePdfRenderer
{
    /// <summary>
    /// Only company must be non-null. A null line list, template or options falls back to an empty
    /// list, InvoiceTemplate.Default and default options. The renderer is disposed by the using
    /// declaration once Render has produced the byte array.
    /// </summary>
    public static byte[] Render(Company company, Invoice? invoice, IReadOnlyList<InvoiceCalculator.Line> lines, Customer? customer, InvoiceTemplate template, PdfRenderOptions? options = null)
    {
        ArgumentNullException.ThrowIfNull(company);

        // Runs before the renderer is built, so it comes ahead of every font lookup made while
        // drawing.
        PdfFonts.EnsureConfigured();

        var renderOptions = options ?? new PdfRenderOptions();

        // Dropping the invoice is what makes the output header-only. With no invoice, BuildRows
        // returns no rows and every HasInvoice-guarded block (status, customer, dates, totals,
        // page numbers) is skipped, even when lines were passed.
        if (renderOptions.HeaderOnly)
            invoice = null;

        using var renderer = new Renderer(company, invoice, lines ?? Array.Empty<InvoiceCalculator.Line>(), customer, template ?? InvoiceTemplate.Default, renderOptions);

        return renderer.Render();
    }

    /// <summary>
    /// Supplies no invoice, no customer and no lines. Every layout then draws the company block,
    /// the title, an empty table header and the footer text. Classic also shows payment details
    /// when they are enabled.
    /// </summary>
    public static byte[] RenderHeaderOnly(Company company, InvoiceTemplate template, PdfRenderOptions? options = null)
        => Render(company, null, Array.Empty<InvoiceCalculator.Line>(), null, template, options);

    /// <summary>One invoice line, formatted for display.</summary>
    private sealed class Row
    {
        /// <summary>
        /// BuildRows puts a fixed placeholder here when the item has no name.
        /// </summary>
        public string Name = "";
        /// <summary>
        /// Unit cost. Classic prints it, and Modern prints it when the tax column shows.
        /// BuildTotals multiplies it by Quantity for the pre-tax subtotal.
        /// </summary>
        public double Cost;
        public int Quantity;
        /// <summary>
        /// Kept as decimal, unlike the money fields, and formatted through the company's tax-rate
        /// formatter.
        /// </summary>
        public decimal TaxRate;
        /// <summary>
        /// Copied from the line's Gross. BuildTotals sums these for the tax-inclusive total, so the
        /// printed tax is whatever separates this sum from the Cost × Quantity sum.
        /// </summary>
        public double Amount;
    }

    /// <summary>The three invoice totals.</summary>
    private sealed class Totals
    {
        /// <summary>What each line's cost times its quantity adds up to.</summary>
        public double PreTax;

        /// <summary>The tax total.</summary>
        public double Tax;

        /// <summary>The tax-inclusive grand total.</summary>
        public double PostTax;
    }

    /// <summary>
    /// Holds everything one document needs: the inputs, the derived rows and totals, the PdfSharp
    /// document, the current page and its graphics, the text engine and the font cache. Disposal
    /// releases the graphics, the logo image, its stream and the document.
    /// </summary>
    private sealed class Renderer : IDisposable
    {
        private readonly Company _company;
        private readonly Invoice? _invoice;
        private readonly Customer? _customer;
        private readonly InvoiceTemplate _template;
        private readonly PdfRenderOptions _options;
        /// <summary>
        /// Built once in the constructor and read by all three layouts; it is empty whenever there
        /// is no invoice.
        /// </summary>
        private readonly List<Row> _rows;
        private readonly Totals _totals;

        /// <summary>The margins between the printable area and the paper's edge.</summary>
        private const double Margin = 64;

        /// <summary>The height of one single-spaced line in the classic layout.</summary>
        private const int SingleLineHeight = 14;

        /// <summary>
        /// Page size in points, fixed in the constructor. Every page added later gets the same
        /// size, and the Print* properties derive the printable box from it using the 64-point
        /// margin. For Letter, 612 × 792 gives a printable width of 484 and a printable bottom edge
        /// at 728.
        /// </summary>
        private readonly double _pageWidth;
        private readonly double _pageHeight;
        private readonly PdfDocument _doc;
        /// <summary>
        /// Only the constructor and BeginPage assign this; BeginPage replaces it on each break.
        /// </summary>
        private PdfPage _page;
        /// <summary>
        /// Null after Render or Dispose, which is what makes the Gfx accessor throw afterwards.
        /// BeginPage replaces it, disposing the previous page's context first.
        /// </summary>
        private XGraphics? _gfx;
        /// <summary>
        /// Draws and measures all text. BeginPage repoints its Graphics so that later text lands on
        /// the newest page.
        /// </summary>
        private readonly TextEngine _text;
        /// <summary>
        /// Only LoadLogo sets this, and only when the decoded image has positive pixel dimensions;
        /// the layouts treat null as no logo.
        /// </summary>
        private XImage? _logo;

        /// <summary>The rendered logo's backing stream, kept alive for as long as the renderer is, since <see cref="XImage"/> reads from it lazily.</summary>
        private MemoryStream? _logoStream;

        /// <summary>The left edge of the printable area.</summary>
        private double PrintMinX => Margin;

        /// <summary>The top edge of the printable area.</summary>
        private double PrintMinY => Margin;

        /// <summary>The width of the printable area.</summary>
        private double PrintWidth => _pageWidth - Margin - Margin;

        /// <summary>The height of the printable area.</summary>
        private double PrintHeight => _pageHeight - Margin - Margin;

        /// <summary>The right edge of the printable area.</summary>
        private double PrintMaxX => PrintMinX + PrintWidth;

        /// <summary>The bottom edge of the printable area.</summary>
        private double PrintMaxY => PrintMinY + PrintHeight;

        /// <summary>The page currently being drawn on, 1-based, for the "Page n" chrome.</summary>
        private int _currentPage = 1;

        /// <summary>
        /// Memoises fonts, by weight and size, which <see cref="PdfFonts.Font"/> would
        /// otherwise allocate afresh for every call.
        /// </summary>
        private readonly Dictionary<(PdfWeight, double), XFont> _fonts = new();

        /// <summary>
        /// Field order matters here. _invoice is assigned before BuildRows, which returns nothing
        /// without it, and the rows exist before BuildTotals sums them.
        /// </summary>
        public Renderer(Company company, Invoice? invoice, IReadOnlyList<InvoiceCalculator.Line> lines, Customer? customer, InvoiceTemplate template, PdfRenderOptions options)
        {
            _company = company;
            _invoice = invoice;
            _customer = customer;
            _template = template;
            _options = options;

            // Only a case-insensitive match for Letter chooses 612 × 792 points. Any other paper
            // size, including null, gets 595.2 × 841.8.
            var letter = string.Equals(company.PaperSize, "Letter", StringComparison.OrdinalIgnoreCase);
            _pageWidth = letter ? 612.0 : 595.2;
            _pageHeight = letter ? 792.0 : 841.8;

            _rows = BuildRows(lines);
            _totals = BuildTotals(_rows);

            _doc = new PdfDocument();
            // The first page and its graphics exist before Render is called, so every layout
            // starts drawing on page 1 without calling BeginPage.
            _page = AddSizedPage();
            _gfx = XGraphics.FromPdfPage(_page);
            _text = new TextEngine(_gfx);
        }

        /// <summary>
        /// Used by the shape and image primitives. Once Render or Dispose has cleared _gfx, this
        /// throws instead of drawing onto a disposed context.
        /// </summary>
        private XGraphics Gfx => _gfx ?? throw new InvalidOperationException("Renderer already finished.");

        /// <summary>The whole render: title, whichever layout, then the rendered document as bytes.</summary>
        public byte[] Render()
        {
            // Resets the counter that the page chrome prints, since BeginPage increments it on
            // each break.
            _currentPage = 1;
            // An explicit title in the options wins. Otherwise the title is the invoice number, or
            // the template's title label for a header-only document.
            _doc.Info.Title = _options.Title ?? (HasInvoice ? InvoiceNumber : _template.Labels.Title);
            _doc.Info.Creator = "Invoice";
            // Combines the app name and the version resolved from the options into the document's
            // author field.
            _doc.Info.Author = $"{_options.AppName} by Lumen Forge (Version: {_options.ResolvedVersion()})";

            // With the logo switched off, _logo stays null. Classic then draws nothing in the
            // banner spot, and Modern falls back to the initials mark.
            if (_template.ShowLogo)
                LoadLogo();

            // Any layout value other than Classic or Minimal, including Modern itself, draws the
            // Modern layout.
            switch (_template.Layout)
            {
                case InvoiceTemplate.LayoutKind.Classic: DrawClassic(); break;
                case InvoiceTemplate.LayoutKind.Minimal: DrawMinimal(); break;
                default: DrawModern(); break;
            }

            // The final page's graphics are disposed before saving so that its drawing is
            // finished. The field is then nulled so Dispose does not release it a second time.
            _gfx?.Dispose();
            _gfx = null;

            // Save writes into the memory stream, and ToArray copies its contents, so the returned
            // bytes stay valid after the stream is disposed.
            using var stream = new MemoryStream();
            _doc.Save(stream);
            return stream.ToArray();
        }

        public void Dispose()
        {
            // Each field is nulled after it is released, so running this after Render, which
            // already cleared the graphics, skips whatever is gone.
            _gfx?.Dispose();
            _gfx = null;
            (_logo as IDisposable)?.Dispose();
            _logo = null;
            _logoStream?.Dispose();
            _logoStream = null;
            (_doc as IDisposable)?.Dispose();
        }

        /// <summary>
        /// Applies the constructor's page size to each new page; both the first page and every page
        /// from BeginPage are created here.
        /// </summary>
        private PdfPage AddSizedPage()
        {
            var page = _doc.AddPage();
            page.Width = XUnit.FromPoint(_pageWidth);
            page.Height = XUnit.FromPoint(_pageHeight);
            return page;
        }

        /// <summary>Finishes the page currently being drawn on, and starts a fresh one.</summary>
        private void BeginPage()
        {
            // Disposing the old context first completes the previous page before a new one is
            // added. Callers draw their page chrome after this call so it shows the incremented
            // number; for example, the first break prints Page 2.
            _gfx?.Dispose();
            _page = AddSizedPage();
            _gfx = XGraphics.FromPdfPage(_page);
            _text.Graphics = _gfx;
            _currentPage++;
        }

        private bool HasInvoice => _invoice is not null;

        /// <summary>The line items, formatted for display.</summary>
        private List<Row> BuildRows(IReadOnlyList<InvoiceCalculator.Line> lines)
        {
            // Returns an empty list whenever there is no invoice, so header-only renders never
            // show rows even if lines were supplied. Null lines and lines with no item are skipped
            // instead of drawn.
            var rows = new List<Row>();

            if (_invoice is null)
                return rows;

            foreach (var line in lines)
            {
                if (line?.Item is null)
                    continue;

                rows.Add(new Row
                {
                    Name = line.Item.Name ?? "Item Name Not Set",
                    Cost = line.Cost,
                    Quantity = line.Count,
                    TaxRate = line.Rate,
                    Amount = line.Gross,
                });
            }

            return rows;
        }

        /// <summary>
        /// The invoice totals: one pre-tax sum of each line's cost times its quantity, the
        /// tax-inclusive grand total of the line amounts, and the tax as the difference.
        /// </summary>
        private static Totals BuildTotals(List<Row> rows)
        {
            // PreTax sums Cost × Quantity, PostTax sums each row's Amount, and Tax is their
            // difference. For rows (10 × 3, amount 36) and (5 × 2, amount 10), PreTax is 40,
            // PostTax 46 and Tax 6. With no rows, all three stay 0.
            var totals = new Totals();

            foreach (var row in rows)
            {
                totals.PreTax += row.Cost * row.Quantity;
                totals.PostTax += row.Amount;
            }

            totals.Tax = totals.PostTax - totals.PreTax;
            return totals;
        }

        private string CompanyName => _company.Name ?? "";
        private string CompanyReg => _company.RegNumber ?? "";
        private string CompanyVat => _company.VatNumber ?? "";
        private string CompanyAddress => _company.Address ?? "";
        private string CompanyPayment => _company.PaymentDetails ?? "";

        /// <summary>
        /// The company's label is trimmed first; a null or all-whitespace label falls back to Tax
        /// number.
        /// </summary>
        private string CompanyTaxIdLabel
        {
            get
            {
                var label = (_company.TaxIdLabel ?? "").Trim();
                return label.Length != 0 ? label : "Tax number";
            }
        }

        /// <summary>
        /// A null or empty value prints as a question mark on the Modern initials mark.
        /// </summary>
        private string CompanyInitials
        {
            get
            {
                var initials = _company.Initials;
                return !string.IsNullOrEmpty(initials) ? initials : "?";
            }
        }

        /// <summary>
        /// First and last names are joined with one space only when both are present. Ann and Lee
        /// give Ann Lee, Lee alone gives Lee, Ann alone gives Ann, and no customer gives an empty
        /// string.
        /// </summary>
        private string CustomerName
        {
            get
            {
                if (_customer is null)
                    return "";

                var first = _customer.FirstName ?? "";
                var last = _customer.LastName ?? "";
                return last.Length > 0 ? (first.Length == 0 ? last : first + " " + last) : first;
            }
        }

        private string CustomerCompany => _customer?.CompanyName ?? "";

        private string CustomerAddress
        {
            get
            {
                if (_customer is null)
                    return "";

                var value = "";
                foreach (var part in new[] { _customer.AddressLine1, _customer.AddressLine2, _customer.AddressLine3, _customer.County, _customer.Postcode })
                    if (!string.IsNullOrEmpty(part))
                        value += part + "\n";

                return value;
            }
        }

        /// <summary>
        /// Without an invoice this reads as Voided, but the layouts only consult it inside
        /// HasInvoice checks.
        /// </summary>
        private InvoiceState Status => _invoice?.Status ?? InvoiceState.Voided;
        /// <summary>
        /// Produced by the company's DisplayNumber from the invoice id; it is empty when there is
        /// no invoice.
        /// </summary>
        private string InvoiceNumber => _invoice is null ? "" : _company.DisplayNumber(_invoice.InvoiceId);
        private string InvoiceNotes => _invoice?.Notes ?? "";
        private string IssuedDate => CompanyFormatter.MediumDate(_company, _invoice?.InvoiceDate);
        private string DueDate => CompanyFormatter.MediumDate(_company, _invoice?.DueDate);

        private string Money(double value) => CompanyFormatter.Money(_company, value);
        private string Percent(decimal rate) => CompanyFormatter.TaxRate(_company, rate);
        private string Quantity(int value) => CompanyFormatter.Quantity(_company, value);

        /// <summary>The accent colour the template picked.</summary>
        private XColor Accent => PdfColors.FromHex(_template.AccentHex, PdfColors.DefaultAccent);

        /// <summary>Looks up (and memoises) the font for the given weight and size.</summary>
        private XFont F(PdfWeight weight, double size)
        {
            // The key pairs weight with size, so Bold 10 and Regular 10 are separate entries,
            // while repeated calls for Bold 10 share one XFont. The template font is fixed for the
            // renderer's lifetime, so it needs no place in the key.
            var key = (weight, size);

            if (!_fonts.TryGetValue(key, out var font))
            {
                font = PdfFonts.Font(_template.Font, size, weight);
                _fonts[key] = font;
            }

            return font;
        }

        /*
         *  Drawing primitives
         */

        /// <summary>Decodes the company's logo from its stored bytes, dropping any that can't be read or decoded.</summary>
        private void LoadLogo()
        {
            // A null or empty byte array leaves _logo null and never creates the stream.
            var data = _company.LogoData;
            if (data is null || data.Length == 0)
                return;

            try
            {
                // The stream is held in a field, not a local, so it stays open while the image
                // needs it. It is disposed only in Dispose or on failure.
                _logoStream = new MemoryStream(data, writable: false);
                var image = XImage.FromStream(_logoStream);
                // An image with no pixel width or height is disposed and dropped. The stream field
                // stays set in that case and is released later by Dispose.
                if (image.PixelWidth <= 0 || image.PixelHeight <= 0)
                {
                    (image as IDisposable)?.Dispose();
                    return;
                }

                _logo = image;
            }
            catch (Exception)
            {
                // An undecodable logo still leaves the invoice itself printable.
                _logo = null;
                // Clearing both fields means every layout draws its no-logo fallback.
                _logoStream?.Dispose();
                _logoStream = null;
            }
        }

        /// <summary>Draws text with the given alignment inside one fixed-width cell.</summary>
        private void AlignText(string value, int x, int y, int width, int? height, TextAlign alignment, XFont textFont, XColor? color = null)
        {
            // Empty text draws nothing. A null height passes double.MaxValue, so the text has no
            // vertical limit. Coordinates are whole points, which is why Classic casts its
            // positions to int.
            if (string.IsNullOrEmpty(value))
                return;

            var runs = new[] { new TextRun(value, textFont, color ?? PdfColors.Black) };
            _text.Draw(runs, x, y, width, alignment, height ?? double.MaxValue);
        }

        /// <summary>Draws a bold header followed directly by a value in another weight, sharing one cell's alignment and width.</summary>
        private void AlignTextWithHeader(string header, string value, int x, int y, int width, TextAlign alignment, XFont headerFont, XFont textFont, XColor? color = null)
        {
            // Unlike AlignText, this draws even when the value is empty, so Classic checks the
            // values before calling it. Both runs go to the text engine in one call, so the value
            // continues straight after the header under one alignment. The colon and spaces that
            // callers append to the header are the only separation.
            var colour = color ?? PdfColors.Black;

            var runs = new[]
            {
                new TextRun(header, headerFont, colour),
                new TextRun(value, textFont, colour),
            };

            _text.Draw(runs, x, y, width, alignment, double.MaxValue);
        }

        /// <summary>Draws one run of plain text in the given alignment, returning the height it took.</summary>
        private double DrawText(string value, double x, double y, double width, XFont font, XColor color, TextAlign alignment = TextAlign.Left, double kern = 0)
        {
            // Returns the height the engine used, and 0 for empty text, so callers can add the
            // result to their running y without checking.
            if (string.IsNullOrEmpty(value))
                return 0;

            return _text.Draw(new[] { new TextRun(value, font, color, kern) }, x, y, width, alignment, double.MaxValue);
        }

        /// <summary>The height a width-constrained run of plain text wraps to, without drawing it.</summary>
        private double MeasureText(string value, double width, XFont font, double kern = 0)
        {
            // Lets callers size a block, such as the Modern initials or a pill label, before
            // drawing it; empty text measures 0.
            if (string.IsNullOrEmpty(value))
                return 0;

            return _text.Measure(new[] { new TextRun(value, font, PdfColors.Ink, kern) }, width);
        }

        /// <summary>The horizontal space one unwrapped run of plain text needs, rounded up.</summary>
        private double MeasureWidth(string value, XFont font, double kern = 0)
        {
            // Rounded up to a whole point, so sizes built from it, such as the Modern pill width,
            // are never smaller than the width the engine reports.
            if (string.IsNullOrEmpty(value))
                return 0;

            return Math.Ceiling(_text.Width(value, font, kern));
        }

        /// <summary>
        /// A rule is a filled rectangle, so height is the line thickness. It ranges from 0.5 for
        /// Modern row separators up to 3 for the Minimal accent band.
        /// </summary>
        private void DrawRule(double x, double y, double width, double height, XColor color)
            => Gfx.DrawRectangle(new XSolidBrush(color), x, y, width, height);

        /// <summary>Draws a rounded rectangle, clamping the corner diameter to the rect's smaller side.</summary>
        private void DrawRoundedRect(XRect rect, double radius, XColor color)
        {
            // The corner ellipse is twice the radius but no larger than the shorter side. A radius
            // of 8.5 on the 17-point-high Modern pill gives 17, fully rounded ends; 14 on the 180
            // × 75 Classic banner gives 28.
            var diameter = Math.Min(radius * 2, Math.Min(rect.Width, rect.Height));
            Gfx.DrawRoundedRectangle(new XSolidBrush(color), rect.X, rect.Y, rect.Width, rect.Height, diameter, diameter);
        }

        /// <summary>Fits an image into the rect preserving its aspect ratio, left-aligned and centred vertically.</summary>
        private void DrawImageAspectFit(XImage image, XRect rect)
        {
            // Pixel dimensions are used only for their ratio. A 400 × 100 image in a 120 × 50 box
            // scales by min(0.3, 0.5) = 0.3 to 120 × 30. It is drawn at the box's left edge and 10
            // points down, which centres it vertically.
            var iw = image.PixelWidth;
            var ih = image.PixelHeight;
            if (iw <= 0 || ih <= 0)
                return;

            var scale = Math.Min(rect.Width / iw, rect.Height / ih);
            var w = iw * scale;
            var h = ih * scale;

            try
            {
                Gfx.DrawImage(image, rect.X, rect.Y + (rect.Height - h) / 2, w, h);
            }
            catch (Exception)
            {
                // A logo PdfSharp can decode but not draw shouldn't cost the whole invoice its page.
            }
        }

        /// <summary>
        /// Fills the whole rectangle whatever the image's ratio; only the Classic banner uses it.
        /// </summary>
        private void DrawImageStretched(XImage image, XRect rect)
        {
            try
            {
                Gfx.DrawImage(image, rect.X, rect.Y, rect.Width, rect.Height);
            }
            catch (Exception)
            {
                // A logo PdfSharp can decode but not draw shouldn't cost the whole invoice its page.
            }
        }

        /// <summary>How many lines <paramref name="value"/> takes up, counting a trailing newline as ending a line rather than starting one.</summary>
        private static int CountLines(string? value)
        {
            // Carriage returns are normalised first, so CR LF and a lone CR count the same as LF.
            // A, CR LF, B gives 2. A, LF, B, LF splits into three parts, but the trailing newline
            // brings it down to 2. Null or empty gives 0.
            if (string.IsNullOrEmpty(value))
                return 0;

            var normalised = value.Replace("\r\n", "\n").Replace('\r', '\n');
            var count = normalised.Split('\n').Length;
            return normalised.EndsWith('\n') ? count - 1 : count;
        }

        /*
         *  Classic layout: the logo banner and the company top right, the customer on the left,
         *  then a ruled table of line items and the totals.
         */

        private void DrawClassic()
        {
            // Positions here are whole points on two cursors, both starting at the 64-point
            // margin: y walks the right-hand company column and paging walks the left-hand
            // customer column. Line-item rows are a fixed 24 points apart, and page breaks come at
            // preset row indexes instead of from measured heights.
            var labels = _template.Labels;

            int y = (int)Margin;
            var paging = (int)Margin;

            // The 180 × 75 banner sits flush with the top-right corner of the printable area. It
            // pushes the right column down by its height, and the left column down by 16 points,
            // which is where the status is drawn.
            if (_template.ShowLogo)
            {
                // Top right.
                XRect banner = new(PrintMaxX - 180, PrintMinY, 180, 75);

                // A logo that failed to load still leaves a grey rounded placeholder in its place,
                // so the right column's spacing is the same either way.
                if (_logo is { } logo)
                    DrawImageStretched(logo, banner);
                else
                    DrawRoundedRect(banner, 14, PdfColors.SystemGray3);

                y += 75;
                paging += 16;
            }

            // The status word is drawn at the left column's cursor in a 42-point-high box,
            // coloured by status.
            if (HasInvoice && _template.ShowStatus)
                AlignText(Status.Label(), (int)Margin, paging, (int)PrintWidth, 42, TextAlign.Left, F(PdfWeight.Bold, 30), PdfColors.StatusText(Status));

            // The customer block starts 100 points lower: at 164 without the banner and 180 with
            // it.
            paging += 100;

            // The payment details wrap at four tenths of the printable width.
            var splitWidth = (int)(PrintWidth / 10.0) * 4;

            // Left: the customer, when the invoice has one.
            if (HasInvoice)
            {
                // The customer's company is drawn at the cursor, and each later block moves the
                // cursor down before drawing. An empty company therefore leaves a blank first line
                // instead of shifting the name up.
                AlignText(CustomerCompany, (int)Margin, paging, (int)PrintWidth, null, TextAlign.Left, F(PdfWeight.Bold, 12), null);

                if (CustomerName != "")
                {
                    paging += SingleLineHeight;
                    AlignText(CustomerName, (int)Margin, paging, (int)PrintWidth, null, TextAlign.Left, F(PdfWeight.Regular, 12), null);
                }

                var addr = CustomerAddress;
                // The address block's height is one line plus one per address line; three lines
                // give 14 + 42 = 56. It is computed even when the address is empty (giving 14),
                // because the payment details below use it.
                var addrBlock = SingleLineHeight + (SingleLineHeight * CountLines(addr));
                // Addresses start 28 points below the previous line, which leaves one blank line
                // after the name.
                if (addr != "")
                {
                    paging += 28;
                    AlignText(addr, (int)Margin, paging, (int)PrintWidth, null, TextAlign.Left, F(PdfWeight.Regular, 12), null);
                }

                // The wrap width is truncated per tenth before multiplying: on Letter, 484 / 10
                // gives 48, so the block wraps at 192. The details start one line below the height
                // reserved for the address block.
                if (_template.ShowPaymentDetails && CompanyPayment != "")
                {
                    paging += addrBlock + SingleLineHeight;
                    AlignText(CompanyPayment, (int)Margin, paging, splitWidth, null, TextAlign.Left, F(PdfWeight.Medium, 11), PdfColors.SystemGray2);
                }
            }
            else if (_template.ShowPaymentDetails && CompanyPayment != "")
            {
                // Without an invoice there is no customer block, so the payment details take its
                // place at the left column's first position.
                AlignText(CompanyPayment, (int)Margin, paging, splitWidth, null, TextAlign.Left, F(PdfWeight.Medium, 11), PdfColors.SystemGray2);
            }

            // Right: the company, the title, the invoice number and the dates.
            var right = (int)PrintMaxX - 180;

            // The right column is a 180-point box ending at the printable right edge (368 to 548
            // on Letter), and every entry is right-aligned inside it.
            AlignText(CompanyName, right, y, 180, null, TextAlign.Right, F(PdfWeight.Bold, 10), null);
            y += 30;

            AlignText(labels.Title, right, y, 180, null, TextAlign.Right, F(PdfWeight.Bold, 22), Accent);
            y += 30;

            if (HasInvoice)
                AlignText(InvoiceNumber, right, y, 180, null, TextAlign.Right, F(PdfWeight.Regular, 12), null);

            // This gap is reserved even without an invoice, so the company address lands at the
            // same height in header-only documents.
            y += 28;
            AlignText(CompanyAddress, right, y, 180, null, TextAlign.Right, F(PdfWeight.Regular, 10), null);
            // Advances by one line plus one per address line; a two-line address moves it 42
            // points.
            var companyAddrBlock = SingleLineHeight + (SingleLineHeight * CountLines(CompanyAddress));
            y += companyAddrBlock;

            // The company number is drawn on the current line without advancing. The tax number
            // below first steps down a line, so it takes the next row whether or not the company
            // number showed.
            if (_template.ShowRegNumber && CompanyReg != "")
                AlignTextWithHeader("Company number: ", CompanyReg, right, y, 180, TextAlign.Right, F(PdfWeight.Bold, 10), F(PdfWeight.Regular, 10));

            if (_template.ShowVatNumber && CompanyVat != "")
            {
                y += SingleLineHeight;
                AlignTextWithHeader(CompanyTaxIdLabel + ": ", CompanyVat, right, y, 180, TextAlign.Right, F(PdfWeight.Bold, 10), F(PdfWeight.Regular, 10));
            }

            if (HasInvoice)
            {
                // Dates start a blank line below the registration details, with the due date one
                // line under the issue date.
                y += 28;
                AlignTextWithHeader(labels.Issued + ": ", IssuedDate, right, y, 180, TextAlign.Right, F(PdfWeight.Bold, 10), F(PdfWeight.Regular, 10));

                if (_template.ShowDueDate)
                {
                    y += SingleLineHeight;
                    AlignTextWithHeader(labels.Due + ": ", DueDate, right, y, 180, TextAlign.Right, F(PdfWeight.Bold, 10), F(PdfWeight.Regular, 10));
                }
            }

            /*
             *  Table headers
             */

            var columnSpacer = (int)(PrintWidth / 20.0);
            var showTax = _template.ShowTaxColumn;
            int left = (int)Margin;

            // Columns are laid out in twentieths of the printable width, truncated to whole
            // points. On Letter, 484 / 20 gives 24, so the item column spans 216 points, cost and
            // quantity 72 each, tax 48 and amount 72, starting at units 0, 9, 12, 15 and 17.
            // Hiding tax leaves its two-unit gap blank instead of widening other columns. The
            // header underline sits 14 points below the header's top.
            void AddTableHeaders(int rowTop)
            {
                AlignText(labels.Item, left, rowTop, columnSpacer * 9, null, TextAlign.Left, F(PdfWeight.Bold, 11), null);
                AlignText(labels.Cost, left + (columnSpacer * 9), rowTop, columnSpacer * 3, null, TextAlign.Center, F(PdfWeight.Bold, 11), null);
                AlignText(labels.Qty, left + (columnSpacer * 12), rowTop, columnSpacer * 3, null, TextAlign.Center, F(PdfWeight.Bold, 11), null);

                if (showTax)
                    AlignText(labels.Tax, left + (columnSpacer * 15), rowTop, columnSpacer * 2, null, TextAlign.Center, F(PdfWeight.Bold, 11), null);

                AlignText(labels.Amount, left + (columnSpacer * 17), rowTop, columnSpacer * 3, null, TextAlign.Right, F(PdfWeight.Bold, 11), null);
                DrawRule(Margin, rowTop + SingleLineHeight, PrintWidth, 1, PdfColors.Black);
            }

            // The table starts 28 points below the right column's last line, however far the left
            // column reached.
            int rowStart = y + 28;

            // When shown, the notes take the 28-point band before the table headers, at full
            // printable width.
            if (HasInvoice && _template.ShowNotes && InvoiceNotes != "")
                AlignTextWithHeader(labels.Notes + ": ", InvoiceNotes, left, rowStart, (int)PrintWidth, TextAlign.Left, F(PdfWeight.Bold, 10), F(PdfWeight.Regular, 10));

            rowStart += 28;
            AddTableHeaders(rowStart);
            // The first row starts 20 points below the header's top, which is 6 points below its
            // underline.
            rowStart += 20;

            /*
             *  The row indexes at which a new page begins: after the first 13 rows, then every 25.
             */

            var continuedRows = new HashSet<int> { 13 };
            // Breaks fall before row index 13, then 37, then every 25 rows after that (62, 87 and
            // so on) for 59 entries. Page 1 holds rows 0 to 12, page 2 holds rows 13 to 36, and
            // each later page holds 25 rows.
            var r = 37;

            for (var i = 1; i <= 59; i++)
            {
                continuedRows.Add(r);
                r += 25;
            }

            // Page Chrome, so it can be redrawn on the far side of a page break too
            var subtleText = PdfColors.SystemGray;
            var rule = PdfColors.SystemGray3;

            // Page chrome for page 1 is drawn before any rows; each later page redraws it right
            // after BeginPage.
            DrawClassicPageChrome(subtleText);

            var rowIndex = 0;

            foreach (var currentRow in _rows)
            {
                // Whether to break depends only on the row's index, since every row has the same
                // fixed height.
                if (continuedRows.Contains(rowIndex))
                {
                    // The marker goes in the slot the next row would have used, before the page is
                    // finished.
                    AlignText("(Continued Overleaf)", left, rowStart, (int)PrintWidth, null, TextAlign.Right, F(PdfWeight.UltraLight, 10), subtleText);

                    BeginPage();
                    // Continuation pages restart the table at a fixed 92 points, with no company
                    // or customer header above it.
                    rowStart = 92;
                    AddTableHeaders(rowStart);
                    rowStart += 20;

                    DrawClassicPageChrome(subtleText);
                }

                AlignText(currentRow.Name, left, rowStart, columnSpacer * 9, null, TextAlign.Left, F(PdfWeight.Regular, 10), null);
                AlignText(Money(currentRow.Cost), left + (columnSpacer * 9), rowStart, columnSpacer * 3, null, TextAlign.Center, F(PdfWeight.Regular, 10), null);
                AlignText(Quantity(currentRow.Quantity), left + (columnSpacer * 12), rowStart, columnSpacer * 3, null, TextAlign.Center, F(PdfWeight.Regular, 10), null);

                if (showTax)
                    AlignText(Percent(currentRow.TaxRate), left + (columnSpacer * 15), rowStart, columnSpacer * 2, null, TextAlign.Center, F(PdfWeight.Regular, 10), null);

                AlignText(Money(currentRow.Amount), left + (columnSpacer * 17), rowStart, columnSpacer * 3, null, TextAlign.Right, F(PdfWeight.Regular, 10), null);

                // Each row takes 24 points: 19 down to its separator rule and 5 after it. Names
                // are drawn into the item cell without being measured, so the step stays 24
                // however they wrap.
                rowStart += 19;
                DrawRule(Margin, rowStart, PrintWidth, 1, rule);
                rowStart += 5;
                rowIndex++;
            }

            // Header-only documents end after the empty table, with no totals.
            if (!HasInvoice)
                return;

            /*
             *  Footer, right hand side: the subtotal, the tax it came with, and what that adds up to.
             */

            rowStart += 28;
            // The three totals are right-aligned to the printable edge, and each label carries
            // three trailing spaces as its gap from the amount. The grand total sits one blank
            // line below the tax total.
            AlignTextWithHeader(labels.Subtotal + ":   ", Money(_totals.PreTax), left, rowStart, (int)PrintWidth, TextAlign.Right, F(PdfWeight.Bold, 10), F(PdfWeight.Regular, 10));
            rowStart += SingleLineHeight;

            AlignTextWithHeader(labels.TaxTotal + ":   ", Money(_totals.Tax), left, rowStart, (int)PrintWidth, TextAlign.Right, F(PdfWeight.Bold, 10), F(PdfWeight.Regular, 10));
            rowStart += 28;

            AlignTextWithHeader(ClassicTotalLabel(), Money(_totals.PostTax), left, rowStart, (int)PrintWidth, TextAlign.Right, F(PdfWeight.Bold, 12), F(PdfWeight.Semibold, 16));
        }

        /// <summary>
        /// Picks the grand-total wording from the status. Unpaid and Overdue read as due, Paid and
        /// Refunded name themselves, and every other status, including Voided, gets a Voided
        /// prefix. With a label of Total, a paid invoice shows Total Paid followed by three spaces.
        /// </summary>
        private string ClassicTotalLabel()
        {
            var labels = _template.Labels;

            return HasInvoice
                ? Status switch
                {
                    InvoiceState.Unpaid or InvoiceState.Overdue => labels.Total + " Due:   ",
                    InvoiceState.Paid => labels.Total + " Paid:   ",
                    InvoiceState.Refunded => labels.Total + " Refunded:   ",
                    _ => "Voided " + labels.Total + ":   ",
                }
                : labels.Total + ":   ";
        }

        /// <summary>
        /// Prints the page number with the invoice number near the bottom of the printable area. If
        /// the template has footer text, it is centred 42 points above the paper's bottom edge,
        /// inside the bottom margin. Because it reads _currentPage, it must run after BeginPage to
        /// number the new page.
        /// </summary>
        private void DrawClassicPageChrome(XColor color)
        {
            if (HasInvoice)
            {
                var number = $"{_template.Labels.Page} {_currentPage} - ({InvoiceNumber})";
                AlignText(number, (int)Margin, (int)PrintMaxY - SingleLineHeight, (int)PrintWidth, null, TextAlign.Left, F(PdfWeight.UltraLight, 10), color);
            }

            if (!string.IsNullOrEmpty(_template.FooterText))
                DrawText(_template.FooterText, PrintMinX, _pageHeight - 42, PrintWidth, F(PdfWeight.Regular, 8.5), color, TextAlign.Center);
        }

        /*
         *  Modern layout: the company on the left and the invoice number big on the right; then
         *  the bill-to block; then the line items between hairline rules with the totals down the
         *  right hand side.
         */

        private void DrawModern()
        {
            // Two column cursors start at the top margin: leftY for the company and rightY for the
            // title block. The body continues below whichever of them reached further. Unlike
            // Classic, row heights are measured here, and a page breaks when the next row would
            // pass 34 points above the printable bottom.
            var labels = _template.Labels;

            var left = PrintMinX;
            var right = PrintMaxX;
            var contentWidth = PrintWidth;

            var accent = Accent;

            // Chrome is drawn before the content so that page 1 is numbered; every later BeginPage
            // is followed by a redraw.
            DrawModernPageChrome();

            // Who the invoice is from.
            var leftY = PrintMinY;

            // One logo, or the company's initials on the accent square.
            if (_template.ShowLogo && _logo is { } logo)
            {
                // The logo is fitted into a 120 × 50 box and the cursor moves 62, leaving 12
                // points below the box.
                DrawImageAspectFit(logo, new XRect(left, leftY, 120, 50));
                leftY += 62;
            }
            else
            {
                // A 36-point square with 9-point corners. The initials are centred vertically by
                // measuring their wrapped height; text 20 points high starts 8 points down.
                var mark = new XRect(left, leftY, 36, 36);
                DrawRoundedRect(mark, 9, accent);

                var initials = CompanyInitials;
                var markFont = F(PdfWeight.Bold, 15);
                var markHeight = MeasureText(initials, mark.Width, markFont);
                DrawText(initials, mark.X, mark.Y + ((mark.Height - markHeight) / 2), mark.Width, markFont, PdfColors.White, TextAlign.Center);

                // 48 is the 36-point mark plus a 12-point gap, the same spacing as the logo
                // branch.
                leftY += 48;
            }

            // Company details use half the content width. Each DrawText returns its height, so
            // wrapped lines push the cursor down by their actual size.
            leftY += DrawText(CompanyName, left, leftY, contentWidth * 0.5, F(PdfWeight.Bold, 15), PdfColors.Ink);
            if (CompanyAddress.Length > 0)
            {
                leftY += 4;
                leftY += DrawText(CompanyAddress, left, leftY, contentWidth * 0.5, F(PdfWeight.Regular, 10), PdfColors.Muted);
            }

            if (_template.ShowRegNumber && CompanyReg.Length > 0)
            {
                leftY += 2;
                leftY += DrawText("Company no. " + CompanyReg, left, leftY, contentWidth * 0.5, F(PdfWeight.Regular, 10), PdfColors.Muted);
            }

            if (_template.ShowVatNumber && CompanyVat.Length > 0)
            {
                leftY += 2;
                leftY += DrawText(CompanyTaxIdLabel + " " + CompanyVat, left, leftY, contentWidth * 0.5, F(PdfWeight.Regular, 10), PdfColors.Muted);
            }

            // What the invoice is, and its number and dates, up at the right, so the columns don't collide.
            double rightWidth = contentWidth * 0.45;
            // The right block is 45% of the width and flush right, leaving a 5% gutter after the
            // 50% left block. On Letter it is 217.8 points wide, starting at 330.2.
            double rightX = right - rightWidth;
            var rightY = PrintMinY;

            // The title is upper-cased and letter-spaced by 1.4 through the kern argument.
            rightY += DrawText(labels.Title.ToUpperInvariant(), rightX, rightY, rightWidth, F(PdfWeight.Semibold, 9), PdfColors.Muted, TextAlign.Right, kern: 1.4);
            rightY += 4;

            if (HasInvoice)
            {
                var numberFont = F(PdfWeight.Bold, 19);
                // Measured first because the number's height both centres the pill and sets how
                // far the dates move down.
                var numberHeight = MeasureText(InvoiceNumber, rightWidth, numberFont);
                DrawText(InvoiceNumber, rightX, rightY, rightWidth, numberFont, PdfColors.Ink, TextAlign.Right);

                // A status pill beside it, rather than under it, so it never reaches down into the dates.
                if (_template.ShowStatus)
                {
                    var pill = Status.PillLabel();
                    var pillFont = F(PdfWeight.Semibold, 8.5);
                    // The pill sits left of the number. Its width is the label's width plus 9
                    // points on each side, its right edge stops 10 points short of the number's
                    // start, and its left edge is never left of rightX. With a 100-point number
                    // and a 40-point label, the 58-point pill starts at right − 168. Its 17-point
                    // height is centred on the number's line.
                    var pillTextWidth = MeasureWidth(InvoiceNumber, numberFont);
                    var pillWidth = MeasureWidth(pill, pillFont, kern: 0.8) + 18;
                    var pillX = Math.Max(rightX, right - pillTextWidth - 10 - pillWidth);
                    var pillY = rightY + ((numberHeight - 17) / 2);
                    XRect chip = new(pillX, pillY, pillWidth, 17);

                    // A corner radius of 8.5 on a 17-point height makes both ends fully round.
                    DrawRoundedRect(chip, 8.5, PdfColors.PillBackground(Status));

                    var pillTextHeight = MeasureText(pill, pillWidth, pillFont, kern: 0.8);
                    DrawText(pill, chip.X, chip.Y + ((17 - pillTextHeight) / 2), pillWidth, pillFont, PdfColors.PillText(Status), TextAlign.Center, kern: 0.8);
                }

                // The dates start 8 points below the number.
                rightY += numberHeight + 8;

                rightY += DrawText(labels.Issued + " " + IssuedDate, rightX, rightY, rightWidth, F(PdfWeight.Regular, 10), PdfColors.Muted, TextAlign.Right);
                if (_template.ShowDueDate)
                {
                    rightY += 2;
                    rightY += DrawText(labels.Due + " " + DueDate, rightX, rightY, rightWidth, F(PdfWeight.Regular, 10), PdfColors.Muted, TextAlign.Right);
                }
            }

            // The rule under the header, and the bill-to block below it.
            var y = Math.Max(leftY, rightY) + 20;
            // The hairline sits 20 points below whichever header column ended lower, so neither
            // column's text reaches it.
            DrawRule(left, y, contentWidth, 0.6, PdfColors.Hairline);
            y += 22;

            if (HasInvoice)
            {
                y += DrawText(labels.BillTo.ToUpperInvariant(), left, y, contentWidth, F(PdfWeight.Semibold, 9), PdfColors.Muted, TextAlign.Left, kern: 1.2);
                y += 6;

                // The company is billed if the customer has one, otherwise the person. The
                // person's name appears as a second line only when both exist.
                var billingName = CustomerCompany.Length == 0 ? CustomerName : CustomerCompany;
                if (billingName.Length > 0)
                    y += DrawText(billingName, left, y, contentWidth * 0.6, F(PdfWeight.Bold, 12), PdfColors.Ink);

                if (CustomerCompany.Length > 0 && CustomerName.Length > 0)
                {
                    y += 2;
                    y += DrawText(CustomerName, left, y, contentWidth * 0.6, F(PdfWeight.Regular, 10), PdfColors.Muted);
                }

                if (CustomerAddress.Length > 0)
                {
                    y += 2;
                    y += DrawText(CustomerAddress, left, y, contentWidth * 0.6, F(PdfWeight.Regular, 10), PdfColors.Muted);
                }

                // Without an invoice this whole block is skipped, including its 24-point gap.
                y += 24;
            }

            /*
             *  Column widths, as fractions of the printable width: five columns with tax, three
             *  without.
             */

            var showTax = _template.ShowTaxColumn;

            // A one-row two-dimensional array, so its Length counts every element: 5 with tax, 3
            // without. The fractions add up to 1.00 either way. Without tax, the Cost column goes
            // too, leaving item, quantity and amount.
            double[,] columns = showTax
                ? new double[,] { { 0.40, 0.15, 0.10, 0.13, 0.22 } }
                : new double[,] { { 0.58, 0.14, 0.28 } };

            var titles = showTax
                ? new[] { labels.Item, labels.Cost, labels.Qty, labels.Tax, labels.Amount }
                : new[] { labels.Item, labels.Qty, labels.Amount };

            var alignments = showTax
                ? new[] { TextAlign.Left, TextAlign.Right, TextAlign.Center, TextAlign.Right, TextAlign.Right }
                : new[] { TextAlign.Left, TextAlign.Center, TextAlign.Right };

            // The column count is the smallest of the three arrays' lengths, so indexing stays
            // within each of them.
            var columnCount = Math.Min(columns.Length, Math.Min(titles.Length, alignments.Length));

            double[] originX = new double[columnCount];
            double[] originW = new double[columnCount];
            double totalsX = 0;

            // Each call fills originX and originW for every column by walking the fractions from
            // left to right, then returns one entry. On Letter with tax, the columns start at 64,
            // 257.6, 330.2, 378.6 and 441.52.
            double CellX(int column)
            {
                var x = left;

                for (var i = 0; i < columnCount; i++)
                {
                    var width = contentWidth * columns[0, i];
                    originX[i] = x;
                    originW[i] = width;
                    x += width;
                }

                return originX[column];
            }

            // Draws the upper-cased, letter-spaced titles and tracks the tallest wrapped one. It
            // puts a rule 6 points below that title and returns a y 12 points below the rule.
            double DrawTableHeader(double headerY)
            {
                var headerHeight = 0.0;

                for (var i = 0; i < columnCount; i++)
                {
                    var textHeight = DrawText(titles[i].ToUpperInvariant(), originX[i], headerY, originW[i], F(PdfWeight.Semibold, 9), PdfColors.Muted, alignments[i], kern: 1.0);
                    headerHeight = Math.Max(headerHeight, textHeight);
                }

                DrawRule(left, headerY + headerHeight + 6, contentWidth, 0.8, PdfColors.Hairline);
                return headerY + headerHeight + 6 + 12;
            }

            // Reads the enclosing y and totalsX at call time, so totalsX must be set before the
            // first call. The height is measured across the full 210 points, while the title and
            // value are each drawn in a 105-point half. The caller adds its own spacing to the
            // returned height.
            double DrawTotalRow(string title, string value, XFont titleFont, XFont valueFont, XColor color)
            {
                var height = Math.Max(MeasureText(title, 210, titleFont), MeasureText(value, 210, valueFont));
                DrawText(title, totalsX, y, 105, titleFont, color, TextAlign.Left);
                DrawText(value, totalsX + 105, y, 105, valueFont, color, TextAlign.Right);
                return height;
            }

            // Fills the column arrays before the first header reads them; the return value is not
            // needed.
            CellX(0);

            // Rows must end 34 points above the printable bottom, clear of the page-number line
            // drawn 12 points above it; on Letter that is 694.
            var bottomMargin = PrintMaxY - 34;
            var bodyFont = F(PdfWeight.Regular, 10.5);

            y = DrawTableHeader(y);

            foreach (var line in _rows)
            {
                // Only the name column is measured for the row height, with a 13-point floor for
                // short or empty names.
                var rowHeight = Math.Max(MeasureText(line.Name, originW[0], bodyFont), 13.0);

                // A row that needs more room than is left (its height plus 12) moves to a new
                // page. On Letter, with y at 660 and a 13-point row, 660 + 13 + 12 = 685 still
                // fits under 694.
                if (y + rowHeight + 12 > bottomMargin)
                {
                    DrawText("(Continued Overleaf)", left, y, contentWidth, F(PdfWeight.Regular, 9), PdfColors.Muted, TextAlign.Right);

                    BeginPage();
                    DrawModernPageChrome();
                    // Continuation pages start the table at the top margin without repeating the
                    // header blocks.
                    y = PrintMinY;

                    y = DrawTableHeader(y);
                }

                // The value order must match titles and alignments; without tax, both Cost and the
                // tax rate are left out.
                var values = showTax
                    ? new[] { line.Name, Money(line.Cost), Quantity(line.Quantity), Percent(line.TaxRate), Money(line.Amount) }
                    : new[] { line.Name, Quantity(line.Quantity), Money(line.Amount) };

                for (var i = 0; i < columnCount; i++)
                    DrawText(values[i], originX[i], y, originW[i], bodyFont, PdfColors.Ink, alignments[i]);

                // Each row steps down by its height plus 18, with the hairline 9 points below the
                // row.
                y += rowHeight + 9;
                DrawRule(left, y, contentWidth, 0.5, PdfColors.Hairline);
                y += 9;
            }

            // Header-only documents stop after the empty table.
            if (!HasInvoice)
                return;

            /*
             *  Footer, right hand side
             */

            totalsX = right - 210;

            // Totals sit in a 210-point block against the right edge. If fewer than 90 points
            // remain, they start on a new page instead of being split.
            if (y + 90 > bottomMargin)
            {
                BeginPage();
                DrawModernPageChrome();
                y = PrintMinY;
            }

            y += 8;

            y += DrawTotalRow(labels.Subtotal, Money(_totals.PreTax), F(PdfWeight.Regular, 10.5), F(PdfWeight.Regular, 10.5), PdfColors.Muted) + 6;
            y += DrawTotalRow(labels.TaxTotal, Money(_totals.Tax), F(PdfWeight.Regular, 10.5), F(PdfWeight.Regular, 10.5), PdfColors.Muted) + 10;

            // The rule above the grand total spans only the totals block.
            DrawRule(totalsX, y, 210, 0.8, PdfColors.Rule);
            y += 10;
            y += DrawTotalRow(labels.Total, Money(_totals.PostTax), F(PdfWeight.Bold, 15), F(PdfWeight.Bold, 15), PdfColors.Ink) + 24;

            // Payment details and notes each need 60 points of room before they begin, otherwise
            // they move to a new page; once started, they are not split further.
            if (_template.ShowPaymentDetails && CompanyPayment.Length > 0)
            {
                if (y + 60 > bottomMargin)
                {
                    BeginPage();
                    DrawModernPageChrome();
                    y = PrintMinY;
                }

                y += DrawText("PAYMENT DETAILS", left, y, contentWidth, F(PdfWeight.Semibold, 9), PdfColors.Muted, TextAlign.Left, kern: 1.2);
                y += 5;
                y += DrawText(CompanyPayment, left, y, contentWidth * 0.6, F(PdfWeight.Regular, 9.5), PdfColors.Muted);
                y += 16;
            }

            if (_template.ShowNotes && InvoiceNotes.Length > 0)
            {
                if (y + 60 > bottomMargin)
                {
                    BeginPage();
                    DrawModernPageChrome();
                    y = PrintMinY;
                }

                y += DrawText(labels.Notes.ToUpperInvariant(), left, y, contentWidth, F(PdfWeight.Semibold, 9), PdfColors.Muted, TextAlign.Left, kern: 1.2);
                y += 5;
                y += DrawText(InvoiceNotes, left, y, contentWidth, F(PdfWeight.Regular, 9.5), PdfColors.Muted);
            }
        }

        /// <summary>
        /// The same page number and footer as Classic, but muted and placed 12 points above the
        /// printable bottom. It reads _currentPage, so it is called after each BeginPage.
        /// </summary>
        private void DrawModernPageChrome()
        {
            if (HasInvoice)
            {
                var number = $"{_template.Labels.Page} {_currentPage} - ({InvoiceNumber})";
                DrawText(number, PrintMinX, PrintMaxY - 12, PrintWidth, F(PdfWeight.Regular, 8.5), PdfColors.Muted);
            }

            if (!string.IsNullOrEmpty(_template.FooterText))
                DrawText(_template.FooterText, PrintMinX, _pageHeight - 42, PrintWidth, F(PdfWeight.Regular, 8.5), PdfColors.Muted, TextAlign.Center);
        }

        /*
         *  Minimal layout: black and grey text on white under a thin accent band, with three
         *  columns of line items and the totals down the right hand side.
         */

        private void DrawMinimal()
        {
            // A single left-aligned column: logo, title, number, dates and status, then the
            // company and the customer, then a three-column table and the totals. Page breaks are
            // measured as in Modern, but with smaller spacing and no rules between rows. The unit
            // cost and per-line tax rate never appear.
            var labels = _template.Labels;

            var left = PrintMinX;
            var right = PrintMaxX;
            var contentWidth = PrintWidth;

            var black = PdfColors.Black;
            var grey = PdfColors.MinimalGrey;
            var line = PdfColors.MinimalLine;

            // Drawing the chrome first puts the accent band and page number on page 1 before any
            // content.
            DrawMinimalPageChrome(grey);

            var y = PrintMinY;

            if (_template.ShowLogo && _logo is { } logo)
            {
                // The logo box is 100 × 42, but the cursor moves 62, leaving 20 points below it.
                DrawImageAspectFit(logo, new XRect(left, y, 100, 42));
                y += 62;
            }

            y += DrawText(labels.Title, left, y, contentWidth, F(PdfWeight.Light, 26), black);
            y += 8;

            if (HasInvoice)
            {
                var number = InvoiceNumber;
                y += DrawText(number, left, y, contentWidth, F(PdfWeight.Regular, 11), black);
                y += 3;
                y += DrawText(labels.Issued + ": " + IssuedDate, left, y, contentWidth, F(PdfWeight.Regular, 10), grey);

                if (_template.ShowDueDate)
                {
                    y += 2;
                    y += DrawText(labels.Due + ": " + DueDate, left, y, contentWidth, F(PdfWeight.Regular, 10), grey);
                }

                if (_template.ShowStatus)
                {
                    y += 2;
                    // The status is plain letter-spaced text here, using the same pill label that
                    // Modern puts in its pill.
                    y += DrawText(Status.PillLabel(), left, y, contentWidth, F(PdfWeight.Semibold, 9), black, kern: 1.2);
                }
            }

            y += 22;

            if (CompanyName.Length > 0)
                y += DrawText(CompanyName, left, y, contentWidth * 0.6, F(PdfWeight.Semibold, 11), black);

            if (CompanyAddress.Length > 0)
            {
                y += 2;
                y += DrawText(CompanyAddress, left, y, contentWidth * 0.6, F(PdfWeight.Regular, 10), grey);
            }

            if (_template.ShowRegNumber && CompanyReg.Length > 0)
            {
                y += 2;
                y += DrawText("Company no. " + CompanyReg, left, y, contentWidth * 0.6, F(PdfWeight.Regular, 10), grey);
            }

            if (_template.ShowVatNumber && CompanyVat.Length > 0)
            {
                y += 2;
                y += DrawText(CompanyTaxIdLabel + " " + CompanyVat, left, y, contentWidth * 0.6, F(PdfWeight.Regular, 10), grey);
            }

            y += 20;

            if (HasInvoice)
            {
                y += DrawText(labels.BillTo, left, y, contentWidth, F(PdfWeight.Semibold, 10), black);
                y += 4;

                var billingName = CustomerCompany.Length == 0 ? CustomerName : CustomerCompany;
                if (billingName.Length > 0)
                    y += DrawText(billingName, left, y, contentWidth * 0.6, F(PdfWeight.Regular, 11), black);

                if (CustomerCompany.Length > 0 && CustomerName.Length > 0)
                {
                    y += 2;
                    y += DrawText(CustomerName, left, y, contentWidth * 0.6, F(PdfWeight.Regular, 10), grey);
                }

                if (CustomerAddress.Length > 0)
                {
                    y += 2;
                    y += DrawText(CustomerAddress, left, y, contentWidth * 0.6, F(PdfWeight.Regular, 10), grey);
                }

                y += 26;
            }

            // Item takes 60% of the width, quantity 12% starting at 62%, and amount the last 24%
            // from 76%, leaving 2% gaps between columns. On Letter the columns start at 64, 364.08
            // and 431.84.
            double[] originX = { left, left + (contentWidth * 0.62), left + (contentWidth * 0.76) };
            double[] originW = { contentWidth * 0.60, contentWidth * 0.12, contentWidth * 0.24 };
            var titles = new[] { labels.Item, labels.Qty, labels.Amount };
            var alignments = new[] { TextAlign.Left, TextAlign.Center, TextAlign.Right };
            double totalsX = 0;

            // Titles keep their case here. The rule sits 5 points below the tallest title, and the
            // returned y is 11 points below that rule.
            double DrawTableHeader(double headerY)
            {
                var headerHeight = 0.0;

                for (var i = 0; i < 3; i++)
                {
                    var textHeight = DrawText(titles[i], originX[i], headerY, originW[i], F(PdfWeight.Semibold, 10), black, alignments[i]);
                    headerHeight = Math.Max(headerHeight, textHeight);
                }

                DrawRule(left, headerY + headerHeight + 5, contentWidth, 0.8, line);
                return headerY + headerHeight + 5 + 11;
            }

            // Like the Modern version, it reads y and totalsX when called, measuring across 200
            // points and drawing in 100-point halves.
            double DrawTotalRow(string title, string value, XFont titleFont, XFont valueFont, XColor color)
            {
                var height = Math.Max(MeasureText(title, 200, titleFont), MeasureText(value, 200, valueFont));
                DrawText(title, totalsX, y, 100, titleFont, color, TextAlign.Left);
                DrawText(value, totalsX + 100, y, 100, valueFont, color, TextAlign.Right);
                return height;
            }

            var bottomMargin = PrintMaxY - 34;
            var bodyFont = F(PdfWeight.Regular, 10.5);

            y = DrawTableHeader(y);

            foreach (var currentRow in _rows)
            {
                var rowHeight = Math.Max(MeasureText(currentRow.Name, originW[0], bodyFont), 13.0);

                // The same test as Modern, with 10 points of slack instead of 12.
                if (y + rowHeight + 10 > bottomMargin)
                {
                    DrawText("(Continued Overleaf)", left, y, contentWidth, F(PdfWeight.Regular, 9), grey, TextAlign.Right);

                    BeginPage();
                    DrawMinimalPageChrome(grey);
                    y = PrintMinY;

                    y = DrawTableHeader(y);
                }

                var values = new[] { currentRow.Name, Quantity(currentRow.Quantity), Money(currentRow.Amount) };

                for (var i = 0; i < 3; i++)
                    DrawText(values[i], originX[i], y, originW[i], bodyFont, black, alignments[i]);

                // Rows step down by their height plus 11, with no separator rules.
                y += rowHeight + 11;
            }

            if (!HasInvoice)
                return;

            /*
             *  Footer, right hand side: the subtotal, the tax it came with, and what that adds up to.
             */

            totalsX = right - 200;

            // Totals sit in a 200-point block at the right edge; if fewer than 90 points remain,
            // they start on a new page.
            if (y + 90 > bottomMargin)
            {
                BeginPage();
                DrawMinimalPageChrome(grey);
                y = PrintMinY;
            }

            y += 10;
            y += DrawTotalRow(labels.Subtotal, Money(_totals.PreTax), F(PdfWeight.Regular, 10.5), F(PdfWeight.Regular, 10.5), grey) + 5;

            // The tax total line follows the template's tax-column switch. When it is hidden, a
            // 5-point gap takes its place, and the grand total below is PostTax either way.
            if (_template.ShowTaxColumn)
                y += DrawTotalRow(labels.TaxTotal, Money(_totals.Tax), F(PdfWeight.Regular, 10.5), F(PdfWeight.Regular, 10.5), grey) + 10;
            else
                y += 5;

            DrawRule(totalsX, y, 200, 0.8, line);
            y += 9;
            y += DrawTotalRow(labels.Total, Money(_totals.PostTax), F(PdfWeight.Semibold, 13), F(PdfWeight.Semibold, 13), black) + 26;

            // Payment details and notes follow Modern's 60-point rule, with black headings over
            // grey text.
            if (_template.ShowPaymentDetails && CompanyPayment.Length > 0)
            {
                if (y + 60 > bottomMargin)
                {
                    BeginPage();
                    DrawMinimalPageChrome(grey);
                    y = PrintMinY;
                }

                y += DrawText("PAYMENT DETAILS", left, y, contentWidth, F(PdfWeight.Semibold, 9), black, kern: 1.2);
                y += 4;
                y += DrawText(CompanyPayment, left, y, contentWidth * 0.6, F(PdfWeight.Regular, 9.5), grey);
                y += 16;
            }

            if (_template.ShowNotes && InvoiceNotes.Length > 0)
            {
                if (y + 60 > bottomMargin)
                {
                    BeginPage();
                    DrawMinimalPageChrome(grey);
                    y = PrintMinY;
                }

                y += DrawText(labels.Notes.ToUpperInvariant(), left, y, contentWidth, F(PdfWeight.Semibold, 9), black, kern: 1.2);
                y += 4;
                y += DrawText(InvoiceNotes, left, y, contentWidth, F(PdfWeight.Regular, 9.5), grey);
            }
        }

        private void DrawMinimalPageChrome(XColor grey)
        {
            // The thin accent band along the very top of the page.
            DrawRule(0, 0, _pageWidth, 3, Accent);

            // Page numbers sit 12 points above the printable bottom, in the grey the caller
            // passes.
            if (HasInvoice)
            {
                var number = $"{_template.Labels.Page} {_currentPage} - ({InvoiceNumber})";
                DrawText(number, PrintMinX, PrintMaxY - 12, PrintWidth, F(PdfWeight.Regular, 8.5), grey);
            }

            if (!string.IsNullOrEmpty(_template.FooterText))
                DrawText(_template.FooterText, PrintMinX, _pageHeight - 42, PrintWidth, F(PdfWeight.Regular, 8.5), grey, TextAlign.Center);
        }
    }
}
