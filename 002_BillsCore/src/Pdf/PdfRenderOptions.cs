using System.Reflection;
namespace Bills.Core.Pdf;

/// <summary>
/// Rendering switches passed from the host app into the PDF renderer.
/// </summary>
public sealed class PdfRenderOptions
{
    public string AppName { get; set; } = "Bills";

    /// <summary>
    /// Version shown in the document. When not set, the entry assembly's
    /// version is used.
    /// </summary>
    public string? AppVersionString { get; set; }

    /// <summary>
    /// Renders only the header part of the document. Default <see langword="false"/>.
    /// </summary>
    public bool HeaderOnly { get; set; }

    public string? Title { get; set; }

    internal string ResolvedVersion()
    {
        if (!string.IsNullOrWhiteSpace(AppVersionString)) return AppVersionString!;
        try
        {
            var entry = Assembly.GetEntryAssembly() ?? typeof(PdfRenderOptions).Assembly;
            var info = entry.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion;
            if (!string.IsNullOrWhiteSpace(info))
            {
                // Strip an optional "+build" suffix.
                var plus = info!.IndexOf('+');
                return plus > 0 ? info.Substring(0, plus) : info;
            }
            var version = entry.GetName().Version;
            if (version is not null)
                return $"{version.Major}.{version.Minor}.{Math.Max(version.Build, 0)}";
        }
        catch
        {
            // ignore — fall through to the conservative default
        }
        return "1.0";
    }
}
