/*
 * A report drill-down over ReportDetailViewModel: the figure that was tapped, its metrics and
 * status breakdown, and the invoices behind it (each opens in Invoices), with CSV and PDF export
 * to save or share.
 */
using Bills.App.ViewModels.Reports;
using Bills.Core.Reports;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace Bills.App.Views.Reports;

public sealed partial class ReportDetailView : UserControl
{
    public ReportDetailViewModel ViewModel { get; } = new();

    public ReportDetailView()
    {
        InitializeComponent();
    }

    private void OnExportCsvClick(object sender, RoutedEventArgs e) => _ = ViewModel.ExportAsync(ReportExportFormat.Csv, share: false);

    private void OnExportPdfClick(object sender, RoutedEventArgs e) => _ = ViewModel.ExportAsync(ReportExportFormat.Pdf, share: false);

    private void OnShareClick(object sender, RoutedEventArgs e) => _ = ViewModel.ExportAsync(ReportExportFormat.Pdf, share: true);
}
