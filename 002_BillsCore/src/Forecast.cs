namespace Bills.Core;

/// <summary>Where the balance is heading between now and the end of a cycle.</summary>
public sealed class Forecast
{
    /// <summary>One point per day — never fewer than one.</summary>
    public required IReadOnlyList<ForecastPoint> Points   { get; init; }
    /// <summary>The lowest balance the forecast reaches.</summary>
    public required ForecastPoint                Lowest   { get; init; }
    public required ForecastStatus               Status   { get; init; }
    /// <summary>The household's overdraft limit (positive). The balance may legitimately run down to <c>-Overdraft</c>.</summary>
    public decimal                               Overdraft{ get; init; }
    /// <summary>True when the household has an overdraft limit at all.</summary>
    public bool                                  HasOverdraft => Overdraft > 0m;

    /// <summary>
    /// Builds the forecast. <paramref name="income"/> is what is still to come this cycle (the snapshot already
    /// reflects everything up to it); <paramref name="unpaidBills"/> without a due date are counted from the cycle start.
    /// Every change is kept within the days from <paramref name="asOf"/> to <paramref name="end"/>.
    /// </summary>
    public static Forecast Build(decimal balance, DateOnly asOf, DateOnly end,
        IEnumerable<(DateOnly Date, decimal Amount)> income,
        IEnumerable<(DateOnly? DueDate, decimal Amount)> unpaidBills,
        DateOnly cycleStart, decimal overdraft,
        IEnumerable<decimal>? spreadOverRemainingDays = null)
    {
        var deltas = new Dictionary<DateOnly, decimal>();
        void Add(DateOnly d, decimal v) { if (d < asOf) d = asOf; if (d > end) d = end; deltas[d] = deltas.GetValueOrDefault(d) + v; }

        foreach (var (date, amount) in income)     if (date > asOf && date <= end) Add(date, amount);
        foreach (var (dueDate, amount) in unpaidBills) Add(dueDate ?? cycleStart, -amount);

        // Budget remainders (a fortnight's allowance, part spent) are consumption with no due date. Spread them evenly
        // across the days left in the cycle so the simulation reflects realistic discretionary spend rather than
        // draining the account upfront.
        var pFrom = asOf < end ? asOf.AddDays(1) : end;
        var n = end.DayNumber - pFrom.DayNumber + 1;
        foreach (var amount in spreadOverRemainingDays ?? [])
        {
            var share = Math.Floor(amount * 100 / n) / 100;
            for (var i = 0; i < n; i++) Add(pFrom.AddDays(i), -(i == n - 1 ? amount - share * (n - 1) : share));
        }

        var points = new List<ForecastPoint>();
        var running = balance;
        for (var d = asOf; d <= end; d = d.AddDays(1))
        {
            running += deltas.GetValueOrDefault(d);
            points.Add(new ForecastPoint(d, running));
        }
        if (points.Count == 0) points.Add(new ForecastPoint(asOf, balance));

        var lowest = points.Aggregate((a, b) => b.Balance < a.Balance ? b : a);
        var status = lowest.Balance < -Math.Abs(overdraft) ? ForecastStatus.BeyondOverdraft
                   : lowest.Balance < 0m                   ? ForecastStatus.BelowZero
                   :                                         ForecastStatus.Ok;
        return new Forecast { Points = points, Lowest = lowest, Status = status, Overdraft = Math.Abs(overdraft) };
    }
}
