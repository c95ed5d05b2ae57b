namespace Bills.Core;

public sealed class CycleSummary
{
    public required Cycle                  Cycle           { get; init; }
    public required IReadOnlyList<BillLine> Lines          { get; init; }
    public required IReadOnlyList<CategoryTotals> ByCategory { get; init; }
    public required IReadOnlyList<IncomeOccurrence> Income { get; init; }
    /// <summary>The day <paramref name="member"/> is paid in this cycle, or null if they aren't paid in it.</summary>
    public DateOnly? PayDateOf(string member) => PayDates.FirstOrDefault(p => p.Member == member)?.Date;
    /// <summary>Every person's pay day that falls in this cycle, by day.</summary>
    public IReadOnlyList<PayDate> PayDates { get; init; } = Array.Empty<PayDate>();

    public decimal Total => ByCategory.Sum(c => c.Total);
    public decimal Paid  => ByCategory.Sum(c => c.Paid);
    public decimal LeftToPay => Total - Paid;

    public decimal ExpectedIncome => Income.Sum(i => i.Amount);
    /// <summary>This cycle's income dated after the balance snapshot (or from today when there is none).</summary>
    public decimal IncomeStillDue { get; init; }
    /// <summary>The account balance last recorded, or null when none has been entered.</summary>
    public decimal? Balance { init; get; }
    /// <summary>The household's overdraft limit.</summary>
    public decimal  Overdraft { init; get; }
    public DateOnly? BalanceAsOf { init; get; }

    /// <summary>The savings figure on file, if any.</summary>
    public decimal? Savings { init; get; }

    /// <summary>What's left once money still to arrive has been allowed for. Null when no balance has been entered.</summary>
    public decimal? LeftOver => Balance is null ? null : (Balance + IncomeStillDue) - LeftToPay;
    public decimal? LeftOverWithoutOptional => LeftOver is null ? null : LeftOver + LeftToPayIn("Optional");
    public decimal? LeftOverWithoutRepayments => LeftOver is null ? null : LeftOver + LeftToPayIn("Repayments");

    /// <summary>Expected income against committed bills — a one-line "how this month is shaping up".</summary>
    public decimal ProjectedRemainder => ExpectedIncome - Total;
    public decimal ProjectedRemainderWithoutOptional => ProjectedRemainder + TotalIn("Optional");
    public decimal ProjectedRemainderWithoutRepayments => ProjectedRemainder + TotalIn("Repayments");

    /// <summary>Where the balance goes from here — computed by the engine, so every UI shows the same forecast. Null until a balance is on file.</summary>
    public Forecast? Forecast { init; get; }

    public decimal TotalIn(string cat) => ByCategory.FirstOrDefault(c => c.Category.Equals(cat, StringComparison.OrdinalIgnoreCase))?.Total ?? 0m;
    public decimal PaidIn(string cat) => ByCategory.FirstOrDefault(c => c.Category.Equals(cat, StringComparison.OrdinalIgnoreCase))?.Paid ?? 0m;
    public decimal LeftToPayIn(string cat) => TotalIn(cat) - PaidIn(cat);
}

/// <summary>
/// Derives bill occurrences and budget lines for any cycle from the standing bill definitions plus
/// what has been paid and spent in that cycle.
/// </summary>
public sealed class CycleEngine
{
    public BillsState     State       { get; }
    public WorkingDays    WorkingDays { get; }
    /// <summary>Who the household is. Defaults to <see cref="HouseholdSettings.V1"/> when none is given.</summary>
    public HouseholdSettings Settings { get; }
    public CycleCalendar  Calendar    { get; }

    public CycleEngine(BillsState state, WorkingDays workingDays, HouseholdSettings? settings = null)
    {
        State = state;
        WorkingDays = workingDays;
        Settings = settings ?? HouseholdSettings.V1;
        var rule = state.Incomes.TryGetValue(Settings.CycleIncomeId, out var src)
            ? src.Rule
            : new IncomeRule(IncomeRuleType.MonthlyOnDay, Settings.FallbackCycleDay, 4, null, "PreviousWorkingDay");
        Calendar    = new CycleCalendar(rule, workingDays, state.ManualCycleStarts);
    }

    /// <summary>Every person's pay day that falls in <paramref name="c"/> — one per income flagged in <see cref="HouseholdSettings.PayIncomes"/>.</summary>
    public IReadOnlyList<PayDate> PayDatesIn(Cycle c) =>
        Settings.PayIncomes
            .Where(p => State.Incomes.ContainsKey(p.Key))
            .SelectMany(p => IncomeSchedule.Occurrences(State.Incomes[p.Key].Rule, WorkingDays, c.Start, c.End)
                               .Take(1)                                  // each pays once a cycle
                               .Select(d => new PayDate(p.Key, p.Value, d)))
            .OrderBy(p => p.Date).ThenBy(p => p.Member, StringComparer.Ordinal)
            .ToList();

    /// <summary>The first pay day in <paramref name="c"/> that isn't the cycle's own income — the one that decides what counts as "before the next pay".</summary>
    public PayDate? LaterPayIn(Cycle c) => PayDatesIn(c).FirstOrDefault(p => p.IncomeId != Settings.CycleIncomeId);

    public Cycle Current(DateOnly today) => Calendar.ForDate(today);

    public IEnumerable<IncomeOccurrence> IncomeBetween(DateOnly from, DateOnly to) =>
        State.ActiveIncome.SelectMany(i => IncomeSchedule.Occurrences(i.Rule, WorkingDays, from, to)
                            .Select(d => new IncomeOccurrence(i, d, i.Amount ?? 0m)))
           .OrderBy(o => o.Date);

    /// <summary>The first day the given income lands inside this cycle. Null for an unknown income, or one that
    /// has nothing in the cycle.</summary>
    public DateOnly? PayDateIn(Cycle c, string incomeId) =>
        State.Incomes.TryGetValue(incomeId, out var src) ? IncomeSchedule.Occurrences(src.Rule, WorkingDays, c.Start, c.End).Cast<DateOnly?>().FirstOrDefault() : null;

    /// <summary>A bill applies to a cycle unless it was created after the cycle ends, or archived by the time it starts.</summary>
    private bool BillAppliesTo(Bill b, Cycle c)
    {
        if (b.CreatedUtc != DateTime.MinValue && Dates.LocalDate(b.CreatedUtc) > c.End) return false;
        if (b.Archived && b.ArchivedUtc is { } archived && Dates.LocalDate(archived) <= c.Start) return false;
        if (b.Archived && b.ArchivedUtc is null) return false;
        return true;
    }

    public static DateOnly? MonthlyDue(int? dueDay, Cycle c)
    {
        if (dueDay is null) return null;
        var d = Dates.Clamp(c.Start.Year, c.Start.Month, dueDay.Value);
        if (d < c.Start) { var n = c.Start.AddMonths(1); d = Dates.Clamp(n.Year, n.Month, dueDay.Value); }
        return d;
    }

    /// <summary>
    /// Builds the bill lines for a cycle from each bill's <see cref="Bill.DueDay"/> and <see cref="Bill.Frequency"/>,
    /// with what has been paid against them and the badges they earn.
    /// </summary>
    public IReadOnlyList<BillLine> Lines(Cycle c, DateOnly today, int leadDays)
    {
        var bills = new List<BillLine>();
        // A bill that has been paid in this cycle still belongs here, even when it would not otherwise apply.
        var paidInThis = State.Paid.Keys.Where(k => k.cycleId == c.Id).Select(k => k.billId).ToHashSet();

        foreach (var b in State.Bills.Values.OrderBy(b => b.SortOrder).ThenBy(b => b.Name, StringComparer.OrdinalIgnoreCase))
        {
            if (!BillAppliesTo(b, c) && !paidInThis.Contains(b.Id)) continue;

            if (b.IsBudget)
            {
                if (b.Frequency.Kind == FrequencyKind.Monthly || (b.Frequency.Kind == FrequencyKind.OneOff && b.Frequency.CycleId == c.Id))
                {
                    bills.Add(new BillLine { Bill = b, CycleId = c.Id, Occurrence = "1", DueDate = null,
                        Amount = b.Total, IsBudget = true,
                        Spends = State.SpendsFor(c.Id, b.Id), PaidInfo = State.PaidFor(c.Id, b.Id, "1") });
                    continue;
                }
            }

            switch (b.Frequency.Kind)
            {
                case FrequencyKind.Monthly:
                    // One line per cycle, due on the standing day on or after the cycle start.
                    bills.Add(Line("1", MonthlyDue(b.DueDay, c), b.Total, false, b));
                    break;
                case FrequencyKind.OneOff:
                    if (b.Frequency.CycleId != c.Id) continue;
                    bills.Add(Line("1", MonthlyDue(b.DueDay, c), b.Total, false, b));
                    break;
                case FrequencyKind.EveryNWeeks:
                {
                    var anchor = b.Frequency.Anchor ?? c.Start;
                    var step = Math.Max(1, b.Frequency.N) * 7;
                    var first = anchor.AddDays((int)Math.Ceiling((c.Start.DayNumber - anchor.DayNumber) / (double)step) * step);
                    for (var due = first; due <= c.End; due = due.AddDays(step))
                        if (due >= c.Start) bills.Add(Line(J.FormatDate(due), due, b.Total, false, b));
                    break;
                }
                case FrequencyKind.Yearly:
                {
                    DateOnly? due = null;
                    for (var year = c.Start.Year; year <= c.End.Year; year++)
                    {
                        var d = Dates.Clamp(year, b.Frequency.Month, b.Frequency.Day);
                        if (c.Contains(d)) due = d;
                    }
                    bills.Add(due is { } ddate
                        ? Line(J.FormatDate(ddate), ddate, b.Total, false, b)
                        : Line("set-aside", null, Math.Round(b.Total / 12m, 2, MidpointRounding.AwayFromZero), true, b));
                    break;
                }
            }
        }

        var laterPay = LaterPayIn(c);
        foreach (var l in bills)
        {
            l.Badges = BadgesFor(l, l.Bill, today, leadDays, laterPay?.Date);
            if (l.Badges.HasFlag(Badges.BeforeLaterPay)) l.BeforePayOf = laterPay!.Member;
        }
		return bills;

        BillLine Line(string occ, DateOnly? due, decimal amount, bool setAside, Bill bb) => new()
        {
            Bill = bb, CycleId = c.Id, Occurrence = occ, DueDate = due, Amount = amount, IsSetAside = setAside,
            PaidInfo = State.PaidFor(c.Id, bb.Id, occ),
        };
    }

	private static Badges BadgesFor(BillLine l, Bill b, DateOnly today, int leadDays, DateOnly? laterPay)
    {
        var badges = Badges.None;
        if (l.IsBudget) return l.Spent > l.Amount ? Badges.OverBudget : Badges.None;
        if (!l.IsSetAside && b.DueDay is null &&
            b.Frequency.Kind is FrequencyKind.Monthly or FrequencyKind.OneOff) badges |= Badges.MissingDueDay;
        if (l.Paid || l.IsSetAside || l.DueDate is not { } d) return badges;
        if (d < today) badges |= Badges.Overdue;
        else if (d <= today.AddDays(leadDays)) badges |= Badges.DueSoon;
        if (laterPay is { } later && d < later) badges |= Badges.BeforeLaterPay;
        return badges;
    }

    public CycleSummary Summarise(Cycle c, DateOnly today, int leadDays = 2)
    {
        var lines = Lines(c, today, leadDays);
        var categories = Categories.Ordered(lines.Select(l => l.Category))
            .Select(cat => { var rows = lines.Where(l => l.Category.Equals(cat, StringComparison.OrdinalIgnoreCase)).ToList();
                             return new CategoryTotals(cat, rows.Sum(l => l.Committed), rows.Sum(l => l.PaidAmount)); })
            .Where(t => t.Total != 0m || Categories.Defaults.Contains(t.Category))
            .ToList();
        var income = IncomeBetween(c.Start, c.End).ToList();
        var m = State.Money;
        // Pay that has already gone in is already counted in the balance — only what is still to come should be added.
        var stillDueFrom = m.BalanceAsOf ?? today.AddDays(-1);
        var incomeStillDue = income.Where(i => i.Date > stillDueFrom).Sum(i => i.Amount);

        // What's left in the account from here: the snapshot, plus the rest of this cycle's income, less the
        // bills still due. Computed once, on the summary, so the tiles and the Trends row never disagree.
        Forecast? forecast = null;
        if (m.Balance is { } balance && m.BalanceAsOf is { } asOf && asOf <= c.End)
        {
            var futureIncome = IncomeBetween(asOf.AddDays(1), c.End)                       // income still to come
                .Select(i => (i.Date, i.Amount));                                          //  after the snapshot
            var futureBills  = lines.Where(l => !l.Paid && !l.IsBudget)
                .Select(l => (DueDate: l.DueDate, l.Amount));                              // bills not yet paid
            var spreadOverThe = lines.Where(l => l.IsBudget && l.Remaining > 0).Select(l => l.Remaining);
            forecast = Forecast.Build(balance, asOf, c.End, futureIncome, futureBills, c.Start, m.Overdraft, spreadOverThe);
        }

        return new CycleSummary { Cycle = c, Lines = lines, ByCategory = categories, Income = income,
            PayDates = PayDatesIn(c), IncomeStillDue = incomeStillDue,
            Balance = m.Balance, BalanceAsOf = m.BalanceAsOf, Overdraft = m.Overdraft, Savings = m.Savings, Forecast = forecast };
    }
}
