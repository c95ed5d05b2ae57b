/*
 * Keeps the button's two text blocks and its accessible name in step with Label and DisplayText,
 * and fills the flyout list from Options. Each opening clears the search box, shows every option
 * and selects and scrolls to the current SelectedValue. Typing refilters the list. A click stores
 * the value, closes the flyout and raises ValuePicked. Options and SelectedValue are plain
 * properties, so changing them does not refresh an open list until the next filter.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Bills.App.ViewModels.Settings;

namespace Bills.App.Views.Settings;

/// <summary>
/// Value picker row: a button showing "<see cref="Label"/>  <see cref="DisplayText"/>"
/// that opens a searchable flyout list.
/// </summary>
public sealed partial class ValuePickerRow : UserControl
{
    public static readonly DependencyProperty LabelProperty =
        DependencyProperty.Register(nameof(Label), typeof(string), typeof(ValuePickerRow),
            new PropertyMetadata("", OnChanged));
    public static readonly DependencyProperty DisplayTextProperty =
        DependencyProperty.Register(nameof(DisplayText), typeof(string), typeof(ValuePickerRow),
            new PropertyMetadata("", OnChanged));

    private IReadOnlyList<PickerOption> _options = Array.Empty<PickerOption>();
    /// <summary>
    /// Holds the options that currently match and is handed to OptionsList as its ItemsSource; each
    /// filter replaces it.
    /// </summary>
    private List<PickerOption> _filtered = new();
    public string SelectedValue { get; set; } = "";

    /// <summary>Raised only for interactive selections, never for programmatic updates.</summary>
    public event EventHandler<string>? ValuePicked;

    public ValuePickerRow()
    {
        InitializeComponent();
        // OnChanged runs only when a property changes, so the initial empty values are pushed here
        // once.
        Apply();
    }

    public string Label
    {
        get => GetValue(LabelProperty) as string ?? "";
        set => SetValue(LabelProperty, value);
    }

    public string DisplayText
    {
        get => GetValue(DisplayTextProperty) as string ?? "";
        set => SetValue(DisplayTextProperty, value);
    }

    public IReadOnlyList<PickerOption> Options
    {
        get => _options;
        set => _options = value ?? Array.Empty<PickerOption>();
    }

    private static void OnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) =>
        ((ValuePickerRow)d).Apply();

    private void Apply()
    {
        LabelText.Text = Label;
        ValueText.Text = DisplayText;
        AutomationProperties.SetName(RowButton, Label + " " + DisplayText);
    }

    private void OnFlyoutOpened(object sender, object e)
    {
        SearchBox.Text = "";
        Filter("");
        SearchBox.Focus(FocusState.Programmatic);
    }

    private void OnSearchChanged(object sender, TextChangedEventArgs e) => Filter(SearchBox.Text);

    private void Filter(string query)
    {
        _filtered = _options.Where(o => o.Matches(query)).ToList();
        OptionsList.ItemsSource = _filtered;

        // The match ignores case. If the current value has been filtered out, SelectedItem becomes
        // null and the highlight is cleared.
        var selected = _filtered.FirstOrDefault(o =>
            string.Equals(o.Value, SelectedValue, StringComparison.OrdinalIgnoreCase));
        OptionsList.SelectedItem = selected;
        // Scrolls only when the query is empty, as on opening, so typing does not make the list
        // jump.
        if (selected != null && string.IsNullOrEmpty(query))
            OptionsList.ScrollIntoView(selected, ScrollIntoViewAlignment.Leading);
    }

    private void OnOptionClick(object sender, ItemClickEventArgs e)
    {
        if (e.ClickedItem is not PickerOption option) return;
        // SelectedValue is set before the event, so handlers read the new value. DisplayText is
        // not changed here.
        SelectedValue = option.Value;
        PickerFlyout.Hide();
        ValuePicked?.Invoke(this, option.Value);
    }
}
