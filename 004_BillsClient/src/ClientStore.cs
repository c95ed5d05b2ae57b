using System.Text.Json.Nodes;
using Bills.Core;

namespace Bills.Client;

/// <summary>
/// Local event log: settled events + an outbox awaiting upload + refused events kept for display.
/// Serialised into one document keyed by household; the core assembles views in memory.
/// </summary>
public sealed class ClientSnapshot {
    /// <summary>Opaque until the server says otherwise.</summary>
    public string Cursor { get; set; }

    public List<ChangeEvent> Events { get; init; } = [];
    public List<ChangeEvent> Outbox { get; init; } = [];
    public List<ChangeEvent> Rejected { get; init; } = [];

    public JsonObject ToJson() => new() {
        ["schemaVersion"] = 1,
        ["cursor"] = Cursor,
        ["events"] = new JsonArray([.. Events.Select(e => (JsonNode)e.ToJsonObject())]),
        ["outbox"] = new JsonArray([.. Outbox.Select(e => (JsonNode)e.ToJsonObject())]),
        ["rejected"] = new JsonArray([.. Rejected.Select(e => (JsonNode)e.ToJsonObject())])
    };

    public static ClientSnapshot FromJson(JsonNode n) {
        if (n is not JsonObject o) { return new ClientSnapshot(); }
        return new ClientSnapshot {
            Cursor = J.Str(o["cursor"]),
            Events = ReadEvents(o["events"]),
            Outbox = ReadEvents(o["outbox"]),
            Rejected = ReadEvents(o["rejected"])
        };
    }

    internal static List<ChangeEvent> ReadEvents(JsonNode a) =>
        (a as JsonArray ?? []).OfType<JsonObject>().Select(ChangeEvent.FromJsonObject).Where(e => e is not null).ToList();
}

/// <summary>Persistence target for a household's local log. Platform implementations are thin I/O.</summary>
public interface IClientPersistence {
    Task<ClientSnapshot> LoadAsync(string householdId);
    Task SaveAsync(string householdId, ClientSnapshot snapshot);
}

/// <summary>Non-durable persistence, for tests and ephemeral use.</summary>
public sealed class MemoryPersistence : IClientPersistence {
    private readonly Dictionary<string, string> _data = new();
    public Task<ClientSnapshot> LoadAsync(string householdId) =>
        Task.FromResult(_data.TryGetValue(householdId, out var s) ? ClientSnapshot.FromJson(JsonNode.Parse(s)) : null);
    public Task SaveAsync(string householdId, ClientSnapshot snapshot) {
        _data[householdId] = snapshot.ToJson().ToJsonString();
        return Task.CompletedTask;
    }
}

/// <summary>
/// The device's whole local state for one household: the event log (settled) plus the outbox of
/// events not yet confirmed by the server. Everything the app shows is derived from this, and the
/// app is fully usable against it with no network at all.
///
/// <para>IEventStore.Append just enqueues; durability to the event log happens through the sync
/// engine's explicit SaveAsync, which keeps the many synchronous Append calls behind one save.</para>
/// </summary>
public sealed class ClientStore : IEventStore {
    private readonly IClientPersistence _persistence;
    private readonly object _gate = new();
    private ClientSnapshot _snap = new();

    public ClientStore(string householdId, IClientPersistence persistence) {
        _persistence = persistence;
        HouseholdId = householdId;
        IsOnline = true;
    }

    public string HouseholdId { get; }
    public bool IsOnline { get; internal set; }

    /// <summary>Last successful sync with the server; null until the first.</summary>
    public DateTime? LastSyncUtc { get; internal set; }

    /// <summary>Events the device knows of but the server does not yet hold.</summary>
    public int OutboxCount {
        get { lock (_gate) { return _snap.Outbox.Count; } }
    }

    /// <summary>Events the server refused (wrong key, malformed). Kept so the user can see them.</summary>
    public int RejectedCount {
        get { lock (_gate) { return _snap.Rejected.Count; } }
    }

    public async Task LoadAsync() {
        ClientSnapshot s = await _persistence.LoadAsync(HouseholdId);
        lock (_gate) { _snap = s ?? new ClientSnapshot(); }
    }

    public Task SaveAsync() {
        ClientSnapshot copy; lock (_gate) { copy = Copy(); }
        return _persistence.SaveAsync(HouseholdId, copy);
    }

    // ---- IEventStore ----

    /// <summary>Every event the device has regardless of sync: settled plus still in the outbox.</summary>
    public IReadOnlyList<ChangeEvent> LoadAll(bool probe = true) {
        lock (_gate) { return [.. _snap.Events, .. _snap.Outbox]; }
    }

    /// <summary>Queue a locally-created event for upload. Durability happens at the next sync.</summary>
    public bool Append(ChangeEvent e) {
        lock (_gate) { _snap.Outbox.Add(e); }
        return false;
    }

    // ---- sync internals ----

    internal List<ChangeEvent> TakeOutbox(int max) { lock (_gate) { return _snap.Outbox.Take(max).ToList(); } }
    internal string Cursor { get { lock (_gate) { return _snap.Cursor; } } }

    internal void MarkUploaded(IReadOnlyCollection<ChangeEvent> sent) {
        lock (_gate) {
            var ids = sent.Select(e => e.Id).ToHashSet(StringComparer.Ordinal);
            _snap.Outbox.RemoveAll(e => ids.Contains(e.Id));
            foreach (ChangeEvent e in sent) {
                if (!_snap.Events.Any(x => x.Id == e.Id)) { _snap.Events.Add(e); }
            }
        }
    }

    internal void MarkRejected(IReadOnlyCollection<ChangeEvent> refused) {
        lock (_gate) {
            var ids = refused.Select(e => e.Id).ToHashSet(StringComparer.Ordinal);
            _snap.Outbox.RemoveAll(e => ids.Contains(e.Id));
            _snap.Rejected.AddRange(refused);
        }
    }

    internal int Merge(IReadOnlyList<ChangeEvent> pulled, string cursor) {
        lock (_gate) {
            var known = new Dictionary<string, int>(StringComparer.Ordinal);
            for (int i = 0; i < _snap.Events.Count; i++) { known[_snap.Events[i].Id] = i; }
            int added = 0;
            foreach (ChangeEvent e in pulled) {
                if (known.TryGetValue(e.Id, out int idx)) { _snap.Events[idx] = e; } // replicated supersession
                else { known[e.Id] = _snap.Events.Count; _snap.Events.Add(e); added++; }
            }
            if (cursor is not null) { _snap.Cursor = cursor; }
            return added;
        }
    }

    private ClientSnapshot Copy() => new() {
        Cursor = _snap.Cursor,
        Events = [.. _snap.Events],
        Outbox = [.. _snap.Outbox],
        Rejected = [.. _snap.Rejected]
    };
}
