/*
 * Asks for one line of text, starting with the given value selected so typing replaces it; blank
 * or whitespace input is rejected, and Value returns the text untrimmed.
 */
using System.Windows;
using System.Windows.Controls;

namespace Bills.App;

public sealed class PromptWindow : FormWindow
{
    private readonly TextBox _box = new();

    public PromptWindow(string title, string label, string initial) : base(title, 460)
    {
        Row(new TextBlock { Text = label, Margin = new Thickness(0, 0, 0, 6) });
        Row(_box);
        Buttons("OK");
        _box.Text = initial;
        Loaded += (_, _) => { _box.Focus(); _box.SelectAll(); };
    }

    public string Value => _box.Text;

    protected override bool Validate() => !string.IsNullOrWhiteSpace(_box.Text);
}
