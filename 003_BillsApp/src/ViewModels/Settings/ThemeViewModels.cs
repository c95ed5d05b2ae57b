using CommunityToolkit.Mvvm.ComponentModel;
using Bills.Core.Models;
using Bills.Core.Pdf;

namespace Bills.App.ViewModels.Settings;

/// <summary>
/// One selectable layout with its title and subtitle.
/// </summary>
public sealed partial class LayoutChoice : ObservableObject
{
    public LayoutChoice(InvoiceTemplate.LayoutKind kind) => Kind = kind;

    public InvoiceTemplate.LayoutKind Kind { get; }
    public string Title => InvoiceTemplate.Label(Kind);
    public string Subtitle => InvoiceTemplate.Subtitle(Kind);
    [ObservableProperty] private bool _isSelected;
}

/// <summary>One selectable PDF font.</summary>
public sealed partial class FontChoice : ObservableObject
{
    public FontChoice(InvoiceTemplate.FontKind kind) => Kind = kind;

    public InvoiceTemplate.FontKind Kind { get; }
    public string Title => InvoiceTemplate.Label(Kind);

    /// <summary>The real family, so each face previews in itself.</summary>
    public string FamilyName => PdfFonts.Family(Kind);

    [ObservableProperty] private bool _isSelected;
}
