/*
 * Holds one optional photo for a form as raw bytes, with a preview, an add/update label and a
 * remove button. Any change to ImageBytes runs the property callback, which decodes the bytes into
 * a bitmap asynchronously. Picked bytes pass through the optional Transform before being stored.
 * ImageChanged is raised by the pick and remove handlers, not by setting ImageBytes directly.
 */
using System;
using System.Threading.Tasks;
using Bills.App.Services;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media.Imaging;
using Windows.Storage.Streams;

namespace Bills.App.Controls;

public sealed partial class FormPhotoRow : UserControl
{
    /// <summary>
    /// Generation counter, so a decode that finishes late can tell a newer image has replaced it.
    /// </summary>
    private int _version;

    public FormPhotoRow() => InitializeComponent();

    public byte[]? ImageBytes
    {
        get => GetValue(ImageBytesProperty) as byte[];
        set => SetValue(ImageBytesProperty, value);
    }

    public Func<byte[], Task<byte[]?>>? Transform { get; set; }

    public event EventHandler<byte[]?>? ImageChanged;

    public static readonly DependencyProperty ImageBytesProperty =
        DependencyProperty.Register(nameof(ImageBytes), typeof(object), typeof(FormPhotoRow), new PropertyMetadata(null, OnImageChanged));

    private static void OnImageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) => ((FormPhotoRow)d).ShowAsync();

    private async Task ShowAsync()
    {
        // If bytes A are set and then bytes B before A decodes, A holds 1 while _version is 2, so
        // A's bitmap is dropped.
        int v = ++_version;
        var bytes = ImageBytes;
        // An empty array counts as no image, the same as null.
        bool has = bytes != null && bytes.Length > 0;
        PickText.Text = has ? "Update Photo" : "Add Photo";
        RemoveButton.Visibility = has ? Visibility.Visible : Visibility.Collapsed;
        if (!has)
        {
            Preview.Source = null;
            PreviewBorder.Visibility = Visibility.Collapsed;
            return;
        }
        try
        {
            var bmp = new BitmapImage();
            using var stream = new InMemoryRandomAccessStream();
            using (var writer = new DataWriter(stream.GetOutputStreamAt(0)))
            {
                writer.WriteBytes(bytes!);
                await writer.StoreAsync();
                await writer.FlushAsync();
                // Detaching keeps the stream open when the writer is disposed, so the bitmap can
                // still read it.
                writer.DetachStream();
            }
            stream.Seek(0);
            await bmp.SetSourceAsync(stream);
            if (v != _version) return;
            Preview.Source = bmp;
            PreviewBorder.Visibility = Visibility.Visible;
        }
        catch (Exception ex)
        {
            AppLog.Error("FormPhotoRow: cannot decode image", ex);
            // The same staleness check here keeps a late failure from blanking a newer preview.
            if (v != _version) return;
            Preview.Source = null;
            PreviewBorder.Visibility = Visibility.Collapsed;
        }
    }

    private async void OnPickClick(object sender, RoutedEventArgs e)
    {
        try
        {
            var bytes = await FileService.PickImageAsync();
            if (bytes == null) return;
            if (Transform != null)
            {
                // A null result from Transform cancels the pick and leaves the current image
                // unchanged.
                bytes = await Transform(bytes);
                if (bytes == null) return;
            }
            ImageBytes = bytes;
            ImageChanged?.Invoke(this, bytes);
        }
        catch (Exception ex) { AppLog.Error("FormPhotoRow: pick failed", ex); }
    }

    private void OnRemoveClick(object sender, RoutedEventArgs e)
    {
        // Clearing the property reruns ShowAsync, which hides the preview and the remove button.
        ImageBytes = null;
        ImageChanged?.Invoke(this, null);
    }
}
