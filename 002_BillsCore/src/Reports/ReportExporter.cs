using Bills.Core.Services;

namespace Bills.Core.Reports;

// Writes a report to a file and returns its path. Nothing here touches the
// UI: it renders with the CSV / PDF exporters and writes one file. Building
// the report reads CoreContext.Store + CompanyManager.ActiveCompany, so the
// core must be initialized first.
public static class ReportExporter
{
    // A missing heading falls back here.
    public const string DefaultHeading = "Report";

    public static string? Export(ReportExportFormat format, ReportsData data,
        IReadOnlyList<ReportInvoiceEntry> entries, string? heading = null,
        string? folder = null, DateTime? now = null)
    {
        try
        {
            var company = CompanyManager.ActiveCompany;
            var htext = heading ?? DefaultHeading;
            var stamp = now ?? DateTime.Now;
            // One-off temp folder keeps the Save panel's default name free of an
            // existing-file collision on a repeat export.
            var dir = folder ?? Path.Combine(Path.GetTempPath(), "Bills", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            var path = Path.Combine(dir,
                ReportCsvExporter.FileName(company, data.Period, htext, format, stamp));

            if (format == ReportExportFormat.Csv)
            {
                // UTF-8 without a byte-order mark.
                File.WriteAllText(path, ReportCsvExporter.Build(data, entries, company, htext, stamp),
                    new System.Text.UTF8Encoding(encoderShouldEmitUTF8Identifier: false));
            }
            else
            {
                File.WriteAllBytes(path, ReportPdfExporter.Build(data, entries, company, htext, stamp));
            }
            return path;
        }
        catch (Exception e) when (e is IOException or UnauthorizedAccessException or InvalidOperationException or ArgumentException)
        {
            return null;
        }
    }
}
