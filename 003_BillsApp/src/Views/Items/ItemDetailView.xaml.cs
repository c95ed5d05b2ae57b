/*
 * The item detail pane over ItemDetailViewModel: the picture, prices, tax and description, with
 * Edit, Duplicate and Delete. Editing saves a new version of the item and duplicating makes a
 * copy; either way ItemReplaced tells the page which guid to open now. A delete raises Deleted.
 */
using Bills.App.ViewModels.Items;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media.Imaging;

namespace Bills.App.Views.Items;

public sealed partial class ItemDetailView : UserControl
{
    public ItemDetailViewModel ViewModel { get; } = new();

    /// <summary>The shown item was replaced by another (a new version or a copy); the page opens its guid.</summary>
    public event EventHandler<string>? ItemReplaced;

    /// <summary>The shown item was deleted from here.</summary>
    public event EventHandler? Deleted;

    public ItemDetailView()
    {
        InitializeComponent();
    }

    public void Load(string? guid)
    {
        ViewModel.Load(guid);
        _ = ShowPhotoAsync();
    }

    public void Reload()
    {
        ViewModel.Reload();
        _ = ShowPhotoAsync();
    }

    private async Task ShowPhotoAsync()
    {
        var bytes = ViewModel.ImageBytes;
        if (bytes is null)
        {
            Photo.Source = null;
            return;
        }
        try
        {
            using var stream = new MemoryStream(bytes);
            var bitmap = new BitmapImage();
            await bitmap.SetSourceAsync(stream.AsRandomAccessStream());
            if (ReferenceEquals(bytes, ViewModel.ImageBytes)) Photo.Source = bitmap;
        }
        catch (Exception ex)
        {
            AppLog.Error("Item photo cannot be shown", ex);
        }
    }

    private async void OnEditClick(object sender, RoutedEventArgs e)
    {
        if (ViewModel.Guid is { } guid && await ItemEditorDialog.ShowAsync(guid) is { } saved) ItemReplaced?.Invoke(this, saved.Guid);
    }

    private void OnDuplicateClick(object sender, RoutedEventArgs e)
    {
        if (ViewModel.Guid is { } guid && ItemActions.Duplicate(guid) is { } copy) ItemReplaced?.Invoke(this, copy.Guid);
    }

    private async void OnDeleteClick(object sender, RoutedEventArgs e)
    {
        if (ViewModel.Guid is { } guid && await ItemActions.DeleteAsync(guid)) Deleted?.Invoke(this, EventArgs.Empty);
    }
}
