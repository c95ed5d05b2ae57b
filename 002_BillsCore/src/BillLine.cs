/*
 * One bill occurrence within a cycle, with its money figures derived from amount, spends and paid
 * status. Budget lines grow with overspend, while other lines count as paid all or nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Bills.Core;

public sealed class BillLine
{
    public required Bill Bill { get; init; }
    public required string CycleId { get; init; }
    public required string Occurrence { get; init; }
    public DateOnly? DueDate { get; init; }
    public decimal Amount { get; init; }
    public IReadOnlyList<Spend> Spends { get; init; } = Array.Empty<Spend>();
    public bool IsSetAside { get; init; }
    public bool IsBudget { get; init; }
    public PaidInfo? PaidInfo { get; init; }
    public Badges Badges { get; set; }
    public string? BeforePayOf { get; set; }

    public bool Paid => PaidInfo?.Paid ?? false;
    public decimal Spent => Spends.Sum(s => s.Amount);
    public decimal Committed => IsBudget ? Math.Max(Amount, Spent) : Amount;
    /// <summary>
    /// A budget of 100 with 40 spent and not marked paid gives Committed 100, PaidAmount 40 and
    /// Remaining 60. With 130 spent, all 130 counts as paid.
    /// </summary>
    public decimal PaidAmount => IsBudget ? (Paid ? Committed : Math.Min(Spent, Committed)) : (Paid ? Amount : 0);
    public decimal Remaining => Committed - PaidAmount;
    public string Category => Bill.Category;
    public string Name => IsSetAside ? $"{Bill.Name} (set aside)" : Bill.Name;
    /// <summary>
    /// Cycle, bill and occurrence together identify the line.
    /// </summary>
    public string Key => $"{CycleId}|{Bill.Id}|{Occurrence}";
}

public sealed record CategoryTotals(string Category, decimal Total, decimal Paid)
{
    public decimal LeftToPay => Total - Paid;
}
