using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Threading;
using Bills.Client;
using Bills.Core;
using Microsoft.Win32;

namespace Bills.App;

public sealed class AppHost
{
    /// <summary>
    /// The cloud session, or null when cloud hosting is not enabled.
    /// </summary>
    public CloudSession? Cloud { get; }

    public bool IsCloud => Cloud != null;

    private BillsSession PlaceholderSession() => new(
            new InMemoryEventStore(), BankHolidays.Embedded("england-and-wales"),
            new EventFactory(Device, "Me"), Log, HouseholdSettings.V1);

    public async Task<bool> StartCloudAsync()
    {
        var cloud = Cloud!;
        // Open from this PC's own copy first and show the data
        // immediately — no network wait — then check with the server
        // in the background. Signing in fresh (no copy) still needs
        // the network.
        if (await cloud.TryOpenFromCacheAsync())
        {
            Session = cloud.Current!.Session;
            Log.Info($"Bills {Version} (cloud {CloudConfig.ApiBase}) opened household {cloud.Current.HouseholdId} from this PC's copy");
            _ = Application.Current.Dispatcher.InvokeAsync(async () =>
            {
                try
                {
                    if (!await cloud.RefreshAsync())
                    {
                        Log.Warn("This PC is no longer in the household; signing in again");
                        await SignOutCloudAsync();
                        return;
                    }
                }
                catch (Exception ex)
                {
                    Log.Warn($"Background check failed (working from this PC's copy): {ex.Message}");
                }
                await ReloadAsync(force: true);
            });
            return true;
        }

        try
        {
            // Cold start with no copy: sign-in needs the network anyway.
            var account = await cloud.Auth.TrySilentAsync();
            if (account == null)
                return false;
            await cloud.OpenOnlineAsync();
        }
        catch (Exception ex)
        {
            Log.Warn($"Cloud start failed: {ex.Message}");
            return false;
        }

        if (cloud.Status != CloudStatus.Ready)
            return false;
        Session = cloud.Current!.Session;
        Log.Info($"Bills {Version} (cloud {CloudConfig.ApiBase}) opened household {cloud.Current.HouseholdId}");
        return true;
    }

    /// <summary>This household's settings changed; adopt the
    /// refetched session.</summary>
    public void UseCloudHousehold()
    {
        Session = Cloud!.Current!.Session;
        StateChanged?.Invoke();
    }

    /// <summary>
    /// Signs this device out of Bills, pushing pending changes first
    /// when possible, then relaunches.
    /// </summary>
    public async Task SignOutCloudAsync()
    {
        if (Cloud == null)
            return;
        var client = Cloud.Current;
        if (client is { Store.OutboxCount: > 0 })
        {
            try
            {
                await Cloud.SyncAsync();
            }
            catch
            {
                // Offline — sign-out happens regardless.
            }
        }

        await Cloud.SignOutAsync();
        Log.Info("Signed out of Bills on this PC");
        // Back to the sign-in screen: relaunch so the composition root
        // re-reads the choice (cloud vs offline).
        App.RestartInto(Environment.ProcessPath);
    }

    /// <summary>
    /// BILLS_SANDBOX=&lt;dir&gt; relocates everything (settings, data, logs, Run key) under
    /// one disposable root so demo recordings and screenshot runs can't touch the real ones.
    /// </summary>
    public static string? Sandbox => Environment.GetEnvironmentVariable("BILLS_SANDBOX") is { Length: > 0 } s ? s : null;

    public string Device { get; }

    /// <summary>The name this PC's sessions are filed under on the server.</summary>
    public string CloudDeviceName => string.IsNullOrWhiteSpace(Settings.DeviceName)
        ? Device : Settings.DeviceName.Trim();
    public string LocalRoot { get; }
    public string SettingsPath => Path.Combine(LocalRoot, "settings.json");
    public string LogsDir => Path.Combine(LocalRoot, "logs");
    public AppSettings Settings { get; }
    public FileLog Log { get; }
    public BillsSession Session { get; private set; }
    public ChangeLogStore? FileStore { get; private set; }
    public ReminderLedger Reminders { get; }
    private FileSystemWatcher? _watcher;
    private FileSystemWatcher? _releaseWatcher;
    private readonly DispatcherTimer _syncTimer = new() { Interval = TimeSpan.FromSeconds(15) };
    private readonly DispatcherTimer _hourly = new() { Interval = TimeSpan.FromMinutes(15) };
    private bool _wasOnline = true;

    public HouseholdSettings Household => Cloud?.Current?.Session.Settings ?? HouseholdSettings.V1;
    public string DataRoot => Settings.EffectiveDataRoot(Environment.MachineName);
    public string AppRoot => Settings.AppRoot(Environment.MachineName);
    public string ReleaseDir => Path.Combine(AppRoot, "release");
    public string SeedPath => Path.Combine(AppRoot, "seed", "bills-seed.json");
    public string BackupsDir => Path.Combine(AppRoot, "backups");
    public string HolidaysFile => Path.Combine(DataRoot, "bank-holidays.json");
    public bool IsHost => Device.Equals(Settings.HostDevice, StringComparison.OrdinalIgnoreCase);
    public bool IsOnline => Session.Store.IsOnline;
    public string User => Cloud != null ? Cloud.DisplayName : Settings.User ?? Household.Members[0];
    public int LeadDays => Math.Clamp(Settings.ReminderLeadDays, 0, 30);

    public static string Version =>
        (System.Reflection.Assembly.GetEntryAssembly()?.GetName().Version ?? new Version(1, 0, 0)).ToString(3);
    public static string InstallDir =>
        Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Bills");
    public static string InstalledExe => Path.Combine(InstallDir, "Bills.exe");
    public static bool RunningFromInstall =>
        string.Equals(Environment.ProcessPath, InstalledExe, StringComparison.OrdinalIgnoreCase);

    public event Action? StateChanged;
    public event Action? OnlineChanged;

    private BillsSession CreateSession()
    {
        FileStore = new ChangeLogStore(DataRoot, LocalRoot, Device, Log);
        var holidays = BankHolidayFiles.Load(HolidaysFileSafe(), Household.BankHolidayRegion, Log.Warn);
        return new BillsSession(FileStore, holidays, new EventFactory(Device, User), Log, Household);
    }

    private string? HolidaysFileSafe()
    {
        try
        {
            return HolidaysFile;
        }
        catch
        {
            return null;
        }
    }

    public AppHost()
    {
        Current = this;
        Device = Environment.MachineName.ToUpperInvariant();
        LocalRoot = Sandbox is { } sbx ? Path.Combine(sbx, "local") : (AppChannelInfo.StoreLocalRoot ?? InstallDir);
        Directory.CreateDirectory(LocalRoot);
        Settings = AppSettings.Load(SettingsPath);
        if (Sandbox is { } sb && Settings.DataRoot == null)
            Settings.DataRoot = Path.Combine(sb, "data");
        Settings.FirstRun ??= Dates.Today;

        Log = new FileLog(Path.Combine(LocalRoot, "logs"), Device)
        {
            MirrorDir = () => Cloud == null && (Session?.Store.IsOnline ?? false)
                ? Path.Combine(DataRoot, "logs")
                : null,
        };

        if (CloudConfig.Enabled)
            Cloud = new CloudSession(this);

        // File-share sessions are built right away; cloud sessions are
        // bound by StartCloudAsync. Until then, a placeholder.
        Session = Cloud == null ? CreateSession() : PlaceholderSession();
        Reminders = new ReminderLedger(Path.Combine(LocalRoot, "reminders-sent.txt"));
    }

    public void SaveSettings()
    {
        try
        {
            Settings.Save(SettingsPath);
        }
        catch (Exception e)
        {
            Log.Error("Saving settings failed", e);
        }
    }

    public void SetUser(string user)
    {
        Settings.User = user;
        Session.Factory.User = user;
        SaveSettings();
    }

    /// <summary>
    /// Storage settings changed.
    /// Rebuild the session against the new location and sync.
    /// </summary>
    public async Task ChangeDataRootAsync(string? newRoot)
    {
        if (IsCloud)
            return;
        Settings.DataRoot = string.IsNullOrWhiteSpace(newRoot) ? null : newRoot;
        SaveSettings();
        Session = CreateSession();
        StartWatcher();
        await ReloadAsync(force: true);
    }

    public async Task InitialLoadAsync()
    {
        if (IsCloud)
        {
            Log.Info($"Bills {Version} ({Distribution.Label(AppChannelInfo.Channel)}) starting on {Device}; cloud {CloudConfig.ApiBase}");
            return;
        }

        Log.Info($"Bills {Version} starting on {Device} as {User}; data {DataRoot}");
        await Task.Run(() =>
        {
            FileStore!.CheckShare();
            FileStore.FlushOutbox();
            Session.Reload(true);
        });
        _wasOnline = IsOnline;
        if (!IsOnline)
            Log.Warn("Data folder not reachable at start-up: " + DataRoot);
    }

    public void StartBackground()
    {
        _syncTimer.Tick += async (_, _) => await ReloadAsync();
        _syncTimer.Start();
        _hourly.Tick += (_, _) => RunPeriodicJobs();
        _hourly.Start();
        if (IsCloud)
            _syncTimer.Interval = TimeSpan.FromSeconds(30);
        else
            StartWatcher();
        StartReleaseWatcher();
        RunPeriodicJobs();
    }

    private void RunPeriodicJobs()
    {
        if (IsCloud)
        {
            CheckForUpdate(false);
            if (_releaseWatcher == null)
                StartReleaseWatcher(); // The update folder appears once the first release is published.
            _ = App.Notifier?.CheckReminders();
            return;
        }

        _ = Task.Run(async () =>
        {
            if (await BankHolidayFiles.RefreshIfStaleAsync(HolidaysFile, Log.Warn))
            {
                Log.Info("Bank holidays refreshed from GOV.UK");
                var holidays = BankHolidayFiles.Load(HolidaysFile, Household.BankHolidayRegion, Log.Warn);
                Application.Current.Dispatcher.Invoke(() =>
                {
                    Session.SetHolidays(holidays);
                    StateChanged?.Invoke();
                });
            }
        });
        if (IsHost && IsOnline)
            _ = Task.Run(() =>
            {
                var stamp = Backups.RunIfDue(DataRoot, BackupsDir, Dates.Today, Settings.LastBackupDate, Log);
                if (stamp != null)
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        Settings.LastBackupDate = stamp;
                        SaveSettings();
                    });
            });
        CheckForUpdate(false);
        if (_releaseWatcher == null)
            StartReleaseWatcher(); // The update folder appears once the first release is published.
        _ = App.Notifier?.CheckReminders();
    }

    private void StartWatcher()
    {
        try
        {
            _watcher?.Dispose();
            _watcher = null;
            var dir = FileStore!.ChangesDir;
            if (!Directory.Exists(dir))
                return;
            _watcher = new FileSystemWatcher(dir, "changes-*.jsonl")
            {
                NotifyFilter = NotifyFilters.FileName | NotifyFilters.Size | NotifyFilters.LastWrite,
            };
            _watcher.Changed += OnWatcher;
            _watcher.Created += OnWatcher;
            _watcher.EnableRaisingEvents = true;
        }
        catch (Exception ex)
        {
            Log.Warn("File watcher unavailable: " + ex.Message);
        }
    }

    private DateTime _lastWatcherKick;

    private void OnWatcher(object sender, FileSystemEventArgs e)
    {
        if (DateTime.UtcNow - _lastWatcherKick < TimeSpan.FromMilliseconds(500))
            return;
        _lastWatcherKick = DateTime.UtcNow;
        Application.Current?.Dispatcher.BeginInvoke(async () =>
        {
            // The file may still be being written; reread shortly.
            await Task.Delay(400);
            await ReloadAsync();
        });
    }

    private int _syncing;

    public async Task ReloadAsync(bool force = false)
    {
        if (Interlocked.Exchange(ref _syncing, 1) == 1)
            return;
        // Cloud mode syncs over the wire; LAN mode re-reads the shared folder.
        if (Cloud is { Current: { } client })
        {
            try
            {
                var moved = await Cloud.SyncAsync();
                if (moved is { Rejected: > 0 })
                    Log.Warn($"{moved.Rejected} change(s) were refused by the server and set aside");
                var nowOnline = moved?.Online == true;
                if (_wasOnline != nowOnline)
                {
                    _wasOnline = nowOnline;
                    Log.Info(nowOnline ? "Bills is reachable again" : "Bills unreachable; working offline");
                    OnlineChanged?.Invoke();
                }
                if (force || moved is { Pulled: > 0 } or { Uploaded: > 0 })
                    StateChanged?.Invoke();
                return;
            }
            catch (Exception e)
            {
                Log.Error("Sync failed", e);
                return;
            }
            finally
            {
                Interlocked.Exchange(ref _syncing, 0);
            }
        }

        try
        {
            var changed = await Task.Run(() =>
            {
                if (FileStore!.CheckShare())
                    FileStore.FlushOutbox();
                return Session.Reload(force);
            });
            if (_wasOnline != IsOnline)
            {
                _wasOnline = IsOnline;
                Log.Info(IsOnline ? "Data folder reachable again" : "Data folder unreachable; working offline");
                if (IsOnline && _watcher == null)
                    StartWatcher();
                if (IsOnline && _releaseWatcher == null)
                    StartReleaseWatcher();
                OnlineChanged?.Invoke();
            }
            if (changed || force)
                StateChanged?.Invoke();
        }
        catch (Exception e)
        {
            Log.Error("Sync failed", e);
        }
        finally
        {
            Interlocked.Exchange(ref _syncing, 0);
        }
    }

    /// <summary>Run a domain command on the session and refresh the UI.</summary>
    public void Do(Action<BillsSession> action)
    {
        try
        {
            action(Session);
            if (Cloud != null)
            {
                // This PC's copy first, then the server.
                // Never gate a tick on the network.
                _ = Cloud.SaveAsync().ContinueWith(
                    t =>
                    {
                        if (t.Exception is { } ex)
                            Log.Error("Saving this PC's copy failed", ex);
                    },
                    TaskScheduler.Default);
                _ = Application.Current.Dispatcher.InvokeAsync(() => ReloadAsync());
            }
            if (!IsOnline)
                OnlineChanged?.Invoke();
        }
        catch (Exception e)
        {
            Log.Error("Command failed", e);
            MessageBox.Show(e.Message, "Hoard", MessageBoxButton.OK, MessageBoxImage.Warning);
        }
        StateChanged?.Invoke();
    }

    /// <summary>Settings screens call this after changing household settings directly.</summary>
    public void NotifyStateChanged() => StateChanged?.Invoke();

    // --- start with Windows ---

    private const string RunKey = @"Software\Microsoft\Windows\CurrentVersion\Run";

    /// <summary>
    /// Channels without a Run key use the package's startup task. Otherwise
    /// the HKCU Run key names the exe path, so the value is only written
    /// when running from the installed copy.
    /// </summary>
    public void ApplyStartWithWindows()
    {
        if (!Distribution.UsesRunKey(AppChannelInfo.Channel))
        {
            if (Sandbox != null)
                return; // A demo recording must never touch the real startup task.
            _ = AppChannelInfo.ApplyStartupTaskAsync(Settings.StartWithWindows, Log.Warn).ContinueWith(
                t =>
                {
                    if (t.Result is var msg && msg != null)
                        Log.Info(msg);
                },
                TaskContinuationOptions.OnlyOnRanToCompletion);
            return;
        }

        try
        {
            using var key = Registry.CurrentUser.CreateSubKey(RunKey);
            if (Sandbox != null)
                return; // A demo recording must never touch the real startup entry.
            if (Settings.StartWithWindows && RunningFromInstall)
                key.SetValue("Bills", $"\"{InstalledExe}\" --tray");
            else if (!Settings.StartWithWindows)
                key.DeleteValue("Bills", throwOnMissingValue: false);
        }
        catch (Exception e)
        {
            Log.Warn("Start with Windows setting failed: " + e.Message);
        }
    }

    /// <summary>Clean up after a previous self-update (the old exe can't delete itself while running).</summary>
    public void CleanUpAfterUpdate()
    {
        var old = Path.Combine(InstallDir, "Bills.old.exe");
        for (var i = 0; i < 10 && File.Exists(old); i++)
        {
            try
            {
                File.Delete(old);
            }
            catch
            {
                Thread.Sleep(500);
            }
        }
        var oldNew = Path.Combine(InstallDir, "Bills.new.exe");
        try
        {
            if (File.Exists(oldNew))
                File.Delete(oldNew);
        }
        catch
        {
            // Still in use briefly; harmless.
        }
    }

    // --- automatic updates ------------------------------

    /// <summary>
    /// Store builds: the Store updates the package. Self-updating builds
    /// check for a published client release at startup and every 15 minutes
    /// thereafter; a newer build stages and restarts while the window is hidden.
    /// </summary>
    /// <param name="userInitiated">From the About page: say so when already up to date.</param>
    public void CheckForUpdate(bool userInitiated)
    {
        if (!Distribution.SelfUpdates(AppChannelInfo.Channel))
        {
            if (userInitiated)
                Ui(() => Info($"You're on version {Version}. Updates come from the Microsoft Store."));
            return;
        }
        _ = Task.Run(() =>
        {
            try
            {
                if (IsCloud)
                {
                    var web = CloudConfig.WebBase;
                    if (web != null && !Directory.Exists(ReleaseDir))
                    {
                        // Fetch from the server's client-release feed and stage it.
                        var r = WebUpdates.FetchIfNewerAsync(web, Version, LocalRoot, RunningFromInstall).GetAwaiter().GetResult();
                        if (r == null || string.IsNullOrEmpty(r.Value.staged))
                        {
                            if (userInitiated)
                                Ui(() => Info($"You're on the latest version ({Version})."));
                            return;
                        }
                        if (!RunningFromInstall)
                        {
                            if (userInitiated)
                                Ui(() => Info($"Version {r.Value.info.Version} is available from the Hoard website."));
                            return;
                        }
                        _releaseSource = r.Value.staged;
                        Ui(() =>
                        {
                            if (userInitiated)
                                ConfirmAndApply(r.Value.info);
                            else
                                OfferUpdate(r.Value.info);
                        });
                        return;
                    }
                }
                _releaseSource = null;
                if (!Directory.Exists(ReleaseDir))
                {
                    if (userInitiated)
                        Ui(() => Info("The release folder can't be reached right now."));
                    return;
                }
                var info = Updates.ReadRelease(ReleaseDir);
                if (info == null || !Updates.IsNewer(info.Version, Version))
                {
                    if (userInitiated)
                        Ui(() => Info($"You're on the latest version ({Version})."));
                    return;
                }
                if (!RunningFromInstall)
                {
                    Log.Info($"Update {info.Version} available, but not running from {InstallDir}; skipped");
                    if (userInitiated)
                        Ui(() => Info($"Version {info.Version} is available. Run Install-Bills.cmd to install it."));
                    return;
                }
                Ui(() =>
                {
                    if (userInitiated)
                        ConfirmAndApply(info);
                    else
                        OfferUpdate(info);
                });
            }
            catch (Exception e)
            {
                Log.Warn("Update check failed: " + e.Message);
            }
        });
    }

    /// <summary>Set when a downloaded update is waiting for the (open) window to close.</summary>
    public ReleaseInfo? PendingUpdate { get; private set; }
    public event Action<ReleaseInfo>? UpdateReady;

    private DateTime _lastReleaseKick;

    /// <summary>
    /// (Re)attach the watcher on version.json. Created, changed, or renamed — publish
    /// may move the file into place. Safe if the release folder isn't there yet.
    /// </summary>
    private void StartReleaseWatcher()
    {
        try
        {
            _releaseWatcher?.Dispose();
            _releaseWatcher = null;
            if (!RunningFromInstall || !Directory.Exists(ReleaseDir))
                return;
            _releaseWatcher = new FileSystemWatcher(ReleaseDir, "version.json")
            {
                NotifyFilter = NotifyFilters.FileName | NotifyFilters.Size | NotifyFilters.LastWrite,
            };
            _releaseWatcher.Changed += OnReleaseChanged;
            _releaseWatcher.Created += OnReleaseChanged;
            _releaseWatcher.Renamed += OnReleaseChanged;
            _releaseWatcher.EnableRaisingEvents = true;
        }
        catch (Exception ex)
        {
            _releaseWatcher = null; // A half-built watcher isn't really there.
            Log.Warn("Release folder watcher unavailable (will check every 15 minutes): " + ex.Message);
        }
    }

    private void OnReleaseChanged(object sender, FileSystemEventArgs e)
    {
        if (DateTime.UtcNow - _lastReleaseKick < TimeSpan.FromSeconds(2))
            return;
        _lastReleaseKick = DateTime.UtcNow;
        Application.Current?.Dispatcher.BeginInvoke(async () =>
        {
            // The file may still be landing; reread shortly.
            await Task.Delay(TimeSpan.FromSeconds(5));
            CheckForUpdate(false);
        });
    }

    private void ConfirmAndApply(ReleaseInfo info)
    {
        var notes = string.IsNullOrWhiteSpace(info.Notes) ? "" : "\n\n" + info.Notes;
        if (MessageBox.Show($"Hoard {info.Version} is available (you have {Version}).{notes}\n\nUpdate now? Hoard will restart.",
            "Update Hoard", MessageBoxButton.YesNo, MessageBoxImage.Information) != MessageBoxResult.Yes)
        {
            OfferUpdate(info);
            return;
        }
        // Restart into the tray only if the window is already hidden.
        ApplyUpdate(info, toTray: App.MainView is not { IsVisible: true });
    }

    /// <summary>
    /// Don't restart out from under an open window — wait until it's closed and
    /// tuck into the tray. If the window is already shut, apply right away.
    /// </summary>
    private void OfferUpdate(ReleaseInfo info)
    {
        if (App.MainView is not { IsVisible: true })
        {
            ApplyUpdate(info, toTray: true);
            return;
        }
        if (PendingUpdate?.Version == info.Version)
            return;
        PendingUpdate = info;
        Log.Info("Update " + info.Version + " ready; asking before restarting");
        UpdateReady?.Invoke(info);
    }

    /// <summary>Copy the new files beside the exe, swap them in, relaunch, exit.</summary>
    public void ApplyUpdate(ReleaseInfo info, bool toTray)
    {
        if (Interlocked.Exchange(ref _applying, 1) == 1)
            return;
        Log.Info($"Updating {Version} -> {info.Version}{(toTray ? " (in the tray)" : "")}");
        _ = Task.Run(() =>
        {
            if (Updates.TryStage(_releaseSource ?? ReleaseDir, InstalledExe, info, Log))
                Ui(() => App.RestartAfterUpdate(toTray));
            else
                Interlocked.Exchange(ref _applying, 0);
        });
    }

    private int _applying;
    private string? _releaseSource;

    /// <summary>Called when the window hides; applies a deferred update if one is ready.</summary>
    public void WindowHidden()
    {
        if (PendingUpdate is { } info)
            ApplyUpdate(info, toTray: true);
    }

    /// <summary>
    /// After a self-update, tell the user what changed once.
    /// </summary>
    public void ShowReleaseNotesOnce(bool quiet = false)
    {
        if (Settings.NotesShownForVersion == Version)
            return;
        Settings.NotesShownForVersion = Version;
        SaveSettings();
        try
        {
            var info = Updates.ReadRelease(ReleaseDir);
            var notes = info?.Version == Version ? info.Notes : null;
            if (quiet)
                App.Notifier?.ShowInfo($"Hoard updated to {Version}", notes ?? "");
            else
                MessageBox.Show(
                    $"Hoard has been updated to version {Version}.\n\n{notes}".Trim(),
                    "Hoard updated", MessageBoxButton.OK, MessageBoxImage.Information);
        }
        catch
        {
            // Release notes are a courtesy; never fail here.
        }
    }

    private static void Ui(Action a) => Application.Current.Dispatcher.BeginInvoke(a);

    private static void Info(string msg) =>
        MessageBox.Show(msg, "Hoard", MessageBoxButton.OK, MessageBoxImage.Information);

    public void OpenLogsFolder()
    {
        Directory.CreateDirectory(LogsDir);
        Process.Start(new ProcessStartInfo("explorer.exe", $"\"{LogsDir}\"") { UseShellExecute = true });
    }

    public static AppHost? Current { get; private set; }
}
