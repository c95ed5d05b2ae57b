using Bills.Core.Data;
using Bills.Core.Services;
using Microsoft.Data.Sqlite;

namespace Bills.Tests;

/// <summary>Each test gets its own store in a temporary folder, started the way the program starts it.
/// The services read one static store, so these tests run one at a time.</summary>
[Collection("store")]
public abstract class StoreTest : IDisposable
{
    protected readonly string Folder = Directory.CreateTempSubdirectory("bills-store").FullName;

    protected StoreTest()
    {
        CoreContext.UseStore(DataStore.CreateIsolated(Folder));
        Bootstrapper.Start();
    }

    public void Dispose()
    {
        SqliteConnection.ClearAllPools();
        Directory.Delete(Folder, true);
    }

    protected static Customer NewCustomer(string first = "Ada", string last = "Lovelace") =>
        CustomerService.Save(new Customer
        {
            FirstName = first, LastName = last, Email = "ada@example.com", AddressLine1 = "1 Lane", Postcode = "AB1 2CD",
        }).Value!;

    protected static Item NewItem(string name, string price, decimal rate) =>
        ItemService.SaveAsNewVersion(new ItemDraft { Name = name, Description = name + " work", PriceText = price, TaxRate = rate }).Value!;

    protected static InvoiceDraft Draft(Customer customer, params (Item Item, int Count)[] lines)
    {
        var draft = InvoiceDraft.New(null, customer.Guid);
        foreach (var (item, count) in lines) draft.SetCount(item.Guid, count);
        return draft;
    }

    protected static Invoice NewInvoice(Customer customer, params (Item Item, int Count)[] lines) =>
        InvoiceService.Create(Draft(customer, lines)).Value!;
}
