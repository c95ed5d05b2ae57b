/*
 * Checks the budgeting engine through a prepared session from Hoard, whose fixed Today places the
 * current pay cycle from 25 Nov to 23 Dec 2026. Tests build bills, spends and income through
 * session calls, then read cycle lines, summaries, forecasts, month projections, reminders,
 * suggestions and seed imports. Expected values trace back to that fixed date and the session's
 * existing monthly income.
 */
using Bills.Core;

namespace Bills.Tests;

public class EngineTests
{
    private static readonly DateOnly Today = Hoard.Today;

    [Fact]
    public void BillLineIsDueInItsCycleAndTicksPaid()
    {
        var s = Hoard.Session();
        var rent = s.AddBill("Rent", 800m, dueDay: 1);

        var cycle = s.Current();
        // The cycle ends on 23 Dec because the next payday, 25 Dec, moves back to 24 Dec, which
        // starts the next cycle.
        Assert.Equal(("2026-11", new DateOnly(2026, 11, 25), new DateOnly(2026, 12, 23)), (cycle.Id, cycle.Start, cycle.End));
        var line = s.Line(rent);
        Assert.Equal(new DateOnly(2026, 12, 1), line.DueDate);
        // Today is later than 1 Dec within this cycle, so the unpaid rent is flagged overdue.
        Assert.True(line.Badges.HasFlag(Badges.Overdue));

        s.SetPaid(line, true);
        var summary = s.Engine.Summarise(cycle, Today);
        Assert.True(summary.Lines.Single().Paid);
        // The payment is recorded against the session's user name.
        Assert.Equal("Zalnenex", summary.Lines.Single().PaidInfo!.By);
        Assert.Equal((800m, 800m, 0m), (summary.Total, summary.Paid, summary.LeftToPay));
        Assert.Equal(Badges.None, s.Line(rent).Badges);
    }

    [Fact]
    public void UndoRestoresTheFieldAndIsRefusedOnceALaterEditChangedIt()
    {
        var s = Hoard.Session();
        var rent = s.AddBill("Rent", 800m, dueDay: 1);
        var tick = s.SetPaid(s.Line(rent), true);

        Assert.True(s.State.CanUndo(tick.Id));
        // A tick can be undone once only. After the undo it is no longer undoable.
        s.Undo(tick.Id);
        Assert.False(s.Line(rent).Paid);
        Assert.False(s.State.CanUndo(tick.Id));

        var before = s.State.Bills[rent.Id];
        var after = before.Clone(); after.UnitCost = 900m;
        var first = s.UpdateBill(before, after)!;
        var later = after.Clone(); later.UnitCost = 950m;
        // The second edit changes the same UnitCost field, so the first edit can no longer be
        // undone. Undo on it is a no-op that leaves 950 rather than an error.
        s.UpdateBill(after, later);

        Assert.False(s.State.CanUndo(first.Id));
        s.Undo(first.Id);
        Assert.Equal(950m, s.State.Bills[rent.Id].UnitCost);
    }

    [Fact]
    public void SpendOnABudgetLineCountsAgainstItAndFlagsOverspend()
    {
        var s = Hoard.Session();
        var food = s.AddBill("Food", 300m, dueDay: null, budget: true);
        var cycle = s.Current();

        // The note is trimmed. 120 of 300 spent leaves 180 with no badge.
        s.LogSpend(cycle.Id, food.Id, 120m, "  big shop ", Today);
        var line = s.Line(food);
        Assert.Equal((120m, 180m, Badges.None), (line.Spent, line.Remaining, line.Badges));
        Assert.Equal("big shop", line.Spends.Single().Note);

        // A further 200 brings the total to 320. Remaining stops at 0 rather than -20, and the
        // line gains the OverBudget badge.
        s.LogSpend(cycle.Id, food.Id, 200m, null, Today);
        line = s.Line(food);
        Assert.Equal((320m, 320m, 0m), (line.Committed, line.PaidAmount, line.Remaining));
        Assert.True(line.Badges.HasFlag(Badges.OverBudget));
    }

    [Fact]
    public void PaydayMovesBackOffWeekendsAndBankHolidays()
    {
        var s = Hoard.Session();
        // The session's income is paid on the 25th. October moves back to Friday the 23rd, and
        // December moves to the 24th.
        var dates = s.Engine.IncomeBetween(new DateOnly(2026, 10, 1), new DateOnly(2026, 12, 31)).Select(i => i.Date);
        // 25 Oct 2026 is a Sunday; 25 Dec is Christmas Day.
        Assert.Equal(new[] { new DateOnly(2026, 10, 23), new DateOnly(2026, 11, 25), new DateOnly(2026, 12, 24) }, dates);
        Assert.Equal(new DateOnly(2026, 12, 24), s.Engine.Calendar.Next(s.Current()).Start);

        // The fallback day obeys the region's own holidays: St Andrew's Day is Scotland's alone.
        Assert.True(BankHolidays.Embedded(BankHolidayRegions.Scotland).Contains(new DateOnly(2026, 11, 30)));
        Assert.False(BankHolidays.Embedded().Contains(new DateOnly(2026, 11, 30)));
        // An anchor of 30 Nov plus four weeks gives 28 Dec. Shift "None" keeps that date unmoved.
        var everyFourWeeks = new IncomeRule(IncomeRuleType.EveryNWeeks, Weeks: 4, Anchor: new DateOnly(2026, 11, 30), Shift: "None");
        var scots = new WorkingDays(BankHolidays.Embedded(BankHolidayRegions.Scotland));
        Assert.Equal(new DateOnly(2026, 12, 28), IncomeSchedule.Occurrences(everyFourWeeks, scots, new DateOnly(2026, 12, 1), new DateOnly(2026, 12, 31)).Single());
    }

    [Fact]
    public void ForecastFindsTheLowestPointAndJudgesItAgainstTheOverdraft()
    {
        var s = Hoard.Session();
        // A balance of 500 and an overdraft of 200 mean a dip stays within the overdraft down to
        // -200.
        s.SetBalance(500m, Today);
        s.SetOverdraft(200m);
        var tv = s.AddBill("Car", 600m, dueDay: 15);

        // Paying 600 on 15 Dec takes the balance to -100: below zero, but within the overdraft.
        var f = s.Engine.Summarise(s.Current(), Today).Forecast!;
        Assert.Equal(new ForecastPoint(new DateOnly(2026, 12, 15), -100m), f.Lowest);
        Assert.Equal(ForecastStatus.BelowZero, f.Status);

        var after = tv.Clone(); after.UnitCost = 800m;
        // At 800 the low point is -300, past the 200 overdraft.
        s.UpdateBill(tv, after);
        Assert.Equal(ForecastStatus.BeyondOverdraft, s.Engine.Summarise(s.Current(), Today).Forecast!.Status);

        // Once the bill is paid it no longer reduces the forecast, so the low point is the
        // starting 500.
        s.SetPaid(s.Line(after), true);
        f = s.Engine.Summarise(s.Current(), Today).Forecast!;
        Assert.Equal((ForecastStatus.Ok, 500m), (f.Status, f.Lowest.Balance));
    }

    [Fact]
    public void MonthsAheadFoldsAWhatIfItemIntoItsColumn()
    {
        var s = Hoard.Session();
        s.AddBill("Rent", 800m, dueDay: 1);
        var whatIf = WhatIfItem.New(" Holiday ", -400m, "2026-12", isIncome: false);

        // Builds three columns starting with the current cycle, with the what-if item landing in
        // the "2026-12" column.
        var months = MonthsAhead.Build(s.Engine, Today, 3, [whatIf]);

        Assert.Equal(new[] { "2026-11", "2026-12", "2027-01" }, months.Select(m => m.Cycle.Id));
        Assert.True(months[0].IsCurrent);
        // Left over is 1200, which is income of 2000 less the 800 rent. The -400 what-if drops
        // December to 800, reports 400 as outgoing, and adds a flag using the trimmed name.
        Assert.Equal(1200m, months[0].LeftOver);
        Assert.Equal((800m, 400m), (months[1].LeftOver, months[1].WhatIfOut));
        Assert.Contains("What if: Holiday -£400.00", months[1].Flags);
        Assert.Equal(1200m, months[2].LeftOver);
    }

    [Fact]
    public void RemindersPlanLeadAndDueDayOnceAndCollapseMissedDays()
    {
        var s = Hoard.Session();
        var gas = s.AddBill("Gas", 60m, dueDay: 12);
        var water = s.AddBill("Water", 30m, dueDay: 12);
        // The water bill is paid, so only gas is left to remind about.
        s.SetPaid(s.Line(water), true);
        var lines = s.Engine.Lines(s.Current(), Today, 2);
        var sent = new HashSet<string>();

        // With a two-day lead, gas on 12 Dec gets one lead reminder rather than the due-day one,
        // and nothing is missed.
        var (today, missed) = Reminders.Plan(lines, 2, Today, sent, Today.AddDays(-31));
        var lead = Assert.Single(today);
        Assert.Equal((gas.Id, false), (lead.Line.Bill.Id, lead.OnTheDay));
        Assert.Empty(missed);

        // Reminder keys already marked as sent are not planned again.
        sent.Add(lead.Key);
        (today, missed) = Reminders.Plan(lines, 2, Today, sent, Today.AddDays(-31));
        Assert.Empty(today);

        // Away until the 14th: the lead and the due day collapse into the latest one missed.
        (today, missed) = Reminders.Plan(lines, 2, new DateOnly(2026, 12, 14), new HashSet<string>(), Today.AddDays(-31));
        Assert.Empty(today);
        Assert.True(Assert.Single(missed).OnTheDay);
    }

    [Fact]
    public void SuggestionsCarryStatusAndComments()
    {
        var s = Hoard.Session();
        var rent = s.AddBill("Rent", 800m, dueDay: 1);
        // A blank title is refused with ArgumentException.
        Assert.Throws<ArgumentException>(() => s.AddSuggestion("  ", null, null, null, null));

        var sug = s.AddSuggestion(" Switch energy ", "cheaper", rent.Id, 700m, null);
        s.SetSuggestionStatus(sug.EntityId, SuggestionStatus.Agreed);
        // Both the title and the comment are stored trimmed. The status change records who made
        // it.
        s.CommentOnSuggestion(sug.EntityId, " Do it in January ");

        var card = s.State.Suggestions[sug.EntityId];
        Assert.Equal(("Switch energy", rent.Id, 700m), (card.Title, card.RelatedBillId, card.ProposedAmount));
        Assert.Equal((SuggestionStatus.Agreed, "Zalnenex"), (card.Status, card.StatusBy));
        Assert.Equal("Do it in January", Assert.Single(card.Comments).Text);
    }

    [Fact]
    public void SeedImportCreatesBillsBudgetsAndIncomeAndConvergesWhenRepeated()
    {
        const string json = """
            {"bills":[{"id":"rent","name":"Rent","category":"Essential","unitCost":800,"dueDay":1,"sortOrder":1},
                      {"id":"food-budget","name":"Food","category":"Essential","unitCost":300,"sortOrder":2},
                      {"id":"tv","name":"TV licence","category":"Optional","unitCost":174.5,"frequency":{"type":"Yearly","month":12,"day":5}}],
             "income":[{"id":"renrabex-wage","name":"Wage 2","amount":1500,"rule":{"type":"MonthlyOnDay","day":1}}]}
            """;
        var s = Hoard.Session();

        // The second import must converge, leaving three bills and not six.
        Assert.Equal(3, s.ImportSeed(SeedData.Parse(json)));
        s.ImportSeed(SeedData.Parse(json));

        Assert.Equal(3, s.State.Bills.Count);
        Assert.True(s.State.Bills["food-budget"].IsBudget);
        Assert.Equal(FrequencyKind.Yearly, s.State.Bills["tv"].Frequency.Kind);
        // The session already has one income, so the imported wage brings the count to two, and
        // repeating the import does not add a third.
        Assert.Equal(2, s.State.Incomes.Count);
        var summary = s.Engine.Summarise(s.Current(), Today);
        // The yearly bill on 5 Dec falls inside the current cycle.
        Assert.Equal(new DateOnly(2026, 12, 5), summary.Lines.Single(l => l.Bill.Id == "tv").DueDate);
        // 3500 is the imported 1500 wage paid on 1 Dec plus the session's own 2000 paid on 25 Nov.
        Assert.Equal(3500m, summary.ExpectedIncome);
    }
}
