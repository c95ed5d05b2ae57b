/*
 * Keeps a labelled calendar picker and a bindable Date in two-way sync. Label, PlaceholderText and
 * LocaleName reach the child controls through Apply. Date flows to the picker in OnDateChanged and
 * back in OnPickerDateChanged, with the shared _syncing flag stopping each direction from
 * re-triggering the other.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;

namespace Bills.App.Controls;

public sealed partial class FormDateRow
{
    public static readonly DependencyProperty LabelProperty =
        DependencyProperty.Register(nameof(Label), typeof(string), typeof(FormDateRow), new PropertyMetadata("", OnChanged));

    /// <summary>
    /// Registered as object rather than DateTimeOffset?, so the Date getter treats any value that
    /// isn't a DateTimeOffset as null.
    /// </summary>
    public static readonly DependencyProperty DateProperty =
        DependencyProperty.Register(nameof(Date), typeof(object), typeof(FormDateRow), new PropertyMetadata(null, OnDateChanged));

    public static readonly DependencyProperty LocaleNameProperty =
        DependencyProperty.Register(nameof(LocaleName), typeof(string), typeof(FormDateRow), new PropertyMetadata("", OnChanged));

    public static readonly DependencyProperty PlaceholderTextProperty =
        DependencyProperty.Register(nameof(PlaceholderText), typeof(string), typeof(FormDateRow), new PropertyMetadata("", OnChanged));

    private bool _syncing;

    public event EventHandler<DateTime?>? DateEdited;

    public FormDateRow()
    {
        InitializeComponent();
        // Default metadata values don't run the change callbacks, so the child controls get their
        // initial text here.
        Apply();
    }

    public string Label
    {
        get => (string)(GetValue(LabelProperty) ?? "");
        set => SetValue(LabelProperty, value);
    }

    public DateTimeOffset? Date
    {
        get => (GetValue(DateProperty) is DateTimeOffset d) ? d : null;
        set => SetValue(DateProperty, value);
    }

    public DateTime? DateTimeValue
    {
        get => Date?.DateTime;
        // Drops the time of day and pairs the date with the local offset at that moment, so 14:30
        // on any day becomes midnight of the same day.
        set => Date = value is { } v
            ? new DateTimeOffset(DateTime.SpecifyKind(v.Date, DateTimeKind.Unspecified), TimeZoneInfo.Local.GetUtcOffset(v))
            : null;
    }

    public string LocaleName
    {
        get => (string)(GetValue(LocaleNameProperty) ?? "");
        set => SetValue(LocaleNameProperty, value);
    }

    public string PlaceholderText
    {
        get => (string)(GetValue(PlaceholderTextProperty) ?? "");
        set => SetValue(PlaceholderTextProperty, value);
    }

    private static void OnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) =>
        ((FormDateRow)d).Apply();

    private static void OnDateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var self = (FormDateRow)d;
        // Setting Picker.Date fires the picker's DateChanged, which would write Date and come back
        // here without this guard.
        if (self._syncing) return;
        self._syncing = true;
        try { self.Picker.Date = self.Date; }
        finally { self._syncing = false; }
    }

    private void Apply()
    {
        LabelText.Text = Label;
        Picker.PlaceholderText = PlaceholderText;
        AutomationProperties.SetName(Picker, Label);
        // For example "en_GB" becomes "en-GB"; an empty name leaves the picker's language
        // untouched.
        var locale = LocaleName.Replace('_', '-'); // BCP-47 wants a hyphen
        if (locale != "")
        {
            try { Picker.Language = locale; }
            catch (ArgumentException) { /* unrecognised locale tag — keep the app locale */ }
        }
    }

    private void OnPickerDateChanged(CalendarDatePicker sender, CalendarDatePickerDateChangedEventArgs args)
    {
        if (_syncing) return;
        _syncing = true;
        try { Date = sender.Date; }
        finally { _syncing = false; }
        // Raised after the guard is cleared, so only picker-originated changes reach it; dates
        // pushed in from Date return at the guard above.
        DateEdited?.Invoke(this, sender.Date?.DateTime);
    }
}
