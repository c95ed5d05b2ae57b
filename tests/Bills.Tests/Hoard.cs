using Bills.Core;

namespace Bills.Tests;

/// <summary>A household session as AppHost builds it: the embedded bank holidays, the default
/// household, one wage on the 25th that sets the cycle. Events are stamped at a fixed time.</summary>
static class Hoard
{
    public static readonly DateOnly Today = new(2026, 12, 10);

    public static BillsSession Session()
    {
        var clock = new DateTime(2026, 11, 26, 9, 0, 0, DateTimeKind.Utc);
        var s = new BillsSession(new InMemoryEventStore(), BankHolidays.Embedded(BankHolidayRegions.EnglandAndWales),
            new EventFactory("pc", "Zalnenex", () => clock = clock.AddSeconds(1)));
        s.CreateIncome(new IncomeSource
        {
            Id = KnownIncome.ZalnenexWage, Name = "Wage", Amount = 2000m,
            Rule = new IncomeRule(IncomeRuleType.MonthlyOnDay, 25),
        });
        return s;
    }

    public static Bill AddBill(this BillsSession s, string name, decimal cost, int? dueDay, bool budget = false, string category = "Essential")
    {
        var b = s.NewBill(name, category);
        b.UnitCost = cost;
        b.DueDay = dueDay;
        b.IsBudget = budget;
        s.CreateBill(b);
        return s.State.Bills[b.Id];
    }

    public static Cycle Current(this BillsSession s) => s.Engine.Current(Today);

    public static BillLine Line(this BillsSession s, Bill b) =>
        s.Engine.Lines(s.Current(), Today, 2).Single(l => l.Bill.Id == b.Id);
}
