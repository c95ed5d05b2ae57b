/*
 * Builds immutable list rows from an item, its company and the VAT display setting, computing
 * every text once in the constructor. It also groups rows under a key for lists sorted by name.
 */
using System.Collections.Generic;
using System.Linq;

using Bills.Core.Data;
using Bills.Core.Services;

namespace Bills.App.ViewModels.Items;

/// <summary>A presentation wrapper around one list row.</summary>
public sealed class ItemRowViewModel
{
	public ItemRowViewModel(Item item, Company company, bool vatIncluded)
	{
		Item = item;
		Guid = item.Guid;
		Name = ItemService.DisplayName(item);
		// The initial is the first character of the display name, or "?" when the name is empty.
		Initial = Name.Length > 0 ? Name[..1] : "?";
		ColorHex = company.ColorHex;
		var image = item.ImageData;
		ImageBytes = image is { Length: > 0 } ? image : null;
		Subtitle = ItemService.RowSubtitle(item);
		IsHistoric = item.IsHistoric;
		Price = CompanyFormatter.Money(company,
			ItemService.DisplayedPrice(item, vatIncluded));
	}

	public Item Item { get; }
	public string? Guid { get; }
	public string Name { get; }
	public string Initial { get; }
	public string ColorHex { get; }
	public byte[]? ImageBytes { get; }
	public string? Subtitle { get; }
	public bool IsHistoric { get; }
	public string HistoricNote => "Historic item. An updated version exists, but may have different costs.";
	public string Price { get; }

	/// <summary>
	/// Only non-blank parts are joined, so a current item with no subtitle reads as just its name
	/// and price, with no empty segments.
	/// </summary>
	public override string ToString() =>
		string.Join(", ", new[] { Name, Subtitle, Price, IsHistoric ? HistoricNote : null }
			.Where(s => !string.IsNullOrWhiteSpace(s)));
}

/// <summary>A named bucket of rows, used when the list is sorted by name.</summary>
public sealed class ItemGroup : List<ItemRowViewModel>
{
	/// <summary>
	/// The rows are copied into the list when the group is built, and the key doubles as the
	/// group's text.
	/// </summary>
	public ItemGroup(string key, IEnumerable<ItemRowViewModel> rows) : base(rows) => Key = key;
	public string Key { get; }
	public override string ToString() => Key;
}
