/*
 * Links a ToggleSwitch and the IsOn dependency property in both directions, and shows a title with
 * an optional subtitle. OnIsOnChanged and OnToggled share the _syncing flag. Whichever handler
 * starts a copy sets the flag, so the echo that reaches the other handler returns at once. Toggled
 * is raised only from OnToggled, outside an IsOn update.
 */
using Bills.App.DesignSystem;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;

namespace Bills.App.Controls;

/// <summary>
/// Form row for a boolean preference: a <see cref="ToggleSwitch"/> with a title
/// and an optional subtitle.
/// </summary>
public sealed partial class FormToggleRow : UserControl
{
    public static readonly DependencyProperty TitleProperty =
        DependencyProperty.Register(nameof(Title), typeof(string), typeof(FormToggleRow), new PropertyMetadata("", OnChanged));
    public static readonly DependencyProperty SubtitleProperty =
        DependencyProperty.Register(nameof(Subtitle), typeof(string), typeof(FormToggleRow), new PropertyMetadata("", OnChanged));
    public static readonly DependencyProperty IsOnProperty =
        DependencyProperty.Register(nameof(IsOn), typeof(bool), typeof(FormToggleRow),
            new PropertyMetadata(false, OnIsOnChanged));

    /// <summary>
    /// This flag is true while one side is copying its value into the other. Both sync handlers
    /// check it first and return, which breaks the IsOn-to-switch loop.
    /// </summary>
    bool _syncing;

    public FormToggleRow()
    {
        InitializeComponent();
        // Sets the title and subtitle once, since default values fire no change callback. IsOn's
        // default of false is not pushed to the switch here.
        Apply();
    }

    public string Title { get => (string?)GetValue(TitleProperty) ?? ""; set => SetValue(TitleProperty, value); }
    public string Subtitle { get => (string?)GetValue(SubtitleProperty) ?? ""; set => SetValue(SubtitleProperty, value); }
    public bool IsOn { get => (bool)GetValue(IsOnProperty); set => SetValue(IsOnProperty, value); }

    static void OnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) => ((FormToggleRow)d).Apply();

    static void OnIsOnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var self = (FormToggleRow)d;
        if (self._syncing) return;
        self._syncing = true;
        // The finally block clears the flag even if setting the switch throws. Otherwise every
        // later sync would be skipped.
        try { self.Switch.IsOn = (bool)e.NewValue; }
        finally { self._syncing = false; }
    }

    void Apply()
    {
        TitleText.Text = Title;
        SubtitleText.Text = Subtitle;
        SubtitleText.Visibility = string.IsNullOrEmpty(Subtitle) ? Visibility.Collapsed : Visibility.Visible;
        // Only the title becomes the switch's accessible name; the subtitle is left out.
        AutomationProperties.SetName(Switch, Title);
    }

    void OnToggled(object sender, RoutedEventArgs e)
    {
        if (_syncing) return;
        _syncing = true;
        try { IsOn = Switch.IsOn; }
        finally { _syncing = false; }
        // Toggled is raised after the flag is cleared and carries the switch's state, which now
        // equals IsOn.
        Toggled?.Invoke(this, Switch.IsOn);
    }

    public event EventHandler<bool>? Toggled;
}
