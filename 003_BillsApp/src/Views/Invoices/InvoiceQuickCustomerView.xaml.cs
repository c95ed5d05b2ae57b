/*
 * Creates a customer from five text fields inside the invoice editor dialog and hands the new
 * customer's Guid to the customer picker. The host calls OnActivated to focus the first field and
 * OnCommit to submit, just as the Create button does; Cancel pops this screen without creating
 * anything. A thrown exception gets a generic toast, while a failed result shows a banner, a toast
 * and focus on the field at fault.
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
/// Creates a customer from name, company, email and phone, and picks it
/// for the invoice.
/// </summary>
public sealed partial class InvoiceQuickCustomerView : UserControl, IEditorScreen
{
    private readonly InvoiceEditorDialog _host;
    private readonly InvoiceCustomerPickerView _picker;

    internal InvoiceQuickCustomerView(InvoiceEditorDialog host, InvoiceCustomerPickerView picker)
    {
        _host = host;
        _picker = picker;
        InitializeComponent();
    }

    public void OnActivated() => FirstNameRow.Focus(FocusState.Programmatic);

    public void OnCommit() => Create();

    private void OnCancelClick(object sender, RoutedEventArgs e) => _host.Pop();

    private void OnCreateClick(object sender, RoutedEventArgs e) => Create();

    private void Create()
    {
        ServiceResult<Bills.Core.Data.Customer> result;
        // An exception is logged and leaves the form as typed, with no banner, so the user can
        // simply try again.
        try
        {
            result = CustomerService.CreateQuick(
                FirstNameRow.Text,
                LastNameRow.Text,
                CompanyNameRow.Text,
                EmailRow.Text,
                PhoneRow.Text);
        }
        catch (Exception ex)
        {
            AppLog.Error("Quick customer failed", ex);
            ToastService.Error(
                "Something went wrong",
                "Sorry. Something went wrong. Please try again");
            return;
        }

        // A success with no value counts as a failure; missing error text falls back to the title
        // "Oops!" and an empty message.
        if (!result.Ok || result.Value is null)
        {
            ShowValidation(
                result.ErrorTitle ?? "Oops!",
                result.Error ?? string.Empty,
                result.ErrorField);
            return;
        }

        // A customer added from here is picked straight away.
        _picker.Pick(result.Value.Guid);
    }

    private void ShowValidation(string title, string message, string? field)
    {
        ErrorBanner.Title = title;
        ErrorBanner.Message = message;
        ErrorBanner.Visibility = Visibility.Visible;
        // Scrolls to the top without animation so the banner is in view.
        Scroller.ChangeView(null, 0, null, disableAnimation: true);

        ToastService.Validation(title, message);

        var target = field switch
        {
            "FirstName" => FirstNameRow.TextBox,
            "Email" => EmailRow.TextBox,
            _ => null,
        };
        target?.Focus(FocusState.Programmatic);
    }
}
