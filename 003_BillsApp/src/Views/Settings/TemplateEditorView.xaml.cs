/*
 * The invoice template screen of Settings, over TemplateEditorViewModel: layout and font radio
 * buttons, the accent colour, show-or-hide switches, the PDF's labels and footer, and a live
 * preview of the company's latest invoice (or just the header when it has none), rendered again
 * whenever the draft changes. Labels are taken over when their box loses focus. Nothing is stored
 * until Save; Close hands back to the settings list.
 */
using Bills.App.Services;
using Bills.App.ViewModels.Settings;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace Bills.App.Views.Settings;

public sealed partial class TemplateEditorView : UserControl
{
    private int _renders;

    public TemplateEditorView(string companyGuid)
    {
        ViewModel = new TemplateEditorViewModel(companyGuid);
        InitializeComponent();
        FooterBox.Text = ViewModel.Footer.Value;
        ViewModel.DraftChanged += (_, _) => _ = RenderPreviewAsync();
        Loaded += (_, _) => _ = RenderPreviewAsync();
    }

    public TemplateEditorViewModel ViewModel { get; }

    /// <summary>The company whose invoices the template is for.</summary>
    public string CompanyName => ViewModel.Company.Name;

    /// <summary>The user closed the editor.</summary>
    public event EventHandler? Closed;

    private async Task RenderPreviewAsync()
    {
        var render = ++_renders;
        try
        {
            var template = ViewModel.Draft.Clone();
            var (pdf, caption) = await Task.Run(() => ViewModel.RenderPreview(template));
            var pages = await PdfPreviewService.RenderPageImagesAsync(pdf, 1.5);
            if (render != _renders) return;
            PreviewImage.Source = pages.FirstOrDefault()?.Image;
            PreviewCaption.Text = caption;
        }
        catch (Exception ex)
        {
            AppLog.Error("Template preview failed", ex);
            if (render == _renders) PreviewCaption.Text = "The preview couldn't be drawn.";
        }
    }

    private void OnLayoutClick(object sender, RoutedEventArgs e)
    {
        if ((sender as FrameworkElement)?.Tag is LayoutChoice choice) ViewModel.SelectLayout(choice.Kind);
    }

    private void OnFontClick(object sender, RoutedEventArgs e)
    {
        if ((sender as FrameworkElement)?.Tag is FontChoice choice) ViewModel.SelectFont(choice.Kind);
    }

    private void OnLabelLostFocus(object sender, RoutedEventArgs e)
    {
        if (sender is TextBox { DataContext: LabelField field } box && box.Text != field.Value) field.Commit(box.Text);
    }

    private void OnFooterLostFocus(object sender, RoutedEventArgs e)
    {
        if (FooterBox.Text != ViewModel.Footer.Value) ViewModel.Footer.Commit(FooterBox.Text);
    }

    private void OnSaveClick(object sender, RoutedEventArgs e)
    {
        if (ViewModel.Save())
        {
            ViewModel.Caption = "Saved. New invoices use this template.";
            ToastService.Success("Template saved", CompanyName);
        }
        else
        {
            ToastService.Error("Something went wrong", "The template couldn't be saved. Please try again.");
        }
    }

    private void OnResetClick(object sender, RoutedEventArgs e)
    {
        ViewModel.Reset();
        FooterBox.Text = ViewModel.Footer.Value;
    }

    private void OnCloseClick(object sender, RoutedEventArgs e) => Closed?.Invoke(this, EventArgs.Empty);
}
