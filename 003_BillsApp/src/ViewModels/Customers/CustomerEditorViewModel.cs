/*
 * Fills editable fields from an existing customer, or leaves them blank for a new one, and turns
 * them back into a Customer handed to CustomerService.Save. The constructor fixes the mode:
 * EditingGuid comes from the record actually found, so Title, SaveText and the Guid sent on save
 * all follow it. The company picker only matters with more than one company, and otherwise Save
 * sends an empty CompanyId whatever was picked.
 */
using System.Collections.Generic;
using Bills.Core.Data;
using Bills.Core.Services;
using CommunityToolkit.Mvvm.ComponentModel;

namespace Bills.App.ViewModels.Customers;

/// <summary>
/// Behind the Customer sheet, for adding a customer or updating one.
/// </summary>
public sealed partial class CustomerEditorViewModel : ObservableObject
{
    /// <summary>
    /// Every field starts as an empty string, and the constructor copies an existing record in with
    /// nulls turned into empty strings, so bindings never see null.
    /// </summary>
    [ObservableProperty] private string _firstName = "";
    [ObservableProperty] private string _lastName = "";
    [ObservableProperty] private string _companyName = "";
    [ObservableProperty] private string _email = "";
    [ObservableProperty] private string _phone = "";
    [ObservableProperty] private string _address1 = "";
    [ObservableProperty] private string _address2 = "";
    [ObservableProperty] private string _address3 = "";
    [ObservableProperty] private string _county = "";
    [ObservableProperty] private string _postcode = "";
    /// <summary>
    /// Holds a company Guid, which is sent on save only when ShowsBillingCompany is true.
    /// </summary>
    [ObservableProperty] private string _companyId = "";

    /// <summary>
    /// The record being edited, or null when this is a new one.
    /// </summary>
    public string? EditingGuid { get; }

    /// <summary>True when this is editing rather than adding.</summary>
    public bool IsEditing => EditingGuid != null;

    /// <summary>The sheet's heading.</summary>
    public string Title => IsEditing ? "Update Customer" : "New Customer";

    /// <summary>The confirming action's name.</summary>
    public string SaveText => IsEditing ? "Update" : "Save";

    /// <summary>The records on offer, for the company picker.</summary>
    public IReadOnlyList<Company> Companies { get; }

    /// <summary>
    /// Bill under in two or more, so say whose bill it is. In one the
    /// picker is not a question being asked.
    /// </summary>
    public bool ShowsBillingCompany => Companies.Count > 1;

    public CustomerEditorViewModel(string? editingGuid)
    {
        var customer = CustomerService.Find(editingGuid);
        // Taken from the lookup result rather than the argument, so when the lookup gives null,
        // EditingGuid is null and the sheet behaves as adding.
        EditingGuid = customer?.Guid;
        Companies = CompanyManager.All(false);
        // A new customer, or one whose CompanyId is null or empty, starts on the active company's
        // Guid. The customer! is sound because a null customer makes customer?.CompanyId null,
        // which always takes the first branch.
        CompanyId = string.IsNullOrEmpty(customer?.CompanyId)
            ? CompanyManager.ActiveCompany.Guid
            : customer!.CompanyId;
        if (customer != null)
        {
            FirstName = customer.FirstName ?? "";
            LastName = customer.LastName ?? "";
            CompanyName = customer.CompanyName ?? "";
            Email = customer.Email ?? "";
            Phone = customer.PhoneNumber ?? "";
            Address1 = customer.AddressLine1 ?? "";
            Address2 = customer.AddressLine2 ?? "";
            Address3 = customer.AddressLine3 ?? "";
            County = customer.County ?? "";
            Postcode = customer.Postcode ?? "";
        }
    }

    /// <summary>Stores what is entered.</summary>
    public ServiceResult<Customer> Save() => CustomerService.Save(new Customer
    {
        Guid = EditingGuid ?? "",
        FirstName = FirstName,
        LastName = LastName,
        CompanyName = CompanyName,
        Email = Email,
        PhoneNumber = Phone,
        AddressLine1 = Address1,
        AddressLine2 = Address2,
        AddressLine3 = Address3,
        County = County,
        Postcode = Postcode,
        CompanyId = ShowsBillingCompany ? CompanyId : "",
    });
}
