using Bills.App.Services;
using Bills.Core.Data;
using Bills.Core.Models;
using Bills.Core.Services;

namespace Bills.App.ViewModels.Invoices;

/// <summary>
/// What the invoice editor's summary card shows: one amount row.
/// </summary>
public sealed record SummaryAmountRow(string Label, string Amount, bool IsMuted, bool IsBold);
