/*
 * Holds a household's name, members, the income that sets its pay cycle, a fallback cycle day, its
 * bank holiday region and which member each pay income belongs to, and converts it to and from a
 * plain JsonObject. ToJson writes every property under camelCase keys; Parse reads the same keys
 * leniently through J, so missing, null or malformed fields fall back to defaults instead of
 * throwing. V1 is a ready-made two-member instance.
 */
using System.Text.Json.Nodes;

namespace Bills.Core;

/// <summary>The household: who the household's with and which income is its pay cycle.</summary>
public sealed class HouseholdSettings
{
    /// <summary>Offered as an owner whose bills belong to nobody in particular.</summary>
    public const string Household = "Household";

    /// <summary>
    /// Preset household whose PayIncomes keys include its CycleIncomeId, so the cycle income maps
    /// to a member.
    /// </summary>
    public static readonly HouseholdSettings V1 = new()
    {
        Name = "Zalnenex & Renrabex",
        Members = new[] { "Zalnenex", "Renrabex" },
        CycleIncomeId = "zalnenex-wage",
        FallbackCycleDay = 25,
        BankHolidayRegion = BankHolidayRegions.EnglandAndWales,
        PayIncomes = new Dictionary<string, string> { ["zalnenex-wage"] = "Zalnenex", ["renrabex-wage"] = "Renrabex" },
    };

    public string Name { get; init; } = "";
    public IReadOnlyList<string> Members { get; init; } = Array.Empty<string>();
    /// <summary>
    /// An empty entry first, then members in order, then Household; members A and B give "", A, B,
    /// Household. A new list is built on each read.
    /// </summary>
    public IReadOnlyList<string> WhoseOptions =>
        new[] { "" }.Concat(Members).Concat(new[] { Household }).ToList();
    public string CycleIncomeId { get; init; } = "";
    /// <summary>
    /// Parse clamps this to 1 to 31 whatever the stored value.
    /// </summary>
    public int FallbackCycleDay { get; init; } = 1;
    public string BankHolidayRegion { get; init; } = BankHolidayRegions.EnglandAndWales;
    public IReadOnlyDictionary<string, string> PayIncomes { get; init; } = new Dictionary<string, string>();

    public JsonObject ToJson()
    {
        var pay = new JsonObject();
        foreach (var (k, v) in PayIncomes) pay[k] = v;
        return new JsonObject
        {
            ["name"] = Name,
            ["members"] = new JsonArray(Members.Select(m => (JsonNode?)JsonValue.Create(m)).ToArray()),
            ["cycleIncomeId"] = CycleIncomeId,
            ["fallbackCycleDay"] = FallbackCycleDay,
            ["bankHolidayRegion"] = BankHolidayRegion,
            ["payIncomes"] = pay,
        };
    }

    public static HouseholdSettings Parse(JsonNode? n)
    {
        if (n is not JsonObject o) return new HouseholdSettings();
        var region = J.Str(o["bankHolidayRegion"]) ?? BankHolidayRegions.EnglandAndWales;
        return new HouseholdSettings
        {
            Name = J.Str(o["name"]) ?? "",
            Members = ((o["members"] as JsonArray) ?? new JsonArray()).Select(J.Str)
                .Where(s => !string.IsNullOrWhiteSpace(s)).Select(s => s!).ToList(),
            CycleIncomeId = J.Str(o["cycleIncomeId"]) ?? "",
            FallbackCycleDay = Math.Clamp(J.Int(o["fallbackCycleDay"]) ?? 1, 1, 31),
            BankHolidayRegion = BankHolidayRegions.All.Contains(region) ? region : BankHolidayRegions.EnglandAndWales,
            PayIncomes = ((o["payIncomes"] as JsonObject) ?? new JsonObject())
                .Where(kv => J.Str(kv.Value)?.Length > 0)
                .ToDictionary(kv => kv.Key, kv => J.Str(kv.Value)!),
        };
    }
}
