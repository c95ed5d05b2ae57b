using Bills.Core.Services;

namespace Bills.Core.Reports;

/// <summary>One bar of the trend: the invoices dated from Start up to (not including) End.</summary>
public sealed record ReportBucket(DateTime Start, DateTime End, string Label, string LongLabel, double Value, int Count);

/// <summary>A period's dates: from Start up to (not including) End.</summary>
public readonly record struct ReportWindow(DateTime Start, DateTime End)
{
    public bool Contains(DateTime d) => Start <= d && d < End;
}

public static class ReportPeriodExtensions
{
    public static IReadOnlyList<ReportPeriod> All { get; } = Enum.GetValues<ReportPeriod>();

    /// <summary>The key a period is saved and chosen by.</summary>
    public static string RawValue(this ReportPeriod period) => period.ToString();

    public static string Title(this ReportPeriod period) => period switch
    {
        ReportPeriod.ThisMonth => "This Month",
        ReportPeriod.Last3Months => "Last 3 Months",
        ReportPeriod.ThisYear => "This Year",
        ReportPeriod.Last12Months => "Last 12 Months",
        _ => "All Time",
    };

    public static string LongTitle(this ReportPeriod period) => period switch
    {
        ReportPeriod.ThisMonth => "This month",
        ReportPeriod.Last3Months => "Last 3 months",
        ReportPeriod.ThisYear => "This year",
        ReportPeriod.Last12Months => "Last 12 months",
        _ => "All time",
    };

    public static string TrendTitle(this ReportPeriod period) => period.IsDaily() ? "Daily revenue" : "Monthly revenue";

    /// <summary>This month is shown day by day; every other period month by month.</summary>
    public static bool IsDaily(this ReportPeriod period) => period == ReportPeriod.ThisMonth;

    /// <summary>The dates the period covers, in whole months; null for all time.</summary>
    public static ReportWindow? Interval(this ReportPeriod period, DateTime now)
    {
        var nextMonth = now.StartOfMonth().AddMonths(1);
        return period switch
        {
            ReportPeriod.ThisMonth => new ReportWindow(now.StartOfMonth(), nextMonth),
            ReportPeriod.Last3Months => new ReportWindow(nextMonth.AddMonths(-3), nextMonth),
            ReportPeriod.ThisYear => new ReportWindow(now.StartOfYear(), now.StartOfYear().AddYears(1)),
            ReportPeriod.Last12Months => new ReportWindow(nextMonth.AddMonths(-12), nextMonth),
            _ => null,
        };
    }

    /// <summary>Where each bar starts: the days of this month, else the months of the window
    /// (the last 12 for all time).</summary>
    public static List<DateTime> BucketStarts(this ReportPeriod period, DateTime now)
    {
        var window = period.Interval(now) ?? ReportPeriod.Last12Months.Interval(now)!.Value;
        var starts = new List<DateTime>();
        for (var d = window.Start; d < window.End; d = period.BucketEnd(d))
            starts.Add(d);
        return starts;
    }

    public static DateTime BucketEnd(this ReportPeriod period, DateTime start) =>
        period.IsDaily() ? start.AddDays(1) : start.AddMonths(1);
}
