namespace Bills.Core.Services;

/// <summary>Date-range helpers shared by the services, so every report starts its
/// periods in the same place.</summary>
public static class CoreDateExtensions
{
    /// <summary>Midnight marking the start of the given date's day.</summary>
    public static DateTime StartOfDay(this DateTime date) => date.Date;

    /// <summary>End of the given date's day (23:59:59).</summary>
    public static DateTime EndOfDay(this DateTime date) => date.Date.AddDays(1).AddSeconds(-1);

    /// <summary>Midnight on the first day of the given date's month.</summary>
    public static DateTime StartOfMonth(this DateTime date) =>
        new(date.Year, date.Month, 1, 0, 0, 0, date.Kind);

    /// <summary>Midnight on the first day of the given date's year.</summary>
    public static DateTime StartOfYear(this DateTime date) =>
        new(date.Year, 1, 1, 0, 0, 0, date.Kind);
}

/// <summary>
/// How much one customer has been billed.
/// </summary>
/// <param name="TotalBilled">All non-draft invoices, including tax.</param>
/// <param name="Outstanding">What has not been paid yet.</param>
public sealed record CustomerBilling(double TotalBilled, double Outstanding);
