using System.Text.Json.Nodes;

namespace Bills.Core;

// A bill, subscription or liability; they differ only in Category, never in shape.
//   Quantity = units per occurrence, UnitCost = price per unit, Total = Quantity x UnitCost
//   rounded to cents. Frequency = the payment cadence; DueDay = day of month.
//
// Field vocabulary: name, category, frequency, quantity, unitCost, dueDay, whoseBill,
// notes, sortOrder, isBudget, archived, _createdAt, _archivedAt.
// Amounts/quantities are decimal.
public sealed class Bill
{
    public required string Id { get; init; }                 // stable, never renamed
    public string Name { get; set; } = "";
    public string Category { get; set; } = "Essential";
    public Frequency Frequency { get; set; } = Frequency.Monthly;
    public decimal Quantity { get; set; } = 1;               // units per occurrence
    public decimal UnitCost { get; set; }                    // price per unit
    public int? DueDay { get; set; }                         // day of month; null = no date
    public string? WhoseBill { get; set; }                   // nullable
    public string? Notes { get; set; }
    public int SortOrder { get; set; }
    public bool IsBudget { get; set; }                       // missing in a file reads false
    public bool Archived { get; set; }
    public DateTime CreatedUtc { get; set; }
    public DateTime? ArchivedUtc { get; set; }

    public decimal Total => decimal.Round(Quantity * UnitCost, 2, MidpointRounding.AwayFromZero);

    public Bill Clone() => (Bill)MemberwiseClone();

    // Editable field vocabulary (excludes archived and the two timestamps).
    public JsonObject ToFields() => new JsonObject
    {
        ["name"] = Name, ["category"] = Category, ["frequency"] = Frequency.ToJson(),
        ["quantity"] = Quantity, ["unitCost"] = UnitCost, ["dueDay"] = J.Of(DueDay),
        ["whoseBill"] = J.Of(string.IsNullOrEmpty(WhoseBill) ? null : WhoseBill),
        ["notes"] = J.Of(string.IsNullOrEmpty(Notes) ? null : Notes),
        ["sortOrder"] = SortOrder, ["isBudget"] = IsBudget
    };

    // The fields of after whose value differs from before.
    public static JsonObject Diff(Bill before, Bill after)
    {
        var b = before.ToFields();
        var a = after.ToFields();
        var d = new JsonObject();
        foreach (var (k, v) in a)
            if (!J.SameValue(b[k], v)) d[k] = v?.DeepClone();
        return d;
    }

    // The one field→Bill constructor, so each field decodes and defaults in one place.
    public static Bill FromFields(string id, IReadOnlyDictionary<string, JsonNode?> f) => new()
    {
        Id = id,
        Name = J.Str(f.GetValueOrDefault("name")) ?? id,
        Category = J.Str(f.GetValueOrDefault("category")) ?? "Essential",
        Frequency = Frequency.Parse(f.GetValueOrDefault("frequency")),
        Quantity = J.Dec(f.GetValueOrDefault("quantity")) ?? 1,
        UnitCost = J.Dec(f.GetValueOrDefault("unitCost")) ?? 0,
        DueDay = J.Int(f.GetValueOrDefault("dueDay")) is int d and >= 1 and <= 31 ? d : null,
        WhoseBill = J.Str(f.GetValueOrDefault("whoseBill")) is { Length: > 0 } w ? w : null,
        Notes = J.Str(f.GetValueOrDefault("notes")),
        SortOrder = J.Int(f.GetValueOrDefault("sortOrder")) ?? 0,
        IsBudget = J.Bool(f.GetValueOrDefault("isBudget")) ?? false,
        Archived = J.Bool(f.GetValueOrDefault("archived")) ?? false,
        CreatedUtc = J.Ts(f.GetValueOrDefault("_createdAt")) ?? DateTime.MinValue,
        ArchivedUtc = J.Ts(f.GetValueOrDefault("_archivedAt"))
    };
}
