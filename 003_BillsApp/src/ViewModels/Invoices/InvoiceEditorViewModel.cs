/*
 * Holds the editing state for one invoice, whether an existing invoice is being updated or a new
 * one is being created. The constructor builds a Draft, picks the Company, loads the payment terms
 * and the item map, drops stale lines, and then fills the customer row and the item rows.
 * SetCount, Remove and RefreshItems each end in Rebuild, which recomputes the line list, the items
 * summary and the three totals strings, then raises LinesChanged. The property setters write
 * straight into Draft, and Save reads Draft back after copying in the typed id and notes.
 */
namespace Bills.App.ViewModels.Invoices;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Bills.Core.Data;
using Bills.Core.Models;
using Bills.Core.Services;
using CommunityToolkit.Mvvm.ComponentModel;

/// <summary>
/// The transient state behind both invoice screens - the draft being edited,
/// the customer it is for, and the totals shown while editing.
/// </summary>
public sealed partial class InvoiceEditorViewModel : ObservableObject
{
    /// <summary>
    /// Kept as text so the field can hold anything while being edited; it is only parsed at Save,
    /// where text that does not parse becomes 0.
    /// </summary>
    [ObservableProperty] private string _invoiceIdText;
    [ObservableProperty] private bool _hasLines;

    /// <summary>The lines, presentation ready, in the order they were added.</summary>
    public IReadOnlyList<EditorLine> Lines { get; private set; } = Array.Empty<EditorLine>();

    /// <summary>
    /// Item lookup keyed by item guid, shared by Rebuild, DisplayedTotal and FindItem; RefreshItems
    /// replaces the whole map.
    /// </summary>
    private Dictionary<string, Item> _items = new();

    // Customer row, pre-shaped from Core ----------------------------------

    [ObservableProperty] private string _customerTitle = "Select";
    [ObservableProperty] private string _customerSubtitle = "";
    [ObservableProperty] private string _customerValue = "Customer"; // label when empty
    [ObservableProperty] private bool _customerIsError = true;

    // Items row -----------------------------------------------------------

    [ObservableProperty] private string _itemsTitle = "No Items";
    [ObservableProperty] private string _itemsSubtitle = "";   // the line list
    [ObservableProperty] private string _itemsValue = "Add items"; // label when empty
    [ObservableProperty] private bool _itemsIsError = true;

    // Totals row ----------------------------------------------------------

    [ObservableProperty] private string _subtotalText = "";
    [ObservableProperty] private string _taxText = "";
    [ObservableProperty] private string _totalText = "";

    [ObservableProperty] private string _notes;

    public InvoiceEditorViewModel(string editingGuid, string prefillCustomerGuid)
    {
        // A null or empty guid starts a new invoice, and so does a guid that InvoiceService.Find
        // does not resolve.
        var existing = string.IsNullOrEmpty(editingGuid) ? null : InvoiceService.Find(editingGuid);

        Draft = existing is null
            ? InvoiceDraft.New(null, string.IsNullOrEmpty(prefillCustomerGuid) ? null : prefillCustomerGuid)
            : InvoiceDraft.FromInvoice(existing);

        // Falls back to the active company when the draft's company guid finds nothing.
        Company = CompanyManager.Find(Draft.CompanyGuid) ?? CompanyManager.ActiveCompany;

        // The backing fields are assigned directly, so no change notifications fire during
        // construction.
        _invoiceIdText = Draft.InvoiceId.ToString(CultureInfo.InvariantCulture);
        _notes = Draft.Notes ?? "";
        VatIncluded = SettingsStore.VatIncluded;

        // Terms whose Net value TryDaysFor cannot turn into days are skipped, so HasPaymentTerms
        // is false when none convert.
        PaymentTerms = PaymentTermService.All()
            .Select(t =>
            {
                if (!PaymentTermService.TryDaysFor(t.Net, out var days)) return null;
                return new EditorPaymentTerm(PaymentTermService.DisplayName(t.Net), days);
            })
            .Where(t => t is not null)
            .Select(t => t!)
            .ToList();

        // The map must be loaded before the pruning below and before Rebuild, because both look
        // items up in it.
        _items = InvoiceService.ItemMap();
        // Drop lines whose item has since been deleted or whose count is not positive.
        Draft.Basket.Items.RemoveAll(l => !_items.ContainsKey(l.ItemGuid) || l.Count <= 0);

        // Rebuild runs after the basket is pruned, so the first Lines reflect only valid,
        // positive-count lines.
        LoadCustomer();
        Rebuild();
    }

    public InvoiceDraft Draft { get; }
    public Company Company { get; }

    public bool IsEditing => Draft.IsEditing;
    public bool VatIncluded { get; private set; }

    public string Title => IsEditing ? "Update Invoice" : "New Invoice";
    public string CommitText => IsEditing ? "Done" : "Create";
    public string HeaderFooter => $"Invoice numbers are per company ({Company.DisplayPrefix}).";
    public string LocaleName => CompanyFormatter.Culture(Company).Name;

    // Status ---------------------------------------------------------------

    public IReadOnlyList<EditorPaymentTerm> PaymentTerms { get; }
    public bool HasPaymentTerms => PaymentTerms.Count > 0;

    /// <summary>
    /// StatusTitle is derived from Status, so the setter raises it too; setting the same value
    /// raises nothing.
    /// </summary>
    public InvoiceState Status
    {
        get => Draft.Status;
        set
        {
            if (Draft.Status == value) return;
            Draft.Status = value;
            OnPropertyChanged();
            OnPropertyChanged(nameof(StatusTitle));
        }
    }

    public string StatusTitle => Draft.Status.Label();

    // Customer ----------------------------------------------------------------

    public Customer? Customer { get; private set; }
    public string CustomerGuid => Draft.CustomerGuid;

    public void SelectCustomer(string? guid)
    {
        // An empty guid is stored as null, so "no customer" always has a single representation in
        // Draft.
        Draft.CustomerGuid = string.IsNullOrEmpty(guid) ? null : guid;
        LoadCustomer();
    }

    private void LoadCustomer()
    {
        var customer = CustomerService.Find(Draft.CustomerGuid);
        Customer = customer;

        if (customer is null)
        {
            CustomerTitle = "Select";
            CustomerSubtitle = "";
            CustomerValue = "Customer";
            CustomerIsError = true;
            return;
        }

        var person = CustomerService.PersonalName(customer);
        var company = (customer.CompanyName ?? "").Trim();

        CustomerTitle = person;
        // The company line is hidden when it matches the person's name, ignoring case. For
        // example, a person "Acme" with company " acme " trims to "acme", so the subtitle is
        // empty.
        CustomerSubtitle = string.Equals(company, person, StringComparison.CurrentCultureIgnoreCase) ? "" : company;
        CustomerValue = "";
        CustomerIsError = false;
    }

    // Terms ---------------------------------------------------------------

    public DateTime InvoiceDate
    {
        get => Draft.InvoiceDate;
        set
        {
            if (Draft.InvoiceDate == value) return;
            Draft.InvoiceDate = value;
            OnPropertyChanged();
            // PaymentTermLabel depends on both dates, so both date setters notify it.
            OnPropertyChanged(nameof(PaymentTermLabel));
        }
    }

    public DateTime DueDate
    {
        get => Draft.DueDate;
        set
        {
            if (Draft.DueDate == value) return;
            Draft.DueDate = value;
            OnPropertyChanged();
            OnPropertyChanged(nameof(PaymentTermLabel));
        }
    }

    public string PaymentTermLabel =>
        InvoiceService.CurrentTermLabel(Draft.InvoiceDate, Draft.DueDate);

    /// <summary>
    /// Goes through the DueDate setter so its equality check and notifications still apply.
    /// </summary>
    public void ApplyTerm(int days) =>
        DueDate = InvoiceService.DueDateForTerm(Draft.InvoiceDate, days);

    // Items ---------------------------------------------------------------

    public string PricesFooter => VatIncluded ? "Prices include tax." : "Prices exclude tax.";
    public string TaxSuffix => VatIncluded ? "inc. tax" : "exc. tax";

    public event EventHandler? LinesChanged;

    public Item? FindItem(string guid) => _items.TryGetValue(guid, out var i) ? i : null;
    public int CountOf(string itemGuid) => Draft.Basket.CountOf(itemGuid);

    /// <summary>Total quantity across all lines, for the picker row.</summary>
    public int TotalQuantity => Draft.Basket.Items.Sum(i => i.Count);

    /// <summary>Line guids in insertion order.</summary>
    public IReadOnlyList<string> LineGuids => Draft.Basket.Items.Select(i => i.ItemGuid).ToList();

    public void SetCount(string itemGuid, int count)
    {
        Draft.SetCount(itemGuid, count);
        Rebuild();
    }

    public void Remove(string itemGuid)
    {
        Draft.Basket.Remove(itemGuid);
        Rebuild();
    }

    /// <summary>Picks up item changes made elsewhere and the current tax-inclusive setting.</summary>
    public void RefreshItems()
    {
        // VatIncluded is a plain property, so the labels that depend on it are notified by hand
        // before Rebuild reformats every line.
        _items = InvoiceService.ItemMap();
        VatIncluded = SettingsStore.VatIncluded;
        OnPropertyChanged(nameof(PricesFooter));
        OnPropertyChanged(nameof(TaxSuffix));
        Rebuild();
    }

    /// <summary>
    /// What the summary reports. Not identical to the invoice totals because
    /// this one follows the tax-inclusive switch.
    /// </summary>
    public double DisplayedTotal()
    {
        // Recomputes the same sum Rebuild builds for the summary, using displayed unit prices. For
        // example, a unit of 10.0 with count 3 adds 30.0; lines whose item is not in the map are
        // skipped.
        var sum = 0.0;
        foreach (var line in Draft.Basket.Items)
        {
            if (!_items.TryGetValue(line.ItemGuid, out var item)) continue;
            sum += ItemService.DisplayedPrice(item, VatIncluded) * line.Count;
        }
        return sum;
    }

    private void Rebuild()
    {
        var lines = new List<EditorLine>();
        var calcLines = new List<InvoiceCalculator.Line>();
        var summary = new StringBuilder();
        var quantity = 0;
        var total = 0.0;

        foreach (var line in Draft.Basket.Items)
        {
            // Lines whose item is missing from the map are skipped here, yet LineGuids, CountOf
            // and TotalQuantity still include them. So after RefreshItems, Lines can be shorter
            // than the basket.
            if (!_items.TryGetValue(line.ItemGuid, out var item)) continue;

            var calcLine = new InvoiceCalculator.Line(item, line.Count);
            calcLines.Add(calcLine);

            var name = item.Name ?? "";
            lines.Add(new EditorLine(
                line.ItemGuid,
                item,
                line.Count,
                line.Count > 1 ? $"{name} × {line.Count}" : name,
                TaxService.FormatRate(item.TaxRate),
                CompanyFormatter.Money(Company, calcLine.Gross)));

            quantity += line.Count;
            var unit = ItemService.DisplayedPrice(item, VatIncluded);
            total += unit * line.Count;

            // Each line adds a bullet with name and count, then an indented unit price with the
            // tax suffix.
            summary.Append($"• {name} x{line.Count}\n   {CompanyFormatter.Money(Company, unit)} each {TaxSuffix}\n");
        }

        var count = quantity == 0 ? "No Items" : $"{quantity} Items";
        summary.Append($"\n({count}) Total: {CompanyFormatter.Money(Company, total)} {TaxSuffix}");

        // These totals come from InvoiceCalculator and do not follow the tax-inclusive switch,
        // unlike the summary total.
        var totals = InvoiceService.Totals(calcLines);

        Lines = lines;
        HasLines = lines.Count > 0;

        ItemsTitle = lines.Count == 0 ? "No Items" : "Items";
        ItemsSubtitle = summary.ToString();
        ItemsValue = lines.Count == 0 ? "Add items" : "";
        ItemsIsError = lines.Count == 0;

        SubtotalText = CompanyFormatter.Money(Company, totals.Subtotal);
        TaxText = CompanyFormatter.Money(Company, totals.Tax);
        TotalText = CompanyFormatter.Money(Company, totals.Total);

        // TotalQuantity is computed, so it is notified by hand; LinesChanged fires last, once
        // every row property is current.
        OnPropertyChanged(nameof(TotalQuantity));
        LinesChanged?.Invoke(this, EventArgs.Empty);
    }

    // Save ------------------------------------------------------------------

    public ServiceResult<Invoice> Save()
    {
        // Trim is needed because AllowLeadingSign permits no whitespace. For example, " 12 "
        // becomes 12, "-5" becomes -5, and blank text becomes 0.
        Draft.InvoiceId = ParseId(InvoiceIdText);
        Draft.Notes = Notes ?? "";

        try
        {
            // IsEditing decides whether the draft updates the invoice under EditingGuid or creates
            // a new one.
            return IsEditing
                ? InvoiceService.Update(Draft.EditingGuid!, Draft)
                : InvoiceService.Create(Draft);
        }
        catch (Exception ex)
        {
            // Any exception is logged and turned into a failed result with a user-facing message,
            // so callers only need to check the ServiceResult. Draft keeps the id and notes copied
            // in above.
            AppLog.Error("Invoice save failed", ex);
            return ServiceResult<Invoice>.Fail(
                IsEditing ? "Failed to update invoice. Please try again." : "Failed to create invoice. Please try again.");
        }
    }

    private static long ParseId(string text) =>
        long.TryParse((text ?? "").Trim(), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out var id) ? id : 0;
}
