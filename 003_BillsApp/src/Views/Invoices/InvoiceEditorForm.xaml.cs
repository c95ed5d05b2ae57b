/*
 * The invoice editor's first screen: number, customer, status, dates with payment terms, items
 * with their lines and totals, and notes. The customer, status and items rows push their pickers
 * onto the dialog; Commit saves through the dialog, which comes back here with the reason when
 * the invoice is refused.
 */
using Bills.App.ViewModels.Invoices;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace Bills.App.Views.Invoices;

public sealed partial class InvoiceEditorForm : UserControl, IEditorScreen
{
    private readonly InvoiceEditorDialog _host;

    internal InvoiceEditorForm(InvoiceEditorDialog host)
    {
        _host = host;
        ViewModel = host.ViewModel;
        InitializeComponent();

        foreach (var term in ViewModel.PaymentTerms)
        {
            var item = new MenuFlyoutItem { Text = term.Title };
            var days = term.Days;
            item.Click += (_, _) => { ViewModel.ApplyTerm(days); ShowDates(); };
            TermsMenu.Items.Add(item);
        }
        ViewModel.LinesChanged += (_, _) => LinesList.ItemsSource = ViewModel.Lines;
        LinesList.ItemsSource = ViewModel.Lines;
        ShowDates();
    }

    internal InvoiceEditorViewModel ViewModel { get; }

    public void OnActivated() => ViewModel.RefreshItems();

    public void OnCommit() => _host.Save();

    /// <summary>Shows why the invoice was refused.</summary>
    internal void ShowValidation(string title, string detail)
    {
        ValidationBar.Title = title;
        ValidationBar.Message = detail;
        ValidationBar.IsOpen = true;
        ValidationBar.StartBringIntoView();
    }

    private void ShowDates()
    {
        InvoiceDateRow.DateTimeValue = ViewModel.InvoiceDate;
        DueDateRow.DateTimeValue = ViewModel.DueDate;
    }

    private void OnInvoiceDateEdited(object? sender, DateTime? date)
    {
        if (date is { } d) ViewModel.InvoiceDate = d.Date;
    }

    private void OnDueDateEdited(object? sender, DateTime? date)
    {
        if (date is { } d) ViewModel.DueDate = d.Date;
    }

    private void OnCancelClick(object sender, RoutedEventArgs e) => _host.Cancel();

    private void OnCommitClick(object sender, RoutedEventArgs e) => _host.Save();

    private void OnCustomerClick(object sender, RoutedEventArgs e) => _host.Push(new InvoiceCustomerPickerView(_host));

    private void OnStatusClick(object sender, RoutedEventArgs e) => _host.Push(new InvoiceStatusPickerView(_host));

    private void OnItemsClick(object sender, RoutedEventArgs e) => _host.Push(new InvoiceItemPickerView(_host));

    private void OnRemoveLineClick(object sender, RoutedEventArgs e)
    {
        if ((sender as FrameworkElement)?.Tag is string guid) ViewModel.Remove(guid);
    }
}
