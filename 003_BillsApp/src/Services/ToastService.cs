using Bills.App.Controls;
using Microsoft.UI.Xaml.Controls;

namespace Bills.App.Services;

/// <summary>A queued toast: title, message, style, optional glyph and display time.</summary>
public sealed record ToastRequest(string? Title, string? Message, ToastStyle Style, string? Glyph = null, double DurationSeconds = 2.6);

/// <summary>
/// Global toast entry point. <see cref="ToastHost"/> lives in the shell root's overlay layer
/// (ToastHost.xaml) and registers itself here, so every page shares one visible, animated
/// toast host independent of where the code lives.
/// </summary>
public static class ToastService
{
    private static ToastHost? _host;
    private static readonly Queue<ToastRequest> Pending = new();

    /// <summary>Shows a toast with the given title, message and style.</summary>
    public static void Show(string title, string? message = null, ToastStyle style = ToastStyle.Info)
        => Show(new ToastRequest(title, message, style));

    public static void Show(ToastRequest request)
    {
        WindowService.RunOnUi(() =>
        {
            if (_host is null) { Pending.Enqueue(request); return; }   // shell still booting; replayed in Attach
            _host.Enqueue(request);
        });
    }

    public static void Success(string title, string? message = null) => Show(title, message, ToastStyle.Success);
    public static void Error(string title, string? message = null) => Show(title, message, ToastStyle.Error);
    public static void Warning(string title, string? message = null) => Show(title, message, ToastStyle.Warning);
    public static void Info(string title, string? message = null) => Show(title, message, ToastStyle.Info);

    /// <summary>Black pill - validation nudges and quiet confirmations.</summary>
    public static void Validation(string title, string? message = null) => Show(title, message, ToastStyle.Dark);

    /// <summary>Dismisses the visible toast immediately.</summary>
    public static void Dismiss() => WindowService.RunOnUi(() => _host?.DismissCurrent());

    internal static void Attach(ToastHost host)
    {
        _host = host;
        while (Pending.Count > 0) host.Enqueue(Pending.Dequeue());
    }

    internal static void Detach(ToastHost host)
    {
        if (ReferenceEquals(_host, host)) _host = null;
    }
}
