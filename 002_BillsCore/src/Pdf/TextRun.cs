using PdfSharp.Drawing;
namespace Bills.Core.Pdf;

/// <summary>One styled span of text. Kern adds extra spacing between glyphs.</summary>
internal readonly record struct TextRun(
    string Text,
    XFont Font,
    XColor Color,
    double Kern = 0);
