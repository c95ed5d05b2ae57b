/*
 * Turns one BillLine from the core library into display-ready text, badges and brushes for a row
 * in the bills list. The constructor works out the group header and the badge list once. Every
 * other property reads Line on each access, so those properties follow whatever the BillLine
 * holds. Badge colours come from four static brushes that are created once and shared by all rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using Bills.Core;

namespace Bills.App;

public sealed class BillRow
{
    public BillRow(BillLine line, CategoryTotals? totals)
    {
        Line = line;
        // When totals are given, the group header puts the category's Total, Paid and Left to pay
        // figures after its name; without totals it is the bare category.
        Group = totals is null ? line.Category
            : $"{line.Category}   ·   Total {Money.Format(totals.Total)}   ·   Paid {Money.Format(totals.Paid)}   ·   Left to pay {Money.Format(totals.LeftToPay)}";

        // Badges are added in a fixed order, so a row that is both overdue and missing a due day
        // lists Overdue first.
        var badges = new List<BadgeVm>();
        if (line.Badges.HasFlag(Core.Badges.Overdue))
        {
            badges.Add(new BadgeVm("Overdue", BadgeRed));
        }

        if (line.Badges.HasFlag(Core.Badges.DueSoon))
        {
            badges.Add(new BadgeVm("Due soon", BadgeAmber));
        }

        if (line.Badges.HasFlag(Core.Badges.BeforeLaterPay))
        {
            badges.Add(new BadgeVm("Before " + line.BeforePayOf + "'s pay", BadgeBlue));
        }

        if (line.Badges.HasFlag(Core.Badges.MissingDueDay))
        {
            badges.Add(new BadgeVm("No due day", BadgeGrey));
        }

        if (line.IsSetAside)
        {
            badges.Add(new BadgeVm("Set aside", BadgeGrey));
        }

        if (line.IsBudget)
        {
            // Exactly one budget badge is chosen, and overspending is tested before Paid, so a
            // closed budget that ran over still shows red. Example: Amount 100 and Spent 120 give
            // "over budget by" 20; Spent 40 and not paid give 60 left.
            if (line.Spent > line.Amount)
            {
                badges.Add(new BadgeVm("Over budget by " + Money.Format(line.Spent - line.Amount), BadgeRed));
            }
            else if (line.Paid)
            {
                badges.Add(new BadgeVm("Budget closed", BadgeGrey));
            }
            else
            {
                badges.Add(new BadgeVm("Budget: " + Money.Format(line.Amount - line.Spent) + " left", BadgeGrey));
            }
        }

        Badges = badges;
    }

    private static Brush Frozen(byte r, byte g, byte b)
    {
        var brush = new SolidColorBrush(Color.FromRgb(r, g, b));
        // Freezing makes the brush unchangeable, which lets one static instance be shared by every
        // row and used off the UI thread.
        brush.Freeze();
        return brush;
    }

    public BillLine Line { get; }
    public string Key => Line.Key;
    public string Group { get; }
    public bool Paid => Line.Paid;
    public string Name => Line.Name;
    /// <summary>
    /// Budgets show spent against amount, set-aside bills show the yearly total split over twelve,
    /// and other bills show quantity times unit cost. Quantity is printed to at most two decimals,
    /// so 1.5 prints as 1.5 and 2 as 2.
    /// </summary>
    public string QtyCost => Line.IsBudget ? Money.Format(Line.Spent) + " of " + Money.Format(Line.Amount)
        : Line.IsSetAside ? Money.Format(Line.Bill.Total) + " ÷ 12"
        : $"{Line.Bill.Quantity:0.##} × {Money.Format(Line.Bill.UnitCost)}";
    public string Total => Money.Format(Line.Committed);
    public Visibility SpendVisibility => Line.IsBudget ? Visibility.Visible : Visibility.Collapsed;
    public string Due => Line.DueDate is DateOnly day ? Money.DayDate(day) : "";
    public string Whose => Line.Bill.WhoseBill ?? "";
    public IReadOnlyList<BadgeVm> Badges { get; }
    public string PaidTooltip => Line.IsBudget ? BudgetTooltip
        : Line.PaidInfo is { } paid ? $"{(paid.Paid ? "Ticked" : "Unticked")} by {paid.By} on {Money.LocalTime(paid.Utc)}"
        : "Not ticked yet";

    private string BudgetTooltip
    {
        get
        {
            // Each spend becomes one line: its day/month date, its amount, the note only when it
            // is non-empty, then who spent it.
            var lines = new List<string>(System.Linq.Enumerable.Select(Line.Spends,
                s => $"{s.Date:dd/MM}  {Money.Format(s.Amount)}{(string.IsNullOrEmpty(s.Note) ? "" : "  " + s.Note)}  ({s.By})"));
            if (lines.Count == 0)
            {
                lines.Add("Nothing spent yet this cycle.");
            }

            // The closing line says Closed only when the recorded tick is a tick rather than an
            // untick.
            lines.Add(Line.PaidInfo is { Paid: true } paid
                ? "Closed by " + paid.By + " on " + Money.LocalTime(paid.Utc)
                : "Tick to close the budget for this cycle (counts as fully spent).");
            return string.Join("\n", lines);
        }
    }

    /// <summary>
    /// Paid rows are drawn at 60% opacity.
    /// </summary>
    public double RowOpacity => Line.Paid ? 0.6 : 1.0;

    private static readonly Brush BadgeRed = Frozen(0xC4, 0x2B, 0x1C);
    private static readonly Brush BadgeAmber = Frozen(0xA8, 0x5D, 0x00);
    private static readonly Brush BadgeBlue = Frozen(0x00, 0x5F, 0xB8);
    private static readonly Brush BadgeGrey = Frozen(0x5F, 0x5F, 0x5F);
}
