/*
 * Turns each customer into a fixed row whose display text, initials, colour, invoice count and
 * email flag are all computed once in the constructor. It also bundles rows under a letter key as
 * a list the grid can show under a header.
 */
using System.Collections.Generic;
using System.Linq;
using Bills.Core.Data;
using Bills.Core.Services;

namespace Bills.App.ViewModels.Customers;

/// <summary>One customer as a row. What the list draws.</summary>
public sealed class CustomerRowViewModel
{
    public CustomerRowViewModel(Customer customer, int invoiceCount,
        string colorHex)
    {
        Customer = customer;
        Guid = customer.Guid;
        DisplayName = CustomerService.DisplayName(customer);
        Subtitle = CustomerService.Subtitle(customer);
        Initials = CustomerService.Initials(customer);
        // A null colour becomes an empty string, so the binding always gets a string.
        ColorHex = colorHex ?? "";
        InvoiceCount = invoiceCount;
        CountText = CustomerService.InvoiceCountText(invoiceCount);
        HasValidEmail = CustomerService.MailableEmail(customer) != null;
    }

    public Customer Customer { get; }
    public string Guid { get; }
    public string DisplayName { get; }
    public string Subtitle { get; }
    /// <summary>
    /// Only an empty Subtitle hides it; a whitespace-only one still counts as present here.
    /// </summary>
    public bool HasSubtitle => Subtitle != "";
    public string Initials { get; }
    public string ColorHex { get; }
    public int InvoiceCount { get; }
    public string CountText { get; }
    public bool HasValidEmail { get; }

    /// <summary>
    /// Joins only the parts that are not blank, so a customer with no subtitle reads as name then
    /// count text, with no empty gap between commas.
    /// </summary>
    public override string ToString()
        => string.Join(", ", new[] { DisplayName, Subtitle, CountText }
            .Where(s => !string.IsNullOrWhiteSpace(s)));
}

/// <summary>One letter group, for the grid to show under a header.</summary>
public sealed class CustomerGroup : List<CustomerRowViewModel>
{
    /// <summary>
    /// The rows are copied into the list at construction, and Key is the header text that ToString
    /// also returns.
    /// </summary>
    public CustomerGroup(string key, IEnumerable<CustomerRowViewModel> rows)
        : base(rows) => Key = key;
    public string Key { get; }
    public override string ToString() => Key;
}
