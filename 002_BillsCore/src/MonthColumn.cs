// MonthColumn.cs
//
// The computed spreadsheet column for one billing cycle — the central view-model
// the household-wide month view builds. See ADR-004 (what this *is* — the
// one number only something that knows the whole household should compute; how it's
// built: pure over already-fetched inputs, every read already exists) and ADR-012
// (the closing WhatsNew / WhatIf pair the sandbox feature added — both default to
// empty, so every existing call site and test is unaffected).

using Bills.Core.Models;

namespace Bills.Core;

/// <summary>One income source + the dates it's expected in this cycle.</summary>
public sealed record MonthIncome(string SourceId, string Name, decimal Amount, IReadOnlyList<DateOnly> Dates)
{
    public int Count => Dates.Count;
}

/// <summary>One column of the finance.html spreadsheet: a cycle's income, outgoings, balance, flags, what changed, and what-if sandbox.</summary>
public sealed class MonthColumn
{
    public required Cycle Cycle { get; init; }
    public bool IsCurrent { get; init; }
    public required IReadOnlyList<MonthIncome> Income { get; init; }
    /// <summary>Outgoings grouped by category, e.g. (<c>"Optional"</c>, 200.00m), with each bill's per-bill section child categories already summed under its parent's name — this list's own type is unchanged from before any sections support existed (ADR-015).</summary>
    public required IReadOnlyList<(string Category, decimal Amount)> ByCategory { get; init; }
    public required IReadOnlyList<BillLine> Special { get; init; }
    public required IReadOnlyList<string> Flags { get; init; }
    /// <summary>The closing "What's new" list for this cycle — descriptions only, e.g. "Renewal date set".</summary>
    public IReadOnlyList<string> WhatsNew { get; internal set; } = Array.Empty<string>();

    /// <summary>Pending "what if?" sandbox items for this column — extra income/outgoing visible only on finance.html and bills.html (ADR-012, ADR-013).</summary>
    public IReadOnlyList<WhatIfItem> WhatIf { get; init; } = Array.Empty<WhatIfItem>();

    /// <summary>
    /// Income added <i>from the sandbox</i> this column, for bills.html's
    /// running-balance pills — the sum of the "what if?" income items.
    /// </summary>
    public decimal WhatIfIn => WhatIf.Where(w => w.IsIncome).Sum(w => w.Amount);
    /// <summary>See <see cref="WhatIfIn"/>.</summary>
    public decimal WhatIfOut => WhatIf.Where(w => !w.IsIncome).Sum(w => w.Amount);

    public decimal TotalIn => Income.Sum(i => i.Amount) + WhatIfIn;
    /// <summary>
    /// Every special payment this month (one-off drawdowns, each frequency
    /// bill's committed share) — shared by both columns, so it's "committed" in both
    /// the recorded and the projection column. Already a subset of <see cref="TotalOut"/>.
    /// </summary>
    public decimal SpecialTotal => Special.Sum(l => l.Committed);

    /// <summary>
    /// Outgoings in this category this month — e.g. AmountIn("Optional") is the
    /// Optional outgoing — zero when there are none.
    /// </summary>
    public decimal AmountIn(string category) =>
        ByCategory.FirstOrDefault(c => c.Category.Equals(category, StringComparison.OrdinalIgnoreCase)).Amount;

    public decimal TotalOut => ByCategory.Sum(c => c.Amount) + SpecialTotal + WhatIfOut;
    public decimal LeftOver => TotalIn - TotalOut;

    /// <summary>
    /// What's left with the Optional outgoings set aside.
    /// </summary>
    public decimal LeftOverWithoutOptional => LeftOver + AmountIn("Optional");

    /// <summary>This cycle's expected <see cref="MonthIncome"/> for a given source, or null if it isn't paid this month — citizen-detail.html's single-source embeds.</summary>
    public MonthIncome? IncomeFor(string sourceId) => Income.FirstOrDefault(i => i.SourceId == sourceId);
    /// <summary>Per-bill due amount this cycle (before the citizen threshold filter applies) — citizen-detail.html's per-bill due lookups.</summary>
    internal Dictionary<string, (string Label, decimal Amount)> BillAmounts { get; init; } =
        new Dictionary<string, (string, decimal)>();
}
