using System.Text.Json.Nodes;

namespace Bills.Core;

// Plain-English one-liners for the upcoming-changes list.
public static class ChangeDescriber
{
    public static string Describe(ChangeEvent e, BillsState s, int depth = 0)
    {
        var d = e.Data;
        var changes = s.Changes.GetValueOrDefault(e.Id) ?? [];

        // Display name for a bill: the live state's name, else the most recent rename in
        // this event's own history (so "Deleted X" survives even a hard delete), else a
        // bare id.
        string BillName(string id)
            => s.Bills.TryGetValue(id, out var b) ? b.Name : NameFromHistory(s, EventMapper.BillKey(id)) ?? id;

        string IncomeName(string id)
            => s.Incomes.TryGetValue(id, out var i) ? i.Name : NameFromHistory(s, EventMapper.IncomeKey(id)) ?? id;

        string SugTitle(string id)
            => s.Suggestions.TryGetValue(id, out var sug) ? "\"" + sug.Title + "\"" : "a suggestion";

        string FieldList()
        {
            var parts = from ch in changes where !ch.Field.StartsWith('_')
                        select Label(ch.Field) + " " + Fmt(ch.Field, ch.Before) + " → " + Fmt(ch.Field, ch.After);
            return string.Join("; ", parts);
        }

        return e.Type switch
        {
            "BillCreated" => "Added bill " + BillName(e.EntityId) + " (" + Money.Format(Bill.FromFields(e.EntityId, ToDict(d)).Total) + ", " + J.Str(d["category"]) + ")",
            "BillUpdated" => "Changed " + BillName(e.EntityId) + ": " + FieldList(),
            "BillArchived" => J.Bool(d["archived"]) != false ? "Archived bill " + BillName(e.EntityId) : "Restored bill " + BillName(e.EntityId),
            "PaidSet" => J.Bool(d["paid"]) == false
                ? "Unticked " + BillName(J.Str(d["billId"]) ?? e.EntityId) + " (cycle " + J.Str(d["cycleId"]) + Occ(d) + ")"
                : "Ticked " + BillName(J.Str(d["billId"]) ?? e.EntityId) + " as paid (cycle " + J.Str(d["cycleId"]) + Occ(d) + ")",
            "SpendLogged" => "Logged " + Money.Format(J.Dec(d["amount"])) + " spent on " + BillName(J.Str(d["billId"]) ?? e.EntityId)
                + (string.IsNullOrEmpty(J.Str(d["note"])) ? "" : " (" + J.Str(d["note"]) + ")")
                + ", " + Money.Date(J.Date(d["date"])) + " (cycle " + J.Str(d["cycleId"]) + ")",
            "IncomeCreated" => "Added income " + IncomeName(e.EntityId),
            "IncomeUpdated" => "Changed income " + IncomeName(e.EntityId) + ": " + FieldList(),
            "IncomeArchived" => J.Bool(d["archived"]) != false ? "Archived income " + IncomeName(e.EntityId) : "Restored income " + IncomeName(e.EntityId),
            "BalanceSet" => "Set the balance to " + Money.Format(J.Dec(d["amount"])) + " as of " + Money.Date(J.Date(d["asOf"])),
            "OverdraftLimitSet" => "Set the overdraft limit to " + Money.Format(J.Dec(d["amount"])),
            "SavingsSet" => "Set savings to " + Money.Format(J.Dec(d["amount"])),
            "CycleStartedManually" => "Started a new month on " + Money.Date(J.Date(d["date"])),
            "SuggestionCreated" => "Added suggestion \"" + J.Str(d["title"]) + "\"",
            "SuggestionUpdated" => "Edited suggestion " + SugTitle(e.EntityId),
            "SuggestionStatusSet" => "Marked suggestion " + SugTitle(e.EntityId) + " as " + J.Str(d["status"]),
            "SuggestionCommented" => "Commented on " + SugTitle(e.EntityId) + ": " + J.Str(d["text"]),
            "Undo" => depth < 3 && s.EventsById.TryGetValue(J.Str(d["targetEventId"]) ?? "", out var target)
                ? "Undid: " + Describe(target, s, depth + 1) : "Undid a change",
            _ => e.Type + " " + e.EntityId,
        };
    }

    private static string Occ(JsonObject d)
    {
        var o = J.Str(d["occurrence"]);
        return o == null || o == "1" ? "" : ", " + o;
    }

    private static Dictionary<string, JsonNode?> ToDict(JsonObject o) =>
        o.ToDictionary(kv => kv.Key, kv => kv.Value);

    // The final name a bill/income entity ever had, scanned from its event history —
    // a name, once removed, is carried by no state, and this is what lets a "deleted"
    // event describe itself.
    private static string? NameFromHistory(BillsState s, string key) =>
        s.Changes.Values.SelectMany(c => c).Where(c => c.Key == key && c.Field == "name" && c.After != null)
            .Select(c => J.Str(c.After)).LastOrDefault();

    private static string Label(string field) => field switch
    {
        "unitCost" => "cost",
        "dueDay" => "due day",
        "whoseBill" => "whose",
        "sortOrder" => "order",
        "amount" => "amount",
        _ => field,
    };

    // Human values for machine ones: money for cost, a description for the typed
    // frequency — so a change to a bill's schedule reads as that, not raw JSON.
    private static string Fmt(string field, JsonNode? v)
    {
        if (v == null) { return "(none)"; }
        return field switch
        {
            "unitCost" => Money.Format(J.Dec(v)),
            "amount" => Money.Format(J.Dec(v)),
            "frequency" => Frequency.Parse(v).Describe(),
            "rule" => IncomeRule.Parse(v).Describe(),
            _ => J.Str(v) ?? v.ToJsonString(),
        };
    }
}
