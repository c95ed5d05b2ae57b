using System.Diagnostics;
using Windows.Storage;
using Windows.Storage.Pickers;
using Windows.System;

namespace Bills.App.Services;

/// <summary>A file the user picked, read as text.</summary>
public sealed record PickedFile(string Name, string Text);

/// <summary>Files and links: the system pickers (tied to the main window), launching, the temp folder.</summary>
public static class FileService
{
    /// <summary>Where generated files (PDFs to share, print or mail) are written.</summary>
    public static string TempFolder => Path.Combine(Path.GetTempPath(), "Bills Invoice Maker");

    /// <summary>The name with every character a file name can't hold replaced by a dash.</summary>
    public static string SanitiseFileName(string name)
    {
        var bad = Path.GetInvalidFileNameChars();
        var clean = new string(name.Select(c => bad.Contains(c) ? '-' : c).ToArray()).Trim();
        return clean == "" ? "file" : clean;
    }

    /// <summary>Opens a link (mailto:, tel:, https:) or a file with its default app; false when that failed.</summary>
    public static async Task<bool> LaunchAsync(string target)
    {
        try
        {
            if (Uri.TryCreate(target, UriKind.Absolute, out var uri) && !uri.IsFile)
                return await Launcher.LaunchUriAsync(uri);
            return await Launcher.LaunchFileAsync(await StorageFile.GetFileFromPathAsync(target));
        }
        catch (Exception ex)
        {
            AppLog.Error("Launch failed: " + target, ex);
            return false;
        }
    }

    /// <summary>The Save panel; the saved file's path, or null when cancelled.</summary>
    public static async Task<string?> SaveAsAsync(string suggestedName, string extension, byte[] bytes)
    {
        var picker = new FileSavePicker
        {
            SuggestedFileName = suggestedName.EndsWith(extension, StringComparison.OrdinalIgnoreCase)
                ? suggestedName[..^extension.Length] : suggestedName,
        };
        picker.FileTypeChoices.Add(extension.TrimStart('.').ToUpperInvariant(), new List<string> { extension });
        WinRT.Interop.InitializeWithWindow.Initialize(picker, WindowService.Handle);
        var file = await picker.PickSaveFileAsync();
        if (file is null) return null;
        await FileIO.WriteBytesAsync(file, bytes);
        return file.Path;
    }

    /// <summary>Opens Explorer on a folder, or on a file's folder with the file selected.</summary>
    public static void RevealInExplorer(string path)
    {
        try
        {
            Process.Start("explorer.exe", Directory.Exists(path) ? $"\"{path}\"" : $"/select,\"{path}\"");
        }
        catch (Exception ex)
        {
            AppLog.Error("Reveal in Explorer failed", ex);
        }
    }

    /// <summary>The picked picture's bytes, or null when cancelled.</summary>
    public static async Task<byte[]?> PickImageAsync()
    {
        var file = await PickAsync(".png", ".jpg", ".jpeg", ".gif", ".bmp");
        return file is null ? null : await File.ReadAllBytesAsync(file.Path);
    }

    /// <summary>The picked JSON file's name and text, or null when cancelled.</summary>
    public static async Task<PickedFile?> OpenJsonAsync()
    {
        var file = await PickAsync(".json");
        return file is null ? null : new PickedFile(file.Name, await File.ReadAllTextAsync(file.Path));
    }

    private static async Task<StorageFile?> PickAsync(params string[] types)
    {
        var picker = new FileOpenPicker();
        foreach (var type in types) picker.FileTypeFilter.Add(type);
        WinRT.Interop.InitializeWithWindow.Initialize(picker, WindowService.Handle);
        return await picker.PickSingleFileAsync();
    }
}
