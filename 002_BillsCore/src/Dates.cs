/*
 * Clamp turns day 31 into day 30 in a 30-day month. LocalDate converts UTC to local time but
 * leaves the default value unconverted.
 */
using System;

namespace Bills.Core;

public static class Dates
{
    public static DateOnly Clamp(int year, int month, int day)
        => new(year, month, Math.Min(day, DateTime.DaysInMonth(year, month)));

    public static DateOnly Today => DateOnly.FromDateTime(DateTime.Now);

    public static DateOnly LocalDate(DateTime utc) =>
        DateOnly.FromDateTime(utc == default ? utc : utc.ToLocalTime());
}
