using System.Globalization;
using Bills.App.Services;
using Bills.Core.Models;
using Bills.Core.Reports;
using Bills.Core.Services;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace Bills.App.ViewModels.Reports;

public sealed class ReportDetailViewModel : ObservableObject
{
    public IReadOnlyList<ReportInvoiceEntry> Entries { get; private set; } = Array.Empty<ReportInvoiceEntry>();
    public ReportsData Data { get; private set; } = ReportsData.Empty;
    public IReadOnlyList<ReportMetricViewModel> Metrics { get; private set; } = Array.Empty<ReportMetricViewModel>();
    public IReadOnlyList<ReportStatusRowViewModel> StatusRows { get; private set; } = Array.Empty<ReportStatusRowViewModel>();
    public IReadOnlyList<ReportInvoiceRowViewModel> InvoiceRows { get; private set; } = Array.Empty<ReportInvoiceRowViewModel>();

    public ReportDetailViewModel()
    {
        Company = CompanyManager.ActiveCompany;
    }

    public string? RouteId { get; private set; }

    public ReportDrilldown? Drilldown { get; private set; }

    public Bills.Core.Data.Company Company { get; private set; }

    public bool IsUnavailable => RouteId != null && Drilldown == null;

    public bool ShowList => Drilldown != null && Entries.Count > 0;

    public bool ShowEmpty => Drilldown != null && Entries.Count == 0;

    public bool CanExport => Drilldown != null && Entries.Count > 0;

    public string Title => Drilldown?.Title ?? "Report";

    public string CardTitle => Drilldown?.Title ?? "";

    public string RevenueText => CompanyFormatter.Money(Company, Data.Revenue);

    public string Subtitle => Drilldown?.Subtitle ?? "";

    public bool HasSubtitle => !string.IsNullOrEmpty(Subtitle);

    /// <summary>Fluent glyph for the hero badge.</summary>
    public string Glyph => Drilldown?.Kind switch
    {
        ReportDrilldownKind.Bucket => "\uEB05",
        ReportDrilldownKind.Status => "\uE787",
        ReportDrilldownKind.Customer => "\uE716",
        ReportDrilldownKind.Tax => "\uE8EC",
        ReportDrilldownKind.Item => "\uE8EF",
        _ => "\uE8A5"
    };

    public bool ShowStatusBreakdown => Data.Statuses.Count > 1;

    public string CountText => Entries.Count.ToString(CultureInfo.CurrentCulture);

    public void Load(string routeId)
    {
        RouteId = routeId;
        Reload();
    }

    public void Reload()
    {
        Company = CompanyManager.ActiveCompany;
        Drilldown = RouteId == null ? null : ReportDrilldown.FromRoute(RouteId);
        if (RouteId != null && Drilldown == null)
        {
            AppLog.Info("Reports: could not decode drill-down id");
        }
        if (Drilldown is { } drilldown)
        {
            try
            {
                Entries = drilldown.Resolve();
                Data = drilldown.BuildData();
            }
            catch (Exception ex)
            {
                AppLog.Error("Reports: drill-down failed", ex);
                Entries = Array.Empty<ReportInvoiceEntry>();
                Data = ReportsData.Empty;
            }
        }
        else
        {
            Entries = Array.Empty<ReportInvoiceEntry>();
            Data = ReportsData.Empty;
        }
        BuildRows();
        OnPropertyChanged(string.Empty);
    }

    /// <summary>Export the resolved entries through the shared <c>ReportExporter</c> and offer the
    ///     result to the share sheet or save picker.</summary>
    public async Task ExportAsync(ReportExportFormat format, bool share)
    {
        if (Drilldown == null || Entries.Count == 0)
        {
            return;
        }
        await ReportExportRunner.RunAsync(format, share, Data, Entries, Drilldown.Title);
    }

    private void BuildRows()
    {
        var co = Company;
        var data = Data;
        var metrics = new List<ReportMetricViewModel>
        {
            new("Invoices", data.InvoiceCount.ToString(CultureInfo.CurrentCulture)),
            new("Average", CompanyFormatter.Money(co, data.AverageInvoice))
        };
        if (data.Outstanding > 0)
        {
            metrics.Add(new ReportMetricViewModel("Outstanding", CompanyFormatter.Money(co, data.Outstanding)));
        }
        Metrics = metrics;

        StatusRows = data.Statuses.Select(s => new ReportStatusRowViewModel(
            s.State,
            s.Count.ToString(CultureInfo.CurrentCulture),
            CompanyFormatter.Money(co, s.Total),
            null)).ToList();

        InvoiceRows = Entries.Select(e =>
        {
            var date = CompanyFormatter.ShortDate(co, e.InvoiceDate);
            var subtitle = date.Length == 0 ? e.CustomerName : e.CustomerName + " · " + date;
            var guid = e.Guid;
            return new ReportInvoiceRowViewModel(
                e.Number,
                e.State,
                subtitle,
                CompanyFormatter.Money(co, e.Total),
                new RelayCommand(() => NavigationService.OpenInvoice(guid)));
        }).ToList();
    }
}

/// <summary>Shared export path for the report viewers: builds the file through
///     <c>ReportExporter</c> and routes it to the share sheet or the platform save picker.</summary>
public static class ReportExportRunner
{
    private const string FailedTitle = "Export failed";
    private const string FailedMessage = "The report could not be created.";

    /// <summary>Only one export runs at a time.</summary>
    private static bool _busy;

    public static async Task RunAsync(
        ReportExportFormat format,
        bool share,
        ReportsData data,
        IReadOnlyList<ReportInvoiceEntry> entries,
        string heading)
    {
        if (_busy)
        {
            return;
        }
        _busy = true;
        try
        {
            string? path;
            try
            {
                // The PDF export needs its fonts configured first.
                if (format == ReportExportFormat.Pdf)
                {
                    Bills.Core.Pdf.PdfFonts.EnsureConfigured();
                }
                path = ReportExporter.Export(format, data, entries, heading);
            }
            catch (Exception ex)
            {
                AppLog.Error("Report export failed", ex);
                path = null;
            }
            if (path == null)
            {
                ToastService.Error(FailedTitle, FailedMessage);
                return;
            }

            if (share)
            {
                var title = Path.GetFileNameWithoutExtension(path);
                if (await ShareService.ShareFileAsync(path, title))
                {
                    return;
                }
            }
            await SaveAsync(path, format);
        }
        finally
        {
            _busy = false;
        }
    }

    private static async Task SaveAsync(string path, ReportExportFormat format)
    {
        try
        {
            var bytes = await File.ReadAllBytesAsync(path);
            var extension = format == ReportExportFormat.Csv ? ".csv" : ".pdf";
            var saved = await FileService.SaveAsAsync(Path.GetFileName(path), extension, bytes);
            if (saved != null)
            {
                ToastService.Success("Report saved");
            }
        }
        catch (Exception ex)
        {
            AppLog.Error("Report save failed", ex);
            ToastService.Error(FailedTitle, FailedMessage);
        }
    }
}

/// <summary>Invoice count and total for one state, for the drill-down's status table.</summary>
public sealed class ReportStatusRowViewModel
{
    public ReportStatusRowViewModel(
        InvoiceState state, string countText, string totalText, IRelayCommand? open)
    {
        State = state;
        CountText = countText;
        TotalText = totalText;
        Open = open;
    }

    public InvoiceState State { get; }

    public string Title => State.Label();

    /// <summary>Invoice count, e.g. "14".</summary>
    public string CountText { get; }

    /// <summary>Formatted total for the row's slice.</summary>
    public string TotalText { get; }

    /// <summary>Jump into the drill-down list when one exists for this state.</summary>
    public IRelayCommand? Open { get; }

    public string AccessibleName => string.Join(", ",
        new[] { Title, CountText, TotalText }.Where(s => !string.IsNullOrWhiteSpace(s)));

    public override string ToString() => AccessibleName;
}

/// <summary>A who-owes-most block row with its amount bar.</summary>
public sealed class ReportTopRowViewModel
{
    public ReportTopRowViewModel(
        string name,
        string subtitle,
        string totalText,
        double ratio,
        IRelayCommand? open)
    {
        Name = name;
        Subtitle = subtitle;
        TotalText = totalText;
        Ratio = Math.Clamp(ratio, 0, 1);
        Open = open;
    }

    public string Name { get; }

    public string Subtitle { get; }

    public string TotalText { get; }

    /// <summary>Fraction of the largest customer's total, in &#91;0, 1&#93;.</summary>
    public double Ratio { get; }

    public IRelayCommand? Open { get; }

    /// <summary>Star-sized bar segment widths, so the bar fills its track without measuring.</summary>
    public Microsoft.UI.Xaml.GridLength BarWidth =>
        new(Ratio, Microsoft.UI.Xaml.GridUnitType.Star);

    public Microsoft.UI.Xaml.GridLength RestWidth =>
        new(1 - Ratio, Microsoft.UI.Xaml.GridUnitType.Star);

    public string AccessibleName => string.Join(", ",
        new[] { Name, Subtitle, TotalText }.Where(s => !string.IsNullOrWhiteSpace(s)));

    public override string ToString() => AccessibleName;
}

/// <summary>A per-tax-rate row with the net/tax/gross split for the block.</summary>
public sealed class ReportTaxRowViewModel
{
    public ReportTaxRowViewModel(string label, string grossText, string detail, IRelayCommand? open)
    {
        Label = label;
        GrossText = grossText;
        Detail = detail;
        Open = open;
    }

    /// <summary>Row caption for the tax rate.</summary>
    public string Label { get; }

    /// <summary>Gross total of the row's invoices.</summary>
    public string GrossText { get; }

    /// <summary>Net and tax amounts for the row.</summary>
    public string Detail { get; }

    public IRelayCommand? Open { get; }

    public string AccessibleName => string.Join(", ",
        new[] { Label, GrossText, Detail }.Where(s => !string.IsNullOrWhiteSpace(s)));

    public override string ToString() => AccessibleName;
}

public sealed class ReportMetricViewModel
{
    public ReportMetricViewModel(string title, string value)
    {
        Title = title;
        Value = value;
    }

    public string Title { get; }

    public string Value { get; }
}

public sealed class ReportInvoiceRowViewModel
{
    public ReportInvoiceRowViewModel(
        string number, InvoiceState state, string subtitle, string totalText, IRelayCommand open)
    {
        Number = number;
        State = state;
        Subtitle = subtitle;
        TotalText = totalText;
        Open = open;
    }

    public string Number { get; }

    public InvoiceState State { get; }

    public string Subtitle { get; }

    public string TotalText { get; }

    public IRelayCommand Open { get; }

    public string AccessibleName => $"{Number}, {Subtitle}, {TotalText}, {State.Label()}";

    public override string ToString() => AccessibleName;
}

/// <summary>One bar in a trend chart body: its share of the tallest bar and its caption.</summary>
public sealed class ReportTrendBarViewModel
{
    public ReportTrendBarViewModel(
        string label, string longLabel, double value, int count,
        string valueText, bool showLabel, double ratio, IRelayCommand? open)
    {
        Label = label;
        LongLabel = longLabel;
        Value = value;
        Count = count;
        ValueText = valueText;
        ShowLabel = showLabel;
        Ratio = ratio;
        Open = open;
    }

    /// <summary>Short bucket label — e.g. "Jun".</summary>
    public string Label { get; }

    /// <summary>Accessible bucket label — e.g. "June 2026".</summary>
    public string LongLabel { get; }

    /// <summary>Bucket total as displayed.</summary>
    public double Value { get; }

    public int Count { get; }

    /// <summary>Formatted value for the tooltip and accessible name.</summary>
    public string ValueText { get; }

    /// <summary>Whether this bar's caption is drawn.</summary>
    public bool ShowLabel { get; }

    /// <summary>Bar height as a fraction of the tallest bar.</summary>
    public double Ratio { get; }

    /// <summary>Search for this bucket; null for buckets that can't be drilled into.</summary>
    public IRelayCommand? Open { get; }
}

/// <summary>A chart's card body: the bars plus axis captions.</summary>
public sealed class ReportTrendChartModel
{
    public ReportTrendChartModel(
        IReadOnlyList<ReportTrendBarViewModel> bars, IReadOnlyList<string> yLabels)
    {
        Bars = bars;
        YLabels = yLabels;
    }

    public IReadOnlyList<ReportTrendBarViewModel> Bars { get; }

    /// <summary>Gridline captions.</summary>
    public IReadOnlyList<string> YLabels { get; }
}

/// <summary>One donut ring segment in the card body.</summary>
public sealed class ReportDonutSliceViewModel
{
    public ReportDonutSliceViewModel(InvoiceState state, double total, string totalText, IRelayCommand open)
    {
        State = state;
        Total = total;
        TotalText = totalText;
        Open = open;
    }

    public InvoiceState State { get; }

    public double Total { get; }

    public string TotalText { get; }

    public IRelayCommand Open { get; }
}

public static class ReportChartMath
{
    /// <summary>Rounds half the largest observed value up to a 1/2/2.5/5/10 × 10<sup>n</sup>
    ///     step; the axis top is two steps, so the guides land on round captions.</summary>
    public static (double AxisMax, double Step) NiceAxis(double max)
    {
        if (!(max > 0) || double.IsInfinity(max))
        {
            return (1, 0.5);
        }

        var raw = max / 2;
        var power = Math.Pow(10, Math.Floor(Math.Log10(raw)));
        var fraction = raw / power;
        var stepFraction = fraction <= 1 ? 1 : fraction <= 2 ? 2 : fraction <= 2.5 ? 2.5 : fraction <= 5 ? 5 : 10;
        var step = stepFraction * power;
        return (step * 2, step);
    }

    /// <summary>Compacts a figure for axis captions — "950", "4.8K", "1.2M".</summary>
    public static string Compact(double value, CultureInfo culture)
    {
        var abs = Math.Abs(value);
        if (abs < 1_000)
        {
            return value.ToString("0.#", culture);
        }
        if (abs < 1_000_000)
        {
            return (value / 1_000).ToString("0.#", culture) + "K";
        }
        if (abs < 1_000_000_000)
        {
            return (value / 1_000_000).ToString("0.#", culture) + "M";
        }
        return (value / 1_000_000_000).ToString("0.#", culture) + "B";
    }
}
