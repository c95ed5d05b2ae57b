/*
 * Wraps a caption and a text box into one form row whose Text stays in two-way sync with the box
 * without loops. Changes to the other dependency properties rerun Apply, which pushes them into
 * the named children. Text has its own callback because it must write the box only when the value
 * really differs. Edits typed in the box flow back into Text and out through TextEdited.
 */
using System;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;

namespace Bills.App.Controls;

public sealed partial class FormValueRow : UserControl
{
    public static readonly DependencyProperty LabelProperty =
        DependencyProperty.Register(nameof(Label), typeof(string), typeof(FormValueRow),
            new PropertyMetadata(string.Empty, OnChanged));

    public static readonly DependencyProperty TextProperty =
        DependencyProperty.Register(nameof(Text), typeof(string), typeof(FormValueRow),
            new PropertyMetadata(string.Empty, OnTextChanged));

    public static readonly DependencyProperty PlaceholderTextProperty =
        DependencyProperty.Register(nameof(PlaceholderText), typeof(string), typeof(FormValueRow),
            new PropertyMetadata(string.Empty, OnChanged));

    public static readonly DependencyProperty IsReadOnlyProperty =
        DependencyProperty.Register(nameof(IsReadOnly), typeof(bool), typeof(FormValueRow),
            new PropertyMetadata(false, OnChanged));

    public static readonly DependencyProperty InputScopeNameProperty =
        DependencyProperty.Register(nameof(InputScopeName), typeof(string), typeof(FormValueRow),
            new PropertyMetadata(string.Empty, OnChanged));

    public FormValueRow()
    {
        // Apply must run after InitializeComponent, because LabelText and Box exist only then. It
        // is needed at all because default values never raise the change callbacks.
        InitializeComponent();
        Apply();
    }

    /// <summary>Raised whenever the inner text box's text changes.</summary>
    public event EventHandler<string>? TextEdited;

    public string Label { get => (string?)GetValue(LabelProperty) ?? ""; set => SetValue(LabelProperty, value); }
    public string Text { get => (string?)GetValue(TextProperty) ?? ""; set => SetValue(TextProperty, value); }
    public string PlaceholderText { get => (string?)GetValue(PlaceholderTextProperty) ?? ""; set => SetValue(PlaceholderTextProperty, value); }
    public bool IsReadOnly { get => (bool)GetValue(IsReadOnlyProperty); set => SetValue(IsReadOnlyProperty, value); }

    /// <summary>Input scope applied to the inner text box; see <see cref="FormInput"/>.</summary>
    public string InputScopeName { get => (string?)GetValue(InputScopeNameProperty) ?? ""; set => SetValue(InputScopeNameProperty, value); }

    /// <summary>Exposes the inner TextBox.</summary>
    public TextBox TextBox => Box;

    private static void OnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        => ((FormValueRow)d).Apply();

    private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var c = (FormValueRow)d;
        // A null Text becomes "", so the box never receives null.
        var v = e.NewValue as string ?? "";
        // The comparison stops a write-back loop, since the box's TextChanged handler sets Text,
        // which would otherwise set the box again.
        if (c.Box.Text != v) c.Box.Text = v;
    }

    private void Apply()
    {
        LabelText.Text = Label;
        Box.PlaceholderText = PlaceholderText;
        Box.IsReadOnly = IsReadOnly;
        FormInput.ApplyInputScope(Box, InputScopeName);
        // The label doubles as the box's accessible name, so assistive tools read the caption for
        // the box.
        AutomationProperties.SetName(Box, Label);
    }

    private void OnBoxTextChanged(object sender, TextChangedEventArgs e)
    {
        if (Text != Box.Text) Text = Box.Text;
        // Fires for every change of the box, including changes caused by setting Text from code.
        TextEdited?.Invoke(this, Box.Text);
    }
}
