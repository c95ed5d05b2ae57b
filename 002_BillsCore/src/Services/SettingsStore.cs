/*
 * Keeps settings as one string per key, opening a fresh store context for each read or write. Set
 * inserts or overwrites the row and then raises the store's change notification. VatIncluded also
 * raises SettingsChanged, which plain Set does not. Booleans are stored as the text "true" or
 * "false".
 */
using Bills.Core.Data;
using Microsoft.EntityFrameworkCore;

namespace Bills.Core.Services;

// Key/value settings: one string value per key.
public static class SettingsStore
{
    public const string VatIncludedKey = "VAT_INCLUDED";
    public const string DefaultsCreatedKey = "DEFAULTS_CREATED";

    public static event EventHandler? SettingsChanged;

    private static DataStore Store => CoreContext.Store;

    public static string? Get(string key)
    {
        using var db = Store.Open();
        // Returns null when the key has no row.
        return db.Settings.AsNoTracking().FirstOrDefault(s => s.Key == key)?.Value;
    }

    public static void Set(string key, string value)
    {
        using (var db = Store.Open())
        {
            var setting = db.Settings.FirstOrDefault(s => s.Key == key);
            // An unknown key gets a new row; a known key is overwritten in place.
            if (setting == null) db.Settings.Add(new Setting { Key = key, Value = value });
            else setting.Value = value;
            db.SaveChanges();
        }
        Store.NotifyChanged();
    }

    /// <summary>
    /// Only the exact text "true" counts; a missing key, "True" or any other text reads as false.
    /// </summary>
    public static bool GetBool(string key) => Get(key) == "true";

    public static void SetBool(string key, bool value) => Set(key, value ? "true" : "false");

    public static bool VatIncluded
    {
        get => GetBool(VatIncludedKey);
        // SettingsChanged fires after the value is saved, so listeners read the new value.
        set { SetBool(VatIncludedKey, value); NotifySettingsChanged(); }
    }

    // Flat key → value view.
    public static Dictionary<string, string> All()
    {
        using var db = Store.Open();
        return db.Settings.AsNoTracking().ToList().ToDictionary(s => s.Key, s => s.Value);
    }

    public static void NotifySettingsChanged() => SettingsChanged?.Invoke(null, EventArgs.Empty);
}
