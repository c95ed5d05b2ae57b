/*
 * Puts an icon in the Windows tray whose context menu opens the main window, marks pending bills
 * paid, checks for updates or exits the app. The "Mark paid" submenu is filled from the engine's
 * lines for the current period once at construction and again each time the menu opens, so it
 * reflects payments made elsewhere. A left click or double click on the icon opens the main
 * window. Dispose removes the icon.
 */
using System.Windows;
using System.Windows.Controls;
using Bills.Core;
using H.NotifyIcon;
using WinMedia = System.Windows.Media;

namespace Bills.App;

/// <summary>
/// The tray icon, with a menu that carries the operations worth having without
/// opening the window: open, mark the next bills paid, check for updates, quit.
/// </summary>
public sealed class TrayService : IDisposable
{
    private readonly AppHost _host;
    private readonly TaskbarIcon _icon;
    /// <summary>
    /// Kept as a field because RebuildQuickList clears and refills its submenu.
    /// </summary>
    private readonly MenuItem _markPaid;

    public TrayService(AppHost host)
    {
        _host = host;
        var menu = new ContextMenu();
        var open = new MenuItem { Header = "Open Hoard", FontWeight = FontWeights.SemiBold };
        open.Click += (_, _) => App.ShowMain();
        _markPaid = new MenuItem { Header = "Mark paid" };
        var check = new MenuItem { Header = "Check for updates" };
        check.Click += (_, _) => _host.CheckForUpdate(userInitiated: true);
        var exit = new MenuItem { Header = "Exit" };
        exit.Click += (_, _) => App.ExitApp();
        menu.Items.Add(open);
        menu.Items.Add(_markPaid);
        menu.Items.Add(check);
        menu.Items.Add(new Separator());
        menu.Items.Add(exit);
        // Rebuilding on every open keeps the submenu in step with the current data.
        menu.Opened += (_, _) => RebuildQuickList();

        _icon = new TaskbarIcon
        {
            ToolTipText = "Hoard",
            IconSource = new WinMedia.Imaging.BitmapImage(new Uri("pack://application:,,,/Assets/bills.ico")),
            ContextMenu = menu,
        };
        _icon.TrayMouseDoubleClick += (_, _) => App.ShowMain();
        _icon.TrayLeftMouseUp += (_, _) => App.ShowMain();
        // Creates the tray icon now, since it is built in code rather than placed in a window.
        _icon.ForceCreate(false);

        RebuildQuickList();
    }

    private void RebuildQuickList()
    {
        // Clearing comes before the try, so if building fails part way the submenu holds only the
        // items added before the failure, and a warning is logged.
        _markPaid.Items.Clear();
        try
        {
            var engine = _host.Session.Engine;
            var now = engine.Current(Dates.Today);
            // Keeps unpaid lines that are not budgets, earliest due date first, with undated lines
            // last through DateOnly.MaxValue; ties go by the bill's sort order, and the list stops
            // at 20.
            var pending = engine.Lines(now, Dates.Today, _host.LeadDays)
                .Where(l => !l.Paid && !l.IsBudget)
                .OrderBy(l => l.DueDate ?? DateOnly.MaxValue)
                .ThenBy(l => l.Bill.SortOrder)
                .Take(20)
                .ToList();
            foreach (var line in pending)
            {
                var item = new MenuItem
                {
                    Header = $"{line.Name}  {Money.Format(line.Amount)}"
                             + (line.DueDate is { } due ? $"  due {due:dd/MM}" : ""),
                };
                var capture = line;
                // Each handler marks its own line paid through the host.
                item.Click += (_, _) => _host.Do(s => s.SetPaid(capture, true));
                _markPaid.Items.Add(item);
            }
            // A disabled placeholder stands in when nothing is pending, so the submenu is never
            // empty.
            if (pending.Count == 0)
            {
                _markPaid.Items.Add(new MenuItem { Header = "Everything is paid", IsEnabled = false });
            }
        }
        catch (Exception ex)
        {
            _host.Log.Warn($"Tray list failed: {ex.Message}");
        }
    }

    public void Dispose() => _icon.Dispose();
}
