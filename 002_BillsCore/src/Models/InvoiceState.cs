/*
 * Invoice lifecycle states whose long values Invoice.StatusRaw stores.
 */
namespace Bills.Core.Models;

public enum InvoiceState : long
{
    Paid = 0,
    Unpaid = 1,
    Overdue = 2,
    Refunded = 3,
    Voided = 4,
}
