using System.Net;
using System.Net.Http.Json;
using System.Text.Json.Nodes;
using Bills.Core;

namespace Bills.Client;

/// <summary>An error returned by the API (non-2xx).</summary>
public sealed class ApiException(HttpStatusCode? status, string code, string message) : Exception(message)
{
    /// <summary>The HTTP status code, or null when the request never reached the server.</summary>
    public HttpStatusCode? Status { get; } = status;
    /// <summary>The server's machine-readable error code.</summary>
    public string Code { get; } = code;
    /// <summary>True when the request never reached the server (offline / unreachable).</summary>
    public bool IsOffline => Status == null;
}

public sealed record HouseholdSummary(string Id, string Name, string Role, string DisplayName);

public sealed record MeInfo(string UserId, string Name, IReadOnlyList<HouseholdSummary> Households, bool IsAppAdmin = false);

/// <summary>In-app feedback / bug-reports / wish-list, app-wide — an app admin reads them all.</summary>
public sealed record FeedbackItem(
    string Id, string Kind, string Text, string Name,
    string? Platform, string? AppVersion, string? Status, DateTimeOffset? Created);

/// <summary>A member of the caller's selected household. <c>Role</c> is "admin" | "member".
/// <c>DisplayName</c> is the per-household name — what the client shows and sends as a household name.
/// <c>LegacyName</c> is the old default name, or <c>null</c> once renamed.</summary>
public sealed record MemberView(string UserId, string DisplayName, string Role, string? LegacyName);

/// <summary>The selected household's mirror. <c>Settings</c> is the v1-shaped settings object;
/// <see cref="ToCore"/> turns it into the core settings.</summary>
public sealed record HouseholdView(string Id, string Name, JsonObject Settings, IReadOnlyList<MemberView> Members)
{
    /// <summary>The v1-shaped identity core for this household — a <c>payIncomes</c> entry whose user
    /// is gone from the household is dropped.</summary>
    public HouseholdSettings ToCore()
    {
        var nameFor = Members.ToDictionary(m => m.UserId, m => m.DisplayName);
        var payIncomes = new Dictionary<string, string>();
        if (Settings["payIncomes"] is JsonObject pays)
        {
            foreach (var (k, v) in pays)
            {
                if (J.Str(v) is { } n && nameFor.TryGetValue(n, out var display)) payIncomes[k] = display;
            }
        }
        var region = J.Str(Settings["bankHolidayRegion"]) ?? "england-and-wales";
        return new HouseholdSettings
        {
            Name = Name,
            Members = Members.Select(m => m.DisplayName).ToList(),
            CycleIncomeId = J.Str(Settings["cycleIncomeId"]) ?? "",
            FallbackCycleDay = J.Int(Settings["fallbackCycleDay"]) ?? 1,
            BankHolidayRegion = BankHolidayRegions.All.Contains(region) ? region : "england-and-wales",
            PayIncomes = payIncomes
        };
    }
}
