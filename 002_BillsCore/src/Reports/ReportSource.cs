using Bills.Core.Data;
using Bills.Core.Models;
using Bills.Core.Services;
using Microsoft.EntityFrameworkCore;

namespace Bills.Core.Reports;

/// <summary>One invoice row, already joined and summed, shaped the way the
/// report's columns read: the human number, the customer's name, the three
/// money totals.</summary>
public sealed record ReportInvoiceEntry(
    string Guid,
    string Number,
    long InvoiceId,
    string CustomerGuid,
    string CustomerName,
    InvoiceState State,
    DateTime? InvoiceDate,
    DateTime? DueDate,
    double Subtotal,
    double Tax,
    double Total);

/// <summary>
/// Everything a report draws from, loaded in one read so the renderers stay
/// pure and a report is one round trip, never one per row.
/// <para>Rates come from the linked item record.</para>
/// </summary>
internal sealed class ReportSource
{
    public required Company Company { get; init; }

    /// <summary>All drafts included, void included: a report shows the whole
    /// register, and each report decides what it counts.</summary>
    public required List<Invoice> Invoices { get; init; }

    public required Dictionary<string, Item> Items { get; init; }
    public required Dictionary<string, Customer> Customers { get; init; }

    private readonly Dictionary<string, List<InvoiceCalculator.Line>> _lines = [];

    public static ReportSource Load()
    {
        var company = CompanyManager.ActiveCompany;
        using var db = CoreContext.Store.Open();
        var invoices = db.Invoices.AsNoTracking()
            .Where(i => i.CompanyId == company.Guid)
            .OrderByDescending(i => i.InvoiceId);
        return new ReportSource
        {
            Company = company,
            Invoices = [.. invoices],
            Items = InvoiceService.ItemMap(db),
            Customers = InvoiceService.CustomerMap(db),
        };
    }

    /// <summary>The resolved lines of one invoice, cached: several columns of
    /// one row can ask for the numbers without re-summing.</summary>
    public List<InvoiceCalculator.Line> Lines(Invoice invoice)
    {
        if (!_lines.TryGetValue(invoice.Guid, out var lines))
        {
            lines = InvoiceCalculator.Lines(invoice, Items);
            _lines[invoice.Guid] = lines;
        }
        return lines;
    }

    public double Total(Invoice invoice) => InvoiceCalculator.TotalIncludingTax(Lines(invoice));

    public Customer? CustomerOf(Invoice invoice)
        => invoice.Customer
            ?? (invoice.CustomerId is { } id
                && Customers.TryGetValue(id, out var customer) ? customer : null);

    public ReportInvoiceEntry Entry(Invoice invoice)
    {
        var lines = Lines(invoice);
        return new ReportInvoiceEntry(
            invoice.Guid, Company.DisplayNumber(invoice.InvoiceId), invoice.InvoiceId,
            invoice.CustomerId ?? "", CustomerService.InvoiceName(CustomerOf(invoice)),
            invoice.Status, invoice.InvoiceDate, invoice.DueDate,
            InvoiceCalculator.Subtotal(lines),
            InvoiceCalculator.TaxAmount(lines),
            InvoiceCalculator.TotalIncludingTax(lines));
    }
}
