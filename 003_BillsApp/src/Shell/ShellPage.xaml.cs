/*
 * This page hosts the navigation view and content frame. The constructor registers NavigateFrame
 * as the NavigationService's section navigator and subscribes to app events. A store swap or
 * company change queues a full rebuild: reset navigation, refresh the sidebar and navigate to the
 * current section again. Ordinary data and settings changes only refresh the sidebar. Navigation
 * flows from NavigationService into NavigateFrame and then SyncSelection, which sets the selection
 * under a flag that OnItemInvoked checks. Pane and display-mode events show or hide the custom
 * header, stats and footer through UpdatePaneChrome.
 */
using System;
using System.Collections.Generic;
using Bills.App.Controls;
using Bills.App.Services;
using Bills.Core.Data;
using Bills.Core.Services;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;

namespace Bills.App.Shell;

public sealed partial class ShellPage : Page
{
    /// <summary>
    /// True only while SyncSelection assigns SelectedItem; OnItemInvoked returns early while it is
    /// set.
    /// </summary>
    private bool _syncingSelection;
    /// <summary>
    /// Set by QueueRebuild between queuing and running a rebuild, so later requests in that window
    /// are absorbed.
    /// </summary>
    private bool _rebuildQueued;

    public ShellPage()
    {
        InitializeComponent();

        // NavigationService calls back into this page's frame through this delegate.
        NavigationService.SectionNavigator = NavigateFrame;
        ShortcutService.Register(this);

        // RunOnUi makes each handler's work run on the UI thread, where the controls live.
        DataStore.Shared.StoreChanged += (_, _) => WindowService.RunOnUi(QueueRebuild);
        CompanyManager.CompanyChanged += (_, _) => WindowService.RunOnUi(QueueRebuild);
        DataStore.Shared.Changed += (_, _) => WindowService.RunOnUi(RefreshSidebar);
        SettingsStore.SettingsChanged += (_, _) => WindowService.RunOnUi(RefreshSidebar);

        ActualThemeChanged += (_, _) => RefreshStats();

        Loaded += OnLoaded;
    }

    // -- Lifecycle -----------------------------------------

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
        // Unsubscribing keeps this setup from running again if the page is loaded a second time.
        Loaded -= OnLoaded;
        RefreshSidebar();
        UpdatePaneChrome();

        // SettingsItem is typed as object, so the pattern checks that it is a NavigationViewItem
        // before using it.
        if (Nav.SettingsItem is NavigationViewItem s)
        {
            ToolTipService.SetToolTip(s, "Settings (Ctrl+,)");
            AutomationProperties.SetAcceleratorKey(s, "Ctrl+,");
        }
        // SetAcceleratorKey only exposes the key text to assistive technology; it does not bind
        // the key.
        foreach (var (item, accel) in new (NavigationViewItem Item, string Accel)[]
                 {
                     (InvoicesItem, "Ctrl+1"), (ItemsItem, "Ctrl+2"),
                     (CustomersItem, "Ctrl+3"), (ReportsItem, "Ctrl+4"),
                 })
        {
            AutomationProperties.SetAcceleratorKey(item, accel);
        }

        NavigationService.Navigate(NavigationService.CurrentSection);
    }

    // -- Navigation ----------------------------------------

    private void NavigateFrame(AppSection section)
    {
        // For a section with no registered page, nothing navigates and the selection is left as it
        // is.
        if (!PageRegistry.Pages.TryGetValue(section, out var pageType)) return;
        try
        {
            // PendingRoute is passed to the target page as its navigation parameter.
            ContentFrame.Navigate(
                pageType,
                NavigationService.PendingRoute,
                new Microsoft.UI.Xaml.Media.Animation.EntranceNavigationTransitionInfo());
            // Clearing the back stack keeps the frame free of history; sections are switched only
            // through the sidebar.
            ContentFrame.BackStack.Clear();
        }
        catch (Exception ex)
        {
            AppLog.Error($"Navigation to {section} failed", ex);
            ToastService.Error("Something went wrong", ex.Message);
        }
        // Runs after a failed navigation too, so the sidebar still highlights the requested
        // section.
        SyncSelection(section);
    }

    private void SyncSelection(AppSection section)
    {
        _syncingSelection = true;
        try
        {
            // Any section without a matching item clears the selection.
            Nav.SelectedItem = section switch
            {
                AppSection.Invoices => InvoicesItem,
                AppSection.Items => ItemsItem,
                AppSection.Customers => CustomersItem,
                AppSection.Reports => ReportsItem,
                AppSection.Settings => Nav.SettingsItem,
                _ => null,
            };
        }
        finally { _syncingSelection = false; }
    }

    private void OnItemInvoked(NavigationView sender, NavigationViewItemInvokedEventArgs args)
    {
        if (_syncingSelection) return;
        if (args.IsSettingsInvoked)
        {
            NavigationService.OpenSettings();
            return;
        }
        // The container's Tag must be a section name, e.g. "Reports" parses to AppSection.Reports;
        // items with no Tag or an unknown one are ignored.
        if (args.InvokedItemContainer is FrameworkElement fe
            && fe.Tag is string tag
            && Enum.TryParse<AppSection>(tag, out var section))
        {
            NavigationService.GoTo(section);
        }
    }

    // -- Sidebar data -------------------------------------

    /// <summary>One rebuild per UI dispatch even when StoreChanged and CompanyChanged both fire.</summary>
    private void QueueRebuild()
    {
        // If StoreChanged and CompanyChanged both fire before the queued callback runs, the second
        // call returns here.
        if (_rebuildQueued) return;
        _rebuildQueued = true;
        DispatcherQueue.TryEnqueue(() =>
        {
            // Cleared first, so a change raised during the rebuild queues another pass instead of
            // being lost.
            _rebuildQueued = false;
            // Navigation state is reset before the sidebar refresh and navigation that follow.
            NavigationService.Reset();
            RefreshSidebar();
            NavigationService.Navigate(NavigationService.CurrentSection);
        });
    }

    private void RefreshSidebar()
    {
        CompanyCard.Refresh();
        RefreshStats();
    }

    /// <summary>Theme switches also rerun this so the rows pick up the current brushes.</summary>
    private void RefreshStats()
    {
        // On any exception the three rows are still shown, with their labels and brushes but empty
        // amounts.
        try
        {
            var company = CompanyManager.ActiveCompany;
            var stats = CompanyManager.Stats();
            MonthStats.ItemsSource = new List<StatRow>
            {
                new("Outstanding",
                    CompanyFormatter.Money(company, stats.Outstanding), null, "TextFillColorPrimaryBrush"),
                new("Paid", CompanyFormatter.Money(company, stats.Paid), null, "DsPositiveBrush"),
                new("Overdue", CompanyFormatter.Money(company, stats.Overdue), null, "DsNegativeBrush"),
            };
        }
        catch (Exception ex)
        {
            AppLog.Error("Sidebar stats failed", ex);
            MonthStats.ItemsSource = new List<StatRow>
            {
                new("Outstanding", "", null, "TextFillColorPrimaryBrush"),
                new("Paid", "", null, "DsPositiveBrush"),
                new("Overdue", "", null, "DsNegativeBrush"),
            };
        }
    }

    // -- Pane chrome --------------------------------------

    private void OnDisplayModeChanged(NavigationView sender,
        NavigationViewDisplayModeChangedEventArgs args) => UpdatePaneChrome();

    /// <summary>
    /// Forces the visible state, since IsPaneOpen can still report the old value inside this
    /// handler.
    /// </summary>
    private void OnPaneOpening(NavigationView sender, object args) => UpdatePaneChrome(forceOpen: true);

    /// <summary>
    /// Forces the collapsed state even in Expanded mode, because forceClosed overrides every other
    /// input.
    /// </summary>
    private void OnPaneClosing(NavigationView sender, NavigationViewPaneClosingEventArgs args) =>
        UpdatePaneChrome(forceClosed: true);

    /// <summary>
    /// Custom header/footer do not follow <c>NavigationView.IsPaneOpen</c>; drive their
    /// visibility explicitly. Force-open covers the brief window where the template still
    /// reports the old value inside an events handler.
    /// </summary>
    private void UpdatePaneChrome(bool forceOpen = false, bool forceClosed = false)
    {
        bool expandedMode = Nav.DisplayMode == NavigationViewDisplayMode.Expanded;

        // Example: in Compact mode with the pane closed and no force flag, expanded is false and
        // the chrome collapses; in Expanded mode it is true unless forceClosed is set.
        bool expanded = !forceClosed && (forceOpen || Nav.IsPaneOpen || expandedMode);

        // The toggle button is hidden in Expanded mode, where it is not needed.
        Nav.IsPaneToggleButtonVisible = !expandedMode;
        var visibility = expanded ? Visibility.Visible : Visibility.Collapsed;
        PaneHeaderPanel.Visibility = visibility;
        MonthStats.Visibility = visibility;
        PaneFooterPanel.Visibility = visibility;
    }
}
