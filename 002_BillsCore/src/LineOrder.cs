namespace Bills.Core;

/// <summary>
/// How bill lines are ordered for display: by category, then unpaid budget
/// lines first, unpaid before paid, then dated bills by due date, then the
/// order bills were registered in, then name. One rule here so every
/// front-end shows the same list.
/// </summary>
public static class LineOrder
{
    /// <summary>0 for unpaid budget lines, then 1 unpaid, 2 paid — the "unpaid first" half of the rule.</summary>
    public static int Rank(BillLine l) => l.IsBudget && !l.Paid ? 0 : l.Paid ? 2 : 1;

    /// <summary>
    /// Order by the household's category order, not alphabetically. A category
    /// not in the order sorts after the ordered ones.
    /// </summary>
    public static IEnumerable<BillLine> Sort(IEnumerable<BillLine> lines,
            IReadOnlyList<string> categoryOrder) => lines
        .OrderBy(l =>
        {
            for (int i = 0; i < categoryOrder.Count; i++)
                if (categoryOrder[i].Equals(l.Category, StringComparison.OrdinalIgnoreCase))
                    return i;
            return categoryOrder.Count;
        })
        .ThenBy(Rank)
        // No due date sorts after ones that have one (dated before undated).
        .ThenBy(l => l.DueDate is null ? 1 : 0)
        .ThenBy(l => l.DueDate ?? DateOnly.MaxValue)
        // Then the order bills were registered in, with the name as a final tiebreak.
        .ThenBy(l => l.Bill.SortOrder)
        .ThenBy(l => l.Bill.Name, StringComparer.OrdinalIgnoreCase);
}
