using System.IO;
using System.Reflection;
using Bills.Core;
using Windows.ApplicationModel;
using Windows.ApplicationModel.Activation;

namespace Bills.App;

/// <summary>Distribution channel detection and Store-build facts.
/// The channel is stamped at pack time by the assembly metadata "BillsChannel"
/// and resolved through Bills.Core.Distribution, together with whether the process runs
/// with package identity.</summary>
public static class AppChannelInfo
{
    /// <summary>Whether the process runs with package identity (the single Hoard package).
    /// Cached for the process lifetime.</summary>
    public static bool RunningFromPackage { get; } = DetectPackage();

    /// <summary>The build's channel.</summary>
    public static AppChannel Channel { get; } = Distribution.Resolve(
        Assembly.GetEntryAssembly()?.GetCustomAttributes<AssemblyMetadataAttribute>()
              .FirstOrDefault(a => a.Key == "BillsChannel")?.Value,
        RunningFromPackage);

    public static bool IsStore => Channel == AppChannel.Store;

    /// <summary>The Store sandbox's LocalData root (LocalAppData\Hoard-Store when no package
    /// folder is available); null outside the Store channel.</summary>
    public static string? StoreLocalRoot { get; } = FindStoreLocalRoot();

    private static string? FindStoreLocalRoot()
    {
        if (Channel != AppChannel.Store) return null;
        if (RunningFromPackage)
        {
            try { return Windows.Storage.ApplicationData.Current.LocalFolder.Path; }
            catch { /* fall through to computed path */ }
        }
        return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Hoard-Store");
    }

    private static bool DetectPackage()
    {
        try { return Package.Current != null; }
        catch { return false; }     // no package identity (unpackaged or dev build)
    }

    /// <summary>The startup-task id declared in the package manifest. Must match the
    /// manifest's TaskId exactly.</summary>
    public const string StartupTaskId = "HoardStartup";

    /// <summary>True when this process was launched by the packaged startup task at sign-in
    /// (activation kind StartupTask); false for a normal launch, a CLI launch, or no package
    /// identity at all.</summary>
    public static bool LaunchedByStartupTask()
    {
        if (!RunningFromPackage) return false;
        try { return AppInstance.GetActivatedEventArgs()?.Kind == ActivationKind.StartupTask; }
        catch { return false; }
    }

    /// <summary>Apply the packaged startup task to the wanted state. Returns null on success,
    /// or a message when Windows won't enable the task (disabled in Settings > Apps > Startup,
    /// or blocked by policy). The caller persists the preference only on success.</summary>
    public static async Task<string?> ApplyStartupTaskAsync(bool wanted, Action<string> warn)
    {
        // StartupTask.GetAsync throws without package identity, so unpackaged dev runs and
        // CLI launches never touch it.
        if (!RunningFromPackage) return null;

        try
        {
            var task = await StartupTask.GetAsync(StartupTaskId);
            switch (task.State)
            {
                case StartupTaskState.Enabled:
                    if (!wanted) task.Disable();
                    return null;
                case StartupTaskState.Disabled:
                    if (!wanted) return null;
                    var newState = await task.RequestEnableAsync();
                    return newState == StartupTaskState.Enabled
                        ? null : "Windows didn't allow Hoard to start when you sign in.";
                case StartupTaskState.DisabledByUser:
                    return wanted ? "Starting at sign-in is turned off in Windows "
                                    + "(Settings > Apps > Startup). Turn Hoard on there." : null;
                case StartupTaskState.DisabledByPolicy:
                    return wanted ? "Starting at sign-in is blocked on this PC." : null;
                default:    // enabled by policy -- nothing to toggle here
                    return null;
            }
        }
        catch (Exception ex)
        {
            warn("Startup task change failed: " + ex.Message);
            return "Windows couldn't change whether Hoard starts when you sign in.";
        }
    }
}
