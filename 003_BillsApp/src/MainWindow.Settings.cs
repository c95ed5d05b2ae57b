/*
 * Drives the Settings and Sharing tabs. LoadSettingsTab fills the controls from the host's
 * settings. When a cloud session exists, it turns the user and data-folder fields into read-only
 * signed-in views and then calls LoadCloudSettings, LoadSharing and LoadIdeasAsync. A local
 * handler writes one setting and calls SaveSettings; a cloud handler awaits one call, reloads the
 * affected section and calls Refresh. CloudError turns cloud failures into a one-line message.
 * While controls are filled from code, _loadingSettings stays up so the selection handlers ignore
 * those changes; switching, leaving or deleting a household ends in a restart.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Bills.Client;
using Microsoft.Win32;
using Button = System.Windows.Controls.Button;
using CheckBox = System.Windows.Controls.CheckBox;
using ComboBox = System.Windows.Controls.ComboBox;
using ComboBoxItem = System.Windows.Controls.ComboBoxItem;
using DataGrid = System.Windows.Controls.DataGrid;
using DatePicker = System.Windows.Controls.DatePicker;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using Key = System.Windows.Input.Key;
using ListBox = System.Windows.Controls.ListBox;
using MessageBox = System.Windows.MessageBox;
using TextBox = System.Windows.Controls.TextBox;

namespace Bills.App;

public partial class MainWindow
{
    /// <summary>
    /// Restarted on every paid tick, so the bills list keeps its frozen order until three seconds
    /// pass with no further tick; ResortTimer_Tick then lets it re-sort.
    /// </summary>
    private readonly DispatcherTimer _resortTimer = new() { Interval = TimeSpan.FromSeconds(3) };
    /// <summary>
    /// The date whose cycle the Bills tab shows. The cycle buttons move it to a day just outside
    /// the viewed cycle, and it starts at today.
    /// </summary>
    private DateOnly _viewDate = Bills.Core.Dates.Today;

    /// <summary>The order the bills list is showing right now, remembered when ticking a paid box
    /// changes the sort, so the box under the pointer is still under it when the list settles.</summary>
    private List<string> _lastOrder = [];

    // ===== Settings tab ======================================================

    private bool _loadingSettings;

    /// <summary>
    /// Fills the Settings tab from the host. SaveHousehold_Click calls it again after a save so the
    /// controls show what was stored.
    /// </summary>
    private void LoadSettingsTab()
    {
        // Setting ItemsSource and SelectedItem below raises SelectionChanged. While this flag is
        // up, SetUser_Changed and SetHousehold_Changed return at once, so filling the form never
        // changes the user or asks to switch household.
        _loadingSettings = true;
        SetUser.ItemsSource = _host.Household.Members;
        SetUser.SelectedItem = _host.User;
        SetDataRoot.Text = _host.DataRoot;
        SetLeadDays.Text = _host.Settings.ReminderLeadDays.ToString();
        SetMute.IsChecked = _host.Settings.RemindersMuted;
        SetStartup.IsChecked = _host.Settings.StartWithWindows;
        SetHost.Text = _host.Settings.HostDevice;
        // Store installs show the channel and its update note; other installs show the
        // executable's path instead.
        SetVersion.Text = AppChannelInfo.IsStore
            ? $"{AppHost.Version} (Microsoft Store)  \u00b7  this PC: {_host.Device}  \u00b7  {Core.Distribution.StoreUpdatesText}"
            : $"{AppHost.Version}  \u00b7  this PC: {_host.Device}  \u00b7  running from {Environment.ProcessPath}";
        if (_host.Cloud is { } cloud)
        {
            // Signed in: the User and Data-folder fields become read-only views of who signed in and
            // which household.
            SetUserLabel.Text = "Signed in as";
            // The user list is replaced by the signed-in display name alone and disabled, so
            // SetUser_Changed can't pick a local member.
            SetUser.ItemsSource = new[] { cloud.DisplayName };
            SetUser.SelectedIndex = 0;
            SetUser.IsEnabled = false;
            SetDataRootLabel.Text = "Household";
            SetDataRoot.Text = cloud.HouseholdName;
            SetDataRoot.IsReadOnly = true;
            SetDataRootButtons.Visibility = Visibility.Collapsed;
            // Only with more than one household does the picker replace the name text; the current
            // household is preselected, or nothing if its id isn't in the list.
            if (cloud.Me is { Households.Count: > 1 } me)
            {
                SetHousehold.ItemsSource = me.Households;
                SetHousehold.SelectedItem = me.Households.FirstOrDefault(h => h.Id == cloud.Current?.HouseholdId);
                SetHousehold.Visibility = Visibility.Visible;
                SetDataRoot.Visibility = Visibility.Collapsed;
            }
            SetHostLabel.Visibility = SetHost.Visibility = Visibility.Collapsed;
            SignOutButton.Visibility = Visibility.Visible;
            CloudSettingsPanel.Visibility = Visibility.Visible;
            SharingTab.Visibility = Visibility.Visible;
            // LoadCloudSettings and LoadSharing both read cloud.Current, so they show nothing
            // household-specific until a household is loaded.
            LoadCloudSettings(cloud);
            LoadSharing(cloud);
            // Not awaited: LoadIdeasAsync catches its own failures and reports them in IdeaStatus.
            _ = LoadIdeasAsync();
        }
        _loadingSettings = false;
    }

    /// <summary>The sections that only exist when signed in: this device's name, who you are, the
    /// shared household's name and settings, syncing, and deleting the household if you own it.</summary>
    private void LoadCloudSettings(CloudSession cloud)
    {
        SetDeviceName.Text = _host.CloudDeviceName;
        SetMyName.Text = cloud.DisplayName;
        SetHideDetails.IsChecked = _host.Settings.HideReminderDetails;
        ShowSyncInfo(cloud);

        var view = cloud.Current?.View;
        // Owner controls need both the owner role and a loaded household view; without the view,
        // even an owner sees the not-owner note.
        var owner = cloud.IsOwner && view is not null;
        HouseholdOwnerPanel.Visibility = owner ? Visibility.Visible : Visibility.Collapsed;
        HouseholdNotOwner.Visibility = owner ? Visibility.Collapsed : Visibility.Visible;
        if (!owner) return;

        HhName.Text = view!.Name;
        HhRegion.ItemsSource = Core.BankHolidayRegions.All
            .Select(r => new KeyValuePair<string, string>(r, Core.BankHolidayRegions.Describe(r)))
            .ToList();
        // A household with no stored region gets england-and-wales selected.
        HhRegion.SelectedValue = Core.J.Str(view.Settings["bankHolidayRegion"]) ?? "england-and-wales";

        var incomes = _host.Session.State.ActiveIncome.ToList();
        // The leading blank entry stands for no choice. An unset cycleIncomeId maps to it, so the
        // box never opens empty.
        HhCycleIncome.ItemsSource = new[] { new KeyValuePair<string, string>("", "(choose)") }
            .Concat(incomes.Select(i => new KeyValuePair<string, string>(i.Id, i.Name))).ToList();
        HhCycleIncome.SelectedValue = Core.J.Str(view.Settings["cycleIncomeId"]) ?? "";

        // payIncomes maps an income id to a member's user id. Example: {"inc-a": "u1"} preselects
        // member u1 on inc-a's row, and every other row shows the blank not-someone's-pay entry.
        var pay = view.Settings["payIncomes"] as JsonObject ?? new JsonObject();
        var choices = new[] { new KeyValuePair<string, string>("", "(not someone's pay)") }
            .Concat(view.Members.Select(m => new KeyValuePair<string, string>(m.UserId, m.DisplayName))).ToList();
        HhPay.ItemsSource = incomes.Select(i => new PayRow
        {
            IncomeId = i.Id,
            IncomeName = i.Name,
            MemberId = Core.J.Str(pay[i.Id]) ?? "",
            Choices = choices,
        }).ToList();

        HhDeleteText.Text = $"Deletes \"{view.Name}\" with all its bills, income and history, for everyone in it. " +
            "Nightly backups are kept for up to 30 days, then they're gone too. This can't be undone. " +
            "Export your history first (History tab) if you want a copy. Type the household's name to confirm.";
        // Cleared on every load. If it held the matching name, the TextChanged handler runs again
        // and locks the delete button.
        HhDeleteConfirm.Text = "";
    }

    private void ShowSyncInfo(CloudSession cloud)
    {
        // Blank when there is no local store. Otherwise a last sync, 3 queued and 1 refused change
        // read "Last sync <time> · 3 waiting to sync · 1 change(s) were refused by the server and
        // set aside"; the refused part is dropped at zero.
        var store = cloud.Current?.Store;
        SyncInfo.Text = store is null ? ""
            : $"Last sync {(store.LastSyncUtc is { } last ? Core.Money.LocalTime(last) : "not yet")} \u00b7 " +
              $"{store.OutboxCount} waiting to sync" +
              (store.RejectedCount > 0
                  ? $" \u00b7 {store.RejectedCount} change(s) were refused by the server and set aside"
                  : "");
    }

    /// <summary>
    /// An offline ApiException becomes "&lt;action&gt; needs a connection."; any other exception
    /// shows its own message.
    /// </summary>
    private static string CloudError(Exception ex, string action) => ex is ApiException { IsOffline: true }
        ? $"{action} needs a connection."
        : ex.Message;

    private async void SaveDevice_Click(object sender, RoutedEventArgs e)
    {
        if (_host.Cloud is not { } cloud) return;
        var name = SetDeviceName.Text.Trim();
        // A blank name, or one equal to this PC's own device name ignoring case, is stored as null
        // so the default applies. Example: typing OFFICE-PC on a PC named Office-PC clears the
        // custom name.
        _host.Settings.DeviceName = name.Length == 0
            || name.Equals(_host.Device, StringComparison.OrdinalIgnoreCase) ? null : name;
        // The device name is saved locally before the cloud call, so it is kept even if changing
        // the display name fails.
        _host.SaveSettings();
        var mine = SetMyName.Text.Trim();
        try
        {
            // Only a non-blank, changed display name goes to the server; Refresh then redraws
            // everything that shows names.
            if (mine.Length > 0 && mine != cloud.DisplayName)
            {
                await cloud.SetMyNameAsync(mine);
                Refresh();
            }
            SetStatus.Text = "Saved. The device name applies next time Hoard opens.";
        }
        catch (Exception ex) { SetStatus.Text = CloudError(ex, "Changing your name"); }
    }

    private void HideDetails_Click(object sender, RoutedEventArgs e)
    {
        _host.Settings.HideReminderDetails = SetHideDetails.IsChecked == true;
        _host.SaveSettings();
    }

    private async void SyncNow_Click(object sender, RoutedEventArgs e)
    {
        if (_host.Cloud is not { } cloud) return;
        try
        {
            await cloud.SyncAsync();
            ShowSyncInfo(cloud);
            Refresh();
            SetStatus.Text = "Synced.";
        }
        catch (Exception ex) { SetStatus.Text = CloudError(ex, "Syncing"); }
    }

    private async void SaveHousehold_Click(object sender, RoutedEventArgs e)
    {
        if (_host.Cloud is not { } cloud) return;
        var name = HhName.Text.Trim();
        // After trimming, the name must be 1 to 100 characters.
        if (name.Length is 0 or > 100) { SetStatus.Text = "Give the household a name (up to 100 characters)."; return; }
        var pay = new System.Text.Json.Nodes.JsonObject();
        // Rows left on the blank entry are not written. Example: two incomes with only inc-a set
        // to u1 gives {"inc-a": "u1"}. MemberId is current because the row's ComboBox binds it
        // two-way.
        foreach (var row in (HhPay.ItemsSource as IEnumerable<PayRow>) ?? [])
            if (row.MemberId.Length > 0) pay[row.IncomeId] = row.MemberId;
        try
        {
            // All three settings are sent together. No region selected falls back to
            // england-and-wales; no cycle income selected falls back to an empty id.
            await cloud.UpdateHouseholdAsync(name, new System.Text.Json.Nodes.JsonObject
            {
                ["bankHolidayRegion"] = HhRegion.SelectedValue as string ?? "england-and-wales",
                ["cycleIncomeId"] = HhCycleIncome.SelectedValue as string ?? "",
                ["payIncomes"] = pay,
            });
            Refresh();
            // Reloads the tab so the controls show what was stored, including the new name in the
            // delete text.
            LoadSettingsTab();
            SetStatus.Text = "Household settings saved.";
        }
        catch (Exception ex) { SetStatus.Text = CloudError(ex, "Changing household settings"); }
    }

    private void HhDeleteConfirm_Changed(object sender, System.Windows.Controls.TextChangedEventArgs e)
        => HhDeleteButton.IsEnabled = _host.Cloud?.Current is { } c && HhDeleteConfirm.Text.Trim() == c.View.Name;

    private async void DeleteHousehold_Click(object sender, RoutedEventArgs e)
    {
        // The same name check runs again here, and the warning still needs a Yes before the
        // request is sent.
        if (_host.Cloud is not { } cloud || cloud.Current is not { } c
            || HhDeleteConfirm.Text.Trim() != c.View.Name) return;
        if (MessageBox.Show(this, $"Delete \"{c.View.Name}\" for everyone? This can't be undone.", "Hoard",
                MessageBoxButton.YesNo, MessageBoxImage.Warning) != MessageBoxResult.Yes) return;
        try
        {
            await cloud.LeaveOrDeleteAsync(delete: true);
            _host.Log.Info("Household deleted from this PC (Owner)");
            // On success the app restarts from its own executable, because this window belongs to
            // the household that is now gone.
            App.RestartInto(Environment.ProcessPath);
        }
        catch (Exception ex) { SetStatus.Text = CloudError(ex, "Deleting a household"); }
    }

    /// <summary>Ideas &amp; problems: anyone sends; app admins see everything and sort it.</summary>
    private async void SendIdea_Click(object sender, RoutedEventArgs e)
    {
        if (_host.Cloud is not { } cloud) return;
        var text = IdeaText.Text.Trim();
        // The message must be 1 to 4000 characters after trimming.
        if (text.Length is 0 or > 4000) { IdeaStatus.Text = "Write what you'd like to say (up to 4,000 characters)."; return; }
        // The kind is the selected item's Tag, Idea or Problem; Idea is used when nothing usable
        // is selected.
        var kind = (IdeaKind.SelectedItem as ComboBoxItem)?.Tag as string ?? "Idea";
        try
        {
            await cloud.Api.SendFeedbackAsync(kind, text, Core.Distribution.FeedbackPlatform(AppChannelInfo.Channel),
                AppHost.Version);
            IdeaText.Text = "";
            IdeaStatus.Text = kind == "Problem" ? "Sent. Thanks for letting us know." : "Sent. Thanks for the idea!";
            // Reloads the list so an admin sees the new entry; for anyone else LoadIdeasAsync just
            // keeps the panel hidden.
            await LoadIdeasAsync();
        }
        catch (Exception ex) { IdeaStatus.Text = CloudError(ex, "Sending"); }
    }

    private async void RefreshIdeas_Click(object sender, RoutedEventArgs e) => await LoadIdeasAsync();

    private async Task LoadIdeasAsync()
    {
        // Signed-out sessions and non-admins get the panel hidden, and no request is made.
        if (_host.Cloud is not { } cloud || cloud.Me is not { IsAppAdmin: true })
        {
            IdeasAdminPanel.Visibility = Visibility.Collapsed;
            return;
        }
        IdeasAdminPanel.Visibility = Visibility.Visible;
        try
        {
            var all = await cloud.Api.ListFeedbackAsync();
            // Only New and Planned entries are listed unless Show all is ticked; IdeasShowAll's
            // Click handler reloads the list.
            var shown = all.Where(i => IdeasShowAll.IsChecked == true
                || i.Status is "New" or "Planned").ToList();
            // Each entry gets one button per status other than its own. The button key joins the
            // entry id and the target status with '|', and IdeaStatus_Click splits it again.
            IdeasList.ItemsSource = shown.Select(i => new IdeaRow(
                Heading: $"{i.Kind} \u00b7 {i.Status}",
                Meta: $"{(string.IsNullOrWhiteSpace(i.Name) ? "Someone" : i.Name)} \u00b7 " +
                    $"{(i.Created is { } c ? Core.Money.LocalTime(c.UtcDateTime) : "")} \u00b7 {i.Platform} {i.AppVersion}",
                Text: i.Text,
                Actions: BillsApi.FeedbackStatuses.Where(s => s != i.Status)
                    .Select(s => new IdeaAction("Mark " + s, i.Id + "|" + s)).ToList())).ToList();
            // Written only when nothing is listed, and tells an empty inbox apart from one where
            // every entry is filtered out.
            if (shown.Count == 0)
                IdeaStatus.Text = all.Count == 0 ? "Nothing sent in yet." : "Nothing New or Planned.";
        }
        catch (Exception ex) { IdeaStatus.Text = CloudError(ex, "Loading ideas"); }
    }

    private async void IdeaStatus_Click(object sender, RoutedEventArgs e)
    {
        if (_host.Cloud is not { } cloud
            || (sender as FrameworkElement)?.Tag is not string tag) return;
        var parts = tag.Split('|');
        // A tag that doesn't split into exactly two parts is ignored.
        if (parts.Length != 2) return;
        try
        {
            await cloud.Api.SetFeedbackStatusAsync(parts[0], parts[1]);
            // Reloads so the entry shows its new status, or drops out if the filter no longer
            // includes it.
            await LoadIdeasAsync();
        }
        catch (Exception ex) { IdeaStatus.Text = CloudError(ex, "Changing this"); }
    }

    /// <summary>The household's members and their roles, shown only when signed in.</summary>
    private void LoadSharing(CloudSession cloud)
    {
        var view = cloud.Current?.View;
        var me = cloud.Me;
        // Nothing is rebuilt until both the household view and the signed-in user are known.
        if (view is null || me is null) return;
        var owner = cloud.IsOwner;
        // The current user's row is marked "(you)", and the role button offers the opposite of
        // each member's role. Role and Remove buttons show only to an owner and never on the
        // owner's own row.
        ShareMembers.ItemsSource = view.Members.Select(m => new MemberRow(
            m.UserId, m.DisplayName + (m.UserId == me.UserId ? " (you)" : ""), m.Role,
            m.Role == "Owner" ? "Make Member" : "Make Owner",
            owner && m.UserId != me.UserId ? Visibility.Visible : Visibility.Collapsed)).ToList();
        // Everyone sees the invite panel, but only owners get the join-this-household button.
        // Others can still invite someone to start their own household, and they see the
        // owners-only note.
        ShareInvitePanel.Visibility = Visibility.Visible;
        ShareInviteJoinButton.Visibility = owner ? Visibility.Visible : Visibility.Collapsed;
        ShareOwnerOnly.Visibility = owner ? Visibility.Collapsed : Visibility.Visible;
        ShareLeaveText.Text = $"You stop seeing \"{view.Name}\" on all your devices. " +
            "Its bills and history stay with the others in it.";
    }

    /// <summary>
    /// Runs one membership action, then rebuilds Sharing and the cloud settings, since a role
    /// change can change who counts as owner. It refreshes the window before showing the done
    /// message. Any failure, in the action or in the reload, shows as a Changing members message;
    /// when signed out it returns at once.
    /// </summary>
    private async Task RunSharing(Func<CloudSession, Task> action, string done)
    {
        if (_host.Cloud is not { } cloud) return;
        try
        {
            await action(cloud);
            LoadSharing(cloud);
            LoadCloudSettings(cloud);
            Refresh();
            ShareStatus.Text = done;
        }
        catch (Exception ex) { ShareStatus.Text = CloudError(ex, "Changing members"); }
    }

    private Task ShareRoleTask(string userId)
    {
        // The member is looked up again from the current view; an id no longer in the view does
        // nothing.
        var member = _host.Cloud?.Current?.View.Members.FirstOrDefault(x => x.UserId == userId);
        if (member is null) return Task.CompletedTask;
        // Flips the role: an Owner becomes a Member and anyone else becomes an Owner. The done
        // message names the new role.
        var role = member.Role == "Owner" ? "Member" : "Owner";
        return RunSharing(c => c.SetRoleAsync(userId, role),
            $"{member.DisplayName} is now {(role == "Owner" ? "an Owner" : "a Member")}.");
    }

    private async void ShareRole_Click(object sender, RoutedEventArgs e)
    {
        if ((sender as FrameworkElement)?.Tag is string userId) await ShareRoleTask(userId);
    }

    private async void ShareRemove_Click(object sender, RoutedEventArgs e)
    {
        if ((sender as FrameworkElement)?.Tag is not string userId) return;
        var member = _host.Cloud?.Current?.View.Members.FirstOrDefault(x => x.UserId == userId);
        if (member is null) return;
        if (MessageBox.Show(this, $"Remove {member.DisplayName} from this household? They stop seeing it on all their devices.",
                "Hoard", MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes) return;
        await RunSharing(c => c.RemoveMemberAsync(userId), $"{member.DisplayName} was removed.");
    }

    private async void ShareInviteJoin_Click(object sender, RoutedEventArgs e) => await CreateInvite(join: true);
    private async void ShareInviteNew_Click(object sender, RoutedEventArgs e) => await CreateInvite(join: false);

    private async Task CreateInvite(bool join)
    {
        if (_host.Cloud is not { } cloud) return;
        // Without a configured web address no link can be built, so no request is made.
        if (CloudConfig.WebBase is null)
        {
            SetInviteStatus("This build doesn't know the Hoard website address.");
            return;
        }
        // The old message and link are cleared before the request, so a failure never appears
        // beside an earlier link.
        SetInviteStatus(null);
        ShareLinkCard.Visibility = Visibility.Collapsed;
        try
        {
            var (url, expires) = await cloud.CreateInviteLinkAsync(join, CloudConfig.WebBase);
            ShareLinkText.Text = url;
            ShareLinkKind.Text = $"{(join ? "Join this household" : "Start their own household")} \u00b7 " +
                $"expires {expires.ToLocalTime():dd/MM/yyyy HH:mm}";
            // Resets the text that an earlier copy changed to Copied.
            ShareCopyButton.Content = "Copy link";
            ShareLinkCard.Visibility = Visibility.Visible;
        }
        catch (Exception ex) { SetInviteStatus(CloudError(ex, "Making an invite")); }
    }

    private void ShareCopy_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            // Clipboard.SetText throws when the clipboard can't be opened; the message then tells
            // the user to copy by hand.
            Clipboard.SetText(ShareLinkText.Text);
            ShareCopyButton.Content = "Copied";
        }
        catch (Exception ex) { ShareStatus.Text = "Couldn't copy: " + ex.Message + ". Select the link and press Ctrl+C."; }
    }

    private async void ShareLeave_Click(object sender, RoutedEventArgs e)
    {
        if (_host.Cloud is not { } cloud || cloud.Current is not { } c) return;
        if (MessageBox.Show(this, $"Leave \"{c.View.Name}\"? You stop seeing it on all your devices.", "Hoard",
                MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes) return;
        try
        {
            // delete: false leaves the household rather than deleting it, and success restarts the
            // app for the same reason as deletion.
            await cloud.LeaveOrDeleteAsync(delete: false);
            _host.Log.Info("Left the household from this PC");
            App.RestartInto(Environment.ProcessPath);
        }
        catch (Exception ex) { ShareStatus.Text = CloudError(ex, "Leaving a household"); }
    }

    /// <summary>Switching households is a restart: this window's state belongs to the household it
    /// was opened for, and every client, file and setting is household-scoped by then.</summary>
    private void SetHousehold_Changed(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
    {
        if (_loadingSettings) return;
        // Ignores an empty selection and a pick of the household already open.
        if (SetHousehold.SelectedItem is not HouseholdSummary h
            || h.Id == _host.Cloud?.Current?.HouseholdId) return;
        if (MessageBox.Show(this, $"Switch this PC to {h.Name}? Hoard restarts to open it.",
                "Hoard", MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
        {
            // On No, the picker goes back to the current household; the flag stops that change
            // from re-entering this handler.
            _loadingSettings = true;
            SetHousehold.SelectedItem = (SetHousehold.ItemsSource as IEnumerable<HouseholdSummary>)
                ?.FirstOrDefault(x => x.Id == _host.Cloud?.Current?.HouseholdId);
            _loadingSettings = false;
            return;
        }
        // The chosen household is saved before the restart so the new process opens it.
        _host.Settings.CloudHousehold = h.Id;
        _host.SaveSettings();
        _host.Log.Info($"Switched this PC to household {h.Id}");
        App.RestartInto(Environment.ProcessPath);
    }

    private async void SignOut_Click(object sender, RoutedEventArgs e)
    {
        if (MessageBox.Show(this, "Sign out of Hoard on this PC? Your household stays in Hoard; sign in again to see it here.",
                "Hoard", MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes) return;
        await _host.SignOutCloudAsync();
    }

    private void SetUser_Changed(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
    {
        // Ignores changes made while the tab is filling, non-string items and the current user;
        // otherwise later changes from this PC are recorded under the chosen name.
        if (_loadingSettings || SetUser.SelectedItem is not string user || user == _host.User) return;
        _host.SetUser(user);
        SetStatus.Text = $"Changes from this PC are now recorded as {user}.";
    }

    private void BrowseDataRoot_Click(object sender, RoutedEventArgs e)
    {
        var dialog = new OpenFolderDialog
        {
            Title = "Choose the Bills data folder",
            InitialDirectory = Directory.Exists(SetDataRoot.Text) ? SetDataRoot.Text : null,
        };
        // Only fills the box; nothing changes until Use this folder is clicked.
        if (dialog.ShowDialog(this) == true) SetDataRoot.Text = dialog.FolderName;
    }

    private async void ApplyDataRoot_Click(object sender, RoutedEventArgs e)
    {
        var entered = SetDataRoot.Text.Trim();
        var defaultRoot = AppSettings.DefaultDataRoot(Environment.MachineName);
        // Entering this machine's default folder, ignoring case, passes null, so the setting goes
        // back to the default rather than fixing that path.
        var useDefault = entered.Equals(defaultRoot, StringComparison.OrdinalIgnoreCase);
        await _host.ChangeDataRootAsync(useDefault ? null : entered);
        _host.Log.Info("Data folder changed to " + _host.DataRoot);
        // The status adds a note when the new folder can't be reached.
        SetStatus.Text = $"Using {_host.DataRoot}" + (_host.IsOnline ? "" : " (not reachable right now)") + ".";
    }

    private void LeadDays_LostFocus(object sender, RoutedEventArgs e)
    {
        // Accepts whole numbers from 0 to 30; anything else, such as 45 or text, puts the saved
        // value back in the box.
        if (int.TryParse(SetLeadDays.Text, out var days) && days is >= 0 and <= 30)
        {
            // An unchanged value skips both the save and the rebuild.
            if (days == _host.Settings.ReminderLeadDays) return;
            _host.Settings.ReminderLeadDays = days;
            _host.SaveSettings();
            Refresh(); // the banner and the menu numbers change with the lead time
            SetStatus.Text = $"Reminders {days} day(s) before each bill.";
        }
        else
        {
            SetLeadDays.Text = _host.Settings.ReminderLeadDays.ToString();
        }
    }

    private void Mute_Click(object sender, RoutedEventArgs e)
    {
        _host.Settings.RemindersMuted = SetMute.IsChecked == true;
        _host.SaveSettings();
    }

    private async void Startup_Click(object sender, RoutedEventArgs e)
    {
        _host.Settings.StartWithWindows = SetStartup.IsChecked == true;
        _host.SaveSettings();
        // The setting is saved first. Store installs then register the startup task through
        // AppChannelInfo and show any message it returns; other installs use the host's own
        // startup setting.
        if (AppChannelInfo.IsStore)
        {
            SetStatus.Text = await AppChannelInfo.ApplyStartupTaskAsync(
                _host.Settings.StartWithWindows, _host.Log.Warn) ?? "";
            return;
        }
        _host.ApplyStartWithWindows();
        // Outside the install location the setting is kept, and the status explains when it takes
        // effect.
        if (_host.Settings.StartWithWindows && !AppHost.RunningFromInstall)
            SetStatus.Text = "Start with Windows takes effect once Bills is installed with Install-Bills.cmd.";
    }

    private void Host_LostFocus(object sender, RoutedEventArgs e)
    {
        var entered = SetHost.Text.Trim();
        // Blank input, or the same name in any case, leaves the setting alone. New names are
        // stored in upper case, e.g. office-pc becomes OFFICE-PC.
        if (entered.Length == 0 || entered.Equals(_host.Settings.HostDevice, StringComparison.OrdinalIgnoreCase)) return;
        _host.Settings.HostDevice = entered.ToUpperInvariant();
        _host.SaveSettings();
    }

    private void OpenLogs_Click(object sender, RoutedEventArgs e) => _host.OpenLogsFolder();

    private void Privacy_Click(object sender, RoutedEventArgs e) => PrivacyWindow.Show(this);

    /// <summary>
    /// Does nothing when there is no notifier.
    /// </summary>
    private void TestToast_Click(object sender, RoutedEventArgs e) => App.Notifier?.ShowTest();

    /// <summary>
    /// force: true makes the check run on demand.
    /// </summary>
    private void CheckUpdates_Click(object sender, RoutedEventArgs e) => _host.CheckForUpdate(userInitiated: true);
}

public partial class MainWindow
{
    /// <summary>
    /// One row of the whose-pay list: an active income and the member it is assigned to. MemberId
    /// is the only settable property because the row's ComboBox writes the chosen key back into it,
    /// where SaveHousehold_Click reads it. Empty means the income is not someone's pay.
    /// </summary>
    private sealed class PayRow
    {
        public required string IncomeId { get; init; }
        public required string IncomeName { get; init; }
        public string MemberId { get; set; } = "";
        public required IReadOnlyList<KeyValuePair<string, string>> Choices { get; init; }
    }

    /// <summary>
    /// Key is the entry id and the target status joined by '|', as IdeaStatus_Click expects.
    /// </summary>
    private sealed record IdeaAction(string Label, string Key);
    private sealed record IdeaRow(string Heading, string Meta, string Text, IReadOnlyList<IdeaAction> Actions);
    /// <summary>
    /// ActionsVisibility controls both the role button and the remove button on a row.
    /// </summary>
    private sealed record MemberRow(string UserId, string Title, string Role, string RoleButtonText, Visibility ActionsVisibility);

    /// <summary>Shows a message under the invite buttons, or hides it when there is none.</summary>
    private void SetInviteStatus(string? text)
    {
        // Hidden when the text is null; an empty string still shows the status line.
        ShareInviteStatus.Text = text ?? "";
        ShareInviteStatus.Visibility = text is null ? Visibility.Collapsed : Visibility.Visible;
    }
}
