/*
 * Runs the main window's data tabs: Bills, Months ahead, Money, Set up bills, History, Suggestions
 * and Changes. Every saved change goes through the host's Do, and the host's StateChanged event
 * calls Refresh, which rebuilds each tab from session state in a fixed order. RefreshMain runs
 * first because it stores the viewed cycle's summary, which RefreshMoney reuses. Some state
 * survives rebuilds: the viewed date, the frozen bill order while paid ticks settle, the selected
 * suggestion and an unsaved overdraft tick. What-if items and the months-ahead count live in host
 * settings and are saved directly, not through Do.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Bills.Core;
using Clipboard = System.Windows.Clipboard;
using Button = System.Windows.Controls.Button;
using CheckBox = System.Windows.Controls.CheckBox;
using ComboBox = System.Windows.Controls.ComboBox;
using DataGrid = System.Windows.Controls.DataGrid;
using DatePicker = System.Windows.Controls.DatePicker;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using Key = System.Windows.Input.Key;
using MessageBox = System.Windows.MessageBox;
using TextBox = System.Windows.Controls.TextBox;

namespace Bills.App;

/// <summary>
/// The Hoard window. Every change goes through <see cref="AppHost.Do"/>; <see cref="Refresh"/>
/// rebuilds everything from the data. Boxes that have keyboard focus are left alone by the rebuild
/// so nothing is overwritten mid-typing.
/// </summary>
public partial class MainWindow : Window
{
    private readonly AppHost _host;
    /// <summary>
    /// Summary of the viewed cycle. RefreshMain sets it and RefreshMoney reads it, so the Money tab
    /// describes the same cycle.
    /// </summary>
    private CycleSummary? _summary;
    /// <summary>
    /// Id of the suggestion in the detail pane; kept across rebuilds even when the list filters
    /// that suggestion out.
    /// </summary>
    private string? _selectedSuggestion;
    /// <summary>
    /// While set, RefreshMain keeps the rows in this key order instead of re-sorting; the resort
    /// timer clears it.
    /// </summary>
    private List<string>? _frozenOrder;
    /// <summary>
    /// Up between ticking the overdraft box and saving a limit, so rebuilds don't untick it from
    /// the saved zero.
    /// </summary>
    private bool _overdraftTicking;

    public MainWindow(AppHost host)
    {
        InitializeComponent();
        _host = host;
        _resortTimer.Tick += ResortTimer_Tick;
        // Every state change from the host rebuilds the whole window.
        host.StateChanged += Refresh;
        host.OnlineChanged += UpdateBanner;
        host.UpdateReady += info =>
        {
            // Trim drops the trailing space when the notes are empty.
            UpdateText.Text = (("Hoard " + info.Version + " is ready. " + info.Notes).Trim());
            UpdateBar.Visibility = Visibility.Visible;
        };
        Closing += OnClosing; // closing just hides the window; the tray icon reopens it
        // The Settings tab is filled before the first Refresh; Refresh skips the sharing rebuild
        // while _loadingSettings is up.
        LoadSettingsTab();
        WiDir.ItemsSource = new[] { "Money out", "Money in" };
        WiDir.SelectedIndex = 0;
        AheadCount.ItemsSource = new[] { "4 months", "6 months", "12 months" };
        // Maps the saved count to a choice: below 6 gives 4 months, below 12 gives 6, anything
        // else 12. Setting SelectedIndex raises AheadCount_Changed, which saves the mapped value,
        // so a saved 5 becomes 4.
        AheadCount.SelectedIndex = _host.Settings.MonthsAheadCount < 6 ? 0
            : _host.Settings.MonthsAheadCount < 12 ? 1 : 2;
        Refresh();
        UpdateBanner();
    }

    private BillsSession S => _host.Session;
    private DateOnly Today => Dates.Today;

    private void OnClosing(object? sender, CancelEventArgs e)
    {
        // When the app is really exiting the close goes ahead; otherwise it is cancelled and the
        // window only hides.
        if (App.Exiting) return;
        e.Cancel = true;
        Hide();
        _host.WindowHidden();
    }

    private void UpdateNow_Click(object sender, RoutedEventArgs e)
    {
        // Does nothing when no update is pending.
        if (_host.PendingUpdate is { } info) _host.ApplyUpdate(info, toTray: false);
    }

    private void UpdateLater_Click(object sender, RoutedEventArgs e) => UpdateBar.Visibility = Visibility.Collapsed;

    private void UpdateBanner()
    {
        // Signed in, the banner speaks of syncing; otherwise it keeps the XAML text about the data
        // folder.
        if (_host.IsCloud) OfflineText.Text = "Offline - changes will sync when you're back online";
        OfflineBanner.Visibility = _host.IsOnline ? Visibility.Collapsed : Visibility.Visible;
    }

    /// <summary>Rebuild everything from the data. Called after every saved change and on file sync.</summary>
    public void Refresh()
    {
        // RefreshMain must run before RefreshMoney because it sets _summary. A failure is logged
        // and ends this pass, leaving later tabs as they were, instead of reaching the event that
        // called Refresh.
        try
        {
            UpdateBanner();
            RefreshMain();
            RefreshMoney();
            RefreshAhead();
            RefreshSetup();
            RefreshHistory();
            RefreshSuggestions();
            RefreshChanges();
            if (_host.Cloud is { } cloud)
            {
                ShowSyncInfo(cloud);
                // Sharing isn't rebuilt while the Settings tab is being filled.
                if (!_loadingSettings) LoadSharing(cloud);
            }
        }
        catch (Exception ex)
        {
            _host.Log.Error("Refresh failed", ex);
        }
    }

    /// <summary>
    /// Static, so each mood's picture is decoded once and shared by every window.
    /// </summary>
    private static readonly Dictionary<Mood, BitmapImage> DragonPictures = [];

    /// <summary>The dragon picture for a mood, loaded once and frozen; a change of mood swaps the picture.</summary>
    private static BitmapImage DragonPicture(Mood m)
    {
        if (DragonPictures.TryGetValue(m, out var b)) return b;
        // The resource name comes from the lower-cased mood name, so every mood needs a matching
        // dragon-<mood>.png. Freeze makes the bitmap immutable so the cached copy can be reused.
        b = new BitmapImage(new Uri("pack://application:,,,/Assets/dragon-"
            + m.ToString().ToLowerInvariant() + ".png"));
        b.Freeze();
        return DragonPictures[m] = b;
    }

    private void RefreshMain()
    {
        var engine = S.Engine;
        // The viewed cycle comes from _viewDate, while the current cycle and the summary's
        // reminder window come from today and the lead days.
        var viewing = engine.Calendar.ForDate(_viewDate);
        var current = engine.Current(Today);
        var s = _summary = engine.Summarise(viewing, Today, _host.LeadDays);

        // Matching ids mean current, a later start means upcoming, and anything else is archived.
        CycleTitle.Text = viewing.Id == current.Id
            ? $"Cycle {viewing.Id} (current)" : viewing.Start > current.Start
            ? $"Cycle {viewing.Id} (upcoming)" : $"Cycle {viewing.Id} (archived)";
        CycleDates.Text = viewing.Describe();
        // Lists only members with a pay date in this summary; the line is hidden when none has
        // one.
        PayDates.Text = string.Join("   ·   ", _host.Household.Members
            .Where(m => s.PayDateOf(m) is not null)
            .Select(m => $"{m} paid {Money.DayDate(s.PayDateOf(m)!.Value)}"));
        PayDates.Visibility = PayDates.Text.Length == 0 ? Visibility.Collapsed : Visibility.Visible;
        CurrentCycleButton.Visibility = viewing.Id == current.Id ? Visibility.Collapsed : Visibility.Visible;

        // The dragon is only for the live cycle; other cycles aren't about today.
        if (viewing.Id == current.Id && s.Lines.Count > 0)
        {
            var (mood, message) = DragonMood.For(s);
            DragonImage.Source = DragonPicture(mood);
            DragonText.Text = message;
            DragonCard.Visibility = Visibility.Visible;
        }
        else
        {
            DragonCard.Visibility = Visibility.Collapsed;
        }

        CardBalance.Text = Money.Format(s.Balance);
        CardBalanceAsOf.Text = s.BalanceAsOf is { } asOf ? $"as of {Bills.Core.Money.Date(asOf)}" : "not set yet";
        CardIncome.Text = Money.Format(s.IncomeStillDue);
        CardIncomeDetail.Text = $"of {Money.Format(s.ExpectedIncome)} this cycle";
        CardLeftToPay.Text = Money.Format(s.LeftToPay);
        CardLeftToPayDetail.Text = $"{Money.Format(s.Paid)} paid of {Money.Format(s.Total)}";
        CardLeftOver.Text = Money.Format(s.LeftOver);
        // A negative left-over shows in the critical colour. Any other value clears the local
        // colour so the style's colour returns after a rebuild.
        if (s.LeftOver is < 0) CardLeftOver.Foreground = Ui.Critical;
        else CardLeftOver.ClearValue(TextBlock.ForegroundProperty);
        // With no balance, LeftOver is null and the detail asks for the balance instead of the
        // without-Optional figure.
        CardLeftOverDetail.Text = s.LeftOver is null ? "set the balance first"
            : Money.Format(s.LeftOverWithoutOptional) + " without Optional";
        // No forecast means either there is no balance yet or the balance's date is after this
        // cycle; the card text uses Balance being null to tell the two apart.
        if (s.Forecast is { } forecast)
        {
            CardLowest.Text = Money.Format(forecast.Lowest.Balance);
            // Dips shows in the caution colour and OverLimit in the critical colour; other
            // statuses clear the colour.
            if (forecast.Status is ForecastStatus.BelowZero or ForecastStatus.BeyondOverdraft)
                CardLowest.Foreground = forecast.Status == ForecastStatus.BeyondOverdraft ? Ui.Critical : Ui.Caution;
            else
                CardLowest.ClearValue(TextBlock.ForegroundProperty);
            CardLowestDate.Text = "on " + Money.DayDate(forecast.Lowest.Date);
        }
        else
        {
            CardLowest.Text = "-";
            CardLowest.ClearValue(TextBlock.ForegroundProperty);
            CardLowestDate.Text = s.Balance is null ? "set the balance first" : "balance is after this cycle";
        }

        TotalsLine.Text = string.Join("     ", s.ByCategory.Select(c => $"{c.Category}: {Money.Format(c.Total)}"))
                          + $"     Total bills: {Money.Format(s.Total)}";

        // Selection is remembered by line key because every rebuild makes new row objects.
        var selectedKey = (BillsGrid.SelectedItem as BillRow)?.Key;
        var totals = s.ByCategory.ToDictionary(c => c.Category, StringComparer.OrdinalIgnoreCase);
        var order = s.ByCategory.Select(c => c.Category).ToList();
        // Lines are sorted by LineOrder using the order in which the summary lists categories.
        var lines = LineOrder.Sort(s.Lines, order).ToList();
        var frozen = _frozenOrder;
        if (frozen is not null)
        {
            var pos = frozen.Select((k, i) => (k, i)).ToDictionary(x => x.k, x => x.i);
            // Frozen keys keep their old positions, and lines not in the freeze go after them in
            // sorted order (frozen.Count + index). Example: frozen [A,B,C] and a sort of [B,C,A,D]
            // give A=0, B=1, C=2, D=3+3=6, so the order is A, B, C, D.
            lines = lines.Select((l, i) => (l, i)).OrderBy(x => pos.TryGetValue(x.l.Key, out var p) ? p : frozen.Count + x.i)
                .Select(x => x.l).ToList();
        }
        var rows = lines.Select(l => new BillRow(l, totals.GetValueOrDefault(l.Category))).ToList();
        // This is the order a paid tick will freeze.
        _lastOrder = rows.Select(r => r.Key).ToList();
        var view = new System.Windows.Data.ListCollectionView(rows);
        // Rows are grouped on their Group value; the group header shows its name.
        view.GroupDescriptions.Add(new System.Windows.Data.PropertyGroupDescription("Group"));
        BillsGrid.ItemsSource = view;
        BillsEmpty.Visibility = rows.Count == 0 ? Visibility.Visible : Visibility.Collapsed;
        BillsGrid.HeadersVisibility = rows.Count == 0 ? DataGridHeadersVisibility.None : DataGridHeadersVisibility.Column;
        if (selectedKey is not null)
        {
            var again = rows.FirstOrDefault(r => r.Key == selectedKey);
            // The earlier selection is restored if its line is still in the cycle.
            if (again is not null) BillsGrid.SelectedItem = again;
        }
    }

    private void PrevCycle_Click(object sender, RoutedEventArgs e)
    {
        // The day before the viewed cycle's start always falls in the previous cycle.
        _viewDate = S.Engine.Calendar.ForDate(_viewDate).Start.AddDays(-1);
        RefreshMain();
    }

    private void NextCycle_Click(object sender, RoutedEventArgs e)
    {
        // The day after the viewed cycle's end always falls in the next cycle.
        _viewDate = S.Engine.Calendar.ForDate(_viewDate).End.AddDays(1);
        RefreshMain();
    }

    private void CurrentCycle_Click(object sender, RoutedEventArgs e)
    {
        _viewDate = Today;
        RefreshMain();
    }

    private void Paid_Click(object sender, RoutedEventArgs e)
    {
        if (sender is not CheckBox { DataContext: BillRow row } box) return;
        var paid = box.IsChecked == true;
        // Selecting the row keeps the ticked bill highlighted through the rebuild, which restores
        // selection by key.
        BillsGrid.SelectedItem = row;
        // The freeze is set before the change is saved, because the rebuild after the save would
        // otherwise re-sort and move rows under the pointer.
        _frozenOrder = _lastOrder; // the box must move itself, never the list it is in
        _resortTimer.Stop();
        // Stop then Start restarts the three-second wait, so a run of ticks keeps the order frozen
        // until three seconds after the last one.
        _resortTimer.Start();
        // The checkbox is bound one-way, so its state after this comes from the saved data, not
        // from the click.
        _host.Do(s => s.SetPaid(row.Line, paid));
    }

    private void ResortTimer_Tick(object? sender, EventArgs e)
    {
        _resortTimer.Stop();
        // Clears the freeze and rebuilds only the Bills tab, so the list settles into its sorted
        // order.
        _frozenOrder = null;
        RefreshMain();
    }

    private void LogSpend_Click(object sender, RoutedEventArgs e)
    {
        if (sender is not Button { DataContext: BillRow row }) return;
        BillsGrid.SelectedItem = row;
        var cycle = S.Engine.Calendar.ById(row.Line.CycleId);
        // Defaults to today inside the bill's cycle, otherwise to the cycle's end, or to today if
        // the cycle id isn't found. Example: logging against an archived cycle that ended on the
        // 31st offers the 31st.
        var defaultDate = cycle is not null && cycle.Contains(Today) ? Today : cycle?.End ?? Today;
        var dlg = new SpendWindow(row.Line, defaultDate) { Owner = this };
        if (dlg.ShowDialog() != true) return;
        // Cancelling the dialog records nothing.
        _host.Do(s => s.LogSpend(row.Line.CycleId, row.Line.Bill.Id, dlg.Amount, dlg.Note, dlg.Date));
    }

    private void BillsGrid_DoubleClick(object sender, MouseButtonEventArgs e)
    {
        if (BillsGrid.SelectedItem is BillRow row) EditBill(row.Line.Bill);
    }

    private void StartNewMonth_Click(object sender, RoutedEventArgs e)
    {
        var current = S.Engine.Current(Today);
        if (!Ui.Confirm(this,
                $"Start a new month today ({Money.DayDate(Today)})?\n\n" +
                $"Cycle {current.Id} will be archived and a new cycle will list every active bill, all unticked. " +
                $"Use this when pay has landed on a different day from usual.",
                "Start new month")) return;
        _host.Do(s => s.StartCycleManually(Today));
        // The existing comment applies; RefreshMain then shows the new cycle straight away.
        _viewDate = Today; // the new cycle is the one that contains today
        RefreshMain();
    }

    private void GoToBalance_Click(object sender, RoutedEventArgs e)
    {
        Tabs.SelectedItem = MoneyTab;
        BalanceBox.Focus();
        // Selects the old value so typing replaces it.
        BalanceBox.SelectAll();
    }

    /// <summary>Jumps to a dashboard line from somewhere else (a suggestion's linked bill): opens the
    /// cycle it's in, selects its row and scrolls it into view.</summary>
    public void FocusLine(string key)
    {
        var parts = key.Split('|');
        // A line key has three '|'-separated parts, and the first is the cycle id; any other shape
        // is ignored.
        if (parts.Length != 3) return;
        // An unknown cycle id leaves _viewDate as it was.
        if (S.Engine.Calendar.ById(parts[0]) is { } cycle) _viewDate = cycle.Start;
        // Index 0 is the Bills tab.
        Tabs.SelectedIndex = 0;
        RefreshMain();
        // The row is found by key in the freshly built view; a key with no line in that cycle just
        // leaves the Bills tab open.
        if (BillsGrid.ItemsSource is System.Windows.Data.ListCollectionView view
            && view.Cast<BillRow>().FirstOrDefault(r => r.Key == key) is { } row)
        {
            BillsGrid.SelectedItem = row;
            BillsGrid.ScrollIntoView(row);
        }
    }

    // ===== months ahead ======================================================

    /// <summary>
    /// The "Months ahead" tab: one column per upcoming cycle, so spending can be planned.
    /// </summary>
    private IReadOnlyList<MonthColumn> _ahead = [];
    /// <summary>
    /// Index of the column whose what's-new list is shown under the grid.
    /// </summary>
    private int _aheadSelected;

    private void RefreshAhead()
    {
        // Returns before anything is cleared when the grid doesn't exist yet or there is no data,
        // so earlier content stays.
        if (AheadGrid is null || S.State.IsEmpty) return;
        // The column count is clamped to 1 to 12 whatever the saved setting says.
        _ahead = MonthsAhead.Build(S.Engine, Today, Math.Clamp(_host.Settings.MonthsAheadCount, 1, 12), _host.Settings.WhatIfItems);
        RefreshWhatIfPanel();
        // A selection beyond the new column count falls back to the first column.
        if (_aheadSelected >= _ahead.Count) _aheadSelected = 0;
        var g = AheadGrid!;
        // Rebuilt from scratch each time: children, rows and columns are all cleared.
        g.Children.Clear();
        g.RowDefinitions.Clear();
        g.ColumnDefinitions.Clear();
        // Column 0 holds labels at 190 px, and each month gets 150 px.
        g.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(190) });
        foreach (var _ in _ahead) g.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(150) });
        int row = 0;
        var line = Ui.Brush("DividerStrokeColorDefaultBrush", Color.FromRgb(221, 221, 221));
        var nowBg = Ui.Brush("SubtleFillColorSecondaryBrush", Color.FromArgb(16, 128, 128, 128));
        // Wraps a cell in a box with a bottom divider and places it; cells in the current cycle's
        // column get the shaded background.
        void Add(int r, int c, UIElement content, bool now = false)
        {
            var border = new Border
            {
                Child = content, BorderBrush = line,
                BorderThickness = new Thickness(0, 0, 0, 1), Padding = new Thickness(8, 5, 8, 5),
            };
            if (now) border.Background = nowBg;
            Grid.SetRow(border, r);
            Grid.SetColumn(border, c);
            g.Children.Add(border);
        }
        void NextRow() => g.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        // A section title spans every column and has no border; each helper advances row itself.
        void Title(string title)
        {
            NextRow();
            var t = Tx(title, bold: true, right: false);
            t.Margin = new Thickness(0, 10, 0, 0);
            Grid.SetRow(t, row);
            Grid.SetColumnSpan(t, _ahead.Count + 1);
            g.Children.Add(t);
            row++;
        }
        // A label cell plus one value per month, with an optional per-month colour; bold rows use
        // the normal text colour for the label.
        void Row(string label, Func<MonthColumn, string> value, bool bold = false,
            Func<MonthColumn, Brush?>? colour = null)
        {
            NextRow();
            Add(row, 0, Tx(label, bold: bold, right: false, fg: bold ? Ui.Text : Ui.Neutral));
            for (int c = 0; c < _ahead.Count; c++)
                Add(row, c + 1, Tx(value(_ahead[c]), bold: bold, right: true, fg: colour?.Invoke(_ahead[c])),
                    _ahead[c].IsCurrent);
            row++;
        }

        // the column headers, one per cycle; clicking one shows what's new in it
        NextRow();
        Add(row, 0, Tx("", right: false));
        for (int c = 0; c < _ahead.Count; c++)
        {
            // idx is a per-iteration copy, so each header button selects its own column.
            int idx = c;
            var col = _ahead[c];
            var head = new StackPanel();
            head.Children.Add(Tx($"{col.Cycle.Id}{(col.IsCurrent ? " (now)" : "")}", bold: true, right: true,
                fg: idx == _aheadSelected ? Ui.Accent : Ui.Text));
            head.Children.Add(Tx($"{col.Cycle.Start:dd MMM} - {col.Cycle.End:dd MMM}", bold: false, right: true,
                fg: Ui.Neutral));
            var b = new Button
            {
                Content = head, HorizontalAlignment = HorizontalAlignment.Stretch,
                HorizontalContentAlignment = System.Windows.HorizontalAlignment.Right,
                Padding = new Thickness(6, 3, 6, 3), Background = Brushes.Transparent,
                BorderThickness = new Thickness(0),
            };
            // Clicking a header rebuilds the whole grid so the accent moves and the detail list
            // changes.
            b.Click += (_, _) => { _aheadSelected = idx; RefreshAhead(); };
            Add(row, c + 1, b, col.IsCurrent);
        }
        row++;

        Title("Coming in");
        // One row per distinct income source id and name across all months. Months without it show
        // "-", and a count above one is appended, e.g. Count 2 adds "  x2" after the amount.
        foreach (var (sourceId, name) in _ahead.SelectMany(m => m.Income)
                     .Select(x => (x.SourceId, x.Name)).Distinct())
            Row(name, m => m.IncomeFor(sourceId) is { } x
                ? Bills.Core.Money.Format(x.Amount) + (x.Count > 1 ? $"  x{x.Count}" : "") : "-");
        // only shown when something's set, so an empty planner doesn't grow a pair of zero rows
        if (_ahead.Any(m => m.WhatIfIn != 0))
            Row("What if: money in", m => m.WhatIfIn == 0 ? "-" : "+" + Bills.Core.Money.Format(m.WhatIfIn), colour: _ => Ui.Accent);
        // Total in always shows, even when every month is zero.
        Row("Total in", m => Bills.Core.Money.Format(m.TotalIn), bold: true);

        Title("Going out");
        // Categories are the union over all months, and each month shows its AmountIn for every
        // one of them.
        foreach (var cat in _ahead.SelectMany(m => m.ByCategory.Select(c => c.Category)).Distinct())
            Row(cat, m => Bills.Core.Money.Format(m.AmountIn(cat)));
        // A month with no one-off or yearly items shows "none" in the neutral colour.
        Row("One-offs and yearly", m => m.Special.Count == 0 ? "none" : Bills.Core.Money.Format(m.SpecialTotal),
            colour: m => m.Special.Count == 0 ? Ui.Neutral : Ui.Text);
        if (_ahead.Any(m => m.WhatIfOut != 0))
            Row("What if: money out", m => m.WhatIfOut == 0 ? "-" : Bills.Core.Money.Format(m.WhatIfOut), colour: _ => Ui.Accent);
        Row("Total out", m => Bills.Core.Money.Format(m.TotalOut), bold: true);

        Title("Left over");
        // Negative left-overs show in red and the rest in green.
        Row("Income minus bills", m => Bills.Core.Money.Format(m.LeftOver), bold: true,
            colour: m => m.LeftOver < 0 ? Ui.Critical : Ui.Success);
        Row("Without Optional", m => Bills.Core.Money.Format(m.LeftOverWithoutOptional));
        // Each month's flags are stacked one per line in the caution colour.
        Row("Flags", m => string.Join("\n", m.Flags), colour: _ => Ui.Caution);

        // The detail list below the grid follows the selected column.
        var shown = _ahead[_aheadSelected];
        AheadDetailTitle.Text = $"What's new in {shown.Cycle.Id}" + (shown.IsCurrent ? " (this cycle)" : "");
        AheadDetail.ItemsSource = shown.WhatsNew;
    }

    // ===== what if =============================================================

    /// <summary>What-if items are added on the Months ahead tab, not the Bills tab: it's where the
    /// monthly totals they'd alter are shown.</summary>
    private void RefreshWhatIfPanel()
    {
        // Labels match the column headers, with "(now)" on the current cycle.
        var cycles = _ahead.Select(m => m.Cycle.Id + (m.IsCurrent ? " (now)" : "")).ToList();
        var selected = WiMonth.SelectedIndex;
        WiMonth.ItemsSource = cycles;
        // Keeps the chosen month if it is still in range; otherwise picks index 1, or index 0 when
        // only one column is shown. Example: five columns and nothing chosen yet selects the
        // second column.
        WiMonth.SelectedIndex = selected >= 0 && selected < cycles.Count ? selected : Math.Min(1, cycles.Count - 1);
        // Lists every saved item, including ones whose cycle isn't among the shown months; those
        // are flagged in the text.
        WiList.ItemsSource = _host.Settings.WhatIfItems.Select(w =>
        {
            var id = w.Id;
            return new WhatIfRow(id,
                $"{(w.IsIncome ? "Money in" : "Money out")}: {w.Name} {Bills.Core.Money.Format(w.Amount)} in {w.CycleId}"
                + (_ahead.Any(m => m.Cycle.Id == w.CycleId) ? "" : "  (not in the months shown)"),
                w.IsIncome ? Visibility.Collapsed : Visibility.Visible);
        }).ToList();
    }

    private void AddWhatIf_Click(object sender, RoutedEventArgs e)
    {
        if (string.IsNullOrWhiteSpace(WiName.Text)) { Ui.Warn(this, "Give the what-if item a name, e.g. New tyres."); return; }
        // An amount that doesn't parse, or is zero, is refused.
        if (!Ui.TryMoney(WiAmount.Text, out var amount) || amount == 0) { Ui.Warn(this, "Enter the amount, e.g. 320.00."); return; }
        if (WiMonth.SelectedIndex < 0 || WiMonth.SelectedIndex >= _ahead.Count) return;
        var cycleId = _ahead[WiMonth.SelectedIndex].Cycle.Id;
        // Direction index 1 means Money in. Items live in settings and are saved directly rather
        // than through Do, so they never appear in the Changes list or undo.
        _host.Settings.WhatIfItems.Add(WhatIfItem.New(WiName.Text, amount, cycleId, WiDir.SelectedIndex == 1));
        _host.SaveSettings();
        WiName.Text = WiAmount.Text = "";
        _aheadSelected = WiMonth.SelectedIndex; // keep the chosen month visible: it now shows the new total
        RefreshAhead();
    }

    private void RemoveWhatIf_Click(object sender, RoutedEventArgs e)
    {
        if (sender is not Button { Tag: string id }) return;
        // Removes every item with this id.
        _host.Settings.WhatIfItems.RemoveAll(w => w.Id == id);
        _host.SaveSettings();
        RefreshAhead();
    }

    private void ClearWhatIf_Click(object sender, RoutedEventArgs e)
    {
        if (_host.Settings.WhatIfItems.Count == 0) return;
        if (!Ui.Confirm(this, $"Remove all {_host.Settings.WhatIfItems.Count} what-if item(s)? Real bills aren't affected.")) return;
        _host.Settings.WhatIfItems.Clear();
        _host.SaveSettings();
        RefreshAhead();
    }

    private void MakeWhatIfReal_Click(object sender, RoutedEventArgs e)
    {
        if (sender is not Button { Tag: string id }) return;
        var item = _host.Settings.WhatIfItems.FirstOrDefault(w => w.Id == id);
        // Only existing money-out items can become bills.
        if (item is null || item.IsIncome) return;
        // Prepares a one-off Essential bill for the item's cycle, with the item's name and amount,
        // for the user to adjust in the editor.
        var bill = S.NewBill(item.Name, "Essential");
        bill.UnitCost = item.Amount;
        bill.Frequency = Frequency.OneOff(item.CycleId);
        var dlg = new BillEditorWindow(bill, S.State.Categories, item.CycleId, true) { Owner = this };
        // Cancelling the editor keeps the what-if item.
        if (dlg.ShowDialog() != true) return;
        _host.Do(s => s.CreateBill(dlg.Result!));
        // The item is removed only after the bill has been passed to Do.
        _host.Settings.WhatIfItems.RemoveAll(w => w.Id == id);
        _host.SaveSettings();
        RefreshAhead();
    }

    private void AheadCount_Changed(object sender, SelectionChangedEventArgs e)
    {
        // Index 1 gives 6 months, 2 gives 12, and anything else, including -1, gives 4.
        int next = AheadCount.SelectedIndex switch { 1 => 6, 2 => 12, _ => 4 };
        // An unchanged count skips the save and just redraws.
        if (next == _host.Settings.MonthsAheadCount) { RefreshAhead(); return; }
        _host.Settings.MonthsAheadCount = next;
        _host.SaveSettings();
        RefreshAhead();
    }

    private void ExportAhead_Click(object sender, RoutedEventArgs e)
    {
        // Nothing is exported before any months have been built.
        if (_ahead.Count == 0) return;
        var path = AskSavePath($"Bills months ahead {Today:yyyy-MM-dd}.xlsx");
        if (path is null) return;
        try
        {
            Bills.Export.Exporter.ExportMonthsAhead(_ahead, path);
            _host.Log.Info("Exported months ahead to " + path);
            MessageBox.Show(this, "Saved " + path, "Export", MessageBoxButton.OK, MessageBoxImage.Information);
        }
        catch (Exception ex)
        {
            _host.Log.Error("Export failed", ex);
            Ui.Warn(this, "Export failed: " + ex.Message);
        }
    }

    // ===== money =====

    private void RefreshMoney()
    {
        var s = _summary;
        var engine = S.Engine;
        // Uses the cycle RefreshMain last summarised, or the current cycle before any summary
        // exists.
        var cycle = s?.Cycle ?? engine.Current(Today);
        var selected = (IncomeGrid.SelectedItem as IncomeRow)?.Id;
        var incomeRows = S.State.ActiveIncome.Select(i =>
        {
            // Each income's payment dates inside the cycle, using the session's working days; "-"
            // when none fall in it.
            var dates = IncomeSchedule.Occurrences(i.Rule, S.WorkingDays, cycle.Start, cycle.End).ToList();
            return new IncomeRow(i.Id, i.Name,
                i.Amount is null ? "not set" : Bills.Core.Money.Format(i.Amount.Value),
                i.Rule.Describe(),
                dates.Count == 0 ? "-" : string.Join(", ", dates.Select(Money.DayDate)));
        }).ToList();
        IncomeGrid.ItemsSource = incomeRows;
        // Selection is restored by income id; an id no longer listed clears it.
        IncomeGrid.SelectedItem = incomeRows.FirstOrDefault(r => r.Id == selected);

        var money = S.State.Money;
        // Boxes with keyboard focus are skipped so typing isn't overwritten.
        if (!BalanceBox.IsKeyboardFocusWithin) BalanceBox.Text = Ui.Plain(money.Balance);
        // Unless it has focus, the as-of picker is reset to today on every rebuild.
        if (!BalanceAsOf.IsKeyboardFocusWithin) BalanceAsOf.SelectedDate = DateTime.Today;
        if (!_overdraftTicking)
            HasOverdraftBox.IsChecked = money.Overdraft > 0;
        // The limit box and its save button follow the tick.
        OverdraftBox.IsEnabled = SaveOverdraftButton.IsEnabled = HasOverdraftBox.IsChecked == true;
        if (!OverdraftBox.IsKeyboardFocusWithin)
            OverdraftBox.Text = money.Overdraft > 0 ? Ui.Plain(money.Overdraft) : "";
        if (!SavingsBox.IsKeyboardFocusWithin) SavingsBox.Text = Ui.Plain(money.Savings);

        BalanceSetBy.Text = money.Balance is null
            ? "No balance entered yet."
            : $"Last set to {Money.Format(money.Balance)} as of {Money.Date(money.BalanceAsOf)} by {money.BalanceBy} on {(money.BalanceUtc is { } utc ? Money.LocalTime(utc) : "?")}.";

        // Without a summary, the figures, chart and forecast text keep their earlier content.
        if (s is null) return;
        MoneyFigures.Text =
            $"Cycle {s.Cycle.Id}: {s.Cycle.Describe()}\n" +
            $"Expected income for the whole cycle: {Money.Format(s.ExpectedIncome)}   ·   still to come: {Money.Format(s.IncomeStillDue)}\n" +
            $"Bills: {Money.Format(s.Total)}   ·   paid {Money.Format(s.Paid)}   ·   left to pay {Money.Format(s.LeftToPay)}\n" +
            $"Left over: {Money.Format(s.LeftOver)}   ·   without Optional: {Money.Format(s.LeftOverWithoutOptional)}   ·   without Repayments: {Money.Format(s.LeftOverWithoutRepayments)}\n" +
            $"Projected remainder (expected income − all bills): {Money.Format(s.ProjectedRemainder)}   ·   without Optional: {Money.Format(s.ProjectedRemainderWithoutOptional)}   ·   without Repayments: {Money.Format(s.ProjectedRemainderWithoutRepayments)}\n" +
            (s.Overdraft > 0 ? $"Overdraft limit (buffer, not counted): {Money.Format(s.Overdraft)}" : "Overdraft: none") +
            $"   ·   Savings (not counted): {Money.Format(s.Savings)}";
        Chart.Forecast = s.Forecast;
        ForecastSummary.Text = s.Forecast is { } f
            ? $"Lowest point {Money.Format(f.Lowest.Balance)} on {Money.DayDate(f.Lowest.Date)}" +
              (f.Status switch
              {
                  ForecastStatus.BelowZero => " - dips into the overdraft.",
                  ForecastStatus.BeyondOverdraft => f.HasOverdraft ? " - beyond the overdraft limit!" : " - below £0!",
                  _ => "."
              }) +
              " Bills with no due day are counted on the cycle start."
            : "Enter the balance (with its as-of date) to see the forecast for this cycle.";
    }

    private void SaveBalance_Click(object sender, RoutedEventArgs e)
    {
        // The warning's example shows a minus sign is accepted for an overdrawn balance.
        if (!Ui.TryMoney(BalanceBox.Text, out var bal))
        {
            Ui.Warn(this, "Enter the balance as a number, e.g. 1234.56 (use a minus sign if overdrawn).");
            return;
        }
        // A blank as-of date counts as today.
        var asOf = Ui.ToDateOnly(BalanceAsOf.SelectedDate) ?? Today;
        _host.Do(s => s.SetBalance(bal, asOf));
        // Clears focus so the rebuild can refill the boxes with the saved values.
        Keyboard_Clear();
    }

    private void SaveOverdraft_Click(object sender, RoutedEventArgs e)
    {
        // The limit must parse and be above zero; no overdraft is recorded by unticking, not by
        // entering 0.
        if (!Ui.TryMoney(OverdraftBox.Text, out var limit) || limit <= 0)
        {
            Ui.Warn(this, "Enter your overdraft limit (more than £0), or untick it if you don't have one.");
            return;
        }
        // Lowering the flag before the save lets the rebuild take the tick from the saved limit.
        _overdraftTicking = false;
        _host.Do(s => s.SetOverdraft(limit));
        Keyboard_Clear();
    }

    private void HasOverdraft_Click(object sender, RoutedEventArgs e)
    {
        if (HasOverdraftBox.IsChecked == true)
        {
            _overdraftTicking = true; // ticked but not saved yet: don't let the next rebuild wipe the tick
            OverdraftBox.IsEnabled = SaveOverdraftButton.IsEnabled = true;
            OverdraftBox.Focus();
        }
        else
        {
            _overdraftTicking = false;
            OverdraftBox.IsEnabled = SaveOverdraftButton.IsEnabled = false;
            OverdraftBox.Text = "";
            // A change is recorded only when a limit was saved, so unticking an unsaved tick
            // changes nothing.
            if (S.State.Money.Overdraft > 0) _host.Do(s => s.SetOverdraft(0));
        }
    }

    private void SaveSavings_Click(object sender, RoutedEventArgs e)
    {
        if (!Ui.TryMoney(SavingsBox.Text, out var savings)) { Ui.Warn(this, "Enter savings as a number."); return; }
        _host.Do(s => s.SetSavings(savings));
        Keyboard_Clear();
    }

    /// <summary>Moves WPF focus off the box that was just saved so the refresh can rebuild it.</summary>
    private void Keyboard_Clear()
    {
        // Focus is cleared first because RefreshMoney skips any box with keyboard focus.
        System.Windows.Input.Keyboard.ClearFocus();
        RefreshMoney();
    }

    private void AddIncome_Click(object sender, RoutedEventArgs e)
    {
        // The id is "inc-" plus the first 12 hex digits of a new GUID, and a SortOrder one past
        // the count puts it after the existing incomes.
        var source = new IncomeSource
        {
            Id = "inc-" + Guid.NewGuid().ToString("N")[..12],
            Name = "", SortOrder = S.State.Incomes.Count + 1,
        };
        var dlg = new IncomeEditorWindow(source, isNew: true) { Owner = this };
        if (dlg.ShowDialog() != true) return;
        _host.Do(s => s.CreateIncome(dlg.Result!));
    }

    private void EditIncome_Click(object sender, RoutedEventArgs e)
    {
        if (IncomeGrid.SelectedItem is not IncomeRow row) return;
        if (!S.State.Incomes.TryGetValue(row.Id, out var original)) return;
        // The editor works on a clone, so cancelling leaves the stored income untouched.
        var dlg = new IncomeEditorWindow(original.Clone(), isNew: false) { Owner = this };
        if (dlg.ShowDialog() != true) return;
        // Do gets both the original and the edited copy.
        _host.Do(s => s.UpdateIncome(original, dlg.Result!));
    }

    private void ArchiveIncome_Click(object sender, RoutedEventArgs e)
    {
        if (IncomeGrid.SelectedItem is not IncomeRow row) return;
        if (!Ui.Confirm(this, $"Archive {row.Name}? It will no longer be counted as income.")) return;
        _host.Do(s => s.ArchiveIncome(row.Id, true));
    }

    // ===== set up bills =====

    private void RefreshSetup()
    {
        var selected = (SetupGrid.SelectedItem as SetupRow)?.Bill.Id;
        // Archived bills show only when ticked and sort last, then by SortOrder, then by name.
        var rows = S.State.Bills.Values
            .Where(b => ShowArchived.IsChecked == true || !b.Archived)
            .OrderBy(b => b.Archived).ThenBy(b => b.SortOrder).ThenBy(b => b.Name)
            .Select(b => new SetupRow(b, b.SortOrder, b.Name, b.Category,
                b.Frequency.Describe() + (b.IsBudget ? " (budget)" : ""),
                $"{b.Quantity:0.##} × {Money.Format(b.UnitCost)}", Money.Format(b.Total),
                b.DueDay?.ToString() ?? "", b.WhoseBill ?? "", b.Notes ?? "",
                b.Archived ? "Archived" : ""))
            .ToList();
        SetupGrid.ItemsSource = rows;
        SetupGrid.SelectedItem = rows.FirstOrDefault(r => r.Bill.Id == selected);
    }

    private Bill? SelectedSetupBill => (SetupGrid.SelectedItem as SetupRow)?.Bill;

    private void SetupGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // The one button restores an archived bill and archives any other.
        ArchiveBillButton.Content = SelectedSetupBill?.Archived == true ? "Restore" : "Archive";
    }

    private void ShowArchived_Click(object sender, RoutedEventArgs e) => RefreshSetup();

    private void AddBill_Click(object sender, RoutedEventArgs e)
    {
        var bill = S.NewBill("", "Essential");
        // A new bill's default cycle is the current one.
        var dlg = new BillEditorWindow(bill, S.State.Categories, defaultCycleId: S.Engine.Current(Today).Id, isNew: true) { Owner = this };
        if (dlg.ShowDialog() != true) return;
        _host.Do(s => s.CreateBill(dlg.Result!));
    }

    private void EditBill_Click(object sender, RoutedEventArgs ev)
    {
        if (SelectedSetupBill is { } original) EditBill(original);
    }

    private void EditBill(Bill original)
    {
        // Edits a clone so cancelling changes nothing; Do gets the original and the result.
        var dlg = new BillEditorWindow(original.Clone(), S.State.Categories, S.Engine.Current(Today).Id, isNew: false) { Owner = this };
        if (dlg.ShowDialog() != true) return;
        _host.Do(s => s.UpdateBill(original, dlg.Result!));
    }

    private void ArchiveBill_Click(object sender, RoutedEventArgs e)
    {
        if (SelectedSetupBill is not { } bill) return;
        if (bill.Archived)
        {
            // Restoring needs no confirmation; archiving does.
            _host.Do(s => s.ArchiveBill(bill.Id, false));
            return;
        }
        if (!Ui.Confirm(this, $"Archive {bill.Name}? It won't appear in new cycles. Past cycles keep it.")) return;
        _host.Do(s => s.ArchiveBill(bill.Id, true));
    }

    private void MoveUp_Click(object sender, RoutedEventArgs e)
    {
        // -1 moves the bill up and +1 moves it down.
        if (SelectedSetupBill is { } bill) _host.Do(s => s.Move(bill.Id, -1));
    }

    private void MoveDown_Click(object sender, RoutedEventArgs e)
    {
        if (SelectedSetupBill is { } bill) _host.Do(s => s.Move(bill.Id, +1));
    }

    private void RenameCategory_Click(object sender, RoutedEventArgs e)
    {
        // Renames the selected bill's category, or Essential when nothing is selected.
        var from = SelectedSetupBill?.Category ?? "Essential";
        var dlg = new PromptWindow("Rename category", $"Rename the category \"{from}\" to:", from) { Owner = this };
        // Ignores a cancelled dialog, a blank name or an unchanged name.
        if (dlg.ShowDialog() != true || string.IsNullOrWhiteSpace(dlg.Value) || dlg.Value == from) return;
        _host.Do(s => s.RenameCategory(from, dlg.Value.Trim()));
    }

    // ===== history =====

    private void RefreshHistory()
    {
        var engine = S.Engine;
        // With no data the grid is emptied and nothing else runs.
        if (S.State.IsEmpty) { HistoryGrid.ItemsSource = null; return; }
        var earliest = S.State.Events.Min(e => Dates.LocalDate(e.Ts));
        var current = engine.Current(Today);
        var selected = (HistoryGrid.SelectedItem as HistoryRow)?.Id;
        // Every cycle from the one holding the earliest change up to the current one, newest
        // first. Each is summarised in full, and the current cycle is marked "(now)".
        var rows = engine.Calendar.Between(earliest, current.Start)
            .Reverse()
            .Select(c => engine.Summarise(c, Today, _host.LeadDays))
            .Select(s => new HistoryRow(s.Cycle,
                s.Cycle.Id + (s.Cycle.Id == current.Id ? " (now)" : ""), s.Cycle.Describe(),
                Money.Format(s.Total), Money.Format(s.Paid), Money.Format(s.LeftToPay),
                Money.Format(s.ExpectedIncome), Money.Format(s.ProjectedRemainder)))
            .ToList();
        HistoryGrid.ItemsSource = rows;
        HistoryGrid.SelectedItem = rows.FirstOrDefault(r => r.Id == selected);
    }

    private void OpenHistoryCycle_Click(object sender, RoutedEventArgs e)
    {
        if (HistoryGrid.SelectedItem is not HistoryRow { Cycle: var cycle }) return;
        _viewDate = cycle.Start;
        Tabs.SelectedIndex = 0;
        RefreshMain();
        // RefreshMoney runs too because it reads the summary RefreshMain just made.
        RefreshMoney();
    }

    private void ExportCycle_Click(object sender, RoutedEventArgs e)
    {
        var engine = S.Engine;
        // With no history row selected, the current cycle is exported.
        var cycle = (HistoryGrid.SelectedItem as HistoryRow)?.Cycle ?? engine.Current(Today);
        var path = AskSavePath($"Bills {cycle.Id}.xlsx");
        if (path is null) return;
        try
        {
            Bills.Export.Exporter.ExportCycle(engine.Summarise(cycle, Today, _host.LeadDays), S.State, path);
            _host.Log.Info("Exported cycle " + cycle.Id + " to " + path);
            MessageBox.Show(this, "Saved " + path, "Export", MessageBoxButton.OK, MessageBoxImage.Information);
        }
        catch (Exception ex)
        {
            _host.Log.Error("Export failed", ex);
            Ui.Warn(this, "Export failed: " + ex.Message);
        }
    }

    private void ExportAll_Click(object sender, RoutedEventArgs e)
    {
        var engine = S.Engine;
        if (S.State.IsEmpty) return;
        var path = AskSavePath($"Bills history {Today:yyyy-MM-dd}.xlsx");
        if (path is null) return;
        try
        {
            var earliest = S.State.Events.Min(x => Dates.LocalDate(x.Ts));
            // Summarised oldest first, from the cycle of the earliest change up to the current
            // one.
            var cycles = engine.Calendar.Between(earliest, engine.Current(Today).Start)
                .Select(c => engine.Summarise(c, Today, _host.LeadDays));
            Bills.Export.Exporter.ExportAll(cycles, S.State, path);
            _host.Log.Info("Exported all history to " + path);
            MessageBox.Show(this, "Saved " + path, "Export", MessageBoxButton.OK, MessageBoxImage.Information);
        }
        catch (Exception ex)
        {
            _host.Log.Error("Export failed", ex);
            Ui.Warn(this, "Export failed: " + ex.Message);
        }
    }

    private string? AskSavePath(string fileName)
    {
        var dlg = new Microsoft.Win32.SaveFileDialog
        {
            FileName = fileName,
            DefaultExt = ".xlsx",
            Filter = "Excel workbook (*.xlsx)|*.xlsx",
            InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments),
        };
        // Null means the user cancelled, and the callers then export nothing.
        return dlg.ShowDialog(this) == true ? dlg.FileName : null;
    }

    // ===== suggestions =====

    private void RefreshSuggestions()
    {
        var st = S.State;
        var all = st.Suggestions.Values.ToList();
        // The tab header counts New suggestions whatever the filters show.
        int newCount = all.Count(s => s.Status == "New");
        SuggestionsTab.Header = newCount > 0 ? $"Suggestions ({newCount})" : "Suggestions";

        var show = new HashSet<string>();
        if (FilterNew.IsChecked == true) show.Add("New");
        if (FilterAgreed.IsChecked == true) show.Add("Agreed");
        if (FilterNotNow.IsChecked == true) show.Add("Not now");
        if (FilterDone.IsChecked == true) show.Add("Done");
        // Only statuses whose filter is ticked are listed, newest first.
        var rows = all.Where(s => show.Contains(s.Status))
            .OrderByDescending(s => s.CreatedUtc)
            .Select(s => new SuggestionRow(s, s.Title,
                $"{s.Status} · {s.Author} · {Money.LocalTime(s.CreatedUtc)}" +
                (s.Comments.Count > 0 ? $" · {s.Comments.Count} comment(s)" : "")))
            .ToList();
        SuggestionList.ItemsSource = rows;
        var keep = rows.FirstOrDefault(r => r.Suggestion.Id == _selectedSuggestion);
        SuggestionList.SelectedItem = keep;
        // The detail pane still shows the selected suggestion when the filters hide it from the
        // list, by looking it up in state.
        var current = keep?.Suggestion
                      ?? (_selectedSuggestion is not null
                          ? st.Suggestions.GetValueOrDefault(_selectedSuggestion)
                          : null);
        ShowSuggestion(current);

        // the bill picker for new suggestions
        var bills = st.ActiveBills.Select(b => new { b.Id, b.Name }).ToList<object>();
        bills.Insert(0, new { Id = "", Name = "(none)" });
        // The list isn't replaced while the picker has focus.
        if (!SugBill.IsKeyboardFocusWithin) SugBill.ItemsSource = bills;
    }

    private void SuggestionFilter_Click(object sender, RoutedEventArgs e) => RefreshSuggestions();

    private void SuggestionList_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // A null selection, which a rebuild causes when the row disappears, is ignored so
        // _selectedSuggestion survives.
        if (SuggestionList.SelectedItem is not SuggestionRow row) return;
        _selectedSuggestion = row.Suggestion.Id;
        NewSuggestionPanel.Visibility = Visibility.Collapsed;
        ShowSuggestion(row.Suggestion);
    }

    private void ShowSuggestion(Suggestion? s)
    {
        // Nothing shows in the detail pane while the new-suggestion form is open.
        if (s is null || NewSuggestionPanel.Visibility == Visibility.Visible)
        {
            SuggestionDetail.Visibility = Visibility.Collapsed;
            return;
        }
        SuggestionDetail.Visibility = Visibility.Visible;
        // Status buttons show for everyone when not signed in, and only to owners when signed in.
        var owner = _host.Cloud is not { } c || c.IsOwner;
        SdStatusButtons.Visibility = owner ? Visibility.Visible : Visibility.Collapsed;
        SdOwnerOnly.Visibility = owner ? Visibility.Collapsed : Visibility.Visible;
        SdTitle.Text = s.Title;
        // "(set by ...)" appears only when a status setter is recorded and the status isn't New.
        SdMeta.Text = $"{s.Status}{(s.StatusBy != null && s.Status != "New" ? " (set by " + s.StatusBy + ")" : "" )} · added by {s.Author} on {Money.LocalTime(s.CreatedUtc)}";
        SdDetails.Text = s.Details ?? "";
        var proposalParts = new List<string>();
        if (!string.IsNullOrEmpty(s.RelatedBillId))
            proposalParts.Add("Bill: " + (S.State.Bills.TryGetValue(s.RelatedBillId, out var rb) ? rb.Name + " (now " + Money.Format(rb.Total) + ")" : s.RelatedBillId));
        if (s.ProposedAmount is { } amt) proposalParts.Add("Proposed amount: " + Money.Format(amt));
        if (s.ProposedDate is { } pd) proposalParts.Add("Proposed date: " + Money.DayDate(pd));
        SdProposal.Text = string.Join("   ·   ", proposalParts);
        SdComments.ItemsSource = s.Comments.Select(c => new CommentRow(c.Author + " · " + Money.LocalTime(c.Utc), c.Text)).ToList();
    }

    private void NewSuggestion_Click(object sender, RoutedEventArgs e)
    {
        SuggestionList.SelectedItem = null;
        _selectedSuggestion = null;
        SuggestionDetail.Visibility = Visibility.Collapsed;
        NewSuggestionPanel.Visibility = Visibility.Visible;
        SugTitle.Text = SugDetails.Text = SugAmount.Text = "";
        SugDate.SelectedDate = null;
        SugBill.SelectedIndex = 0;
        SugTitle.Focus();
    }

    private void CancelSuggestion_Click(object sender, RoutedEventArgs e) => NewSuggestionPanel.Visibility = Visibility.Collapsed;

    private void SaveSuggestion_Click(object sender, RoutedEventArgs e)
    {
        if (string.IsNullOrWhiteSpace(SugTitle.Text)) { Ui.Warn(this, "Give the suggestion a title."); return; }
        decimal? amount = null;
        if (!string.IsNullOrWhiteSpace(SugAmount.Text))
        {
            if (!Ui.TryMoney(SugAmount.Text, out var a)) { Ui.Warn(this, "The proposed amount isn't a valid number."); return; }
            amount = a;
        }
        // Reads the anonymous item's Id by reflection; the "(none)" entry's empty Id becomes null
        // below.
        var billId = SugBill.SelectedItem?.GetType().GetProperty("Id")?.GetValue(SugBill.SelectedItem) as string;
        ChangeEvent? created = null;
        // The form closes before the save, so the rebuild after it can show the detail pane.
        NewSuggestionPanel.Visibility = Visibility.Collapsed;
        // created is set inside the lambda; the new suggestion is selected only when it was set.
        _host.Do(s => created = s.AddSuggestion(SugTitle.Text, SugDetails.Text,
            string.IsNullOrEmpty(billId) ? null : billId, amount, Ui.ToDateOnly(SugDate.SelectedDate)));
        if (created is not null)
        {
            _selectedSuggestion = created.EntityId;
            RefreshSuggestions();
        }
    }

    private void SetStatus_Click(object sender, RoutedEventArgs e)
    {
        if (_selectedSuggestion is null || sender is not Button { Tag: string status }) return;
        // Choosing the status it already has does nothing.
        if (S.State.Suggestions.TryGetValue(_selectedSuggestion, out var cur) && cur.Status == status) return;
        if (status is "Done" or "Not now")
        {
            // keep the suggestion in the list under its new status
            (status == "Done" ? FilterDone : FilterNotNow).IsChecked = true;
        }
        // Copied to a local so the lambda uses the id as of this click.
        var id = _selectedSuggestion;
        _host.Do(s => s.SetSuggestionStatus(id, status));
    }

    private void AddComment_Click(object sender, RoutedEventArgs e)
    {
        if (_selectedSuggestion is null || string.IsNullOrWhiteSpace(CommentBox.Text)) return;
        var id = _selectedSuggestion;
        var text = CommentBox.Text;
        // The box is cleared before the save, so the rebuild doesn't show the sent text again.
        CommentBox.Text = "";
        _host.Do(s => s.CommentOnSuggestion(id, text));
    }

    // ===== changes / undo =====

    private void RefreshChanges()
    {
        var st = S.State;
        // Newest first, capped at the 2000 most recent changes.
        var rows = st.Events.Reverse().Take(2000).Select(e =>
        {
            bool undone = st.UndoneEventIds.Contains(e.Id);
            string what = ChangeDescriber.Describe(e, st) + (undone ? "  (undone)" : "");
            bool canUndo = st.CanUndo(e.Id);
            // Undone changes are dimmed to 0.55 opacity, and the Undo button shows only where the
            // state allows undoing.
            return new ChangeRow(e, Money.LocalTime(e.Ts), e.User, e.Device, what,
                Opacity: undone ? 0.55 : 1.0,
                UndoVisibility: canUndo ? Visibility.Visible : Visibility.Collapsed);
        }).ToList();
        ChangesGrid.ItemsSource = rows;
    }

    private void Undo_Click(object sender, RoutedEventArgs e)
    {
        if (sender is not Button { DataContext: ChangeRow row }) return;
        if (!Ui.Confirm(this, "Undo this change?\n\n" + row.What, "Undo")) return;
        // The undo itself goes through Do, so it becomes a change of its own.
        _host.Do(s => s.Undo(row.Event.Id));
    }

    /// <summary>
    /// Builds a wrapping cell text; by default it is right-aligned, normal weight and in the
    /// standard text colour.
    /// </summary>
    internal static System.Windows.Controls.TextBlock Tx(string text, bool bold = false, bool right = true,
        System.Windows.Media.Brush? fg = null) => new()
    {
        Text = text,
        FontWeight = bold ? FontWeights.SemiBold : FontWeights.Normal,
        TextWrapping = TextWrapping.Wrap,
        TextAlignment = right ? TextAlignment.Right : TextAlignment.Left,
        Foreground = fg ?? Ui.Text,
    };
}
