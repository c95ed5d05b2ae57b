/*
 * Keeps a per-household cache of JSON files on disk and runs the cloud session built on it.
 * FilePersistence writes each file through a temporary copy, and CloudSession uses it for me.json,
 * view-{id}.json, bank-holidays.json and the household snapshots. A session starts either offline
 * from those cached files or online from the server, and then holds Me, Current and Status. Member
 * and household edits go to the API first, then refresh the household settings, the cached view
 * and me.json in that order. Signing out saves, signs out, then wipes the cached JSON and clears
 * the remembered household.
 */
using System.IO;
using System.Net.Http;
using System.Text.Json;
using System.Text.Json.Nodes;
using Bills.Client;

namespace Bills.App;

/// <summary>
/// Household snapshots go in household-{id}.json. The other methods take names relative to the
/// directory passed in.
/// </summary>
public sealed class FilePersistence : IClientPersistence
{
    private readonly string _dir;

    public FilePersistence(string dir) => _dir = dir;

    private string PathFor(string householdId) => Path.Combine(_dir, "household-" + householdId + ".json");

    public async Task<ClientSnapshot?> LoadAsync(string householdId)
    {
        var path = PathFor(householdId);
        // A missing file and malformed JSON both give null, so the caller treats them as having no
        // snapshot. I/O errors still propagate.
        if (!File.Exists(path)) return null;
        try { return ClientSnapshot.FromJson(JsonNode.Parse(await File.ReadAllTextAsync(path))); }
        catch (JsonException) { return null; }
    }

    public Task SaveAsync(string householdId, ClientSnapshot snapshot)
        => WriteAsync(PathFor(householdId), snapshot.ToJson().ToJsonString());

    public async Task<string?> ReadAsync(string name)
    {
        var path = Path.Combine(_dir, name);
        return File.Exists(path) ? await File.ReadAllTextAsync(path) : null;
    }

    public async Task WriteAsync(string nameOrPath, string text)
    {
        Directory.CreateDirectory(_dir);
        // A rooted path is used as given. Any other name is combined with the cache directory.
        var path = Path.IsPathRooted(nameOrPath) ? nameOrPath : Path.Combine(_dir, nameOrPath);
        // The text goes to a .tmp sibling, is flushed through to disk, and is then moved over the
        // target. The target is therefore replaced only once the full text has been written.
        var tmp = path + ".tmp";
        await using (var fs = new FileStream(tmp, FileMode.Create, FileAccess.Write, FileShare.None))
        {
            var bytes = System.Text.Encoding.UTF8.GetBytes(text);
            await fs.WriteAsync(bytes);
            fs.Flush(true);
        }
        File.Move(tmp, path, overwrite: true);
    }

    /// <summary>
    /// Errors are swallowed, and the task is already complete when it is returned.
    /// </summary>
    public Task DeleteAsync(string name)
    {
        try
        {
            var p = Path.Combine(_dir, name);
            if (File.Exists(p)) File.Delete(p);
        }
        catch { }
        return Task.CompletedTask;
    }

    /// <summary>
    /// Only *.json files in the top directory are removed, so leftover .tmp files stay. If one
    /// deletion fails, the catch stops the loop and the remaining files are kept.
    /// </summary>
    public void DeleteAll()
    {
        try
        {
            if (!Directory.Exists(_dir)) return;
            foreach (var f in Directory.EnumerateFiles(_dir, "*.json")) File.Delete(f);
        }
        catch { }
    }
}

public sealed class CloudSession
{
    private readonly AppHost _host;
    private readonly FilePersistence _files;

    public CloudAuth Auth { get; }
    public BillsApi Api { get; }
    public MeInfo? Me { get; private set; }
    public HouseholdClient? Current { get; private set; }
    public CloudStatus Status { get; private set; }
    public string? HolidaysJson { get; private set; }

    public CloudSession(AppHost host)
    {
        _host = host;
        // The cache lives under LocalRoot/cloud. API calls go through an HttpClient whose handler
        // is built from Auth.
        _files = new FilePersistence(Path.Combine(host.LocalRoot, "cloud"));
        Auth = new CloudAuth(host.LocalRoot);
        Api = new BillsApi(new HttpClient(new CloudAuth.Handler(Auth))
        {
            BaseAddress = new Uri(CloudConfig.ApiBase + "/"),
            Timeout = TimeSpan.FromSeconds(100),
        });
    }

    /// <summary>
    /// Uses this user's name from the member list first, then Me.Name, then "Me".
    /// </summary>
    public string DisplayName => Current?.View.Members.FirstOrDefault(m => m.UserId == Me?.UserId)?.DisplayName
                                 ?? Me?.Name ?? "Me";
    public string HouseholdName => Current?.View.Name ?? "";

    /// <summary>Offline start: presents whatever is cached. False when there's nothing to show.</summary>
    public async Task<bool> TryOpenFromCacheAsync()
    {
        try
        {
            bool signedIn;
            // If TrySilentAsync returns null, me.json is not read and the method returns false. A
            // network failure is treated as signed in, so the cached copy can still open offline.
            try { signedIn = await Auth.TrySilentAsync() is not null; }
            catch (HttpRequestException ex)                      // can't check now: open the copy
            {
                _host.Log.Info("Sign-in can't be checked now: " + ex.Message);
                signedIn = true;
            }
            var meText = signedIn ? await _files.ReadAsync("me.json") : null;
            var me = meText is null ? null : JsonSerializer.Deserialize<MeInfo>(meText);
            // Prefers the household saved in settings if the cached user still lists it; otherwise
            // it takes the first one.
            var pick = me?.Households.FirstOrDefault(h => h.Id == _host.Settings.CloudHousehold)
                       ?? me?.Households.FirstOrDefault();
            if (me is null || pick is null) return false;

            // Without a cached view there is nothing to show, so the method returns false even
            // when me.json exists.
            var view = await _files.ReadAsync("view-" + pick.Id + ".json");
            if (view is null) return false;
            HolidaysJson = await _files.ReadAsync("bank-holidays.json");
            Me = me;
            Current = await HouseholdClient.OpenAsync(Api, _files, pick.Id, _host.CloudDeviceName,
                pick.DisplayName, ViewJson.Parse(view), HolidaysJson, preferCache: true);
            Status = CloudStatus.Ready;
            return true;
        }
        catch (Exception ex)
        {
            _host.Log.Warn("Opening from this PC's copy failed: " + ex.Message);
            Me = null;
            Current = null;
            return false;
        }
    }

    /// <summary>Online start (server or silent sign-in worked): pick the household and sync.</summary>
    public async Task OpenOnlineAsync()
    {
        // Holidays are fetched first so that HolidaysJson can be passed to OpenAsync.
        await RefreshHolidaysAsync();
        Me = await Api.GetMeAsync();
        await _files.WriteAsync("me.json", JsonSerializer.Serialize(Me));
        if (Me.Households.Count == 0)
        {
            Status = CloudStatus.NeedsInvite;
            Current = null;
            return;
        }
        var pick = Me.Households.FirstOrDefault(h => h.Id == _host.Settings.CloudHousehold)
                   ?? Me.Households[0];
        var cachedView = await _files.ReadAsync("view-" + pick.Id + ".json");
        Current = await HouseholdClient.OpenAsync(Api, _files, pick.Id, _host.CloudDeviceName,
            pick.DisplayName, cachedView is null ? null : ViewJson.Parse(cachedView), HolidaysJson);
        // The view and the chosen household are persisted, and Status becomes Ready, before the
        // sync runs. A sync exception therefore propagates with the session already Ready.
        await SaveViewAsync();
        _host.Settings.CloudHousehold = pick.Id;
        _host.SaveSettings();
        Status = CloudStatus.Ready;
        await Current.SyncAsync();
    }

    /// <summary>Refresh me/members after an edit, and drop out if we were removed elsewhere.
    /// Returns false when the household is no longer ours.</summary>
    public async Task<bool> RefreshAsync()
    {
        if (Current is null) return false;
        var me = await Api.GetMeAsync();
        Me = me;
        await _files.WriteAsync("me.json", JsonSerializer.Serialize(me));
        // Returns false when the open household is missing from the server's list. Current itself
        // is left as it is.
        if (me.Households.All(h => h.Id != Current.HouseholdId)) return false;
        await Current.RefreshSettingsAsync();
        await SaveViewAsync();
        await RefreshHolidaysAsync();
        return true;
    }

    public async Task<SyncResult?> SyncAsync()
        => Current is null ? null : await Current.SyncAsync();

    public Task SaveAsync() => Current?.SaveAsync() ?? Task.CompletedTask;

    private Task SaveViewAsync()
    {
        return Current is null ? Task.CompletedTask
            : _files.WriteAsync("view-" + Current.HouseholdId + ".json", ViewJson.Write(Current.View));
    }

    /// <summary>Fresh bank-holiday dates, falling back to this PC's copy when offline.</summary>
    private async Task RefreshHolidaysAsync()
    {
        try
        {
            using var http = new HttpClient { BaseAddress = new Uri(CloudConfig.ApiBase + "/"), Timeout = TimeSpan.FromSeconds(20) };
            var json = await http.GetStringAsync("api/bank-holidays");
            // Responses of 100 characters or fewer, such as "[]", are ignored and the previous
            // HolidaysJson is kept.
            if (json.Length > 100)
            {
                HolidaysJson = json;
                await _files.WriteAsync("bank-holidays.json", json);
                Current?.SetHolidaysJson(json);
            }
        }
        catch { HolidaysJson ??= await _files.ReadAsync("bank-holidays.json"); }
    }

    /// <summary>Accept someone else's invite and remember the household.</summary>
    public async Task<string> AcceptInviteAsync(string link, string displayName, string? householdName)
    {
        // The token is the last path segment after trimming; for example "a/invite/abc/" gives
        // "abc".
        var token = link.Trim().TrimEnd('/').Split('/').Last();
        var preview = await Api.PreviewInviteAsync(token);
        if (!preview.Valid) throw new InvalidOperationException("This invite can't be used: " + preview.Status + ".");
        var householdId = await Api.AcceptInviteAsync(token, displayName,
            preview.Type == "new" ? householdName : null);
        _host.Settings.CloudHousehold = householdId;
        _host.SaveSettings();
        return householdId;
    }

    /// <summary>
    /// True only when Me appears in the member list with the exact role string "Owner".
    /// </summary>
    public bool IsOwner => Current is not null && Me is not null
        && Current.View.Members.Any(m => m.UserId == Me.UserId && m.Role == "Owner");

    /// <summary>Household-wide settings (name + the preferences we mirror).</summary>
    public async Task UpdateHouseholdAsync(string name, JsonObject settings)
    {
        if (Current is null) return;
        await Current.UpdateSettingsAsync(name, settings);
        await SaveViewAsync();
    }

    public async Task SetMyNameAsync(string displayName)
    {
        if (Current is null || Me is null) return;
        await Api.PutMemberAsync(Current.HouseholdId, Me.UserId, new JsonObject { ["displayName"] = displayName });
        await RefreshMembersAsync();
    }

    public async Task SetRoleAsync(string userId, string role)
    {
        if (Current is null) return;
        await Api.PutMemberAsync(Current.HouseholdId, userId, new JsonObject { ["role"] = role });
        await RefreshMembersAsync();
    }

    public async Task RemoveMemberAsync(string userId)
    {
        if (Current is null) return;
        await Api.RemoveMemberAsync(Current.HouseholdId, userId);
        await RefreshMembersAsync();
    }

    /// <summary>Creates an invite and returns its web link and expiry.</summary>
    public async Task<(string url, DateTimeOffset expires)> CreateInviteLinkAsync(bool join, string webBase)
    {
        if (Current is null) throw new InvalidOperationException("No household is open.");
        var invite = join ? await Api.CreateJoinInviteAsync(Current.HouseholdId) : await Api.CreateNewInviteAsync();
        // The link is webBase with any trailing slash removed, followed by the invite's Path.
        return (webBase.TrimEnd('/') + invite.Path, invite.Expires);
    }

    public async Task LeaveOrDeleteAsync(bool delete)
    {
        if (Current is null || Me is null) return;
        var id = Current.HouseholdId;
        if (delete) await Api.DeleteHouseholdAsync(id);
        else await Api.RemoveMemberAsync(id, Me.UserId);
        // Local state changes only after the server call succeeds. If that call throws, Current
        // and the cache stay as they were.
        Current = null;
        // Removes both the cached view and the household snapshot for this id.
        foreach (var f in new[] { "view-" + id + ".json", "household-" + id + ".json" })
            await _files.DeleteAsync(f);
        _host.Settings.CloudHousehold = null;
        _host.SaveSettings();
        Me = await Api.GetMeAsync();
        await _files.WriteAsync("me.json", JsonSerializer.Serialize(Me));
    }

    /// <summary>
    /// Re-reads the household settings, rewrites the cached view, then refetches Me and rewrites
    /// me.json.
    /// </summary>
    private async Task RefreshMembersAsync()
    {
        if (Current is null) return;
        await Current.RefreshSettingsAsync();
        await SaveViewAsync();
        Me = await Api.GetMeAsync();
        await _files.WriteAsync("me.json", JsonSerializer.Serialize(Me));
    }

    public async Task SignOutAsync()
    {
        // Saves the current household before signing out. DeleteAll then removes the cached JSON
        // files, and in-memory state is cleared last.
        await SaveAsync();
        await Auth.SignOutAsync();
        _files.DeleteAll();
        _host.Settings.CloudHousehold = null;
        _host.SaveSettings();
        Me = null;
        Current = null;
        Status = CloudStatus.SignedOut;
    }
}
