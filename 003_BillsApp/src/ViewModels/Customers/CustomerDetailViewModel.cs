/*
 * Looks up one customer by guid once, at construction, and holds it for the detail screen to bind
 * to.
 */
using Bills.Core.Data;
using Bills.Core.Services;
using CommunityToolkit.Mvvm.ComponentModel;

namespace Bills.App.ViewModels.Customers;

/// <summary>
/// Behind a customer's detail screen, where the list's selection opens and is
/// cleared to close: the master-detail shape the shell describes.
/// </summary>
public sealed partial class CustomerDetailViewModel : ObservableObject
{
    /// <summary>
    /// Customer is assigned only here and never reassigned afterwards.
    /// </summary>
    public CustomerDetailViewModel(string? guid) => Customer = CustomerService.Find(guid);

    /// <summary>The person these figures are about, or nothing.</summary>
    public Customer? Customer { get; }
}
