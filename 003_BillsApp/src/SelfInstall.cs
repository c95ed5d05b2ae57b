/*
 * Offers to install the running exe on this PC when it runs from anywhere but the install folder,
 * and moves an older "Bills" Start menu entry over to "Hoard". OfferIfNeeded checks its conditions
 * and asks the user. It then copies the exe into the install folder, adds the shortcut and
 * restarts into the copy. MigrateShortcut runs only inside the installed copy. Both rely on
 * CreateStartMenuShortcut, which drives the WScript.Shell COM object to write Hoard.lnk.
 */
using System.IO;
using System.Windows;
using Bills.Client;
using Bills.Core;

namespace Bills.App;

/// <summary>First online run from anywhere but the install folder: offer to put Hoard on this PC, with a
/// Start menu shortcut, then restart into the installed copy.</summary>
public static class SelfInstall
{
    public static bool OfferIfNeeded(AppHost host)
    {
        // No offer when cloud is off, when a sandbox is set, or when this process already is the
        // installed copy.
        if (!CloudConfig.Enabled || AppHost.Sandbox is not null || AppHost.RunningFromInstall) return false;
        if (!Distribution.SelfInstalls(AppChannelInfo.Channel)) return false;
        var from = Environment.ProcessPath;
        // ProcessPath can be null, and then there is no file to copy.
        if (from is null) return false;
        // Any answer but Yes, including closing the dialog, leaves the app running from where it
        // is.
        if (MessageBox.Show(
                $"Install Hoard on this PC?\n\n" +
                "It goes in the Start menu, can start in the tray when you sign in to Windows, and keeps " +
                "itself up to date.\n\nChoose No to just run it this once.",
                "Hoard", MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes) return false;
        try
        {
            Directory.CreateDirectory(AppHost.InstallDir);
            // overwrite replaces an earlier installed exe; if that exe is running and locked, the
            // copy throws and the catch below explains how to exit it.
            File.Copy(from, AppHost.InstalledExe, overwrite: true);
            // Drops the Zone.Identifier alternate data stream the copy may carry; failure here is
            // ignored.
            try { File.Delete(AppHost.InstalledExe + ":Zone.Identifier"); } catch { }
            // Throws IOException when Windows Script Host is missing, which the catch below
            // reports like a failed copy.
            CreateStartMenuShortcut();
            host.Log.Info($"Installed to {AppHost.InstallDir} from {from}");
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
        {
            host.Log.Warn($"Self-install failed: {ex.Message}");
            MessageBox.Show(
                $"Hoard couldn't install itself: {ex.Message}\n\n" +
                "If Hoard is already running, exit it from the tray (the dragon by the clock) and try again.",
                "Hoard", MessageBoxButton.OK, MessageBoxImage.Warning);
            return false;
        }
        // Reached only after a full install; true tells the caller this process is handing over to
        // the installed exe.
        App.RestartInto(AppHost.InstalledExe);
        return true;
    }

    /// <summary>Earlier installs made a "Bills" shortcut; when it points at this install, replace it with a
    /// "Hoard" one.</summary>
    public static void MigrateShortcut(AppHost host)
    {
        if (AppHost.Sandbox is not null || !AppHost.RunningFromInstall) return;
        try
        {
            var old = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Programs), "Bills.lnk");
            if (!File.Exists(old)) return;
            var t = Type.GetTypeFromProgID("WScript.Shell");
            if (t is null) return;
            dynamic shell = Activator.CreateInstance(t)!;
            dynamic link = shell.CreateShortcut(old);
            if (!string.Equals((string)link.TargetPath, AppHost.InstalledExe, StringComparison.OrdinalIgnoreCase)) return;   // not ours
            // The new shortcut is written before the old one is deleted, so a failure keeps a
            // working entry.
            CreateStartMenuShortcut();
            File.Delete(old);
            host.Log.Info("Start menu entry renamed from Bills to Hoard");
        }
        catch (Exception ex)
        {
            // Any failure, COM errors included, is only logged.
            host.Log.Warn($"Start menu rename skipped: {ex.Message}");
        }
    }

    private static void CreateStartMenuShortcut()
    {
        var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Programs), "Hoard.lnk");
        var t = Type.GetTypeFromProgID("WScript.Shell")
            ?? throw new IOException("Windows Script Host isn't available.");
        dynamic shell = Activator.CreateInstance(t)!;   // dynamic, so Windows Script Host isn't a design-time dependency
        dynamic link = shell.CreateShortcut(path);
        link.TargetPath = AppHost.InstalledExe;             // default icon: the exe's own
        link.WorkingDirectory = AppHost.InstallDir;
        link.Description = "Hoard: household bills, shared";
        link.Save();
    }
}
