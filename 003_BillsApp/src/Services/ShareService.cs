using Windows.ApplicationModel.DataTransfer;
using Windows.Storage;

namespace Bills.App.Services;

/// <summary>
/// Native Windows share. The active window handle is associated with the system's data-transfer
/// manager, and the DataRequested handler supplies text and files - the native Share charm.
/// </summary>
public static class ShareService
{
    private static DataTransferManager? _manager;
    private static Payload? _pending;

    /// <summary>Shares a generated file (such as a PDF invoice) through the native flyout.</summary>
    public static async Task<bool> ShareFileAsync(string path, string title, string? text = null)
    {
        try
        {
            var file = await StorageFile.GetFileFromPathAsync(path);
            return Show(new Payload(title, text, [file], file.Name));
        }
        catch (Exception ex)
        {
            AppLog.Error("ShareFileAsync failed", ex);
            return false;
        }
    }

    /// <summary>Shares plain text (invoice summary) through the native flyout.</summary>
    public static bool ShareText(string title, string text)
    {
        try
        {
            return Show(new Payload(title, text, [], null));
        }
        catch (Exception ex)
        {
            AppLog.Error("ShareText failed", ex);
            return false;
        }
    }

    private static bool Show(Payload payload)
    {
        var window = WindowService.Handle;
        if (window == IntPtr.Zero) return false;

        if (_manager is null)
        {
            _manager = DataTransferManagerInterop.GetForWindow(window);
            _manager.DataRequested += OnDataRequested;
        }

        _pending = payload;
        DataTransferManagerInterop.ShowShareUIForWindow(window);
        return true;
    }

    private static void OnDataRequested(DataTransferManager sender, DataRequestedEventArgs args)
    {
        var payload = _pending;
        if (payload is null)
        {
            args.Request.FailWithDisplayText("Nothing to share.");
            return;
        }

        var package = args.Request.Data;
        package.Properties.Title = string.IsNullOrWhiteSpace(payload.Title) ? "Bills" : payload.Title;
        if (!string.IsNullOrEmpty(payload.Description)) package.Properties.Description = payload.Description;
        if (!string.IsNullOrEmpty(payload.Text)) package.SetText(payload.Text);
        if (payload.Files.Count > 0) package.SetStorageItems(payload.Files);
    }

    private sealed record Payload(string Title, string? Text, IReadOnlyList<IStorageItem> Files, string? Description);
}
