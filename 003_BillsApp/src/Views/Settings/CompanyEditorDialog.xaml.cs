/*
 * Edits a company through a CompanyEditorViewModel and reports which way the editor was closed.
 * ShowAsync looks the company up by guid, builds the dialog and awaits DialogService.ShowAsync,
 * then reads Outcome, which is the state the handlers share. The Save button and Ctrl+S both go
 * through TrySave, which validates, saves and sets Outcome to Saved. The template row sets
 * OpenTemplate and hides without saving. Outcome starts as Cancelled, so any other way of closing
 * returns that.
 */
using System;
using System.Threading.Tasks;
using Bills.App.Controls;
using Bills.App.Services;
using Bills.App.ViewModels.Settings;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace Bills.App.Views.Settings;

/// <summary>
/// The company editor, for adding a new company or editing an existing one.
/// The view-model owns the editing and the save, and says which button was
/// pressed in Outcome once it closes.
/// </summary>
public sealed partial class CompanyEditorDialog : ContentDialog
{
    /// <summary>
    /// The editor's data. Public so the XAML can bind to its properties.
    /// </summary>
    public CompanyEditorViewModel ViewModel { get; }

    /// <summary>
    /// What the user asked for. Set when the dialog closes and read by
    /// ShowAsync once it has, left as Cancelled when they walked away from it.
    /// </summary>
    public CompanyEditorOutcome Outcome { get; private set; }
        = new(CompanyEditorOutcomeKind.Cancelled, null);

    private CompanyEditorDialog(Bills.Core.Data.Company? existing)
    {
        ViewModel = new CompanyEditorViewModel(existing);

        // The named rows set up below exist only once InitializeComponent has run, so their setup
        // must follow it.
        InitializeComponent();

        LogoRow.Transform = LogoImage.CropToPngAsync;

        CurrencyRow.Options = CompanyEditorViewModel.CurrencyOptions();
        // The pickers only get their starting value from the view-model here. Later choices reach
        // it only through OnCurrencyPicked and OnRegionPicked.
        CurrencyRow.SelectedValue = ViewModel.CurrencyCode;

        RegionRow.Options = CompanyEditorViewModel.RegionOptions();
        RegionRow.SelectedValue = ViewModel.RegionSelectionValue;

        // Index 1 is the Letter item in the XAML and 0 is A4, so any other PaperSize value, such
        // as "Legal", shows as A4.
        PaperSizeBox.SelectedIndex = ViewModel.PaperSize == "Letter" ? 1 : 0;

        // Ctrl+S saves from anywhere in the dialog, and closes it when the
        // save succeeds.
        ShortcutService.Add(this, Windows.System.VirtualKey.S,
            Windows.System.VirtualKeyModifiers.Control, SaveFromShortcut, true);

        // The name row gets focus once the dialog has fully opened.
        Opened += (_, _) => NameRow.Focus(FocusState.Programmatic);
    }

    /// <summary>
    /// Shows the editor and answers when the user closes it. A failure building
    /// the editor is logged and reported as a toast, and the caller gets back a
    /// cancelled outcome.
    /// </summary>
    /// <param name="guid">The company to edit, or null to add a new one.</param>
    public static async Task<CompanyEditorOutcome> ShowAsync(string? guid)
    {
        Bills.Core.Data.Company? company = null;
        if (!string.IsNullOrEmpty(guid))
        {
            company = Bills.Core.Services.CompanyManager.Find(guid);
            // A non-empty guid that Find cannot match ends here with a toast and a Cancelled
            // outcome.
            if (company is null)
            {
                // Bail out cleanly rather than open a blank form for a company
                // that no longer exists.
                ToastService.Error("Sorry. Something went wrong. Please try again", null);
                return new CompanyEditorOutcome(CompanyEditorOutcomeKind.Cancelled, null);
            }
        }

        CompanyEditorDialog dialog;
        try
        {
            dialog = new CompanyEditorDialog(company);
        }
        catch (Exception ex)
        {
            AppLog.Error("Opening the company editor failed", ex);
            ToastService.Error("Something went wrong", ex.Message);
            return new CompanyEditorOutcome(CompanyEditorOutcomeKind.Cancelled, null);
        }

        // This returns once the dialog has closed, by which time Outcome holds Saved, OpenTemplate
        // or the initial Cancelled.
        await DialogService.ShowAsync(dialog);
        return dialog.Outcome;
    }

    private void OnSaveClick(ContentDialog sender, ContentDialogButtonClickEventArgs args)
    {
        if (!TrySave())
        {
            // Stops the dialog from closing on a save that did not happen, so
            // the error bar stays put for the user to act on.
            args.Cancel = true;
        }
    }

    private void SaveFromShortcut()
    {
        // The shortcut does not go through the Save button, so it hides the dialog itself, and
        // only on success. On failure the dialog stays open with the error bar showing.
        if (TrySave())
        {
            Hide();
        }
    }

    /// <summary>
    /// Validates and saves, setting Outcome and reporting the failure itself.
    /// Returns whether the dialog is safe to close; the click handler uses this
    /// to decide whether to cancel the close, and the shortcut uses it to know
    /// whether to hide.
    /// </summary>
    private bool TrySave()
    {
        var nameError = ViewModel.Validate();
        if (nameError is not null)
        {
            ShowError("Name required", nameError);
            NameRow.Focus(FocusState.Programmatic);
            return false;
        }

        // Outcome is only changed after both validation and save succeed, so a failed attempt
        // leaves it Cancelled.
        if (!ViewModel.Save())
        {
            ShowError("Sorry", "We couldn't save that company. Please try again.");
            return false;
        }

        Outcome = new CompanyEditorOutcome(CompanyEditorOutcomeKind.Saved, ViewModel.CompanyGuid);
        return true;
    }

    private void ShowError(string title, string message)
    {
        ErrorBar.Title = title;
        ErrorBar.Message = message;
        ErrorBar.IsOpen = true;

        // The bar sits above the form, which may be scrolled past it, so bring
        // it into view.
        ErrorBar.StartBringIntoView();
    }

    private void OnCurrencyPicked(object? sender, string value)
    {
        ViewModel.CurrencyCode = value;
    }

    private void OnRegionPicked(object? sender, string value)
    {
        ViewModel.LocaleIdentifier = value;
    }

    private void OnPaperSizeChanged(object? sender, SelectionChangedEventArgs e)
    {
        // Only index 1 maps to Letter. Index 0, or -1 when nothing is selected, maps to A4.
        ViewModel.PaperSize = PaperSizeBox.SelectedIndex == 1 ? "Letter" : "A4";
    }

    private void OnTemplateClick(object sender, RoutedEventArgs e)
    {
        // Nothing is saved on this path, and TrySave is not called. The template row is only
        // visible for an existing company, per the IsExisting binding.
        Outcome = new CompanyEditorOutcome(CompanyEditorOutcomeKind.OpenTemplate, ViewModel.CompanyGuid);
        Hide();
    }
}
