/*
 * The customer detail pane: who the customer is, what they have been billed and still owe, ways
 * to reach them (call, email, map, copy, website), their invoices (each opens in Invoices), and New
 * Invoice, Edit and Delete. Load swaps in the customer by guid (null empties the pane); Reload
 * reads the same customer again after a data change. A successful delete raises Deleted so the
 * page can close the pane.
 */
using Bills.App.Services;
using Bills.App.ViewModels.Customers;
using Bills.Core.Services;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace Bills.App.Views.Customers;

public sealed partial class CustomerDetailView : UserControl
{
    public CustomerDetailView()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Starts as the same view model that Load(null) builds, so the click handlers have an object
    /// to read before the first Load.
    /// </summary>
    public CustomerDetailViewModel ViewModel { get; private set; } = new(null);

    /// <summary>The shown customer was deleted from here.</summary>
    public event EventHandler? Deleted;

    /// <summary>
    /// Kept so Reload can build the same customer again. Only Load changes it.
    /// </summary>
    private string? _guid;

    public void Load(string? guid)
    {
        _guid = guid;
        Reload();
    }

    public void Reload()
    {
        try
        {
            // Each Reload builds a fresh view model. If the constructor throws, the previous
            // ViewModel stays. If Apply throws, the new one is already in place and the pane may
            // be partly filled.
            ViewModel = new CustomerDetailViewModel(_guid);
            Apply();
        }
        catch (Exception ex)
        {
            AppLog.Error("Customer detail load failed", ex);
        }
    }

    private void Apply()
    {
        var customer = ViewModel.Customer;
        // With no customer, only the invoice list is cleared. The name, billing and contact rows
        // keep the text the last customer gave them.
        if (customer is null)
        {
            InvoicesList.ItemsSource = null;
            return;
        }

        var company = CompanyManager.ActiveCompany;
        CustomerAvatar.Text = CustomerService.Initials(customer);
        CustomerAvatar.ColorHex = company.ColorHex;
        NameText.Text = CustomerService.DisplayName(customer);
        SubtitleText.Text = CustomerService.Subtitle(customer);

        var billing = CustomerService.Billing(customer.Guid);
        BilledRow.Value = CompanyFormatter.Money(company, billing.TotalBilled);
        OutstandingRow.Value = CompanyFormatter.Money(company, billing.Outstanding);

        PhoneRow.Value = customer.PhoneNumber;
        EmailRow.Value = customer.Email;
        // The copy row depends on MailableEmail, while the email row itself shows the stored
        // value.
        CopyEmailRow.Visibility = CustomerService.MailableEmail(customer) is null ? Visibility.Collapsed : Visibility.Visible;
        var address = CustomerService.Address(customer);
        AddressRow.Subtitle = address;
        // An empty address leaves an empty subtitle and hides the copy action.
        CopyAddressRow.Visibility = address == "" ? Visibility.Collapsed : Visibility.Visible;
        var website = CustomerService.WebsiteUrl(customer);
        WebsiteRow.Value = website ?? "";
        // A null website gives the row an empty value and collapses it.
        WebsiteRow.Visibility = website is null ? Visibility.Collapsed : Visibility.Visible;

        var invoices = InvoiceService.ForActiveCompany(customerGuid: customer.Guid);
        var totals = InvoiceService.TotalsFor(invoices);
        // Each row's total is looked up by the invoice's guid in the totals computed over this
        // same list.
        InvoicesList.ItemsSource = invoices.Select(i => new CustomerInvoiceRowViewModel(i, totals[i.Guid].Total)).ToList();
        InvoicesHeader.Trailing = CustomerService.InvoiceCountText(invoices.Count);
        // With no invoices, the header still gets InvoiceCountText(0) and this text is shown
        // instead of rows.
        NoInvoicesText.Visibility = invoices.Count == 0 ? Visibility.Visible : Visibility.Collapsed;
    }

    private void OnNewInvoiceClick(object sender, RoutedEventArgs e)
    {
        // Routes to Invoices with this customer's guid, where the page opens the editor with it.
        if (ViewModel.Customer is { } c) NavigationService.NewInvoice(c.Guid);
    }

    private async void OnEditClick(object sender, RoutedEventArgs e)
    {
        // The pane is read again only when the dialog's result is non-null.
        if (ViewModel.Customer is { } c && await CustomerEditorDialog.ShowAsync(c.Guid) is not null) Reload();
    }

    private async void OnDeleteClick(object sender, RoutedEventArgs e)
    {
        // Deleted is raised only when DeleteAsync returns true.
        if (ViewModel.Customer is { } c && await CustomerActions.DeleteAsync(c.Guid)) Deleted?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// These handlers pass ViewModel.Customer on as it is, even when it is null.
    /// </summary>
    private void OnCallClick(object sender, RoutedEventArgs e) => CustomerActions.Call(ViewModel.Customer);

    private void OnEmailClick(object sender, RoutedEventArgs e) => CustomerActions.Email(ViewModel.Customer);

    private void OnCopyEmailClick(object sender, RoutedEventArgs e) => CustomerActions.CopyEmail(ViewModel.Customer);

    private void OnMapClick(object sender, RoutedEventArgs e) => CustomerActions.OpenMaps(ViewModel.Customer);

    private void OnCopyAddressClick(object sender, RoutedEventArgs e) => CustomerActions.CopyAddress(ViewModel.Customer);

    private void OnWebsiteClick(object sender, RoutedEventArgs e) => CustomerActions.OpenWebsite(ViewModel.Customer);

    private void OnInvoiceClick(object sender, ItemClickEventArgs e)
    {
        // Switches to Invoices, or raises RouteRequested if Invoices is already showing, and that
        // page then selects the invoice.
        if (e.ClickedItem is CustomerInvoiceRowViewModel row) NavigationService.OpenInvoice(row.Guid);
    }
}
