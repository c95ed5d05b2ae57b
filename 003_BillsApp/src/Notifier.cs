using Microsoft.Toolkit.Uwp.Notifications;
using Bills.Core;
using ToastArguments = Microsoft.Toolkit.Uwp.Notifications.ToastArguments;

namespace Bills.App;

/// <summary>
/// Turns the pure <see cref="Reminders"/> plan into real Windows toasts. Actions
/// come back through the <see cref="OnActivated"/> handler, which is registered
/// once, for the process.
/// </summary>
public sealed class Notifier : IDisposable
{
    private readonly AppHost _host;

    public Notifier(AppHost host)
    {
        _host = host;
        try
        {
            ToastNotificationManagerCompat.OnActivated += OnActivated;
        }
        catch (Exception ex)
        {
            host.Log.Warn($"Toast activation unavailable: {ex.Message}");
        }
    }

    /// <summary>
    /// Handles a click on a toast or one of its buttons: "paid" marks the bill paid,
    /// anything else opens the main window at the bill's line when there is one.
    /// </summary>
    private void OnActivated(ToastNotificationActivatedEventArgsCompat e)
    {
        var args = ToastArguments.Parse(e.Argument);
        args.TryGetValue("action", out var action);
        args.TryGetValue("key", out var key);

        _ = System.Windows.Application.Current.Dispatcher.BeginInvoke(() =>
        {
            if (action == "paid" && key is not null)
            {
                var parts = key.Split('|');
                if (parts.Length == 3)
                {
                    _host.Do(s => s.SetPaid(parts[0], parts[1], parts[2], true));
                    _host.Log.Info($"Marked paid from a notification: {key}");
                }
                return;
            }
            App.ShowMain();
            if (key is not null)
            {
                App.MainView?.FocusLine(key);
            }
        });
    }

    /// <summary>
    /// Shows every reminder that is due and not yet sent. Reminders whose trigger
    /// day has already passed are gathered into a single summary toast. Sent
    /// reminders are recorded so they do not fire again.
    /// </summary>
    public async Task CheckReminders(bool manual = false)
    {
        try
        {
            var today = Dates.Today;
            var engine = _host.Session.Engine;
            if (engine.State.IsEmpty)
            {
                return;
            }
            var now = engine.Current(today);
            var lines = engine.Lines(engine.Calendar.Previous(now), today, _host.LeadDays)
                .Concat(engine.Lines(now, today, _host.LeadDays))
                .ToList();
            var first = _host.Settings.FirstRun ?? today;
            // Never fire about something from before the app existed.
            var oldest = new[] { first, today.AddDays(-31) }.Max();
            var (today_, missed) = Reminders.Plan(lines, _host.LeadDays, today, _host.Reminders.Sent, oldest);

            if (today_.Count == 0 && missed.Count == 0)
            {
                return;
            }

            if (!_host.Settings.RemindersMuted && _host.Settings.HideReminderDetails)
            {
                // The privacy option: a toast can be read over someone's shoulder, so
                // it can say that something is due without saying what.
                var total = missed.Count + today_.Count;
                Show("Hoard reminder",
                    $"{total} bill{(total == 1 ? " is" : "s are")} due soon. Open Hoard to see {(total == 1 ? "it" : "them")}.",
                    key: null);
            }
            else if (!_host.Settings.RemindersMuted)
            {
                // Missed ones first: they are the ones that cost money if forgotten.
                if (missed.Count > 0)
                {
                    var sum = missed.Sum(m => m.Line.Amount);
                    Show($"You have {missed.Count} bill{(missed.Count == 1 ? "" : "s")} due",
                        $"{string.Join(", ", missed.Take(4).Select(m => m.Line.Name))}{(missed.Count > 4 ? "…" : "")} ({Money.Format(sum)})",
                        missed.Count == 1 ? missed[0].Line.Key : null);
                }
                foreach (var due in today_)
                {
                    var when = due.OnTheDay
                        ? "is due today"
                        : $"is due {Money.DayDate(due.Line.DueDate!.Value)}";
                    Show($"{due.Line.Name} {when}",
                        $"{Money.Format(due.Line.Amount)} · {due.Line.Category}", due.Line.Key);
                }
            }

            // Record the steps that have passed, including the earlier steps of
            // missed bills, so none of them fires again.
            var steps = today_.Select(r => r.Key)
                .Concat(missed.SelectMany(m => Reminders.For(new[] { m.Line }, _host.LeadDays)
                    .Where(x => x.TriggerDate <= today).Select(x => x.Key)));
            _host.Reminders.MarkSent(steps);
            _host.Log.Info($"Reminders: {today_.Count} today, {missed.Count} missed{(_host.Settings.RemindersMuted ? " (muted)" : "")}");
        }
        catch (Exception ex)
        {
            _host.Log.Error("Reminder check failed", ex);
        }
    }

    /// <summary>A plain notice with no buttons.</summary>
    public void ShowInfo(string title, string body) => Show(title, body, null);

    /// <summary>
    /// Shows a test toast: if it appears, notifications work on this PC, and
    /// reminders use the same call.
    /// </summary>
    public void ShowTest()
    {
        Show("Hoard test notification", "Notifications are working on this PC.", null);
        _host.Log.Info("Test notification shown");
    }

    private void Show(string title, string body, string? key)
    {
        try
        {
            var builder = new ToastContentBuilder()
                .AddArgument("action", "open")
                .AddText(title)
                .AddText(body);
            if (key is not null)
            {
                builder.AddArgument("key", key);
                builder.AddButton(new ToastButton().SetContent("Open")
                    .AddArgument("action", "open").AddArgument("key", key));
                builder.AddButton(new ToastButton().SetContent("Mark paid")
                    .AddArgument("action", "paid").AddArgument("key", key).SetBackgroundActivation());
            }
            builder.Show();
        }
        catch (Exception ex)
        {
            _host.Log.Warn($"Toast failed: {ex.Message}");
        }
    }

    public void Dispose()
    {
        try
        {
            ToastNotificationManagerCompat.OnActivated -= OnActivated;
        }
        catch
        {
            // best effort
        }
    }
}
