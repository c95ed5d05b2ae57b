/*
 * Construction and any change to Title, ColorHex or Swatches call Apply, which throws away and
 * rebuilds every swatch button, so the ring always follows the current value. Clicking a swatch
 * only sets ColorHex, and the property callback then rebuilds the row.
 */
using Bills.App.DesignSystem;
using Bills.Core.Services;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;

namespace Bills.App.Views.Settings;

/// <summary>
/// A colour picked from a row of swatches; the chosen one is ringed. <see cref="ColorHex"/> is
/// the choice (bind it two-way); <see cref="Swatches"/> defaults to the company swatches.
/// </summary>
public sealed partial class BrandColourRow : UserControl
{
    public static readonly DependencyProperty TitleProperty =
        DependencyProperty.Register(nameof(Title), typeof(string), typeof(BrandColourRow), new PropertyMetadata("", OnChanged));
    public static readonly DependencyProperty ColorHexProperty =
        DependencyProperty.Register(nameof(ColorHex), typeof(string), typeof(BrandColourRow), new PropertyMetadata("", OnChanged));
    /// <summary>
    /// The default list is a single shared value for every row that does not set Swatches.
    /// </summary>
    public static readonly DependencyProperty SwatchesProperty =
        DependencyProperty.Register(nameof(Swatches), typeof(IReadOnlyList<string>), typeof(BrandColourRow),
            new PropertyMetadata(CompanyManager.SwatchHexes, OnChanged));

    public BrandColourRow()
    {
        InitializeComponent();
        // Property callbacks fire only on a change, so the defaults would never be drawn without
        // this first call.
        Apply();
    }

    public string Title { get => (string?)GetValue(TitleProperty) ?? ""; set => SetValue(TitleProperty, value); }
    public string ColorHex { get => (string?)GetValue(ColorHexProperty) ?? ""; set => SetValue(ColorHexProperty, value); }
    public IReadOnlyList<string> Swatches { get => (IReadOnlyList<string>?)GetValue(SwatchesProperty) ?? []; set => SetValue(SwatchesProperty, value); }

    private static void OnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) => ((BrandColourRow)d).Apply();

    private void Apply()
    {
        TitleText.Text = Title;
        SwatchPanel.Children.Clear();
        foreach (var hex in Swatches)
        {
            // Comparison ignores case, so "#1A2B3C" rings the swatch "#1a2b3c".
            var chosen = string.Equals(hex, ColorHex, StringComparison.OrdinalIgnoreCase);
            var swatch = new Button
            {
                Width = 28,
                Height = 28,
                Padding = new Thickness(0),
                CornerRadius = new CornerRadius(14),
                Background = new SolidColorBrush(Ds.Parse(hex)),
                BorderThickness = new Thickness(chosen ? 3 : 0),
                BorderBrush = Ds.Brush("TextFillColorPrimaryBrush", this),
            };
            // The screen-reader name carries the selection, because the ring is visual only.
            AutomationProperties.SetName(swatch, chosen ? hex + ", selected" : hex);
            var picked = hex;
            // This re-enters Apply through OnChanged, which replaces the button being clicked.
            swatch.Click += (_, _) => ColorHex = picked;
            SwatchPanel.Children.Add(swatch);
        }
    }
}
