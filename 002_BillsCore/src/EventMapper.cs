using System.Text.Json;
using System.Text.Json.Nodes;

namespace Bills.Core;

/// <summary>One change must write several fields to the store (set/archive an item, set the
/// balance). Each is its own write: last-write-wins per field.</summary>
public static class EventMapper
{
    public const string MoneyKey = "money";

    // Key for a bill. Bill keys are "bill|<id>"; income keys are "income|<id>". "archived" is a
    // nullable boolean: absent or false is not archived, true and _archivedAt is when it was archived.
    // _archivedAt is written only in the same change as archived:true, so last-write-wins
    // leaves them consistent.
    public static string BillKey(string id) => "bill|" + id;
    public static string IncomeKey(string id) => "income|" + id;
    public static string PaidKey(string cycle, string bill, string occ) => $"paid|{cycle}|{bill}|{occ}";

    /// <summary>The field writes for one change. occurrence defaults to "1".</summary>
    public static IEnumerable<FieldWrite> Map(ChangeEvent e)
    {
        JsonValue ts = JsonValue.Create(J.FormatTs(e.Ts))!;
        JsonObject d = e.Data;
        switch (e.Type)
        {
            case EventTypes.BillCreated or EventTypes.IncomeCreated:
            {
                string key = e.Type == EventTypes.BillCreated ? BillKey(e.EntityId) : IncomeKey(e.EntityId);
                yield return new FieldWrite(key, "_exists", true, JsonValue.Create(true)!);
                yield return new FieldWrite(key, "_createdAt", true, ts);
                yield return new FieldWrite(key, "archived", true, JsonValue.Create(false)!);
                foreach ((string f, JsonNode? v) in d)
                    if (f != "id" && f != "archived") yield return new FieldWrite(key, f, true, v);
                break;
            }

            case EventTypes.BillUpdated or EventTypes.IncomeUpdated:
            {
                string key = e.Type == EventTypes.BillUpdated ? BillKey(e.EntityId) : IncomeKey(e.EntityId);
                foreach ((string f, JsonNode? v) in d)
                    if (f != "id" && !f.StartsWith('_')) yield return new FieldWrite(key, f, true, v);
                break;
            }

            case EventTypes.BillArchived or EventTypes.IncomeArchived:
            {
                string key = e.Type == EventTypes.BillArchived ? BillKey(e.EntityId) : IncomeKey(e.EntityId);
                bool archived = J.Bool(d["archived"]) ?? true;
                yield return new FieldWrite(key, "archived", true, JsonValue.Create(archived)!);
                yield return new FieldWrite(key, "_archivedAt", archived, archived ? ts : null);
                break;
            }

            case EventTypes.PaidSet:
            {
                string cycle = J.Str(d["cycleId"]) ?? "";
                string bill = J.Str(d["billId"]) ?? e.EntityId;
                string occ = J.Str(d["occurrence"]) ?? "1";
                string key = PaidKey(cycle, bill, occ);
                yield return new FieldWrite(key, "paid", true, JsonValue.Create(J.Bool(d["paid"]) ?? true)!);
                yield return new FieldWrite(key, "_by", true, JsonValue.Create(e.User));
                yield return new FieldWrite(key, "_at", true, ts);
                break;
            }

            case EventTypes.SpendLogged:
            {
                // One key per spend event: many can share a bill and cycle.
                string key = "spend|" + (J.Str(d["cycleId"]) ?? "") + "|" + (J.Str(d["billId"]) ?? e.EntityId) + "|" + e.Id;
                yield return new FieldWrite(key, "_exists", true, JsonValue.Create(true)!);
                yield return new FieldWrite(key, "amount", true, d["amount"]);
                yield return new FieldWrite(key, "note", true, d["note"]);
                yield return new FieldWrite(key, "date", true, d["date"]);
                yield return new FieldWrite(key, "_by", true, JsonValue.Create(e.User));
                yield return new FieldWrite(key, "_at", true, ts);
                break;
            }

            case EventTypes.BalanceSet:
                yield return new FieldWrite(MoneyKey, "balance", true, d["amount"]);
                yield return new FieldWrite(MoneyKey, "balanceAsOf", true, d["asOf"]);
                yield return new FieldWrite(MoneyKey, "_balanceBy", true, JsonValue.Create(e.User));
                yield return new FieldWrite(MoneyKey, "_balanceAt", true, ts);
                break;

            // The allowed overdraft. It's in the money section with the balance, not a config
            // event: config is a fixed set of replicated keys (LWW) and a new key there would be
            // dropped by an older build, while an event type is ignored safely by an old
            // build's open union.
            case EventTypes.OverdraftLimitSet:
                yield return new FieldWrite(MoneyKey, "overdraft", true, d["amount"]);
                break;

            // The amount of money you plan to keep, for the savings view. In the money section
            // with the balance, so an older build ignores it safely.
            case EventTypes.SavingsSet:
                yield return new FieldWrite(MoneyKey, "savings", true, d["amount"]);
                break;

            // One key per date, so "start cycle" then "undo" on the same date share a field and
            // undo wins; the event's own id is its at-least-once dedupe. In its own namespace,
            // not the cycle's id, so it replays whatever period emerges; _by stays.
            case EventTypes.CycleStartedManually:
            {
                string date = J.Str(d["date"]) ?? e.EntityId;
                string key = "cyclestart|" + date;
                yield return new FieldWrite(key, "active", true, JsonValue.Create(J.Bool(d["active"]) ?? true)!);
                yield return new FieldWrite(key, "_by", true, JsonValue.Create(e.User));
                break;
            }

            case EventTypes.SuggestionCreated:
            {
                string key = "suggestion|" + e.EntityId;
                yield return new FieldWrite(key, "_exists", true, JsonValue.Create(true)!);
                yield return new FieldWrite(key, "author", true, JsonValue.Create(e.User));
                yield return new FieldWrite(key, "createdAt", true, ts);
                yield return new FieldWrite(key, "status", true, JsonValue.Create("New"));
                foreach ((string f, JsonNode? v) in d)
                    if (f != "id" && f != "status" && f != "author") yield return new FieldWrite(key, f, true, v);
                break;
            }

            case EventTypes.SuggestionUpdated:
                foreach ((string f, JsonNode? v) in d)
                    if (f != "id" && f != "status" && f != "author" && !f.StartsWith('_'))
                        yield return new FieldWrite("suggestion|" + e.EntityId, f, true, v);
                break;

            case EventTypes.SuggestionStatusSet:
                yield return new FieldWrite("suggestion|" + e.EntityId, "status", true, d["status"]);
                yield return new FieldWrite("suggestion|" + e.EntityId, "_statusBy", true, JsonValue.Create(e.User));
                yield return new FieldWrite("suggestion|" + e.EntityId, "_statusAt", true, ts);
                break;

            case EventTypes.SuggestionCommented:
            {
                string key = "comment|" + e.EntityId + "|" + e.Id;
                yield return new FieldWrite(key, "_exists", true, JsonValue.Create(true)!);
                yield return new FieldWrite(key, "text", true, d["text"]);
                yield return new FieldWrite(key, "author", true, JsonValue.Create(e.User));
                yield return new FieldWrite(key, "at", true, ts);
                break;
            }
        }
    }
}
