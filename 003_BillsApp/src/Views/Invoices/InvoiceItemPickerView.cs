/*
 * Shows the active company's items as letter-grouped rows, filtered by the search box, with each
 * row carrying the quantity the view model holds for it. Every quantity change, from a row click,
 * a stepper or the context menu, goes through SetCount. SetCount writes to the view model, copies
 * the stored count back onto matching rows and redraws the count and total header. Reload rebuilds
 * all rows and groups on construction, on activation and on every search keystroke. Done and
 * commit only pop this step, while the create buttons push a quick-item step onto the same host.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bills.App.DesignSystem;
using Bills.App.ViewModels.Invoices;
using Bills.Core.Data;
using Bills.Core.Services;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;

namespace Bills.App.Views.Invoices;

/// <summary>The item picker step: the grouped item list with quantity steppers; reads and writes the VM's
/// counts directly, so the cart count/total always reflect the selection.</summary>
public sealed partial class InvoiceItemPickerView : UserControl, IEditorScreen
{
    private readonly InvoiceEditorDialog _host;
    private readonly InvoiceEditorViewModel _viewModel;
    /// <summary>
    /// Flat list of the rows now shown; SetCount scans it, and each Reload replaces it wholesale.
    /// </summary>
    private List<ItemPickRow> _rows = [];

    internal InvoiceItemPickerView(InvoiceEditorDialog host)
    {
        _host = host;
        _viewModel = host.ViewModel;
        InitializeComponent();
        ItemList.ContextRequested += OnListContextRequested;
        // Each group's header text comes from its letter key; anything that is not an
        // ItemPickGroup gets empty strings.
        GroupHeaders.Attach(ItemList, g => (g is ItemPickGroup group ? group.Key : "", ""));
        Reload();
    }

    public void OnActivated()
    {
        // Reloads each time the step is shown, so the list matches the current items and counts.
        Reload();
        SearchBox.Focus(FocusState.Programmatic);
    }

    /// <summary>The Done footer (via the host command bar): popping this step is the commit — the counts are
    /// already live in the VM.</summary>
    public void OnCommit() => _host.Pop();

    private void Reload()
    {
        var search = SearchBox.Text ?? "";
        var company = _viewModel.Company;
        var vat = _viewModel.VatIncluded;
        List<ItemPickGroup> groups;
        try
        {
            var items = ItemService.ForActiveCompany(search, false, default, _viewModel.LineGuids);
            // Each row starts from the view model's count and gets SetCount as its callback, so
            // stepper changes route back here.
            _rows = items.Select(i => new ItemPickRow(i, company, vat, _viewModel.CountOf(i.Guid), SetCount)).ToList();
            // Sections reuse these same row objects by Guid. A duplicate Guid makes ToDictionary
            // throw, which lands in the catch and leaves the list empty.
            var byGuid = _rows.ToDictionary(r => r.Guid);
            groups = ItemService.LetterSections(items)
                .Select(s => new ItemPickGroup(s.Key, s.Items.Select(i => byGuid[i.Guid]))).ToList();
        }
        catch (Exception ex)
        {
            AppLog.Error("Item picker load failed", ex);
            _rows = [];
            groups = [];
        }
        GroupedItems.Source = groups;
        ItemList.ItemsSource = GroupedItems.View;
        var empty = groups.Count == 0;
        // Whitespace-only search counts as empty, so "  " shows "Nothing here...".
        Empty.Title = search.Trim() == "" ? "Nothing here..." : $"No items matching '{search}'";
        Empty.Visibility = empty ? Visibility.Visible : Visibility.Collapsed;
        ItemList.Visibility = empty ? Visibility.Collapsed : Visibility.Visible;
        UpdateSummary();
    }

    /// <summary>Every quantity change (the steppers, row clicks and Set/Remove) funnels through the
    /// VM's SetCount, then refreshes every row's count so none can drift out of sync.</summary>
    private void SetCount(string guid, int count)
    {
        _viewModel.SetCount(guid, count);
        // Reads the stored value back rather than using count, so rows show whatever the view
        // model kept.
        var q = _viewModel.CountOf(guid);
        foreach (var row in _rows)
            if (row.Guid == guid) row.Count = q;
        UpdateSummary();
    }

    private void UpdateSummary()
    {
        var qty = _viewModel.TotalQuantity;
        CountText.Text = qty == 0 ? "No Items" : $"{qty} Items";
        TotalText.Text = CompanyFormatter.Money(_viewModel.Company, _viewModel.DisplayedTotal());
        CartIcon.Foreground = Ds.Brush(qty > 0 ? "AccentTextFillColorPrimaryBrush" : "TextFillColorSecondaryBrush", this);
    }

    private void OnSearchChanged(AutoSuggestBox sender, AutoSuggestBoxTextChangedEventArgs e) => Reload();

    private void OnDoneClick(object sender, RoutedEventArgs e) => _host.Pop();

    private void OnCreateItemClick(object sender, RoutedEventArgs e) => _host.Push(new InvoiceQuickItemView(_host));

    /// <summary>Clicking a row adds one.</summary>
    private void OnItemClick(object sender, ItemClickEventArgs e)
    {
        // Adds one to the current count, so a row at 2 becomes 3.
        if (e.ClickedItem is ItemPickRow row) SetCount(row.Guid, row.Count + 1);
    }

    private void OnListContextRequested(UIElement sender, ContextRequestedEventArgs args)
    {
        // Clicks that are not on a row return without handling the event.
        if ((args.OriginalSource as FrameworkElement)?.DataContext is not ItemPickRow row) return;
        args.Handled = true;
        var flyout = new MenuFlyout();
        var setQty = new MenuFlyoutItem { Text = "Set Quantity", Icon = new FontIcon { Glyph = "\uE8EF" } };
        setQty.Click += async (_, _) =>
        {
            var text = await _host.PromptAsync("Quantity", row.Name, "0",
                row.Count > 0 ? row.Count.ToString() : "", "Set");
            // A null result means the prompt was dismissed, so the count stays as it was.
            if (text == null) return;
            // Unparsable text sets 0, so entering "abc" removes the item.
            SetCount(row.Guid, int.TryParse(text.Trim(), out var q) ? q : 0);
        };
        flyout.Items.Add(setQty);
        if (row.Count > 0)
        {
            var remove = new MenuFlyoutItem { Text = "Remove", Icon = new FontIcon { Glyph = "\uE738" } };
            remove.Click += (_, _) => SetCount(row.Guid, 0);
            flyout.Items.Add(remove);
        }

        var target = args.OriginalSource as FrameworkElement ?? ItemList;
        // A position exists for pointer requests; otherwise the flyout opens at the target's
        // default placement.
        if (args.TryGetPosition(target, out var point))
            flyout.ShowAt(target, new FlyoutShowOptions { Position = point });
        else
            flyout.ShowAt(target);
    }
}
