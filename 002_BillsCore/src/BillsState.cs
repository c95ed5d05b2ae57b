namespace Bills.Core;

using System.Linq;

/// <summary>The live state, rebuilt from the event log. Never edited directly.</summary>
public sealed class BillsState
{
    public IReadOnlyList<ChangeEvent> Events { get; init; } = Array.Empty<ChangeEvent>();
    public IReadOnlyDictionary<string, ChangeEvent> EventsById { get; init; } = new Dictionary<string, ChangeEvent>();

    public Dictionary<string, Bill> Bills { get; } = new(StringComparer.Ordinal);   // id → bill
    public Dictionary<string, IncomeSource> Incomes { get; } = new(StringComparer.Ordinal);
    public Dictionary<(string cycleId, string billId, string occurrence), PaidInfo> Paid { get; } = new();
    public Dictionary<(string cycleId, string billId), List<Spend>> Spends { get; } = new();
    public MoneyState Money { get; } = new();
    public List<DateOnly> ManualCycleStarts { get; } = new();
    public Dictionary<string, Suggestion> Suggestions { get; } = new(StringComparer.Ordinal);

    /// <summary>eventId → the field changes it made. Input to the undo validity rule.</summary>
    public IReadOnlyDictionary<string, List<FieldChange>> Changes { get; init; }
        = new Dictionary<string, List<FieldChange>>();
    public IReadOnlySet<string> UndoneEventIds { get; init; } = new HashSet<string>();
    /// <summary>The field store itself, as of head. Undo replays a prior event's changes against it to validate.</summary>
    internal IReadOnlyDictionary<string, Dictionary<string, System.Text.Json.Nodes.JsonNode?>> Store { get; init; }
        = new Dictionary<string, Dictionary<string, System.Text.Json.Nodes.JsonNode?>>();

    /// <summary>Bills in the order the screen shows them: archived bills are left out, the rest
    /// follow the user's order. Ties — and new bills with no order yet — fall back to name.</summary>
    public IEnumerable<Bill> ActiveBills => Bills.Values
        .Where(b => !b.Archived)
        .OrderBy(b => b.SortOrder)
        .ThenBy(b => b.Name, StringComparer.OrdinalIgnoreCase);

    public IEnumerable<IncomeSource> ActiveIncome => Incomes.Values
        .Where(i => !i.Archived)
        .OrderBy(i => i.SortOrder)
        .ThenBy(i => i.Name);

    /// <summary>Categories in use: the usual list first, then anything new alphabetically.</summary>
    public IEnumerable<string> Categories =>
        Core.Categories.Ordered(Bills.Values.Where(b => !b.Archived).Select(b => b.Category));

    public IReadOnlyList<Spend> SpendsFor(string cycleId, string billId) =>
        Spends.TryGetValue((cycleId, billId), out var l) ? l : new List<Spend>();

    public PaidInfo? PaidFor(string cycleId, string billId, string occurrence) =>
        Paid.TryGetValue((cycleId, billId, occurrence), out var v) ? v : null;

    public bool IsEmpty => Events.Count == 0;

    /// <summary>Whether an event can be undone. Computed, not stored.</summary>
    public bool CanUndo(string eventId)
    {
        if (!EventsById.TryGetValue(eventId, out var e)) return false;
        if (e.Type == "Undo" || !EventTypes.IsUndoable(e.Type)) return false;
        if (UndoneEventIds.Contains(eventId)) return false;
        if (!Changes.TryGetValue(eventId, out var ch)) return false;
        // at least one field the event changed that undo can act on is still current
        return ch.Any(c => !c.Field.StartsWith('_') && StateBuilder.IsCurrent(Store, c));
    }
}

/// <summary>Rebuilds state by folding the event log, ordered by (happenedAt, id), last writer wins.</summary>
public static class StateBuilder
{
    public static BillsState Build(IEnumerable<ChangeEvent> events)
    {
        var byId = new Dictionary<string, ChangeEvent>(StringComparer.Ordinal);
        foreach (var e in events) byId.TryAdd(e.Id, e);      // dedupe by id
        var ordered = byId.Values.ToList();
        ordered.Sort(ChangeEvent.Compare);

        var store = new Dictionary<string, Dictionary<string, System.Text.Json.Nodes.JsonNode?>>(StringComparer.Ordinal);
        var changes = new Dictionary<string, List<FieldChange>>(StringComparer.Ordinal);
        var undone = new HashSet<string>(StringComparer.Ordinal);

        foreach (var e in ordered)
        {
            IEnumerable<FieldWrite> writes;
            if (e.Type == "Undo")
            {
                // replay the recorded inverse; if the target is gone or untracked, nothing undoes
                var target = J.Str(e.Data["targetEventId"]) ?? e.EntityId;
                if (string.IsNullOrEmpty(target) || !changes.TryGetValue(target, out var prior)) continue;
                var guarded = J.Bool(e.Data["onlyIfUnchanged"]) == true;
                var undoWrites = prior
                    .Where(c => !guarded || IsCurrent(store, c))
                    .Select(c => new FieldWrite(c.Key, c.Field, c.HadBefore, c.Before)).ToList();
                if (!undoWrites.Any(w => !w.Field.StartsWith('_')))
                {
                    changes[e.Id] = new List<FieldChange>();
                    continue;
                }
                writes = undoWrites;
                if (undone.Add(target) && byId.TryGetValue(target, out var tgt) && tgt.Type == "Undo")
                {
                    // undoing an undo reinstates what that undo undid
                    var t = J.Str(tgt.Data["targetEventId"]) ?? tgt.EntityId;
                    undone.Remove(t);
                }
            }
            else
            {
                writes = EventMapper.Map(e);
            }

            var fc = new List<FieldChange>();
            foreach (var w in writes)
            {
                if (!store.TryGetValue(w.Key, out var bag)) store[w.Key] = bag = new(StringComparer.Ordinal);
                var had = bag.TryGetValue(w.Field, out var before);
                fc.Add(new FieldChange(w.Key, w.Field, had, before?.DeepClone(), w.Present, w.Value?.DeepClone()));
                if (w.Present) bag[w.Field] = w.Value?.DeepClone();
                else bag.Remove(w.Field);
            }
            changes[e.Id] = fc;
        }

        var s = new BillsState
        {
            Events = ordered, EventsById = byId, Changes = changes, UndoneEventIds = undone, Store = store,
        };
        Materialise(s, store);
        return s;
    }

    /// <summary>Is a recorded change still what its field says? If not, undoing it would undo a later edit too.</summary>
    internal static bool IsCurrent(IReadOnlyDictionary<string, Dictionary<string, System.Text.Json.Nodes.JsonNode?>> store, FieldChange c)
    {
        var has = store.TryGetValue(c.Key, out var bag) && bag.TryGetValue(c.Field, out _);
        if (has != c.HasAfter) return false;
        return !has || J.SameValue(bag![c.Field], c.After);
    }

    /// <summary>Turn the field store into typed state. A record without _exists=true is gone.</summary>
    private static void Materialise(BillsState s, Dictionary<string, Dictionary<string, System.Text.Json.Nodes.JsonNode?>> store)
    {
        // comments carry their own timestamps; gathered then ordered
        var comments = new List<(string sid, SuggestionComment c)>();

        foreach (var (key, f) in store)
        {
            var parts = key.Split('|');
            switch (parts[0])
            {
                case "bill":
                    if (!IsLive(f)) break;
                    s.Bills[parts[1]] = Bill.FromFields(parts[1], f);
                    break;
                case "income":
                    if (!IsLive(f)) break;
                    s.Incomes[parts[1]] = IncomeSource.FromFields(parts[1], f);
                    break;
                case "paid":
                    if (parts.Length != 4 || !f.ContainsKey("paid")) break;
                    s.Paid[(parts[1], parts[2], parts[3])] = new PaidInfo(
                        J.Bool(f["paid"]) == true, J.Str(f.GetValueOrDefault("_by")) ?? "", J.Ts(f.GetValueOrDefault("_at")) ?? default);
                    break;
                case "money":
                    s.Money.Balance = J.Dec(f.GetValueOrDefault("balance"));
                    s.Money.BalanceAsOf = J.Date(f.GetValueOrDefault("balanceAsOf"));
                    s.Money.BalanceBy = J.Str(f.GetValueOrDefault("_balanceBy"));
                    s.Money.BalanceUtc = J.Ts(f.GetValueOrDefault("_balanceAt"));
                    s.Money.Overdraft = J.Dec(f.GetValueOrDefault("overdraft")) ?? 0;
                    s.Money.Savings = J.Dec(f.GetValueOrDefault("savings"));
                    break;
                case "cyclestart":
                    if (J.Bool(f.GetValueOrDefault("active")) != true) break;
                    if (J.Date(System.Text.Json.Nodes.JsonValue.Create(parts[1])) is { } d) s.ManualCycleStarts.Add(d);
                    break;
                case "suggestion":
                    if (!IsLive(f)) break;
                    s.Suggestions[parts[1]] = new Suggestion
                    {
                        Id = parts[1],
                        Title = J.Str(f.GetValueOrDefault("title")) ?? "",
                        Details = J.Str(f.GetValueOrDefault("details")),
                        RelatedBillId = J.Str(f.GetValueOrDefault("relatedBillId")),
                        ProposedAmount = J.Dec(f.GetValueOrDefault("proposedAmount")),
                        ProposedDate = J.Date(f.GetValueOrDefault("proposedDate")),
                        Author = J.Str(f.GetValueOrDefault("author")) ?? "",
                        CreatedUtc = J.Ts(f.GetValueOrDefault("createdAt")) ?? default,
                        Status = J.Str(f.GetValueOrDefault("status")) ?? "New",
                        StatusBy = J.Str(f.GetValueOrDefault("_statusBy")),
                        StatusUtc = J.Ts(f.GetValueOrDefault("_statusAt")),
                    };
                    break;
                case "spend":
                    // spend|cycleId|billId|spendId; a deleted spend is no longer live and drops out of the list
                    if (parts.Length != 4 || !IsLive(f)) break;
                    if (!s.Spends.TryGetValue((parts[1], parts[2]), out var spendList))
                        s.Spends[(parts[1], parts[2])] = spendList = new List<Spend>();
                    var at = J.Ts(f.GetValueOrDefault("_at")) ?? default;
                    spendList.Add(new Spend(parts[3], J.Dec(f.GetValueOrDefault("amount")) ?? 0,
                        J.Str(f.GetValueOrDefault("note")), J.Date(f.GetValueOrDefault("date"))
                            ?? Dates.LocalDate(at),
                        J.Str(f.GetValueOrDefault("_by")) ?? "", at));
                    break;
                case "comment":
                    if (parts.Length != 3 || !IsLive(f)) break;
                    comments.Add((parts[1], new SuggestionComment(parts[2],
                        J.Str(f.GetValueOrDefault("author")) ?? "", J.Ts(f.GetValueOrDefault("at")) ?? default,
                        J.Str(f.GetValueOrDefault("text")) ?? "")));
                    break;
            }
        }

        foreach (var (sid, c) in comments.OrderBy(c => c.c.Utc))
            if (s.Suggestions.TryGetValue(sid, out var sug)) sug.Comments.Add(c);

        s.ManualCycleStarts.Sort();
        foreach (var list in s.Spends.Values)
            list.Sort((a, b) => a.Date != b.Date ? a.Date.CompareTo(b.Date) : a.Utc.CompareTo(b.Utc));
    }

    /// <summary>A record still exists only when its exists flag is true; a record with no flag counts as gone.</summary>
    private static bool IsLive(Dictionary<string, System.Text.Json.Nodes.JsonNode?> f)
        => J.Bool(f.GetValueOrDefault("_exists")) == true;
}
