/*
 * Modal dialogs are built and shown here. ConfirmAsync, AlertAsync, ChooseAsync and PromptAsync
 * each get a dialog from Create, set its button labels and default button, and pass it to
 * ShowAsync. ShowAsync waits on a one-slot semaphore, so calls wait for the previous one instead
 * of overlapping. It then attaches the dialog to the main window's XamlRoot, applies the default
 * style and the window's current theme, and keeps IsDialogOpen true while the dialog is up.
 * Without a XamlRoot no dialog appears and the result is None, which the wrappers treat as a
 * cancel.
 */
using System.Threading;
using System.Threading.Tasks;
using Bills.App.DesignSystem;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace Bills.App.Services;

/// <summary>
/// Single gateway for modal dialogs. At most one <see cref="ContentDialog"/>
/// can be open at a time; routing every prompt through one semaphore-guarded
/// call site keeps it that way.
/// </summary>
public static class DialogService
{
    /// <summary>
    /// Initial and maximum count are both 1, so only one caller gets past WaitAsync until
    /// ShowAsync's finally block calls Release.
    /// </summary>
    private static readonly SemaphoreSlim Gate = new(1, 1);

    /// <summary>True while a dialog is open.</summary>
    public static bool IsDialogOpen { get; private set; }

    /// <summary>Two-button confirmation; destructive styling when requested.</summary>
    public static async Task<bool> ConfirmAsync(string title, string message,
        string primaryText, bool isDestructive = false, string cancelText = "Cancel")
    {
        var dialog = Create(title, message);
        dialog.PrimaryButtonText = primaryText;
        dialog.CloseButtonText = cancelText;
        // For destructive actions Close is the default button, so pressing Enter cancels instead
        // of confirming.
        dialog.DefaultButton = isDestructive ? ContentDialogButton.Close : ContentDialogButton.Primary;
        // If the style lookup returns null, the primary button keeps its normal style.
        if (isDestructive && Ds.Style("DsDestructiveButtonStyle") is { } destructive)
            dialog.PrimaryButtonStyle = destructive;

        // Secondary, Escape or None (for example when there is no XamlRoot) all give false.
        return await ShowAsync(dialog) == ContentDialogResult.Primary;
    }

    /// <summary>Single-button notice.</summary>
    public static async Task AlertAsync(string title, string message, string closeText = "OK")
    {
        var dialog = Create(title, message);
        dialog.CloseButtonText = closeText;
        dialog.DefaultButton = ContentDialogButton.Close;
        await ShowAsync(dialog);
    }

    /// <summary>Three-button choice with custom labels.</summary>
    public static Task<ContentDialogResult> ChooseAsync(string title, string message,
        string primaryText, string secondaryText, string cancelText = "Cancel")
    {
        var dialog = Create(title, message);
        dialog.PrimaryButtonText = primaryText;
        dialog.SecondaryButtonText = secondaryText;
        dialog.CloseButtonText = cancelText;
        dialog.DefaultButton = ContentDialogButton.Primary;
        return ShowAsync(dialog);
    }

    /// <summary>Single-line text prompt. Returns <c>null</c> when cancelled.</summary>
    public static async Task<string?> PromptAsync(string title, string message,
        string placeholder, string? initial, string primaryText, string cancelText = "Cancel")
    {
        // A null placeholder or initial value becomes an empty string.
        var box = new TextBox { PlaceholderText = placeholder ?? "", Text = initial ?? "", MinWidth = 280 };

        var content = new StackPanel { Spacing = 12 };
        if (!string.IsNullOrEmpty(message))
            content.Children.Add(new TextBlock { Text = message, TextWrapping = TextWrapping.Wrap });
        content.Children.Add(box);

        // Passing null stops Create from setting a TextBlock, because the message is placed in the
        // stack panel above the box instead.
        var dialog = Create(title, null);
        dialog.Content = content;
        dialog.PrimaryButtonText = primaryText;
        dialog.CloseButtonText = cancelText;
        dialog.DefaultButton = ContentDialogButton.Primary;
        // Focus is set once the dialog has opened, when the box is on screen; SelectAll makes
        // typing replace the initial text.
        dialog.Opened += (_, _) =>
        {
            box.Focus(FocusState.Programmatic);
            box.SelectAll();
        };

        // Confirming with an empty box returns "", not null; only a result other than Primary
        // gives null.
        return await ShowAsync(dialog) == ContentDialogResult.Primary ? box.Text : null;
    }

    /// <summary>
    /// The single place a dialog is shown. Everything else goes through this.
    /// </summary>
    public static async Task<ContentDialogResult> ShowAsync(ContentDialog dialog)
    {
        // Later callers wait here; the finally block below releases the slot on every exit from
        // the try.
        await Gate.WaitAsync();
        try
        {
            var xamlRoot = WindowService.XamlRoot;
            // This early return still runs the finally block, so the gate is released and
            // IsDialogOpen stays false.
            if (xamlRoot is null) return ContentDialogResult.None;

            dialog.XamlRoot = xamlRoot;
            // Only applied when the caller has not set a Style already.
            if (dialog.Style is null && Ds.Style("DefaultContentDialogStyle") is { } style)
                dialog.Style = style;
            // Copying the root's ActualTheme makes the dialog use the in-app theme rather than the
            // system one.
            if (WindowService.MainWindow?.Content is FrameworkElement root)
                dialog.RequestedTheme = root.ActualTheme;

            IsDialogOpen = true;
            return await dialog.ShowAsync();
        }
        finally
        {
            // Also runs if ShowAsync throws, so a failed dialog does not leave the gate held.
            IsDialogOpen = false;
            Gate.Release();
        }
    }

    private static ContentDialog Create(string title, string? message)
    {
        var dialog = new ContentDialog { Title = title };
        if (!string.IsNullOrEmpty(message))
            dialog.Content = new TextBlock { Text = message, TextWrapping = TextWrapping.Wrap };
        return dialog;
    }
}
