namespace Bills.Core;

// A working day is a weekday that is not a bank holiday; OnOrBefore steps back
// to the nearest one.
public sealed class WorkingDays(BankHolidays holidays)
{
    public BankHolidays Holidays { get; } = holidays;

    public bool IsWorkingDay(DateOnly d) =>
        d.DayOfWeek is not (DayOfWeek.Saturday or DayOfWeek.Sunday)
            && !Holidays.Contains(d);

    public DateOnly OnOrBefore(DateOnly d)
    {
        while (!IsWorkingDay(d)) { d = d.AddDays(-1); }
        return d;
    }
}
