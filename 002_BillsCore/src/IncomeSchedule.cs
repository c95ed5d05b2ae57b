/*
 * Yields an income rule's pay dates within an inclusive range, each moved back to a working day
 * when the rule asks. Monthly rules clamp the day to the month's length, and weekly rules step
 * from the anchor.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Bills.Core;

public static class IncomeSchedule
{
    public static IEnumerable<DateOnly> Occurrences(IncomeRule rule, WorkingDays wd, DateOnly from, DateOnly to)
    {
        if (to < from) yield break;

        DateOnly Ds(DateOnly d) => rule.ShiftToPreviousWorkingDay ? wd.OnOrBefore(d) : d;

        if (rule.Type == IncomeRuleType.MonthlyOnDay)
        {
            // The extra month after the range catches a pay date shifted back into it.
            for (var mo = new DateOnly(from.Year, from.Month, 1).AddMonths(-1);
                 mo <= new DateOnly(to.Year, to.Month, 1).AddMonths(1);
                 mo = mo.AddMonths(1))
            {
                var x = Ds(Dates.Clamp(mo.Year, mo.Month, rule.Day));
                if (x >= from && x <= to) yield return x;
            }
        }
        else
        {
            var anchor = rule.Anchor ?? from;
            var step = Math.Max(1, rule.Weeks) * 7;
            // The scan starts a week before the range. With a 14-day step and from 30 days past
            // the anchor, n0 is floor(23/14), which is 1.
            var n0 = (int)Math.Floor((double)(from.DayNumber - anchor.DayNumber - 7) / step);
            for (var n = n0; ; n++)
            {
                var d = anchor.AddDays(n * step);
                if (d > to.AddDays(7)) yield break;
                var x = Ds(d);
                if (x >= from && x <= to) yield return x;
            }
        }
    }
}
