using System;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using Bills.Core;

namespace Bills.Client;

/// <summary>
/// Outcome of one sync attempt. Offline is not an error: everything still works locally.
/// </summary>
public sealed record SyncResult(bool Online, int Uploaded, int Pulled, int Rejected, string Error);

/// <summary>
/// Reconciles the local outbox/cursor with the server.
/// </summary>
public sealed partial class SyncEngine {
    public const int Batch = 100;

    private readonly BillsApi _api;
    private readonly SemaphoreSlim _one = new(1, 1);

    public SyncEngine(BillsApi api) => _api = api;
}

/// <summary>
/// An open household: its verified settings and key material, the local store, and the session
/// built on top. Settings changes are applied to the running session.
/// </summary>
public sealed class HouseholdClient {
    private readonly BillsApi _api;
    private readonly SyncEngine _sync;

    private HouseholdClient(BillsApi api, ClientStore store, HouseholdView view, BillsSession session, string holidaysJson) {
        _api = api;
        _sync = new SyncEngine(api);
        Store = store;
        View = view;
        Session = session;
        _holidaysJson = holidaysJson;
    }

    public ClientStore Store { get; }
    public HouseholdView View { get; private set; }
    public BillsSession Session { get; }
    public string HouseholdId => Store.HouseholdId;
    public HouseholdSettings Settings => Session.Settings;

    /// <summary>
    /// Opens a household for a member device: fetches the verified view, loads the local store,
    /// and builds the session. <paramref name="holidaysJson"/> is cached holiday data.
    /// </summary>
    /// <param name="device">device id</param>
    /// <param name="cachedView">used when the server can't be reached, or instead of fetching when preferCache is set</param>
    /// <param name="preferCache">skip the fetch when a cached view is given</param>
    public static async Task<HouseholdClient> OpenAsync(
        BillsApi api, IClientPersistence persistence, string householdId,
        string device, string displayName,
        HouseholdView cachedView = null, string holidaysJson = null,
        bool preferCache = false) {
        var store = new ClientStore(householdId, persistence);
        await store.LoadAsync();
        HouseholdView view = cachedView;
        if (!preferCache || cachedView is null) {
            try {
                view = await api.GetHouseholdAsync(householdId);
            } catch (ApiException ex) when (ex.IsOffline && cachedView is not null) {
                store.IsOnline = false;
            }
        }
        if (view is null) {
            throw new ApiException(null, "offline", "Can't reach Hoard to open this household for the first time.");
        }
        HouseholdSettings settings = view.ToCore();
        var session = new BillsSession(store, BankHolidays.WithFresher(settings.BankHolidayRegion, holidaysJson),
            new EventFactory(device, displayName), null, settings);
        session.Reload(true, true);
        return new HouseholdClient(api, store, view, session, holidaysJson);
    }

    public async Task<SyncResult> SyncAsync(CancellationToken ct = default) {
        SyncResult result = await _sync.SyncAsync(Store, ct);
        if (result.Online && (result.Pulled > 0 || result.Uploaded > 0 || result.Rejected > 0)) {
            Session.Reload(true, true); // new change events may have arrived
        }
        return result;
    }

    public Task SaveAsync() => Store.SaveAsync();

    /// <summary>Refresh settings + keys from the server, applied immediately.</summary>
    public async Task RefreshSettingsAsync(CancellationToken ct = default) {
        View = await _api.GetHouseholdAsync(HouseholdId, ct);
        ApplySettings();
    }

    /// <summary>Rename and/or change settings, then apply the server's (merged, signed) result.</summary>
    public async Task UpdateSettingsAsync(string name, JsonObject settings, CancellationToken ct = default) {
        View = await _api.PatchHouseholdAsync(HouseholdId, name, settings, ct);
        ApplySettings();
    }

    /// <summary>
    /// Replaces the holidays JSON and reapplies the settings to the session.
    /// </summary>
    public void SetHolidaysJson(string json) {
        _holidaysJson = json; ApplySettings();
    }

    private void ApplySettings() {
        HouseholdSettings s = View.ToCore();
        Session.SetSettings(s, BankHolidays.WithFresher(s.BankHolidayRegion, _holidaysJson));
    }

    private string _holidaysJson;
}
