/*
 * Builds a fixed demo dataset inside a caller-supplied context. It adds one tax row, then for each
 * company in the hard-coded table it adds a company record, that company's deduplicated customers,
 * one item per invoice line, and one invoice whose basket JSON references those items. Entities
 * are only added to the context here; the caller commits them. Invoice and due dates are rebuilt
 * in the anchor date's year from month and day pairs, so the data moves with the calendar year but
 * keeps its spacing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bills.Core.Services;
using Microsoft.EntityFrameworkCore;

namespace Bills.Core.Data;

/// <summary>
/// Loads a polished, deterministic dataset for the demo store.
/// </summary>
public static class DemoSeeder
{
    /// <summary>
    /// Amount is the line total, not a unit price; Seed derives the unit price from it.
    /// </summary>
    private sealed record DemoLine(string Name, int Quantity, double Amount);

    /// <summary>
    /// The month and day pairs carry no year; DateFor places them in the seed year.
    /// </summary>
    private sealed record DemoInvoice(
        string Number,
        string CustomerName,
        string CustomerAddress,
        int InvoiceMonth,
        int InvoiceDay,
        int DueMonth,
        int DueDay,
        Models.InvoiceState Status,
        DemoLine[] Lines);

    /// <summary>
    /// Prefix becomes the company's invoice prefix, and Invoices are seeded in array order.
    /// </summary>
    private sealed record DemoCompany(
        string Name,
        string Prefix,
        string VatNumber,
        string ColorHex,
        string Address,
        DemoInvoice[] Invoices);

    /// <summary>
    /// Italian VAT is 22% — shared by every demo item.
    /// </summary>
    public static readonly decimal DemoTaxRate = 22;

    /// <summary>
    /// Uses the local clock, so every demo date lands in the current year.
    /// </summary>
    public static void Seed(AppDbContext ctx) => Seed(ctx, DateTime.Now);

    /// <summary>Overload with an explicit anchor date for deterministic tests.</summary>
    public static void Seed(AppDbContext ctx, DateTime now)
    {
        // A single tax row is added before any company, and every item also carries the same rate
        // directly.
        ctx.Taxes.Add(new Tax { Rate = DemoTaxRate });
        
        var companies = DemoCompanies();
        // The index is used as SortOrder and as a millisecond offset on CreatedDate, so companies
        // keep table order; for example, the third company is created at now plus 2 ms.
        for (var companyIndex = 0; companyIndex < companies.Length; companyIndex++)
        {
            var demoCompany = companies[companyIndex];
            var company = new Company
            {
                Guid = Guids.New(),
                Name = demoCompany.Name,
                InvoicePrefix = demoCompany.Prefix,
                VatNumber = demoCompany.VatNumber,
                RegNumber = "",
                ColorHex = demoCompany.ColorHex,
                Address = demoCompany.Address,
                PaymentDetails = "",
                CurrencyCode = "EUR",
                SortOrder = companyIndex,
                IsArchived = false,
                CreatedDate = now.AddMilliseconds(companyIndex),
            };
            // Customers, items and invoices link to this company through CompanyId = company.Guid,
            // so the Guid must already be set, as it is above.
            ctx.Companies.Add(company);

            // Customers are deduplicated per company by name, so the Customers
            // tab shows a plausible client roster.
            var customers = new Dictionary<string, Customer>();

            // An invoice reuses the first customer created under its name, so a later entry with
            // the same name but a different address would keep the first address.
            foreach (var demoInvoice in demoCompany.Invoices)
            {
                if (!customers.TryGetValue(demoInvoice.CustomerName, out var customer))
                {
                    customer = new Customer
                    {
                        Guid = Guids.New(),
                        CompanyId = company.Guid,
                        FirstName = "",
                        LastName = "",
                        CompanyName = demoInvoice.CustomerName,
                        Email = "",
                        PhoneNumber = "",
                        AddressLine1 = demoInvoice.CustomerAddress,
                        AddressLine2 = "",
                        AddressLine3 = "",
                        County = "",
                        Postcode = "",
                        IsArchived = false,
                    };
                    // The map is local to this company, so the same customer name under two
                    // companies becomes two separate customers.
                    customers[demoInvoice.CustomerName] = customer;
                    ctx.Customers.Add(customer);
                }

                // Basket lines refer to items by Guid and are stored on the invoice as JSON.
                var basket = new Models.InvoiceBasket();
                foreach (var line in demoInvoice.Lines)
                {
                    // Each line gets its own item row with the right unit price, so
                    // the invoice total, the customer card total, and every summary
                    // figure all reconcile exactly to `Amount`.
                    var item = new Item
                    {
                        Guid = Guids.New(),
                        CompanyId = company.Guid,
                        Name = line.Name,
                        ItemDescription = "",
                        Price = line.Quantity == 0 ? line.Amount : line.Amount / line.Quantity,
                        TaxRate = DemoTaxRate,
                        IsArchived = false,
                        IsHistoric = false,
                    };
                    // The price was derived as Amount divided by Quantity; for example, 3 days at
                    // 2400 gives 800 each, and 12 illustrations at 2160 give 180. A zero quantity
                    // keeps Amount as the price rather than dividing by zero.
                    ctx.Items.Add(item);
                    // Count holds the line quantity, so count times unit price gives back the line
                    // Amount.
                    basket.Items.Add(new Models.InvoiceBasketItem
                    {
                        ItemGuid = item.Guid,
                        Count = line.Quantity,
                    });
                }

                // The customer is whichever one was found or created above, and the due date is
                // moved to the end of its day through EndOfDay.
                ctx.Invoices.Add(new Invoice
                {
                    Guid = Guids.New(),
                    CompanyId = company.Guid,
                    InvoiceId = InvoiceNumberValue(demoInvoice.Number),
                    InvoiceDate = DateFor(now, demoInvoice.InvoiceMonth, demoInvoice.InvoiceDay),
                    DueDate = DateFor(now, demoInvoice.DueMonth, demoInvoice.DueDay).EndOfDay(),
                    Status = demoInvoice.Status,
                    IsArchived = false,
                    Notes = "",
                    CustomerId = customer.Guid,
                    Basket = basket.ToJson(),
                });
            }
        }
    }

    /// <summary>
    /// Splits on hyphens and parses the last piece: "INV-2041" gives 2041 and "HC-0117" gives 117.
    /// A string without a hyphen is parsed whole, and a non-numeric tail yields 0.
    /// </summary>
    public static long InvoiceNumberValue(string number)
    {
        return long.TryParse(number.Split('-').Last(), out var value) ? value : 0;
    }

    /// <summary>
    /// The day-of-month clamped to the month's length so February dates do not
    /// overflow into the next month.
    /// </summary>
    public static DateTime DateFor(DateTime now, int month, int day)
    {
        // For example, day 31 in a 30-day month becomes 30, and day 30 in February becomes 28 or
        // 29. The month must be 1 to 12, or DaysInMonth throws.
        var clamped = Math.Min(day, DateTime.DaysInMonth(now.Year, month));
        // Every date is fixed at 09:00 local time in the anchor's year, even when the month falls
        // after the anchor date.
        return new DateTime(now.Year, month, clamped, 9, 0, 0, DateTimeKind.Local);
    }

    /// <summary>
    /// Each call builds new arrays, and each company lists its invoices newest first.
    /// </summary>
    private static DemoCompany[] DemoCompanies()
    {
        // Statuses are set directly rather than worked out from the dates, so an Overdue invoice
        // stays Overdue whatever the anchor date.
        return
        [
            new(
                "Northvale Studio", "INV", "IT 04412870963", "#0EA06E", "Via Tortona 27, Milan",
                [
                    new("INV-2041", "Atlas Media Group", "Via Savona 8, Milan", 8, 12, 9, 11, Models.InvoiceState.Unpaid, [
                        new("Brand identity system", 1, 4800),
                        new("Motion guidelines", 1, 1200),
                        new("Art direction (day rate)", 3, 2400),
                    ]),
                    new("INV-2040", "Verdant Foods", "Corso Buenos Aires 2, Milan", 8, 4, 9, 3, Models.InvoiceState.Paid, [
                        new("Packaging refresh", 1, 3600),
                        new("Photography direction", 2, 1700),
                    ]),
                    new("INV-2038", "Kite Robotics", "Via Ripamonti 44, Milan", 7, 22, 8, 21, Models.InvoiceState.Overdue, [
                        new("Product UI audit", 1, 2900),
                        new("Design system sprint", 1, 5400),
                    ]),
                    new("INV-2035", "Solaris Energia", "Via Farini 61, Milan", 7, 9, 8, 8, Models.InvoiceState.Paid, [
                        new("Annual report layout", 1, 2150),
                    ]),
                    new("INV-2031", "Nord Ceramics", "Via Padova 120, Milan", 6, 28, 7, 28, Models.InvoiceState.Refunded, [
                        new("Catalogue design", 1, 1850),
                    ]),
                    new("INV-2029", "Bellini Legal", "Via Manzoni 3, Milan", 6, 15, 7, 15, Models.InvoiceState.Voided, [
                        new("Website copy layout", 1, 980),
                    ]),
                ]),
            new(
                "Harbor & Co.", "HC", "IT 09918330157", "#3B6FD4", "Piazza Duomo 4, Turin",
                [
                    new("HC-0117", "Fjord Logistics", "Corso Vercelli 9, Turin", 8, 18, 9, 17, Models.InvoiceState.Unpaid, [
                        new("Q3 advisory retainer", 1, 6000),
                        new("Warehouse audit", 2, 2400),
                    ]),
                    new("HC-0115", "Marlowe Retail", "Via Roma 51, Turin", 8, 2, 9, 1, Models.InvoiceState.Paid, [
                        new("Supply chain mapping", 1, 3250),
                    ]),
                    new("HC-0112", "Aster Pharma", "Via Po 14, Turin", 7, 19, 8, 18, Models.InvoiceState.Overdue, [
                        new("Compliance workshop", 1, 1900),
                        new("Documentation", 1, 750),
                    ]),
                    new("HC-0109", "Cortina Hotels", "Via Garibaldi 88, Turin", 7, 1, 7, 31, Models.InvoiceState.Paid, [
                        new("Ops review", 1, 4100),
                    ]),
                ]),
            new(
                "Lumen Freelance", "LM", "IT 02277440488", "#C0722A", "Via dei Neri 12, Florence",
                [
                    new("LM-0088", "Studio Fiora", "Borgo Pinti 7, Florence", 8, 20, 9, 19, Models.InvoiceState.Unpaid, [
                        new("Illustration set (12)", 12, 2160),
                    ]),
                    new("LM-0086", "Caffè Trentuno", "Via Ghibellina 30, Florence", 8, 6, 9, 5, Models.InvoiceState.Paid, [
                        new("Menu design", 1, 640),
                        new("Signage artwork", 2, 480),
                    ]),
                    new("LM-0083", "Onda Surf Club", "Lungarno Colombo 5, Florence", 7, 15, 8, 14, Models.InvoiceState.Overdue, [
                        new("Poster campaign", 3, 1350),
                    ]),
                ]),
        ];
    }
}
