/*
 * Two dialogs edit a bill and an income source in place. Each constructor lays out labelled rows
 * filled from the object, and a selection box shows only the rows its chosen schedule uses.
 * Validate checks the fields in order and copies nothing back until all pass, so a rejected form
 * leaves the object unchanged. Result hands back the same instance that was passed in, now
 * carrying the edits. A label is found by sharing a grid row with its field in column 0, so hiding
 * a field also hides its label.
 */
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using Bills.Core;

namespace Bills.App;

public sealed class BillEditorWindow : FormWindow
{
    /// <summary>
    /// Read on each use, not cached, so the editor follows the household's current owner list; the
    /// list position is what ties a combo entry back to a name.
    /// </summary>
    private static IReadOnlyList<string> Whose => AppHost.Current.Household.WhoseOptions;
    private readonly Bill _bill;
    private readonly TextBox _name, _cycleId, _weeks, _yearDay, _qty, _cost, _dueDay, _notes;
    private readonly ComboBox _category, _frequency, _month, _whose;
    private readonly DatePicker _anchor;
    private readonly CheckBox _budget;
    private readonly List<FrameworkElement> _labels;

    public BillEditorWindow(Bill bill, IEnumerable<string> categories, string defaultCycleId, bool isNew) : base(isNew ? "Add bill" : "Edit bill")
    {
        _bill = bill;
        Row(_name = new TextBox { Text = bill.Name }, "Name");
        Row(_category = new ComboBox { IsEditable = true, Text = bill.Category, ItemsSource = categories.ToList(), Width = 240d, HorizontalAlignment = HorizontalAlignment.Left }, "Category");
        Row(_frequency = new ComboBox { ItemsSource = new[] { "Monthly", "One-off (a cycle of its own)", "Every few weeks", "Yearly" }, Width = 240d, HorizontalAlignment = HorizontalAlignment.Left }, "How often");
        // A one-off bill shows its own cycle; any other kind starts from the caller's default
        // cycle, so switching to one-off already has a value.
        Row(_cycleId = new TextBox { Text = bill.Frequency.Kind == FrequencyKind.OneOff ? bill.Frequency.CycleId : defaultCycleId, Width = 110d, HorizontalAlignment = HorizontalAlignment.Left }, "which cycle (e.g. 2026-11)");
        // Zero means unset, so the field starts at 2 weeks; the yearly day below likewise starts
        // at 1.
        Row(_weeks = new TextBox { Text = (bill.Frequency.N == 0 ? 2 : bill.Frequency.N).ToString(), Width = 80d, HorizontalAlignment = HorizontalAlignment.Left }, "Weeks between");
        Row(_anchor = new DatePicker { Width = 160d, HorizontalAlignment = HorizontalAlignment.Left, SelectedDate = (bill.Frequency.Anchor ?? Dates.Today).ToDateTime(TimeOnly.MinValue) }, "First date");
        // The stored month is 1-12 but the list index is 0-11; clamping makes an unset 0 show
        // January and puts anything out of range on an end.
        Row(_month = new ComboBox { ItemsSource = Enumerable.Range(1, 12).Select(m => Money.Culture.DateTimeFormat.GetMonthName(m)).ToList(), Width = 130d, HorizontalAlignment = HorizontalAlignment.Left, SelectedIndex = Math.Clamp(bill.Frequency.Month, 1, 12) - 1 }, "Month");
        Row(_yearDay = new TextBox { Text = (bill.Frequency.Day == 0 ? 1 : bill.Frequency.Day).ToString(), Width = 80d, HorizontalAlignment = HorizontalAlignment.Left }, "Day");
        Row(_qty = new TextBox { Text = Ui.Plain(bill.Quantity), Width = 100d, HorizontalAlignment = HorizontalAlignment.Left }, "Calls");
        Row(_cost = new TextBox { Text = Ui.Plain(bill.UnitCost), Width = 100d, HorizontalAlignment = HorizontalAlignment.Left }, "Each costs £");
        Row(_dueDay = new TextBox { Text = bill.DueDay?.ToString() ?? "", Width = 80d, HorizontalAlignment = HorizontalAlignment.Left }, "Due day (1-31)");
        // A blank owner selects entry 0, and a name not in the list also falls back to 0 because
        // IndexOf gives -1; empty entries display as (none).
        Row(_whose = new ComboBox { ItemsSource = Whose.Select(w => w == "" ? "(none)" : w).ToList(), Width = 180d, HorizontalAlignment = HorizontalAlignment.Left, SelectedIndex = string.IsNullOrWhiteSpace(bill.WhoseBill) ? 0 : Math.Max(0, Array.IndexOf(Whose.ToArray(), bill.WhoseBill)) }, "Whose");
        Row(_notes = new TextBox { Text = bill.Notes ?? "" }, "Notes");
        Row(_budget = new CheckBox { IsChecked = bill.IsBudget, Content = "Add the total to the dashboard (don't count it as due). Pocket money, work costs, and the like." });
        Buttons();
        // These arrays must be filled before the handler is attached and SelectedIndex is set
        // below, because that assignment raises SelectionChanged at once and UpdateVisibility
        // would otherwise loop over null arrays.
        _oneOffFields = new FrameworkElement[] { _cycleId };
        _weeklyFields = new FrameworkElement[] { _weeks, _anchor };
        _yearlyFields = new FrameworkElement[] { _month, _yearDay };
        _frequency.SelectionChanged += (_, _) => UpdateVisibility();
        // Index order matches the list above: 0 Monthly, 1 one-off, 2 every few weeks, 3 yearly;
        // any other kind shows as Monthly.
        _frequency.SelectedIndex = bill.Frequency.Kind switch
        {
            FrequencyKind.OneOff => 1,
            FrequencyKind.EveryNWeeks => 2,
            FrequencyKind.Yearly => 3,
            _ => 0
        };
        Loaded += (_, _) => UpdateVisibility();
    }

    public Bill Result => _bill;

    private readonly FrameworkElement[] _oneOffFields, _weeklyFields, _yearlyFields;

    /// <summary>
    /// Shows only the rows for the chosen frequency: index 1 shows the cycle box, 2 the weeks and
    /// first date, 3 the month and day, and Monthly (0) hides all five.
    /// </summary>
    private void UpdateVisibility()
    {
        void Set(IEnumerable<FrameworkElement> fields, bool show)
        {
            foreach (var f in fields)
            {
                f.Visibility = show ? Visibility.Visible : Visibility.Collapsed;
                // the label sits in column 0 of the same row
                var row = Grid.GetRow(f);
                // Casts the parent to Grid, so each field must sit directly in the form's grid
                // with its caption as a TextBlock in column 0 of the same row.
                foreach (var l in ((Grid)f.Parent).Children.OfType<TextBlock>().Where(t => Grid.GetRow(t) == row && Grid.GetColumn(t) == 0)) l.Visibility = f.Visibility;
            }
        }
        Set(_oneOffFields, _frequency.SelectedIndex == 1);
        Set(_weeklyFields, _frequency.SelectedIndex == 2);
        Set(_yearlyFields, _frequency.SelectedIndex == 3);
    }

    /// <summary>
    /// The first failing check warns and returns false; the bill is only written after every check
    /// passes, so a bad entry never leaves it half-changed.
    /// </summary>
    protected override bool Validate()
    {
        if (string.IsNullOrWhiteSpace(_name.Text)) { Warn("Give the bill a name."); return false; }
        if (string.IsNullOrWhiteSpace(_category.Text)) { Warn("Choose or type a category."); return false; }
        // Quantity may be 0 but not negative, while unit cost may be any number the money parser
        // accepts.
        if (!Ui.TryMoney(_qty.Text, out var qty) || qty < 0) { Warn("Quantity must be a number (0 or more)."); return false; }
        if (!Ui.TryMoney(_cost.Text, out var cost)) { Warn("Unit cost must be a number."); return false; }
        if (!Ui.TryDay(_dueDay.Text, out var dueDay)) { Warn("Due day must be 1-31, or blank."); return false; }

        Frequency frequency;
        switch (_frequency.SelectedIndex)
        {
            case 1:
                // Only the shape is checked: 2026-11 and 2026-11-05 pass, 2026-1 fails, and
                // 2026-13 passes because the digits are not range-checked.
                if (!Regex.IsMatch(_cycleId.Text.Trim(), @"^\d{4}-\d{2}(-\d{2})?$")) { Warn("Cycle must look like 2026-11."); return false; }
                frequency = Frequency.OneOff(_cycleId.Text.Trim());
                break;
            case 2:
                if (!int.TryParse(_weeks.Text, out var w) || w is < 1 or > 52) { Warn("Weeks must be 1-52."); return false; }
                if (_anchor.SelectedDate is null) { Warn("Choose the first date."); return false; }
                frequency = Frequency.EveryNWeeks(w, DateOnly.FromDateTime(_anchor.SelectedDate.Value));
                break;
            case 3:
                if (!int.TryParse(_yearDay.Text, out var d) || d is < 1 or > 31) { Warn("Day must be 1-31."); return false; }
                // The day is checked as 1-31 without regard to the month, so 31 is accepted for
                // February.
                frequency = Frequency.Yearly(_month.SelectedIndex + 1, d);
                break;
            default: frequency = Frequency.Monthly; break;
        }

        _bill.Name = _name.Text.Trim();
        _bill.Category = _category.Text.Trim();
        _bill.Frequency = frequency;
        _bill.Quantity = qty;
        _bill.UnitCost = cost;
        _bill.DueDay = dueDay;
        // Index 0 always means no owner; any other index reads back the name at the same position
        // in Whose.
        _bill.WhoseBill = _whose.SelectedIndex <= 0 ? null : Whose[_whose.SelectedIndex];
        _bill.Notes = string.IsNullOrWhiteSpace(_notes.Text) ? null : _notes.Text.Trim();
        _bill.IsBudget = _budget.IsChecked == true;
        return true;
    }
}

public sealed class IncomeEditorWindow : FormWindow
{
    private readonly IncomeSource _income;
    private readonly TextBox _name, _amount, _day, _weeks;
    private readonly ComboBox _type;
    private readonly DatePicker _anchor;
    private readonly CheckBox _shift;
    public IncomeEditorWindow(IncomeSource income, bool isNew) : base(isNew ? "Add income" : "Edit income")
    {
        _income = income;
        Row(_name = new TextBox { Text = income.Name }, "Name");
        Row(_type = new ComboBox { Width=240d, HorizontalAlignment=HorizontalAlignment.Left }, "Type");
        _type.ItemsSource = new[] { "Monthly (day of month)", "Every N weeks" };
        _type.SelectionChanged += (_, _) => Toggle();
        Row(_amount = new TextBox { Text = income.Amount?.ToString("0.00") ?? "", Width=120d, HorizontalAlignment=HorizontalAlignment.Left }, "Amount (blank = variable)");
        Row(_day = new TextBox { Text = income.Rule.Day.ToString(), Width=80d, HorizontalAlignment=HorizontalAlignment.Left }, "Day of month");
        Row(_weeks = new TextBox { Text = income.Rule.Weeks.ToString(), Width=80d, HorizontalAlignment=HorizontalAlignment.Left }, "Every N weeks");
        Row(_anchor = new DatePicker { SelectedDate = income.Rule.Anchor?.ToDateTime(TimeOnly.MinValue) ?? DateTime.Today }, "Anchor date");
        Row(_shift = new CheckBox { Content="Shift to previous working day when it falls on a weekend or bank holiday", IsChecked = income.Rule.Shift == "PreviousWorkingDay", Margin = new Thickness(0,6,0,0) });
        Buttons(isNew ? "Add" : "Save");
        _type.SelectedIndex = income.Rule.Type == IncomeRuleType.EveryNWeeks ? 1 : 0;
        Toggle();
        Loaded += (_, _) => Toggle();
    }
    public IncomeSource Result => _income;

    /// <summary>
    /// Monthly shows only the day of month; every N weeks shows the weeks and anchor date instead.
    /// </summary>
    private void Toggle()
    {
        bool weekly = _type.SelectedIndex == 1;
        foreach (var (field, show) in new (FrameworkElement field, bool show)[]{ (_day, !weekly), (_weeks, weekly), (_anchor, weekly)})
        {
            field.Visibility = show ? Visibility.Visible : Visibility.Collapsed;
            foreach (var label in ((Grid)field.Parent).Children.OfType<TextBlock>().Where(t => Grid.GetRow(t) == Grid.GetRow(field) && Grid.GetColumn(t) == 0)) label.Visibility = field.Visibility;
        }
    }
    protected override bool Validate()
    {
        if (string.IsNullOrWhiteSpace(_name.Text)) { Warn("Give the income a name."); return false; }
        // A blank amount stays null, which the field label presents as a variable payment.
        decimal? amount = null;
        if (!string.IsNullOrWhiteSpace(_amount.Text))
        {
            if (!Ui.TryMoney(_amount.Text, out var a)) { Warn("Amount must be a number."); return false; }
            amount = a;
        }
        // The shift choice is stored as text and carried by either rule type; the constructor
        // ticks the box only when the saved text is exactly PreviousWorkingDay.
        var rule = _shift.IsChecked == true ? "PreviousWorkingDay" : "None";
        IncomeRule r;
        if (_type.SelectedIndex == 1)
        {
            if (!int.TryParse(_weeks.Text, out var w) || w < 1 || w > 52) { Warn("Weeks must be 1-52."); return false; }
            if (_anchor.SelectedDate is null) { Warn("Choose a date it's paid on."); return false; }
            // Only the fields for the chosen type come from the form; the other slot gets a fixed
            // value, 25 for the day here and 4 for the weeks below.
            r = new IncomeRule(IncomeRuleType.EveryNWeeks, 25, w, DateOnly.FromDateTime(_anchor.SelectedDate.Value), rule);
        }
        else
        {
            if (!int.TryParse(_day.Text, out var d) || d < 1 || d > 31) { Warn("Day must be 1-31."); return false; }
            r = new IncomeRule(IncomeRuleType.MonthlyOnDay, d, 4, null, rule);
        }
        _income.Name = _name.Text.Trim();
        _income.Amount = amount;
        _income.Rule = r;
        return true;
    }
}
