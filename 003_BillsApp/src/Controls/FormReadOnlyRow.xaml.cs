using Bills.App.DesignSystem;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Documents;

namespace Bills.App.Controls;

/// <summary>
/// A non-interactive row: a fixed label title and a value. The value's color
/// comes from <see cref="ValueBrush"/> (or a design-system key via
/// <see cref="ValueBrushKey"/>) and is re-resolved on theme changes.
/// </summary>
public sealed partial class FormReadOnlyRow : UserControl
{
    public static readonly DependencyProperty LabelProperty =
        DependencyProperty.Register(nameof(Label), typeof(string), typeof(FormReadOnlyRow),
            new PropertyMetadata("", OnChanged));

    public static readonly DependencyProperty ValueProperty =
        DependencyProperty.Register(nameof(Value), typeof(string), typeof(FormReadOnlyRow),
            new PropertyMetadata("", OnChanged));

    public static readonly DependencyProperty ValueBrushProperty =
        DependencyProperty.Register(nameof(ValueBrush), typeof(Brush), typeof(FormReadOnlyRow),
            new PropertyMetadata(null, OnChanged));

    public static readonly DependencyProperty ValueBrushKeyProperty =
        DependencyProperty.Register(nameof(ValueBrushKey), typeof(string), typeof(FormReadOnlyRow),
            new PropertyMetadata("", OnChanged));

    public static readonly DependencyProperty IsTabularProperty =
        DependencyProperty.Register(nameof(IsTabular), typeof(bool), typeof(FormReadOnlyRow),
            new PropertyMetadata(true, OnChanged));

    public FormReadOnlyRow()
    {
        InitializeComponent();
        // Re-resolve on theme flip so the value brush follows the app theme.
        ActualThemeChanged += (_, _) => Apply();
        Apply();
    }

    public string Label { get => (string?)GetValue(LabelProperty) ?? ""; set => SetValue(LabelProperty, value); }
    public string Value { get => (string?)GetValue(ValueProperty) ?? ""; set => SetValue(ValueProperty, value); }
    public Brush? ValueBrush { get => (Brush?)GetValue(ValueBrushProperty); set => SetValue(ValueBrushProperty, value); }
    public string ValueBrushKey { get => (string?)GetValue(ValueBrushKeyProperty) ?? ""; set => SetValue(ValueBrushKeyProperty, value); }
    public bool IsTabular { get => (bool)GetValue(IsTabularProperty); set => SetValue(IsTabularProperty, value); }

    static void OnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) => ((FormReadOnlyRow)d).Apply();

    void Apply()
    {
        LabelText.Text = Label;
        ValueText.Text = Value;

        ValueText.Foreground = ValueBrushKey != "" ? Ds.Brush(ValueBrushKey, this) : ValueBrush ?? Ds.Brush("TextFillColorPrimaryBrush", this);

        // Table-aligned numbers: tabular figures line up in a column
        // without the caller passing a formatted-to-width string.
        Typography.SetNumeralAlignment(ValueText, IsTabular ? Microsoft.UI.Xaml.FontNumeralAlignment.Tabular : Microsoft.UI.Xaml.FontNumeralAlignment.Normal);
    }
}
