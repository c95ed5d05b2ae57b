using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Input;
using Windows.System;

namespace Bills.App.Services;

/// <summary>
/// Keyboard shortcuts, every one bound through <see cref="KeyboardAccelerator"/> on the shell - the
/// native, reliable way in WinUI. Window-wide accelerators fire regardless of focus, so they are
/// registered once on the shell content root and routed through NavigationService.
/// </summary>
public static class ShortcutService
{
    public const VirtualKey Comma = (VirtualKey)188;
    public const VirtualKey OpenBracket = (VirtualKey)219;
    public const VirtualKey CloseBracket = (VirtualKey)221;

    /// <summary>Registers the application's shortcuts on the given root element.</summary>
    public static void Register(UIElement root)
    {
        root.KeyboardAcceleratorPlacementMode = KeyboardAcceleratorPlacementMode.Hidden;

        Add(root, VirtualKey.Number1, VirtualKeyModifiers.Control, () => NavigationService.GoTo(AppSection.Invoices));
        Add(root, VirtualKey.Number2, VirtualKeyModifiers.Control, () => NavigationService.GoTo(AppSection.Items));
        Add(root, VirtualKey.Number3, VirtualKeyModifiers.Control, () => NavigationService.GoTo(AppSection.Customers));
        Add(root, VirtualKey.Number4, VirtualKeyModifiers.Control, () => NavigationService.GoTo(AppSection.Reports));
        Add(root, VirtualKey.Number5, VirtualKeyModifiers.Control, () => NavigationService.OpenSettings());
        Add(root, Comma, VirtualKeyModifiers.Control, () => NavigationService.OpenSettings());
        Add(root, VirtualKey.N, VirtualKeyModifiers.Control, NavigationService.RunNewInCurrentSection);
        Add(root, VirtualKey.N, VirtualKeyModifiers.Control | VirtualKeyModifiers.Shift, () => NavigationService.NewCustomer());
        Add(root, VirtualKey.N, VirtualKeyModifiers.Control | VirtualKeyModifiers.Menu, () => NavigationService.NewItem());
        Add(root, VirtualKey.F, VirtualKeyModifiers.Control, () => NavigationService.FocusSearch());
        Add(root, OpenBracket, VirtualKeyModifiers.Control, () => NavigationService.GoBack());
    }

    /// <summary>Adds a keyboard accelerator that runs the action unless a dialog is already open.</summary>
    public static KeyboardAccelerator Add(UIElement element, VirtualKey key, VirtualKeyModifiers modifiers,
        Action action, bool whenDialogOpen = false)
    {
        var accelerator = new KeyboardAccelerator { Key = key, Modifiers = modifiers };
        accelerator.Invoked += (_, args) =>
        {
            if (!whenDialogOpen && DialogService.IsDialogOpen) return;
            args.Handled = true;
            action();
        };
        element.KeyboardAccelerators.Add(accelerator);
        return accelerator;
    }
}
