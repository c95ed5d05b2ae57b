namespace Bills.Core;

/// <summary>
/// A notification that is due. <see cref="Key"/> identifies it uniquely per bill per
/// due date and kind, so the same bill can have a "2 days away" and a "today"
/// notification in the same cycle, but neither fires twice.
/// </summary>
/// <param name="Key">Stable identifier for this specific notification, e.g. "&lt;billKey&gt;|lead".</param>
/// <param name="Line">The bill the notification is about.</param>
/// <param name="TriggerDate">The date the notification is shown on.</param>
/// <param name="OnTheDay">True if this is the "bill is due today" notification, not a lead-time one.</param>
public sealed record ReminderDue(string Key, BillLine Line, DateOnly TriggerDate, bool OnTheDay);

/// <summary>
/// Works out which bill notifications should be delivered, and dedupes them against
/// ones already shown, so there are no surprise duplicates.
/// </summary>
public static class Reminders
{
    /// <summary>
    /// The notifications each unpaid bill could trigger: one "coming up" notification
    /// <paramref name="leadDays"/> days before the due date (skipped if
    /// <paramref name="leadDays"/> is zero), and one on the day it is due.
    /// A bill with no due date never triggers — there is nothing to remind about.
    /// </summary>
    public static IEnumerable<ReminderDue> For(IEnumerable<BillLine> lines, int leadDays)
    {
        foreach (BillLine l in lines)
        {
            if (l.Paid || l.IsSetAside || l.DueDate is null) continue;
            DateOnly due = l.DueDate.Value;
            if (leadDays > 0)
                yield return new ReminderDue(l.Key + "|lead", l, due.AddDays(-leadDays), OnTheDay: false);
            yield return new ReminderDue(l.Key + "|day", l, due, OnTheDay: true);
        }
    }

    /// <summary>
    /// What should be shown on <paramref name="today"/> (not yet in <paramref name="sent"/>),
    /// and which missed days from <paramref name="since"/> must not be silently
    /// skipped because the app wasn't open then. Missed days collapse to one entry
    /// per bill — the most recent one before today (so a bill you've slept through
    /// shows once, not once per day since), and it isn't shown at all if that bill
    /// already has a notification for today.
    /// </summary>
    public static (List<ReminderDue> Today, List<ReminderDue> Missed) Plan(
        IEnumerable<BillLine> lines, int leadDays, DateOnly today,
        ISet<string> sent, DateOnly since)
    {
        var all = For(lines, leadDays).Where(r => !sent.Contains(r.Key)).ToList();

        var atWeekStart = all.Where(r => r.TriggerDate == today).ToList();
        var overdue = all
            .Where(r => r.TriggerDate < today && r.TriggerDate >= since)
            .GroupBy(r => r.Line.Key)
            .Select(g => g.OrderByDescending(r => r.TriggerDate).First())
            .Where(r => !atWeekStart.Any(t => t.Line.Key == r.Line.Key))
            .ToList();
        return (atWeekStart, overdue);
    }
}
