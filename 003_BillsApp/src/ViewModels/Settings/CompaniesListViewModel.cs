/*
 * Builds the company rows for the settings page and keeps them in an observable collection that
 * the list view rearranges in place. Reload reads every company and the active one from
 * CompanyManager, then replaces all rows and updates CanReorder and Count. Each row derives its
 * display name and a dot-separated secondary line from its Company. After a drag, PersistOrder
 * sends the row Guids back to CompanyManager in their current order.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Bills.Core.Data;
using Bills.Core.Services;
using CommunityToolkit.Mvvm.ComponentModel;

namespace Bills.App.ViewModels.Settings;

/// <summary>One row of the settings list.</summary>
public sealed class CompanyRowViewModel
{
    public CompanyRowViewModel(Company company, bool isActive, bool canDelete)
    {
        Company = company;
        IsActive = isActive;
        CanDelete = canDelete;
    }

    public Company Company { get; }
    public string Guid => Company.Guid;
    public bool IsActive { get; }
    public bool CanDelete { get; }

    public string Initials => Company.Initials;
    public string ColorHex => Company.ColorHex;

    public string Name
    {
        get
        {
            string trimmed = Company.Name?.Trim() ?? "";
            // Names that are null, empty or only whitespace show as "Untitled company".
            return trimmed == "" ? "Untitled company" : trimmed;
        }
    }

    /// <remarks>
    /// <para>Tax ID · code · currency.</para>
    /// </remarks>
    public string Secondary
    {
        get
        {
            List<string> parts = [];

            string vat = Company.VatNumber?.Trim() ?? "";
            if (vat != "")
            {
                string? label = Company.TaxIdLabel?.Trim();
                // Example: label "VAT" and number " 123 " give "VAT 123", and a blank label gives
                // just "123". A blank number leaves the tax part out altogether.
                parts.Add(string.IsNullOrEmpty(label) ? vat : $"{label} {vat}");
            }

            // The prefix and the currency are always added, so the line has two or three parts.
            parts.Add(Company.DisplayPrefix);
            parts.Add(CompanyFormatter.Currency(Company));
            return string.Join(" · ", parts);
        }
    }

    public override string ToString()
        => IsActive ? $"{Name}, {Secondary}, active" : $"{Name}, {Secondary}";
}

/// <summary>
/// <para>The companies in the settings page, as an ObservableCollection the ListView
/// rearranges in place when they are dragged.</para>
/// </summary>
public sealed partial class CompaniesListViewModel : ObservableObject
{
    public ObservableCollection<CompanyRowViewModel> Rows { get; } = new();

    [ObservableProperty] private bool _canReorder;

    public int Count => Rows.Count;

    /// <summary>
    /// <para>Rebuilds from the store. Being the only company turns reordering off.</para>
    /// </summary>
    public void Reload()
    {
        List<Company> companies;
        string activeGuid;
        bool multiple;
        // All three values are read before Rows is touched, so a failed read is only logged and
        // the previous rows stay on screen.
        try
        {
            companies = CompanyManager.All(false);
            activeGuid = CompanyManager.ActiveCompany.Guid;
            multiple = companies.Count > 1;
        }
        catch (Exception ex)
        {
            AppLog.Error("Companies list reload failed", ex);
            return;
        }

        Rows.Clear();
        // Deletion is offered on every row only when there are at least two companies, so the last
        // remaining company can't be deleted from this list.
        foreach (Company company in companies)
            Rows.Add(new CompanyRowViewModel(
                company,
                isActive: company.Guid == activeGuid,
                canDelete: multiple));

        CanReorder = companies.Count > 1;
        // Count is computed from Rows rather than stored, so its change has to be raised by hand
        // after the rebuild.
        OnPropertyChanged(nameof(Count));
    }

    /// <summary>
    /// <para>The text of the delete confirmation, naming the company that takes over the
    /// deleted one's invoices, customers and items.</para>
    /// </summary>
    public string DeleteMessage(CompanyRowViewModel row)
    {
        // The survivor is the first other row in the current on-screen order. If the row is the
        // only one, the fallback phrase is used instead.
        CompanyRowViewModel? survivor = Rows.FirstOrDefault(r => r.Guid != row.Guid);
        string victim = NameOr(row.Company.Name, "this company");
        string destination = survivor is null
            ? "your remaining company"
            : NameOr(survivor.Company.Name, "your remaining company");
        return $"Deleting {victim} moves its invoices, customers and items to {destination}. This cannot be undone.";
    }

    public static string NameOr(string? name, string fallback)
    {
        string trimmed = name?.Trim() ?? "";
        return trimmed == "" ? fallback : trimmed;
    }

    /// <summary>
    /// Call this after the list view has rearranged Rows, because the order saved is exactly the
    /// order of Rows at that moment.
    /// </summary>
    public void PersistOrder()
        => CompanyManager.Reorder(Rows.Select(r => r.Guid).ToList());
}
