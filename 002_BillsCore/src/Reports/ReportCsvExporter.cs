/*
 * Turns already computed report figures and an invoice register into one CSV text, and suggests a
 * filename for the export. Build writes each row through a local helper that escapes every field
 * with Escape, and formats numbers and dates with Amount, Count and Iso so the output does not
 * depend on the user's culture. FileName passes each name part through Sanitise before joining the
 * parts with hyphens. Every method is static and keeps no state; the optional now argument fixes
 * the timestamp, and the local clock is read when it is omitted.
 */
using System.Globalization;
using System.Text;
using Bills.Core.Data;
using Bills.Core.Models;
using Bills.Core.Services;

namespace Bills.Core.Reports;

/// <summary>
/// Serialises a report to CSV: a summary block, each breakdown, then the
/// underlying invoice register, so the export matches what is on screen.
/// </summary>
public static class ReportCsvExporter
{
    public static string Build(
        ReportsData data, IReadOnlyList<ReportInvoiceEntry> entries,
        Company company, string heading, DateTime? now = null)
    {
        // Only the Generated row uses this moment, so passing now makes the output repeatable.
        var generated = now ?? DateTime.Now;
        var lines = new List<string>();
        // Every cell goes through Escape before joining, so a comma inside a customer name stays
        // in one column.
        void Row(string[] values) => lines.Add(string.Join(",", values.Select(Escape)));

        Row(new[] { heading });
        Row(new[] { "Company", company.Name ?? "" });
        Row(new[] { "Period", data.Period.LongTitle() });
        Row(new[] { "Generated", Iso(generated) });
        Row(new[] { "Currency", CompanyFormatter.Currency(company) });
        // Empty strings become blank lines that separate the blocks when the file is opened in a
        // spreadsheet.
        lines.Add("");

        Row(new[] { "Summary" });
        Row(new[] { "Metric", "Amount" });
        Row(new[] { "Revenue", Amount(data.Revenue) });
        Row(new[] { "Outstanding", Amount(data.Outstanding) });
        Row(new[] { "Paid", Amount(data.Paid) });
        Row(new[] { "Overdue", Amount(data.Overdue) });
        Row(new[] { "Invoices", Count(data.InvoiceCount) });
        lines.Add("");

        // A breakdown with no rows is left out entirely, heading included, while the invoice
        // register below is always written, even with no entries.
        if (data.Buckets.Count > 0)
        {
            Row(new[] { data.Period.TrendTitle() });
            Row(new[] { "Period", "Invoices", "Amount" });
            foreach (var bucket in data.Buckets)
                Row(new[] { bucket.LongLabel, Count(bucket.Count), Amount(bucket.Value) });
            lines.Add("");
        }

        if (data.Statuses.Count > 0)
        {
            Row(new[] { "By status" });
            Row(new[] { "Status", "Invoices", "Amount" });
            foreach (var slice in data.Statuses)
                Row(new[] { slice.State.Label(), Count(slice.Count), Amount(slice.Total) });
            lines.Add("");
        }

        if (data.Customers.Count > 0)
        {
            Row(new[] { "Customers" });
            Row(new[] { "Customer", "Invoices", "Amount" });
            foreach (var entry in data.Customers)
                Row(new[] { entry.Name, Count(entry.Count), Amount(entry.Total) });
            lines.Add("");
        }

        if (data.Items.Count > 0)
        {
            Row(new[] { "Items" });
            Row(new[] { "Item", "Quantity", "Amount" });
            foreach (var entry in data.Items)
                Row(new[] { entry.Name, Count(entry.Count), Amount(entry.Total) });
            lines.Add("");
        }

        if (data.Taxes.Count > 0)
        {
            Row(new[] { "Tax summary" });
            Row(new[] { "Rate", "Net", "Tax", "Gross" });
            foreach (var entry in data.Taxes)
                Row(new[] { TaxService.FormatRate(entry.Rate),
                    Amount(entry.Net), Amount(entry.Tax), Amount(entry.Gross) });
            lines.Add("");
        }

        Row(new[] { "Invoices" });
        Row(new[] { "Number", "Date", "Due", "Customer", "Status", "Subtotal", "Tax", "Total" });
        foreach (var entry in entries)
            Row(new[] { entry.Number, Iso(entry.InvoiceDate), Iso(entry.DueDate),
                entry.CustomerName, entry.State.Label(),
                Amount(entry.Subtotal), Amount(entry.Tax), Amount(entry.Total) });

        // Lines are joined with a bare newline and no trailing one, so the text ends at the last
        // invoice row, or at the register header when there are none.
        return string.Join("\n", lines);
    }

    /// <summary>RFC 4180 field escaping.</summary>
    public static string Escape(string value)
    {
        // Fields without a comma, double quote or newline pass through unchanged; otherwise quotes
        // are doubled and the field is wrapped, so a"b becomes "a""b".
        if (!value.Contains(',') && !value.Contains('"') && !value.Contains('\n'))
            return value;
        return "\"" + value.Replace("\"", "\"\"") + "\"";
    }

    /// <summary>
    /// Always two decimals with a dot and no grouping: 1234.5 becomes 1234.50.
    /// </summary>
    public static string Amount(double value) => value.ToString("F2", CultureInfo.InvariantCulture);

    private static string Count(int value) => value.ToString(CultureInfo.InvariantCulture);

    /// <summary>
    /// A missing date gives an empty cell.
    /// </summary>
    private static string Iso(DateTime? date) =>
        date is { } d ? d.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) : "";

    /// <summary>
    /// Suggests a filename built from the company, heading, period and date,
    /// such as <c>company-heading-period-2026-05-12.csv</c>.
    /// </summary>
    public static string FileName(
        Company company, ReportPeriod period, string heading,
        ReportExportFormat format, DateTime? now = null)
    {
        var date = (now ?? DateTime.Now).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        string[] parts = { company.Name ?? "", heading, period.LongTitle(), date };
        // Parts that sanitise to nothing are dropped, so the name gets no doubled or leading
        // hyphens.
        var cleaned = parts.Select(Sanitise).Where(p => p.Length > 0);
        var name = string.Join("-", cleaned);
        if (name.Length == 0) name = "report";
        // Any format other than Csv gets a .pdf extension.
        return name + (format == ReportExportFormat.Csv ? ".csv" : ".pdf");
    }

    public static string Sanitise(string value)
    {
        var builder = new StringBuilder(value.Length);
        foreach (var character in value)
            builder.Append(char.IsLetterOrDigit(character) || character is '-' or '_'
                ? character : '-');
        // Splitting on hyphens and rejoining collapses runs and trims the ends: "Acme Ltd."
        // becomes "Acme-Ltd-" and then "Acme-Ltd".
        return string.Join("-", builder.ToString().Split('-', StringSplitOptions.RemoveEmptyEntries));
    }
}
