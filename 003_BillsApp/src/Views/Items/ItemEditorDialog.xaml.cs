/*
 * Adds an item, or saves a new version of one, over ItemEditorViewModel: name, description, price
 * (entered with or without tax, as the VAT setting says), tax rate (with a new rate added on the
 * spot), photo, and the total that follows them. Save validates through the view model; a
 * refusal keeps the dialog open with the reason shown. ShowAsync returns the saved item, or null.
 */
using Bills.App.Services;
using Bills.App.ViewModels.Items;
using Bills.Core.Data;
using Bills.Core.Services;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace Bills.App.Views.Items;

public sealed partial class ItemEditorDialog : ContentDialog
{
    public ItemEditorViewModel ViewModel { get; }

    /// <summary>The item the save produced; null until a save succeeds.</summary>
    public Item? SavedItem { get; private set; }

    private ItemEditorDialog(string? editingGuid)
    {
        ViewModel = new ItemEditorViewModel(editingGuid!);
        InitializeComponent();
        SelectRate();
        ShortcutService.Add(this, Windows.System.VirtualKey.S, Windows.System.VirtualKeyModifiers.Control, SaveFromShortcut, true);
        Opened += (_, _) => NameRow.Focus(FocusState.Programmatic);
    }

    /// <summary>Opens the editor for an item (null for a new one); the saved item, or null when cancelled.</summary>
    public static async Task<Item?> ShowAsync(string? editingGuid)
    {
        var dialog = new ItemEditorDialog(editingGuid);
        await DialogService.ShowAsync(dialog);
        return dialog.SavedItem;
    }

    private void SelectRate() => RateBox.SelectedItem = ViewModel.Rates.FirstOrDefault(r => r.IsSelected);

    private void OnRateChanged(object sender, SelectionChangedEventArgs e)
    {
        if (RateBox.SelectedItem is TaxRateOption option && option.Rate != ViewModel.TaxRate)
        {
            ViewModel.TaxRate = option.Rate;
            SelectRate();
        }
    }

    private void OnAddRateClick(object sender, RoutedEventArgs e)
    {
        var added = ViewModel.AddRate(NewRateBox.Text);
        if (!added.Ok || added.Value is null)
        {
            ShowError("Tax rate", added.Error ?? TaxService.InvalidRateError);
            return;
        }
        NewRateFlyout.Hide();
        NewRateBox.Text = "";
        ViewModel.TaxRate = added.Value.Rate;
        SelectRate();
    }

    private void OnPriceLostFocus(object sender, RoutedEventArgs e) => ViewModel.ReformatPrice();

    private void OnPrimaryButtonClick(ContentDialog sender, ContentDialogButtonClickEventArgs args)
    {
        if (!TrySave()) args.Cancel = true;
    }

    private void SaveFromShortcut()
    {
        if (SavedItem is null && TrySave()) Hide();
    }

    private bool TrySave()
    {
        var result = ViewModel.Save();
        if (!result.Ok || result.Value is null)
        {
            ShowError(result.ErrorTitle ?? ItemService.ValidationTitle, result.Error ?? "We couldn't save that item. Please try again.");
            return false;
        }
        SavedItem = result.Value;
        ToastService.Success(ViewModel.IsEditing ? "Item updated" : "Item created", ItemService.DisplayName(result.Value));
        return true;
    }

    private void ShowError(string title, string message)
    {
        ErrorBanner.Title = title;
        ErrorBanner.Message = message;
        ErrorBanner.IsOpen = true;
    }
}
