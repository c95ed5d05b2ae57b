using System.Text.Json.Nodes;

namespace Bills.Core;

// Discriminated record: one Kind plus the fields that kind uses.
//   Yearly is Month+Day. Parse reads both anchor spellings ("anchorDate" and the
//   older "anchor") and ToJson writes "anchorDate".
public sealed record Frequency(
    FrequencyKind Kind,
    string? CycleId = null,          // OneOff only
    int N = 0,                       // EveryNWeeks: 2 = fortnightly
    DateOnly? Anchor = null,         // reference week for EveryNWeeks
    int Month = 0, int Day = 0)      // Yearly: 1..12, 1..31
{
    public static readonly Frequency Monthly = new(FrequencyKind.Monthly);
    public static Frequency OneOff(string cycleId) => new(FrequencyKind.OneOff, CycleId: cycleId);
    public static Frequency EveryNWeeks(int n, DateOnly anchor) => new(FrequencyKind.EveryNWeeks, N: n, Anchor: anchor);
    public static Frequency Yearly(int month, int day) => new(FrequencyKind.Yearly, Month: month, Day: day);
    public JsonNode ToJson() => Kind switch {
        FrequencyKind.OneOff => new JsonObject { ["type"] = "OneOff", ["cycleId"] = CycleId },
        FrequencyKind.EveryNWeeks => new JsonObject { ["type"] = "EveryNWeeks", ["n"] = N, ["anchorDate"] = J.Of(Anchor) },
        FrequencyKind.Yearly => new JsonObject { ["type"] = "Yearly", ["month"] = Month, ["day"] = Day },
        _ => "Monthly"
    };
    // Anything that is not an object reads as Monthly. For EveryNWeeks,
    // "anchorDate" wins over "anchor"; month and day are clamped to their ranges.
    public static Frequency Parse(JsonNode? n)
    {
        var o = n as JsonObject;
        if (o is null) return Monthly;
        return (J.Str(o["type"]) ?? "Monthly") switch
        {
            "OneOff" => OneOff(J.Str(o["cycleId"]) ?? ""),
            "EveryNWeeks" => EveryNWeeks(Math.Max(1, J.Int(o["n"]) ?? 1),
                J.Date(o["anchorDate"]) ?? J.Date(o["anchor"]) ?? new DateOnly(2026, 1, 1)),
            "Yearly" => Yearly(Math.Clamp(J.Int(o["month"]) ?? 1, 1, 12), Math.Clamp(J.Int(o["day"]) ?? 1, 1, 31)),
            _ => Monthly
        };
    }
    public string Describe() => Kind switch {
        FrequencyKind.OneOff => $"One-off ({CycleId})",
        FrequencyKind.EveryNWeeks => $"Every {N} weeks from {Money.Date(Anchor)}",
        FrequencyKind.Yearly => $"Yearly on {Day} {Money.Culture.DateTimeFormat.GetMonthName(Month)}",
        _ => "Monthly"
    };
}
