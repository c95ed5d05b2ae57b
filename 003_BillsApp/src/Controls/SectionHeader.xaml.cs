/*
 * Shows a heading with an optional note pinned to the right. Any change to Text or Trailing reruns
 * Apply, which rewrites both text blocks.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace Bills.App.Controls;

public sealed partial class SectionHeader : UserControl
{
    public static readonly DependencyProperty TextProperty =
        DependencyProperty.Register(nameof(Text), typeof(string), typeof(SectionHeader),
            new PropertyMetadata(string.Empty, OnChanged));

    public static readonly DependencyProperty TrailingProperty =
        DependencyProperty.Register(nameof(Trailing), typeof(string), typeof(SectionHeader),
            new PropertyMetadata(string.Empty, OnChanged));

    public SectionHeader()
    {
        InitializeComponent();
        // Needed because default values raise no change callback, so an empty Trailing is
        // collapsed here first.
        Apply();
    }

    public string Text { get => (string?)GetValue(TextProperty) ?? ""; set => SetValue(TextProperty, value); }
    public string Trailing { get => (string?)GetValue(TrailingProperty) ?? ""; set => SetValue(TrailingProperty, value); }

    private static void OnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        => ((SectionHeader)d).Apply();

    private void Apply()
    {
        HeaderText.Text = Text;
        TrailingText.Text = Trailing;
        // A null or empty Trailing collapses the note, leaving the whole first column to the
        // heading.
        TrailingText.Visibility = string.IsNullOrEmpty(Trailing) ? Visibility.Collapsed : Visibility.Visible;
    }
}
