/*
 * Loads one item by its guid through ItemService and copies it into observable display fields: a
 * name, net, tax and gross price texts formatted for the item's company, an optional image, a
 * trimmed description and a historic flag. Load stores the guid and calls Reload, and Reload can
 * be called again later to refresh from the same guid. When no item matches, only the found,
 * missing and image fields are reset, so the other fields keep their previous values.
 */
using CommunityToolkit.Mvvm.ComponentModel;

using Bills.Core.Data;
using Bills.Core.Services;

namespace Bills.App.ViewModels.Items;

/// <summary>The read-only detail of one item and its formatted fields.</summary>
public sealed partial class ItemDetailViewModel : ObservableObject
{
	public string? Guid { get; private set; }
	public Item? Item { get; private set; }

	[ObservableProperty] private bool _isFound;
	[ObservableProperty] private bool _isMissing;
	[ObservableProperty] private string _name = "";
	[ObservableProperty] private string _netText = "";
	[ObservableProperty] private string _taxText = "";
	[ObservableProperty] private string _grossText = "";
	[ObservableProperty] private byte[]? _imageBytes;
	[ObservableProperty] private bool _hasImage;
	[ObservableProperty] private bool _isHistoric;
	[ObservableProperty] private string _descriptionText = "";
	[ObservableProperty] private bool _hasDescription;
	[ObservableProperty] private string _unitCost = "";
	[ObservableProperty] private string _taxRate = "";
	[ObservableProperty] private string _total = "";
	[ObservableProperty] private bool _vatIncluded;

	public string HistoricNote => "Historic item. An updated version exists, but may have different costs.";

	public void Load(string? guid)
	{
		Guid = guid;
		Reload();
	}

	public void Reload()
	{
		var item = ItemService.Find(Guid);
		Item = item;
		IsFound = item is not null;
		// IsMissing is true only when a guid was given but no item matched, so a null or empty
		// guid leaves both IsFound and IsMissing false.
		IsMissing = !string.IsNullOrEmpty(Guid) && item is null;

		if (item is null)
		{
			ImageBytes = null;
			HasImage = false;
			return;
		}

		var c = ItemService.CompanyOf(item);
		// The gross price is computed once and feeds both GrossText and Total.
		double gross = ItemService.PriceIncludingTax(item);

		Name = ItemService.DisplayName(item);
		NetText = CompanyFormatter.Money(c, item.Price) + " exc. tax";
		TaxText = "Tax " + TaxService.FormatRate(item.TaxRate);
		GrossText = CompanyFormatter.Money(c, gross) + " inc. tax";
		var image = item.ImageData;
		// An empty byte array counts as no image, so HasImage is false for both null and
		// zero-length data.
		ImageBytes = image is { Length: > 0 } ? image : null;
		HasImage = ImageBytes is not null;
		IsHistoric = item.IsHistoric;

		// A description that is only whitespace counts as empty and is shown as "No description".
		string description = (item.ItemDescription ?? "").Trim();
		HasDescription = description != "";
		DescriptionText = HasDescription ? description : "No description";
		UnitCost = CompanyFormatter.Money(c, item.Price);
		TaxRate = TaxService.FormatRate(item.TaxRate);
		Total = CompanyFormatter.Money(c, gross);
		VatIncluded = SettingsStore.VatIncluded;
	}
}
