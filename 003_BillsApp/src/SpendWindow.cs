/*
 * Records one spend against a bill line, showing how much of it is spent so far in its cycle, and
 * takes an amount, an optional note and a date.
 */
using System.Windows;
using System.Windows.Controls;
using Bills.Core;

namespace Bills.App;

public sealed class SpendWindow : FormWindow
{
    private readonly TextBox _amount = new() { Width = 140d, HorizontalAlignment = HorizontalAlignment.Left };
    private readonly TextBox _note = new();
    private readonly DatePicker _date = new();

    public SpendWindow(BillLine line, DateOnly defaultDate) : base("Log spend - " + line.Bill.Name, 460)
    {
        Row(new TextBlock { Text = $"{Money.Format(line.Spent)} spent of {Money.Format(line.Amount)} so far in cycle {line.CycleId}.", Opacity = 0.75, Margin = new Thickness(0, 0, 0, 8) });
        Field("Amount £", _amount);
        Field("Note (optional)", _note);
        Field("Date", _date);
        Buttons("Log spend");
        _date.SelectedDate = defaultDate.ToDateTime(TimeOnly.MinValue);
        Loaded += (_, _) => _amount.Focus();
    }

    public decimal Amount { get; private set; }
    /// <summary>
    /// Blank notes become null; other notes are trimmed.
    /// </summary>
    public string? Note => string.IsNullOrWhiteSpace(_note.Text) ? null : _note.Text.Trim();
    /// <summary>
    /// When the picker gives no date back, today is used.
    /// </summary>
    public DateOnly Date => Ui.ToDateOnly(_date.SelectedDate) ?? Dates.Today;

    protected override bool Validate()
    {
        // Zero is rejected, but a negative amount is allowed and records a refund; Amount is only
        // set once the text parses.
        if (!Ui.TryMoney(_amount.Text, out var a) || a == 0) { Warn("Enter the amount spent, e.g. 23.40 (a minus amount records a refund)."); return false; } else Amount = a;
        return true;
    }
}
