/*
 * Checks that the exporter writes workbooks that ClosedXML can read back: one cycle, a run of
 * cycles, and a months-ahead projection. Each test builds the same small household, writes an
 * .xlsx into its own temporary folder, reopens the file and checks the sheet names and chosen
 * cells.
 */
using Bills.Core;
using Bills.Export;
using ClosedXML.Excel;

namespace Bills.Tests;

public class ExportTests : IDisposable
{
    /// <summary>
    /// xUnit creates a new instance for each test, so each test gets its own folder and the files
    /// cannot collide.
    /// </summary>
    private readonly string _dir = Directory.CreateTempSubdirectory("bills-export").FullName;
    /// <summary>
    /// The recursive delete removes every workbook written; each workbook is already closed because
    /// its using scope has ended.
    /// </summary>
    public void Dispose() => Directory.Delete(_dir, true);

    /// <summary>
    /// Two bills, one of them paid, and a suggestion linked to the first bill. The second bill's
    /// name begins with "=", so it would become a formula if it were written raw.
    /// </summary>
    private static BillsSession Household()
    {
        var s = Hoard.Session();
        var rent = s.AddBill("Rent", 800m, dueDay: 1);
        s.AddBill("=HYPERLINK(\"x\")", 10m, dueDay: 2, category: "Optional");
        // Marking rent paid through its current-cycle line is what should give 800 on the Summary
        // sheet's Paid row and "Yes" on the Bills sheet.
        s.SetPaid(s.Line(rent), true);
        // The suggestion refers to rent only by Id, yet column 5 of the Suggestions sheet is
        // expected to read "Rent".
        s.AddSuggestion("Switch energy", null, rent.Id, null, null);
        return s;
    }

    [Fact]
    public void CycleWorkbookHoldsBillsSummaryIncomeAndSuggestions()
    {
        var s = Household();
        var path = Path.Combine(_dir, "cycle.xlsx");
        Exporter.ExportCycle(s.Engine.Summarise(s.Current(), Hoard.Today), s.State, path);

        using var wb = new XLWorkbook(path);
        Assert.Equal(new[] { "Bills", "Summary", "Income", "Suggestions" }, wb.Worksheets.Select(w => w.Name));
        var bills = wb.Worksheet("Bills");
        // Row 1 is the header, so row 2 is the first bill; columns 1, 5 and 7 hold its name, cost
        // and paid flag.
        Assert.Equal(("Rent", 800m, "Yes"), (bills.Cell(2, 1).GetString(), bills.Cell(2, 5).GetValue<decimal>(), bills.Cell(2, 7).GetString()));
        Assert.True(bills.Cell(3, 1).Style.IncludeQuotePrefix);
        Assert.False(bills.Cell(3, 1).HasFormula);
        var summary = wb.Worksheet("Summary");
        // The Paid row is found by its label in column 1, so reordering the summary rows does not
        // break the test.
        var paidRow = summary.Column(1).CellsUsed().Single(c => c.GetString() == "Paid").Address.RowNumber;
        Assert.Equal(800m, summary.Cell(paidRow, 2).GetValue<decimal>());
        Assert.Equal("Wage", wb.Worksheet("Income").Cell(2, 1).GetString());
        Assert.Equal(("Switch energy", "Rent"), (wb.Worksheet("Suggestions").Cell(2, 1).GetString(), wb.Worksheet("Suggestions").Cell(2, 5).GetString()));
    }

    [Fact]
    public void AllCyclesWorkbookHasASheetPerCycleOldestFirst()
    {
        var s = Household();
        var engine = s.Engine;
        // The expected sheets run up to and including the current cycle, so Between includes the
        // cycle that starts on the end date.
        var cycles = engine.Calendar.Between(new DateOnly(2026, 10, 1), engine.Current(Hoard.Today).Start)
            .Select(c => engine.Summarise(c, Hoard.Today));
        var path = Path.Combine(_dir, "all.xlsx");
        Exporter.ExportAll(cycles, s.State, path);

        using var wb = new XLWorkbook(path);
        // Cycle sheets come oldest first, and one Suggestions sheet closes the whole workbook.
        Assert.Equal(new[] { "2026-09", "2026-10", "2026-11", "Suggestions" }, wb.Worksheets.Select(w => w.Name));
        Assert.Equal("Rent", wb.Worksheet("2026-11").Cell(2, 1).GetString());
        // With a header and two bill rows, row 4 is the first row after the bills.
        Assert.Equal("Cycle 2026-10", wb.Worksheet("2026-10").Cell(4, 1).GetString());
    }

    [Fact]
    public void MonthsAheadWorkbookHasAColumnPerMonthAndWhatsNew()
    {
        var s = Household();
        // Asking for two months gives the current and next columns. The what-if income of 250 is
        // set for the second month only.
        var months = MonthsAhead.Build(s.Engine, Hoard.Today, 2, [WhatIfItem.New("Bonus", 250m, "2026-12", isIncome: true)]);
        var path = Path.Combine(_dir, "ahead.xlsx");
        Exporter.ExportMonthsAhead(months, path);

        using var wb = new XLWorkbook(path);
        var ws = wb.Worksheet("Months ahead");
        Assert.Equal(("2026-11 (now)", "2026-12"), (ws.Cell(1, 2).GetString(), ws.Cell(1, 3).GetString()));
        var row = ws.Column(1).CellsUsed().Single(c => c.GetString() == "What if: money in").Address.RowNumber;
        // The what-if row reads 0 for the current month and 250 for the next, so the item counts
        // only in its own month.
        Assert.Equal((0m, 250m), (ws.Cell(row, 2).GetValue<decimal>(), ws.Cell(row, 3).GetValue<decimal>()));
        var total = ws.Column(1).CellsUsed().Single(c => c.GetString() == "Income minus bills").Address.RowNumber;
        Assert.Equal(months[1].LeftOver, ws.Cell(total, 3).GetValue<decimal>());
        // The "What's new" sheet lists the month in which the what-if item lands.
        Assert.Contains(wb.Worksheet("What's new").Column(1).CellsUsed(), c => c.GetString() == "2026-12");
    }
}
