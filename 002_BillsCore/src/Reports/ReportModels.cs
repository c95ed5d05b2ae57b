/*
 * Immutable report rows holding invoice counts and totals per state, totals per party, and net and
 * tax per rate.
 */
using Bills.Core.Models;

namespace Bills.Core.Reports;

public sealed record ReportStatusSlice(InvoiceState State, int Count, double Total);
public sealed record ReportEntityTotal(string Id, string Name, double Total, int Count);
public sealed record ReportTaxTotal(decimal Rate, double Net, double Tax)
{
    /// <summary>
    /// Computed on each read, not stored: Net 100 and Tax 19 give 119.
    /// </summary>
    public double Gross => Net + Tax;
}
