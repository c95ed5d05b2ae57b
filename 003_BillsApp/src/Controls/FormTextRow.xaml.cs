/*
 * Wraps a labeled TextBox and keeps the Text dependency property and the inner Box's text in step
 * in both directions. OnTextChanged pushes outside changes into Box, and OnBoxTextChanged pushes
 * the box's text back into Text and raises TextEdited. Each side writes only when the strings
 * differ, which ends the round trip after one pass. Every other property goes through Apply, which
 * sets the label, placeholder, trailing unit, read-only state, keyboard scope and accessible name.
 * FormInput turns a scope name into an InputScope.
 */
using Bills.App.DesignSystem;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;

namespace Bills.App.Controls;

/// <summary>
/// Form row with a label, a text field and optional trailing unit text. The
/// <see cref="TextBox"/> is exposed for caret/focus management (insertions,
/// validation).
/// </summary>
public sealed partial class FormTextRow : UserControl
{
    public static readonly DependencyProperty LabelProperty =
        DependencyProperty.Register(nameof(Label), typeof(string), typeof(FormTextRow), new PropertyMetadata("", OnChanged));
    /// <summary>
    /// Text has its own callback instead of OnChanged, so a change to Text touches only the box and
    /// never reruns Apply.
    /// </summary>
    public static readonly DependencyProperty TextProperty =
        DependencyProperty.Register(nameof(Text), typeof(string), typeof(FormTextRow), new PropertyMetadata("", OnTextChanged));
    public static readonly DependencyProperty PlaceholderTextProperty =
        DependencyProperty.Register(nameof(PlaceholderText), typeof(string), typeof(FormTextRow), new PropertyMetadata("", OnChanged));
    public static readonly DependencyProperty TrailingTextProperty =
        DependencyProperty.Register(nameof(TrailingText), typeof(string), typeof(FormTextRow), new PropertyMetadata("", OnChanged));
    public static readonly DependencyProperty IsReadOnlyProperty =
        DependencyProperty.Register(nameof(IsReadOnly), typeof(bool), typeof(FormTextRow), new PropertyMetadata(false, OnChanged));
    public static readonly DependencyProperty InputScopeNameProperty =
        DependencyProperty.Register(nameof(InputScopeName), typeof(string), typeof(FormTextRow), new PropertyMetadata("", OnChanged));

    public FormTextRow()
    {
        InitializeComponent();
        // Default values fire no change callback, so this call fills the label, placeholder and
        // trailing unit once at construction.
        Apply();
    }

    public string Label { get => (string?)GetValue(LabelProperty) ?? ""; set => SetValue(LabelProperty, value); }
    public string Text { get => (string?)GetValue(TextProperty) ?? ""; set => SetValue(TextProperty, value); }
    public string PlaceholderText { get => (string?)GetValue(PlaceholderTextProperty) ?? ""; set => SetValue(PlaceholderTextProperty, value); }
    public string TrailingText { get => (string?)GetValue(TrailingTextProperty) ?? ""; set => SetValue(TrailingTextProperty, value); }
    public bool IsReadOnly { get => (bool)GetValue(IsReadOnlyProperty); set => SetValue(IsReadOnlyProperty, value); }
    public string InputScopeName { get => (string?)GetValue(InputScopeNameProperty) ?? ""; set => SetValue(InputScopeNameProperty, value); }

    /// <summary>The inner box, for caret/selection/focus management.</summary>
    public TextBox TextBox => Box;

    /// <summary>Focuses the inner box.</summary>
    public new bool Focus(FocusState state) => Box.Focus(state);

    static void OnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) => ((FormTextRow)d).Apply();

    static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var self = (FormTextRow)d;
        // A null new value becomes "", so it compares equal to an empty box.
        var newValue = e.NewValue as string ?? "";
        // Skipping equal text stops the loop. When the box's text was just copied into Text, this
        // callback finds the box already matching and does nothing.
        if (self.Box.Text != newValue) self.Box.Text = newValue;
    }

    void Apply()
    {
        LabelText.Text = Label;
        LabelText.Visibility = string.IsNullOrEmpty(Label) ? Visibility.Collapsed : Visibility.Visible;
        Box.PlaceholderText = PlaceholderText;
        TrailingLabel.Text = TrailingText;
        TrailingLabel.Visibility = string.IsNullOrEmpty(TrailingText) ? Visibility.Collapsed : Visibility.Visible;
        Box.IsReadOnly = IsReadOnly;
        // An empty or unrecognized scope name leaves the box's current InputScope unchanged.
        FormInput.ApplyInputScope(Box, InputScopeName);
        // An empty label falls back to the placeholder for the accessible name. For example, Label
        // "" with PlaceholderText "Amount" gives the name "Amount".
        AutomationProperties.SetName(Box, Label != "" ? Label : PlaceholderText);
    }

    void OnBoxTextChanged(object sender, TextChangedEventArgs e)
    {
        // Text is written only when it differs, but TextEdited is raised on every call, even when
        // Text already matched the box.
        if (Text != Box.Text) Text = Box.Text;
        TextEdited?.Invoke(this, Box.Text);
    }

    public event EventHandler<string>? TextEdited;
}

/// <summary>Shared text-input plumbing for the form text controls.</summary>
internal static class FormInput
{
    /// <summary>
    /// Assigns a soft-keyboard input scope from an <c>InputScopeNameValue</c> name
    /// (e.g. <c>"Url"</c>, <c>"Number"</c>). Bindable via <c>&lt;controls:FormTextRow
    /// InputScopeName="..." /&gt;</c>.
    /// </summary>
    public static void ApplyInputScope(TextBox box, string name)
    {
        // A blank or whitespace-only name returns early and keeps the box's existing scope.
        if (string.IsNullOrWhiteSpace(name)) return;
        // Parsing ignores case, so "number" and "Number" map to the same value. A name that parses
        // to no enum value is dropped without any error.
        if (Enum.TryParse<InputScopeNameValue>(name, ignoreCase: true, out var value))
        {
            // A fresh InputScope holding a single name replaces any earlier scope on the box
            // rather than adding to it.
            var scope = new InputScope();
            scope.Names.Add(new InputScopeName(value));
            box.InputScope = scope;
        }
    }
}
