namespace Bills.Core.Services;

using Bills.Core.Data;

/// <summary>
/// The store this library reads and writes, plus the boot wiring that goes with switching it.
/// </summary>
public static class CoreContext
{
    private static DataStore? _store;

    /// <summary>
    /// The current store; <see cref="DataStore.Shared"/> until <see cref="UseStore"/> is called.
    /// </summary>
    public static DataStore Store
    {
        get => _store ?? (_store = DataStore.Shared);
    }

    /// <summary>
    /// Points this library at a different store and re-reads preferences.
    /// </summary>
    public static void UseStore(DataStore store)
    {
        _store = store;
        Preferences.Reload();
    }
}
