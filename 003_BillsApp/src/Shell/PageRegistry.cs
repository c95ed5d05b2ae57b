using System;
using System.Collections.Generic;
using Bills.App.Services;
using Bills.App.Views.Customers;
using Bills.App.Views.Invoices;
using Bills.App.Views.Items;
using Bills.App.Views.Reports;
using Bills.App.Views.Settings;

namespace Bills.App.Shell;

/// <summary>
/// Maps a nav section to its page and the text shown in the detail area until
/// the user opens something.
/// </summary>
public static class PageRegistry
{
    public static Dictionary<AppSection, Type> Pages { get; } = new()
    {
        [AppSection.Invoices] = typeof(InvoicesPage),
        [AppSection.Items] = typeof(ItemsPage),
        [AppSection.Customers] = typeof(CustomersPage),
        [AppSection.Reports] = typeof(ReportsPage),
        [AppSection.Settings] = typeof(SettingsPage),
    };

    /// <summary>Shown in the detail area when a section opens, prompting the user to pick something.</summary>
    public static string DetailPlaceholder(AppSection section) => section switch
    {
        AppSection.Invoices  => "Select an invoice to continue",
        AppSection.Items     => "Select an item to see the information",
        AppSection.Customers => "Select a customer to see their profile",
        AppSection.Reports   => "Your reports are on the left",
        _                    => "Select a setting",
    };

    public static string Title(AppSection section) => section switch
    {
        AppSection.Invoices  => "Invoices",
        AppSection.Items     => "Items",
        AppSection.Customers => "Customers",
        AppSection.Reports   => "Reports",
        _                    => "Settings",
    };

    /// <summary>Icon font code point for each section's nav item.</summary>
    public static string Glyph(AppSection section) => section switch
    {
        AppSection.Invoices  => "\uE8A5", // Document
        AppSection.Items     => "\uE8EC", // Tag
        AppSection.Customers => "\uE716", // Contact
        AppSection.Reports   => "\uEB05",
        _                    => "\uE713", // Settings
    };
}
