/*
 * Renders one toggle button per ChipItem in ItemsSource and keeps checked only the chips whose key
 * matches SelectedKey. When ItemsSource changes, the collection-change subscription moves to the
 * new value and the chips are rebuilt. Any change in an observable source rebuilds every chip. A
 * tap sets SelectedKey, re-syncs the checks and then raises ChipClicked.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Bills.App.DesignSystem;

namespace Bills.App.Controls;

/// <summary>One segment of a <see cref="FilterChips"/> control — a stable key and its label.</summary>
public sealed record ChipItem(string Key, string Label);

/// <summary>
/// Compact single-select filter chips.
/// </summary>
public sealed partial class FilterChips : UserControl
{
    public static readonly DependencyProperty ItemsSourceProperty =
        DependencyProperty.Register(nameof(ItemsSource), typeof(object), typeof(FilterChips),
            new PropertyMetadata(null, OnItemsSourceChanged));

    public static readonly DependencyProperty SelectedKeyProperty =
        DependencyProperty.Register(nameof(SelectedKey), typeof(string), typeof(FilterChips),
            new PropertyMetadata(null, OnSelectedKeyChanged));

    /// <summary>Raised when a chip is tapped (after <see cref="SelectedKey"/> is updated).</summary>
    public event EventHandler<ChipItem>? ChipClicked;

    /// <summary>
    /// Pairs each rendered chip with its item, so SyncChecked can compare keys without reading Tag
    /// back.
    /// </summary>
    private readonly List<(ChipItem Item, ToggleButton Chip)> _chips = new();

    public FilterChips()
    {
        InitializeComponent();
        // Unloaded lets go of an observable source that outlives the control; Loaded takes it up again.
        Loaded += (_, _) =>
        {
            if (ItemsSource is INotifyCollectionChanged src)
            {
                src.CollectionChanged -= OnCollectionChanged;
                src.CollectionChanged += OnCollectionChanged;
            }
            Rebuild();
        };
        Unloaded += (_, _) =>
        {
            if (ItemsSource is INotifyCollectionChanged src)
                src.CollectionChanged -= OnCollectionChanged;
        };
    }

    /// <summary>Sequence of <see cref="ChipItem"/> to render. Re-renders when it changes.</summary>
    public object? ItemsSource { get => GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }

    /// <summary>Key of the currently selected chip.</summary>
    public string? SelectedKey { get => (string?)GetValue(SelectedKeyProperty); set => SetValue(SelectedKeyProperty, value); }

    private static void OnItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var c = (FilterChips)d;
        // Unhooking the old collection stops it from rebuilding this control after it has been
        // replaced.
        if (e.OldValue is INotifyCollectionChanged oldN)
            oldN.CollectionChanged -= c.OnCollectionChanged;
        if (e.NewValue is INotifyCollectionChanged newN)
            newN.CollectionChanged += c.OnCollectionChanged;
        c.Rebuild();
    }

    private static void OnSelectedKeyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        ((FilterChips)d).SyncChecked();
    }

    private void OnCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e) => Rebuild();

    private void Rebuild()
    {
        ChipsPanel.Children.Clear();
        _chips.Clear();

        // A null or non-enumerable source leaves the panel empty, and entries that are not
        // ChipItem are skipped.
        if (ItemsSource is not IEnumerable items)
            return;

        var chipStyle = Ds.Style("DsFilterChipStyle");

        foreach (var obj in items)
        {
            if (obj is not ChipItem item)
                continue;

            var chip = new ToggleButton
            {
                Content = item.Label,
                Tag = item.Key,
            };
            if (chipStyle is not null)
                chip.Style = chipStyle;

            chip.Click += (_, _) =>
            {
                // ToggleButton flips its own IsChecked on click. When the tapped chip was already
                // selected, the key does not change and no change callback fires, so SyncChecked
                // is called directly to check it again.
                SelectedKey = item.Key;
                SyncChecked();
                ChipClicked?.Invoke(this, item);
            };

            _chips.Add((item, chip));
            ChipsPanel.Children.Add(chip);
        }

        // Re-applies the selection after a rebuild, so a SelectedKey set before ItemsSource still
        // shows.
        SyncChecked();
    }

    private void SyncChecked()
    {
        string? selected = SelectedKey;
        foreach (var (item, chip) in _chips)
            chip.IsChecked = string.Equals(item.Key, selected, StringComparison.Ordinal);
    }
}
