/*
 * The companies screen of Settings: the list of companies, the active one ticked. Clicking a row
 * asks the page to open the company editor; the row's menu switches to the company, edits or
 * deletes it. Rows can be dragged into a new order when there is more than one company, and the
 * order is saved when the drag ends. The list reloads whenever the data changes.
 */
using Bills.App.Services;
using Bills.App.ViewModels.Settings;
using Bills.Core.Services;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;

namespace Bills.App.Views.Settings;

public sealed partial class CompaniesListView : UserControl
{
    public CompaniesListViewModel ViewModel { get; } = new();

    /// <summary>The page opens the company editor for this company's guid.</summary>
    public event EventHandler<string>? EditRequested;

    /// <summary>The page opens the company editor for a new company.</summary>
    public event EventHandler? NewRequested;

    public CompaniesListView()
    {
        InitializeComponent();
        ViewModel.Reload();
        DataObserver.Attach(this, ViewModel.Reload);
    }

    private void OnCompanyClick(object sender, ItemClickEventArgs e)
    {
        if (e.ClickedItem is CompanyRowViewModel row) EditRequested?.Invoke(this, row.Guid);
    }

    private void OnNewClick(object sender, RoutedEventArgs e) => NewRequested?.Invoke(this, EventArgs.Empty);

    private void OnDragItemsCompleted(ListViewBase sender, DragItemsCompletedEventArgs args)
    {
        try
        {
            ViewModel.PersistOrder();
        }
        catch (Exception ex)
        {
            AppLog.Error("Saving the company order failed", ex);
            ToastService.Error("Something went wrong", ex.Message);
        }
    }

    private void OnRowContextRequested(UIElement sender, ContextRequestedEventArgs args)
    {
        if (sender is not FrameworkElement element || element.DataContext is not CompanyRowViewModel row) return;

        var menu = new MenuFlyout();
        if (!row.IsActive) menu.Items.Add(Item("Switch to this company", "\uE8AB", () => CompanyManager.SwitchTo(row.Guid)));
        menu.Items.Add(Item("Edit", "\uE70F", () => EditRequested?.Invoke(this, row.Guid)));
        if (row.CanDelete)
        {
            menu.Items.Add(new MenuFlyoutSeparator());
            menu.Items.Add(Item("Delete", "\uE74D", () => _ = DeleteAsync(row)));
        }

        if (args.TryGetPosition(element, out var point)) menu.ShowAt(element, new FlyoutShowOptions { Position = point });
        else menu.ShowAt(element);
        args.Handled = true;
    }

    private async Task DeleteAsync(CompanyRowViewModel row)
    {
        if (!await DialogService.ConfirmAsync("Delete Company?", ViewModel.DeleteMessage(row), "Delete", isDestructive: true)) return;
        if (CompanyManager.Delete(row.Guid))
            ToastService.Success("Company deleted", CompaniesListViewModel.NameOr(row.Company.Name, "The company") + " was removed.");
    }

    private static MenuFlyoutItem Item(string text, string glyph, Action action)
    {
        var item = new MenuFlyoutItem { Text = text, Icon = new FontIcon { Glyph = glyph } };
        item.Click += (_, _) => action();
        return item;
    }
}
