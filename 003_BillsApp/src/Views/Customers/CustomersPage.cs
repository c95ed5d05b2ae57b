/*
 * Runs the customer screen's two panes: the list shows the view model's groups, and the detail
 * pane appears while HasSelection is true, which is bound two-way to the layout. Every selection
 * goes through Select, which sets SelectedGuid, loads the detail, sets HasSelection and then
 * mirrors the choice into the list with _syncingSelection raised, so the list's own event cannot
 * re-enter. Closing only sets HasSelection to false, and OnViewModelPropertyChanged then clears
 * the highlight and empties the detail. Route events are subscribed in OnNavigatedTo and removed
 * in OnNavigatedFrom.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Bills.App.ViewModels.Customers;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Navigation;
using Windows.Foundation;
using Bills.Core.Models;
using Bills.App.Services;
using Microsoft.UI.Xaml.Markup;

namespace Bills.App.Views.Customers;

/// <summary>
/// Customers two pane.
///
/// Selection is owned by CustomersViewModel.SelectedGuid / HasSelection; the
/// list highlight and the detail panel follow it.
/// </summary>
public sealed partial class CustomersPage : Page
{
    /// <summary>
    /// The field initializer runs before the constructor body, so the view model already exists
    /// when InitializeComponent and the wiring below use it.
    /// </summary>
    public CustomersViewModel ViewModel { get; } = new();

    // Reentrancy guard so programmatic selection restores never dispatch back
    // into Select().
    private bool _syncingSelection;

    public CustomersPage()
    {
        InitializeComponent();
        GroupedSource.Source = ViewModel.Groups;
        // The list reads the grouped view, not Groups itself, so its items are customer rows shown
        // under group headers.
        CustomersList.ItemsSource = GroupedSource.View;

        // Whenever the data is (re)loaded, put the UI selection back in step
        // with the VM.
        ViewModel.Reloaded += (_, _) => RestoreSelection();

        ViewModel.PropertyChanged += OnViewModelPropertyChanged;
        DataObserver.Attach(this, OnDataChanged, true);
    }

    protected override void OnNavigatedTo(NavigationEventArgs e)
    {
        base.OnNavigatedTo(e);
        // These are plain assignments, not subscriptions, so they belong to whichever page set
        // them last and are not reset when this page is left.
        NavigationService.BackHandler = Layout.HandleBack;
        NavigationService.SearchFocusHandler = () => SearchBox.Focus(FocusState.Keyboard);
        NavigationService.NewInCurrentSection = () => _ = NewCustomerAsync();
        NavigationService.RouteRequested += OnRoute;
        NavigationService.SectionReselected += OnSectionReselected;

        var route = NavigationService.TakePendingRoute(AppSection.Customers);
        if (route is not null)
        {
            // A route left waiting for this section is run on a later dispatcher turn rather than
            // inside OnNavigatedTo.
            DispatcherQueue.TryEnqueue(() => Handle(route));
        }
    }

    protected override void OnNavigatedFrom(NavigationEventArgs e)
    {
        NavigationService.RouteRequested -= OnRoute;
        NavigationService.SectionReselected -= OnSectionReselected;
        base.OnNavigatedFrom(e);
    }

    private void OnRoute(object? sender, RouteRequest r)
    {
        if (r.Section == AppSection.Customers) Handle(r);
    }

    private void Handle(RouteRequest route)
    {
        switch (route.Kind)
        {
            // An OpenCustomer route with a null or empty Id is ignored, and route kinds not listed
            // here do nothing.
            case RouteKind.OpenCustomer when !string.IsNullOrEmpty(route.Id):
                Select(route.Id);
                break;
            case RouteKind.NewCustomer:
                _ = NewCustomerAsync();
                break;
        }
    }

    private void OnSectionReselected(object? sender, AppSection section)
    {
        if (section == AppSection.Customers) ClearSelection();
    }

    private void OnDataChanged()
    {
        ViewModel.Reload();
        // The detail pane is reloaded only while a customer is open.
        if (ViewModel.HasSelection) Detail.Reload();
    }

    private void Select(string guid)
    {
        // SelectedGuid is set before HasSelection turns true, so anything reacting to HasSelection
        // already sees the new guid.
        ViewModel.SelectedGuid = guid;
        Detail.Load(guid);
        ViewModel.HasSelection = true;
        RestoreSelection();

        var row = ViewModel.FindRow(guid);
        // When FindRow returns null, the detail still opens, but no row is highlighted and the
        // list does not scroll.
        if (row is not null) CustomersList.ScrollIntoView(row);
    }

    /// <summary>
    /// SelectedGuid is kept, and the UI is cleared by OnViewModelPropertyChanged when HasSelection
    /// changes.
    /// </summary>
    private void ClearSelection() => ViewModel.HasSelection = false;

    private void RestoreSelection()
    {
        // The flag is reset in finally so that an exception cannot leave it set, which would make
        // the page ignore the user's later selections.
        _syncingSelection = true;
        try
        {
            CustomersList.SelectedItem = ViewModel.HasSelection
                ? ViewModel.FindRow(ViewModel.SelectedGuid) : null;
        }
        finally { _syncingSelection = false; }
    }

    private void OnViewModelPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Covers the back button and anything else that clears the selection:
        // the highlight must not outlive the panel it points at.
        if (e.PropertyName == nameof(CustomersViewModel.HasSelection) && !ViewModel.HasSelection)
        {
            RestoreSelection();
            Detail.Load(null);
        }
    }

    private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (_syncingSelection) return;
        // The guid check skips a second Select when SelectionChanged fires for the customer that
        // is already selected.
        if (CustomersList.SelectedItem is CustomerRowViewModel row
         && row.Guid != ViewModel.SelectedGuid)
            Select(row.Guid);
    }

    private void OnCustomerClick(object sender, ItemClickEventArgs e)
    {
        // Clicking always selects. For example, if customer A was opened and then closed,
        // SelectedGuid is still A, so OnSelectionChanged skips the row and only this handler opens
        // it again.
        if (e.ClickedItem is CustomerRowViewModel row) Select(row.Guid);
    }

    private void OnDetailDeleted(object? sender, EventArgs e) => ClearSelection();

    private void OnNewCustomerClick(object sender, RoutedEventArgs e) => _ = NewCustomerAsync();

    private static Task NewCustomerAsync() => CustomerEditorDialog.ShowAsync(null);

    // --- Row context menu ---------------------------------------------------
    private void OnRowContextRequested(UIElement sender, ContextRequestedEventArgs args)
    {
        // A row whose DataContext is not a customer row gets no menu, and the request stays
        // unhandled.
        if (sender is not FrameworkElement element
         || element.DataContext is not CustomerRowViewModel row) return;

        var flyout = BuildRowMenu(row);
        // The menu opens at the pointer when a position is given; keyboard requests have none, so
        // it is anchored to the row.
        if (args.TryGetPosition(element, out var point))
            flyout.ShowAt(element, new FlyoutShowOptions { Position = point });
        else
            flyout.ShowAt(element);
        // Marking the request handled stops it from bubbling to parent elements.
        args.Handled = true;
    }

    private MenuFlyout BuildRowMenu(CustomerRowViewModel row)
    {
        var flyout = new MenuFlyout();
        flyout.Items.Add(Item("New Invoice", "\uE8A5", () => NavigationService.NewInvoice(row.Guid)));
        flyout.Items.Add(Item("Edit", "\uE70F", () => _ = CustomerEditorDialog.ShowAsync(row.Guid)));
        flyout.Items.Add(new MenuFlyoutSeparator());
        flyout.Items.Add(Item("Call", "\uE717", () => CustomerActions.Call(row.Customer)));
        flyout.Items.Add(Item("Email", "\uE715", () => CustomerActions.Email(row.Customer)));
        // Call and Email are always offered, but Copy Email appears only when the row has a valid
        // email.
        if (row.HasValidEmail)
            flyout.Items.Add(Item("Copy Email", "\uE8C8", () => CustomerActions.CopyEmail(row.Customer)));
        flyout.Items.Add(new MenuFlyoutSeparator());
        flyout.Items.Add(Item("Delete", "\uE74D", () => _ = DeleteAsync(row.Guid)));
        return flyout;
    }

    private async Task DeleteAsync(string guid)
    {
        // The open customer is closed only when the delete returns true and it is the customer
        // that was deleted; deleting any other customer leaves the detail pane as it is.
        if (await CustomerActions.DeleteAsync(guid) && ViewModel.SelectedGuid == guid)
            ClearSelection();
    }

    private static MenuFlyoutItem Item(string text, string glyph, Action action)
    {
        var item = new MenuFlyoutItem
        {
            Text = text,
            Icon = new FontIcon { Glyph = glyph },
        };
        item.Click += (_, _) => action();
        return item;
    }
}
