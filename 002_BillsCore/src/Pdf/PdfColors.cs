/*
 * Holds the fixed RGB colours for the PDF renderer, per-invoice-state colour pairs for the status
 * pill and header text, and a parser that turns a hex string into an XColor. States not listed in
 * the switches get the same greys as Unpaid. Malformed hex yields the caller's fallback instead of
 * throwing.
 */
using Bills.Core.Models;
using PdfSharp.Drawing;
namespace Bills.Core.Pdf;

/// <summary>
/// Shared colour constants for the PDF renderer.
/// </summary>
public static class PdfColors
{
    public static readonly XColor Ink = XColor.FromArgb(20, 22, 26);        // #14161a
    public static readonly XColor Muted = XColor.FromArgb(122, 128, 138);   // #7a808a
    public static readonly XColor Hairline = XColor.FromArgb(224, 226, 232); // #e0e2e8
    public static readonly XColor Rule = XColor.FromArgb(160, 165, 175);    // #a0a5af

    public static readonly XColor SystemGray = XColor.FromArgb(142, 142, 147);
    public static readonly XColor SystemGray2 = XColor.FromArgb(174, 174, 178);
    public static readonly XColor SystemGray3 = XColor.FromArgb(199, 199, 204);

    public static readonly XColor Black = XColor.FromArgb(0, 0, 0);
    public static readonly XColor White = XColor.FromArgb(255, 255, 255);
    public static readonly XColor MinimalGrey = XColor.FromArgb(105, 105, 105);
    public static readonly XColor MinimalLine = XColor.FromArgb(30, 30, 30);

    public static readonly XColor DefaultAccent = XColor.FromArgb(14, 160, 110);

    /// <summary>State pill background.</summary>
    public static XColor PillBackground(InvoiceState state) => state switch
    {
        InvoiceState.Paid => XColor.FromArgb(220, 245, 232),
        InvoiceState.Unpaid => XColor.FromArgb(233, 234, 239),
        InvoiceState.Overdue => XColor.FromArgb(253, 228, 225),
        InvoiceState.Refunded => XColor.FromArgb(229, 237, 251),
        InvoiceState.Voided => XColor.FromArgb(239, 234, 247),
        _ => XColor.FromArgb(233, 234, 239),
    };

    /// <summary>State pill text.</summary>
    public static XColor PillText(InvoiceState state) => state switch
    {
        InvoiceState.Paid => XColor.FromArgb(10, 125, 85),
        InvoiceState.Unpaid => XColor.FromArgb(91, 96, 104),
        InvoiceState.Overdue => XColor.FromArgb(192, 58, 44),
        InvoiceState.Refunded => XColor.FromArgb(49, 89, 168),
        InvoiceState.Voided => XColor.FromArgb(106, 79, 163),
        _ => XColor.FromArgb(91, 96, 104),
    };

    /// <summary>Status text colour in header (same as pill text).</summary>
    public static XColor StatusText(InvoiceState state) => PillText(state);

    // Hex parsing for accent colours

    public static XColor FromHex(string? hex, XColor fallback)
    {
        // Null returns the fallback at once; a whitespace-only string trims to empty and is
        // rejected by the length check below.
        if (hex is null) return fallback;
        // Uppercasing comes before the prefix checks, so both "0x" and "0X" are stripped by the
        // ordinal "0X" comparison.
        var s = hex.Trim().ToUpperInvariant();
        if (s.StartsWith('#')) s = s[1..];
        else if (s.StartsWith("0X", StringComparison.Ordinal)) s = s[2..];
        // Three-digit shorthand doubles each digit, e.g. "#0a8" becomes "0A8" and then "00AA88".
        if (s.Length == 3) s = string.Concat(s.Select(c => new string(c, 2)));
        // The length check runs after expansion, so only 6 or 8 digits get through; a 4-digit
        // shorthand such as "0A8F" is rejected.
        if (s.Length != 6 && s.Length != 8) return fallback;

        var dynLen = 0;
        // Scans for the first non-hex character; any such character makes dynLen fall short of the
        // length and returns the fallback.
        for (; dynLen < s.Length && Uri.IsHexDigit(s[dynLen]); dynLen++) { }
        if (dynLen != s.Length) return fallback;

        if (!ulong.TryParse(
                s,
                System.Globalization.NumberStyles.AllowHexSpecifier,
                System.Globalization.CultureInfo.InvariantCulture,
                out var value))
            return fallback;

        // Eight digits are read as RRGGBBAA with alpha in the low byte, e.g. "FF000080" gives
        // r=255, g=0, b=0, a=128, passed alpha-first to FromArgb.
        if (s.Length == 8)
        {
            var r = (int)((value >> 24) & 0xFF);
            var g = (int)((value >> 16) & 0xFF);
            var b = (int)((value >> 8) & 0xFF);
            var a = (int)(value & 0xFF);
            return XColor.FromArgb(a, r, g, b); // RRGGBBAA
        }
        // Six digits give an opaque colour, e.g. "0EA06E" yields 14, 160, 110.
        var r6 = (int)((value >> 16) & 0xFF);
        var g6 = (int)((value >> 8) & 0xFF);
        var b6 = (int)(value & 0xFF);
        return XColor.FromArgb(r6, g6, b6);
    }
}
