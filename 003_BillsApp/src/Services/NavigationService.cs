using Bills.Core.Models;

namespace Bills.App.Services;

/// <summary>Where an in-app link goes: a section, what to do there, and the record it names.</summary>
public sealed record RouteRequest(AppSection Section, RouteKind Kind, string? Id);

/// <summary>
/// Moves between the five sections and carries links into them. The shell navigates its frame
/// through <see cref="SectionNavigator"/>; a page picks up a link left for it with
/// <see cref="TakePendingRoute"/> when it arrives, or hears <see cref="RouteRequested"/> while it
/// is already showing. The page on screen sets the back, search and "new" handlers; they are
/// cleared on each navigation so a shortcut never reaches a page that has gone.
/// </summary>
public static class NavigationService
{
    public static AppSection CurrentSection { get; private set; } = AppSection.Invoices;

    /// <summary>Set by the shell: shows a section's page.</summary>
    public static Action<AppSection>? SectionNavigator { get; set; }

    /// <summary>A link waiting for its section's page to arrive.</summary>
    public static RouteRequest? PendingRoute { get; private set; }

    public static Func<bool>? BackHandler { get; set; }
    public static Action? SearchFocusHandler { get; set; }
    public static Action? NewInCurrentSection { get; set; }

    /// <summary>Opens the company editor (null for a new company) in Settings.</summary>
    public static Action<string?> OpenCompanyEditor { get; set; } =
        guid => Route(AppSection.Settings, RouteKind.OpenCompanyEditor, guid);

    public static event EventHandler<RouteRequest>? RouteRequested;
    public static event EventHandler<AppSection>? SectionReselected;

    /// <summary>The invoice list's status filter, kept across navigations.</summary>
    public static InvoiceState? InvoiceFilter { get; set; }

    /// <summary>The customer the invoice list is narrowed to, if any.</summary>
    public static string? InvoiceCustomerGuid { get; set; }

    /// <summary>Shows a section's page.</summary>
    public static void Navigate(AppSection section)
    {
        CurrentSection = section;
        BackHandler = null;
        SearchFocusHandler = null;
        NewInCurrentSection = null;
        SectionNavigator?.Invoke(section);
    }

    /// <summary>The user picked a section: a new one is shown, the one on screen goes back to its list.</summary>
    public static void GoTo(AppSection section)
    {
        if (section == CurrentSection) SectionReselected?.Invoke(null, section);
        else Navigate(section);
    }

    /// <summary>The link for a section when its page arrives; null when none is waiting for it.</summary>
    public static RouteRequest? TakePendingRoute(AppSection section)
    {
        if (PendingRoute is not { } route || route.Section != section) return null;
        PendingRoute = null;
        return route;
    }

    /// <summary>Forgets links and filters that belong to the data that was showing (a store or company switch).</summary>
    public static void Reset()
    {
        PendingRoute = null;
        InvoiceFilter = null;
        InvoiceCustomerGuid = null;
    }

    public static void OpenSettings() => GoTo(AppSection.Settings);

    public static void OpenInvoice(string guid) => Route(AppSection.Invoices, RouteKind.OpenInvoice, guid);

    public static void NewInvoice(string? customerGuid) => Route(AppSection.Invoices, RouteKind.NewInvoice, customerGuid);

    public static void NewCustomer() => Route(AppSection.Customers, RouteKind.NewCustomer, null);

    public static void NewItem() => Route(AppSection.Items, RouteKind.NewItem, null);

    public static void FocusSearch() => SearchFocusHandler?.Invoke();

    public static bool GoBack() => BackHandler?.Invoke() ?? false;

    public static void RunNewInCurrentSection() => NewInCurrentSection?.Invoke();

    /// <summary>Hands a link to its section's page: straight away when it is showing, else when it arrives.</summary>
    private static void Route(AppSection section, RouteKind kind, string? id)
    {
        var route = new RouteRequest(section, kind, id);
        if (section == CurrentSection && SectionNavigator is not null && RouteRequested is not null)
        {
            RouteRequested(null, route);
            return;
        }
        PendingRoute = route;
        Navigate(section);
    }
}
