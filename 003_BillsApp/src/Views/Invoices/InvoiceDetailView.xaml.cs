/*
 * The invoice detail pane over InvoiceDetailViewModel: number, status and total, the amounts
 * (a row per line, then subtotal, tax and total), a preview of the PDF, and the invoice actions
 * (mark paid, edit, print, share, save, email, and the "..." menu with status, duplicate and
 * delete). Load swaps in an invoice by guid (null empties the pane); Reload reads it again after a
 * data change. A delete from here raises Deleted so the page can close the pane.
 */
using Bills.App.DesignSystem;
using Bills.App.Services;
using Bills.App.ViewModels.Invoices;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Windows.System;

namespace Bills.App.Views.Invoices;

public sealed partial class InvoiceDetailView : UserControl
{
    private int _previews;

    public InvoiceDetailViewModel ViewModel { get; } = new();

    /// <summary>The shown invoice was deleted from here.</summary>
    public event EventHandler? Deleted;

    public InvoiceDetailView()
    {
        InitializeComponent();
        ViewModel.Loaded += (_, _) => Apply();
        ShortcutService.Add(this, VirtualKey.E, VirtualKeyModifiers.Control, () => Run(i => InvoiceEditorDialog.ShowAsync(i.Guid)));
        ShortcutService.Add(this, VirtualKey.E, VirtualKeyModifiers.Control | VirtualKeyModifiers.Shift, () => Run(InvoiceActions.ShareAsync));
        ShortcutService.Add(this, VirtualKey.P, VirtualKeyModifiers.Control, () => Run(InvoiceActions.PrintAsync));
        ShortcutService.Add(this, VirtualKey.Delete, VirtualKeyModifiers.Control, () => _ = ConfirmDeleteAsync());
    }

    public void Load(string? guid) => ViewModel.Load(guid);

    public void Reload() => ViewModel.Reload();

    private void Run(Func<Bills.Core.Data.Invoice, Task> action)
    {
        if (ViewModel.Invoice is { } invoice) _ = action(invoice);
    }

    private void Apply()
    {
        AmountsPanel.Children.Clear();
        foreach (var row in ViewModel.AmountRows)
        {
            var grid = new Grid { ColumnSpacing = 12 };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            var brush = Ds.Brush(row.IsMuted ? "TextFillColorSecondaryBrush" : "TextFillColorPrimaryBrush", this);
            var weight = row.IsBold ? Microsoft.UI.Text.FontWeights.SemiBold : Microsoft.UI.Text.FontWeights.Normal;
            grid.Children.Add(new TextBlock { Text = row.Label, Foreground = brush, FontWeight = weight, TextTrimming = TextTrimming.CharacterEllipsis });
            var amount = new TextBlock { Text = row.Amount, Foreground = brush, FontWeight = weight };
            Grid.SetColumn(amount, 1);
            grid.Children.Add(amount);
            AmountsPanel.Children.Add(grid);
        }
        _ = PreviewAsync();
    }

    /// <summary>The invoice as its PDF will look, page by page.</summary>
    private async Task PreviewAsync()
    {
        var preview = ++_previews;
        PreviewPanel.Children.Clear();
        if (ViewModel.Invoice is not { } invoice) return;
        try
        {
            var pdf = await Task.Run(() => InvoiceActions.RenderPdf(invoice));
            var pages = await PdfPreviewService.RenderPageImagesAsync(pdf, 1.5);
            if (preview != _previews) return;
            foreach (var page in pages)
                PreviewPanel.Children.Add(new Image { Source = page.Image, MaxWidth = 600, Stretch = Microsoft.UI.Xaml.Media.Stretch.Uniform });
        }
        catch (Exception ex)
        {
            AppLog.Error("Invoice preview failed", ex);
        }
    }

    private async Task ConfirmDeleteAsync()
    {
        if (ViewModel.Invoice is { } invoice && await InvoiceActions.ConfirmAndDeleteAsync(invoice)) Deleted?.Invoke(this, EventArgs.Empty);
    }

    private void OnMoreOpening(object sender, object e)
    {
        if (ViewModel.Invoice is { } invoice) InvoiceMenus.FillMoreMenu(MoreMenu.Items, invoice, ConfirmDeleteAsync);
    }

    private void OnMarkPaidClick(object sender, RoutedEventArgs e)
    {
        if (ViewModel.Invoice is { } invoice) InvoiceActions.MarkAsPaid(invoice);
    }

    private void OnEditClick(object sender, RoutedEventArgs e) => Run(i => InvoiceEditorDialog.ShowAsync(i.Guid));

    private void OnPrintClick(object sender, RoutedEventArgs e) => Run(InvoiceActions.PrintAsync);

    private void OnShareClick(object sender, RoutedEventArgs e) => Run(InvoiceActions.ShareAsync);

    private void OnSaveClick(object sender, RoutedEventArgs e) => Run(InvoiceActions.ExportAsync);

    private void OnEmailClick(object sender, RoutedEventArgs e) => Run(InvoiceActions.EmailAsync);
}
