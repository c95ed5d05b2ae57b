/*
 * Mirrors a multi-line TextBox into the bindable Text, comparing both sides with line endings
 * normalised so CR, CRLF and LF count as equal. Text set from outside is copied into the box only
 * when it really differs, and typing writes the LF-only form back to Text and raises TextEdited.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;

namespace Bills.App.Controls;

public sealed partial class FormMultilineRow
{
    public static readonly DependencyProperty TextProperty =
        DependencyProperty.Register(nameof(Text), typeof(string), typeof(FormMultilineRow), new PropertyMetadata("", OnTextChanged));

    public static readonly DependencyProperty PlaceholderTextProperty =
        DependencyProperty.Register(nameof(PlaceholderText), typeof(string), typeof(FormMultilineRow), new PropertyMetadata("", OnChanged));

    public static readonly DependencyProperty MinBoxHeightProperty =
        DependencyProperty.Register(nameof(MinBoxHeight), typeof(double), typeof(FormMultilineRow), new PropertyMetadata(150d, OnChanged));

    public event EventHandler<string>? TextEdited;

    public FormMultilineRow()
    {
        InitializeComponent();
        Apply();
    }

    public string Text
    {
        get => (string)(GetValue(TextProperty) ?? "");
        set => SetValue(TextProperty, value);
    }

    public string PlaceholderText
    {
        get => (string)(GetValue(PlaceholderTextProperty) ?? "");
        set => SetValue(PlaceholderTextProperty, value);
    }

    public double MinBoxHeight
    {
        get => (double)GetValue(MinBoxHeightProperty);
        set => SetValue(MinBoxHeightProperty, value);
    }

    public TextBox TextBox => Box;

    private static void OnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) =>
        ((FormMultilineRow)d).Apply();

    private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var self = (FormMultilineRow)d;
        var v = e.NewValue as string ?? "";
        // Writes v as given, not normalised; skipping equal content avoids rewriting the box with
        // text it already shows.
        if (Normalise(self.Box.Text) != Normalise(v)) self.Box.Text = v;
    }

    private void Apply()
    {
        Box.PlaceholderText = PlaceholderText;
        Box.MinHeight = MinBoxHeight;
        // The placeholder also serves as the box's accessible name.
        AutomationProperties.SetName(Box, PlaceholderText);
    }

    private void OnBoxTextChanged(object sender, TextChangedEventArgs e)
    {
        // The WinRT TextBox reports newlines as CR on some paths; normalise so a CR-terminated
        // copy doesn't mark the item dirty with no visible change.
        var normalised = Normalise(Box.Text);
        // Text changes only when content differs beyond line endings, so "a\r\nb" in the box
        // leaves a Text of "a\nb" untouched.
        if (Normalise(Text) != normalised) Text = normalised;
        // Raised on every box change, even when Text was left as it was.
        TextEdited?.Invoke(this, normalised);
    }

    /// <summary>
    /// CRLF is replaced before lone CR so each pair becomes one LF, not two: "a\r\nb\rc" gives
    /// "a\nb\nc".
    /// </summary>
    private static string Normalise(string? s) => (s ?? "").Replace("\r\n", "\n").Replace('\r', '\n');
}
