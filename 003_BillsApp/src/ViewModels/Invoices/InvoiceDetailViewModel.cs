using System;
using System.Collections.Generic;
using Bills.Core.Data;
using Bills.Core.Models;
using Bills.Core.Services;
using CommunityToolkit.Mvvm.ComponentModel;

namespace Bills.App.ViewModels.Invoices;

/// <summary>
/// Invoice detail page state.
///
/// All text is precomputed display strings.
/// </summary>
public sealed partial class InvoiceDetailViewModel : ObservableObject
{
    public string? Guid { get; private set; }
    public Invoice? Invoice { get; private set; }
    public Company? Company { get; private set; }
    public Customer? Customer { get; private set; }
    public IReadOnlyList<InvoiceCalculator.Line> Lines { get; private set; } = Array.Empty<InvoiceCalculator.Line>();

    /// <summary>Company summary rows: one per line, then Subtotal, tax, Total.</summary>
    public IReadOnlyList<SummaryAmountRow> AmountRows { get; private set; } = Array.Empty<SummaryAmountRow>();

    /// <summary>
    /// True when a record was found (the invoice card and company summary are shown).
    /// </summary>
    [ObservableProperty] private bool _exists;

    /// <summary>
    /// True when a <c>Guid</c> was supplied but no record was found (shows the
    /// missing-record message).
    /// </summary>
    [ObservableProperty] private bool _isMissing;

    // Invoice fields shown when Exists.
    [ObservableProperty] private string _displayNumber = "";
    [ObservableProperty] private InvoiceState _status = InvoiceState.Unpaid;
    [ObservableProperty] private string _totalText = "";
    [ObservableProperty] private string _subtitle = "";
    [ObservableProperty] private bool _markPaidVisible;
    [ObservableProperty] private bool _markPaidEnabled;

    /// <summary>True when the invoice can be marked as paid.</summary>
    public bool CanMarkAsPaid => Invoice != null && InvoiceService.CanMarkAsPaid(Invoice);

    /// <summary>
    /// Raised once per <see cref="Load"/> after the load completes (invoice or not
    /// found).
    /// </summary>
    public event EventHandler? Loaded;

    /// <summary>
    /// Loads a record and updates the display strings. An empty or null
    /// <paramref name="guid"/> (or no matching record) puts it in "not found" state.
    /// </summary>
    public void Load(string? guid)
    {
        Guid = string.IsNullOrEmpty(guid) ? null : guid;

        Invoice? invoice;
        try
        {
            invoice = InvoiceService.Find(Guid);
        }
        catch (Exception ex)
        {
            // A store fault loads as "record not found"; record it so the fault is diagnosable.
            AppLog.Error("Invoice detail load failed", ex);
            invoice = null;
        }

        Invoice = invoice;

        if (invoice == null)
        {
            Company = null;
            Customer = null;
            Lines = Array.Empty<InvoiceCalculator.Line>();
            AmountRows = Array.Empty<SummaryAmountRow>();
            Exists = false;
            IsMissing = Guid != null; // a guid was supplied but no record found
            DisplayNumber = "";
            MarkPaidVisible = false;
            MarkPaidEnabled = false;
            Loaded?.Invoke(this, EventArgs.Empty);
            return;
        }

        var company = InvoiceService.CompanyOf(invoice);
        var customer = InvoiceService.CustomerOf(invoice);
        var lines = InvoiceService.Lines(invoice);
        var totals = InvoiceService.Totals(lines);
        Company = company;
        Customer = customer;
        Lines = lines;

        var rows = new List<SummaryAmountRow>();
        foreach (var line in lines)
        {
            var name = line.Item.Name ?? "";
            var title = line.Count > 1 ? $"{name} × {line.Count}" : name;
            rows.Add(new SummaryAmountRow(title, CompanyFormatter.Money(company, line.Gross), IsMuted: false, IsBold: false));
        }
        rows.Add(new SummaryAmountRow("Subtotal", CompanyFormatter.Money(company, totals.Subtotal), IsMuted: true, IsBold: false));
        rows.Add(new SummaryAmountRow(totals.TaxLabel, CompanyFormatter.Money(company, totals.Tax), IsMuted: true, IsBold: false));
        rows.Add(new SummaryAmountRow("Total", CompanyFormatter.Money(company, totals.Total), IsMuted: false, IsBold: true));
        AmountRows = rows;

        var customerName = CustomerService.InvoiceName(customer);
        var worker = customerName;
        if (invoice.DueDate is { } due)
        {
            var dueText = CompanyFormatter.ShortDate(company, due);
            if (dueText != "") worker += " · due " + dueText;
        }

        DisplayNumber = company.DisplayNumber(invoice.InvoiceId);
        Status = invoice.Status;
        TotalText = CompanyFormatter.Money(company, totals.Total);
        Subtitle = worker;
        MarkPaidVisible = invoice.Status != InvoiceState.Paid;
        MarkPaidEnabled = InvoiceService.CanMarkAsPaid(invoice);
        IsMissing = false;
        Exists = true;

        Loaded?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Re-loads the current record.
    /// </summary>
    public void Reload() => Load(Guid);
}
