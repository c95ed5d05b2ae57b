using System.Reflection;
using Bills.Core.Models;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
namespace Bills.Core.Pdf;

/// <summary>
/// Font <i>description</i> (family + weight/style). Actual font data is
/// served by the resolver below, so PDF output works without system font APIs.
/// </summary>
public static class PdfFonts
{
    public const string SegoeUi = "Segoe UI";
    public const string SegoeUiLight = "Segoe UI Light";
    public const string SegoeUiSemibold = "Segoe UI Semibold";
    public const string Georgia = "Georgia";

    private static readonly object Gate = new();
    private static bool _configured;
    private static readonly XPdfFontOptions PdfOptions = new XPdfFontOptions(
        PdfSharp.Pdf.PdfFontEncoding.Unicode);

    /// <summary>True once font configuration has run.</summary>
    public static bool IsConfigured
    {
        get
        {
            lock (Gate)
            {
                return _configured;
            }
        }
    }

    /// <summary>
    /// Idempotently enable Windows-font resolution for PDFSharp on Windows and
    /// otherwise defer to <see cref="BillsFontResolver"/>.
    /// </summary>
    public static void EnsureConfigured()
    {
        lock (Gate)
        {
            if (_configured) return;
            try
            {
                var prop = typeof(GlobalFontSettings).GetProperty(
                    "UseWindowsFontsUnderWindows",
                    BindingFlags.Public | BindingFlags.Static);
                if (prop is not null && prop.CanWrite && OperatingSystem.IsWindows())
                    prop.SetValue(null, true);
            }
            catch
            {
                // Resolver below remains the fallback.
            }

            try
            {
                // Respect an already-installed resolver rather than stomping it.
                if (GlobalFontSettings.FontResolver is null)
                    GlobalFontSettings.FontResolver = new BillsFontResolver();
            }
            catch
            {
                // The pre-installed resolver still satisfies PDFSharp.
            }

            _configured = true;
        }
    }

    public static string Family(InvoiceTemplate.FontKind kind) =>
        kind == InvoiceTemplate.FontKind.Serif ? Georgia : SegoeUi;

    /// <summary>Resolvable face name and whether PDFSharp should add synthetic
    /// bold. Medium/semibold/ultra-light ride on real registered faces.</summary>
    public static (string Name, bool SyntheticBold) Face(InvoiceTemplate.FontKind kind, PdfWeight weight)
    {
        if (kind == InvoiceTemplate.FontKind.Serif)
            return weight is PdfWeight.Bold or PdfWeight.Semibold
                ? (Georgia, true)
                : (Georgia, false);

        switch (weight)
        {
            case PdfWeight.UltraLight:
            case PdfWeight.Light:
                return (SegoeUiLight, false);
            case PdfWeight.Medium:
            case PdfWeight.Semibold:
                return (SegoeUiSemibold, false);
            case PdfWeight.Bold:
                return (SegoeUi, true);
            default:
                return (SegoeUi, false);
        }
    }

    public static XFont Font(InvoiceTemplate.FontKind kind, double size, PdfWeight weight)
    {
        EnsureConfigured();
        var (name, synthetic) = Face(kind, weight);
        var style = synthetic ? XFontStyleEx.Bold : XFontStyleEx.Regular;
        return new XFont(name, size, style, PdfOptions);
    }
}

/// <summary>
/// Serves font bytes from discovered font files and maps requested family
/// names onto whatever real faces are present.
/// </summary>
/// <remarks>
/// PDFSharp only renders embedded font data and fails when a face can't be
/// resolved, so every requested name must map to some real font on the host.
/// </remarks>
internal sealed class BillsFontResolver : IFontResolver, IFontResolverMarker
{
    private readonly object _gate = new();
    private readonly Dictionary<string, byte[]> _bytes = new(StringComparer.OrdinalIgnoreCase);
    private Dictionary<string, string>? _index;
    private List<string>? _envFiles;   // $BILLS_FONT_DIR faces

    private static IEnumerable<(string File, bool BoldFace)> Candidates(string familyName, bool bold)
    {
        var f = (familyName ?? "").Trim().ToLowerInvariant();
        if (f is "georgia" or "cambria" or "times new roman" or "times" or "serif"
            or "dejavu serif" or "liberation serif")
        {
            if (!bold)
                return WithBoldFlag(SerifRegular, false).Concat(WithBoldFlag(SansRegular, false));
            return WithBoldFlag(SerifBold, true).Concat(WithBoldFlag(SerifRegular, false))
                   .Concat(WithBoldFlag(SansBold, true));
        }

        if (f is "segoe ui light" or "segoe ui semilight")
        {
            if (!bold)
                return WithBoldFlag(SansLight, false).Concat(WithBoldFlag(SansRegular, false));
            return WithBoldFlag(SansBold, true).Concat(WithBoldFlag(SansRegular, false));
        }
        if (f is "segoe ui semibold")
        {
            if (!bold)
                return WithBoldFlag(SansSemibold, false).Concat(WithBoldFlag(SansBold, false))
                       .Concat(WithBoldFlag(SansRegular, false));
            return WithBoldFlag(SansBold, true).Concat(WithBoldFlag(SansRegular, false));
        }

        return bold
            ? WithBoldFlag(SansBold, true).Concat(WithBoldFlag(SansRegular, false))
            : WithBoldFlag(SansRegular, false);
    }

    public PdfSharp.Fonts.FontResolverInfo? ResolveTypeface(string familyName, bool isBold, bool isItalic)
    {
        try
        {
            lock (_gate)
            {
                EnsureIndex();
                // Never return a typeface we can't serve bytes for: that surfaces
                // as an opaque resolution failure deep inside PDFsharp.
                foreach (var (file, boldFace) in Candidates(familyName, isBold))
                {
                    if (TryLoad(file, out var path))
                        return new FontResolverInfo(FaceKey(path), isBold && !boldFace, isItalic);
                }

                // Last resorts before handing back nothing: an explicit override,
                // then any real sans, and only then any face at all — a
                // wrong-script font beats a crashed report.
                var env = _envFiles?.FirstOrDefault(TryLoadPath);
                var sans = env is null
                    ? _index!.Values.FirstOrDefault(p =>
                        (Path.GetFileName(p).Contains("arial", StringComparison.OrdinalIgnoreCase)
                         || Path.GetFileName(p).Contains("dejavusans", StringComparison.OrdinalIgnoreCase))
                        && TryLoadPath(p))
                    : null;
                var any = env ?? sans ?? _index!.Values.FirstOrDefault(TryLoadPath);
                return any is not null
                    ? new FontResolverInfo(FaceKey(any), isBold, isItalic)
                    : null;
            }
        }
        catch
        {
            // Returning null lets PDFSharp fall back to defaults.
        }
        return null;
    }

    public byte[]? GetFont(string faceName)
    {
        try
        {
            lock (_gate)
            {
                if (_bytes.TryGetValue(faceName, out var cached)) return cached;
                EnsureIndex();
                if (_index!.TryGetValue(faceName, out var path) && TryLoadPath(path))
                    return _bytes[faceName];
            }
        }
        catch
        {
            // Missing font data breaks rendering only for the affected text run.
        }
        return null;
    }

    // Keyed by the file's last path component so the faces served by GetFont
    // are exactly the ones ResolveTypeface names.
    private static string FaceKey(string path) => Path.GetFileName(path);

    private bool TryLoad(string fileName, out string path)
    {
        path = "";
        if (_index!.TryGetValue(fileName, out var p) && TryLoadPath(p))
        {
            path = p;
            return true;
        }
        return false;
    }

    private bool TryLoadPath(string path)
    {
        var key = FaceKey(path);
        if (_bytes.ContainsKey(key)) return true;
        try
        {
            var b = File.ReadAllBytes(path);
            if (b.Length == 0) return false;
            _bytes[key] = b;
            return true;
        }
        catch
        {
            return false;
        }
    }

    private static readonly string[] SansRegular =
        ["segoeui.ttf", "arial.ttf", "DejaVuSans.ttf", "LiberationSans-Regular.ttf", "NotoSans-Regular.ttf",
         "verdana.ttf", "Verdana.ttf"];

    private static readonly string[] SansBold =
        ["segoeuib.ttf", "arialbd.ttf", "Arial Bold.ttf", "DejaVuSans-Bold.ttf", "LiberationSans-Bold.ttf", "NotoSans-Bold.ttf",
         "verdanab.ttf", "Verdana Bold.ttf"];
    private static readonly string[] SansLight =
        ["segoeuil.ttf", "segoeuisl.ttf", "NotoSans-Light.ttf"];
    private static readonly string[] SansSemibold =
        ["seguisb.ttf", "NotoSans-SemiBold.ttf"];
    private static readonly string[] SerifRegular =
        ["georgia.ttf", "Georgia.ttf", "times.ttf", "Times New Roman.ttf", "DejaVuSerif.ttf", "LiberationSerif-Regular.ttf", "NotoSerif-Regular.ttf"];
    private static readonly string[] SerifBold =
        ["georgiab.ttf", "Georgia Bold.ttf", "timesbd.ttf", "Times New Roman Bold.ttf", "DejaVuSerif-Bold.ttf", "LiberationSerif-Bold.ttf", "NotoSerif-Bold.ttf"];

    internal static IEnumerable<(string, bool)> WithBoldFlag(IEnumerable<string> files, bool boldFace) =>
        files.Select(f => (f, boldFace));

    // -------------------------------------------------------------------
    // Discovery
    // -------------------------------------------------------------------

    /// <summary>Filename (case-insensitive) → path for every usable font found
    /// on the host. <c>$BILLS_FONT_DIR</c> faces are also kept apart as an
    /// explicit operator preference.</summary>
    private void EnsureIndex()
    {
        if (_index is not null) return;
        var index = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        // BILLS_FONT_DIR runs ahead of discovery: an operator who names a
        // directory is stating that those faces should render. Its faces are
        // remembered apart (_envFiles) so a name miss hands them out ahead of
        // every discovered candidate.
        var envFiles = new List<string>();
        foreach (var d in (Environment.GetEnvironmentVariable("BILLS_FONT_DIR") ?? "")
                     .Split(Path.PathSeparator, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
            foreach (var f in TtfFiles(d))
            {
                envFiles.Add(f);
                index.TryAdd(Path.GetFileName(f), f);
            }
        envFiles.Sort(StringComparer.OrdinalIgnoreCase);

        foreach (var d in SystemFontDirectories())
            foreach (var f in TtfFiles(d))
                index.TryAdd(Path.GetFileName(f), f);

        _index = index;
        _envFiles = envFiles;
    }

    private static IEnumerable<string> SystemFontDirectories()
    {
        var dirs = new List<string>();
        void Add(string? d)
        {
            if (!string.IsNullOrWhiteSpace(d)) dirs.Add(d);
        }

        // Fonts shipped next to the application.
        try { Add(Path.Combine(AppContext.BaseDirectory, "Fonts")); } catch { }

        try { Add(Environment.GetFolderPath(Environment.SpecialFolder.Fonts)); } catch { }

        var windir = Environment.GetEnvironmentVariable("WINDIR");
        if (!string.IsNullOrWhiteSpace(windir))
            Add(Path.Combine(windir, "Fonts"));

        // User-scoped installs are not visible to SpecialFolder.Fonts.
        try
        {
            var local = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            if (local != "")
                Add(Path.Combine(local, "Microsoft", "Windows", "Fonts"));
        }
        catch { }

        // Non-Windows coverage.
        var home = "";
        try { home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile); } catch { }
        Add("/usr/share/fonts");
        Add("/usr/local/share/fonts");
        if (home != "")
        {
            Add(Path.Combine(home, ".fonts"));             // legacy XDG location
            Add(Path.Combine(home, ".local", "share", "fonts"));
        }
        Add("/System/Library/Fonts/Supplemental");
        Add("/System/Library/Fonts");
        Add("/Library/Fonts");
        if (home != "")
            Add(Path.Combine(home, "Library", "Fonts"));

        return dirs.Distinct(StringComparer.OrdinalIgnoreCase);
    }

    private static IEnumerable<string> TtfFiles(string dir)
    {
        try
        {
            if (!Directory.Exists(dir)) return [];
            var options = new EnumerationOptions { RecurseSubdirectories = true, IgnoreInaccessible = true, MatchCasing = MatchCasing.CaseInsensitive };
            return Directory.EnumerateFiles(dir, "*.ttf", options).ToList();
        }
        catch
        {
            return [];
        }
    }
}
