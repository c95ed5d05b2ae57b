/*
 * Describes one slice of a report (a status, time bucket, customer, item, tax rate or everything)
 * as an immutable record that round-trips through a route string. Factory methods build it from a
 * report row, RouteId encodes it as Base64 JSON, and FromRoute decodes it on the receiving page.
 * Resolve, ResolveInvoices and BuildData each load a fresh ReportSource and hand it to the private
 * Resolve, which narrows invoices to the period and then applies the filter for the kind.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using Bills.Core.Data;
using Bills.Core.Models;
using Bills.Core.Services;

namespace Bills.Core.Reports;

/// <summary>
/// A serializable filter over the report's invoices, carried in a route so the
/// drill-down page can recompute.
/// </summary>
public sealed record ReportDrilldown
{
    /// <summary>
    /// Enum values are written by name rather than by number, so the encoded JSON stays readable.
    /// </summary>
    private static readonly JsonSerializerOptions Options = new()
    {
        Converters = { new JsonStringEnumConverter() },
    };

    public ReportPeriod Period { get; init; }
    public ReportDrilldownKind Kind { get; init; }
    public long StatusRaw { get; init; }
    public DateTime? BucketStart { get; init; }
    public DateTime? BucketEnd { get; init; }
    /// <summary>
    /// Holds the customer id for Customer drill-downs and the item guid for Item drill-downs; the
    /// other kinds leave it null.
    /// </summary>
    public string? Guid { get; init; }
    public decimal Rate { get; init; }
    public string Title { get; init; } = "";
    public string Subtitle { get; init; } = "";

    /// <summary>
    /// Base64-encoded JSON, used as a route's <c>{id}</c>.
    /// </summary>
    [JsonIgnore]
    public string RouteId =>
        Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(System.Text.Json.JsonSerializer.Serialize(this, Options)));

    /// <summary>
    /// Decodes a route id, or <c>null</c> when it is not a valid drill-down.
    /// </summary>
    public static ReportDrilldown? FromRoute(string? id)
    {
        // Null or empty ids give null, malformed Base64 or JSON is caught below and also gives
        // null, and a JSON literal null deserialises to null.
        if (string.IsNullOrEmpty(id)) return null;
        try
        {
            var json = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(id));
            return JsonSerializer.Deserialize<ReportDrilldown>(json, Options);
        }
        catch (Exception ex) when (ex is FormatException or JsonException or
                                   NotSupportedException or ArgumentException)
        {
            return null;
        }
    }

    /// <summary>The raw invoices behind this drill-down.</summary>
    public List<Invoice> ResolveInvoices(DateTime? now = null)
    {
        var source = ReportSource.Load();
        return Resolve(source, now ?? DateTime.Now);
    }

    /// <summary>
    /// The drill-down's invoices as register denormalisations, the same shape the
    /// report itself is built from, so totals agree to the cent.
    /// </summary>
    public List<ReportInvoiceEntry> Resolve(DateTime? now = null)
    {
        var source = ReportSource.Load();
        var moment = now ?? DateTime.Now;
        // Entries are built from the same loaded source used for filtering, so they come from one
        // snapshot.
        return Resolve(source, moment).Select(source.Entry).ToList();
    }

    /// <summary>Report totals restricted to these invoices.</summary>
    public ReportsData BuildData(DateTime? now = null)
    {
        var moment = now ?? DateTime.Now;
        var source = ReportSource.Load();
        var invoices = Resolve(source, moment);
        // Totals are rebuilt over only the filtered invoices, with the same source and moment as
        // the filter.
        return ReportsData.Build(source, Period, invoices, false, moment);
    }

    private List<Invoice> Resolve(ReportSource source, DateTime now)
    {
        // Every kind first limits invoices to the period's interval evaluated at now, so the
        // result depends on the moment passed.
        var scoped = ReportsData.Filter(source.Invoices, Period.Interval(now));
        return Kind switch
        {
            ReportDrilldownKind.Status =>
                scoped.Where(i => i.StatusRaw == StatusRaw).ToList(),

            ReportDrilldownKind.Bucket => scoped.Where(i => i.InvoiceDate is { } d
                && d >= BucketStart && d < BucketEnd).ToList(),

            ReportDrilldownKind.Customer =>
                scoped.Where(i => (i.CustomerId ?? "") == (Guid ?? "")).ToList(),

            ReportDrilldownKind.Item => scoped.Where(i =>
                i.BasketItems.Items.Any(b => b.ItemGuid == Guid)).ToList(),

            ReportDrilldownKind.Tax => scoped.Where(i =>
                source.Lines(i).Any(l => Math.Abs(l.Rate - Rate) < 0.0001m)).ToList(),

            _ => scoped,
        };
    }

    public static ReportDrilldown All(ReportPeriod period) => new()
    {
        Period = period, Kind = ReportDrilldownKind.All,
        Title = "All invoices", Subtitle = period.LongTitle(),
    };

    public static ReportDrilldown Status(ReportStatusSlice slice, ReportPeriod period) => new()
    {
        Period = period, Kind = ReportDrilldownKind.Status, StatusRaw = (long)slice.State,
        Title = slice.State.Label(), Subtitle = period.LongTitle(),
    };

    /// <summary>
    /// The bucket's bounds are copied for the half-open date test in Resolve.
    /// </summary>
    public static ReportDrilldown Bucket(ReportBucket bucket, ReportPeriod period) => new()
    {
        Period = period, Kind = ReportDrilldownKind.Bucket,
        BucketStart = bucket.Start, BucketEnd = bucket.End,
        Title = bucket.LongLabel, Subtitle = "Invoices issued in this period",
    };

    public static ReportDrilldown Customer(ReportEntityTotal entry, ReportPeriod period) => new()
    {
        Period = period, Kind = ReportDrilldownKind.Customer, Guid = entry.Id,
        Title = entry.Name, Subtitle = period.LongTitle(),
    };

    public static ReportDrilldown Item(ReportEntityTotal entry, ReportPeriod period) => new()
    {
        Period = period, Kind = ReportDrilldownKind.Item, Guid = entry.Id,
        Title = entry.Name, Subtitle = "Invoices containing this item",
    };

    public static ReportDrilldown Tax(ReportTaxTotal entry, ReportPeriod period) => new()
    {
        Period = period, Kind = ReportDrilldownKind.Tax, Rate = entry.Rate,
        Title = TaxService.FormatRate(entry.Rate),
        Subtitle = "Invoices with lines at this tax rate",
    };
}
