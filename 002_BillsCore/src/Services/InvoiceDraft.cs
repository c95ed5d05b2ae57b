using Bills.Core.Data;
using Bills.Core.Models;

namespace Bills.Core.Services;

/// <summary>An invoice being created or edited, before <see cref="InvoiceService"/> validates and stores it.</summary>
public sealed class InvoiceDraft
{
    /// <summary>The stored invoice this draft edits; null for a new one.</summary>
    public string? EditingGuid { get; init; }
    public bool IsEditing => EditingGuid != null;
    public string CompanyGuid { get; set; } = "";
    public string? CustomerGuid { get; set; }
    public long InvoiceId { get; set; }
    public InvoiceBasket Basket { get; init; } = new();
    public InvoiceState Status { get; set; } = InvoiceState.Unpaid;
    public DateTime InvoiceDate { get; set; }
    public DateTime DueDate { get; set; }
    public string? Notes { get; set; }

    /// <summary>Sets an item's count; zero or less takes it off.</summary>
    public void SetCount(string itemGuid, int count)
    {
        if (count <= 0) Basket.Remove(itemGuid);
        else Basket.Add(itemGuid, count - Basket.CountOf(itemGuid));
    }

    /// <summary>A new invoice: the next free number, dated today and due in 15 days, unpaid.</summary>
    public static InvoiceDraft New(string? companyGuid, string? customerGuid)
    {
        var company = companyGuid ?? CompanyManager.ActiveCompany.Guid;
        var now = DateTime.Now;
        return new InvoiceDraft
        {
            CompanyGuid = company,
            CustomerGuid = customerGuid,
            InvoiceId = InvoiceService.GenerateInvoiceId(company),
            InvoiceDate = now,
            DueDate = now.AddDays(15).EndOfDay(),
        };
    }

    public static InvoiceDraft FromInvoice(Invoice invoice)
    {
        var date = invoice.InvoiceDate ?? invoice.CreatedDate;
        return new InvoiceDraft
        {
            EditingGuid = invoice.Guid,
            CompanyGuid = invoice.CompanyId,
            CustomerGuid = invoice.CustomerId,
            InvoiceId = invoice.InvoiceId,
            Basket = InvoiceBasket.FromJson(invoice.Basket),
            Status = invoice.Status,
            InvoiceDate = date,
            DueDate = invoice.DueDate ?? date.EndOfDay(),
            Notes = invoice.Notes,
        };
    }
}
