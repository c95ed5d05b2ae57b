using System.Globalization;
using WinMedia = System.Windows.Media;

namespace Bills.App;

/// <summary>Small helpers shared by the views: input parsing, theme brushes and message boxes.</summary>
public static class Ui
{
    // Accepts a pound sign, thousands commas and spaces; the decimal point is
    // always a dot, whatever the Windows culture.
    public static bool TryMoney(string text, out decimal value)
    {
        value = 0;
        if (string.IsNullOrWhiteSpace(text))
        {
            return false;
        }
        var cleaned = text.Trim().Replace("£", "").Replace(",", "").Replace(" ", "");
        return decimal.TryParse(cleaned, NumberStyles.Number, CultureInfo.InvariantCulture, out value);
    }

    public static decimal? MoneyOrNull(string text) => TryMoney(text, out var v) ? v : null;

    public static bool TryDay(string text, out int? day)
    {
        day = null;
        if (string.IsNullOrWhiteSpace(text))
        {
            return true;
        }
        if (int.TryParse(text.Trim(), out var d) && d is >= 1 and <= 31)
        {
            day = d;
            return true;
        }
        return false;
    }

    public static string Plain(decimal v) => v.ToString("0.00", CultureInfo.InvariantCulture);
    public static string Plain(decimal? v) => v is { } x ? Plain(x) : "";

    /// <summary>
    /// A brush from the running app's own resources, so it follows the theme the
    /// app is showing. Looked up each time rather than captured. The fallback
    /// colour is used when the resource is not found.
    /// </summary>
    public static WinMedia.Brush Brush(string key, WinMedia.Color fallback)
        => (System.Windows.Application.Current.TryFindResource(key) as WinMedia.Brush)
           ?? new WinMedia.SolidColorBrush(fallback);

    public static WinMedia.Brush Critical => Brush("SystemFillColorCriticalBrush",
        WinMedia.Color.FromRgb(0xC4, 0x2B, 0x1C));
    public static WinMedia.Brush Caution => Brush("SystemFillColorCautionBrush",
        WinMedia.Color.FromRgb(0x9D, 0x5D, 0x00));
    public static WinMedia.Brush Success => Brush("SystemFillColorSuccessBrush",
        WinMedia.Color.FromRgb(0x0F, 0x7B, 0x0F));
    public static WinMedia.Brush Accent => Brush("AccentFillColorDefaultBrush",
        WinMedia.Color.FromRgb(0x00, 0x5F, 0xB8));
    public static WinMedia.Brush Neutral => Brush("TextFillColorSecondaryBrush",
        WinMedia.Color.FromRgb(0x60, 0x60, 0x60));
    public static WinMedia.Brush Text => Brush("TextFillColorPrimaryBrush", WinMedia.Colors.Black);

    // Dates are kept as DateOnly? (day precision on purpose) but WPF's DatePicker
    // speaks DateTime?, so views bridge here.
    public static DateTime? ToDateTime(DateOnly? d)
        => d is { } v ? v.ToDateTime(TimeOnly.MinValue) : null;

    public static DateOnly? ToDateOnly(DateTime? d)
        => d is { } v ? DateOnly.FromDateTime(v) : null;

    /// <summary>
    /// A warning message box captioned "Hoard", owned by the given window when
    /// there is one.
    /// </summary>
    public static void Warn(System.Windows.Window? owner, string message)
    {
        if (owner is not null)
        {
            _ = System.Windows.MessageBox.Show(owner, message, "Hoard",
                System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
        }
        else
        {
            _ = System.Windows.MessageBox.Show(message, "Hoard",
                System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
        }
    }

    public static bool Confirm(System.Windows.Window? owner, string message, string title = "Hoard")
        => (owner is null
               ? System.Windows.MessageBox.Show(message, title,
                   System.Windows.MessageBoxButton.YesNo,
                   System.Windows.MessageBoxImage.Question)
               : System.Windows.MessageBox.Show(owner, message, title,
                   System.Windows.MessageBoxButton.YesNo,
                   System.Windows.MessageBoxImage.Question)) == System.Windows.MessageBoxResult.Yes;
}

/// <summary>A coloured text chip, used for the status badges in the lists.</summary>
public sealed record BadgeVm(string Text, WinMedia.Brush Brush);
