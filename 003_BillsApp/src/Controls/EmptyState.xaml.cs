/*
 * Shows a centred placeholder made of an icon, a headline, a message and an action button, and
 * hides each part whose text is blank. The four string properties share one change callback that
 * re-runs Apply. Apply recomputes every part from all four values together. The constructor also
 * calls Apply, so an unset control starts fully collapsed. Command and CommandParameter have no
 * callback because they are read only when the button is clicked.
 */
using System.Windows.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace Bills.App.Controls;

/// <summary>
/// Slice 1 — Empty zero-data state.
/// Icon, headline, message, and a call-to-action button.
/// </summary>
public sealed partial class EmptyState : UserControl
{
    /// <summary>
    /// Every string property defaults to an empty string, so its change callback fires only once a
    /// caller sets a different value.
    /// </summary>
    public static readonly DependencyProperty GlyphProperty =
        DependencyProperty.Register(nameof(Glyph), typeof(string), typeof(EmptyState),
            new PropertyMetadata(string.Empty, OnChanged));

    public static readonly DependencyProperty TitleProperty =
        DependencyProperty.Register(nameof(Title), typeof(string), typeof(EmptyState),
            new PropertyMetadata(string.Empty, OnChanged));

    public static readonly DependencyProperty MessageProperty =
        DependencyProperty.Register(nameof(Message), typeof(string), typeof(EmptyState),
            new PropertyMetadata(string.Empty, OnChanged));

    public static readonly DependencyProperty ButtonTextProperty =
        DependencyProperty.Register(nameof(ButtonText), typeof(string), typeof(EmptyState),
            new PropertyMetadata(string.Empty, OnChanged));

    public static readonly DependencyProperty CommandProperty =
        DependencyProperty.Register(nameof(Command), typeof(ICommand), typeof(EmptyState),
            new PropertyMetadata(null));

    public static readonly DependencyProperty CommandParameterProperty =
        DependencyProperty.Register(nameof(CommandParameter), typeof(object), typeof(EmptyState),
            new PropertyMetadata(null));

    public EmptyState()
    {
        InitializeComponent();
        Apply();
    }

    /// <summary>Glyph shown above the title. Hidden when empty.</summary>
    public string Glyph { get => (string)(GetValue(GlyphProperty) ?? string.Empty); set => SetValue(GlyphProperty, value); }

    /// <summary>Bold headline (when empty, the message is shown as the headline instead).</summary>
    public string Title { get => (string)(GetValue(TitleProperty) ?? string.Empty); set => SetValue(TitleProperty, value); }

    /// <summary>Muted one-line sentence under the headline.</summary>
    public string Message { get => (string)(GetValue(MessageProperty) ?? string.Empty); set => SetValue(MessageProperty, value); }

    /// <summary>Call-to-action text. Hidden when empty.</summary>
    public string ButtonText { get => (string)(GetValue(ButtonTextProperty) ?? string.Empty); set => SetValue(ButtonTextProperty, value); }

    /// <summary>Optional command executed when the CTA is clicked.</summary>
    public ICommand? Command { get => (ICommand?)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }

    /// <summary>
    /// Passed to both CanExecute and Execute of Command when the button is clicked.
    /// </summary>
    public object? CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }

    /// <summary>Raised when the CTA is clicked (after the optional <see cref="Command"/>).</summary>
    public event RoutedEventHandler? ButtonClick;

    /// <summary>
    /// A change to any one string property redoes the whole layout, because the headline fallback
    /// depends on both Title and Message.
    /// </summary>
    private static void OnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) => ((EmptyState)d).Apply();

    private void Apply()
    {
        GlyphIcon.Glyph = Glyph;
        // The glyph is tested with IsNullOrEmpty, while the other parts use IsNullOrWhiteSpace, so
        // a whitespace-only glyph still shows the icon.
        GlyphIcon.Visibility = string.IsNullOrEmpty(Glyph) ? Visibility.Collapsed : Visibility.Visible;

        bool hasTitle = !string.IsNullOrWhiteSpace(Title);
        // When Title is blank, Message moves up into the headline slot and the message line is
        // emptied. For example, Title "" and Message "No bills yet" show one headline, "No bills
        // yet", and collapse MessageText.
        TitleText.Text = hasTitle ? Title : Message;
        TitleText.Visibility = string.IsNullOrWhiteSpace(TitleText.Text) ? Visibility.Collapsed : Visibility.Visible;

        MessageText.Text = hasTitle ? Message : string.Empty;
        MessageText.Visibility = string.IsNullOrWhiteSpace(MessageText.Text) ? Visibility.Collapsed : Visibility.Visible;

        ActionButton.Content = ButtonText;
        ActionButton.Visibility = string.IsNullOrWhiteSpace(ButtonText) ? Visibility.Collapsed : Visibility.Visible;
    }

    private void OnActionClick(object sender, RoutedEventArgs e)
    {
        object? parameter = CommandParameter;
        var cmd = Command;
        // Command and parameter are read once into locals, and Execute runs only when CanExecute
        // returns true for that same parameter.
        if (cmd is not null && cmd.CanExecute(parameter))
            cmd.Execute(parameter);

        // Raised whether or not the command ran, and only after the command has finished.
        ButtonClick?.Invoke(this, e);
    }
}
