using Bills.Core.Data;
using Microsoft.EntityFrameworkCore;

namespace Bills.Core.Services;

/// <summary>
/// One-time and mode-switching startup work.
/// </summary>
public static class Bootstrapper
{
    private static DataStore Store => CoreContext.Store;

    /// <summary>Called once from the platform startup.</summary>
    public static void Start()
    {
        Store.EnsureCreated();
        InvoiceService.SweepOverdue();   // anything whose terms lapsed while the app was shut reads
                                         // Overdue from the first paint, not from somebody opening it

        CreateDefaults();
        CompanyManager.MigrateIfNeeded();

        if (Preferences.DemoMode)
            SetDemoMode(true);            // re-points the store to the demo data
    }

    /// <summary>First run only: the settled defaults for a brand-new install. The flag guards
    /// against re-seeding anything a user later deleted.</summary>
    public static void CreateDefaults()
    {
        if (SettingsStore.GetBool("DEFAULTS_CREATED")) return;

        using (var context = Store.Open())
        {
            TaxService.CreateDefaults(context);
            PaymentTermService.CreateDefaults(context);
            context.SaveChanges();
        }
        SettingsStore.SetBool("DEFAULTS_CREATED", true);
    }

    /// <summary>Switches between the live database and the demo database, then selects
    /// the first company of the store now in use.</summary>
    public static void SetDemoMode(bool on)
    {
        // The saved company belongs to the store being left.
        Preferences.ActiveCompanyGuid = null;
        Preferences.DemoMode = on;

        if (on)
        {
            Store.UseDemoStore(on, DemoSeeder.Seed);
        }
        else
        {
            Store.UseDemoStore(false, null);           // back to the real database...
            Store.EnsureCreated();                     // ...and make sure its schema is there
        }

        Preferences.ActiveCompanyGuid = CompanyManager.All(true).FirstOrDefault()?.Guid;
    }
}
