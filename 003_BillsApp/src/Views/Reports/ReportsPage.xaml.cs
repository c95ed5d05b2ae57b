/*
 * The reports screen: the report cards for the chosen period on the left (revenue, summary, trend,
 * status mix, top customers and items, tax) and, on the right, the drill-down a tapped figure
 * asks for. The trend and donut are drawn in code, so they are rendered again after each rebuild.
 * Export writes the period's report as CSV or PDF, to save or to share.
 */
using Bills.App.Controls;
using Bills.App.Services;
using Bills.App.ViewModels.Reports;
using Bills.Core.Reports;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;

namespace Bills.App.Views.Reports;

public sealed partial class ReportsPage : Page
{
    public ReportsViewModel ViewModel { get; } = new();

    public ReportsPage()
    {
        InitializeComponent();
        ViewModel.Rebuilt += (_, _) => RenderCharts();
        ViewModel.DrilldownRequested += (_, drilldown) => Open(drilldown.RouteId);
        DataObserver.Attach(this, OnDataChanged, true);
        RenderCharts();
    }

    protected override void OnNavigatedTo(NavigationEventArgs e)
    {
        base.OnNavigatedTo(e);
        NavigationService.BackHandler = Layout.HandleBack;
        NavigationService.RouteRequested += OnRoute;
        NavigationService.SectionReselected += OnSectionReselected;
        if (NavigationService.TakePendingRoute(AppSection.Reports) is { } route) DispatcherQueue.TryEnqueue(() => Handle(route));
    }

    protected override void OnNavigatedFrom(NavigationEventArgs e)
    {
        NavigationService.RouteRequested -= OnRoute;
        NavigationService.SectionReselected -= OnSectionReselected;
        base.OnNavigatedFrom(e);
    }

    private void OnRoute(object? sender, RouteRequest r)
    {
        if (r.Section == AppSection.Reports) Handle(r);
    }

    private void Handle(RouteRequest route)
    {
        if (route.Kind == RouteKind.OpenReport && !string.IsNullOrEmpty(route.Id)) Open(route.Id);
    }

    private void OnSectionReselected(object? sender, AppSection section)
    {
        if (section == AppSection.Reports) ViewModel.HasSelection = false;
    }

    /// <summary>Shows a drill-down, by its route id, in the detail pane.</summary>
    private void Open(string routeId)
    {
        Detail.ViewModel.Load(routeId);
        ViewModel.HasSelection = true;
    }

    private void OnDataChanged()
    {
        ViewModel.Reload();
        if (ViewModel.HasSelection) Detail.ViewModel.Reload();
    }

    private void RenderCharts()
    {
        if (ViewModel.Trend is { } trend) Trend.Render(trend);
        Donut.Render(ViewModel.DonutSlices, ViewModel.DonutTotalText, ViewModel.DonutCountText);
    }

    private void OnPeriodClicked(object? sender, ChipItem chip) => ViewModel.PeriodKey = chip.Key;

    private void OnExportCsvClick(object sender, RoutedEventArgs e) => _ = ViewModel.ExportAsync(ReportExportFormat.Csv, share: false);

    private void OnExportPdfClick(object sender, RoutedEventArgs e) => _ = ViewModel.ExportAsync(ReportExportFormat.Pdf, share: false);

    private void OnShareClick(object sender, RoutedEventArgs e) => _ = ViewModel.ExportAsync(ReportExportFormat.Pdf, share: true);
}
