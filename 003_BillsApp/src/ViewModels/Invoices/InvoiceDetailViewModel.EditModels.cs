using Bills.Core.Data;

namespace Bills.App.ViewModels.Invoices;

/// <summary>
/// View-only sub-model for an editable line on the invoice editor.
/// </summary>
public sealed record EditorLine(
    string? ItemGuid,
    Item? Item,
    int Count,
    string Title,
    string RateText,
    string TotalText);

/// <summary>
/// View-only sub-model for a payment-term dropdown entry on the invoice editor.
/// </summary>
public sealed record EditorPaymentTerm(string Title, int Days);
