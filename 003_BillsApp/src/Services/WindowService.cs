using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;

namespace Bills.App.Services;

/// <summary>The program's one window, for what needs it: the UI thread, dialogs' XamlRoot, and the
/// window handle that pickers, printing and sharing are tied to. Filled by the start.</summary>
public static class WindowService
{
    public static Window? MainWindow { get; private set; }

    public static DispatcherQueue? DispatcherQueue { get; private set; }

    public static IntPtr Handle => MainWindow is null ? IntPtr.Zero : WinRT.Interop.WindowNative.GetWindowHandle(MainWindow);

    public static XamlRoot? XamlRoot => MainWindow?.Content?.XamlRoot;

    public static void Attach(Window window)
    {
        MainWindow = window;
        DispatcherQueue = window.DispatcherQueue;
    }

    /// <summary>Runs on the UI thread: at once when already on it (or before there is a window), else queued.</summary>
    public static void RunOnUi(Action action)
    {
        var queue = DispatcherQueue;
        if (queue is null || queue.HasThreadAccess) action();
        else queue.TryEnqueue(() => action());
    }
}
