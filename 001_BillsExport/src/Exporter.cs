/*
 * Builds Excel workbooks with ClosedXML from bill cycle summaries, the shared state's suggestions
 * and month-ahead projections, then saves each one to a path. Each of the three public exporters
 * creates a workbook, passes worksheets to private writers that fill cells by row and column, and
 * saves once at the end. User-entered text goes through Text so that a leading formula character
 * is shown literally. Amounts and dates are written as numbers and given MoneyFormat or
 * DateFormat, so they stay sortable and summable.
 */
using Bills.Core;
using ClosedXML.Excel;

namespace Bills.Export;

/// <summary>
/// Spreadsheet export. Plain text values start with nothing Excel can
/// misread as a formula; a title starting with = or + would execute the
/// moment the file was opened and computed.
/// </summary>
public static class Exporter
{
    /// <summary>Every way a cell's text reaches Excel as a formula.</summary>
    internal static bool LooksLikeFormula(string s) => s.Length > 0 &&
        s[0] is '=' or '+' or '-' or '@' or '\r' or '\t';

    /// <summary>Writes user text into a cell, flagging formulas for Excel.</summary>
    internal static void Text(IXLCell cell, string value)
    {
        // A null value is written as an empty string, so LooksLikeFormula never sees null and the
        // cell is never left unset.
        var v = value ?? "";
        cell.Value = v;
        // The quote prefix makes Excel keep the text as typed instead of evaluating it, so
        // "=SUM(A1)" stays visible as that text.
        if (LooksLikeFormula(v)) cell.Style.IncludeQuotePrefix = true;
    }

    /// <summary>
    /// GBP for everything. Amounts are stored as amounts and formatted as
    /// money, so they can still be totalled.
    /// </summary>
    private const string MoneyFormat = "£#,##0.00;-£#,##0.00";
    /// <summary>
    /// Day-first Excel display format; dates are converted to a DateTime at midnight before it is
    /// applied.
    /// </summary>
    private const string DateFormat = "dd/mm/yyyy";

    /// <summary>The whole cycle: bills, summary, income and suggestions, a sheet each.</summary>
    public static void ExportCycle(CycleSummary s, BillsState state, string path)
    {
        // The using disposes the workbook after SaveAs; tab order in the file follows the order of
        // the Add calls below.
        using var wb = new XLWorkbook();
        WriteBills(wb.Worksheets.Add("Bills"), s);
        WriteSummary(wb.Worksheets.Add("Summary"), s);
        WriteIncome(wb.Worksheets.Add("Income"), s);
        WriteSuggestions(wb.Worksheets.Add("Suggestions"), state);
        wb.SaveAs(path);
    }

    /// <summary>
    /// Every cycle on record, one sheet each, the summary below the bills.
    /// </summary>
    public static void ExportAll(IEnumerable<CycleSummary> cycles, BillsState state, string path)
    {
        using var wb = new XLWorkbook();
        // Sheets are added oldest cycle first by Start, so tab order is by date whatever order the
        // input comes in.
        foreach (var s in cycles.OrderBy(c => c.Cycle.Start))
        {
            var ws = wb.Worksheets.Add(SheetName(s.Cycle.Id));
            var end = WriteBills(ws, s);
            // WriteBills returns the row after its last bill, so end + 2 leaves two blank rows:
            // bills in rows 2 to 4 give end 5 and a summary title at row 7.
            WriteSummary(ws, s, row: end + 2);
        }
        // Suggestions come from the state rather than from a cycle, so they get one sheet after
        // all the cycle sheets.
        WriteSuggestions(wb.Worksheets.Add("Suggestions"), state);
        wb.SaveAs(path);
    }

    /// <summary>
    /// The months ahead: one column a month, one row per income source and
    /// per category, with the totals and what is left over. Flags go below
    /// the numbers; what's new goes on a second sheet.
    /// </summary>
    public static void ExportMonthsAhead(IReadOnlyList<MonthColumn> months, string path)
    {
        using var wb = new XLWorkbook();
        var ws = wb.Worksheets.Add("Months ahead");

        ws.Cell(1, 1).Value = "Cycle";
        for (var i = 0; i < months.Count; i++)
        {
            var c = months[i].Cycle;
            // Column i + 2 because column 1 holds the row labels: month 0 lands in column B, and
            // the current month's id gets " (now)".
            ws.Cell(1, i + 2).Value = c.Id + (months[i].IsCurrent ? " (now)" : "");
            ws.Cell(2, i + 2).Value = $"{Money.Date(c.Start)} - {Money.Date(c.End)}";
        }
        ws.Row(1).Style.Font.Bold = true;

        // r is the write cursor shared by Header and Row; both advance it, so rows are laid out
        // purely by call order and r must be set before the first call.
        int r;
        void Header(string title)
        {
            // Steps past one row before the title and one after it, so each section starts with a
            // blank line and then a bold title.
            r++; ws.Cell(r, 1).Value = title; ws.Cell(r, 1).Style.Font.Bold = true; r++;
        }
        void Row(string label, Func<MonthColumn, decimal> value, bool bold = false, bool userText = false)
        {
            if (userText) Text(ws.Cell(r, 1), label); else ws.Cell(r, 1).Value = label;
            for (var i = 0; i < months.Count; i++)
            {
                // The value delegate runs once per month, giving one money cell per month column
                // for this label.
                ws.Cell(r, i + 2).Value = value(months[i]);
                ws.Cell(r, i + 2).Style.NumberFormat.Format = MoneyFormat;
            }
            if (bold) ws.Row(r).Style.Font.Bold = true;
            r++;
        }

        // Rows 1 and 2 hold ids and date ranges; starting at 3, the first Header leaves row 3
        // blank, puts "Coming in" on row 4 and data from row 5.
        r = 3;
        Header("Coming in");
        // One row per distinct source id and name pair seen in any month; a month without that
        // source shows 0.
        foreach (var (sid, name) in months.SelectMany(m => m.Income).Select(i => (i.SourceId, i.Name)).Distinct())
            Row(name, m => m.IncomeFor(sid)?.Amount ?? 0m, userText: true);
        // What-if rows appear only when at least one month has a non-zero what-if amount.
        if (months.Any(m => m.WhatIfIn != 0)) Row("What if: money in", m => m.WhatIfIn);
        Row("Total in", m => m.TotalIn, bold: true);

        Header("Going out");
        // Category labels are gathered from every month's breakdown, and AmountIn gives each
        // month's figure for that label.
        foreach (var cat in months.SelectMany(m => m.ByCategory.Select(c => c.Item1)).Distinct()) Row(cat, m => m.AmountIn(cat), userText: true);
        Row("One-offs and yearly", m => m.SpecialTotal);
        if (months.Any(m => m.WhatIfOut != 0)) Row("What if: money out", m => m.WhatIfOut);
        Row("Total out", m => m.TotalOut, bold: true);

        Header("Left over");
        Row("Income minus bills", m => m.LeftOver, bold: true);
        Row("Without Optional", m => m.LeftOverWithoutOptional);

        r++;                           // breathing room: flags are prose, the rows above are numbers
        ws.Cell(r, 1).Value = "Flags";
        for (var i = 0; i < months.Count; i++)
            Text(ws.Cell(r, i + 2), string.Join("\n", months[i].Flags));
        ws.Column(1).Width = 26;
        for (var i = 0; i < months.Count; i++) ws.Column(i + 2).Width = 22;
        ws.Row(r).Style.Alignment.WrapText = true;

        var news = wb.Worksheets.Add("What's new");
        news.Cell(1, 1).Value = "Cycle";
        news.Cell(1, 2).Value = "What's new";
        news.Row(1).Style.Font.Bold = true;
        var nr = 2;
        // One row per what's-new entry, in month order and then in entry order within the month,
        // each labelled with its cycle id.
        foreach (var mc in months) foreach (var w in mc.WhatsNew)
        {
            news.Cell(nr, 1).Value = mc.Cycle.Id;
            Text(news.Cell(nr, 2), w);
            nr++;
        }
        news.Columns().AdjustToContents();

        wb.SaveAs(path);
    }

    /// <summary>
    /// Sheet names: 31 characters, and none of : \ / ? * [ ]. Cycle ids
    /// ("2026-09") are safe.
    /// </summary>
    private static string SheetName(string id) => id.Length <= 31 ? id : id[..31];

    /// <returns>The row after the last bill written.</returns>
    private static int WriteBills(IXLWorksheet ws, CycleSummary s)
    {
        string[] headers =
            ["Bill", "Category", "Qty", "Cost", "Total", "Due", "Paid", "Ticked by", "Ticked at", "Whose", "Spent (budgets)"];
        for (var i = 0; i < headers.Length; i++) ws.Cell(1, i + 1).Value = headers[i];
        ws.Row(1).Style.Font.Bold = true;

        var row = 2;
        // Lines are grouped by their category's position in the list Categories.Ordered returns
        // for this cycle's categories, then ordered by the bill's SortOrder; a category absent
        // from that list gets index -1 and sorts first.
        foreach (var l in s.Lines.OrderBy(l => Categories.Ordered(s.Lines.Select(x => x.Category)).ToList().IndexOf(l.Category))
                                 .ThenBy(l => l.Bill.SortOrder))
        {
            Text(ws.Cell(row, 1), l.Name);
            Text(ws.Cell(row, 2), l.Category);
            // A set-aside line is shown as one unit costing its Amount, not as the bill's quantity
            // and unit cost.
            ws.Cell(row, 3).Value = l.IsSetAside ? 1m : l.Bill.Quantity;
            ws.Cell(row, 4).Value = l.IsSetAside ? l.Amount : l.Bill.UnitCost;
            ws.Cell(row, 5).Value = l.Committed;
            // The due cell stays empty when a line has no due date.
            if (l.DueDate is { } due) ws.Cell(row, 6).Value = due.ToDateTime(TimeOnly.MinValue);
            // Budgets show "Closed" once paid and otherwise show spent against amount as text;
            // other bills show Yes or No.
            ws.Cell(row, 7).Value = l.IsBudget ? (l.Paid ? "Closed" : $"{Money.Format(l.Spent)} of {Money.Format(l.Amount)}")
                                               : (l.Paid ? "Yes" : "No");
            // Who ticked it and when are filled in only when PaidInfo exists, and the UTC time is
            // converted to the machine's local time.
            if (l.PaidInfo is { } p) { Text(ws.Cell(row, 8), p.By); ws.Cell(row, 9).Value = p.Utc.ToLocalTime(); }
            Text(ws.Cell(row, 10), l.Bill.WhoseBill);
            if (l.IsBudget) { ws.Cell(row, 11).Value = l.Spent; ws.Cell(row, 11).Style.NumberFormat.Format = MoneyFormat; }
            row++;
        }

        // Math.Max keeps the range valid when there are no lines and row is still 2; these ranges
        // format Cost and Total, Due, and Ticked at.
        ws.Range(2, 4, Math.Max(2, row), 5).Style.NumberFormat.Format = MoneyFormat;
        ws.Range(2, 6, Math.Max(2, row), 6).Style.NumberFormat.Format = DateFormat;
        ws.Range(2, 9, Math.Max(2, row), 9).Style.NumberFormat.Format = "dd/mm/yyyy hh:mm";
        ws.Columns().AdjustToContents();
        return row;
    }

    /// <summary>
    /// Writes label and value pairs in columns A and B from the given row, which the local Row
    /// advances; ExportCycle starts at row 1 and ExportAll passes a row below the bills.
    /// </summary>
    private static void WriteSummary(IXLWorksheet ws, CycleSummary s, int row = 1)
    {
        void Row(string label, object? value, bool money = true)
        {
            Text(ws.Cell(row, 1), label);
            // Decimals become money cells, a DateOnly becomes a formatted date, null shows "-",
            // and anything else is written as text through Text.
            switch (value)
            {
                case decimal d: ws.Cell(row, 2).Value = d; if (money) ws.Cell(row, 2).Style.NumberFormat.Format = MoneyFormat; break;
                case DateOnly d: ws.Cell(row, 2).Value = d.ToDateTime(TimeOnly.MinValue); ws.Cell(row, 2).Style.NumberFormat.Format = DateFormat; break;
                case null: ws.Cell(row, 2).Value = "-"; break;
                default: Text(ws.Cell(row, 2), value.ToString()!); break;
            }
            row++;
        }

        ws.Cell(row, 1).Value = $"Cycle {s.Cycle.Id}"; ws.Cell(row, 1).Style.Font.Bold = true; row++;
        Row("Start", s.Cycle.Start);
        Row("End", s.Cycle.End);
        // One line per income entry, giving its pay date.
        foreach (var i in s.Income) Row($"{i.Source.Name}: pay date", i.Date);

        // A blank row separates the dates from the category totals, and the one at the next blank
        // row below separates the bill totals from the balances.
        row++;
        foreach (var c in s.ByCategory)
        {
            Row($"{c.Category} total", c.Total);
            Row($"{c.Category} paid", c.Paid);
            Row($"{c.Category} left to pay", c.LeftToPay);
        }
        Row("Total bills", s.Total);
        Row("Paid", s.Paid);
        Row("Left to pay", s.LeftToPay);

        row++;
        Row("Expected income (whole cycle)", s.ExpectedIncome);
        Row("Income still to come", s.IncomeStillDue);
        Row("Balance", s.Balance);
        Row("Balance as of", s.BalanceAsOf);
        Row("Overdraft limit", s.Overdraft);
        Row("Savings", s.Savings);
        Row("Left over", s.LeftOver);
        Row("Left over without Optional", s.LeftOverWithoutOptional);
        Row("Left over without Repayments", s.LeftOverWithoutRepayments);
        Row("Projected remainder (income - bills)", s.ProjectedRemainder);
        Row("Projected remainder without Optional", s.ProjectedRemainderWithoutOptional);
        var fc = s.Forecast;
        // The lowest-point rows are written only when the summary has a forecast.
        if (fc is not null)
        {
            Row("Lowest point", fc.Lowest.Balance);
            Row("Lowest point date", fc.Lowest.Date);
        }
        ws.Column(1).AdjustToContents();
        // Column B is at least 14 wide and keeps any wider width it already has.
        ws.Column(2).Width = Math.Max(ws.Column(2).Width, 14);
    }

    private static void WriteIncome(IXLWorksheet ws, CycleSummary s)
    {
        ws.Cell(1, 1).Value = "Income";
        ws.Cell(1, 2).Value = "Date";
        ws.Cell(1, 3).Value = "Amount";
        ws.Cell(1, 4).Value = "Rule";
        ws.Row(1).Style.Font.Bold = true;
        var row = 2;
        foreach (var i in s.Income)
        {
            Text(ws.Cell(row, 1), i.Source.Name);
            ws.Cell(row, 2).Value = i.Date.ToDateTime(TimeOnly.MinValue);
            ws.Cell(row, 2).Style.NumberFormat.Format = DateFormat;
            ws.Cell(row, 3).Value = i.Amount;
            ws.Cell(row, 3).Style.NumberFormat.Format = MoneyFormat;
            // The rule's Describe text is written through Text like other prose.
            Text(ws.Cell(row, 4), i.Source.Rule.Describe());
            row++;
        }
        ws.Columns().AdjustToContents();
    }

    private static void WriteSuggestions(IXLWorksheet ws, BillsState state)
    {
        string[] headers =
            ["Title", "Status", "Author", "Created", "Related bill",
             "Proposed amount", "Proposed date", "Details", "Comments"];
        for (var i = 0; i < headers.Length; i++) ws.Cell(1, i + 1).Value = headers[i];
        ws.Row(1).Style.Font.Bold = true;
        var row = 2;
        // Suggestions are listed oldest first by creation time.
        foreach (var s in state.Suggestions.Values.OrderBy(x => x.CreatedUtc))
        {
            Text(ws.Cell(row, 1), s.Title);
            Text(ws.Cell(row, 2), s.Status);
            Text(ws.Cell(row, 3), s.Author);
            ws.Cell(row, 4).Value = s.CreatedUtc.ToLocalTime();
            ws.Cell(row, 4).Style.NumberFormat.Format = "dd/mm/yyyy hh:mm";
            // Shows the related bill's name, or an empty cell when there is no id or the id is not
            // in state.Bills.
            Text(ws.Cell(row, 5), s.RelatedBillId is { } bid && state.Bills.TryGetValue(bid, out var b) ? b.Name : "");
            if (s.ProposedAmount is { } pa) { ws.Cell(row, 6).Value = pa; ws.Cell(row, 6).Style.NumberFormat.Format = MoneyFormat; }
            if (s.ProposedDate is { } pd) { ws.Cell(row, 7).Value = pd.ToDateTime(TimeOnly.MinValue); ws.Cell(row, 7).Style.NumberFormat.Format = DateFormat; }
            Text(ws.Cell(row, 8), s.Details);
            // All comments share one cell, one per line, each as author, local time and text.
            Text(ws.Cell(row, 9), string.Join("\n", s.Comments.Select(c => $"{c.Author} {Money.LocalTime(c.Utc)}: {c.Text}")));
            row++;
        }
        ws.Columns().AdjustToContents();
    }
}
