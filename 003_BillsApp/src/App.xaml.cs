/*
 * Starts the app as one instance per install (or per sandbox), and passes a second launch's
 * request to show the window to the running copy through a named event. Startup reads the flags,
 * installs error handlers and builds the AppHost. It then loads data and runs either cloud sign-in
 * and household setup or the first-run wizard, and only after that creates the tray and main
 * window and starts background work. Closing any of those dialogs without success ends the app
 * through ExitApp. ExitApp, RestartInto and RestartAfterUpdate share the static Exiting flag, the
 * mutex and the tray, and each sets Exiting and releases the mutex before leaving.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Bills.Core;

namespace Bills.App;

public partial class App : Application
{
  /// <summary>
  /// Assigned partway through OnStartup; the error handlers are registered before that, which is
  /// why they read it with Host?.
  /// </summary>
  public static AppHost Host { get; private set; } = null!;

  public static TrayService? Tray { get; private set; }
  public static Notifier? Notifier { get; private set; }

  /// <summary>
  /// Set by every exit path; the UI exception handler reads it to end the process quietly instead
  /// of showing a message box.
  /// </summary>
  public static bool Exiting { get; private set; }

  /// <summary>The app's main window - the same instance that's hidden to the tray and restored from it.</summary>
  public static MainWindow? MainView { get; private set; }

  /// <summary>Only one process per install (and per test sandbox): a second run hands
  /// off via this named event, then leaves.</summary>
  private const string MutexName = "Local\\Bills.SingleInstance";
  /// <summary>
  /// Takes the same sandbox suffix as the mutex, so paired instances always signal each other.
  /// </summary>
  private const string ShowEventName = "Local\\Bills.ShowWindow";
  private static Mutex? _mutex;
  /// <summary>
  /// Auto-reset, so each Set from a second launch wakes the listener exactly once and causes one
  /// ShowMain.
  /// </summary>
  private EventWaitHandle? _showEvent;

  protected override async void OnStartup(StartupEventArgs e)
  {
    base.OnStartup(e);
    // Lowercased into a set, so "--Tray" matches "--tray" and repeated flags make no difference.
    var args = e.Args.Select(a => a.ToLowerInvariant()).ToHashSet();
    var updated = args.Contains("--updated");
    var restart = args.Contains("--restart");
    // Starts hidden in the tray when asked to, when activated from a toast, or when launched by
    // the startup task.
    var tray = args.Contains("--tray") || args.Contains("-toastactivated") ||
                AppChannelInfo.LaunchedByStartupTask();

    // Per install: under a sandbox (testing) every instance gets its own single-instance pair.
    var which = AppHost.Sandbox == null ? "" : "." + new string(AppHost.Sandbox.Where(char.IsLetterOrDigit).TakeLast(40).ToArray());
    // The suffix keeps the last 40 letters and digits of the sandbox path; for example,
    // "C:\T\run-1" gives ".CTrun1".
    _mutex = new Mutex(false, MutexName + which);
    bool owns;
    // After an update or restart the old process may still hold the mutex, so the wait lasts up to
    // 20 s; an ordinary launch gives up at once. An abandoned mutex still passes ownership to this
    // process.
    try { owns = _mutex.WaitOne((updated || restart) ? TimeSpan.FromSeconds(20) : TimeSpan.Zero); }
    catch (AbandonedMutexException) { owns = true; }
    if (!owns)
    {
      // If the event can't be opened, the error is ignored and this launch still exits without
      // showing anything.
      try { EventWaitHandle.OpenExisting(ShowEventName + which).Set(); } catch { }
      Shutdown();
      return;
    }

    // Only the owning instance creates the event, and only after it holds the mutex, so a later
    // launch finds it.
    _showEvent = new EventWaitHandle(false, EventResetMode.AutoReset, ShowEventName + which);
    // The listener blocks on a background thread, so it never keeps the process alive, and it
    // hands ShowMain to the UI thread with BeginInvoke.
    var listener = new Thread(() =>
    {
      while (_showEvent.WaitOne())
        Dispatcher.BeginInvoke(new Action(ShowMain));
    })
    { IsBackground = true, Name = "ShowWindowListener" };
    listener.Start();

    DispatcherUnhandledException += (_, ex) =>
    {
      // The app is going down (restart/quit after an update): a control blowing up
      // mid-teardown must not linger behind a dead window - end the process quietly.
      if (Exiting)
      {
        Host?.Log.Warn("Ignored error while exiting: " + ex.Exception.GetType().Name);
        ex.Handled = true;
        // Environment.Exit ends the process at once and skips the rest of the normal shutdown.
        Environment.Exit(0);
        return;
      }
      Host?.Log.Error("Unhandled UI exception", ex.Exception);
      MessageBox.Show("Something went wrong: " + ex.Exception.Message + "\n\nDetails are in the log.",
        "Hoard", MessageBoxButton.OK, MessageBoxImage.Error);
      // Marking the exception handled keeps the app running after the user dismisses the message.
      ex.Handled = true;
    };
    AppDomain.CurrentDomain.UnhandledException += (_, ex) =>
      Host?.Log.Error("Unhandled exception", ex.ExceptionObject as Exception);
    TaskScheduler.UnobservedTaskException += (_, ex) =>
    {
      Host?.Log.Error("Unobserved task exception", ex.Exception);
      // Marking it observed stops the runtime from escalating the task's exception any further.
      ex.SetObserved();
    };

    // Snapshot mode: BILLS_SNAPSHOT_THEME renders the window in the named theme
    // (ThemeMode is a presentation preference, not saved settings, so this returns to
    // the user's own theme the next time Hoard starts normally).
    if (AppHost.Sandbox != null &&
        string.Equals(Environment.GetEnvironmentVariable("BILLS_SNAPSHOT_THEME"), "Light", StringComparison.OrdinalIgnoreCase))
      ThemeMode = ThemeMode.Light;

    // Created after the theme is chosen and before anything that logs, because EndPreviousVersion
    // and the cleanup steps both use Host.
    // A settings file that can't be read stops the start, so defaults never overwrite it.
    try { Host = new AppHost(); }
    catch (Exception ex)
    {
      MessageBox.Show("Something went wrong: " + ex.Message, "Hoard", MessageBoxButton.OK, MessageBoxImage.Error);
      ExitApp();
      return;
    }
    if (updated) EndPreviousVersion();
    // Self-updating channels: clean up what a previous update left behind.
    if (Distribution.SelfUpdates(AppChannelInfo.Channel)) Host.CleanUpAfterUpdate();
    SelfInstall.MigrateShortcut(Host);
    Notifier = new Notifier(Host);

    // OnStartup is async void, so the UI thread stays free while data loads and every later step
    // waits for it.
    await Host.InitialLoadAsync();
    bool first;
    if (Host.IsCloud)
    {
      // Cloud mode: the session signs in itself (silently, from the MSAL cache - the
      // window that usually flashed here only ever appeared AFTER a sync attempt had
      // already failed). Only show the sign-in window when silent sign-in can't do it.
      if (SelfInstall.OfferIfNeeded(Host)) return;
      // A false result means silent sign-in failed; only then does the sign-in dialog appear, and
      // success switches to the household it opened.
      if (!await Host.StartCloudAsync())
      {
        if (new CloudSignInWindow(Host).ShowDialog() != true)
        {
          Host.Log.Info("Sign-in window closed before a household opened");
          ExitApp();
          return;
        }
        Host.UseCloudHousehold();
      }
      // Owner, and nothing here yet: run the one-time setup so the new household
      // starts from its own name, bank holidays, income, bills and balance instead of the defaults.
      if (Host.Cloud is { IsOwner: true } && Host.Session.State.IsEmpty)
      {
        if (new CloudSetupWindow(Host).ShowDialog() != true)
        {
          Host.Log.Info("Household setup closed before finishing");
          ExitApp();
          return;
        }
      }
      // Cloud mode never shows the local first-run wizard.
      first = false;
    }
    else
      first = !Host.Settings.WizardCompleted;
    if (first && new WizardWindow(Host).ShowDialog() != true)
    {
      Host.Log.Info("First-run wizard closed before finishing");
      ExitApp();
      return;
    }

    // The tray and window exist only once every required dialog has succeeded.
    Host.ApplyStartWithWindows();
    Tray = new TrayService(Host);
    MainView = new MainWindow(Host);
    // First run from the installer ends on the wizard's "Start Hoard now" page - launch
    // straight into the window it just walked you through, like any ordinary app.
    if (!tray) ShowMain();
    Host.StartBackground();
    // After an auto-update there's no wizard to show the news - open the window once
    // with the release notes (or tuck it into the tray after a quiet silent update).
    if (updated) Host.ShowReleaseNotesOnce(tray);
    // Snapshot mode: render the window (its real content, after loading in) to a PNG
    // and close - for checking the UI without taping at it on the screen.
    if (AppHost.Sandbox != null)
    {
      var shot = Environment.GetEnvironmentVariable("BILLS_SNAPSHOT");
      if (!string.IsNullOrEmpty(shot))
        Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle, new Action(() => Snapshot(shot)));
    }
    Notifier.CheckReminders(manual: true);
  }

  /// <summary>Shut down the older version that started this one, or - if it won't
  /// quit - kill it. Either way a running copy from before the
  /// update does not outlive it (that was the half-updated state).</summary>
  private static void EndPreviousVersion()
  {
    // Match by install directory, not just image name: two installs on one PC
    // (Bills.Installer vs BillsSandboxInstaller's \App folder) must not fight.
    var me = Environment.ProcessId;
    // The name match alone is too broad, so each process is also filtered by its install path
    // below.
    foreach (var p in Process.GetProcessesByName("Bills"))
      try
      {
        if (p.Id == me) continue;
        // Reading MainModule can throw for a process that can't be inspected; the catch below logs
        // that and moves on.
        var path = p.MainModule?.FileName ?? "";
        if (!path.StartsWith(AppHost.InstallDir, StringComparison.OrdinalIgnoreCase)) continue;
        // Waits 5 s for a graceful exit, then kills the process and waits 3 s more, so at most
        // about 8 s per process.
        if (!p.WaitForExit(5000))
        {
          p.Kill();
          p.WaitForExit(3000);
          Host.Log.Warn($"Closed the previous version (process {p.Id}) that didn't exit after the update");
        }
      }
      catch (Exception ex) { Host.Log.Warn($"Couldn't check process {p.Id}: {ex.Message}"); }
      finally { p.Dispose(); }
  }

  /// <summary>Render the main window to a PNG (BILLS_SNAPSHOT=path, BILLS_SNAPSHOT_TAB=name,
  /// BILLS_SNAPSHOT_SIZE=WIDTHxHEIGHT) and close.</summary>
  private static async void Snapshot(string path)
  {
    try
    {
      var win = MainView!;
      // Falls back to 1180x820 when the size is absent or invalid; for example, "1920x1080" is
      // accepted, but "700x500" is rejected because its width is under 800.
      win.Width = 1180; win.Height = 820;
      var size = Environment.GetEnvironmentVariable("BILLS_SNAPSHOT_SIZE");
      if (size != null)
      {
        var p = size.Split('x');
        if (p.Length == 2 && int.TryParse(p[0], out var zw) && int.TryParse(p[1], out var zh)
            && zw is >= 800 and <= 2560 && zh is >= 600 and <= 1600)
        {
          win.Width = zw; win.Height = zh;
        }
      }
      ShowMain();
      var tabName = Environment.GetEnvironmentVariable("BILLS_SNAPSHOT_TAB") ?? "";
      var tabs = (System.Windows.Controls.TabControl)win.FindName("Tabs");
      // Each tab whose header starts with the name is selected in turn, so the last match wins; an
      // empty name matches every tab and ends on the last one.
      foreach (System.Windows.Controls.TabItem t in tabs.Items)
        if (((t.Header?.ToString()) ?? "").StartsWith(tabName, StringComparison.OrdinalIgnoreCase))
          tabs.SelectedItem = t;
      await Task.Delay(1500);                 // let the initial data load land
      // Cloud: also let the first sync (and its outbox push) finish so the shot
      // shows the synced state rather than an empty "nothing yet" one.
      for (var waited = 0; waited < 20000 && (Host.Cloud?.Current?.Store is { } store) && store.OutboxCount > 0; waited += 250)
        await Task.Delay(250);
      var target = (FrameworkElement)win.Content;
      var dpi = VisualTreeHelper.GetDpi(target);
      // The bitmap size is the content's DIP size times the DPI scale; for example, 1000 DIPs at
      // 1.5 gives 1500 pixels.
      var rtb = new RenderTargetBitmap(
        (int)(target.ActualWidth * dpi.DpiScaleX), (int)(target.ActualHeight * dpi.DpiScaleY),
        dpi.PixelsPerInchX, dpi.PixelsPerInchY, PixelFormats.Pbgra32);
      // paint the window background first (otherwise the PNG has transparent corners)
      var dv = new System.Windows.Media.DrawingVisual();
      using (var dc = dv.RenderOpen())
      {
        var bg = Current.TryFindResource("SolidBackgroundFillColorBaseBrush") as System.Windows.Media.Brush
                 ?? win.Background ?? System.Windows.Media.Brushes.Black;
        dc.DrawRectangle(bg, null, new Rect(0, 0, target.ActualWidth, target.ActualHeight));
      }
      rtb.Render(dv);
      // Rendered after the background rectangle, so the content is painted over an opaque fill.
      rtb.Render(target);
      var png = new PngBitmapEncoder();
      png.Frames.Add(BitmapFrame.Create(rtb));
      using (var fs = File.Create(path)) png.Save(fs);
      Host.Log.Info("Snapshot saved to " + path);
    }
    catch (Exception ex) { Host.Log.Error("Snapshot failed", ex); }
    // Runs whether the snapshot succeeded or failed, so snapshot mode always ends the process.
    ExitApp();
  }

  /// <summary>Show, restore and bring the main window to the front.</summary>
  public static void ShowMain()
  {
    if (MainView == null) return;
    if (!MainView.IsVisible) MainView.Show();
    if (MainView.WindowState == WindowState.Minimized) MainView.WindowState = WindowState.Normal;
    MainView.Activate();
    // Switching Topmost on and off brings the window to the front while leaving it an ordinary
    // window afterwards.
    MainView.Topmost = true; MainView.Topmost = false;
    MainView.Focus();
  }

  /// <summary>Dispose the tray and notifier, release the single-instance mutex and shut down.</summary>
  public static void ExitApp()
  {
    Exiting = true;
    Tray?.Dispose(); Notifier?.Dispose();
    // Releasing throws unless the calling thread owns the mutex; that failure is ignored so
    // shutdown still happens.
    try { _mutex?.ReleaseMutex(); } catch { }
    Current.Shutdown();
  }

  /// <summary>Quit and relaunch the given exe with --restart, releasing the mutex first.</summary>
  public static void RestartInto(string exe)
  {
    Exiting = true;
    Tray?.Dispose(); Notifier?.Dispose();
    try { _mutex?.ReleaseMutex(); } catch { }
    _mutex?.Dispose();
    _mutex = null;
    // The --restart flag makes the new process wait up to 20 s for this one's mutex instead of
    // giving up at once.
    Process.Start(new ProcessStartInfo(exe, "--restart") { UseShellExecute = false });
    Environment.Exit(0);
  }

  /// <summary>Relaunch into the freshly updated installed exe, releasing the mutex.</summary>
  public static void RestartAfterUpdate(bool toTray = false)
  {
    Host.Log.Info("Restarting into the new version");
    Exiting = true;
    Tray?.Dispose();
    try { _mutex?.ReleaseMutex(); } catch { }
    _mutex?.Dispose();
    _mutex = null;
    // --updated makes the new process wait for the mutex, end this version if it lingers, and show
    // the release notes; adding --tray keeps it hidden.
    Process.Start(new ProcessStartInfo(AppHost.InstalledExe, toTray ? "--updated --tray" : "--updated") { UseShellExecute = false });
    Environment.Exit(0);
  }
}
