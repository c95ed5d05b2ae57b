/*
 * Draws one settings row as a button with an optional icon, subtitle, chevron and switch. Apply
 * redraws all of it whenever a shown property or the theme changes. IsOn and the inner switch are
 * kept in step in both directions, and the _suppressToggle flag stops each side from echoing the
 * other's change. Toggled reports only changes that start in the switch.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;

using Bills.App.DesignSystem;

namespace Bills.App.Views.Settings;

/// <summary>A full-width settings row: leading glyph, title + subtitle, and either an
/// optional chevron (navigation row) or an inline <see cref="ToggleSwitch"/> (toggle row).</summary>
public sealed partial class SettingsRow : UserControl
{
    public static readonly DependencyProperty GlyphProperty = DependencyProperty.Register(
        nameof(Glyph), typeof(string), typeof(SettingsRow), new PropertyMetadata("", OnChanged));

    public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(
        nameof(Title), typeof(string), typeof(SettingsRow), new PropertyMetadata("", OnChanged));

    public static readonly DependencyProperty SubtitleProperty = DependencyProperty.Register(
        nameof(Subtitle), typeof(string), typeof(SettingsRow), new PropertyMetadata("", OnChanged));

    public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register(
        nameof(IsSelected), typeof(bool), typeof(SettingsRow), new PropertyMetadata(false, OnChanged));

    public static readonly DependencyProperty ShowChevronProperty = DependencyProperty.Register(
        nameof(ShowChevron), typeof(bool), typeof(SettingsRow), new PropertyMetadata(true, OnChanged));

    public static readonly DependencyProperty HasToggleProperty = DependencyProperty.Register(
        nameof(HasToggle), typeof(bool), typeof(SettingsRow), new PropertyMetadata(false, OnChanged));

    public static readonly DependencyProperty IsOnProperty = DependencyProperty.Register(
        nameof(IsOn), typeof(bool), typeof(SettingsRow), new PropertyMetadata(false, OnIsOnChanged));

    /// <summary>
    /// Set while one side of the IsOn/switch pair writes to the other, so the change notification
    /// that follows is ignored rather than bounced back.
    /// </summary>
    private bool _suppressToggle;

    public SettingsRow()
    {
        InitializeComponent();
        // Brushes are looked up against the current theme, so they are looked up again whenever
        // the theme changes.
        ActualThemeChanged += (_, _) => Apply();
        // Property callbacks fire only on changes, so defaults such as ShowChevron being true are
        // applied once here, after InitializeComponent has created the named elements.
        Apply();
    }

    public event RoutedEventHandler? Click;
    public event EventHandler<bool>? Toggled;

    /// <summary>
    /// A null set on the property reads back as empty, so Apply treats it as a missing glyph and
    /// collapses the icon.
    /// </summary>
    public string Glyph { get => (string)GetValue(GlyphProperty) ?? ""; set => SetValue(GlyphProperty, value); }

    public string Title { get => (string)GetValue(TitleProperty) ?? ""; set => SetValue(TitleProperty, value); }

    public string Subtitle { get => (string)GetValue(SubtitleProperty) ?? ""; set => SetValue(SubtitleProperty, value); }

    public bool IsSelected { get => (bool)GetValue(IsSelectedProperty); set => SetValue(IsSelectedProperty, value); }

    public bool ShowChevron { get => (bool)GetValue(ShowChevronProperty); set => SetValue(ShowChevronProperty, value); }

    public bool HasToggle { get => (bool)GetValue(HasToggleProperty); set => SetValue(HasToggleProperty, value); }

    public bool IsOn { get => (bool)GetValue(IsOnProperty); set => SetValue(IsOnProperty, value); }

    private static void OnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) =>
        ((SettingsRow)d).Apply();

    private static void OnIsOnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var r = (SettingsRow)d;
        var value = (bool)e.NewValue;
        // Returns early when the switch already holds the value, which is the case when OnToggled
        // itself set IsOn.
        if (r.Switch.IsOn == value) return;
        r._suppressToggle = true;
        try { r.Switch.IsOn = value; } finally { r._suppressToggle = false; }
    }

    private void Apply()
    {
        Icon.Glyph = Glyph;
        Icon.Visibility = string.IsNullOrEmpty(Glyph) ? Visibility.Collapsed : Visibility.Visible;
        TitleText.Text = Title;
        SubtitleText.Text = Subtitle;
        SubtitleText.Visibility = string.IsNullOrEmpty(Subtitle) ? Visibility.Collapsed : Visibility.Visible;

        // A toggle row never shows the chevron, even when ShowChevron is true.
        Chevron.Visibility = ShowChevron && !HasToggle ? Visibility.Visible : Visibility.Collapsed;
        Switch.Visibility = HasToggle ? Visibility.Visible : Visibility.Collapsed;

        Grid.SetColumnSpan(RowButton, HasToggle ? 1 : 2);
        if (HasToggle)
        {
            Grid.SetColumnSpan(RowButton, 2);
            RowButton.Padding = new Thickness(16, 12, 72, 12);
        }

        RowButton.BorderBrush = IsSelected
            ? Ds.Brush("AccentFillColorDefaultBrush", this)
            : Ds.Brush("CardStrokeColorDefaultBrush", this);
        RowButton.Background = IsSelected
            ? Ds.Brush("CardBackgroundFillColorSecondaryBrush", this)
            : Ds.Brush("CardBackgroundFillColorDefaultBrush", this);

        // Screen readers get the title, subtitle and selection state from the row, and the switch
        // is named with the title as well.
        AutomationProperties.SetName(RowButton, Title);
        AutomationProperties.SetHelpText(RowButton, Subtitle);
        AutomationProperties.SetItemStatus(RowButton, IsSelected ? "Selected" : "");
        AutomationProperties.SetName(Switch, Title);
    }

    private void OnRowClick(object? sender, RoutedEventArgs e)
    {
        if (HasToggle)
        {
            // Clicking a toggle row flips the switch and returns without raising Click.
            Switch.IsOn = !Switch.IsOn;
            return;
        }
        Click?.Invoke(this, e);
    }

    private void OnToggled(object? sender, RoutedEventArgs e)
    {
        // Returns when the switch was changed through IsOn from code, so no Toggled event is
        // raised for that change.
        if (_suppressToggle) return;
        var value = Switch.IsOn;
        _suppressToggle = true;
        // Writing IsOn runs OnIsOnChanged, which finds the switch already matching and leaves it
        // alone.
        try { IsOn = value; } finally { _suppressToggle = false; }
        Toggled?.Invoke(this, value);
    }
}
