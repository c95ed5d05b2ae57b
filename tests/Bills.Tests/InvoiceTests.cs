/*
 * Exercises the invoice services against a new store for each test. It covers totals with mixed
 * and single tax rates, editing, duplicating, status changes, deletion, refused drafts, the
 * overdue sweep run at start, and a PDF in each layout. Every test starts from an empty store, so
 * invoice IDs count from 1 and can be asserted exactly.
 */
using Bills.Core.Data;
using Bills.Core.Models;
using Bills.Core.Pdf;
using Bills.Core.Services;
using PdfSharp.Pdf.IO;

namespace Bills.Tests;

public class InvoiceTests : StoreTest
{
    [Fact]
    public void InvoiceFromADraftTotalsMixedTaxRates()
    {
        var customer = NewCustomer();
        // The price is given as text, and the last argument is the tax rate in percent.
        var design = NewItem("Design", "100", 20m);
        var print = NewItem("Print", "50", 5m);

        var invoice = NewInvoice(customer, (design, 1), (print, 2));

        Assert.Equal((1L, InvoiceState.Unpaid, customer.Guid), (invoice.InvoiceId, invoice.Status, invoice.CustomerId));
        var totals = InvoiceService.Totals(invoice);
        // Worked: 1 × 100 at 20% gives tax 20, and 2 × 50 at 5% gives tax 5, so the subtotal is
        // 200, the tax 25 and the total 225. The two rates differ, so there is no uniform rate and
        // the label is plain "Tax".
        Assert.Equal((200.0, 25.0, 225.0, (decimal?)null, "Tax"), (totals.Subtotal, totals.Tax, totals.Total, totals.UniformRate, totals.TaxLabel));
        Assert.Equal(new[] { "Design", "Print" }, InvoiceService.Lines(invoice).Select(l => l.Item.Name));

        var single = NewInvoice(customer, (design, 3));
        // The next ID is 2. Worked: 3 × 100 = 300 plus 20% gives 360, and with a single rate the
        // label shows that rate.
        Assert.Equal((2L, 360.0, "Tax (20%)"), (single.InvoiceId, InvoiceService.Totals(single).Total, InvoiceService.Totals(single).TaxLabel));
    }

    [Fact]
    public void EditDuplicateStatusAndDelete()
    {
        var customer = NewCustomer();
        var design = NewItem("Design", "100", 20m);
        var invoice = NewInvoice(customer, (design, 1));

        // Editing starts from a draft of the stored invoice. A count of 4 gives 400 + 80 = 480,
        // and the ID stays 1.
        var draft = InvoiceDraft.FromInvoice(invoice);
        draft.SetCount(design.Guid, 4);
        draft.Notes = "Thanks";
        var edited = InvoiceService.Update(invoice.Guid, draft);
        Assert.True(edited.Ok, edited.Error);
        Assert.Equal((1L, "Thanks", 480.0), (edited.Value!.InvoiceId, edited.Value.Notes, InvoiceService.Totals(edited.Value).Total));

        var copy = InvoiceService.Duplicate(invoice.Guid)!;
        // The duplicate takes the next free ID and carries the basket as it was after the edit.
        Assert.Equal((2L, InvoiceState.Unpaid, edited.Value.Basket), (copy.InvoiceId, copy.Status, copy.Basket));

        Assert.True(InvoiceService.MarkAsPaid(invoice.Guid));
        Assert.Equal(InvoiceState.Paid, InvoiceService.Find(invoice.Guid)!.Status);
        // A second MarkAsPaid returns false because the invoice is already Paid.
        Assert.False(InvoiceService.MarkAsPaid(invoice.Guid));
        InvoiceService.SetStatus(copy.Guid, InvoiceState.Voided);
        Assert.Equal(new[] { copy.Guid }, InvoiceService.ForActiveCompany(InvoiceState.Voided).Select(i => i.Guid));

        InvoiceService.Delete(copy.Guid);
        Assert.Null(InvoiceService.Find(copy.Guid));
        // The deleted copy is gone, and the search "#1" matches the first invoice's number.
        Assert.Equal(new[] { invoice.Guid }, InvoiceService.ForActiveCompany(search: "#1").Select(i => i.Guid));
    }

    [Fact]
    public void ValidationRefusesWhatCannotBeStored()
    {
        var customer = NewCustomer();
        var design = NewItem("Design", "100", 20m);
        NewInvoice(customer, (design, 1));

        // Starts from a valid draft, applies a single change and returns the error from Create; a
        // null result would mean the draft was stored.
        string? Refusal(Action<InvoiceDraft> change)
        {
            var draft = Draft(customer, (design, 1));
            change(draft);
            return InvoiceService.Create(draft).Error;
        }

        // Invoice 1 already exists, so ID 1 is refused and the message offers 2.
        Assert.Equal("This invoice ID is already taken. Next free available invoice id is 2", Refusal(d => d.InvoiceId = 1));
        Assert.Equal("The invoice date cannot be after the due date.", Refusal(d => d.DueDate = d.InvoiceDate.AddDays(-2)));
        Assert.Equal("You must select a customer", Refusal(d => d.CustomerGuid = null));
        Assert.Equal("This invoice has no items added to it.", Refusal(d => d.SetCount(design.Guid, 0)));
        // A new draft's due date is not in the past, so an Overdue status is refused.
        Assert.Equal("The due date cannot be in the future if the invoice is Overdue.", Refusal(d => d.Status = InvoiceState.Overdue));
        // None of the refused drafts were stored; only the first invoice remains.
        Assert.Single(InvoiceService.ForActiveCompany());
    }

    [Fact]
    public void OverdueSweepOnStartMarksLapsedUnpaidInvoices()
    {
        var customer = NewCustomer();
        var draft = Draft(customer, (NewItem("Design", "100", 20m), 1));
        // The invoice is already past due when it is created, yet Create leaves it Unpaid.
        draft.InvoiceDate = DateTime.Now.AddDays(-40);
        draft.DueDate = DateTime.Now.AddDays(-10);
        var invoice = InvoiceService.Create(draft).Value!;
        Assert.Equal(InvoiceState.Unpaid, invoice.Status);

        // Start already ran in the StoreTest constructor; running it again with this invoice
        // present is what turns it Overdue.
        Bootstrapper.Start();
        Assert.Equal(InvoiceState.Overdue, InvoiceService.Find(invoice.Guid)!.Status);
    }

    [Theory]
    [InlineData(InvoiceTemplate.LayoutKind.Classic)]
    [InlineData(InvoiceTemplate.LayoutKind.Modern)]
    [InlineData(InvoiceTemplate.LayoutKind.Minimal)]
    public void InvoicePdfRendersInEachLayout(InvoiceTemplate.LayoutKind layout)
    {
        var customer = NewCustomer();
        var invoice = NewInvoice(customer, (NewItem("Design", "100", 20m), 1), (NewItem("Print", "50", 5m), 2));
        var company = InvoiceService.CompanyOf(invoice);
        // The layout is changed and saved, then the company is read again so that rendering uses
        // the stored template.
        var template = company.Template;
        template.Layout = layout;
        CompanyManager.SaveTemplate(company.Guid, template);
        company = InvoiceService.CompanyOf(invoice);

        var pdf = InvoicePdfRenderer.Render(company, invoice, InvoiceService.Lines(invoice), customer, company.Template);

        using var doc = PdfReader.Open(new MemoryStream(pdf), PdfDocumentOpenMode.Import);
        Assert.Equal(1, doc.PageCount);
        // The PDF title is the invoice number with an "INV-" prefix.
        Assert.Equal("INV-1", doc.Info.Title);
    }
}
