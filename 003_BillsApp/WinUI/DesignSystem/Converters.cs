using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;

namespace Bills.App.DesignSystem.Converters;

/// <summary>true → Visible, false → Collapsed; the other way round with <see cref="Invert"/>.</summary>
public sealed class BoolToVisibilityConverter : IValueConverter
{
    public bool Invert { get; set; }

    public object Convert(object value, Type targetType, object parameter, string language) =>
        (value is true) != Invert ? Visibility.Visible : Visibility.Collapsed;

    public object ConvertBack(object value, Type targetType, object parameter, string language) =>
        (value is Visibility.Visible) != Invert;
}
