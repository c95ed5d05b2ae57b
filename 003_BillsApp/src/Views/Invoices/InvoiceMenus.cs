/*
 * Builds the menus for an invoice from shared pieces. Item makes one clickable entry with an icon
 * glyph and optional shortcut text, and ChangeStatus makes the status submenu that both RowMenu
 * and FillMoreMenu embed. RowMenu returns a new flyout for a list row, while FillMoreMenu clears
 * and refills a list the caller owns. Conditional entries such as Mark as paid and Print are
 * decided when the menu is built, so a menu built earlier does not follow later changes to the
 * invoice until it is built again.
 */
using System;
using System.Threading.Tasks;
using Bills.App.ViewModels.Invoices;
using Bills.App.Services;
using Bills.Core.Data;
using Bills.Core.Models;
using Bills.Core.Services;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace Bills.App.Views.Invoices;

/// <summary>
/// The menus on an invoice and on its list row, built from one place so
/// the two always agree.
/// </summary>
internal static class InvoiceMenus
{
    /// <summary>
    /// The accelerator only sets the shortcut text shown beside the entry;
    /// KeyboardAcceleratorTextOverride registers no key binding, so pressing those keys does not
    /// trigger this item.
    /// </summary>
    private static MenuFlyoutItem Item(string text, string glyph, Action action, string? accelerator = null)
    {
        var item = new MenuFlyoutItem
        {
            Text = text,
            Icon = new FontIcon { Glyph = glyph },
        };
        if (accelerator is not null)
        {
            item.KeyboardAcceleratorTextOverride = accelerator;
        }
        item.Click += (_, _) => action();
        return item;
    }

    /// <summary>A submenu with one entry per invoice status, labelled by
    /// <see cref="InvoiceStateExtensions.Label"/>.</summary>
    public static MenuFlyoutSubItem ChangeStatus(Invoice invoice)
    {
        var sub = new MenuFlyoutSubItem
        {
            Text = "Change Status",
            Icon = new FontIcon { Glyph = "\uE895" },
        };

        // Entries follow the enum's values in ascending numeric order, so a new status shows up
        // here with no change to this method.
        foreach (var state in Enum.GetValues<InvoiceState>())
        {
            var picked = state;
            sub.Items.Add(Item(
                state.Label(),
                InvoiceStatusPickerView.Glyph(state),
                () => InvoiceActions.SetStatus(invoice, picked)));
        }

        return sub;
    }

    /// <summary>
    /// A list row's menu: open, edit, mark as paid, change status,
    /// duplicate, share and delete.
    /// </summary>
    public static MenuFlyout RowMenu(Invoice invoice, Action open, Func<Task> confirmDelete)
    {
        var menu = new MenuFlyout();

        menu.Items.Add(Item("Open", "\uE8A5", open));
        menu.Items.Add(Item("Edit", "\uE70F", () => InvoiceEditorDialog.ShowAsync(invoice.Guid)));

        if (InvoiceService.CanMarkAsPaid(invoice))
        {
            menu.Items.Add(Item("Mark as paid", "\uE930", () => InvoiceActions.MarkAsPaid(invoice)));
        }
        menu.Items.Add(ChangeStatus(invoice));
        menu.Items.Add(Item("Duplicate", "\uE8C8", () => InvoiceActions.Duplicate(invoice)));
        menu.Items.Add(Item("Share", "\uE72D", () => InvoiceActions.ShareAsync(invoice)));

        menu.Items.Add(new MenuFlyoutSeparator());

        // The Action wrapper drops the Task that confirmDelete returns, so the click handler
        // returns before the confirmation finishes.
        menu.Items.Add(Item("Delete", "\uE74D", () => confirmDelete()));

        return menu;
    }

    /// <summary>
    /// The "..." menu over an open invoice, with keyboard shortcut hints
    /// for edit, share, print and delete.
    /// </summary>
    public static void FillMoreMenu(
        System.Collections.Generic.IList<MenuFlyoutItemBase> items,
        Invoice invoice,
        Func<Task> confirmDelete)
    {
        // Clearing first means repeated calls on the same list leave one set of entries, not
        // several.
        items.Clear();

        items.Add(Item("Edit", "\uE70F", () => InvoiceEditorDialog.ShowAsync(invoice.Guid), "Ctrl+E"));

        items.Add(Item("Email", "\uE715", () => InvoiceActions.EmailAsync(invoice)));
        items.Add(Item("Share", "\uE72D", () => InvoiceActions.ShareAsync(invoice), "Ctrl+Shift+E"));
        // Where printing is not supported, Print is left out of the menu entirely rather than
        // shown disabled.
        if (PrintService.IsSupported)
        {
            items.Add(Item("Print", "\uE749", () => InvoiceActions.PrintAsync(invoice), "Ctrl+P"));
        }

        items.Add(new MenuFlyoutSeparator());

        if (InvoiceService.CanMarkAsPaid(invoice))
        {
            items.Add(Item("Mark as paid", "\uE930", () => InvoiceActions.MarkAsPaid(invoice)));
        }
        items.Add(ChangeStatus(invoice));
        items.Add(Item("Duplicate", "\uE8C8", () => InvoiceActions.Duplicate(invoice)));
        items.Add(Item("New Customer", "\uE8FA", () => NavigationService.NewCustomer()));

        items.Add(new MenuFlyoutSeparator());

        items.Add(Item("Delete", "\uE74D", () => confirmDelete(), "Ctrl+Delete"));
    }
}
