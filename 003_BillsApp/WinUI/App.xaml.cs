using Bills.App.Services;
using Bills.Core.Services;
using Microsoft.UI.Xaml;

namespace Bills.App;

/// <summary>
/// The invoicing program's start: brings up the data store (schema, first-run defaults, overdue
/// sweep, demo mode), then opens the main window with the shell.
/// </summary>
public partial class App : Application
{
    public App()
    {
        InitializeComponent();
        UnhandledException += (_, e) => AppLog.Error("Unhandled exception", e.Exception);
    }

    protected override void OnLaunched(LaunchActivatedEventArgs args)
    {
        Bootstrapper.Start();
        var window = new MainWindow();
        WindowService.Attach(window);
        window.Activate();
    }
}
