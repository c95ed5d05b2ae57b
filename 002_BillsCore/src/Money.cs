/*
 * Formats money, dates and times for display with en-GB conventions whatever the machine's
 * culture: pounds to two decimals, day-first dates, and UTC times shown in the machine's local
 * zone.
 */
using System.Globalization;

namespace Bills.Core;

public static class Money
{
    private static readonly CultureInfo Uk = CultureInfo.GetCultureInfo("en-GB");
    public static CultureInfo Culture => Uk;
    public static string Format(decimal v) => v.ToString("C2", Uk);
    /// <summary>
    /// A null amount shows as a dash, while a null date below shows as empty text.
    /// </summary>
    public static string Format(decimal? v) => v is null ? "-" : Format(v.Value);
    public static string Date(DateOnly d) => d.ToString("dd/MM/yyyy", Uk);
    public static string Date(DateOnly? d) => d is null ? "" : Date(d.Value);
    public static string DayDate(DateOnly d) => d.ToString("ddd dd/MM/yyyy", Uk);
    public static string LocalTime(DateTime utc) => utc.ToLocalTime().ToString("dd/MM/yyyy HH:mm", Uk);
}
