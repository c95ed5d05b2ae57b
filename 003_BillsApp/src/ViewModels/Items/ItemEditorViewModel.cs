/*
 * Holds the editor state for a new item or a new version of an existing one. The constructor looks
 * up the guid; if an item exists, it takes the company from that item, copies its fields and sets
 * EditingGuid, and otherwise it uses the active company and starts blank. Changing the price text
 * or the tax rate recomputes the total and the rate label. A tax-rate change also rebuilds the
 * Rates list so the matching option is marked selected. Save reformats the price and passes a
 * draft with the editing guid to ItemService.SaveAsNewVersion.
 */
using System;
using System.Collections.ObjectModel;

using CommunityToolkit.Mvvm.ComponentModel;

using Bills.Core.Data;
using Bills.Core.Services;

namespace Bills.App.ViewModels.Items;

/// <summary>
/// Editor state for adding or versioning an item.
/// </summary>
public sealed partial class ItemEditorViewModel : ObservableObject
{
	public ObservableCollection<TaxRateOption> Rates { get; } = [];

	public string? EditingGuid { get; }
	public bool IsEditing => EditingGuid is not null;
	public string Title => IsEditing ? "Update Item" : "New Item";
	public string SaveText => IsEditing ? "Update" : "Save";

	public bool VatIncluded { get; }
	public string PriceTitle => ItemService.PriceTitle(VatIncluded);
	public string PriceFooter => ItemService.PriceFooter(VatIncluded);

	[ObservableProperty] private string _name = "";
	[ObservableProperty] private string _description = "";
	[ObservableProperty] private string _priceText = "";
	[ObservableProperty] private decimal _taxRate;
	[ObservableProperty] private byte[]? _imageData;
	[ObservableProperty] private string _taxRateText = "";
	[ObservableProperty] private string _totalText = "";
	[ObservableProperty] private bool _hasNoRates;

	private readonly Company _company;

	public ItemEditorViewModel(string editingGuid)
	{
		var original = ItemService.Find(editingGuid);
		// EditingGuid comes from the found item, not from the argument, so an unknown guid gives a
		// new-item editor with IsEditing false.
		EditingGuid = original?.Guid;
		_company = original is not null
			? ItemService.CompanyOf(original)
			: CompanyManager.ActiveCompany;
		VatIncluded = SettingsStore.VatIncluded;

		if (original is not null)
		{
			Name = original.Name ?? "";
			Description = original.ItemDescription ?? "";
			var img = original.ImageData;
			ImageData = img is { Length: > 0 } ? img : null;
			TaxRate = original.TaxRate;
			PriceText = ItemService.EditorPriceText(original, _company, VatIncluded);
		}

		// These run explicitly because a blank editor changes no property, so no change handler
		// would have filled the total or the rate list.
		Recalculate();
		RefreshRates();
	}

	// The price and the tax rate drive the displayed total.
	partial void OnPriceTextChanged(string value) => Recalculate();

	partial void OnTaxRateChanged(decimal value)
	{
		Recalculate();
		RefreshRates();
	}

	private void Recalculate()
	{
		double net = ItemService.ParsePrice(PriceText, _company);
		(double shown, string word) = ItemService.EditorTotal(net, TaxRate, VatIncluded);
		TotalText = CompanyFormatter.Money(_company, shown) + " " + word;
		TaxRateText = TaxService.Label(TaxRate);
	}

	/// <summary>Reformat the typed price to two decimal places on leaving the field.</summary>
	public void ReformatPrice()
	{
		// Blank text stays blank instead of being replaced by a parsed value.
		if ((PriceText ?? "").Trim() == "") return;
		double value = ItemService.ParsePrice(PriceText, _company);
		// The result uses two decimals in the company's culture, so the decimal separator matches
		// how the price is parsed back.
		PriceText = value.ToString("0.00", CompanyFormatter.Culture(_company));
	}

	public void RefreshRates()
	{
		Rates.Clear();
		foreach (var r in TaxService.Rates())
			Rates.Add(new TaxRateOption(r, r == TaxRate));
		HasNoRates = Rates.Count == 0;
	}

	public ServiceResult<Tax> AddRate(string text)
	{
		// The list is rebuilt only when the add succeeds, and the result is returned for the
		// caller to report.
		var res = TaxService.Add(text, false);
		if (res.Ok) RefreshRates();
		return res;
	}

	public ServiceResult<Item> Save()
	{
		// The price is normalized before the draft is built, so the saved text is in the same
		// two-decimal form the user sees.
		ReformatPrice();
		return ItemService.SaveAsNewVersion(new ItemDraft
		{
			Name = Name,
			Description = Description,
			PriceText = PriceText,
			TaxRate = TaxRate,
			ImageData = ImageData
		}, EditingGuid, _company);
	}
}

public sealed class TaxRateOption
{
	public TaxRateOption(decimal rate, bool isSelected)
	{
		Rate = rate;
		Label = TaxService.Label(rate);
		IsSelected = isSelected;
	}

	public decimal Rate { get; }
	public string Label { get; }
	public bool IsSelected { get; }
	public override string ToString() => IsSelected ? $"{Label}, selected" : Label;
}
