/*
 * Shows a header strip: the title is always shown, and the caption and glyph are collapsed when
 * empty. All three string properties share one change callback that rewrites every value onto the
 * named XAML elements. The constructor applies the values once so the defaults take effect.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace Bills.App.Views.Reports;

/// <summary>
/// A small header strip: icon + title + caption. The icon and caption collapse when empty.
/// </summary>
public sealed partial class ReportCardHeader : UserControl
{
    /// <summary>
    /// Apply must follow InitializeComponent, which assigns the named element fields it writes to.
    /// </summary>
    public ReportCardHeader() { InitializeComponent(); Apply(); }

    /// <summary>
    /// Each property defaults to an empty string and uses OnChanged, so changing any one refreshes
    /// all three elements.
    /// </summary>
    public static readonly DependencyProperty TitleProperty =
        Microsoft.UI.Xaml.DependencyProperty.Register(nameof(Title), typeof(string), typeof(ReportCardHeader),
            new Microsoft.UI.Xaml.PropertyMetadata("", new Microsoft.UI.Xaml.PropertyChangedCallback(OnChanged)));
    public static readonly DependencyProperty CaptionProperty =
        Microsoft.UI.Xaml.DependencyProperty.Register(nameof(Caption), typeof(string), typeof(ReportCardHeader),
            new Microsoft.UI.Xaml.PropertyMetadata("", new Microsoft.UI.Xaml.PropertyChangedCallback(OnChanged)));
    public static readonly DependencyProperty GlyphProperty =
        Microsoft.UI.Xaml.DependencyProperty.Register(nameof(Glyph), typeof(string), typeof(ReportCardHeader),
            new Microsoft.UI.Xaml.PropertyMetadata("", new Microsoft.UI.Xaml.PropertyChangedCallback(OnChanged)));

    /// <summary>
    /// Getters fall back to an empty string when null was stored.
    /// </summary>
    public string Title { get => (string)(GetValue(TitleProperty) ?? ""); set => SetValue(TitleProperty, value); }
    public string Caption { get => (string)(GetValue(CaptionProperty) ?? ""); set => SetValue(CaptionProperty, value); }
    public string Glyph { get => (string)(GetValue(GlyphProperty) ?? ""); set => SetValue(GlyphProperty, value); }

    private static void OnChanged(DependencyObject d, Microsoft.UI.Xaml.DependencyPropertyChangedEventArgs e) => ((ReportCardHeader)d).Apply();

    private void Apply()
    {
        HeaderTitle.Text = Title;
        HeaderCaption.Text = Caption;
        // Collapsed removes the caption from layout, so it then takes no space.
        HeaderCaption.Visibility = string.IsNullOrEmpty(Caption) ? Microsoft.UI.Xaml.Visibility.Collapsed : Microsoft.UI.Xaml.Visibility.Visible;
        HeaderGlyph.Glyph = Glyph;
        HeaderGlyph.Visibility = string.IsNullOrEmpty(Glyph) ? Microsoft.UI.Xaml.Visibility.Collapsed : Microsoft.UI.Xaml.Visibility.Visible;
    }
}
