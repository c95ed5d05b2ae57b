/*
 * Rebuilds the grouped customer list for the active company whenever the search text changes or
 * Reload is called, then sets the empty-state text and raises Reloaded. Rows are new objects on
 * every reload, so the view re-finds the earlier selection by passing SelectedGuid to FindRow.
 * Clearing HasSelection also forgets SelectedGuid.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Bills.Core.Data;
using Bills.Core.Services;
using CommunityToolkit.Mvvm.ComponentModel;

namespace Bills.App.ViewModels.Customers;

/// <summary>
/// Behind the Customers page. The real list, where choosing a customer
/// opens their detail and the button opens the Customer sheet.
/// </summary>
public sealed partial class CustomersViewModel : ObservableObject
{
    public ObservableCollection<CustomerGroup> Groups { get; } = new();

    /// <summary>The filter; the list reloads when it changes.</summary>
    [ObservableProperty] private string _searchText = "";

    /// <summary>True when nothing is listed.</summary>
    [ObservableProperty] private bool _isListEmpty;

    /// <summary>What the empty state says.</summary>
    [ObservableProperty] private string _emptyTitle = "";
    [ObservableProperty] private string _emptyMessage = "";
    [ObservableProperty] private string _emptyButtonText = "";

    [ObservableProperty] private bool _hasSelection;

    public string? SelectedGuid { get; set; }

    /// <summary>
    /// The rows have been rebuilt, so whatever was selected needs finding
    /// again.
    /// </summary>
    public event EventHandler? Reloaded;

    public CustomersViewModel() => Reload();

    public void Reload()
    {
        var colour = CompanyManager.ActiveCompany.ColorHex;
        // Trimmed so a search of only spaces counts as no search and shows the No Customers state
        // rather than No Results.
        var search = (SearchText ?? "").Trim();
        var filtered = CustomerService.ForActiveCompany(search);
        var counts = CustomerService.InvoiceCounts();

        // Groups is cleared and refilled in place, since the property has no setter and bindings
        // must keep the same collection.
        Groups.Clear();
        foreach (var section in CustomerService.Sections(filtered))
        {
            // A customer missing from the counts shows 0 invoices.
            var rows = section.Customers.Select(c => new CustomerRowViewModel(
                c, counts.TryGetValue(c.Guid, out var n) ? n : 0, colour));
            Groups.Add(new CustomerGroup(section.Key, rows));
        }

        // Emptiness is judged from the filtered customers, not from the groups built from them.
        IsListEmpty = filtered.Count == 0;
        if (search != "")
        {
            EmptyTitle = "No Results";
            EmptyMessage = $"No customers match \"{search}\".";
            EmptyButtonText = "";
        }
        else
        {
            EmptyTitle = "No Customers";
            EmptyMessage = "Add a customer to start sending them invoices.";
            EmptyButtonText = "New Customer";
        }
        // Raised last, after Groups and the empty-state text are final, so handlers see the new
        // rows.
        Reloaded?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>The one for this guid, for keeping selection across a reload.</summary>
    public CustomerRowViewModel? FindRow(string guid)
    {
        // An empty or null guid never matches a row.
        if (string.IsNullOrEmpty(guid)) return null;
        foreach (var group in Groups)
            foreach (var row in group)
                if (row.Guid == guid) return row;
        return null;
    }

    partial void OnSearchTextChanged(string value) => Reload();

    partial void OnHasSelectionChanged(bool value)
    {
        // Deselecting drops the remembered guid, so the next reload restores nothing; setting it
        // true leaves SelectedGuid unchanged.
        if (!value) SelectedGuid = null;
    }
}
