/*
 * Reads a seed JSON document into bill and income records, then turns those records into creation
 * events. Parse fills defaults for missing fields and skips null array entries. ToEvents builds a
 * Bill or IncomeSource per record and passes its fields to the supplied factory, bills first and
 * then income.
 */
using System.Text.Json.Nodes;

namespace Bills.Core;

public sealed record SeedBill(
    string Id, string Name, string Category, decimal Quantity, decimal UnitCost,
    int? DueDay, string? WhoseBill, int SortOrder, bool PaidInSpreadsheet, JsonNode? Frequency)
{
    /// <summary>
    /// Math.Round uses banker's rounding by default, so a product of 0.125 becomes 0.12, not 0.13.
    /// </summary>
    public decimal Total => Math.Round(Quantity * UnitCost, 2);
}

public sealed record SeedIncome(string Id, string Name, decimal? Amount, JsonNode? Rule);

/// <summary>Parses seed-data.json — shared by the desktop seeder and any other consumer.</summary>
public sealed class SeedData
{
    /// <summary>Exception — the one line pinned to the 1.x budget rather than the true total
    /// (Bills-Validation-Playbook.md).</summary>
    public static readonly HashSet<string> BudgetIds = new() { "food-budget", "bus" };

    public List<SeedBill> Bills { get; } = [];
    public List<SeedIncome> Income { get; } = [];

    public static SeedData Parse(string json)
    {
        // JSON that is the literal null parses to a null node and is rejected here; malformed text
        // throws from the parser itself.
        var r = JsonNode.Parse(json) ?? throw new InvalidDataException("Empty seed file");
        var d = new SeedData();
        // A missing or non-array "bills" property is treated as empty. Unset fields default to
        // category Essential, quantity 1, unit cost 0 and sort order 0, and the frequency node is
        // cloned because a JsonNode can belong to only one parent.
        foreach (var b in r["bills"] as JsonArray ?? [])
            if (b is not null)
                d.Bills.Add(new SeedBill(J.Str(b["id"])!, J.Str(b["name"]) ?? "", J.Str(b["category"]) ?? "Essential",
                    J.Dec(b["quantity"]) ?? 1m, J.Dec(b["unitCost"]) ?? 0, J.Int(b["dueDay"]), J.Str(b["whoseBill"]),
                    J.Int(b["sortOrder"]) ?? 0, J.Bool(b["paidInSpreadsheet"]) ?? false, b["frequency"]?.DeepClone()));
        foreach (var i in r["income"] as JsonArray ?? [])
            if (i is not null)
                d.Income.Add(new SeedIncome(J.Str(i["id"])!, J.Str(i["name"]) ?? "", J.Dec(i["amount"]), i["rule"]?.DeepClone()));
        return d;
    }

    /// <summary>The seed as change-events. Ids are deterministic, so seeding twice converges
    /// rather than duplicating; syncing another device pulls the first batch and walks away.</summary>
    public List<ChangeEvent> ToEvents(EventFactory f)
    {
        var events = new List<ChangeEvent>();
        foreach (var b in Bills)
        {
            var bill = new Bill
            {
                Id = b.Id,
                Name = b.Name,
                Category = b.Category,
                Frequency = Frequency.Parse(b.Frequency ?? JsonValue.Create("Monthly")),
                Quantity = b.Quantity,
                UnitCost = b.UnitCost,
                DueDay = b.DueDay,
                WhoseBill = b.WhoseBill,
                SortOrder = b.SortOrder,
                IsBudget = BudgetIds.Contains(b.Id),
            };
            events.Add(f.Create("BillCreated", b.Id, bill.ToFields()));
        }
        var n = 0;
        foreach (var i in Income)
        {
            // Income sort order is the 1-based position in the seed list, so the third entry gets
            // 3, whereas bills keep their seeded sortOrder.
            var src = new IncomeSource { Id = i.Id, Name = i.Name, Amount = i.Amount, Rule = IncomeRule.Parse(i.Rule), SortOrder = ++n };
            events.Add(f.Create("IncomeCreated", i.Id, src.ToFields()));
        }
        return events;
    }
}
