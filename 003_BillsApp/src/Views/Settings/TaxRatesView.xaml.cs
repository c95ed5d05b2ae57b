/*
 * Code-behind for the tax rate list. It loads the rows at construction, and DataObserver reloads
 * them whenever the data changes. Click handlers take the row from the sender's Tag and start a
 * prompt or confirm flow without awaiting it. Each view-model call runs inside Run, and Report
 * shows any resulting message as an error toast.
 */
using System;
using System.Threading.Tasks;
using Bills.App.Services;
using Bills.App.ViewModels.Settings;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace Bills.App.Views.Settings;

public sealed partial class TaxRatesView : UserControl
{
    public TaxRatesViewModel ViewModel { get; } = new();

    public TaxRatesView()
    {
        InitializeComponent();
        // Fills the rows once now; the observer only repeats Reload on later changes.
        ViewModel.Reload();
        DataObserver.Attach(this, ViewModel.Reload);
    }

    public async Task NewAsync()
    {
        var raw = await DialogService.PromptAsync(
            "New Tax Rate",
            "Please enter a new tax rate ranging from 0% to 100%.",
            "0-100", "", "Add Rate", "Cancel");

        // Null means the prompt was cancelled; an empty entry still reaches Add.
        if (raw is null) return;
        // A message returned by Add is shown as an error, the same as a caught exception.
        Report(Run(() => ViewModel.Add(raw)));
    }

    private async Task EditAsync(TaxRateRow row)
    {
        var raw = await DialogService.PromptAsync(
            "Update Tax Rate",
            "Please enter the updated tax rate ranging from 0% to 100%.",
            "0-100", row.EditText, "Update Rate", "Cancel");

        if (raw is null) return;
        Report(Run(() => ViewModel.Update(row.Id, raw)));
    }

    private async Task DeleteAsync(TaxRateRow row)
    {
        var confirmed = await DialogService.ConfirmAsync(
            "Delete Tax Rate?",
            $"Are you sure you want to delete the tax rate: {row.Formatted}?",
            "Delete", true);

        if (!confirmed) return;
        // Delete returns nothing, so only an exception produces a toast.
        Report(Run(() => { ViewModel.Delete(row.Id); return null; }));
    }

    /// <summary>
    /// Returns the action's message, or logs the exception and returns a fixed message.
    /// </summary>
    private static string? Run(Func<string?> action)
    {
        try { return action(); }
        catch (Exception ex)
        {
            AppLog.Error("Tax rate change failed", ex);
            return "Sorry. Something went wrong. Please try again";
        }
    }

    private static void Report(string? error)
    {
        if (error is not null) ToastService.Error(error);
    }

    /// <summary>
    /// Discarding the task lets the handler return while the dialog stays open.
    /// </summary>
    private void OnNewClick(object sender, RoutedEventArgs e) => _ = NewAsync();

    private void OnEditClick(object sender, RoutedEventArgs e)
    {
        // Tag holds the bound row item; senders without a row are ignored.
        if ((sender as FrameworkElement)?.Tag is TaxRateRow row)
            _ = EditAsync(row);
    }

    private void OnDeleteClick(object sender, RoutedEventArgs e)
    {
        if ((sender as FrameworkElement)?.Tag is TaxRateRow row)
            _ = DeleteAsync(row);
    }
}
