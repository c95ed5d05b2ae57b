/*
 * Tests period reports, drill-down routes, CSV and PDF export, a JSON export imported into a
 * second store, and switching demo mode on and off. Reports are built against a fixed time rather
 * than the clock, so every period boundary stays the same. Each test starts from the empty store
 * that StoreTest provides.
 */
using Bills.Core.Data;
using Bills.Core.Models;
using Bills.Core.Reports;
using Bills.Core.Services;
using Bills.Core.Transfer;
using PdfSharp.Pdf.IO;

namespace Bills.Tests;

public class ReportAndTransferTests : StoreTest
{
    /// <summary>
    /// A fixed reference time that every report call in this class uses.
    /// </summary>
    private static readonly DateTime Now = new(2026, 3, 20, 12, 0, 0);

    /// <summary>
    /// Creates an invoice on the given date, due 30 days later.
    /// </summary>
    private static Invoice Dated(Customer customer, Item item, int count, DateTime date)
    {
        var draft = Draft(customer, (item, count));
        draft.InvoiceDate = date;
        draft.DueDate = date.AddDays(30);
        return InvoiceService.Create(draft).Value!;
    }

    [Fact]
    public void ReportForAPeriodBucketsDrillsDownAndExports()
    {
        var ada = NewCustomer();
        var bob = NewCustomer("Bob", "Brown");
        var design = NewItem("Design", "100", 20m);
        var print = NewItem("Print", "10", 0m);
        var paid = Dated(ada, design, 1, new DateTime(2026, 2, 5));
        Dated(bob, print, 3, new DateTime(2026, 3, 10));
        Dated(ada, design, 2, new DateTime(2026, 3, 11));
        // This invoice falls before the three-month window, so no figure below includes it.
        Dated(ada, design, 1, new DateTime(2025, 11, 30));
        InvoiceService.MarkAsPaid(paid.Guid);

        var data = ReportsData.Build(ReportPeriod.Last3Months, Now);

        // Worked: 100 + 20% = 120, 3 × 10 at 0% = 30, and 2 × 100 + 20% = 240, giving 390 over
        // three invoices.
        Assert.Equal((3, 390.0), (data.InvoiceCount, data.Revenue));
        // 120 is the one invoice marked paid; 30 + 240 = 270 is outstanding; neither unpaid
        // invoice is past its due date at the fixed time.
        Assert.Equal((270.0, 120.0, 0.0), (data.Outstanding, data.Paid, data.Overdue));
        // There is one bucket per month, and the first is empty; the third sums 30 + 240.
        Assert.Equal(new[] { (new DateTime(2026, 1, 1), 0.0, 0), (new DateTime(2026, 2, 1), 120.0, 1), (new DateTime(2026, 3, 1), 270.0, 2) },
            data.Buckets.Select(b => (b.Start, b.Value, b.Count)));
        Assert.Equal(new[] { ("Ada Lovelace", 360.0), ("Bob Brown", 30.0) }, data.Customers.Select(c => (c.Name, c.Total)));
        // Tax is grouped by rate: 0% has net 30 and tax 0, and 20% has net 100 + 200 = 300 and tax
        // 60.
        Assert.Equal(new[] { (0m, 30.0, 0.0), (20m, 300.0, 60.0) }, data.Taxes.Select(t => (t.Rate, t.Net, t.Tax)));
        // A this-month report has one bucket per day, and the reference month has 31 days.
        Assert.Equal(31, ReportsData.Build(ReportPeriod.ThisMonth, Now).Buckets.Count);

        var march = ReportDrilldown.Bucket(data.Buckets[2], ReportPeriod.Last3Months);
        // Rebuilding from the RouteId must give the same bucket: two invoices totalling 270.
        var routed = ReportDrilldown.FromRoute(march.RouteId)!;
        Assert.Equal((2, 270.0), (routed.BuildData(Now).InvoiceCount, routed.BuildData(Now).Revenue));
        var byAda = ReportDrilldown.Customer(data.Customers[0], ReportPeriod.Last3Months).Resolve(Now);
        // One customer's invoices in the window, newest first; the invoice from before the window
        // (INV-4) does not appear.
        Assert.Equal(new[] { "INV-3", "INV-1" }, byAda.Select(e => e.Number));

        var entries = ReportDrilldown.All(ReportPeriod.Last3Months).Resolve(Now);
        // The export is written under Folder and returns its path; the CSV carries the period name
        // and a section heading.
        var csv = ReportExporter.Export(ReportExportFormat.Csv, data, entries, "Revenue", Folder, Now)!;
        var text = File.ReadAllText(csv);
        Assert.Contains("Period,Last 3 months", text);
        Assert.Contains("Monthly revenue", text);
        var pdf = ReportExporter.Export(ReportExportFormat.Pdf, data, entries, "Revenue", Folder, Now)!;
        using var doc = PdfReader.Open(pdf, PdfDocumentOpenMode.Import);
        Assert.True(doc.PageCount >= 1);
    }

    [Fact]
    public void ExportImportsIntoAFreshStoreAsTheSameRecords()
    {
        var customer = NewCustomer();
        var design = NewItem("Design", "100", 20m);
        NewInvoice(customer, (design, 2));
        TaxService.Add("12.5");
        PaymentTermService.Add("NET 60");
        SettingsStore.VatIncluded = true;
        // The export is taken after adding a tax, a payment term and a setting, so all of them
        // travel with the records.
        var json = DataTransfer.Export();

        var fresh = Path.Combine(Folder, "fresh");
        // The second store sits inside Folder, so Dispose deletes it too.
        CoreContext.UseStore(DataStore.CreateIsolated(fresh));
        Bootstrapper.Start();
        var result = DataTransfer.Import(json);

        Assert.True(result.Ok, result.Error);
        Assert.Equal((1, 1, 1, 1, 1, 1), (result.Companies, result.Customers, result.Items, result.Invoices, result.Taxes, result.PaymentTerms));
        Assert.True(SettingsStore.VatIncluded);
        // The imported company is not made active by the import, so the test switches to the
        // item's company first.
        CompanyManager.SwitchTo(design.CompanyId);
        var invoice = Assert.Single(InvoiceService.ForActiveCompany());
        Assert.Equal((customer.Guid, 240.0), (invoice.CustomerId, InvoiceService.Totals(invoice).Total));
        var after = Rows(DataTransfer.Export());
        // Every record of the first export must come back unchanged in the new store's export,
        // apart from the stamp that Rows strips.
        Assert.All(Rows(json), row => Assert.Equal(row.Value, after[row.Key]));

        // Importing the same file again still reports one invoice, yet the store keeps a single
        // invoice rather than two.
        Assert.Equal(1, DataTransfer.Import(json).Invoices);
        Assert.Single(InvoiceService.ForActiveCompany());
        // A wrong format marker and text that is not JSON both give the same error.
        Assert.Equal(DataTransfer.InvalidFileError, DataTransfer.Import("""{"format":"other","version":1}""").Error);
        Assert.Equal(DataTransfer.InvalidFileError, DataTransfer.Import("not json").Error);
        Bootstrapper.SetDemoMode(true);
        Assert.Equal(DataTransfer.DemoModeError, DataTransfer.Import(json).Error);
    }

    /// <summary>Each record of an export by guid, and its reference lists and settings, without the
    /// stamp SaveChanges sets.</summary>
    private static Dictionary<string, string> Rows(string json)
    {
        // Reference lists and settings are keyed by their section name, and records by guid, all
        // in one dictionary so that one export can be matched against another.
        var o = System.Text.Json.Nodes.JsonNode.Parse(json)!.AsObject();
        var rows = new[] { "taxes", "payment_terms", "settings" }.ToDictionary(k => k, k => o[k]!.ToJsonString());
        foreach (var key in new[] { "companies", "customers", "items", "invoices" })
            foreach (var row in o[key]!.AsArray().Select(r => r!.AsObject()))
            {
                // The save stamps updated_date again, so it would differ between stores even for
                // an identical record.
                row.Remove("updated_date");
                rows[(string)row["guid"]!] = row.ToJsonString();
            }
        return rows;
    }

    [Fact]
    public void DemoModeSwitchesToSeededDataAndBack()
    {
        // The real company's guid is kept so the test can check that leaving demo mode comes back
        // to it.
        var mine = CompanyManager.ActiveCompany.Guid;
        NewInvoice(NewCustomer(), (NewItem("Design", "100", 20m), 1));

        Bootstrapper.SetDemoMode(true);
        Assert.True(CoreContext.Store.IsDemoMode);
        Assert.True(Preferences.DemoMode);
        // Demo mode runs on a seeded company of its own, with invoices and the demo tax rate.
        Assert.NotEqual(mine, CompanyManager.ActiveCompany.Guid);
        Assert.NotEmpty(InvoiceService.ForActiveCompany());
        Assert.Contains(DemoSeeder.DemoTaxRate, TaxService.Rates());

        Bootstrapper.SetDemoMode(false);
        Assert.False(CoreContext.Store.IsDemoMode);
        Assert.Equal(mine, CompanyManager.ActiveCompany.Guid);
        // Back in the real store, only the one invoice created before the switch is listed.
        Assert.Single(InvoiceService.ForActiveCompany());
    }
}
