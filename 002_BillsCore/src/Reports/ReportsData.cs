using Bills.Core.Data;
using Bills.Core.Models;
using Bills.Core.Services;

namespace Bills.Core.Reports;

/// Computed numbers behind the Reports tab. Revenue, buckets, status mix, top customers/items and
/// taxes are computed over the invoices in scope; the headline summary is either this month's
/// company stats (legacy mode) or the in-scope totals.
public sealed class ReportsData
{
    /// An empty report.
    public static ReportsData Empty => new ReportsData();

    /// Selected period.
    public ReportPeriod Period { get; private set; } = ReportPeriod.AllTime;

    /// true = headline summary is this month's totals (legacy mode); false = all invoices in range.
    public bool SummaryIsThisMonth { get; private set; } = true;

    /// Invoices in scope.
    public int InvoiceCount { get; private set; }

    /// Gross revenue billed across the invoices in scope.
    public double Revenue { get; private set; }

    /// Amount awaiting payment (unpaid + overdue) — this month in legacy mode, invoices in scope otherwise.
    public double Outstanding { get; private set; }

    /// Settled amount (paid) — same scoping as Outstanding.
    public double Paid { get; private set; }

    /// Amount overdue — same scoping as Outstanding.
    public double Overdue { get; private set; }

    public bool IsEmpty => InvoiceCount == 0;

    public double AverageInvoice => InvoiceCount > 0 ? Revenue / InvoiceCount : 0;

    /// Trend buckets across the window (month, or day for This Month).
    public List<ReportBucket> Buckets { get; private set; } = new();

    /// Sum of bucket values — drives the bars' share labels.
    public double BucketTotal { get; private set; }

    /// True when the buckets are days rather than calendar months.
    public bool BucketIsDaily { get; private set; }

    /// State mix across the invoices in scope.
    public List<ReportStatusSlice> Statuses { get; private set; } = new();

    /// Sum of status totals — the donut centre and the share denominator.
    public double StatusTotal => Statuses.Sum(s => s.Total);

    /// All customers, most billed first.
    public List<ReportEntityTotal> Customers { get; private set; } = new();

    /// Top 5 customers by billed total.
    public IReadOnlyList<ReportEntityTotal> TopCustomers => Customers.Take(5).ToList();

    /// All items, most billed first.
    public List<ReportEntityTotal> Items { get; private set; } = new();

    /// Top 5 items by billed total.
    public IReadOnlyList<ReportEntityTotal> TopItems => Items.Take(5).ToList();

    /// Units billed across those invoice lines.
    public int ItemsSold => Items.Sum(i => i.Count);

    /// Tax buckets, lowest rate first.
    public List<ReportTaxTotal> Taxes { get; private set; } = new();

    /// Tax amount across all buckets.
    public double TaxTotal => Taxes.Sum(t => t.Tax);

    /// Loads all invoices, keeps those inside the period's window and builds with legacy stats.
    public static ReportsData Build(ReportPeriod period, DateTime? now = null)
    {
        DateTime ref0 = now ?? DateTime.Now;
        ReportSource source = ReportSource.Load();
        List<Invoice> inScope = Filter(source.Invoices, period.Interval(ref0));
        return Build(source, period, inScope, legacyStats: true, now: ref0);
    }

    /// Report for the invoices currently on screen.
    public static ReportsData Build(ReportPeriod period, IReadOnlyList<Invoice> inScope,
        bool legacyStats, DateTime? now = null)
    {
        DateTime ref0 = now ?? DateTime.Now;
        ReportSource source = ReportSource.Load();
        return Build(source, period, inScope, legacyStats, ref0);
    }

    internal static ReportsData Build(ReportSource source, ReportPeriod period,
        IReadOnlyList<Invoice> inScope, bool legacyStats, DateTime now)
    {
        ReportsData d = new()
        {
            Period = period,
            InvoiceCount = inScope.Count,
            Revenue = inScope.Sum(i => source.Total(i)),
        };

        d.BuildSummary(source, inScope, legacyStats && period == ReportPeriod.AllTime, now);
        d.BuildBuckets(source, inScope, period, now);
        d.BuildStatuses(source, inScope);
        d.BuildCustomers(source, inScope);
        d.BuildItemsAndTaxes(source, inScope);
        return d;
    }

    public static List<Invoice> Filter(IEnumerable<Invoice> invoices, ReportWindow? window)
    {
        if (window is not { } w) return invoices.ToList();
        return invoices.Where(i => i.InvoiceDate is { } date && w.Contains(date)).ToList();
    }

    private void BuildSummary(ReportSource source, IReadOnlyList<Invoice> inScope, bool useLegacy, DateTime now)
    {
        if (useLegacy)
        {
            CompanyStats stats = CompanyManager.Stats(now);
            Outstanding = stats.Outstanding;
            Paid = stats.Paid;
            Overdue = stats.Overdue;
            SummaryIsThisMonth = true;
            return;
        }

        SummaryIsThisMonth = false;
        foreach (Invoice invoice in inScope)
        {
            double total = source.Total(invoice);
            switch (invoice.Status)
            {
                case InvoiceState.Unpaid:
                    Outstanding += total;
                    break;
                case InvoiceState.Overdue:
                    Outstanding += total;
                    Overdue += total;
                    break;
                case InvoiceState.Paid:
                    Paid += total;
                    break;
            }
        }
    }

    private void BuildBuckets(ReportSource source, IReadOnlyList<Invoice> inScope, ReportPeriod period, DateTime now)
    {
        bool daily = period.IsDaily();
        BucketIsDaily = daily;
        List<DateTime> starts = period.BucketStarts(now);
        List<ReportBucket> result = new();
        foreach (DateTime index in starts)
        {
            DateTime end = period.BucketEnd(index);
            double value = 0;
            int count = 0;
            foreach (Invoice invoice in inScope)
            {
                if (invoice.InvoiceDate is not { } date || date < index || date >= end) continue;
                value += source.Total(invoice);
                count++;
            }

            result.Add(new ReportBucket(
                index, end,
                BucketLabel(index, daily, source.Company),
                BucketLongLabel(index, daily, source.Company),
                value, count));
        }

        Buckets = result;
        BucketTotal = result.Sum(b => b.Value);
    }

    /// Short bucket label: day number, or narrow month.
    public static string BucketLabel(DateTime date, bool daily, Company company)
    {
        System.Globalization.CultureInfo culture = CompanyFormatter.Culture(company);
        return daily
            ? date.Day.ToString(culture)
            : NarrowMonth(date.Month, culture);
    }

    /// Long bucket label: medium date, or month and year.
    public static string BucketLongLabel(DateTime date, bool daily, Company company) =>
        daily
            ? CompanyFormatter.MediumDate(company, date)
            : CompanyFormatter.MonthYear(company, date);

    /// First letter of the culture's month name, uppercased. Falls back to the abbreviated name
    /// when the full name is empty or starts with a digit, and to the month number when both are empty.
    public static string NarrowMonth(int month, System.Globalization.CultureInfo culture)
    {
        string name = culture.DateTimeFormat.GetMonthName(month);
        if (string.IsNullOrEmpty(name))
        {
            name = culture.DateTimeFormat.GetAbbreviatedMonthName(month);
        }

        if (string.IsNullOrEmpty(name)) return month.ToString(culture);

        if (char.IsDigit(name[0]))
        {
            return culture.DateTimeFormat.GetAbbreviatedMonthName(month);
        }

        string narrow = System.Globalization.StringInfo.GetNextTextElement(name);
        return culture.TextInfo.ToUpper(narrow);
    }

    private void BuildStatuses(ReportSource source, IReadOnlyList<Invoice> inScope)
    {
        List<ReportStatusSlice> result = new();
        foreach (InvoiceState state in Enum.GetValues<InvoiceState>())
        {
            List<Invoice> bucket = inScope.Where(i => i.StatusRaw == (long)state).ToList();
            if (bucket.Count == 0) continue;
            result.Add(new ReportStatusSlice(state, bucket.Count, bucket.Sum(i => source.Total(i))));
        }

        Statuses = result;
    }

    private void BuildCustomers(ReportSource source, IReadOnlyList<Invoice> inScope)
    {
        Dictionary<string, double> totals = new();
        Dictionary<string, int> counts = new();
        Dictionary<string, string> names = new();
        foreach (Invoice invoice in inScope)
        {
            string id = invoice.CustomerId;
            if (string.IsNullOrEmpty(id)) continue;
            totals[id] = totals.GetValueOrDefault(id) + source.Total(invoice);
            counts[id] = counts.GetValueOrDefault(id) + 1;
            if (!names.ContainsKey(id))
            {
                names[id] = CustomerService.InvoiceName(source.CustomerOf(invoice));
            }
        }

        Customers = totals
            .OrderByDescending(kv => kv.Value)
            .ThenBy(kv => names.GetValueOrDefault(kv.Key) ?? "", StringComparer.CurrentCultureIgnoreCase)
            .Select(kv => new ReportEntityTotal(kv.Key, names.GetValueOrDefault(kv.Key) ?? "Customer",
                kv.Value, counts.GetValueOrDefault(kv.Key)))
            .ToList();
    }

    private void BuildItemsAndTaxes(ReportSource source, IReadOnlyList<Invoice> inScope)
    {
        Dictionary<string, double> itemTotals = new();
        Dictionary<string, int> itemCounts = new();
        Dictionary<string, string> itemNames = new();
        Dictionary<decimal, double> taxNet = new();
        Dictionary<decimal, double> taxAmount = new();
        foreach (Invoice invoice in inScope)
        {
            foreach (InvoiceCalculator.Line line in source.Lines(invoice))
            {
                string id = line.Item.Guid;
                if (string.IsNullOrEmpty(id)) continue;
                double gross = line.Gross;
                double net = line.Net;
                itemTotals[id] = itemTotals.GetValueOrDefault(id) + gross;
                itemCounts[id] = itemCounts.GetValueOrDefault(id) + line.Count;
                if (!itemNames.ContainsKey(id))
                {
                    string name = line.Item.Name ?? "";
                    itemNames[id] = string.IsNullOrWhiteSpace(name) ? "Item" : name;
                }

                decimal rate = Math.Round(line.Rate, 4);
                taxNet[rate] = taxNet.GetValueOrDefault(rate) + net;
                taxAmount[rate] = taxAmount.GetValueOrDefault(rate) + (gross - net);
            }
        }

        Items = itemTotals
            .OrderByDescending(kv => kv.Value)
            .ThenBy(kv => itemNames.GetValueOrDefault(kv.Key) ?? "", StringComparer.CurrentCultureIgnoreCase)
            .Select(kv => new ReportEntityTotal(kv.Key, itemNames.GetValueOrDefault(kv.Key) ?? "Item",
                kv.Value, itemCounts.GetValueOrDefault(kv.Key)))
            .ToList();

        Taxes = taxNet.Keys
            .OrderBy(k => k)
            .Select(k => new ReportTaxTotal(k, taxNet[k], taxAmount.GetValueOrDefault(k)))
            .ToList();
    }

    public static string TaxRowLabel(decimal rate) =>
        rate == 0 ? "No tax" : TaxService.FormatRate(rate);
}
