/*
 * Lets the user add, rename and delete payment term rows through dialogs. Each row's buttons and
 * menu items carry the row in their Tag, which the click handlers use to start the edit or delete
 * flow. Each flow awaits a dialog, stops on a null or unconfirmed answer, and routes the
 * view-model call through Run and Report.
 */
using Bills.App.Services;
using Bills.App.ViewModels.Settings;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using System;
using System.Threading.Tasks;

namespace Bills.App.Views.Settings;

/// <summary>
/// The settings page that lists the NET payment terms and lets them be added, edited and deleted.
/// </summary>
public sealed partial class PaymentTermsView : UserControl
{
    /// <summary>The view model holding the payment term rows.</summary>
    public PaymentTermsViewModel ViewModel { get; } = new();

    public PaymentTermsView()
    {
        InitializeComponent();

        // Fills the rows once before the observer is attached, so the list is populated as soon as
        // the page is built.
        ViewModel.Reload();

        // Keep the page in step with the database while it is open. 
        DataObserver.Attach(this, ViewModel.Reload, false);
    }

    /// <summary>Add a brand-new NET payment term.</summary>
    public async Task NewAsync()
    {
        var result = await DialogService.PromptAsync(
            "New NET Payment Term",
            "Please enter a new NET payment term.",
            "NET",
            "",
            "Add Net Terms","Cancel");

        // A null answer ends the flow with no view-model call.
        if(result is null)
            return;

        Report(Run(() => ViewModel.Add(result)));
    }

    /// <summary>Edit an existing NET#</summary>
    private async Task EditAsync(PaymentTermRow row)
    {
        // The prompt is pre-filled with the row's current Net text, so the user edits the existing
        // value.
        var result = await DialogService.PromptAsync(
            "Update Payment Term",
            "Please enter the updated payment term.",
            "NET", row.Net,
            "Update Term",
            "Cancel");

        if (result is null)
            return;

        Report(Run(() => ViewModel.Update(row.Id, result)));
    }

    /// <summary>Delete a NET#, after a confirmation.</summary>
    private async Task DeleteAsync(PaymentTermRow row)
    {
        bool confim = await DialogService.ConfirmAsync("Delete Payment Term?",
            $"Are you sure you want to delete the payment term: '{row.Net}'?",
            "Delete",
            true,
            "Cancel");

        if (!confim)
            return;

        // Delete returns nothing, so the lambda returns null, and Report shows no toast after a
        // successful delete.
        Report(Run(() => { ViewModel.Delete(row.Id); return null; }));
    }
    
    /// <summary>
    /// Returns the action's string, or the apology text when it throws, after logging the
    /// exception, so a failed change never reaches the caller as an exception.
    /// </summary>
    private static string Run(Func<string> action)
    {
        try
        {
            return action();
        }
        catch (Exception error)
        {
            AppLog.Error("Payment term change failed", error);
            return "Sorry. Something went wrong. Please try again";
        }
    }

    private static void Report(string error)
    {
        // Null means nothing to report.
        if (error is not null)
        {
            ToastService.Error(error, null);
        }
    }
    
    // ----------------------------------------------------------- event handlers

    private void OnNewClick(object sender, RoutedEventArgs e) { _ = NewAsync(); }
    private void OnEditClick(object sender, RoutedEventArgs e)
    {
        // The pattern match skips any sender whose Tag is not a row.
        if (sender is FrameworkElement { Tag: PaymentTermRow row }) _ = EditAsync(row);
    }
    private void OnDeleteClick(object sender, RoutedEventArgs e)
    {
        if (sender is FrameworkElement { Tag: PaymentTermRow row }) _ = DeleteAsync(row);
    }
}
