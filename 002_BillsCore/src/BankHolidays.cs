using System.Text.Json.Nodes;

namespace Bills.Core;

// Holiday table — an embedded copy of the gov.uk file, optionally merged with a
// fresher cached copy.
public sealed class BankHolidays
{
    // The gov.uk division whose holidays apply by default.
    public const string Division = "england-and-wales";

    private readonly HashSet<DateOnly> _dates;

    public BankHolidays(IEnumerable<DateOnly> dates, string region = Division)
    {
        var h = new HashSet<DateOnly>();
        foreach (var d in dates) { h.Add(d); }
        _dates = h;
        Region = region;
    }

    public string Region { get; }
    public IReadOnlyCollection<DateOnly> Dates => _dates;

    public bool Contains(DateOnly d) => _dates.Contains(d);

    public DateOnly? Latest => _dates.Count == 0 ? null : _dates.Max();

    // https://www.gov.uk/bank-holidays.json — {"england-and-wales": {"events": [...]}}.
    public static BankHolidays FromGovUkJson(string json, string region = Division)
    {
        var events = (JsonNode.Parse(json))?[region]?["events"] as JsonArray ?? new JsonArray();
        var dates = events.Select(e => J.Date(e?["date"])).Where(d => d != null).Select(d => d!.Value);
        return new BankHolidays(dates, region);
    }

    public static BankHolidays Embedded(string region = Division) => FromGovUkJson(EmbeddedJson(), region);

    // The bundled gov.uk file, verbatim — what the app uses when nothing
    // fresher is cached.
    public static string EmbeddedJson()
    {
        using var s = typeof(BankHolidays).Assembly.GetManifestResourceStream("Bills.Core.bank-holidays.json")
            ?? throw new InvalidOperationException("Embedded bank holidays missing");
        using var r = new StreamReader(s);
        return r.ReadToEnd();
    }

    // Embedded ∪ cached. The cache only ever adds days it knows about — a
    // corrupt or partial cache file cannot lose holidays the app already has.
    public static BankHolidays WithFresher(string region, string? fresherJson, Action<string>? warn = null)
    {
        var baked = Embedded(region);
        if (string.IsNullOrWhiteSpace(fresherJson)) { return baked; }
        try { return baked.Merge(FromGovUkJson(fresherJson, region)); }
        catch (Exception e) { warn?.Invoke("Could not read the cached bank holidays: " + e.Message); return baked; }
    }

    public BankHolidays Merge(BankHolidays other) => new BankHolidays(_dates.Concat(other._dates), Region);
}
