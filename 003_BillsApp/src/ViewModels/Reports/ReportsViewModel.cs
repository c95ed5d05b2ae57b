/*
 * Drives the reports screen: it keeps the chosen period, asks ReportsData.Build for that period's
 * figures and turns them into display rows, captions and a trend chart model for the view. Every
 * period change or Reload rebuilds Data, then all rows, then raises one property change for
 * everything and the Rebuilt event, so the view always sees rows and captions from the same build.
 * Tapping a row, bar or slice runs a command that raises DrilldownRequested with a ReportDrilldown
 * for that figure and the period it was built with. ExportAsync hands the current Data and every
 * invoice of the period to the export runner.
 */
using Bills.App.Controls;
using Bills.Core.Data;
using Bills.Core.Reports;
using Bills.Core.Services;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace Bills.App.ViewModels.Reports;

public sealed partial class ReportsViewModel : ObservableObject
{
    /// <summary>
    /// Current period; it changes only through SetPeriod, which keeps the saved preference and the
    /// rebuilt data in step.
    /// </summary>
    private ReportPeriod _period;

    [ObservableProperty]
    private bool _hasSelection;

    /// <summary>
    /// One chip per period, keyed by the period's raw value, which is the key PeriodKey reads and
    /// writes.
    /// </summary>
    public IReadOnlyList<ChipItem> PeriodChips { get; } = ReportPeriodExtensions.All.Select(
        p => new ChipItem(p.RawValue(), p.Title())).ToList();

    public ReportsData Data { get; private set; } = ReportsData.Empty;

    public IReadOnlyList<StatRow> SummaryRows { get; private set; } = [];

    public IReadOnlyList<ReportStatusRowViewModel> StatusRows { get; private set; } = [];

    public IReadOnlyList<ReportDonutSliceViewModel> DonutSlices { get; private set; } = [];

    public IReadOnlyList<ReportTopRowViewModel> CustomerRows { get; private set; } = [];

    public IReadOnlyList<ReportTopRowViewModel> ItemRows { get; private set; } = [];

    public IReadOnlyList<ReportTaxRowViewModel> TaxRows { get; private set; } = [];

    public event EventHandler<ReportDrilldown>? DrilldownRequested;

    public event EventHandler? Rebuilt;

    public ReportsViewModel()
    {
        // Starts from the saved period; assigning _period directly avoids SetPeriod writing the
        // preference straight back.
        _period = Preferences.ReportPeriod;
        Company = CompanyManager.ActiveCompany;
        OpenAllCommand = new RelayCommand(() => Drill(ReportDrilldown.All(_period)));
        Reload();
    }

    public ReportPeriod Period => _period;

    public string PeriodKey
    {
        get => _period.RawValue();
        // An unknown key falls back to the current period, which SetPeriod ignores, so a bad value
        // changes nothing.
        set => SetPeriod(ReportPeriodExtensions.All.FirstOrDefault(p => p.RawValue() == value, _period));
    }

    /// <summary>The active company, used for money formatting.</summary>
    public Company? Company { get; private set; }

    public IRelayCommand OpenAllCommand { get; }

    public string RevenueCaption => _period.LongTitle();

    public string RevenueText => CompanyFormatter.Money(Company, Data.Revenue);

    /// <summary>
    /// The average is shown only when there is at least one invoice.
    /// </summary>
    public string RevenueSubtitle => Data.InvoiceCount > 0
        ? $"{Data.InvoiceCount} invoices · Average {CompanyFormatter.Money(Company, Data.AverageInvoice)}"
        : $"{Data.InvoiceCount} invoices";

    public string SummaryTitle => Data.SummaryIsThisMonth ? "This month" : Data.Period.LongTitle();

    public string TrendTitle => Data.Period.TrendTitle();

    public string TrendCaption => CompanyFormatter.Money(Company, Data.BucketTotal);

    /// <summary>
    /// Uses the same test as the guard in BuildTrend, so Trend is non-null exactly when HasTrend is
    /// true.
    /// </summary>
    public bool HasTrend => Data.Buckets.Count > 0 && Data.BucketTotal > 0;

    public bool NoTrend => !HasTrend;

    public ReportTrendChartModel? Trend { get; private set; }

    public string StatusCaption => Data.Statuses.Count > 0
        ? CompanyFormatter.Money(Company, Data.StatusTotal)
        : "";

    public bool HasStatuses => Data.Statuses.Count > 0;

    public bool NoStatuses => !HasStatuses;

    public bool ShowDonut => Data.StatusTotal > 0;

    public string DonutTotalText => CompanyFormatter.Money(Company, Data.StatusTotal);

    public string DonutCountText => $"{Data.Statuses.Sum(s => s.Count)} invoices";

    public string CustomersCaption => Data.Customers.Count > 0
        ? $"{Data.Customers.Count} customers"
        : "";

    /// <summary>
    /// Reads the built rows rather than Data, so it is only current once BuildRows has run.
    /// </summary>
    public bool HasCustomers => CustomerRows.Count > 0;

    public bool NoCustomers => !HasCustomers;

    public string ItemsCaption => Data.Items.Count > 0
        ? $"{Data.Items.Count} items"
        : "";

    public bool HasItems => ItemRows.Count > 0;

    public string TaxCaption => Data.Taxes.Count > 0
        ? CompanyFormatter.Money(Company, Data.TaxTotal)
        : "";

    public bool HasTaxes => Data.Taxes.Count > 0;

    public string TotalTaxText => CompanyFormatter.Money(Company, Data.TaxTotal);

    public bool IsPeriod(ReportPeriod period) => _period == period;

    public void SetPeriod(ReportPeriod period)
    {
        // Picking the current period again does nothing, skipping a rebuild and a preference
        // write.
        if (_period == period) return;
        _period = period;
        Preferences.ReportPeriod = period;
        Reload();
    }

    public void Reload()
    {
        // Re-reads the active company so money formatting follows a company switch.
        Company = CompanyManager.ActiveCompany;
        try
        {
            Data = ReportsData.Build(_period);
        }
        catch (Exception ex)
        {
            // A failed build shows the empty report instead of throwing, so the screen still
            // renders.
            AppLog.Error("Reports: build failed", ex);
            Data = ReportsData.Empty;
        }
        // Rows are rebuilt before the notification because several Has properties read them; an
        // empty property name tells bindings that every property changed.
        BuildRows();
        OnPropertyChanged(string.Empty);
        Rebuilt?.Invoke(this, EventArgs.Empty);
    }

    private void Drill(ReportDrilldown drilldown) => DrilldownRequested?.Invoke(this, drilldown);

    public async Task ExportAsync(ReportExportFormat format, bool share)
    {
        List<ReportInvoiceEntry> invoices;
        try
        {
            // If resolving fails, the export still runs with the summary Data and an empty invoice
            // list.
            invoices = ReportDrilldown.All(_period).Resolve();
        }
        catch (Exception ex)
        {
            AppLog.Error("Reports: resolving invoices failed", ex);
            invoices = [];
        }
        await ReportExportRunner.RunAsync(format, share, Data, invoices, "Report");
    }

    // MARK: Row projection

    private void BuildRows()
    {
        // Captures the inputs so every command closure below drills into the period these rows
        // were built for, even after a later period change.
        var data = Data;
        var company = Company;
        var period = _period;

        SummaryRows = new List<StatRow>
        {
            new("Outstanding", CompanyFormatter.Money(company, data.Outstanding), null, "DsInkBrush"),
            new("Paid", CompanyFormatter.Money(company, data.Paid), null, "DsPositiveBrush"),
            new("Overdue", CompanyFormatter.Money(company, data.Overdue), null, "DsNegativeBrush"),
        };

        Trend = BuildTrend(data, company, period);

        StatusRows = data.Statuses.Select(s => new ReportStatusRowViewModel(
            s.State,
            s.Count.ToString(System.Globalization.CultureInfo.CurrentCulture),
            CompanyFormatter.Money(company, s.Total),
            new RelayCommand(() => Drill(ReportDrilldown.Status(s, period))))).ToList();

        DonutSlices = data.Statuses.Select(s => new ReportDonutSliceViewModel(
            s.State,
            s.Total,
            CompanyFormatter.Money(company, s.Total),
            new RelayCommand(() => Drill(ReportDrilldown.Status(s, period))))).ToList();

        // The largest total scales every bar; with no customers it is 0, and Ratio then returns 0.
        var customerMax = data.TopCustomers.Count > 0 ? data.TopCustomers.Max(c => c.Total) : 0;
        CustomerRows = data.TopCustomers.Select(c => new ReportTopRowViewModel(
            c.Name,
            $"{c.Count} invoices",
            CompanyFormatter.Money(company, c.Total),
            Ratio(c.Total, customerMax),
            new RelayCommand(() => Drill(ReportDrilldown.Customer(c, period))))).ToList();

        var itemMax = data.TopItems.Count > 0 ? data.TopItems.Max(i => i.Total) : 0;
        ItemRows = data.TopItems.Select(i => new ReportTopRowViewModel(
            i.Name,
            $"{i.Count} sold",
            CompanyFormatter.Money(company, i.Total),
            Ratio(i.Total, itemMax),
            new RelayCommand(() => Drill(ReportDrilldown.Item(i, period))))).ToList();

        TaxRows = data.Taxes.Select(t => new ReportTaxRowViewModel(
            ReportsData.TaxRowLabel(t.Rate),
            CompanyFormatter.Money(company, t.Gross),
            $"Net {CompanyFormatter.Money(company, t.Net)} · Tax {CompanyFormatter.Money(company, t.Tax)}",
            new RelayCommand(() => Drill(ReportDrilldown.Tax(t, period))))).ToList();
    }

    /// <summary>
    /// Bar fill relative to the largest total, with a 0.04 floor so small totals stay visible: with
    /// max 1000, total 50 gives 0.05 and total 10 gives 0.01, which is raised to 0.04; max 0 gives
    /// 0.
    /// </summary>
    private static double Ratio(double total, double max) =>
        max > 0 ? Math.Max(0.04, total / max) : 0;

    private ReportTrendChartModel? BuildTrend(ReportsData data, Company? company, ReportPeriod period)
    {
        if (data.Buckets.Count == 0 || data.BucketTotal <= 0) return null;

        var (lower, upper) = ReportChartMath.NiceAxis(data.Buckets.Max(b => b.Value));
        var culture = CompanyFormatter.Culture(company);
        // Daily buckets get a label about every sixth of the range: 30 days gives stride 5, so
        // bars 0, 5, 10 and so on are labelled; fewer than 6 days gives 0, raised to 1 so every
        // bar is labelled and the modulo below never divides by zero.
        var stride = data.BucketIsDaily ? Math.Max(1, data.Buckets.Count / 6) : 1;

        var bars = new List<ReportTrendBarViewModel>(data.Buckets.Count);
        for (var i = 0; i < data.Buckets.Count; i++)
        {
            var bucket = data.Buckets[i];
            // Empty buckets get no command, so a bar with no invoices cannot be drilled into.
            IRelayCommand? command = bucket.Count > 0
                ? new RelayCommand(() => Drill(ReportDrilldown.Bucket(bucket, period)))
                : null;
            // Height is the bucket value divided by lower, clamped to 0 to 1, and 0 when lower is
            // not positive.
            bars.Add(new ReportTrendBarViewModel(
                bucket.Label,
                bucket.LongLabel,
                bucket.Value,
                bucket.Count,
                CompanyFormatter.Money(company, bucket.Value),
                i % stride == 0,
                lower > 0 ? Math.Clamp(bucket.Value / lower, 0, 1) : 0,
                command));
        }

        // Axis labels in compact form, in this order: zero, upper, lower.
        string[] labels =
        [
            ReportChartMath.Compact(0, culture),
            ReportChartMath.Compact(upper, culture),
            ReportChartMath.Compact(lower, culture),
        ];
        return new ReportTrendChartModel(bars, labels);
    }
}
