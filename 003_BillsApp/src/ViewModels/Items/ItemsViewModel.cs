/*
 * Builds the Items catalogue list from the current search text, sort and history filter. Letter
 * sorts fill Groups with sections, and the other sorts fill the flat Rows list; the same pass also
 * sets the empty-state text. Changing the search, sort or history flag rebuilds the list at once,
 * and only the sort and history flag are saved back to Preferences. The constructor reads the
 * preferences while _loading is set, so the change hooks neither write back nor rebuild, and then
 * it rebuilds once. FindRow searches both collections, because which one holds rows depends on the
 * last sort.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Bills.Core.Data;
using Bills.Core.Services;
using CommunityToolkit.Mvvm.ComponentModel;

namespace Bills.App.ViewModels.Items;

/// <summary>
/// Chrome state and the assembled list for the Items catalogue.
/// </summary>
public sealed partial class ItemsViewModel : ObservableObject
{
	/// <summary>
	/// Raised after the list changes, so the page can report the empty-state choice.
	/// </summary>
	public event EventHandler? Reloaded;

	/// <summary>
	/// The sections - populated when grouping by initial letter.
	/// </summary>
	public ObservableCollection<ItemGroup> Groups { get; } = new();

	/// <summary>
	/// The rows - populated when grouping by recent activity.
	/// </summary>
	public ObservableCollection<ItemRowViewModel> Rows { get; } = new();

	[ObservableProperty]
	private string _searchText = "";

	[ObservableProperty]
	private ItemSort _sort = ItemSort.Name;

	[ObservableProperty]
	private bool _showHistoric;

	[ObservableProperty]
	private bool _usesSections;

	[ObservableProperty]
	private bool _isListEmpty;

	// The detail pane clears the row highlight without re-running the search. One page, one selection.
	[ObservableProperty]
	private bool _hasSelection;

	[ObservableProperty]
	private string _emptyTitle = "";

	[ObservableProperty]
	private string _emptyMessage = "";

	[ObservableProperty]
	private string _emptyButtonText = "";

	/// <summary>
	/// The guid of the open item, carried over a window resize so a compact Detail reopens its pane.
	/// </summary>
	public string? SelectedGuid { get; set; }

	/// <summary>Guards the setters while the preferences are being read - they run before subscribers can attach.</summary>
	private bool _loading = true;

	public ItemsViewModel()
	{
		// While _loading is true, the generated hooks for Sort and ShowHistoric return early, so
		// copying the preferences in neither writes them back nor starts a rebuild; the single
		// Reload below does the first build.
		Sort = Preferences.ItemSort;
		ShowHistoric = Preferences.ShowHistoric;
		_loading = false;
		Reload();
	}

	/// <summary>
	/// Rebuilds the list from the current search, sort and history filter, and sets the empty-state text.
	/// </summary>
	public void Reload()
	{
		if (_loading) return;

		Company company = CompanyManager.ActiveCompany;
		bool vat = SettingsStore.VatIncluded;
		// Trimming means a query of only spaces counts as empty, so the page shows "No Items" with
		// a New Item button rather than "No Results".
		string query = (SearchText ?? "").Trim();
		List<Item> items = ItemService.ForActiveCompany(query, ShowHistoric, Sort, null);

		// Both collections are cleared on every pass, so switching from a letter sort to a flat
		// sort leaves no stale sections behind; afterwards exactly one of them can hold rows.
		UsesSections = Sort.UsesLetterSections();
		Groups.Clear();
		Rows.Clear();

		if (UsesSections)
		{
			foreach (ItemSection section in ItemService.LetterSections(items))
			{
				// The company and VAT flag are read once at the top, so every row built in one
				// pass uses the same values.
				Groups.Add(new ItemGroup(section.Key, section.Items.Select(item => new ItemRowViewModel(item, company, vat))));
			}
		}
		else
		{
			foreach (Item item in items)
			{
				Rows.Add(new ItemRowViewModel(item, company, vat));
			}
		}

		IsListEmpty = items.Count == 0;

		// A search for "lamp" that finds nothing gives "No Results" and "No items match "lamp"."
		// with no button text, so no create button is offered for a filtered view.
		if (query != "")
		{
			EmptyTitle = "No Results";
			EmptyMessage = "No items match \"" + query + "\".";
			EmptyButtonText = "";
		}
		else
		{
			EmptyTitle = "No Items";
			EmptyMessage = "";
			EmptyButtonText = "New Item";
		}

		// Raised only after the list and the empty-state text are final, so handlers read
		// consistent values.
		Reloaded?.Invoke(this, EventArgs.Empty);
	}

	/// <summary>
	/// Finds the row for an item, in either the flat list or the sections.
	/// </summary>
	/// <param name="guid"/>
	public ItemRowViewModel? FindRow(string? guid)
	{
		// A null or empty guid returns null without scanning either collection.
		if (string.IsNullOrEmpty(guid)) return null;

		// Only one of Rows and Groups is filled after a Reload, so checking Rows first does not
		// change which row is found.
		foreach (ItemRowViewModel row in Rows)
		{
			if (row.Guid == guid) return row;
		}

		foreach (ItemGroup group in Groups)
		{
			foreach (ItemRowViewModel row in group)
			{
				if (row.Guid == guid) return row;
			}
		}

		return null;
	}

	/// <summary>
	/// Search changes rebuild the list like the other filters but are not saved to Preferences.
	/// </summary>
	partial void OnSearchTextChanged(string _) => Reload();

	partial void OnSortChanged(ItemSort value)
	{
		if (_loading) return;

		Preferences.ItemSort = value;
		Reload();
	}

	partial void OnShowHistoricChanged(bool value)
	{
		if (_loading) return;

		Preferences.ShowHistoric = value;
		Reload();
	}

	/// <summary>
	/// Clearing the selection also forgets SelectedGuid, so a later resize does not reopen the pane
	/// for an item that is no longer selected.
	/// </summary>
	partial void OnHasSelectionChanged(bool value)
	{
		if (!value) SelectedGuid = null;
	}
}
