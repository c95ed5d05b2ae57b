/*
 * Runs the invoices screen's two panes, in the way of the customers and items screens: the list
 * (search, status chips, sort, grouping by month) and the open invoice's detail, shown while
 * HasSelection is true. Every selection goes through Select, which loads the detail and mirrors
 * the choice into the list under _syncingSelection. Routes open an invoice or start a new one
 * (for a customer, when one is named); they are subscribed in OnNavigatedTo and dropped in
 * OnNavigatedFrom.
 */
using System.ComponentModel;
using Bills.App.Controls;
using Bills.App.Services;
using Bills.App.ViewModels.Invoices;
using Bills.Core.Models;
using Bills.Core.Services;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Navigation;

namespace Bills.App.Views.Invoices;

public sealed partial class InvoicesPage : Page
{
    public InvoicesViewModel ViewModel { get; } = new();

    /// <summary>
    /// True while code sets InvoicesList.SelectedItem, so OnSelectionChanged ignores the event that
    /// assignment raises instead of calling Select again.
    /// </summary>
    private bool _syncingSelection;

    public InvoicesPage()
    {
        InitializeComponent();
        // Each group header shows the group's key and total text. Anything that is not a group
        // gets two empty strings.
        GroupHeaders.Attach(InvoicesList, g => g is InvoiceGroupViewModel group ? (group.Key, group.TotalText) : ("", ""));
        // After each list rebuild, the selected row is looked up again by guid among the current
        // Rows. The empty-state button gets no text when ShowEmptyButton is false.
        ViewModel.ListChanged += (_, _) =>
        {
            ApplyListSource();
            EmptyList.ButtonText = ViewModel.ShowEmptyButton ? "New Invoice" : "";
            RestoreSelection();
        };
        ViewModel.PropertyChanged += OnViewModelPropertyChanged;
        DataObserver.Attach(this, OnDataChanged, true);
        // Fills the list in the constructor, before any navigation reaches the page.
        ViewModel.Reload();
    }

    protected override void OnNavigatedTo(NavigationEventArgs e)
    {
        base.OnNavigatedTo(e);
        // NavigationService.Navigate clears these handlers before the frame moves, so they must be
        // set here again on every arrival.
        NavigationService.BackHandler = Layout.HandleBack;
        NavigationService.SearchFocusHandler = () => SearchBox.Focus(FocusState.Keyboard);
        NavigationService.NewInCurrentSection = () => _ = InvoiceEditorDialog.ShowAsync();
        // Route delivers a link straight to this page only while RouteRequested has a subscriber.
        // Otherwise it leaves the link pending and navigates. OnNavigatedFrom removes both
        // handlers.
        NavigationService.RouteRequested += OnRoute;
        NavigationService.SectionReselected += OnSectionReselected;

        // TakePendingRoute returns only an Invoices link and clears it. The link is handled on the
        // dispatcher queue, after OnNavigatedTo returns.
        var route = NavigationService.TakePendingRoute(AppSection.Invoices);
        if (route is not null) DispatcherQueue.TryEnqueue(() => Handle(route));
    }

    protected override void OnNavigatedFrom(NavigationEventArgs e)
    {
        NavigationService.RouteRequested -= OnRoute;
        NavigationService.SectionReselected -= OnSectionReselected;
        base.OnNavigatedFrom(e);
    }

    private void OnRoute(object? sender, RouteRequest r)
    {
        // RouteRequested carries links for every section; only Invoices links are handled.
        if (r.Section == AppSection.Invoices) Handle(r);
    }

    private void Handle(RouteRequest route)
    {
        switch (route.Kind)
        {
            // An OpenInvoice with a null or empty id does nothing, and so does any kind not
            // listed.
            case RouteKind.OpenInvoice when !string.IsNullOrEmpty(route.Id):
                Select(route.Id);
                break;
            case RouteKind.NewInvoice:
                // The route's id is the customer for the new invoice, and may be null.
                _ = InvoiceEditorDialog.ShowAsync(null, route.Id);
                break;
        }
    }

    private void OnSectionReselected(object? sender, AppSection section)
    {
        // Picking Invoices again while it is showing clears the selection, and
        // OnViewModelPropertyChanged then empties the detail.
        if (section == AppSection.Invoices) ViewModel.HasSelection = false;
    }

    private void OnDataChanged()
    {
        ViewModel.Reload();
        // The detail is reloaded only when an invoice is open.
        if (ViewModel.HasSelection) Detail.Reload();
    }

    private void ApplyListSource()
    {
        // Groups are always assigned, so turning on grouping later shows the current groups.
        GroupedSource.Source = ViewModel.Groups;
        object source = ViewModel.GroupByMonth ? GroupedSource.View : ViewModel.Rows;
        // ItemsSource is assigned only when the source actually changes.
        if (InvoicesList.ItemsSource != source) InvoicesList.ItemsSource = source;
    }

    /// <summary>
    /// Returns null when the guid is not among the current Rows, for example when a filter hides
    /// it.
    /// </summary>
    private InvoiceRowViewModel? FindRow(string? guid) => ViewModel.Rows.FirstOrDefault(r => r.Guid == guid);

    private void Select(string guid)
    {
        // A hidden invoice still opens in the detail; only the list selection and scrolling are
        // skipped.
        ViewModel.SelectedGuid = guid;
        Detail.Load(guid);
        RestoreSelection();
        if (FindRow(guid) is { } row) InvoicesList.ScrollIntoView(row);
    }

    private void RestoreSelection()
    {
        _syncingSelection = true;
        // The finally block resets the flag even if the assignment throws.
        try { InvoicesList.SelectedItem = ViewModel.HasSelection ? FindRow(ViewModel.SelectedGuid) : null; }
        finally { _syncingSelection = false; }
    }

    private void OnViewModelPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Only a change to no selection is handled here; Select handles opening one.
        if (e.PropertyName == nameof(InvoicesViewModel.HasSelection) && !ViewModel.HasSelection)
        {
            RestoreSelection();
            Detail.Load(null);
        }
    }

    private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (_syncingSelection) return;
        // When the list selects the row that is already open, the detail is not loaded again.
        if (InvoicesList.SelectedItem is InvoiceRowViewModel row && row.Guid != ViewModel.SelectedGuid) Select(row.Guid);
    }

    private void OnInvoiceClick(object sender, ItemClickEventArgs e)
    {
        // A click always calls Select, so clicking the open row reloads its detail.
        if (e.ClickedItem is InvoiceRowViewModel row) Select(row.Guid);
    }

    private void OnDetailDeleted(object? sender, EventArgs e) => ViewModel.HasSelection = false;

    private void OnCompactChanged(object? sender, bool compact) => ViewModel.IsCompact = compact;

    private void OnNewInvoiceClick(object sender, RoutedEventArgs e) => _ = InvoiceEditorDialog.ShowAsync();

    private void OnChipClicked(object? sender, ChipItem chip)
    {
        // The All chip clears the filter. Any other key is parsed as a number and turned into a
        // state with FromRaw.
        ViewModel.Filter = chip.Key == InvoicesViewModel.AllChipKey ? null : long.Parse(chip.Key).FromRaw();
        ViewModel.Reload();
    }

    private void OnSortMenuOpening(object sender, object e)
    {
        foreach (var item in new[] { SortNumberItem, SortInvoiceDateItem, SortDueDateItem, SortAmountItem, SortCustomerItem })
            item.IsChecked = (string)item.Tag == ViewModel.Sort.ToString();
        GroupItem.IsChecked = ViewModel.GroupByMonth;
    }

    private void OnSortClick(object sender, RoutedEventArgs e)
    {
        // A tag that does not parse leaves the sort unchanged.
        if (sender is FrameworkElement { Tag: string tag } && Enum.TryParse(tag, out InvoiceSort sort)) ViewModel.Sort = sort;
    }

    private void OnGroupClick(object sender, RoutedEventArgs e) => ViewModel.GroupByMonth = GroupItem.IsChecked;

    private void OnRowContextRequested(UIElement sender, ContextRequestedEventArgs args)
    {
        if (sender is not FrameworkElement element || element.DataContext is not InvoiceRowViewModel row) return;

        var menu = InvoiceMenus.RowMenu(row.Invoice, () => Select(row.Guid), () => DeleteAsync(row));
        // The menu opens at the pointer when a position is available, and otherwise at the
        // element.
        if (args.TryGetPosition(element, out var point)) menu.ShowAt(element, new FlyoutShowOptions { Position = point });
        else menu.ShowAt(element);
        // Marked handled so the request goes no further.
        args.Handled = true;
    }

    private async Task DeleteAsync(InvoiceRowViewModel row)
    {
        // The selection is cleared only when the deleted invoice was the open one.
        if (await InvoiceActions.ConfirmAndDeleteAsync(row.Invoice) && ViewModel.SelectedGuid == row.Guid)
            ViewModel.HasSelection = false;
    }
}
