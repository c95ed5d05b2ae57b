/*
 * Builds one read-only row of a customer's invoice list from an invoice and its precomputed total.
 * Number, date and amount are formatted with the invoice's own company from
 * InvoiceService.CompanyOf, so rows keep their company's formats.
 */
using Bills.Core.Data;
using Bills.Core.Models;
using Bills.Core.Services;

namespace Bills.App.ViewModels.Customers;

/// <summary>One invoice row in a customer's list — StateDot + number · date + amount.</summary>
public sealed class CustomerInvoiceRowViewModel
{
    public CustomerInvoiceRowViewModel(Invoice invoice, double total)
    {
        // Looked up per invoice, not from the active company.
        var company = InvoiceService.CompanyOf(invoice);
        Guid = invoice.Guid;
        State = invoice.Status;
        Number = InvoiceService.DisplayNumber(invoice, company);
        Date = CompanyFormatter.ShortDate(company, invoice.InvoiceDate);
        Amount = CompanyFormatter.Money(company, total);
    }

    public string Guid { get; }
    public InvoiceState State { get; }

    /// <summary>"Invoice #30001" — the company's own per-year display numbering.</summary>
    public string Number { get; }

    /// <summary>Formatted date; empty for undated invoices.</summary>
    public string Date { get; }
    /// <summary>
    /// False when the formatter returned "", which is the case for undated invoices.
    /// </summary>
    public bool HasDate => Date != "";

    public string Amount { get; }

    /// <summary>
    /// Screen-reader text: "Invoice #30001, Oct 7, 2024, $40.00, Paid" — StateDot and
    /// Amount carry no readable text of their own, so the row's [Name] part says it.
    /// </summary>
    public string AccessibleName =>
        string.Join(", ", new[] { Number, Date, Amount, State.Label() }.Where(s => !string.IsNullOrWhiteSpace(s)));

    /// <summary>
    /// Blank parts are skipped, so an undated row reads as number, amount and status only.
    /// </summary>
    public override string ToString() => AccessibleName;
}
