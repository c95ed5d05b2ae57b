/*
 * Splits the calendar into pay cycles whose boundaries are the income rule's dates, with manual
 * starts replacing rule dates nearby. ForDate takes the last boundary on or before a date as start
 * and ends the cycle the day before the next boundary. Next, Previous, Between and ById all go
 * through it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Bills.Core;

public sealed record Cycle(string Id, DateOnly Start, DateOnly End)
{
    public bool Contains(DateOnly d) => d >= Start && d <= End;
    public string Describe() => $"{Money.DayDate(Start)} to {Money.DayDate(End)}";
}

public sealed class CycleCalendar
{
    private IncomeRule _rule;
    private WorkingDays _wd;
    public const int ManualAbsorbDays = 10;
    private readonly IReadOnlyList<DateOnly> _manual;

    public CycleCalendar(IncomeRule anchorRule, WorkingDays workingDays, IEnumerable<DateOnly> manualStarts)
    {
        _rule = anchorRule;
        _wd = workingDays;
        _manual = manualStarts.Distinct().OrderBy(d => d).ToList();
    }

    public IReadOnlyList<DateOnly> Boundaries(DateOnly from, DateOnly to) =>
        IncomeSchedule.Occurrences(_rule, _wd, from, to)
            .Where(a => !_manual.Any(m => Math.Abs(m.DayNumber - a.DayNumber) <= ManualAbsorbDays))
            .Concat(_manual.Where(m => m >= from && m <= to))
            .Distinct()
            .OrderBy(d => d)
            .ToList();

    public Cycle ForDate(DateOnly d)
    {
        var b = Boundaries(d.AddMonths(-4), d.AddMonths(4));
        var i = b.Count(x => x <= d) - 1;
        if (i < 0 || i + 1 >= b.Count) throw new InvalidOperationException($"No cycle boundary around {d}");
        var s = b[i]; var e = b[i + 1].AddDays(-1);
        var id = s.ToString("yyyy-MM");
        // Ids use the start's year-month. When the previous boundary falls in the same month, this
        // cycle's id becomes the full start date so the two stay distinct.
        if (i > 0 && b[i - 1].ToString("yyyy-MM") == id) id = s.ToString("yyyy-MM-dd");
        return new Cycle(id, s, e);
    }

    public Cycle Next(Cycle c) => ForDate(c.End.AddDays(1));
    public Cycle Previous(Cycle c) => ForDate(c.Start.AddDays(-1));

    public IEnumerable<Cycle> Between(DateOnly from, DateOnly to)
    {
        for (var c = ForDate(from); c.Start <= to; c = Next(c))
            yield return c;
    }

    public Cycle? ById(string id)
    {
        // ById parses year and month from the id, then searches cycles around that month. Both id
        // forms resolve, and an unparsable id gives null.
        if (id.Length < 7 || !int.TryParse(id[..4], out var y) || !int.TryParse(id[5..7], out var m))
            return null;
        var mid = new DateOnly(y, m, 1);
        return Between(mid.AddDays(-5), mid.AddMonths(1).AddDays(5))
            .FirstOrDefault(c => c.Id == id);
    }
}
