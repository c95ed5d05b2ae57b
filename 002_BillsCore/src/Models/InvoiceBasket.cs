/*
 * Holds an invoice's basket as a list of item GUIDs with counts and converts it to and from
 * indented JSON of the form {"theItems":[{"item_guid":…,"count":…}]}. Add merges a repeated GUID
 * into its existing entry, and CountOf and Remove act on that entry.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Bills.Core.Models;

/// <summary>Basket as a json object with an item_guid-count list.</summary>
public sealed class InvoiceBasket
{
    [JsonPropertyName("theItems")] public List<InvoiceBasketItem> Items { get; set; } = new();

    private static readonly JsonSerializerOptions Options = new()
    {
        WriteIndented = true,
        DefaultIgnoreCondition = JsonIgnoreCondition.Never
    };

    public static InvoiceBasket FromJson(string? json)
    {
        if (string.IsNullOrWhiteSpace(json)) return new InvoiceBasket();
        // Null, whitespace, a JSON null literal or malformed JSON all give an empty basket rather
        // than an exception.
        try { return JsonSerializer.Deserialize<InvoiceBasket>(json, Options) ?? new InvoiceBasket(); }
        catch (JsonException) { return new InvoiceBasket(); }
    }

    public string ToJson() => JsonSerializer.Serialize(this, Options);

    public void Add(string itemGuid, int count = 1)
    {
        var existing = Items.FirstOrDefault(i => i.ItemGuid == itemGuid);
        // Add("a") followed by Add("a", 2) leaves one entry with Count 3.
        if (existing == null) Items.Add(new InvoiceBasketItem { ItemGuid = itemGuid, Count = count });
        else existing.Count += count;
    }

    public void Remove(string itemGuid) => Items.RemoveAll(i => i.ItemGuid == itemGuid);

    public int CountOf(string itemGuid) => Items.FirstOrDefault(i => i.ItemGuid == itemGuid)?.Count ?? 0;

    public int TotalQuantity => Items.Sum(i => i.Count);
}

public sealed class InvoiceBasketItem
{
    [JsonPropertyName("item_guid")] public string ItemGuid { get; set; } = "";
    [JsonPropertyName("count")] public int Count { get; set; }
}
