using System;
using Bills.Core.Data;
using Bills.Core.Services;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;

namespace Bills.App.Services;

public sealed class DataObserver : IDisposable
{
    private readonly Action _onChanged;
    private readonly bool _settings;
    private bool _queued;
    private bool _disposed;

    private DataObserver(Action onChanged, bool includeSettings)
    {
        _onChanged = onChanged;
        _settings = includeSettings;
        DataStore.Shared.Changed += OnChanged;
        if (_settings) SettingsStore.SettingsChanged += OnChanged;
    }

    /// <summary>Observe for a control, automatically stopping when it unloads.</summary>
    public static DataObserver Attach(FrameworkElement owner, Action onChanged,
        bool includeSettings = true)
    {
        var observer = new DataObserver(onChanged, includeSettings);
        owner.Unloaded += (_, _) => observer.Dispose();
        return observer;
    }

    /// <summary>Observe for a page; Dispose when you navigate away.</summary>
    public static DataObserver Create(Action onChanged, bool includeSettings = true) =>
        new(onChanged, includeSettings);

    private void OnChanged(object? sender, EventArgs e)
    {
        if (_disposed) return;
        // Dispatch unconditionally so only the UI thread mutates `_queued`, that
        // the callback always runs on the UI thread, and that nested changes
        // after Fire() re-enter the queue.
        WindowService.RunOnUi(() =>
        {
            if (_queued || _disposed) return;
            _queued = true;
            var queue = WindowService.DispatcherQueue;
            if (queue is null) { Fire(); return; }
            queue.TryEnqueue(Fire);
        });
    }

    private void Fire()
    {
        _queued = false;
        if (_disposed) return;  // stale queued pass dropped after Dispose
        try { _onChanged(); }
        catch (Exception ex) { AppLog.Error("DataObserver callback failed", ex); }
    }

    public void Dispose()
    {
        if (_disposed) return;
        _disposed = true;
        DataStore.Shared.Changed -= OnChanged;
        if (_settings) SettingsStore.SettingsChanged -= OnChanged;
    }
}
