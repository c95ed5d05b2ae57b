/*
 * Builds a searchable, letter-grouped list of the active company's customers and rebuilds it on
 * construction, on each activation and on every search keystroke. The row whose Guid matches the
 * view model's CustomerGuid gets a check mark. Choosing a row, or finishing the quick-add view
 * that receives this picker, writes the customer to the shared view model and then unwinds the
 * host's screen stack to the editor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bills.App.ViewModels.Invoices;
using Bills.Core.Services;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace Bills.App.Views.Invoices;

/// <summary>
/// Pushed on top of the invoice editor.
///
/// Layout: back chevron + "Choose customer", a "+ New customer" row, the
/// search box, then the customer list grouped by A-Z section. Tapping a row
/// picks that customer and unwinds to the editor.
/// </summary>
public sealed partial class InvoiceCustomerPickerView : UserControl, IEditorScreen
{
    private readonly InvoiceEditorDialog _host;
    private readonly InvoiceEditorViewModel _viewModel;

    internal InvoiceCustomerPickerView(InvoiceEditorDialog host)
    {
        _host = host;
        _viewModel = host.ViewModel;
        InitializeComponent();

        // The letter headers are attached in code-behind.
        GroupHeaders.Attach(CustomerList,
            g => ((g as CustomerPickGroup)?.Key ?? "", ""));

        Reload();
    }

    public void OnActivated()
    {
        Reload();
        SearchBox.Focus(FocusState.Programmatic);
    }

    public void OnCommit()
    {
        _host.Pop();
    }

    private void Reload()
    {
        // Null text becomes empty so that query.Trim() below cannot throw.
        var query = SearchBox.Text ?? "";
        List<CustomerPickGroup> groups;
        try
        {
            var customers = CustomerService.ForActiveCompany(query);

            // IsSelected is baked in per row here.
            var selected = _viewModel.CustomerGuid;
            // IsSelected is fixed when the rows are built, so a different pick only shows after
            // the next Reload.
            groups = CustomerService.Sections(customers)
                .Select(s => new CustomerPickGroup(
                    s.Key,
                    s.Customers.Select(c => new CustomerPickRow(c, c.Guid == selected))))
                .ToList();
        }
        catch (Exception ex)
        {
            AppLog.Error("Customer picker load failed", ex);
            // After a load failure the empty state shows instead of stale rows.
            groups = new List<CustomerPickGroup>();
        }

        GroupedCustomers.Source = groups;
        CustomerList.ItemsSource = GroupedCustomers.View;

        var isEmpty = groups.Count == 0;
        // A query of only whitespace gets the generic title: "  " gives "Nothing here...", while
        // "ab" gives "No customers matching 'ab'".
        Empty.Title = query.Trim() == "" ? "Nothing here..." : $"No customers matching '{query}'";

        // Zero rows show only the EmptyState, whose button also adds a customer.
        Empty.Visibility = isEmpty ? Visibility.Visible : Visibility.Collapsed;
        CustomerList.Visibility = isEmpty ? Visibility.Collapsed : Visibility.Visible;
    }

    private void OnSearchChanged(AutoSuggestBox sender, AutoSuggestBoxTextChangedEventArgs args)
    {
        Reload();
    }

    private void OnBackClick(object sender, RoutedEventArgs e)
    {
        _host.Pop();
    }

    private void OnNewCustomerClick(object sender, RoutedEventArgs e)
    {
        _host.Push(new InvoiceQuickCustomerView(_host, this));
    }

    private void OnCustomerClick(object sender, ItemClickEventArgs e)
    {
        // Clicks on anything other than a customer row are ignored.
        if (!(e.ClickedItem is CustomerPickRow row))
        {
            return;
        }

        Pick(row.Guid);
    }

    /// <summary>Picks a customer and unwinds to the editor below.</summary>
    internal void Pick(string guid)
    {
        // The selection is stored before any screen is popped, so the editor already has it when
        // it returns.
        _viewModel.SelectCustomer(guid);
        _host.PopTo(this); // drop anything pushed above (e.g. the quick-add form)
        _host.Pop();       // then pop this picker, back to the editor
    }
}
