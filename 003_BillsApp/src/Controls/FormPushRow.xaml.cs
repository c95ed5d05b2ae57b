/*
 * Shows a clickable row whose text comes from dependency properties. Apply copies those properties
 * into the named XAML elements, and it runs at construction, on any change to title, subtitle,
 * value or error flag, and on each theme change. A click runs the bound command if it accepts the
 * current parameter, then raises Click either way. Command and CommandParameter are read only at
 * click time.
 */
using System.Windows.Input;
using Bills.App.DesignSystem;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;

namespace Bills.App.Controls;

/// <summary>
/// Form row that acts as a button, showing a title, an optional subtitle and an
/// optional value. <see cref="IsError"/> colors the value red for emphasis.
/// </summary>
public sealed partial class FormPushRow : UserControl
{
    /// <summary>
    /// Title, Subtitle, Value and IsError all share OnChanged, so any one change reruns all of
    /// Apply. The empty-string defaults leave the subtitle and value collapsed until a caller sets
    /// them.
    /// </summary>
    public static readonly DependencyProperty TitleProperty =
        DependencyProperty.Register(nameof(Title), typeof(string), typeof(FormPushRow), new PropertyMetadata("", OnChanged));
    public static readonly DependencyProperty SubtitleProperty =
        DependencyProperty.Register(nameof(Subtitle), typeof(string), typeof(FormPushRow), new PropertyMetadata("", OnChanged));
    public static readonly DependencyProperty ValueProperty =
        DependencyProperty.Register(nameof(Value), typeof(string), typeof(FormPushRow), new PropertyMetadata("", OnChanged));
    public static readonly DependencyProperty IsErrorProperty =
        DependencyProperty.Register(nameof(IsError), typeof(bool), typeof(FormPushRow), new PropertyMetadata(false, OnChanged));
    /// <summary>
    /// Command and its parameter have no change callback because nothing on screen shows them.
    /// OnRowClick reads both fresh on every click.
    /// </summary>
    public static readonly DependencyProperty CommandProperty =
        DependencyProperty.Register(nameof(Command), typeof(ICommand), typeof(FormPushRow), new PropertyMetadata(null));
    public static readonly DependencyProperty CommandParameterProperty =
        DependencyProperty.Register(nameof(CommandParameter), typeof(object), typeof(FormPushRow), new PropertyMetadata(null));

    public FormPushRow()
    {
        InitializeComponent();
        // Reruns Apply on a theme flip so the value foreground is set again under the new theme.
        ActualThemeChanged += (_, _) => Apply();
        // Default values fire no change callback, so this first pass fills the elements before any
        // property is set.
        Apply();
    }

    /// <summary>
    /// A binding that pushes null reads back as "", so Apply and the automation name never get
    /// null.
    /// </summary>
    public string Title { get => (string?)GetValue(TitleProperty) ?? ""; set => SetValue(TitleProperty, value); }
    public string Subtitle { get => (string?)GetValue(SubtitleProperty) ?? ""; set => SetValue(SubtitleProperty, value); }
    public string Value { get => (string?)GetValue(ValueProperty) ?? ""; set => SetValue(ValueProperty, value); }
    public bool IsError { get => (bool)GetValue(IsErrorProperty); set => SetValue(IsErrorProperty, value); }
    public ICommand? Command { get => (ICommand?)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
    public object? CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }

    static void OnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) => ((FormPushRow)d).Apply();

    void Apply()
    {
        TitleText.Text = Title;
        SubtitleText.Text = Subtitle;
        SubtitleText.Visibility = string.IsNullOrEmpty(Subtitle) ? Visibility.Collapsed : Visibility.Visible;
        ValueText.Text = Value;
        ValueText.Visibility = string.IsNullOrEmpty(Value) ? Visibility.Collapsed : Visibility.Visible;
        ValueText.Foreground = Ds.Brush(IsError ? "DsNegativeBrush" : "TextFillColorSecondaryBrush", this);
        // The accessible name includes the value when there is one. For example, Title "Currency"
        // with Value "EUR" gives "Currency, EUR", and an empty Value gives just "Currency".
        AutomationProperties.SetName(RowButton, string.IsNullOrEmpty(Value) ? Title : $"{Title}, {Value}");
    }

    void OnRowClick(object sender, RoutedEventArgs e)
    {
        var param = CommandParameter;
        // The command runs only if CanExecute accepts the same parameter that Execute then gets. A
        // missing or refusing command still lets Click fire on the next line.
        if (Command is { } cmd && cmd.CanExecute(param)) cmd.Execute(param);
        Click?.Invoke(this, e);
    }

    public event RoutedEventHandler? Click;
}
