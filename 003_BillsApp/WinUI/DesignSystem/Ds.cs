using Bills.Core.Models;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media;
using Windows.UI;

namespace Bills.App.DesignSystem;

/// <summary>
/// The design system's resources from code: brushes and styles by key (the Ds… keys of
/// DesignSystem.xaml and WinUI's own theme resources), looked up for the theme the element shows,
/// and the invoice status colours.
/// </summary>
public static class Ds
{
    public static bool IsHighContrast => new Windows.UI.ViewManagement.AccessibilitySettings().HighContrast;

    /// <summary>A resource by key for the element's theme; null when there is none.</summary>
    public static object? Resource(string key, FrameworkElement? element = null)
    {
        var theme = IsHighContrast ? "HighContrast" : element?.ActualTheme == ElementTheme.Dark ? "Dark" : "Light";
        if (Find(Application.Current.Resources, key, theme) is { } found) return found;
        return Application.Current.Resources.TryGetValue(key, out var value) ? value : null;
    }

    public static Brush Brush(string key, FrameworkElement? element = null) =>
        Resource(key, element) as Brush ?? new SolidColorBrush(Microsoft.UI.Colors.Gray);

    public static Style? Style(string key) => Resource(key) as Style;

    /// <summary>A status's text and dot colour: dark tones on a light page, light tones on a dark one.</summary>
    public static Brush StatusForeground(InvoiceState state, FrameworkElement element)
    {
        var (light, dark) = state.PillForeground();
        return new SolidColorBrush(Parse(element.ActualTheme == ElementTheme.Dark ? dark : light));
    }

    /// <summary>A status pill's fill; on a dark page the text colour, faint.</summary>
    public static Brush StatusBackground(InvoiceState state, FrameworkElement element)
    {
        if (element.ActualTheme != ElementTheme.Dark) return new SolidColorBrush(Parse(state.PillBackgroundLight()));
        var c = Parse(state.PillForeground().Dark);
        return new SolidColorBrush(Color.FromArgb(0x33, c.R, c.G, c.B));
    }

    /// <summary>"#RRGGBB" (or "#AARRGGBB") as a colour; grey when it isn't one.</summary>
    internal static Color Parse(string? hex)
    {
        var h = (hex ?? "").Trim().TrimStart('#');
        if (h.Length == 6) h = "FF" + h;
        return h.Length == 8 && uint.TryParse(h, System.Globalization.NumberStyles.HexNumber, null, out var v)
            ? Color.FromArgb((byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v)
            : Microsoft.UI.Colors.Gray;
    }

    private static object? Find(ResourceDictionary dictionary, string key, string theme)
    {
        if (dictionary.ThemeDictionaries.TryGetValue(theme, out var themed) && themed is ResourceDictionary t
            && t.TryGetValue(key, out var fromTheme)) return fromTheme;
        if (dictionary.TryGetValue(key, out var own)) return own;
        for (var i = dictionary.MergedDictionaries.Count - 1; i >= 0; i--)
            if (Find(dictionary.MergedDictionaries[i], key, theme) is { } merged) return merged;
        return null;
    }
}
