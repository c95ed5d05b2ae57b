/*
 * Builds a run of pay-cycle columns for a months-ahead view, starting at the current cycle. Build
 * takes the cycles from the engine's calendar. Column turns each cycle's summary into category
 * totals, income, special bills and per-bill amounts, and Flags adds short notes to it. Compare
 * then sets each column's WhatsNew against the column before it. One earlier cycle is built first
 * only as the current column's baseline, and it is dropped before returning.
 */
using System.Collections.Generic;
using System.Linq;

namespace Bills.Core;

public static class MonthsAhead
{
    public static IReadOnlyList<MonthColumn> Build(CycleEngine engine, System.DateOnly today, int count, IEnumerable<WhatIfItem>? whatIf = null)
    {
        var items = (whatIf ?? System.Array.Empty<WhatIfItem>()).ToList();
        // Requests outside 1 to 24 are pulled into that range, so the current cycle is always
        // returned.
        count = System.Math.Clamp(count, 1, 24);
        var current = engine.Current(today);
        // For count 3 this list becomes previous, current and two following cycles, four in all,
        // of which three are returned.
        var cycles = new List<Cycle> { engine.Calendar.Previous(current), current };
        while (cycles.Count < count + 1) cycles.Add(engine.Calendar.Next(cycles[^1]));

        var columns = cycles.Select(c => Column(engine, c, today, c.Id == current.Id, items.Where(w => w.CycleId == c.Id).ToList())).ToList();
        // With no events the earliest date is DateOnly.MinValue, so bills are always compared;
        // otherwise they are compared only when the earlier cycle ends on or after the first
        // event's local date.
        var firstEvent = engine.State.Events.Count == 0 ? System.DateOnly.MinValue : engine.State.Events.Min(e => Dates.LocalDate(e.Ts));
        for (var i = 1; i < columns.Count; i++) columns[i].WhatsNew = Compare(columns[i - 1], columns[i], columns[i - 1].Cycle.End >= firstEvent);
        // Dropping the baseline leaves exactly count columns, after WhatsNew has already been set
        // on each of them.
        return columns.Skip(1).ToList();
    }

    private static MonthColumn Column(CycleEngine engine, Cycle c, System.DateOnly today, bool isCurrent, List<WhatIfItem> whatIf)
    {
        // Set-aside lines are left out of every total below; special lines stay in the per-bill
        // amounts but not in the category totals.
        var lines = engine.Summarise(c, today, 2).Lines.Where(l => !l.IsSetAside).ToList();
        var regular = lines.Where(l => !l.IsSpecial()).ToList();
        // Categories of active bills appear even with no lines this cycle, with a zero total;
        // lines match their category ignoring case.
        var byCategory = Categories.Ordered(engine.State.ActiveBills.Select(b => b.Category).Concat(regular.Select(l => l.Category)))
            .Select(cat => (cat, regular.Where(l => l.Category.Equals(cat, System.StringComparison.OrdinalIgnoreCase)).Sum(l => l.Committed))).ToList();
        // Amount is the occurrence count times the source's amount, and a null amount gives 0.
        var income = engine.State.ActiveIncome
            .Select(src => new MonthIncome(src.Id, src.Name, IncomeSchedule.Occurrences(src.Rule, engine.WorkingDays, c.Start, c.End).Count() * src.Amount ?? 0m,
                [.. IncomeSchedule.Occurrences(src.Rule, engine.WorkingDays, c.Start, c.End)])).ToList();
        var special = lines.Where(l => l.IsSpecial()).ToList();
        var billAmounts = new Dictionary<string, (string Name, decimal Amount)>();
        // Keyed by bill id, which is what Compare matches on; the name comes from the first line
        // in each group.
        foreach (var g in lines.GroupBy(l => l.Bill.Id)) billAmounts[g.Key] = (g.First().Bill.Name, g.Sum(l => l.Committed));
        return new MonthColumn
        {
            Cycle = c, IsCurrent = isCurrent, Income = income, ByCategory = byCategory, Special = special,
            Flags = Flags(engine, c, income, special, isCurrent ? lines : []).Concat(whatIf.Select(w => $"What if: {w.Name} {(w.IsIncome ? "+" : "-")}{Money.Format(w.Amount)}")).ToList(),
            BillAmounts = billAmounts, WhatIf = whatIf
        };
    }

    private static List<string> Flags(CycleEngine engine, Cycle c, List<MonthIncome> income, List<BillLine> special, List<BillLine> currentLines)
    {
        var flags = new List<string>();
        foreach (var i in income)
        {
            if (!engine.State.Incomes.TryGetValue(i.SourceId, out var src)) continue;
            if (src.Rule.Type == IncomeRuleType.EveryNWeeks && i.Count != 1) flags.Add(i.Count == 0 ? $"No {i.Name}" : $"{i.Count}x {i.Name}");
            if (src.Rule.Type == IncomeRuleType.MonthlyOnDay)
                foreach (var d in i.Dates)
                {
                    // With a rule day of 15 and a payment on the 12th, the anchor is the 15th, 3
                    // days later, so it is flagged; a payment on the 16th is compared with next
                    // month's 15th and is flagged too.
                    var anchor = Dates.Clamp(d.Year, d.Month, src.Rule.Day);
                    if (anchor < d) anchor = Dates.Clamp(d.AddMonths(1).Year, d.AddMonths(1).Month, src.Rule.Day);
                    if (anchor.DayNumber - d.DayNumber >= 3) flags.Add($"{i.Name} moved to {Short(d)}");
                }
        }
        // Dates from all monthly-on-day sources are grouped together, so any date with two or more
        // payments gives one note.
        foreach (var g in income.Where(i => engine.State.Incomes.TryGetValue(i.SourceId, out var s) && s.Rule.Type == IncomeRuleType.MonthlyOnDay)
            .SelectMany(i => i.Dates.Select(d => (i.Name, d))).GroupBy(x => x.d).Where(g => g.Count() > 1))
            flags.Add($"Both paid {Short(g.Key)}");
        foreach (var l in special) flags.Add((l.Bill.Frequency.Kind == FrequencyKind.Yearly ? "Yearly" : "One-off") + ": " + l.Bill.Name + " " + Money.Format(l.Committed));
        // Flagged only when spending is strictly above the budget amount.
        foreach (var l in currentLines.Where(l => l.IsBudget && l.Spent > l.Amount)) flags.Add($"{l.Bill.Name} over budget by {Money.Format(l.Spent - l.Amount)}");
        return flags;
    }

    private static string Short(System.DateOnly d) => d.ToString("ddd d MMM", Money.Culture);

    private static List<string> Compare(MonthColumn prev, MonthColumn cur, bool compareBills)
    {
        var lines = new List<string>();
        foreach (var i in cur.Income)
        {
            var before = prev.IncomeFor(i.SourceId);
            if (before is null) lines.Add("New income: " + i.Name + " " + Money.Format(i.Amount));
            else if (i.Amount != before.Amount)
            {
                var d = i.Amount - before.Amount;
                // The payment-count note is added only when the count changed between the two
                // cycles.
                var counts = i.Count == before.Count ? "" : $" ({i.Count} payment{(i.Count == 1 ? "" : "s")} instead of {before.Count})";
                lines.Add($"{i.Name}: {Money.Format(i.Amount)}{counts}, {(d > 0 ? "+" : "-")}{Money.Format(System.Math.Abs(d))} vs {prev.Cycle.Id}");
            }
        }
        foreach (var p in prev.Income.Where(p => cur.IncomeFor(p.SourceId) is null)) lines.Add("No longer counted: " + p.Name);
        // Without earlier data, this single note replaces the per-bill comparison.
        if (!compareBills) lines.Add($"Bills: no data for {prev.Cycle.Id} to compare with (the app's records start in {cur.Cycle.Id}).");
        else
        {
            foreach (var (id, (name, amount)) in cur.BillAmounts)
                if (!prev.BillAmounts.TryGetValue(id, out var before)) lines.Add("New this month: " + name + " " + Money.Format(amount));
                else if (before.Item2 != amount) lines.Add($"{name}: {Money.Format(amount)} (was {Money.Format(before.Item2)})");
            foreach (var (id, (name, _)) in prev.BillAmounts) if (!cur.BillAmounts.ContainsKey(id)) lines.Add("Not in this month: " + name);
        }
        // Moved and same-day notes from this column are repeated here so they appear among the
        // changes.
        lines.AddRange(cur.Flags.Where(f => f.Contains(" moved to ") || f.StartsWith("Both paid")));
        if (lines.Count == 0) lines.Add("No changes from " + prev.Cycle.Id + ".");
        return lines;
    }

    /// <summary>
    /// Extension used to split one-off and yearly lines from regular ones.
    /// </summary>
    internal static bool IsSpecial(this BillLine l)
    {
        var k = l.Bill.Frequency.Kind;
        return k == FrequencyKind.OneOff || k == FrequencyKind.Yearly;
    }
}
