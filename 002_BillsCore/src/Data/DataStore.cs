using System;
using System.IO;
using Bills.Core.Services;
using Microsoft.Data.Sqlite;

namespace Bills.Core.Data;

public sealed class DataStore
{
    public static DataStore Shared { get; } = new();
    public event EventHandler? Changed;

    // Raised when a mode is (de)activated so the UI can close per-company tools
    // that point at a specific database instance.
    public event EventHandler? StoreChanged;

    private DataStore()
    {
        var appData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
        DataFolder = Path.Combine(appData, "Bills Invoice Maker");
        Directory.CreateDirectory(DataFolder);
    }

    /// <summary>
    /// An isolated store confined to a specific folder — used by tests so they
    /// never touch the real user data.
    /// </summary>
    public static DataStore CreateIsolated(string folder)
    {
        Directory.CreateDirectory(folder);
        return new DataStore(folder);
    }

    private DataStore(string folder)
    {
        DataFolder = folder;
    }

    public string DataFolder { get; }

    /// <summary>The production database.</summary>
    public string MainDatabasePath => Path.Combine(DataFolder, "Invoices.db");

    /// <summary>
    /// Dedicated demo database. It is independent of, and never touches, <see cref="MainDatabasePath"/>.
    /// </summary>
    public string DemoDatabasePath => Path.Combine(DataFolder, "Demo.db");

    public bool IsDemoMode { get; private set; }

    public string ActiveDatabasePath => IsDemoMode ? DemoDatabasePath : MainDatabasePath;

    public AppDbContext Open() => new(ActiveDatabasePath);

    public void EnsureCreated()
    {
        using var context = new AppDbContext(ActiveDatabasePath);
        context.Database.EnsureCreated();
    }

    public void NotifyChanged() => Changed?.Invoke(this, EventArgs.Empty);

    /// <summary>
    /// Activates, refreshes, or deactivates demo mode, seeding a deterministic dataset on
    /// each activation. The seed callback lets the App layer reuse its existing seeder
    /// without Core depending on App startup logic.
    /// </summary>
    public void UseDemoStore(bool enabled, Action<AppDbContext>? seed = null)
    {
        if (!enabled)
        {
            IsDemoMode = false;
            StoreChanged?.Invoke(this, EventArgs.Empty);
            NotifyChanged();
            return;
        }

        // Rebuild from scratch so repeated toggles are idempotent. Pooled SQLite
        // connections can otherwise keep the files locked.
        SqliteConnection.ClearAllPools();
        foreach (var suffix in new[] { "", "-shm", "-wal", "-journal" })
        {
            var path = DemoDatabasePath + suffix;
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }

        IsDemoMode = true;
        using (var context = new AppDbContext(DemoDatabasePath))
        {
            context.Database.EnsureCreated();
            seed?.Invoke(context);
            context.SaveChanges();
        }
        StoreChanged?.Invoke(this, EventArgs.Empty);
        NotifyChanged();
    }
}
