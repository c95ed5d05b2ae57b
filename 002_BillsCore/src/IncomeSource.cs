/*
 * Models an income source as a named, optionally unset amount plus one recurrence rule, which is
 * either a day of the month or every N weeks from an anchor date, with a shift setting. FromFields
 * decodes a field dictionary into an IncomeSource, filling defaults and clamping ranges. ToFields
 * projects the editable fields back out, and Diff compares two such projections.
 */
using System.Text.Json.Nodes;

namespace Bills.Core;

// Discriminated union: one rule at a time.
//   MonthlyOnDay { day, shift }                 day 1-31
//   EveryNWeeks  { weeks, anchor, shift }
public enum IncomeRuleType { MonthlyOnDay, EveryNWeeks }

public sealed record IncomeRule(
    IncomeRuleType Type, int Day = 25, int Weeks = 4, DateOnly? Anchor = null,
    string Shift = "PreviousWorkingDay")
{
    /// <summary>
    /// Only the exact string "PreviousWorkingDay" reads true; Parse keeps any other shift string
    /// unchanged.
    /// </summary>
    public bool ShiftToPreviousWorkingDay => Shift == "PreviousWorkingDay";

    public JsonNode ToJson() => Type == IncomeRuleType.EveryNWeeks
        ? new JsonObject { ["type"] = "EveryNWeeks", ["weeks"] = Weeks, ["anchor"] = J.Of(Anchor), ["shift"] = Shift }
        : new JsonObject { ["type"] = "MonthlyOnDay", ["day"] = Day, ["shift"] = Shift };
    public static IncomeRule Parse(JsonNode? n)
    {
        var o = n as JsonObject;
        // Null or non-object input gives a monthly rule on the 25th with the default shift.
        if (o is null) return new IncomeRule(IncomeRuleType.MonthlyOnDay, 25, 4, null);
        var shift = J.Str(o["shift"]) ?? "PreviousWorkingDay";
        // Any type other than "EveryNWeeks", including a missing one, reads as MonthlyOnDay; weeks
        // below 1 become 1, and a day of 0 or 40 clamps to 1 or 31.
        return J.Str(o["type"]) == "EveryNWeeks"
            ? new IncomeRule(IncomeRuleType.EveryNWeeks, 25, Math.Max(1, J.Int(o["weeks"]) ?? 4), J.Date(o["anchor"]) ?? new DateOnly(2026, 1, 5), shift)
            : new IncomeRule(IncomeRuleType.MonthlyOnDay, Math.Clamp(J.Int(o["day"]) ?? 25, 1, 31), 4, null, shift);
    }
    public string Describe() => Type == IncomeRuleType.EveryNWeeks
        ? $"Every {Weeks} weeks from {Money.Date(Anchor)}"
        : "Monthly on the " + Ordinal(Day);
    /// <summary>
    /// The d % 100 test sends 11, 12 and 13 to "th", so 11 gives "11th" while 21 gives "21st" and
    /// 22 gives "22nd".
    /// </summary>
    private static string Ordinal(int d) => d % 100 is 11 or 12 or 13 ? d + "th"
        : (d % 10) switch { 1 => d + "st", 2 => d + "nd", 3 => d + "rd", _ => d + "th" };
}

// An income source, keyed by id like a bill. Amount is nullable — "Not set"
// is a real state.
public sealed class IncomeSource
{
    public required string Id { get; init; }
    public string Name { get; set; } = "";
    public decimal? Amount { get; set; }
    public IncomeRule Rule { get; set; } =
        new(IncomeRuleType.MonthlyOnDay, 25, 4, null, "PreviousWorkingDay");
    public bool Archived { get; set; }
    public int SortOrder { get; set; }

    // The editable field vocabulary, diffed like a bill's.
    public JsonObject ToFields() => new()
    {
        ["name"] = Name, ["amount"] = J.Of(Amount), ["rule"] = Rule.ToJson(),
        ["sortOrder"] = SortOrder,
    };
    /// <summary>
    /// A changed rule appears as its whole rule object, not as single rule keys; archived is never
    /// diffed.
    /// </summary>
    public static JsonObject Diff(IncomeSource before, IncomeSource after)
    {
        var b = before.ToFields();
        var a = after.ToFields();
        var d = new JsonObject();
        foreach (var (k, v) in a)
            if (!J.SameValue(b[k], v)) d[k] = v?.DeepClone();
        return d;
    }

    // The one field→IncomeSource constructor.
    public static IncomeSource FromFields(string id, IReadOnlyDictionary<string, JsonNode?> f) => new()
    {
        Id = id,
        Name = J.Str(f.GetValueOrDefault("name")) ?? id,
        Amount = J.Dec(f.GetValueOrDefault("amount")),
        Rule = IncomeRule.Parse(f.GetValueOrDefault("rule")),
        Archived = J.Bool(f.GetValueOrDefault("archived")) ?? false,
        SortOrder = J.Int(f.GetValueOrDefault("sortOrder")) ?? 0,
    };

    /// <summary>
    /// Shallow copy that shares the Rule record.
    /// </summary>
    public IncomeSource Clone() => (IncomeSource)MemberwiseClone();
}
