/*
 * Exercises the catalogue services against the shared store fixture from StoreTest: customers,
 * versioned items, quick item price parsing under each company's locale, tax rates and payment
 * terms. Each test builds its own data through fixture helpers, then checks what the services
 * return and refuse.
 */
using Bills.Core.Data;
using Bills.Core.Models;
using Bills.Core.Services;

namespace Bills.Tests;

public class CatalogueTests : StoreTest
{
    [Fact]
    public void CustomerSavesAndCannotBeDeletedWhileInvoiced()
    {
        // A customer without an email is refused, and the error names the field that failed.
        var missingEmail = CustomerService.Save(new Customer { FirstName = "Ada", LastName = "Lovelace", AddressLine1 = "1 Lane", Postcode = "AB1" });
        Assert.Equal("Email", missingEmail.ErrorField);

        var customer = NewCustomer();
        var design = NewItem("Design", "100", 20m);
        // Three invoices leave the customer with paid, open and voided work, so both billing
        // figures are non-zero and the delete check has invoices to block on.
        var paid = NewInvoice(customer, (design, 1));
        NewInvoice(customer, (design, 2));
        InvoiceService.MarkAsPaid(paid.Guid);
        InvoiceService.SetStatus(NewInvoice(customer, (design, 1)).Guid, InvoiceState.Voided);

        Assert.Equal(new CustomerBilling(480, 240), CustomerService.Billing(customer.Guid));
        var refused = CustomerService.Delete(customer.Guid);
        Assert.Equal(CustomerDeleteCheck.BlockedTitle, refused.ErrorTitle);
        Assert.NotNull(CustomerService.Find(customer.Guid));

        // Delete is only accepted once every invoice of the active company has gone.
        foreach (var i in InvoiceService.ForActiveCompany()) InvoiceService.Delete(i.Guid);
        Assert.True(CustomerService.Delete(customer.Guid).Ok);
        Assert.Null(CustomerService.Find(customer.Guid));
    }

    [Fact]
    public void SavingAnItemMakesANewVersionForItsOwnCompany()
    {
        var first = CompanyManager.ActiveCompany;
        var design = NewItem("Design", "100", 20m);
        // Creating a company also switches the active company, as the next assertion checks.
        CompanyManager.Create(new Company { Name = "Second" });
        Assert.NotEqual(first.Guid, CompanyManager.ActiveCompany.Guid);

        // Passing the original item's company puts the new version with its own company rather
        // than the now-active one, and the old version becomes historic.
        var saved = ItemService.SaveAsNewVersion(new ItemDraft { Name = "Design", Description = "v2", PriceText = "120", TaxRate = 20m },
            design.Guid, ItemService.CompanyOf(design)).Value!;

        Assert.Equal((first.Guid, 120.0), (saved.CompanyId, saved.Price));
        Assert.True(ItemService.Find(design.Guid)!.IsHistoric);
        Assert.Equal("Description", ItemService.SaveAsNewVersion(new ItemDraft { Name = "X", PriceText = "1" }).ErrorField);
    }

    [Fact]
    public void QuickItemReadsThePriceInTheCompanysFormat()
    {
        var company = CompanyManager.ActiveCompany;
        company.LocaleIdentifier = "de-DE";
        CompanyManager.Update(company);
        // "7,50" is read with a decimal comma under de-DE.
        Assert.Equal(7.5, ItemService.CreateQuick("Coffee", "7,50", 0m, null).Value!.Price);

        company.LocaleIdentifier = "en-GB";
        CompanyManager.Update(company);
        Assert.Equal(1200.0, ItemService.CreateQuick("Laptop", "1,200.00", 20m, null).Value!.Price);
        // Under en-GB a comma followed by two digits is still read as a decimal comma, while
        // "1,200" is read as thousands.
        Assert.Equal(7.5, ItemService.CreateQuick("Tea", "7,50", 0m, null).Value!.Price);
        Assert.Equal(1200.0, ItemService.CreateQuick("Desk", "1,200", 20m, null).Value!.Price);
        Assert.Equal("Price", ItemService.CreateQuick("Free", " ", 0m, null).ErrorField);

        SettingsStore.VatIncluded = true;
        // With VAT included, the entered price is gross: 120.00 at 20% is stored as 100 net (120 /
        // 1.2), compared to six places.
        Assert.Equal(100.0, ItemService.CreateQuick("Gross", "120.00", 20m, null).Value!.Price, 6);
    }

    [Fact]
    public void TaxRatesAndPaymentTermsRefuseDuplicates()
    {
        Assert.Equal(new[] { 0m, 5m, 20m }, TaxService.Rates());
        Assert.True(TaxService.Add("12.5%").Ok);
        // Input is trimmed before the duplicate check, so " 20 " matches the default 20% rate.
        Assert.Equal(TaxService.DuplicateError(20m), TaxService.Add(" 20 ").Error);
        // The upper bound applies only with enforceRange, while a negative rate is refused either
        // way.
        Assert.Equal(TaxService.InvalidRateError, TaxService.Add("150", enforceRange: true).Error);
        Assert.Equal(TaxService.InvalidRateError, TaxService.Add("-5").Error);
        // Updating a rate to its own value is not treated as a duplicate of itself, and the list
        // stays sorted after 12.5 is added.
        Assert.True(TaxService.Update(TaxService.All().Single(t => t.Rate == 20m).Id, "20%").Ok);
        Assert.Equal(new[] { 0m, 5m, 12.5m, 20m }, TaxService.Rates());

        Assert.Equal(PaymentTermService.Defaults, PaymentTermService.All().Select(t => t.Net));
        var net45 = PaymentTermService.Add("NET 45").Value!;
        // Saving a term under its unchanged name is accepted, but adding the same name again is
        // refused.
        Assert.True(PaymentTermService.Update(net45.Id, "NET 45").Ok);
        Assert.Equal("The payment term of 'NET 45' already exists.", PaymentTermService.Add("NET 45").Error);
        Assert.Equal(PaymentTermService.EmptyError, PaymentTermService.Add("").Error);
        Assert.Equal(45, InvoiceService.DaysFor("NET 45"));
        // The days come from the number after NET, not the 10 of the early-payment discount.
        Assert.Equal(30, InvoiceService.DaysFor("2/10 NET 30"));
    }
}
