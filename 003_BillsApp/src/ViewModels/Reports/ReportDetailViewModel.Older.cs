/*
 * Backs the drill-down list for one report figure. Reload resolves the drilldown into its
 * invoices, refreshes the empty-state text and bumps ContentVersion, and SortedInvoices returns
 * the invoices in the chosen order on demand. The sort key is saved in preferences, and changing
 * it triggers Reload, so the view re-reads SortedInvoices whenever ContentVersion changes.
 */
using Bills.App.Controls;
using Bills.Core.Data;
using Bills.Core.Reports;
using Bills.Core.Services;
using CommunityToolkit.Mvvm.ComponentModel;

namespace Bills.App.ViewModels.Reports;

public sealed partial class ReportDetailViewModel : ObservableObject
{
    private ReportDrilldown _drilldown;

    public ReportDetailViewModel(ReportDrilldown drilldown)
    {
        _drilldown = drilldown;
        SortChips =
        [
            new("date", "Date"),
            new("amount", "Amount"),
            new("customer", "Customer"),
        ];
        Company = CompanyManager.ActiveCompany;
        Reload();
    }

    /// <summary>The active company, used for money formatting.</summary>
    public Company? Company { get; private set; }

    /// <summary>Increments when the row collection is rebuilt.</summary>
    [ObservableProperty]
    private int _contentVersion;

    public string EmptyTitle { get; private set; } = "No invoices";

    public string EmptySubtitle { get; private set; } = "";

    public IReadOnlyList<ChipItem> SortChips { get; }

    public ReportDrilldown Drilldown => _drilldown;

    private List<ReportInvoiceEntry> _invoices = [];

    /// <summary>
    /// Starts from the saved key, so each detail screen opens with the last sort used.
    /// </summary>
    private InvoiceSortKey _sort = Preferences.ReportSortKey;

    public string SortKey
    {
        get => _sort.RawValue();
        set
        {
            // Choosing the current key again skips the preference write and the reload.
            var key = InvoiceSortKey.Custom.Parse(value);
            if (_sort == key) return;
            _sort = key;
            Preferences.ReportSortKey = key;
            Reload();
        }
    }

    public void Reload()
    {
        Company = CompanyManager.ActiveCompany;
        _invoices = _drilldown.Resolve();
        EmptyTitle = _drilldown.EmptyTitle;
        EmptySubtitle = _drilldown.EmptySubtitle;
        // Bumped before the notification for all properties, so ContentVersion listeners know the
        // rows must be re-read.
        ContentVersion++;
        OnPropertyChanged(string.Empty);
    }

    public List<ReportInvoiceEntry> SortedInvoices()
    {
        var culture = CompanyFormatter.Culture(Company);
        var comparer = Comparer<ReportInvoiceEntry>.Create((a, b) => _sort switch
        {
            InvoiceSortKey.Amount => CompareMoney(a.Invoice.Gross, b.Invoice.Gross, culture),
            InvoiceSortKey.Customer => string.Compare(a.Invoice.CustomerName, b.Invoice.CustomerName, StringComparison.OrdinalIgnoreCase),
            _ => CompareDate(a.Invoice, b.Invoice, culture),
        });
        // Descending for every key: newest date, largest gross or customer name from Z to A comes
        // first.
        return _invoices.OrderByDescending(x => x, comparer).ToList();
    }

    private static int CompareDate(Invoice a, Invoice b, System.Globalization.CultureInfo culture)
    {
        var left = a.SortDate(culture);
        var right = b.SortDate(culture);
        // A missing date counts as earlier than any date, so undated invoices sit together after
        // the dated ones.
        return Nullable.Compare(left, right);
    }

    private static int CompareMoney(string a, string b, System.Globalization.CultureInfo culture)
    {
        // Gross is stored as text, so both values are parsed with the company culture and compared
        // as numbers, which keeps 9 ordered below 10.
        var left = culture.ToDecimal(a);
        var right = culture.ToDecimal(b);
        return decimal.Compare(left, right);
    }
}
