/*
 * Shows transient messages one at a time in a popup near the top of the host. It registers with
 * ToastService while loaded. Enqueue presents a request at once only when the host is idle and
 * otherwise queues it. A message ends when its one-shot timer fires or the user taps it:
 * DismissCurrent runs the exit animation, closes the popup and, if requests are waiting, starts a
 * 0.18 s gap timer before OnGapElapsed presents the next one. _current, _waitingForGap and
 * _running together decide whether the host is busy.
 */
using Microsoft.UI;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using Bills.App.DesignSystem;
using Bills.App.Services;

namespace Bills.App.Controls;

/// Single transient overlay. Messages queue FIFO.
public sealed partial class ToastHost : UserControl
{
    private const double GapSeconds = 0.18;
    private const double TopOffset = 40;
    private const double SideMargin = 16;
    private readonly Queue<ToastRequest> _queue = new();
    /// <summary>
    /// Null means no message is showing. DismissCurrent clears it before the exit animation starts,
    /// so this field alone does not mean the host is idle.
    /// </summary>
    private ToastRequest _current;
    /// <summary>
    /// Both timers are created on first use, do not repeat, and are reused for later messages.
    /// </summary>
    private DispatcherQueueTimer _dismissTimer;
    private DispatcherQueueTimer _gapTimer;
    /// <summary>
    /// The storyboard in progress. Only that board's own Completed handler sets this back to null.
    /// </summary>
    private Storyboard _running;
    private bool _waitingForGap;

    public ToastHost()
    {
        InitializeComponent();
        Loaded += (_, _) => ToastService.Attach(this);
        Unloaded += (_, _) => { ToastPopup.IsOpen = false; ToastService.Detach(this); };
        SizeChanged += (_, _) => Reposition();
        ToastBorder.SizeChanged += (_, _) => Reposition();
        // Theme repaint while a message is shown: brushes flip between light and dark resource sets.
        ActualThemeChanged += (_, _) => { if (_current != null) ApplyStyle(_current); };
    }

    internal void Enqueue(ToastRequest request)
    {
        // A request that arrives during an exit animation or a gap goes into the queue even when
        // nothing is shown, so every message keeps its place in order.
        if (_current == null && !_waitingForGap && _running == null && _queue.Count == 0) Present(request);
        else _queue.Enqueue(request);
    }

    // Motion sequence: exit → 180 ms gap → enter; FIFO.
    internal void DismissCurrent()
    {
        // Makes a second dismissal, such as a tap followed by the timer, do nothing.
        if (_current == null) return;
        _dismissTimer?.Stop();
        _current = null;
        Animate(show: false, completed: () =>
        {
            ToastPopup.IsOpen = false;
            // With an empty queue the host goes idle. _running is already null by this point, so
            // the next Enqueue presents directly.
            if (_queue.Count == 0) return;
            _waitingForGap = true;
            _gapTimer ??= CreateTimer(OnGapElapsed);
            _gapTimer.Interval = TimeSpan.FromSeconds(GapSeconds);
            _gapTimer.Start();
        });
    }

    private void OnGapElapsed()
    {
        _gapTimer?.Stop();
        _waitingForGap = false;
        // The guard keeps a message from being dequeued when something is already being shown.
        if (_current == null && _queue.Count > 0) Present(_queue.Dequeue());
    }

    private void Present(ToastRequest request)
    {
        _current = request;
        ApplyStyle(request);
        ToastTitle.Text = request.Title;
        ToastMessage.Text = request.Message ?? "";
        ToastMessage.Visibility = string.IsNullOrEmpty(request.Message) ? Visibility.Collapsed : Visibility.Visible;
        ToastIcon.Glyph = request.Glyph ?? GlyphFor(request.Style);
        // A custom glyph is drawn without the circular icon background.
        IconBackground.Visibility = request.Glyph == null ? Visibility.Visible : Visibility.Collapsed;
        AutomationProperties.SetName(ToastBorder,
            string.IsNullOrEmpty(request.Message) ? request.Title : $"{request.Title}, {request.Message}");
        // The popup stays closed while the width and offsets are set, and is reopened only after
        // Reposition has run.
        ToastPopup.IsOpen = false;
        // A host 400 wide gives min(460, 368) = 368. A host 272 wide or narrower keeps the full
        // 460.
        ToastBorder.MaxWidth = ActualWidth > 272 ? Math.Min(460, ActualWidth - 32) : 460;
        Reposition();
        ToastPopup.IsOpen = true;
        Animate(show: true);
        AnnounceToNarrator(request);
        _dismissTimer ??= CreateTimer(() => DismissCurrent());
        // The timer is stopped before its interval changes, so a reused timer starts its countdown
        // fresh. A duration of zero or less falls back to 2.6 s.
        _dismissTimer.Stop();
        _dismissTimer.Interval = TimeSpan.FromSeconds(request.DurationSeconds > 0 ? request.DurationSeconds : 2.6);
        _dismissTimer.Start();
    }

    private DispatcherQueueTimer CreateTimer(Action tick)
    {
        var timer = DispatcherQueue.CreateTimer();
        timer.IsRepeating = false;
        timer.Tick += (_, _) => tick();
        return timer;
    }

    private void Reposition()
    {
        var width = ToastBorder.ActualWidth;
        // Before the first layout pass the width is 0, so the border is measured against the host
        // width minus 32 to get a usable width.
        if (width <= 0)
        {
            ToastBorder.Measure(new Windows.Foundation.Size(Math.Max(0, ActualWidth - 32), double.PositiveInfinity));
            width = ToastBorder.DesiredSize.Width;
        }
        // Centers the toast but never closer than 16 to the left edge. Host 500 and toast 300 give
        // 100; host 500 and toast 490 give round(5) = 5, which is raised to 16.
        ToastPopup.HorizontalOffset = Math.Max(SideMargin, Math.Round((ActualWidth - width) / 2));
        ToastPopup.VerticalOffset = TopOffset;
    }

    private void AnnounceToNarrator(ToastRequest request)
    {
        try
        {
            // Reuses the existing automation peer, or creates one if the border has none yet.
            var peer = FrameworkElementAutomationPeer.FromElement(ToastBorder) ??
                       FrameworkElementAutomationPeer.CreatePeerForElement(ToastBorder);
            var text = string.IsNullOrEmpty(request.Message) ? request.Title : request.Title + ". " + request.Message;
            peer?.RaiseNotificationEvent(AutomationNotificationKind.Other,
                AutomationNotificationProcessing.ImportantMostRecent, text, "BillsToast");
        }
        catch { /* notification unavailable on this build; the toast still renders */ }
    }

    private void ApplyStyle(ToastRequest request)
    {
        // Dark and Error share the Error severity resource names.
        var severity = request.Style switch
        {
            ToastStyle.Success => "Success",
            ToastStyle.Warning => "Warning",
            ToastStyle.Error or ToastStyle.Dark => "Error",
            _ => "Informational",
        };
        // In high contrast only system window colors are used, and the severity tint is made
        // transparent.
        if (Ds.IsHighContrast)
        {
            ToastBorder.Background = Ds.Brush("SystemColorWindowColorBrush", this);
            ToastBorder.BorderBrush = Ds.Brush("SystemColorWindowTextColorBrush", this);
            SeverityLayer.Background = new SolidColorBrush(Colors.Transparent);
            ToastTitle.Foreground = Ds.Brush("SystemColorWindowTextColorBrush", this);
            ToastMessage.Foreground = Ds.Brush("SystemColorWindowTextColorBrush", this);
            IconBackground.Foreground = Ds.Brush("SystemColorWindowTextColorBrush", this);
            ToastIcon.Foreground = Ds.Brush("SystemColorWindowColorBrush", this);
            return;
        }
        // The default style gets the base-alt surface with no severity tint. Every other style
        // gets the tertiary surface with its InfoBar severity background.
        ToastBorder.Background = Pick(request.Style == default(ToastStyle)
            ? "SolidBackgroundFillColorBaseAltBrush" : "SolidBackgroundFillColorTertiaryBrush", "SolidBackgroundFillColorBaseBrush");
        ToastBorder.BorderBrush = Pick("SurfaceStrokeColorFlyoutBrush", "CardStrokeColorDefaultBrush");
        SeverityLayer.Background = request.Style == default(ToastStyle) ? new SolidColorBrush(Colors.Transparent)
            : Pick($"InfoBar{severity}SeverityBackgroundBrush", "CardBackgroundFillColorDefaultBrush");
        ToastTitle.Foreground = Ds.Brush("TextFillColorPrimaryBrush", this);
        ToastMessage.Foreground = Ds.Brush("TextFillColorSecondaryBrush", this);
        IconBackground.Foreground = Pick($"InfoBar{severity}SeverityIconBackground", FallbackIconKey(request.Style));
        // The default glyph is colored to contrast with the severity circle. A custom glyph has no
        // circle behind it, so it takes the severity color itself.
        ToastIcon.Foreground = request.Glyph == null
            ? Pick($"InfoBar{severity}SeverityIconForeground", "TextFillColorInverseBrush")
            : Pick($"InfoBar{severity}SeverityIconBackground", FallbackIconKey(request.Style));
    }

    private static string FallbackIconKey(ToastStyle style) => style switch
    {
        ToastStyle.Success => "SystemFillColorSuccessBrush",
        ToastStyle.Warning => "SystemFillColorCautionBrush",
        ToastStyle.Dark or ToastStyle.Error => "SystemFillColorCriticalBrush",
        _ => "AccentFillColorDefaultBrush",
    };

    /// <summary>
    /// Tries each key in order and returns the first resource that is a Brush. If none is, it
    /// returns a transparent brush.
    /// </summary>
    private Brush Pick(params string[] keys)
    {
        foreach (var key in keys)
            if (Ds.Resource(key, this) is Brush brush) return brush;
        return new SolidColorBrush(Colors.Transparent);
    }

    public static string GlyphFor(ToastStyle style) => style switch
    {
        ToastStyle.Dark => "\uF13D",
        ToastStyle.Success => "\uF13E",
        ToastStyle.Warning => "\uF13C",
        ToastStyle.Error => "\uF13D",
        _ => "\uF13F",
    };

    /// <summary>Enter: 250 ms fade and slide down from -16; exit: 167 ms fade and cubic ease-in slide back up.</summary>
    private void Animate(bool show, Action completed = null)
    {
        // Stops the previous board so two storyboards never drive the same opacity and offset.
        _running?.Stop();
        var duration = new Duration(TimeSpan.FromMilliseconds(show ? 250 : 167));
        EasingFunctionBase easing = show
            ? new ExponentialEase { Exponent = 7, EasingMode = EasingMode.EaseOut }
            : new CubicEase { EasingMode = EasingMode.EaseIn };
        // The exit fade starts from the current opacity, so dismissing during an enter animation
        // fades from where that animation stopped.
        var fade = new DoubleAnimation { From = show ? 0 : ToastBorder.Opacity, To = show ? 1 : 0, Duration = duration, EnableDependentAnimation = false };
        Storyboard.SetTarget(fade, ToastBorder);
        Storyboard.SetTargetProperty(fade, "Opacity");
        var slide = new DoubleAnimation { From = show ? -16 : 0, To = show ? 0 : -16, Duration = duration, EasingFunction = easing };
        Storyboard.SetTarget(slide, ToastTranslate);
        Storyboard.SetTargetProperty(slide, "Y");
        var board = new Storyboard();
        board.Children.Add(fade);
        board.Children.Add(slide);
        board.Completed += (_, _) =>
        {
            // A board that has been replaced must not clear the reference to the newer one.
            if (ReferenceEquals(_running, board)) _running = null;
            // Sets the final opacity and offset explicitly so they hold after the storyboard ends.
            ToastBorder.Opacity = show ? 1 : 0;
            ToastTranslate.Y = show ? 0 : -16;
            completed?.Invoke();
        };
        _running = board;
        board.Begin();
    }

    /// <summary>
    /// Marking the tap handled keeps it from reaching elements underneath.
    /// </summary>
    private void OnToastTapped(object sender, TappedRoutedEventArgs e) { e.Handled = true; DismissCurrent(); }
}
