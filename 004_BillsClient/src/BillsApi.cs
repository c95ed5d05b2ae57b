/*
 * Wraps an HttpClient in typed calls to the household server: identity, households, change events,
 * invites and membership, bootstrap and import, push subscriptions, spreadsheet exports and
 * feedback. JSON calls go through SendAsync, which serialises the body, hands the request to
 * SendRawAsync and parses the reply into a JsonObject. SendRawAsync turns unreachable or timed-out
 * requests into an ApiException with a null status and code "offline". It turns any non-success
 * status into an ApiException carrying the server's error code and message. The export calls use
 * SendRawAsync directly to read bytes and a file name, and missing reply fields mostly fall back
 * to empty strings, zero or false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using Bills.Core;

namespace Bills.Client;

/// <summary>
/// The server, spoken to — docs/SYNC-CLIENTS.md. Network trouble and server
/// refusals surface as an <see cref="ApiException"/> carrying the server's own
/// error code and message (or "offline" when the server can't be reached), so
/// the UI can keep painting what it has and fold back in when the web is there again.
/// </summary>
public sealed class BillsApi
{
    /// <summary>
    /// Every path below is relative, so the HttpClient must have a BaseAddress or each call fails
    /// before it is sent.
    /// </summary>
    public BillsApi(HttpClient http) => Http = http;

    public HttpClient Http { get; }

    // ---------- identity ----------

    public async Task<MeInfo> GetMeAsync(CancellationToken ct = default)
    {
        var json = await SendAsync(HttpMethod.Get, "api/me", null, ct);
        // A missing households array reads as empty, and missing name, role or display name become
        // empty strings; only the id keeps a possible null.
        var households = (json["households"] as JsonArray ?? new JsonArray()).Select(h => h!).Select(h =>
            new HouseholdSummary(J.Str(h["id"]), J.Str(h["name"]) ?? "", J.Str(h["role"]) ?? "",
                J.Str(h["displayName"]) ?? "")).ToList();
        // A missing isAppAdmin reads as false, so the admin feature stays hidden unless the server
        // sets it explicitly.
        return new MeInfo(J.Str(json["userId"]) ?? "", J.Str(json["name"]), households,
            json["isAppAdmin"]?.GetValue<bool>() ?? false);
    }

    // ---------- households ----------

    public async Task<HouseholdView> GetHouseholdAsync(string id, CancellationToken ct = default) =>
        ToHousehold(await SendAsync(HttpMethod.Get, $"api/households/{id}", null, ct));

    public async Task<HouseholdView> PatchHouseholdAsync(string id, string? name, JsonObject? settings,
        CancellationToken ct = default)
    {
        var body = new JsonObject();
        // Only the arguments that are given go into the body, so a null name or null settings
        // leaves that field on the server untouched.
        if (name is not null) body["name"] = name;
        // A JsonNode can have only one parent, so the caller's settings are deep-cloned before
        // being attached; attaching the original would fail if it already has a parent, and would
        // otherwise re-parent the caller's object.
        if (settings is not null) body["settings"] = settings.DeepClone();
        return ToHousehold(await SendAsync(HttpMethod.Patch, $"api/households/{id}", body, ct));
    }

    // ---------- events ----------

    public async Task<EventPage> GetEventsAsync(string householdId, string? after, CancellationToken ct = default)
    {
        // The cursor is escaped for the query string, so after = "a b" gives "?after=a%20b"; with
        // a null cursor the history is read from the start.
        var path = $"api/households/{householdId}/events" + (after is null ? "" : $"?after={Uri.EscapeDataString(after)}");
        var json = await SendAsync(HttpMethod.Get, path, null, ct);
        // Entries that are not objects, or that ChangeEvent.FromJsonObject rejects with null, are
        // dropped and not reported.
        var events = (json["events"] as JsonArray ?? new JsonArray()).OfType<JsonObject>()
            .Select(ChangeEvent.FromJsonObject).Where(e => e is not null).Select(e => e!).ToList();
        // More is true only for a JSON true, so a missing or null "more" ends paging.
        return new EventPage(events, J.Str(json["cursor"]), J.Bool(json["more"]) == true);
    }

    /// <returns>(stored, alreadyPresent, refusedIds)</returns>
    public async Task<(int Stored, int AlreadyPresent, IReadOnlyList<string> Refused)> PostEventsAsync(
        string householdId, IReadOnlyList<ChangeEvent> events, CancellationToken ct = default)
    {
        // Each event is serialised with ToJsonObject; the cast to JsonNode? matches the JsonArray
        // params constructor.
        var json = await SendAsync(HttpMethod.Post, $"api/households/{householdId}/events", new JsonObject
        {
            ["events"] = new JsonArray(events.Select(e => (JsonNode?)e.ToJsonObject()).ToArray()),
        }, ct);
        // Refused entries for which J.Str gives null are discarded, leaving only the ids to show
        // as rejected.
        var refused = (json["refused"] as JsonArray ?? new JsonArray()).Select(n => J.Str(n)).OfType<string>().ToList();
        // Missing counts read as 0, so a reply of {} gives (0, 0, empty).
        return (J.Int(json["stored"]) ?? 0, J.Int(json["alreadyPresent"]) ?? 0, refused);
    }

    // ---------- membership ----------

    public async Task<CreatedInvite> CreateJoinInviteAsync(string householdId, CancellationToken ct = default) =>
        ToInvite(await SendAsync(HttpMethod.Post, $"api/households/{householdId}/invites", new JsonObject(), ct));

    public async Task<CreatedInvite> CreateNewInviteAsync(CancellationToken ct = default) =>
        ToInvite(await SendAsync(HttpMethod.Post, "api/invites", new JsonObject(), ct));

    /// <summary>
    /// The reply body is ignored; failure shows only as an ApiException from SendRawAsync.
    /// </summary>
    public async Task CancelInviteAsync(string hash, CancellationToken ct = default) =>
        await SendAsync(HttpMethod.Delete, $"api/invites/{hash}", null, ct);

    public async Task<InvitePreview> PreviewInviteAsync(string token, CancellationToken ct = default)
    {
        var json = await SendAsync(HttpMethod.Post, "api/invites/preview", new JsonObject { ["token"] = token }, ct);
        // A missing expiry falls back to the fixed date string instead of throwing, and valid is
        // true only for a JSON true.
        return new InvitePreview(J.Str(json["type"]) ?? "", J.Str(json["inviterName"]) ?? "",
            DateTimeOffset.Parse(J.Str(json["expires"]) ?? "2000-01-01"), J.Bool(json["valid"]) == true,
            J.Str(json["status"]) ?? "");
    }

    public async Task<string> AcceptInviteAsync(string token, string displayName, string? householdName,
        CancellationToken ct = default)
    {
        var body = new JsonObject { ["token"] = token, ["displayName"] = displayName };
        // The household name is sent only when given, which the server can use to tell joining
        // apart from creating.
        if (householdName is not null) body["householdName"] = householdName;
        var json = await SendAsync(HttpMethod.Post, "api/invites/accept", body, ct);
        // This exception has a null status, so its IsOffline is true, just as for a transport
        // failure.
        return J.Str(json["householdId"]) ?? throw new ApiException(null, "bad_response",
            "The server didn't return a household.");
    }

    /// <summary>
    /// The changes object is sent as it is, and the updated member comes back through ToMember.
    /// </summary>
    public async Task<MemberView> PutMemberAsync(string householdId, string userId, JsonObject changes,
        CancellationToken ct = default) =>
        ToMember(await SendAsync(HttpMethod.Put, $"api/households/{householdId}/members/{userId}", changes, ct));

    public async Task RemoveMemberAsync(string householdId, string userId, CancellationToken ct = default) =>
        await SendAsync(HttpMethod.Delete, $"api/households/{householdId}/members/{userId}", null, ct);

    public async Task DeleteHouseholdAsync(string householdId, CancellationToken ct = default) =>
        await SendAsync(HttpMethod.Delete, $"api/households/{householdId}", null, ct);

    // ---------- bootstrap & import ----------

    public async Task<HouseholdView> BootstrapAsync(string code, string? name, string? displayName,
        JsonObject? settings, CancellationToken ct = default) =>
        ToHousehold(await SendAsync(HttpMethod.Post, "api/bootstrap",
            new JsonObject { ["code"] = code, ["name"] = name, ["displayName"] = displayName, ["settings"] = settings?.DeepClone() },
            ct));

    /// <summary>
    /// Same body as PostEventsAsync, sent to the import route; the reply carries no refused list.
    /// </summary>
    public async Task<(int Stored, int AlreadyPresent)> ImportEventsAsync(string householdId,
        IReadOnlyList<ChangeEvent> events, CancellationToken ct = default)
    {
        var json = await SendAsync(HttpMethod.Post, $"api/households/{householdId}/import", new JsonObject
        {
            ["events"] = new JsonArray(events.Select(e => (JsonNode?)e.ToJsonObject()).ToArray()),
        }, ct);
        return (J.Int(json["stored"]) ?? 0, J.Int(json["alreadyPresent"]) ?? 0);
    }

    // ---------- push ----------

    public async Task<string> SavePushSubscriptionAsync(JsonObject body, CancellationToken ct = default)
    {
        var json = await SendAsync(HttpMethod.Put, "api/push/subscriptions", body, ct);
        // A missing hash is returned as an empty string rather than an error.
        return J.Str(json["hash"]) ?? "";
    }

    /// <summary>
    /// The hash is escaped because it forms a single path segment.
    /// </summary>
    public async Task DeletePushSubscriptionAsync(string hash, CancellationToken ct = default) =>
        await SendAsync(HttpMethod.Delete, $"api/push/subscriptions/{Uri.EscapeDataString(hash)}", null, ct);

    public async Task<string> GetPushKeyAsync(CancellationToken ct = default)
    {
        var json = await SendAsync(HttpMethod.Get, "api/push/key", null, ct);
        // A missing key throws with a null status, which therefore also reports IsOffline.
        return J.Str(json["publicKey"]) ?? throw new ApiException(null, "bad_response",
            "The server didn't return a push key.");
    }

    public async Task<int> SendTestPushAsync(string hash, CancellationToken ct = default)
    {
        var json = await SendAsync(HttpMethod.Post, "api/push/test", new JsonObject { ["hash"] = hash }, ct);
        // The number of pushes the server reports sending, or 0 when absent.
        return J.Int(json["sent"]) ?? 0;
    }

    // ---------- exports (bytes in, bytes out — the server builds the spreadsheets) ----------

    /// <summary>The household's .xlsx for one cycle, as the server built it.</summary>
    public async Task<(byte[] Bytes, string FileName)> ExportAsync(string householdId, string cycle,
        CancellationToken ct = default)
    {
        using var req = new HttpRequestMessage(HttpMethod.Get,
            $"api/households/{householdId}/export?cycle={Uri.EscapeDataString(cycle)}");
        // The response is owned here and disposed by the using once the bytes are read.
        using var res = await SendRawAsync(req, ct);
        // The encoded filename* wins, then the plain filename with its quotes stripped, then a
        // default; cycle "c1" with no header gives "Bills - c1.xlsx".
        var name = res.Content.Headers.ContentDisposition?.FileNameStar
            ?? res.Content.Headers.ContentDisposition?.FileName?.Trim('"') ?? $"Bills - {cycle}.xlsx";
        return (await res.Content.ReadAsByteArrayAsync(ct), name);
    }

    /// <summary>A workbook of the months ahead, with the what-if items sent along for
    /// the server to fold in.</summary>
    public async Task<(byte[] Bytes, string FileName)> ExportMonthsAheadAsync(
        string householdId, int count, IEnumerable<WhatIfItem> whatIf, CancellationToken ct = default)
    {
        var items = new JsonArray();
        // Each what-if item is copied field by field into the JSON the server folds into its
        // projection.
        foreach (var w in whatIf)
            items.Add(new JsonObject
            {
                ["id"] = w.Id,
                ["name"] = w.Name,
                ["amount"] = w.Amount,
                ["cycleId"] = w.CycleId,
                ["isIncome"] = w.IsIncome,
            });
        // The request is built by hand rather than through SendAsync because the reply is a binary
        // workbook, not JSON.
        using var req = new HttpRequestMessage(HttpMethod.Post,
            $"api/households/{householdId}/export/months-ahead")
        {
            Content = new StringContent(
                new JsonObject { ["count"] = count, ["whatIf"] = items }.ToJsonString(),
                Encoding.UTF8, "application/json"),
        };
        using var res = await SendRawAsync(req, ct);
        var name = res.Content.Headers.ContentDisposition?.FileNameStar
            ?? res.Content.Headers.ContentDisposition?.FileName?.Trim('"') ?? "Hoard months ahead.xlsx";
        return (await res.Content.ReadAsByteArrayAsync(ct), name);
    }

    // ---------- feedback ----------

    public async Task SendFeedbackAsync(string kind, string text, string platform, string appVersion,
        CancellationToken ct = default) =>
        await SendAsync(HttpMethod.Post, "api/feedback", new JsonObject
        {
            ["kind"] = kind, ["text"] = text, ["platform"] = platform, ["appVersion"] = appVersion,
        }, ct);

    public async Task<IReadOnlyList<FeedbackItem>> ListFeedbackAsync(CancellationToken ct = default)
    {
        var json = await SendAsync(HttpMethod.Get, "api/feedback", null, ct);
        // A missing status becomes "New" and a missing or unparseable created time becomes null;
        // other missing fields become empty strings.
        return (json["items"] as JsonArray ?? new JsonArray()).Select(n => new FeedbackItem(
            J.Str(n!["id"]) ?? "", J.Str(n["kind"]) ?? "", J.Str(n["text"]) ?? "",
            J.Str(n["name"]) ?? "", J.Str(n["platform"]) ?? "", J.Str(n["appVersion"]) ?? "",
            J.Str(n["status"]) ?? "New",
            DateTimeOffset.TryParse(J.Str(n["created"]), out var c) ? c : null)).ToList();
    }

    public async Task SetFeedbackStatusAsync(string id, string status, CancellationToken ct = default) =>
        await SendAsync(HttpMethod.Patch, $"api/feedback/{id}", new JsonObject { ["status"] = status }, ct);

    /// <summary>
    /// The first label matches the default ListFeedbackAsync uses when the server sends no status.
    /// </summary>
    public static readonly string[] FeedbackStatuses = ["New", "Planned", "Done", "Not now"];

    // ---------- plumbing ----------

    private async Task<JsonObject> SendAsync(HttpMethod method, string path, JsonNode? body, CancellationToken ct)
    {
        // The request and response are both disposed once the body text has been read.
        using var req = new HttpRequestMessage(method, path);
        if (body is not null)
            req.Content = new StringContent(body.ToJsonString(), Encoding.UTF8, "application/json");
        using var res = await SendRawAsync(req, ct);
        var text = await res.Content.ReadAsStringAsync(ct);
        // A blank body or JSON that is not an object gives an empty JsonObject, so callers' field
        // lookups yield null instead of failing.
        return string.IsNullOrWhiteSpace(text) ? new JsonObject() : JsonNode.Parse(text) as JsonObject ?? new JsonObject();
    }

    private async Task<HttpResponseMessage> SendRawAsync(HttpRequestMessage req, CancellationToken ct)
    {
        HttpResponseMessage res;
        try
        {
            // HttpClient reports a timeout as a TaskCanceledException while the caller's token is
            // still uncancelled, which the second catch relies on.
            res = await Http.SendAsync(req, ct);
        }
        catch (HttpRequestException ex)
        {
            // A null status marks the exception as offline, so the UI can keep its cached view.
            throw new ApiException(null, "offline", $"Can't reach Hoard ({ex.Message}).");
        }
        catch (TaskCanceledException) when (!ct.IsCancellationRequested)
        {
            // The when-filter lets the caller's own cancellation propagate as cancellation rather
            // than as "offline".
            throw new ApiException(null, "offline", "Hoard didn't answer in time.");
        }
        // On success the open response goes back to the caller, who must dispose it.
        if (res.IsSuccessStatusCode) return res;

        var code = "error";
        // Fallbacks for an error reply the server did not describe; a 404 whose body is
        // {"error":"not_found"} gives code "not_found" and message "Hoard answered 404.".
        var message = $"Hoard answered {(int)res.StatusCode}.";
        // Parse failures are swallowed, so an HTML or empty error page still yields the fallback
        // code and message.
        try
        {
            var err = JsonNode.Parse(await res.Content.ReadAsStringAsync(ct)) as JsonObject;
            if (err is not null) { code = J.Str(err["error"]) ?? code; message = J.Str(err["message"]) ?? message; }
        }
        catch { }
        // The status is read before the response is disposed, because this response is not
        // returned to anyone.
        var status = res.StatusCode;
        res.Dispose();
        throw new ApiException(status, code, message);
    }

    private static HouseholdView ToHousehold(JsonObject o)
    {
        var id = J.Str(o["id"]);
        var name = J.Str(o["name"]) ?? "";
        // Missing settings become an empty object, so ToCore falls back to its defaults.
        var settings = o["settings"] as JsonObject ?? new JsonObject();
        // Entries that are not objects are skipped, and every remaining one goes through ToMember.
        var members = (o["members"] as JsonArray ?? new JsonArray()).OfType<JsonObject>().Select(ToMember).ToList();
        return new HouseholdView(id, name, settings, members);
    }

    /// <summary>
    /// UserId and LegacyName stay nullable, while a missing display name or role becomes an empty
    /// string.
    /// </summary>
    private static MemberView ToMember(JsonObject m) => new(
        J.Str(m["userId"]),
        J.Str(m["displayName"]) ?? "",
        J.Str(m["role"]) ?? "",
        J.Str(m["legacyName"]));

    private static CreatedInvite ToInvite(JsonObject o) => new(
        J.Str(o["token"]), J.Str(o["hash"]), J.Str(o["type"]),
        DateTimeOffset.Parse(J.Str(o["expires"])!), J.Str(o["path"]));
}
