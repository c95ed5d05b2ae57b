/*
 * Holds the app's privacy notice as fixed data: a title, a last-changed label, an approval flag
 * and an ordered list of sections, each a heading with its body text. No logic runs here. The
 * sections are built once, when the class is first used, and are meant to be shown in list order.
 */
using System.Collections.Generic;

namespace Bills.Core;

public static class PrivacyNotice
{
    public const string Title = "Privacy notice";
    /// <summary>
    /// The final section tells readers that this value changes whenever the notice does, so edit it
    /// together with any section text.
    /// </summary>
    public const string Updated = "15 November 2026";
    /// <summary>
    /// Being static readonly rather than const, this value is read at run time, not copied into
    /// callers when they compile.
    /// </summary>
    public static readonly bool Approved = true;

    /// <summary>
    /// The list is exposed read-only and its order matters. The rights section points back to the
    /// contact given in the first section, and the last section points to the date shown above.
    /// </summary>
    public static readonly IReadOnlyList<Section> Sections =
    [
        new("Who runs Hoard", "Hoard is run by Bravirio. For anything about your data, contact privacy@household-service.example. Hoard is a small service for households, not a bank, and it is free."),
        new("What Hoard stores", "Your account: the email address and name you sign in with, and, if you sign in with Google, a Google account ID. Your household: the bills, amounts, dates, income, balance, savings, notes and suggestions you type in, who made each change and on which device, and the household's settings and members. Reminders: for each device that turns them on, the device name you give it, the address the browser gives for push messages and your reminder choices. Ideas and problems you send: the text, your name, which app you used and its version. Hoard never asks for bank logins, card numbers or account numbers."),
        new("Why", "Only to run Hoard for you: to show your household its bills and pay cycles on each device, to sync changes between you, to send the reminders you asked for and to fix problems. The lawful basis is that this is the service you asked for. Nothing is sold, shared for advertising or used to build a profile of you."),
        new("Who can see it", "In the app, only the members of your household. The stored data can only be read by the Hoard service itself; giving anyone else access, including the person who runs Hoard, is logged and sets off an alert. As with any online service, the person running it could still technically reach the data. Ideas and problems you send are read by the person who runs Hoard."),
        new("Where it is kept", "Household data, backups and logs are kept by Microsoft Azure in the UK (UK South). Sign-in is run by Microsoft Entra External ID. The app's own files (not your data) are served from Microsoft's network. If you sign in with Google, Google handles that sign-in. Push reminders pass through your browser's push service (for example Google's for Chrome). Everything is encrypted when it is sent and when it is stored."),
        new("How long", "Your household's data stays until an Owner deletes the household. Nightly backups are kept for 30 days, plus up to 7 days in a recycle bin, then deleted automatically. Technical logs (which features were used, error codes and timings, never bill names, amounts or balances, and with IP addresses masked) are kept for 30 days. Reminder sign-ups are removed when you turn reminders off."),
        new("Cookies and storage", "Hoard uses no advertising or tracking cookies. Your browser or PC keeps your sign-in and a copy of your household's data so the app works offline; signing out clears the sign-in."),
        new("Your rights", "You can see and export your data at any time (Excel export in the app), correct anything you typed, leave a household, and, as an Owner, delete the household. Under UK data protection law you can also ask for a copy of what Hoard holds about you, ask for it to be corrected or deleted, or object, using the contact above. If you're unhappy with the answer you can complain to the Information Commissioner's Office (ico.org.uk)."),
        new("Changes", "If this notice changes, the date above changes and the app shows the new version.")
    ];

    /// <summary>
    /// Each section is plain text with no markup. As a record, two sections with the same heading
    /// and text compare equal.
    /// </summary>
    public sealed record Section(string Heading, string Text);
}
