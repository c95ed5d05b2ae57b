using System.Globalization;
using System.Linq;
using Bills.Core.Data;
using Bills.Core.Models;
using Microsoft.EntityFrameworkCore;

namespace Bills.Core.Services;

/// <summary>Dashboard figures: outstanding, paid this month, overdue.</summary>
/// <param name="Outstanding">Unpaid (not draft) value.</param>
/// <param name="Paid">Value paid this month.</param>
/// <param name="Overdue">Overdue unpaid value.</param>
public sealed record CompanyStats(double Outstanding, double Paid, double Overdue);

/// <summary>
/// Owns the user's companies and which one is active.
/// The active company is shared by Dashboard, Invoices and Customers,
/// rather than each screen quietly filtering on its own. Every query goes through
/// this class, so isolation is enforced in one place.
/// All writes here go through <see cref="DataStore"/> directly.
/// </summary>
public static class CompanyManager
{
    /// <summary>The single company that always exists.</summary>
    public const string DefaultCompanyName = "My Company";

    /// <summary>Title for the required-name message.</summary>
    public const string ValidationTitle = "Name required";

    /// <summary>Raised whenever the active company changes or the company list is updated.</summary>
    public static event EventHandler? CompanyChanged;

    private static DataStore Store => CoreContext.Store;

    /// <summary>
    /// The company everything is filtered by. Never null:
    /// it heals around a deleted or missing company.
    /// </summary>
    public static Company ActiveCompany
    {
        get
        {
            var guid = Preferences.ActiveCompanyGuid;
            if (!string.IsNullOrEmpty(guid))
            {
                var found = Find(guid);
                if (found is not null)
                    return found;
            }

            var first = All(includeArchived: true).FirstOrDefault();
            if (first is not null)
            {
                Preferences.ActiveCompanyGuid = first.Guid;
                return first;
            }

            return EnsureDefaultCompany();
        }
    }

    /// <summary>Guid of the active company.</summary>
    public static string ActiveCompanyGuid => ActiveCompany.Guid;

    /// <summary>Makes <paramref name="guid"/> the active company.</summary>
    public static void SwitchTo(string guid)
    {
        Preferences.ActiveCompanyGuid = guid;
        RaiseCompanyChanged();
    }

    // ------------------------------------------------------------------
    // Reading
    // ------------------------------------------------------------------

    /// <summary>All companies in display order.</summary>
    public static List<Company> All(bool includeArchived = false)
    {
        using var db = Store.Open();
        return db.Companies.AsNoTracking()
                 .Where(c => includeArchived || !c.IsArchived)
                 .OrderBy(c => c.SortOrder)
                 .ThenBy(c => c.CreatedDate)
                 .ToList();
    }

    /// <summary>Finds a company by guid.</summary>
    public static Company? Find(string guid)
    {
        if (string.IsNullOrEmpty(guid)) return null;
        using var db = Store.Open();
        return db.Companies.AsNoTracking().FirstOrDefault(c => c.Guid == guid);
    }

    // ------------------------------------------------------------------
    // First run / migration
    // ------------------------------------------------------------------

    /// <summary>
    /// Guarantees a company exists, creating the default one on first run.
    /// Call once at startup and after a restore.
    /// </summary>
    public static Company EnsureDefaultCompany()
    {
        Company created;
        using (var db = Store.Open())
        {
            var existing = db.Companies.AsNoTracking()
                             .OrderBy(c => c.SortOrder)
                             .ThenBy(c => c.CreatedDate)
                             .FirstOrDefault();
            if (existing is not null)
            {
                Preferences.ActiveCompanyGuid = existing.Guid;
                return existing;
            }

            created = new Company { Name = DefaultCompanyName, SortOrder = 0 };
            created.SetTemplate(InvoiceTemplate.Default);
            db.Companies.Add(created);
            db.SaveChanges();
        }

        Preferences.ActiveCompanyGuid = created.Guid;
        Store.NotifyChanged();
        return created;
    }

    /// <summary>
    /// Stamps any invoice, customer or item saved before companies
    /// existed with the active company.
    /// </summary>
    public static void MigrateIfNeeded()
    {
        var active = ActiveCompany.Guid;
        if (string.IsNullOrEmpty(active)) return;

        var changed = 0;
        using (var db = Store.Open())
        {
            foreach (var inv in db.Invoices.Where(x => x.CompanyId == null || x.CompanyId == "").ToList())
            {
                inv.CompanyId = active;
                changed++;
            }

            foreach (var c in db.Customers.Where(x => x.CompanyId == null || x.CompanyId == "").ToList())
            {
                c.CompanyId = active;
                changed++;
            }

            foreach (var it in db.Items.Where(x => x.CompanyId == null || x.CompanyId == "").ToList())
            {
                it.CompanyId = active;
                changed++;
            }

            if (changed > 0) db.SaveChanges();
        }

        if (changed > 0)
            Store.NotifyChanged();
        RaiseCompanyChanged();
    }

    // ------------------------------------------------------------------
    // Dashboard figures
    // ------------------------------------------------------------------

    /// <summary>Dashboard figures for the active company, as of <paramref name="now"/> (defaults to today).</summary>
    public static CompanyStats Stats(DateTime? now = null)
    {
        var companyId = ActiveCompany.Guid;
        var monthStart = (now ?? DateTime.Now).StartOfMonth();
        var monthEnd = monthStart.AddMonths(1);

        double outstanding = 0, paid = 0, overdue = 0;
        using var db = Store.Open();
        var byId = InvoiceService.ItemMap(db);
        foreach (var inv in db.Invoices.AsNoTracking().Where(i => i.CompanyId == companyId).ToList())
        {
            var amount = InvoiceCalculator.TotalIncludingTax(InvoiceCalculator.Lines(inv, byId));
            switch (inv.Status)
            {
                case InvoiceState.Unpaid:
                    outstanding += amount;
                    break;
                case InvoiceState.Overdue:
                    outstanding += amount;
                    overdue += amount;
                    break;
                case InvoiceState.Paid when inv.InvoiceDate is { } paidWhen
                    && paidWhen >= monthStart && paidWhen < monthEnd:
                    paid += amount;
                    break;
            }
        }
        return new CompanyStats(outstanding, paid, overdue);
    }

    // ------------------------------------------------------------------
    // Design tokens
    // ------------------------------------------------------------------

    /// <summary>Swatches offered by the company form.</summary>
    public static readonly IReadOnlyList<string> SwatchHexes = new[]
    {
        "#0EA06E", // brand accent
        "#3B6FD4",
        "#C0722A",
        "#C03A2C",
        "#6A4FA3", "#0a7d55", "#15181e", "#e0a100",
    };

    // ------------------------------------------------------------------
    // Drafts and validation for the company screen
    // ------------------------------------------------------------------

    /// <summary>Blank company pre-filled with defaults.</summary>
    public static Company NewCompanyDefaults()
    {
        string currencyCode;
        try { currencyCode = RegionInfo.CurrentRegion.ISOCurrencySymbol; }
        catch (ArgumentException) { currencyCode = "USD"; }
        if (string.IsNullOrWhiteSpace(currencyCode)) currencyCode = "USD";

        return new Company
        {
            Name = "",
            TaxIdLabel = "VAT No.",
            InvoicePrefix = "INV",
            PaperSize = "A4",
            ColorHex = "#0EA06E",

            // The device's regional settings: the currency and locale an invoice made
            // in this region would naturally use.
            CurrencyCode = currencyCode,
            LocaleIdentifier = CultureInfo.CurrentCulture.Name,
        };
    }

    /// <summary>Returns an error message, or null when the draft is usable.</summary>
    public static string? Validate(Company draft)
    {
        if (!string.IsNullOrWhiteSpace(draft.Name))
            return null;
        return "Please give this company a name before saving.";
    }

    /// <summary>Trims user-entered fields.</summary>
    public static void Normalize(Company c)
    {
        c.Name = (c.Name ?? "").Trim();
        c.RegNumber = (c.RegNumber ?? "").Trim();
        c.VatNumber = (c.VatNumber ?? "").Trim();
        c.TaxIdLabel = (c.TaxIdLabel ?? "").Trim();
        c.InvoicePrefix = (c.InvoicePrefix ?? "").Trim();
    }

    // ------------------------------------------------------------------
    // Writing
    // ------------------------------------------------------------------

    /// <summary>Saves a new company and makes it the active one.</summary>
    public static Company Create(Company draft)
    {
        Normalize(draft);
        if (string.IsNullOrEmpty(draft.Guid)) draft.Guid = Guids.New();
        draft.CreatedDate = DateTime.Now;
        using (var db = Store.Open())
        {
            draft.SortOrder = db.Companies.Count();
            db.Companies.Add(draft);
            db.SaveChanges();
        }
        Store.NotifyChanged();
        // A newly created company becomes the active selection, so the
        // invoice/customer defaults fill from it.
        SwitchTo(draft.Guid);
        SettingsStore.NotifySettingsChanged();
        return draft;
    }

    /// <summary>Saves an edited company.</summary>
    public static void Update(Company company)
    {
        Normalize(company);
        using (var db = Store.Open())
        {
            var row = db.Companies.FirstOrDefault(c => c.Guid == company.Guid);
            if (row is null) return;
            db.Entry(row).CurrentValues.SetValues(company);   // copy onto tracked entity, keep its key
            db.SaveChanges();
        }
        Store.NotifyChanged();
        SettingsStore.NotifySettingsChanged();   // the company's defaults shape the invoice/customer screens
    }

    /// <summary>Stores a company's invoice template.</summary>
    public static void SaveTemplate(string companyGuid, InvoiceTemplate template)
    {
        using (var db = Store.Open())
        {
            var row = db.Companies.FirstOrDefault(c => c.Guid == companyGuid);
            if (row is null) return;
            row.SetTemplate(template);
            db.SaveChanges();
        }
        Store.NotifyChanged();
        SettingsStore.NotifySettingsChanged();
    }

    /// <summary>
    /// Deletes a company. The last remaining company cannot be deleted.
    /// When the active company is removed, data rows move to the new active company.
    /// </summary>
    public static bool Delete(string guid)
    {
        var remaining = All(includeArchived: true);
        if (remaining.Count <= 1) return false;
        if (remaining.All(c => c.Guid != guid)) return false;
        var fallback = remaining.First(c => c.Guid != guid);

        if (ActiveCompany.Guid == guid)
            Preferences.ActiveCompanyGuid = fallback.Guid;

        var active = ActiveCompany.Guid;        // post-switch active, used to re-home orphaned data
        using (var db = Store.Open())
        {
            if (active != guid)
            {
                foreach (var inv in db.Invoices.Where(x => x.CompanyId == guid).ToList()) inv.CompanyId = active;
                foreach (var c in db.Customers.Where(x => x.CompanyId == guid).ToList()) c.CompanyId = active;
                foreach (var it in db.Items.Where(x => x.CompanyId == guid).ToList()) it.CompanyId = active;
            }
            var row = db.Companies.FirstOrDefault(c => c.Guid == guid);
            if (row is not null) db.Companies.Remove(row);
            db.SaveChanges();
        }
        Store.NotifyChanged();
        RaiseCompanyChanged();
        return true;
    }

    /// <summary>Persists the supplied company order and notifies subscribers.</summary>
    public static void Reorder(IList<string> guidsInOrder)
    {
        using (var db = Store.Open())
        {
            var byGuid = db.Companies.ToList().ToDictionary(c => c.Guid);
            for (var i = 0; i < guidsInOrder.Count; i++)
                if (byGuid.TryGetValue(guidsInOrder[i], out var c)) c.SortOrder = i;
            db.SaveChanges();
        }
        Store.NotifyChanged();
    }

    // ------------------------------------------------------------------
    // Subtitle/events
    // ------------------------------------------------------------------

    /// <summary><c>"2 companies · Active: My Company"</c> for Settings/Companies.</summary>
    public static string CompaniesSubtitle()
    {
        var count = All().Count;
        var active = ActiveCompany.Name;
        return count == 1
            ? $"1 company · Active: {active}"
            : $"{count} companies · Active: {active}";
    }

    /// <summary>Raises <see cref="CompanyChanged"/>.</summary>
    public static void RaiseCompanyChanged() => CompanyChanged?.Invoke(null, EventArgs.Empty);
}
