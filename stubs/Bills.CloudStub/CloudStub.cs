// STAND-IN for the household cloud API that 004_BillsClient (BillsApi) talks to; the real server
// can't be had here. An ASP.NET Core minimal API holding everything in memory for as long as it
// runs. It does the real work of each call the client makes: households, members and roles,
// invites, the shared change log with its cursor, feedback and the bank-holiday feed. Sign-in is
// a service that is not rebuilt: the bearer token is taken as the user's id, and the three
// native-auth steps Hoard's test sign-in walks (CloudConfig.cs, TestSignIn) are answered with the
// username as the access token, whatever the password.
// Start options --user, --name and --household make a first household with that user as its
// Owner (and app admin), since nothing in the program creates one by itself.
using System.Security.Cryptography;
using System.Text.Json.Nodes;
using Bills.Core;

namespace Bills.CloudStub;

public static class CloudStub
{
    private const int PageSize = 200;

    private sealed class User(string id) { public string Id = id; public string? Name; public bool IsAppAdmin; }
    private sealed class Member { public required string UserId; public required string DisplayName; public required string Role; }
    private sealed class Household
    {
        public required string Id;
        public required string Name;
        public JsonObject Settings = new() { ["bankHolidayRegion"] = BankHolidayRegions.EnglandAndWales, ["cycleIncomeId"] = "", ["payIncomes"] = new JsonObject() };
        public readonly List<Member> Members = [];
        public readonly List<JsonObject> Events = [];
        public readonly HashSet<string> EventIds = [];
    }
    private sealed record Invite(string Token, string Hash, string Type, string? HouseholdId, string InviterName, DateTimeOffset Expires)
    {
        public string Status { get; set; } = "open";
    }

    public static WebApplication Build(string[] args)
    {
        var app = WebApplication.CreateBuilder(args).Build();
        var gate = new object();
        var users = new Dictionary<string, User>();
        var households = new Dictionary<string, Household>();
        var invites = new Dictionary<string, Invite>();
        var feedback = new List<JsonObject>();

        User UserOf(string id) => users.TryGetValue(id, out var u) ? u : users[id] = new User(id);
        Household NewHousehold(string name, User owner, string displayName)
        {
            var h = new Household { Id = "hh-" + Guid.NewGuid().ToString("N")[..12], Name = name };
            h.Members.Add(new Member { UserId = owner.Id, DisplayName = displayName, Role = "Owner" });
            owner.Name ??= displayName;
            return households[h.Id] = h;
        }

        if (app.Configuration["user"] is { Length: > 0 } first)
        {
            var owner = UserOf(first);
            owner.IsAppAdmin = true;
            NewHousehold(app.Configuration["household"] ?? "Home", owner, app.Configuration["name"] ?? first);
        }

        static IResult Error(int status, string code, string message) =>
            Results.Json(new JsonObject { ["error"] = code, ["message"] = message }, statusCode: status);
        static JsonObject MemberJson(Member m) =>
            new() { ["userId"] = m.UserId, ["displayName"] = m.DisplayName, ["role"] = m.Role, ["legacyName"] = null };
        static JsonObject View(Household h) => new()
        {
            ["id"] = h.Id, ["name"] = h.Name, ["settings"] = h.Settings.DeepClone(),
            ["members"] = new JsonArray([.. h.Members.Select(m => (JsonNode)MemberJson(m))]),
        };
        static async Task<JsonObject> Body(HttpRequest r) =>
            (r.ContentLength is null or > 0 ? await JsonNode.ParseAsync(r.Body) as JsonObject : null) ?? new JsonObject();

        // Every call but the holiday feed: the caller's id from the bearer token, and the household
        // it names with the caller's membership, answered under one lock.
        IResult Call(HttpRequest r, Func<User, IResult> work)
        {
            var auth = r.Headers.Authorization.ToString();
            if (!auth.StartsWith("Bearer ") || auth[7..].Trim() is not { Length: > 0 } id)
                return Error(401, "unauthorized", "Sign in first.");
            lock (gate) return work(UserOf(id));
        }
        IResult InHousehold(HttpRequest r, string householdId, Func<User, Household, Member, IResult> work, bool ownerOnly = false) =>
            Call(r, user =>
            {
                if (!households.TryGetValue(householdId, out var h)) return Error(404, "not_found", "No such household.");
                if (h.Members.FirstOrDefault(m => m.UserId == user.Id) is not { } me) return Error(403, "forbidden", "You're not in this household.");
                if (ownerOnly && me.Role != "Owner") return Error(403, "forbidden", "Only an owner can do that.");
                return work(user, h, me);
            });
        IResult NewInvite(string type, Household? h, string inviter)
        {
            var token = Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
            var invite = invites[token] = new Invite(token, Convert.ToHexString(SHA256.HashData(System.Text.Encoding.UTF8.GetBytes(token))).ToLowerInvariant(),
                type, h?.Id, inviter, DateTimeOffset.UtcNow.AddDays(7));
            return Results.Json(new JsonObject
            {
                ["token"] = token, ["hash"] = invite.Hash, ["type"] = type, ["expires"] = invite.Expires.ToString("O"), ["path"] = "/invite/" + token,
            });
        }

        app.MapPost("/native-auth/{step}", async (HttpRequest r, string step) =>
        {
            var form = await r.ReadFormAsync();
            var user = step == "initiate" ? form["username"].ToString() : form["continuation_token"].ToString();
            if (user.Length == 0) return Error(400, "invalid_request", "No user.");
            return Results.Json(step == "token" ? new JsonObject { ["access_token"] = user } : new JsonObject { ["continuation_token"] = user });
        });

        app.MapGet("/api/bank-holidays", () => Results.Text(BankHolidays.EmbeddedJson(), "application/json"));

        app.MapGet("/api/me", (HttpRequest r) => Call(r, u => Results.Json(new JsonObject
        {
            ["userId"] = u.Id, ["name"] = u.Name, ["isAppAdmin"] = u.IsAppAdmin,
            ["households"] = new JsonArray([.. households.Values.SelectMany(h => h.Members.Where(m => m.UserId == u.Id).Select(m => (JsonNode)new JsonObject
            {
                ["id"] = h.Id, ["name"] = h.Name, ["role"] = m.Role, ["displayName"] = m.DisplayName,
            }))]),
        })));

        app.MapGet("/api/households/{id}", (HttpRequest r, string id) => InHousehold(r, id, (_, h, _) => Results.Json(View(h))));

        app.MapPatch("/api/households/{id}", async (HttpRequest r, string id) =>
        {
            var body = await Body(r);
            return InHousehold(r, id, (_, h, _) =>
            {
                if (J.Str(body["name"]) is { } name)
                {
                    if (name.Trim().Length is 0 or > 100) return Error(400, "bad_request", "A household name is 1 to 100 characters.");
                    h.Name = name.Trim();
                }
                if (body["settings"] is JsonObject settings)
                    foreach (var (key, value) in settings) h.Settings[key] = value?.DeepClone();
                return Results.Json(View(h));
            }, ownerOnly: true);
        });

        app.MapDelete("/api/households/{id}", (HttpRequest r, string id) =>
            InHousehold(r, id, (_, h, _) => { households.Remove(h.Id); return Results.NoContent(); }, ownerOnly: true));

        app.MapGet("/api/households/{id}/events", (HttpRequest r, string id, string? after) => InHousehold(r, id, (_, h, _) =>
        {
            var from = int.TryParse(after, out var n) ? Math.Clamp(n, 0, h.Events.Count) : 0;
            var page = h.Events.Skip(from).Take(PageSize).Select(e => (JsonNode)e.DeepClone()).ToArray();
            return Results.Json(new JsonObject
            {
                ["events"] = new JsonArray(page), ["cursor"] = (from + page.Length).ToString(), ["more"] = from + page.Length < h.Events.Count,
            });
        }));

        app.MapPost("/api/households/{id}/events", async (HttpRequest r, string id) =>
        {
            var body = await Body(r);
            return InHousehold(r, id, (user, h, _) =>
            {
                int stored = 0, present = 0;
                var refused = new JsonArray();
                foreach (var node in body["events"] as JsonArray ?? [])
                {
                    var e = node is JsonObject o ? ChangeEvent.FromJsonObject(o) : null;
                    if (e is null) { refused.Add(J.Str(node?["id"]) ?? ""); continue; }
                    if (!h.EventIds.Add(e.Id)) { present++; continue; }
                    var stamped = e.ToJsonObject();
                    stamped["userId"] = user.Id;
                    h.Events.Add(stamped);
                    stored++;
                }
                return Results.Json(new JsonObject { ["stored"] = stored, ["alreadyPresent"] = present, ["refused"] = refused });
            });
        });

        app.MapPost("/api/households/{id}/invites", (HttpRequest r, string id) =>
            InHousehold(r, id, (_, h, me) => NewInvite("join", h, me.DisplayName), ownerOnly: true));

        app.MapPost("/api/invites", (HttpRequest r) => Call(r, u =>
            households.Values.SelectMany(h => h.Members).FirstOrDefault(m => m.UserId == u.Id) is { } me
                ? NewInvite("new", null, me.DisplayName)
                : Error(403, "forbidden", "Only someone in a household can invite.")));

        string StatusOf(Invite? i) => i is null ? "not found"
            : i.Status != "open" ? i.Status
            : i.Expires < DateTimeOffset.UtcNow ? "expired"
            : i.HouseholdId is { } hid && !households.ContainsKey(hid) ? "household gone"
            : "open";

        app.MapPost("/api/invites/preview", async (HttpRequest r) =>
        {
            var token = J.Str((await Body(r))["token"]) ?? "";
            return Call(r, _ =>
            {
                var invite = invites.GetValueOrDefault(token);
                var status = StatusOf(invite);
                return Results.Json(new JsonObject
                {
                    ["type"] = invite?.Type ?? "", ["inviterName"] = invite?.InviterName ?? "",
                    ["expires"] = (invite?.Expires ?? DateTimeOffset.UnixEpoch).ToString("O"), ["valid"] = status == "open", ["status"] = status,
                });
            });
        });

        app.MapPost("/api/invites/accept", async (HttpRequest r) =>
        {
            var body = await Body(r);
            return Call(r, u =>
            {
                var invite = invites.GetValueOrDefault(J.Str(body["token"]) ?? "");
                if (StatusOf(invite) is var status && status != "open") return Error(400, "invite_" + status.Replace(' ', '_'), $"This invite can't be used: {status}.");
                var displayName = J.Str(body["displayName"])?.Trim();
                if (string.IsNullOrEmpty(displayName)) return Error(400, "bad_request", "Give your name.");
                Household h;
                if (invite!.Type == "new")
                    h = NewHousehold(J.Str(body["householdName"])?.Trim() is { Length: > 0 } n ? n : displayName + "'s household", u, displayName);
                else
                {
                    h = households[invite.HouseholdId!];
                    if (h.Members.All(m => m.UserId != u.Id)) h.Members.Add(new Member { UserId = u.Id, DisplayName = displayName, Role = "Member" });
                    u.Name ??= displayName;
                }
                invite.Status = "used";
                return Results.Json(new JsonObject { ["householdId"] = h.Id });
            });
        });

        app.MapPut("/api/households/{id}/members/{userId}", async (HttpRequest r, string id, string userId) =>
        {
            var body = await Body(r);
            return InHousehold(r, id, (u, h, me) =>
            {
                if (h.Members.FirstOrDefault(m => m.UserId == userId) is not { } member) return Error(404, "not_found", "No such member.");
                if (J.Str(body["displayName"]) is { } name)
                {
                    if (userId != u.Id) return Error(403, "forbidden", "Only the member can rename themselves.");
                    if (name.Trim().Length == 0) return Error(400, "bad_request", "Give a name.");
                    member.DisplayName = name.Trim();
                }
                if (J.Str(body["role"]) is { } role)
                {
                    if (me.Role != "Owner") return Error(403, "forbidden", "Only an owner can change roles.");
                    if (role is not ("Owner" or "Member")) return Error(400, "bad_request", "A role is Owner or Member.");
                    if (role == "Member" && member.Role == "Owner" && h.Members.Count(m => m.Role == "Owner") == 1)
                        return Error(400, "last_owner", "A household needs an owner.");
                    member.Role = role;
                }
                return Results.Json(MemberJson(member));
            });
        });

        app.MapDelete("/api/households/{id}/members/{userId}", (HttpRequest r, string id, string userId) => InHousehold(r, id, (u, h, me) =>
        {
            if (userId != u.Id && me.Role != "Owner") return Error(403, "forbidden", "Only an owner can remove someone.");
            if (h.Members.FirstOrDefault(m => m.UserId == userId) is not { } member) return Error(404, "not_found", "No such member.");
            if (member.Role == "Owner" && h.Members.Count(m => m.Role == "Owner") == 1 && h.Members.Count > 1)
                return Error(400, "last_owner", "Make someone else an owner first.");
            h.Members.Remove(member);
            if (h.Members.Count == 0) households.Remove(h.Id);
            return Results.NoContent();
        }));

        app.MapPost("/api/feedback", async (HttpRequest r) =>
        {
            var body = await Body(r);
            return Call(r, u =>
            {
                if (J.Str(body["text"])?.Trim() is not { Length: > 0 } text) return Error(400, "bad_request", "Say something first.");
                feedback.Add(new JsonObject
                {
                    ["id"] = Guid.NewGuid().ToString("N")[..12], ["kind"] = J.Str(body["kind"]) ?? "idea", ["text"] = text, ["name"] = u.Name ?? u.Id,
                    ["platform"] = J.Str(body["platform"]), ["appVersion"] = J.Str(body["appVersion"]), ["status"] = "New",
                    ["created"] = DateTimeOffset.UtcNow.ToString("O"),
                });
                return Results.NoContent();
            });
        });

        app.MapGet("/api/feedback", (HttpRequest r) => Call(r, u => u.IsAppAdmin
            ? Results.Json(new JsonObject { ["items"] = new JsonArray([.. feedback.Select(f => (JsonNode)f.DeepClone())]) })
            : Error(403, "forbidden", "Only an app admin reads feedback.")));

        app.MapPatch("/api/feedback/{id}", async (HttpRequest r, string id) =>
        {
            var status = J.Str((await Body(r))["status"]);
            return Call(r, u =>
            {
                if (!u.IsAppAdmin) return Error(403, "forbidden", "Only an app admin sets feedback status.");
                if (feedback.FirstOrDefault(f => J.Str(f["id"]) == id) is not { } item) return Error(404, "not_found", "No such feedback.");
                if (status is not ("New" or "Planned" or "Done" or "Not now")) return Error(400, "bad_request", "Unknown status.");
                item["status"] = status;
                return Results.NoContent();
            });
        });

        return app;
    }
}
