using Bills.Core;

namespace Bills.App;

/// <summary>
/// File-touching half of bank holiday handling. <see cref="BankHolidays"/> parses; this reads the
/// cached copy and quietly fetches a fresh one when it is a week old.
/// </summary>
public static class BankHolidayFiles
{
    /// <summary>Load the cached feed and hand it to <see cref="BankHolidays.WithFresher"/> — synchronous, no network.</summary>
    public static BankHolidays Load(string cachedFile, string region = "england-and-wales",
        Action<string>? warn = null)
    {
        string? json = null;
        try { if (cachedFile is not null && File.Exists(cachedFile)) json = File.ReadAllText(cachedFile); }
        catch (Exception ex) { warn?.Invoke($"Could not read {cachedFile}: {ex.Message}"); }
        return BankHolidays.WithFresher(region, json, warn);
    }

    /// <summary>
    /// Keep a fresh-enough copy of gov.uk's feed in <paramref name="cachedFile"/>. Returns true
    /// when the file was (re)written. Failure is non-fatal.
    /// </summary>
    public static async Task<bool> RefreshIfStaleAsync(string cachedFile, Action<string>? warn = null,
        CancellationToken ct = default)
    {
        try
        {
            if (File.Exists(cachedFile) && File.GetLastWriteTimeUtc(cachedFile) > DateTime.UtcNow.AddDays(-7))
                return false;

            using var http = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
            http.DefaultRequestHeaders.UserAgent.ParseAdd("Bills-household-app/1.0");
            var json = await http.GetStringAsync("https://www.gov.uk/bank-holidays.json", ct);

            // Refuse to cache something that parses to nothing (a captive-portal HTML page, say).
            if (BankHolidays.FromGovUkJson(json, "england-and-wales").Dates.Count < 10)
                throw new InvalidDataException("Bank holiday feed looked empty");

            Directory.CreateDirectory(Path.GetDirectoryName(cachedFile)!);
            var tmp = cachedFile + ".tmp";
            await File.WriteAllTextAsync(tmp, json, ct);
            File.Move(tmp, cachedFile, overwrite: true);
            return true;
        }
        catch (Exception ex) { warn?.Invoke($"Bank holiday refresh failed: {ex.Message}"); return false; }
    }
}
