/*
 * Builds the invoice list screen's state. Reload asks InvoiceService for the active company's
 * invoices, using the navigation status filter and customer, the search text and the sort. It
 * wraps each invoice in an InvoiceRowViewModel and, when month grouping is on, files those same
 * row objects under InvoiceGroupViewModel headers with formatted totals. Sort and grouping are
 * stored in Preferences, and the filter and customer in NavigationService, so this class keeps
 * only search, selection and compact state. Each reload recomputes the chip key, empty-state texts
 * and title, then raises ListChanged.
 */
using System.ComponentModel;
using Bills.App.Controls;
using Bills.App.ViewModels;
using Bills.App.ViewModels.Customers;
using Bills.App.ViewModels.Items;
using Bills.App.ViewModels.Settings;
using Bills.App.Services;
using Bills.Core.Data;
using Bills.Core.Models;
using Bills.Core.Services;
using CommunityToolkit.Mvvm.ComponentModel;

namespace Bills.App.ViewModels.Invoices;

/// <summary>One invoice row — mirrors the web/MAUI InvoiceRow.</summary>
public sealed class InvoiceRowViewModel
{
    /// <summary>
    /// Computes all display strings once, so the row never changes afterwards. Meta joins number
    /// and date with a middle dot only when the invoice has a date and the formatter returned text:
    /// "INV-7" and "Mar 3" give "INV-7 · Mar 3", and an undated invoice gives just "INV-7".
    /// </summary>
    public InvoiceRowViewModel(Invoice invoice, Company company, Customer? customer, InvoiceTotals totals)
    {
        Invoice = invoice;
        Guid = invoice.Guid;
        Status = invoice.Status;
        Title = TitleFor(customer);
        var number = company.DisplayNumber(invoice.InvoiceId);
        var date = CompanyFormatter.ShortDate(company, invoice.InvoiceDate);
        Meta = invoice.InvoiceDate is not null && date != "" ? $"{number} · {date}" : number;
        DisplayNumber = number;
        Total = totals.Total;
        TotalText = CompanyFormatter.Money(company, totals.Total);
    }

    public Invoice Invoice { get; }
    public string Guid { get; }
    public string Title { get; }
    public string Meta { get; }
    public string DisplayNumber { get; }
    public double Total { get; }
    public string TotalText { get; }
    public InvoiceState Status { get; }
    /// <summary>
    /// Uses the status captured at construction, so it reflects the invoice as of the last reload.
    /// </summary>
    public bool CanMarkAsPaid => InvoiceService.CanMarkAsPaid(Status);

    /// <summary>
    /// Blank parts are dropped before joining, so a missing Meta or label leaves no empty ", ,"
    /// gap.
    /// </summary>
    public override string ToString() =>
        string.Join(", ", new[] { Title, Meta, TotalText, Status.Label() }.Where(s => !string.IsNullOrWhiteSpace(s)));

    /// <summary>
    /// Precedence is the trimmed company name, then the trimmed "first last", then "Customer". A
    /// first name of "Ana" with an empty last name trims to "Ana". A null customer, or one whose
    /// fields are all blank, falls through to "Customer".
    /// </summary>
    private static string TitleFor(Customer? customer)
    {
        var company = (customer?.CompanyName ?? "").Trim();
        if (company != "") return company;
        var individual = customer is null ? "" : $"{customer.FirstName} {customer.LastName}".Trim();
        if (individual != "") return individual;
        return "Customer";
    }
}

/// <summary>
/// A month header row + its invoices. A List of InvoiceRowViewModel, so a plain
/// item renderer takes the "has subitems" branch: header bar + its rows.
/// </summary>
public sealed class InvoiceGroupViewModel(
    string key,
    string totalText,
    IEnumerable<InvoiceRowViewModel> rows) : List<InvoiceRowViewModel>(rows)
{
    /// <summary>
    /// The month key as produced by InvoiceService.GroupByMonth; ToString returns it unchanged.
    /// </summary>
    public string Key { get; } = key;
    public string TotalText { get; } = totalText;

    public override string ToString() => Key;
}

/// <summary>
/// Invoices list state + actions. BillableItemsViewModel is the model: a search
/// box over a grouped collection, chip filters + a toolbar menu for Sort / Group.
/// </summary>
public sealed partial class InvoicesViewModel : ObservableObject
{
    /// <summary>Chip key that means "show every invoice".</summary>
    public const string AllChipKey = "all";

    [ObservableProperty] private bool _isEmpty;
    [ObservableProperty]
    private string _title = "All Invoices";
    [ObservableProperty]
    private bool _hasCustomerFilter;
    /// <summary>
    /// Set on every Reload by BuildEmptyTitle, so this initial value shows only before the first
    /// reload.
    /// </summary>
    [ObservableProperty] private string _emptyTitle = "No Invoices";
    [ObservableProperty] private bool _showEmptyButton = true;

    /// <summary>The selected chip's key: the state's number, or AllChipKey.</summary>
    [ObservableProperty]
    private string _chipKey = AllChipKey;

    /// <summary>
    /// Always filled, even when grouping is on; Groups holds these same objects rather than copies.
    /// </summary>
    public IReadOnlyList<InvoiceRowViewModel> Rows { get; private set; } = [];

    /// <summary>Month-grouped rows; empty when Group by month is off.</summary>
    public IReadOnlyList<InvoiceGroupViewModel> Groups { get; private set; } = [];

    /// <summary>The chip strip: each state plus "All Invoices".</summary>
    public IReadOnlyList<ChipItem> Chips { get; } =
        Enum.GetValues<InvoiceState>()
            .Select(s => new ChipItem(((long)s).ToString(), s.Label()))
            .Append(new ChipItem(AllChipKey, "All Invoices"))
            .ToList();

    /// <summary>Raised after a reload so the view can fix up the selection.</summary>
    public event EventHandler? ListChanged;

    private string _searchText = "";
    public string SearchText
    {
        get => _searchText;
        // Null is stored as "", and a reload runs only when the value actually changed.
        set { if (SetProperty(ref _searchText, value ?? "")) Reload(); }
    }

    public InvoiceSort Sort
    {
        get => Preferences.InvoiceSort;
        set
        {
            // An unchanged value returns early, so it causes no write, notification or reload.
            if (Preferences.InvoiceSort == value) return;
            Preferences.InvoiceSort = value;
            OnPropertyChanged();
            Reload();
        }
    }

    public bool GroupByMonth
    {
        get => Preferences.GroupByMonth;
        set
        {
            if (Preferences.GroupByMonth == value) return;
            Preferences.GroupByMonth = value;
            OnPropertyChanged();
            Reload();
        }
    }

    /// <summary>Status filter across navigations — navigation state, not a preference.</summary>
    public InvoiceState? Filter
    {
        // Reads and writes go straight to NavigationService, so the value outlives this view
        // model. Setting it raises no notification here; the new value is used on the next Reload.
        get => NavigationService.InvoiceFilter;
        set => NavigationService.InvoiceFilter = value;
    }

    public string? CustomerGuid => NavigationService.InvoiceCustomerGuid;

    private string? _selectedGuid;
    public string? SelectedGuid
    {
        get => _selectedGuid;
        // An empty string is stored as null, so HasSelection is false for both. HasSelection is
        // notified only when the stored value changed.
        set { if (SetProperty(ref _selectedGuid, string.IsNullOrEmpty(value) ? null : value)) OnPropertyChanged(nameof(HasSelection)); }
    }

    /// <summary>Editor breadcrumb flattens only when the content pane is on screen.</summary>
    private bool _isCompact;
    public bool IsCompact
    {
        get => _isCompact;
        // Only the title depends on this, so a change retitles the page without reloading.
        set { if (SetProperty(ref _isCompact, value)) UpdateTitle(); }
    }

    public bool HasSelection
    {
        get => _selectedGuid != null;
        // False clears the selection; true has no guid to select, so it is ignored.
        set { if (!value) SelectedGuid = null; }
    }

    public Company? Company => CompanyManager.ActiveCompany;

    /// <summary>Refetch from the store.</summary>
    public void Reload()
    {
        // Reads each value once, so the whole reload works from one consistent set of inputs.
        var company = Company;
        var filter = Filter;
        var customerGuid = CustomerGuid;

        List<Invoice> invoices;
        Dictionary<string, Item> items;
        try
        {
            // Any failure in either call is logged and replaced with empty data, so the screen
            // shows its empty state instead of throwing.
            invoices = InvoiceService.ForActiveCompany(filter, customerGuid, _searchText, Sort);
            items = InvoiceService.ItemMap(); // Total joins every row against one pass of item-level pricing
        }
        catch (Exception ex)
        {
            AppLog.Error("Invoices reload failed", ex);
            invoices = [];
            items = [];
        }

        // Totals summed once from the same ItemMap pass used for the full list.
        var rows = new List<InvoiceRowViewModel>(invoices.Count);
        // Lets the month groups reuse the row objects built here. A repeated guid keeps the later
        // row.
        var byGuid = new Dictionary<string, InvoiceRowViewModel>();
        foreach (var inv in invoices)
        {
            var row = new InvoiceRowViewModel(inv, company, InvoiceService.CustomerOf(inv),
                InvoiceService.Totals(inv, items));
            rows.Add(row);
            byGuid[row.Guid] = row;
        }
        Rows = rows;

        // Grouping runs over the same invoices and item map as the flat rows, with each group
        // total formatted in the company's money format.
        Groups = GroupByMonth
            ? [.. InvoiceService.GroupByMonth(invoices, company, items).Select(g =>
                new InvoiceGroupViewModel(g.Key,
                    CompanyFormatter.Money(company, g.Total),
                    g.Invoices.Select(i => byGuid[i.Guid])))]
            : [];

        HasCustomerFilter = customerGuid != null;
        // Matches the Chips keys, which are the state's numeric value as text: a state whose value
        // is 2 selects chip "2", and no filter selects AllChipKey.
        ChipKey = filter is { } f ? ((long)f).ToString() : AllChipKey;
        IsEmpty = rows.Count == 0;
        EmptyTitle = BuildEmptyTitle(filter);
        // A whitespace-only search counts as no search, so the button shows.
        ShowEmptyButton = _searchText.Trim() == "";
        UpdateTitle();
        // Raised last, after every property has been updated.
        ListChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>"All Invoices", "Paid Invoices", "Jamie's Paid Invoices" — the content pane's title.</summary>
    public string FilterTitle()
    {
        // A customer title is used only when the customer is found and has a non-empty first name.
        // Otherwise the customer is ignored. For a state labelled "Paid", a named customer gives
        // "<name>'s Paid Invoices", and an unknown customer gives "Paid Invoices".
        var filter = Filter;
        var customerGuid = CustomerGuid;
        if (customerGuid != null)
        {
            var name = CustomerService.Find(customerGuid)?.FirstName ?? "";
            if (name != "") return $"{name}'s {(filter is { } f ? f.Label() + " " : "")}Invoices";
        }
        return filter is { } fs ? $"{fs.Label()} Invoices" : "All Invoices";
    }

    /// <summary>The compact breadcrumb only flattens once the content pane is the whole page.</summary>
    private void UpdateTitle() =>
        Title = IsCompact && Filter is null && CustomerGuid is null ? "Invoices" : FilterTitle();

    /// <summary>
    /// Search text wins over the filter. "#" alone gives "Searching by Invoice ID", "#12" gives "No
    /// Invoice found for ID '#12'", and "abc" gives "No Invoices matching 'abc'". With no search, a
    /// state labelled "Paid" gives "No Paid Invoices".
    /// </summary>
    private string BuildEmptyTitle(InvoiceState? filter)
    {
        var search = _searchText.Trim();
        if (search != "") return search switch
        {
            "#" => "Searching by Invoice ID",
            _ when search.StartsWith('#') => $"No Invoice found for ID '{search}'",
            _ => $"No Invoices matching '{search}'",
        };
        return filter is { } f ? $"No {f.Label()} Invoices" : "No Invoices";
    }
}
