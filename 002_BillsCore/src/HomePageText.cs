/*
 * Holds the fixed English wording for the home page: headings, button labels, the payday note, the
 * feature cards with optional wide and phone screenshots, trust points and phone install steps.
 * Every member is a constant or a static read-only list, so callers only read it and nothing is
 * computed.
 */
namespace Bills.Core;

/// <summary>
/// The home page's words and feature list, in one place. hoard/index.html carries the same home
/// page in static markup; keep the two in step. (Prices never appear here; Hoard is free.)
/// </summary>
public static class HomePageText
{
    public const string Name = "Hoard";
    public const string Tagline = "Household bills, shared. Know what's due before payday.";
    public const string Strap = "Free. No ads. Never asks for your bank details.";
    public const string OpenButton = "Open Hoard";
    public const string WindowsButton = "Download for Windows";
    public const string WindowsStoreButton = "Get it for Windows";
    public const string PhoneButton = "Add it to your phone";
    /// <summary>
    /// This text only describes the payday rule; nothing in this class applies it.
    /// </summary>
    public const string PaydayNote = "Paydays that fall on a weekend or bank holiday move to the working day before, as most UK employers pay.";

    /// <summary>
    /// One feature card. Image and ImageAlt are a wide screenshot, PhoneImage and PhoneImageAlt a
    /// phone one; either pair may be null, so a card can have both, one or neither (the budgets
    /// card has none). PhoneImageWide is a flag set true only on the reminders card.
    /// </summary>
    public sealed record Feature(string Title, string Text, string? Image = null, string? ImageAlt = null,
        string? PhoneImage = null, string? PhoneImageAlt = null, bool PhoneImageWide = false);

    /// <summary>
    /// Positional arguments fill Title, Text, Image and ImageAlt in that order; cards with only a
    /// phone picture use named arguments to skip the wide pair, as the reminders and suggestions
    /// cards do. List order is the order callers enumerate the cards in.
    /// </summary>
    public static readonly IReadOnlyList<Feature> Features = new[]
    {
        new Feature("This pay cycle at a glance.",
            "Every bill due between this payday and the next, what's paid, what's left and what's left over.",
            "img/home/this-month.jpg", "Hoard's This month screen, with a made-up household's bills",
            PhoneImage: "img/home/phone-this-month.jpg", PhoneImageAlt: "This month on a phone"),
        new Feature("How low before payday.",
            "Hoard works out the lowest point your balance will reach before the next payday, so there are no surprises.",
            "img/home/money.jpg", "Hoard's balance forecast before the next payday",
            PhoneImage: "img/home/phone-money.jpg", PhoneImageAlt: "The forecast and what's left over on a phone"),
        new Feature("Shared with the people you live with.",
            "Invite your household. Everyone sees the same bills, and when one of you ticks a bill off, everyone else sees it.",
            "img/home/sharing.jpg", "Hoard's Sharing screen with two made-up members"),
        new Feature("Reminders before bills are due.",
            "On your phone, in your browser or from the Windows tray, a few days ahead (you choose how many).",
            PhoneImage: "img/home/phone-reminder.jpg",
            PhoneImageAlt: "A reminder on a phone that the water bill is due on Wednesday, with a Mark paid button",
            PhoneImageWide: true),
        new Feature("Plan the months ahead.",
            "See the next few pay cycles, spot double payments and bank holiday paydays, and try \"what if\" changes without touching the real figures.",
            "img/home/months-ahead.jpg", "Hoard's Months ahead table"),
        new Feature("Budgets you spend as you go.",
            "Set a food or travel budget, log what you spend, and see what's left."),
        new Feature("Change history with Undo.",
            "See who changed what, and undo mistakes.",
            "img/home/change-history.jpg", "Hoard's Change history with Undo",
            PhoneImage: "img/home/phone-change-history.jpg", PhoneImageAlt: "Change history on a phone"),
        new Feature("Ideas between you.",
            "Suggest a change (like a cheaper deal) and talk it over before anything changes.",
            PhoneImage: "img/home/phone-suggestions.jpg",
            PhoneImageAlt: "A suggestion about a cheaper broadband deal, with a reply, on a phone"),
    };

    public const string WorksEverywhereHeading = "Works everywhere";
    /// <summary>
    /// Two literals joined with + are still one constant string, so this is a single paragraph, not
    /// two.
    /// </summary>
    public const string WorksEverywhere =
        "Use it in your browser, add it to your phone's home screen, or install it on Windows. " +
        "It works offline and syncs when you're back online. Export to Excel any time.";
    /// <summary>
    /// This section pairs its text with a single phone screenshot and its alt text, unlike the
    /// feature cards, which may carry a wide image too.
    /// </summary>
    public const string WorksEverywhereImage = "img/home/phone-bills.jpg";
    public const string WorksEverywhereImageAlt = "The bills list on a phone";

    /// <summary>
    /// Three points: the third is two literals joined into one string, so it is one list entry, not
    /// two.
    /// </summary>
    public static readonly IReadOnlyList<string> Trust = new[]
    {
        "Free, with no ads and nothing to sell.",
        "Hoard never asks for bank logins, card numbers or account numbers. You type in your own bills.",
        "Your household's data is kept in the UK, encrypted, and only your household can see it in the app. " +
            "See the privacy notice for who else could access it.",
    };
    /// <summary>
    /// Link text only; the privacy notice's location isn't held here.
    /// </summary>
    public const string PrivacyLink = "Read the privacy notice";
    public const string JoinHeading = "Who can join";
    public const string InviteOnly =
        "Hoard is invite-only for now. If someone you live with already uses it, ask them for an invite link.";
    public const string PhoneHeading = "Add it to your phone";
    /// <summary>
    /// Platform name and instruction pairs, typed as named tuples so callers can read Platform and
    /// Hint directly; add a platform by adding a pair here.
    /// </summary>
    public static readonly IReadOnlyList<(string Platform, string Hint)> PhoneSteps = new[]
    {
        ("iPhone", "Open household-app.example in Safari, tap Share, then \"Add to Home Screen\". " +
            "Reminders need this, on iOS 16.4 or later."),
        ("Android", "Open household-app.example in Chrome, tap the menu, then \"Install app\" (or \"Add to Home screen\")."),
    };

    /// <summary>
    /// A longer title pairing the name with a short description, kept separate from Name and
    /// Tagline.
    /// </summary>
    public const string PreviewTitle = "Hoard: household bills, shared";
}
