/*
 * Creates or edits a customer in a modal dialog. The constructor builds the view model from an
 * optional guid, adds company toggle chips and registers Ctrl+S. Both the primary button and the
 * shortcut call TrySave. On success TrySave records the customer and shows a success toast; on
 * failure it shows a toast and a banner and focuses the failing field. ShowAsync opens the dialog
 * and returns SavedCustomer, which stays null unless a save succeeded.
 */
using Bills.App.Controls;
using Bills.App.ViewModels.Customers;
using Bills.Core.Data;
using Bills.Core.Services;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using System.Collections.Generic;
using System.Threading.Tasks;
using Windows.System;

namespace Bills.App.Views.Customers;

public sealed partial class CustomerEditorDialog : ContentDialog
{
    public CustomerEditorViewModel ViewModel { get; }

    // set on save so the caller can act on it
    public Customer? SavedCustomer { get; private set; }

    /// <summary>
    /// Keeps every created chip so that each click can recheck all chips against CompanyId.
    /// </summary>
    private readonly List<Microsoft.UI.Xaml.Controls.Primitives.ToggleButton> _chips = [];

    public CustomerEditorDialog(string? editingGuid)
    {
        // ViewModel is assigned before InitializeComponent and BuildCompanyChips because
        // BuildCompanyChips reads ShowsBillingCompany, Companies and CompanyId from it.
        ViewModel = new CustomerEditorViewModel(editingGuid);
        InitializeComponent();
        // Runs after InitializeComponent because the chips are added to the CompanyChips panel
        // that the markup creates.
        BuildCompanyChips();

        KeyboardAcceleratorPlacementMode = KeyboardAcceleratorPlacementMode.Hidden;
        Services.ShortcutService.Add(this, VirtualKey.S, VirtualKeyModifiers.Control, SaveFromShortcut, true);

        Opened += (_, _) => FirstNameRow.TextBox.Focus(Microsoft.UI.Xaml.FocusState.Programmatic);
    }

    public static async Task<Customer?> ShowAsync(string? editingGuid)
    {
        var dlg = new CustomerEditorDialog(editingGuid);
        await Services.DialogService.ShowAsync(dlg);
        // Null when the dialog closed without a successful save.
        return dlg.SavedCustomer;
    }

    // ── Save ────────────────────────────────────────────────────────────────
    private void OnPrimaryButtonClick(ContentDialog sender, ContentDialogButtonClickEventArgs args)
    {
        if (!TrySave())
        {
            // Cancelling keeps the dialog open so the user can correct the input.
            args.Cancel = true;
        }
    }

    private void SaveFromShortcut()
    {
        // Once a save has succeeded, a repeated Ctrl+S does nothing, so the customer is not saved
        // twice.
        if (SavedCustomer is not null)
        {
            return;
        }

        if (TrySave())
        {
            // The shortcut does not go through the primary button, so the dialog must be closed
            // here.
            Hide();
        }
    }

    private bool TrySave()
    {
        var result = ViewModel.Save();
        // A success result without a value is treated as a failure too.
        if (!result.Ok || result.Value is null)
        {
            var title = result.ErrorTitle ?? "Oops!";
            var message = result.Error ?? "We couldn't save that customer. Please try again.";
            Services.ToastService.Validation(title, message);
            ShowError(title, message);
            FocusField(result.ErrorField);
            return false;
        }

        SavedCustomer = result.Value;
        Services.ToastService.Success(
            ViewModel.IsEditing ? "Customer updated" : "Customer created",
            CustomerService.DisplayName(result.Value));
        return true;
    }

    private void ShowError(string title, string message)
    {
        ErrorBanner.Title = title;
        ErrorBanner.Message = message;
        ErrorBanner.Visibility = Visibility.Visible;
        // Scrolls to the top so that the banner is visible.
        Scroller.ChangeView(null, 0, null, disableAnimation: true);
    }

    private void FocusField(string? field)
    {
        // Maps the view model's error field names to input rows. A null or unknown name leaves
        // focus where it is.
        var target = field switch
        {
            "FirstName"    => FirstNameRow,
            "LastName"     => LastNameRow,
            "Email"        => EmailRow,
            "AddressLine1" => Address1Row,
            "Postcode"     => PostcodeRow,
            _              => null,
        };

        if (target is null)
        {
            return;
        }

        target.TextBox.Focus(Microsoft.UI.Xaml.FocusState.Programmatic);
        target.StartBringIntoView();
    }

    // ── Company chips ───────────────────────────────────────────────────────
    private void BuildCompanyChips()
    {
        if (!ViewModel.ShowsBillingCompany)
        {
            return;
        }

        var style = DesignSystem.Ds.Style("DsFilterChipStyle");

        foreach (var company in ViewModel.Companies)
        {
            var chip = new Microsoft.UI.Xaml.Controls.Primitives.ToggleButton
            {
                Content = string.IsNullOrWhiteSpace(company.Name) ? "No company" : company.Name,
                Tag = company.Guid,
                IsChecked = company.Guid == ViewModel.CompanyId,
            };

            // If the style lookup returns null, the chip keeps its default style.
            if (style is not null)
            {
                chip.Style = style;
            }

            chip.Click += OnChipClick;
            _chips.Add(chip);
            CompanyChips.Children.Add(chip);
        }
    }

    private void OnChipClick(object sender, Microsoft.UI.Xaml.RoutedEventArgs e)
    {
        // A ToggleButton flips its own IsChecked when clicked. The loop below resets every chip,
        // including the tapped one, so clicking the selected chip does not uncheck it.
        if (sender is Microsoft.UI.Xaml.Controls.Primitives.ToggleButton tapped
            && tapped.Tag is string guid)
        {
            ViewModel.CompanyId = guid;
        }

        foreach (var chip in _chips)
        {
            chip.IsChecked = chip.Tag as string == ViewModel.CompanyId;
        }
    }
}
