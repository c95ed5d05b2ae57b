using Bills.App.DesignSystem;
using Bills.Core.Data;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;

namespace Bills.App.Controls;

/// <summary>
/// A round badge for a company, customer or item: its picture when there is one, else its
/// initials on its colour.
/// </summary>
public sealed partial class Avatar : UserControl
{
    public static readonly DependencyProperty SizeProperty =
        DependencyProperty.Register(nameof(Size), typeof(double), typeof(Avatar), new PropertyMetadata(32d, OnChanged));
    public static readonly DependencyProperty TextProperty =
        DependencyProperty.Register(nameof(Text), typeof(string), typeof(Avatar), new PropertyMetadata("", OnChanged));
    public static readonly DependencyProperty ColorHexProperty =
        DependencyProperty.Register(nameof(ColorHex), typeof(string), typeof(Avatar), new PropertyMetadata("", OnChanged));
    public static readonly DependencyProperty ImageBytesProperty =
        DependencyProperty.Register(nameof(ImageBytes), typeof(byte[]), typeof(Avatar), new PropertyMetadata(null, OnChanged));

    public Avatar()
    {
        InitializeComponent();
        Apply();
    }

    public double Size { get => (double)GetValue(SizeProperty); set => SetValue(SizeProperty, value); }
    public string Text { get => (string?)GetValue(TextProperty) ?? ""; set => SetValue(TextProperty, value); }
    public string ColorHex { get => (string?)GetValue(ColorHexProperty) ?? ""; set => SetValue(ColorHexProperty, value); }
    public byte[]? ImageBytes { get => (byte[]?)GetValue(ImageBytesProperty); set => SetValue(ImageBytesProperty, value); }

    /// <summary>Shows a company: its logo, else its initials on its brand colour.</summary>
    public void SetCompany(Company? company)
    {
        Text = company?.Initials ?? "?";
        ColorHex = company?.ColorHex ?? "";
        ImageBytes = company?.LogoData;
    }

    private static void OnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) => ((Avatar)d).Apply();

    private async void Apply()
    {
        Root.Width = Root.Height = Size;
        InitialsText.FontSize = Math.Max(8, Size * 0.4);
        InitialsText.Text = Text;
        Disc.Fill = new SolidColorBrush(Ds.Parse(ColorHex));

        var bytes = ImageBytes;
        if (bytes is not { Length: > 0 })
        {
            Photo.Visibility = Visibility.Collapsed;
            return;
        }
        try
        {
            using var stream = new MemoryStream(bytes);
            var bitmap = new BitmapImage();
            await bitmap.SetSourceAsync(stream.AsRandomAccessStream());
            if (!ReferenceEquals(bytes, ImageBytes)) return;
            Photo.Fill = new ImageBrush { ImageSource = bitmap, Stretch = Stretch.UniformToFill };
            Photo.Visibility = Visibility.Visible;
        }
        catch (Exception ex)
        {
            AppLog.Error("Avatar: cannot decode image", ex);
            Photo.Visibility = Visibility.Collapsed;
        }
    }
}
