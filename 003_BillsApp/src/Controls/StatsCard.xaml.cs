/*
 * Renders a titled card of label/value lines built in code from StatRow items. Every trigger
 * clears the panel and rebuilds all lines, so no row state survives a rebuild. The triggers are a
 * new ItemsSource, a change inside an observable source, or a theme switch. Brushes are looked up
 * while building, which is why a theme switch must rebuild too.
 */
using System.Collections;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Ds = Bills.App.DesignSystem.Ds;

namespace Bills.App.Controls;

/// <summary>A label/value row; <c>ValueBrushKey</c>, when set, names the brush resource for the value.</summary>
public sealed record StatRow(string Label, string Value, Brush? ValueBrush = null, string? ValueBrushKey = null);

/// <summary>
/// Card with a caption and an <see cref="ItemsSource"/> of <see cref="StatRow"/>s, rendered as a
/// label / right-aligned tabular value grid. Rebuilds rows on item collection changes.
/// </summary>
public sealed partial class StatsCard : UserControl
{
    public static readonly DependencyProperty TitleProperty =
        DependencyProperty.Register(nameof(Title), typeof(string), typeof(StatsCard),
            new PropertyMetadata(string.Empty, (d, _) => ((StatsCard)d).ApplyTitle()));

    public static readonly DependencyProperty ItemsSourceProperty =
        DependencyProperty.Register(nameof(ItemsSource), typeof(object), typeof(StatsCard),
            new PropertyMetadata(null, OnItemsSourceChanged));

    public StatsCard()
    {
        InitializeComponent();
        // Without this, rows would keep the brushes chosen under the previous theme.
        ActualThemeChanged += (_, _) => Rebuild();
        Loaded += (_, _) =>
        {
            if (ItemsSource is System.Collections.Specialized.INotifyCollectionChanged src)
            {
                src.CollectionChanged -= OnCollectionChanged;
                src.CollectionChanged += OnCollectionChanged;
            }
            Rebuild();
        };
        Unloaded += (_, _) =>
        {
            if (ItemsSource is System.Collections.Specialized.INotifyCollectionChanged src)
                src.CollectionChanged -= OnCollectionChanged;
        };
    }

    public string Title { get => (string?)GetValue(TitleProperty) ?? ""; set => SetValue(TitleProperty, value); }
    public object? ItemsSource { get => GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }

    private static void OnItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var c = (StatsCard)d;
        // Unhooking the old source stops a replaced collection from still driving rebuilds of this
        // card.
        if (e.OldValue is System.Collections.Specialized.INotifyCollectionChanged old)
            old.CollectionChanged -= c.OnCollectionChanged;
        if (e.NewValue is System.Collections.Specialized.INotifyCollectionChanged nw)
            nw.CollectionChanged += c.OnCollectionChanged;
        c.Rebuild();
    }

    private void OnCollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        => Rebuild();

    private void ApplyTitle() => TitleText.Text = Title;

    private void Rebuild()
    {
        RowsPanel.Children.Clear();
        // A null or non-enumerable ItemsSource leaves the panel empty after the clear above.
        if (ItemsSource is not IEnumerable items) return;
        foreach (var o in items)
        {
            // Items of any other type are ignored rather than failing the build.
            if (o is not StatRow row) continue;

            var rowGrid = new Grid { ColumnSpacing = 8 };
            // The star column lets the label take the remaining width and trim with an ellipsis,
            // while the Auto column keeps the value at full width on the right.
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var label = new TextBlock
            {
                Text = row.Label,
                Style = Ds.Style("BodyTextBlockStyle"),
                Foreground = Ds.Brush("TextFillColorSecondaryBrush", this),
                TextTrimming = TextTrimming.CharacterEllipsis,
                TextWrapping = TextWrapping.NoWrap,
                VerticalAlignment = VerticalAlignment.Center
            };
            var value = new TextBlock
            {
                Text = string.IsNullOrEmpty(row.Value) ? "—" : row.Value,
                Style = Ds.Style("BodyStrongTextBlockStyle"),
                Foreground = row.ValueBrushKey is not null
                    ? Ds.Brush(row.ValueBrushKey, this)
                    : (row.ValueBrush ?? Ds.Brush("TextFillColorPrimaryBrush", this)),
                TextWrapping = TextWrapping.NoWrap,
                VerticalAlignment = VerticalAlignment.Center
            };
            // One name on the row lets assistive tools read each line as a single item, such as
            // "Total: —" for Label "Total" and an empty Value. The two text blocks are set to Raw
            // so they are not read again.
            AutomationProperties.SetName(rowGrid, row.Label + ": " + value.Text);
            AutomationProperties.SetAccessibilityView(label, AccessibilityView.Raw);
            AutomationProperties.SetAccessibilityView(value, AccessibilityView.Raw);
            // Tabular numerals give every digit the same width, so amounts in the value column
            // line up.
            Microsoft.UI.Xaml.Documents.Typography.SetNumeralAlignment(value, FontNumeralAlignment.Tabular);
            Grid.SetColumn(value, 1);
            rowGrid.Children.Add(label);
            rowGrid.Children.Add(value);
            RowsPanel.Children.Add(rowGrid);
        }
    }
}
