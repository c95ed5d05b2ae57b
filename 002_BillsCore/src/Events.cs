/*
 * Defines the change events that record edits as one JSON object per line, and how they are
 * written, read back and ordered. EventFactory stamps each new event with a UTC millisecond
 * timestamp strictly later than the last one it issued or was told about through SeenUpTo.
 * ChangeEvent.Compare then orders events from any device by timestamp, device and id. ToJsonObject
 * and FromJsonObject are each other's inverse, and TryParse wraps the read so a bad line is
 * skipped rather than thrown.
 */
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Bills.Core;

/// <summary>
/// Event type names as stored in each event's "type" field; reads compare these strings exactly, so
/// a changed value no longer matches lines already written.
/// </summary>
public static class EventTypes
{
    public const string BillCreated = "BillCreated";
    public const string BillUpdated = "BillUpdated";
    public const string BillArchived = "BillArchived";
    public const string PaidSet = "PaidSet";
    public const string IncomeCreated = "IncomeCreated";
    public const string IncomeUpdated = "IncomeUpdated";
    public const string IncomeArchived = "IncomeArchived";
    public const string BalanceSet = "BalanceSet";
    public const string OverdraftLimitSet = "OverdraftLimitSet";
    public const string SavingsSet = "SavingsSet";
    public const string CycleStartedManually = "CycleStartedManually";
    public const string SuggestionCreated = "SuggestionCreated";
    public const string SuggestionUpdated = "SuggestionUpdated";
    public const string SuggestionStatusSet = "SuggestionStatusSet";
    public const string SuggestionCommented = "SuggestionCommented";
    public const string SpendLogged = "SpendLogged";
    public const string Undo = "Undo";

    /// <summary>
    /// The four Suggestion types are the only ones left out; Undo itself is in the set.
    /// </summary>
    public static bool IsUndoable(string type) => type is
        BillCreated or BillUpdated or SpendLogged or BillArchived or PaidSet or
        IncomeCreated or IncomeUpdated or IncomeArchived or BalanceSet or
        SavingsSet or OverdraftLimitSet or CycleStartedManually or Undo;
}

public sealed class ChangeEvent
{
    /// <summary>
    /// A fresh GUID by default, so an event built without an Id still gets a unique one.
    /// </summary>
    public string Id { get; init; } = Guid.NewGuid().ToString();
    public DateTime Ts { get; init; }            // UTC, millisecond precision
    public string Device { get; init; } = "";
    public string User { get; init; } = "";
    // Which account the event belongs to, by account id. Absent on events that
    // carry no account tag.
    public string? UserId { get; init; }
    public string Type { get; init; } = "";
    public string EntityId { get; init; } = "";
    public JsonObject Data { get; init; } = new();

    /// <summary>
    /// Canonical serialisation: keys in a fixed order, with "userId" last and only
    /// when present.
    /// </summary>
    public JsonObject ToJsonObject()
    {
        // JsonObject keeps insertion order, which fixes the key order in the output. Data is
        // deep-cloned because a JSON node can belong to only one parent, and adding the event's
        // own Data would attach it to this object.
        var o = new JsonObject
        {
            ["id"] = Id,
            ["ts"] = J.FormatTs(Ts),
            ["device"] = Device,
            ["user"] = User,
            ["type"] = Type,
            ["entityId"] = EntityId,
            ["data"] = Data.DeepClone(),
        };
        // An empty UserId is written as absent, matching FromJsonObject, which reads an empty
        // value back as null.
        if (!string.IsNullOrEmpty(UserId))
            o["userId"] = UserId;
        return o;
    }

    public string ToJsonLine() => ToJsonObject().ToJsonString(LineOptions);

    /// <summary>Reads one JSON Lines event.</summary>
    public static ChangeEvent? FromJsonObject(JsonObject o)
    {
        var id = J.Str(o["id"]);
        var ts = J.Ts(o["ts"]);
        var type = J.Str(o["type"]);
        // Only id, ts and type are required; missing device, user or entityId become empty
        // strings, and a missing or non-object data becomes an empty object.
        if (string.IsNullOrEmpty(id) || ts is null || string.IsNullOrEmpty(type)) return null;
        var userId = J.Str(o["userId"]);
        return new ChangeEvent
        {
            Id = id,
            Ts = ts.Value,
            Device = J.Str(o["device"]) ?? "",
            User = J.Str(o["user"]) ?? "",
            UserId = userId is { Length: > 0 } ? userId : null,
            Type = type,
            EntityId = J.Str(o["entityId"]) ?? "",
            Data = o["data"] as JsonObject is { } d ? (JsonObject)d.DeepClone() : new JsonObject()
        };
    }

    /// <summary>Lenient read for sync: malformed or incomplete lines are skipped.</summary>
    public static bool TryParse(string line, out ChangeEvent? ev)
    {
        ev = null;
        if (string.IsNullOrWhiteSpace(line)) return false;
        try
        {
            // Valid JSON that isn't an object, such as an array, is rejected as well.
            if (JsonNode.Parse(line) is not JsonObject o) return false;
            ev = FromJsonObject(o);
            return ev is not null;
        }
        catch (JsonException) { return false; }
        catch (FormatException) { return false; }
        catch (InvalidOperationException) { return false; }
    }

    /// <summary>Total deterministic order: timestamp, then device, then id.</summary>
    public static int Compare(ChangeEvent a, ChangeEvent b)
    {
        // For example, two events in the same millisecond from devices "a" and "b" put "a" first;
        // if the device matches too, the ordinal id comparison breaks the tie.
        int c = a.Ts.CompareTo(b.Ts);
        if (c != 0) return c;
        c = string.CompareOrdinal(a.Device, b.Device);
        return c != 0 ? c : string.CompareOrdinal(a.Id, b.Id);
    }

    private static readonly JsonSerializerOptions LineOptions = new()
    {
        WriteIndented = false,
        Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
    };
}

/// <summary>
/// Builds events local, ordered and unique. Ts is generated under a lock
/// so the file is append-only-correct even when two events log in the same millisecond.
/// </summary>
public sealed class EventFactory
{
    private readonly Func<DateTime> _utcNow;
    /// <summary>
    /// The last timestamp handed out or seen, shared by Create and SeenUpTo under _gate.
    /// </summary>
    private DateTime _last = DateTime.MinValue;
    private readonly object _gate = new();

    public EventFactory(string device, string user, Func<DateTime>? utcNow = null)
    {
        Device = device;
        User = user;
        _utcNow = utcNow ?? (() => DateTime.UtcNow);
    }

    public string Device { get; }
    public string User { get; set; }

    public ChangeEvent Create(string type, string entityId, JsonObject? data = null)
    {
        DateTime ts;
        lock (_gate)
        {
            var now = _utcNow().ToUniversalTime();
            // Drops sub-millisecond ticks: 10:00:00.1234567 becomes 10:00:00.123.
            ts = new DateTime(now.Ticks - (now.Ticks % TimeSpan.TicksPerMillisecond), DateTimeKind.Utc);
            // Bumps a repeat or a clock step backwards: with _last at .123, a now of .123 or .100
            // both give .124, so timestamps from one factory always increase.
            if (ts <= _last) ts = _last.AddMilliseconds(1);
            _last = ts;
        }
        return new ChangeEvent
        {
            Id = Guid.NewGuid().ToString(),
            Ts = ts,
            Device = Device,
            User = User,
            Type = type,
            EntityId = entityId,
            Data = data ?? new JsonObject()
        };
    }

    /// <summary>Keep new events after ones seen from other devices even with a clock that's behind.</summary>
    public void SeenUpTo(DateTime ts)
    {
        // Only moves forward; after seeing 12:00:05.000 the next Create returns at least
        // 12:00:05.001.
        lock (_gate) { if (ts > _last) _last = ts; }
    }
}
