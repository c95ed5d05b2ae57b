/*
 * Option sets for font weight and text alignment in PDF output.
 */
using PdfSharp.Drawing;

namespace Bills.Core.Pdf;

public enum PdfWeight { UltraLight, Light, Regular, Medium, Semibold, Bold }

internal enum TextAlign { Left, Center, Right }
