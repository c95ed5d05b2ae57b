/*
 * Creates an item inside the invoice editor dialog and puts one of it on the invoice. The chosen
 * tax rate lives in _taxRate and changes only through an InvoiceTaxPickerView pushed onto the same
 * host, whose callback stores the rate and redraws the tax row. Create passes the typed name,
 * price text, rate and description to ItemService.CreateQuick; on success it reloads the editor's
 * items, sets the new item's count and pops back.
 */
using System;
using Bills.App.Services;
using Bills.Core.Services;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Documents;
using Microsoft.UI.Xaml.Media;

namespace Bills.App.Views.Invoices;

/// <summary>
/// Creates an item from name, price, tax rate and description, and adds
/// one of it to the invoice being edited.
/// </summary>
public sealed partial class InvoiceQuickItemView : UserControl, IEditorScreen
{
    private readonly InvoiceEditorDialog _host;
    /// <summary>
    /// Starts at zero, the decimal default, until the tax picker returns a rate.
    /// </summary>
    private decimal _taxRate;
    /// <summary>
    /// Set on the first activation only, so later activations do not move focus back to the name
    /// field.
    /// </summary>
    private bool _focused;

    internal InvoiceQuickItemView(InvoiceEditorDialog host)
    {
        _host = host;
        InitializeComponent();
        FooterText.Text = host.ViewModel.PricesFooter;
        UpdateTaxRow();
    }

    public void OnActivated()
    {
        // Redrawn on every activation as well as in the picker callback, so the row shows the
        // current rate.
        UpdateTaxRow();
        if (!_focused)
        {
            _focused = true;
            NameRow.Focus(FocusState.Programmatic);
        }
    }

    public void OnCommit() => Create();

    private void UpdateTaxRow() => TaxRow.Value = TaxService.FormatRate(_taxRate);

    private void OnCancelClick(object sender, RoutedEventArgs e) => _host.Pop();

    private void OnCreateClick(object sender, RoutedEventArgs e) => Create();

    private void OnTaxClick(object sender, RoutedEventArgs e)
        => _host.Push(new InvoiceTaxPickerView(_host, _taxRate, rate =>
        {
            _taxRate = rate;
            UpdateTaxRow();
        }));

    private void Create()
    {
        ServiceResult<Bills.Core.Data.Item> result;
        try
        {
            // The price goes in as the raw typed text, not as a parsed number.
            result = ItemService.CreateQuick(
                NameRow.Text,
                PriceRow.Text,
                _taxRate,
                DescriptionRow.Text);
        }
        catch (Exception ex)
        {
            AppLog.Error("Quick item failed", ex);
            ToastService.Error(
                "Something went wrong",
                "Sorry. Something went wrong. Please try again");
            return;
        }

        if (!result.Ok || result.Value is null)
        {
            ShowValidation(
                result.ErrorTitle ?? "Oops!",
                result.Error ?? string.Empty,
                result.ErrorField);
            return;
        }

        // Reload the editor's items so the new one is among them, put one
        // of it on the invoice and go back.
        var vm = _host.ViewModel;
        vm.RefreshItems();
        vm.SetCount(result.Value.Guid, 1);
        _host.Pop();
    }

    private void ShowValidation(string title, string message, string? field)
    {
        ErrorBanner.Title = title;
        ErrorBanner.Message = message;
        ErrorBanner.Visibility = Visibility.Visible;
        Scroller.ChangeView(null, 0, null, disableAnimation: true);

        ToastService.Validation(title, message);

        // Only Name and Price errors move focus; any other field name, or none, leaves focus
        // unchanged.
        var target = field switch
        {
            "Name" => NameRow.TextBox,
            "Price" => PriceRow.TextBox,
            _ => null,
        };
        target?.Focus(FocusState.Programmatic);
    }
}
