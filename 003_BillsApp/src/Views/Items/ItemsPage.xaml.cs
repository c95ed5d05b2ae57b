/*
 * Connects the item list and the detail pane through ItemsViewModel, where SelectedGuid and
 * HasSelection record which item is open. Select sends one guid to the view model, the detail view
 * and the list highlight. Clearing HasSelection, whether from a reselected section, a delete or
 * the two-way-bound layout, reaches OnViewModelPropertyChanged, which blanks the detail. Each
 * reload picks the list source again and re-applies the highlight. Navigation handlers are
 * installed on arrival, and the route and reselect events are removed on leaving.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Bills.App.Services;
using Bills.App.ViewModels.Items;
using Bills.Core.Services;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Navigation;

namespace Bills.App.Views.Items
{
    public sealed partial class ItemsPage : Page
    {
        /// <summary>
        /// True while code assigns the list's SelectedItem, so that OnSelectionChanged ignores the
        /// change it causes instead of calling Select again.
        /// </summary>
        private bool _syncingSelection;

        public ItemsViewModel ViewModel { get; } = new ItemsViewModel();

        public ItemsPage()
        {
            InitializeComponent();

            // Groups must be attached before ApplyListSource reads GroupedSource.View.
            GroupedSource.Source = ViewModel.Groups;
            ApplyListSource();

            // A reload can change whether sections are used, so the source is picked again and the
            // highlight is found again by SelectedGuid.
            ViewModel.Reloaded += (_, _) =>
            {
                ApplyListSource();
                RestoreSelection();
            };
            ViewModel.PropertyChanged += OnViewModelPropertyChanged;
            Detail.ItemReplaced += OnDetailItemReplaced;

            DataObserver.Attach(this, OnDataChanged, true);
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            NavigationService.BackHandler = Layout.HandleBack;
            NavigationService.SearchFocusHandler = () => SearchBox.Focus(FocusState.Programmatic);
            NavigationService.NewInCurrentSection = () => NewItemAsync();
            NavigationService.RouteRequested += OnRoute;
            NavigationService.SectionReselected += OnSectionReselected;

            // A route requested before this page was shown is taken here and queued on the
            // dispatcher rather than handled inside OnNavigatedTo.
            var route = NavigationService.TakePendingRoute(AppSection.Items);
            if (route != null)
            {
                DispatcherQueue.TryEnqueue(() => Handle(route));
            }
        }

        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            NavigationService.RouteRequested -= OnRoute;
            NavigationService.SectionReselected -= OnSectionReselected;
            base.OnNavigatedFrom(e);
        }

        private void OnRoute(object sender, RouteRequest r)
        {
            if (r.Section == AppSection.Items)
            {
                Handle(r);
            }
        }

        private void Handle(RouteRequest route)
        {
            switch (route.Kind)
            {
                // An OpenItem route with a null or empty id matches no case and does nothing.
                case RouteKind.OpenItem when !string.IsNullOrEmpty(route.Id):
                    Select(route.Id);
                    break;
                case RouteKind.NewItem:
                    _ = NewItemAsync();
                    break;
            }
        }

        private void OnSectionReselected(object sender, AppSection section)
        {
            if (section == AppSection.Items)
            {
                ViewModel.HasSelection = false;
            }
        }

        /// <summary>
        /// The detail reloads only while an item is open, because with no selection it shows
        /// nothing.
        /// </summary>
        private void OnDataChanged()
        {
            ViewModel.Reload();
            if (ViewModel.HasSelection)
            {
                Detail.Reload();
            }
        }

        private void ApplyListSource()
        {
            object source = ViewModel.UsesSections ? GroupedSource.View : ViewModel.Rows;
            // Assigning only on change avoids rebuilding the list when the chosen source is the
            // same object.
            if (ItemsList.ItemsSource != source)
            {
                ItemsList.ItemsSource = source;
            }
        }

        private void Select(string guid)
        {
            // SelectedGuid is set before HasSelection so anything reacting to HasSelection
            // becoming true sees the new guid; when FindRow returns null, no scroll happens.
            ViewModel.SelectedGuid = guid;
            Detail.Load(guid);
            ViewModel.HasSelection = true;
            RestoreSelection();
            var row = ViewModel.FindRow(guid);
            if (row != null) ItemsList.ScrollIntoView(row);
        }

        // Keep the list highlight pointed at the open record.
        private void RestoreSelection()
        {
            _syncingSelection = true;
            try
            {
                ItemsList.SelectedItem = ViewModel.HasSelection
                    ? ViewModel.FindRow(ViewModel.SelectedGuid)
                    : null;
            }
            finally
            {
                _syncingSelection = false;
            }
        }

        private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the change to false is handled: it clears the highlight and loads the detail
            // with null. The change to true comes from Select, which does its own work.
            if (e.PropertyName == nameof(ItemsViewModel.HasSelection) && !ViewModel.HasSelection)
            {
                RestoreSelection();
                Detail.Load(null);
            }
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_syncingSelection) return;
            // The guid check skips reloading an item that is already open when the list reports
            // the same row.
            if (ItemsList.SelectedItem is ItemRowViewModel row && row.Guid != ViewModel.SelectedGuid)
            {
                Select(row.Guid);
            }
        }

        private void OnItemClick(object sender, ItemClickEventArgs e)
        {
            // Unlike a selection change, a click reloads the detail even for the row that is
            // already open.
            if (e.ClickedItem is ItemRowViewModel row)
            {
                Select(row.Guid);
            }
        }

        private void OnDetailDeleted(object sender, EventArgs e)
        {
            ViewModel.HasSelection = false;
        }

        /// <summary>
        /// The detail view reports a different guid for its record, and the page opens that guid
        /// instead.
        /// </summary>
        private void OnDetailItemReplaced(object sender, string newGuid)
        {
            Select(newGuid);
        }

        private void OnNewItemClick(object sender, RoutedEventArgs e)
        {
            _ = NewItemAsync();
        }

        private static Task NewItemAsync()
        {
            // Passing null rather than a guid asks for a new item; the dialog's result is not used
            // here.
            return ItemEditorDialog.ShowAsync(null);
        }

        private void OnSortMenuOpening(object sender, object e)
        {
            // Checks are set again from the view model each time the menu opens, so they follow
            // changes made elsewhere.
            SortNameItem.IsChecked = ViewModel.Sort == ItemSort.Name;
            SortHighItem.IsChecked = ViewModel.Sort == ItemSort.PriceHighToLow;
            SortLowItem.IsChecked = ViewModel.Sort == ItemSort.PriceLowToHigh;
            SortRecentItem.IsChecked = ViewModel.Sort == ItemSort.RecentlyUpdated;
            HistoricItem.IsChecked = ViewModel.ShowHistoric;
        }

        private void OnSortClick(object sender, RoutedEventArgs e)
        {
            // Each sort item's Tag holds an ItemSort member name; a missing or unparsable tag
            // leaves the sort unchanged.
            if (sender is FrameworkElement element
                && element.Tag is string tag
                && Enum.TryParse(tag, out ItemSort sort))
            {
                ViewModel.Sort = sort;
            }
        }

        private void OnHistoricClick(object sender, RoutedEventArgs e)
        {
            // A ToggleMenuFlyoutItem has already flipped IsChecked when Click fires, so its new
            // state is copied.
            ViewModel.ShowHistoric = HistoricItem.IsChecked;
        }

        // Right-clicking a row offers the list's actions without selecting it.
        private void OnRowContextRequested(UIElement sender, Microsoft.UI.Xaml.Input.ContextRequestedEventArgs args)
        {
            if (sender is not FrameworkElement element || element.DataContext is not ItemRowViewModel row)
            {
                return;
            }

            // A new menu is built for each request, and each action captures this row's guid.
            var menu = new MenuFlyout();
            menu.Items.Add(MenuItem("Edit Item", "\uE70F", () => EditAsync(row.Guid)));
            menu.Items.Add(MenuItem("Duplicate Item", "\uE8C8", () => ItemActions.Duplicate(row.Guid)));
            menu.Items.Add(new MenuFlyoutSeparator());
            menu.Items.Add(MenuItem("Delete Item", "\uE74D", () => DeleteAsync(row.Guid)));

            // When the request supplies a position, such as a pointer's, the menu opens there;
            // otherwise it opens at the row.
            if (args.TryGetPosition(element, out var point))
            {
                menu.ShowAt(element, new FlyoutShowOptions { Position = point });
            }
            else
            {
                menu.ShowAt(element);
            }

            args.Handled = true;
        }

        private async Task EditAsync(string guid)
        {
            var saved = await ItemEditorDialog.ShowAsync(guid);
            // The page reselects only if the edited item is still the open one, using saved.Guid,
            // which may differ from the guid passed in.
            if (saved != null && ViewModel.HasSelection && ViewModel.SelectedGuid == guid)
            {
                Select(saved.Guid);
            }
        }

        private async Task DeleteAsync(string guid)
        {
            // The detail closes only when the delete succeeded and the deleted item was the
            // selected one.
            if (await ItemActions.DeleteAsync(guid) && ViewModel.SelectedGuid == guid)
            {
                ViewModel.HasSelection = false;
            }
        }

        private static MenuFlyoutItem MenuItem(string text, string glyph, Action action)
        {
            var item = new MenuFlyoutItem { Text = text };
            item.Icon = new FontIcon { Glyph = glyph };
            item.Click += (_, _) => action();
            return item;
        }
    }
}
