/*
 * Duplicates and deletes items with user feedback: each action finds the item through ItemService
 * by guid, acts on it and shows a success toast, and delete first asks for confirmation.
 */
using Bills.App.Services;
using Bills.Core.Data;
using Bills.Core.Services;

namespace Bills.App.ViewModels.Items;

/// <summary>
/// The shared Duplicate and Delete actions, used identically from the list and the detail.
/// </summary>
public static class ItemActions
{
    /// <summary>Duplicates an item and returns the new copy, or null.</summary>
    public static Item? Duplicate(string guid)
    {
        var item = ItemService.Duplicate(guid);
        // The toast appears only when a copy was made; null goes straight back to the caller.
        if (item is not null)
        {
            ToastService.Success("Item duplicated", ItemService.DisplayName(item));
        }
        return item;
    }

    /// <summary>Confirms, then deletes the item. Returns true when it was deleted.</summary>
    public static async Task<bool> DeleteAsync(string guid)
    {
        var item = ItemService.Find(guid);
        if (item is null) return false;

        var company = ItemService.CompanyOf(item);
        var message = $"Are you sure you want to delete: {item.Name ?? ""} ({CompanyFormatter.Money(company, item.Price)})?";

        var confirmed = await DialogService.ConfirmAsync(
            "", message, "Delete Item?", true, "Cancel");
        if (!confirmed) return false;

        // The display name is read before deleting, so the toast can still name the removed item.
        var name = ItemService.DisplayName(item);
        ItemService.Delete(guid);
        ToastService.Success("Item deleted", name);
        return true;
    }
}
