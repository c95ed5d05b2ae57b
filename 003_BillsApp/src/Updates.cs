using System.Security.Cryptography;
using Bills.Core;

namespace Bills.App;

/// <summary>What a release directory's <c>version.json</c> says. <see cref="Updates"/> reads and verifies it.</summary>
public sealed record ReleaseInfo(string Version, string Sha256, string? Notes);

/// <summary>
/// Reads a release directory's feed entry, compares versions, and stages a verified build
/// (<see cref="Sha256Of"/> against <see cref="ReleaseInfo.Sha256"/>) over the running exe.
/// </summary>
public static class Updates
{
    /// <summary>Null if the directory carries no usable feed entry. Does not verify the hash.</summary>
    public static ReleaseInfo? ReadRelease(string releaseDir)
    {
        var path = Path.Combine(releaseDir, "version.json");
        if (!File.Exists(path)) return null;
        try
        {
            var v = System.Text.Json.Nodes.JsonNode.Parse(File.ReadAllText(path));
            var version = J.Str(v?["version"]);
            var sha = J.Str(v?["sha256"]);
            return version is null || sha is null ? null : new ReleaseInfo(version, sha, J.Str(v?["notes"]));
        }
        catch (Exception ex) when (ex is System.Text.Json.JsonException or InvalidOperationException)
        {
            return null;
        }
    }

    /// <summary>Numeric comparison, so 2.0.10 beats 2.0.9 — and an unparseable candidate loses, never wins.</summary>
    public static bool IsNewer(string candidate, string current) =>
        Version.TryParse(candidate, out var c) && Version.TryParse(current, out var n)
        && Normalise(c) > Normalise(n);

    /// <summary>Version.Build/Revision are -1 when missing, so treat missing parts as 0 before comparing.</summary>
    private static Version Normalise(Version v) => new(v.Major, v.Minor, Math.Max(0, v.Build), Math.Max(0, v.Revision));

    public static string Sha256Of(string path)
    {
        using var fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
        return Convert.ToHexString(SHA256.HashData(fs));
    }

    /// <summary>
    /// Stage a downloaded release. The running exe can be renamed while running but not overwritten
    /// (Windows locks it), so we move it aside to <c>Bills.old.exe</c> and drop the new one into its
    /// place. <c>Bills.old.exe</c> is a single-slot copy of the previous version.
    /// </summary>
    public static bool TryStage(string releaseDir, string runningExe, ReleaseInfo info, IAppLog log)
    {
        var dir = Path.GetDirectoryName(runningExe)!;
        var staged = Path.Combine(dir, "Bills.new.exe");
        var backup = Path.Combine(dir, "Bills.old.exe");
        try
        {
            File.Copy(Path.Combine(releaseDir, "Bills.exe"), staged, overwrite: true);
            var hash = Sha256Of(staged);
            if (!hash.Equals(info.Sha256, StringComparison.OrdinalIgnoreCase))
            {
                log.Warn($"Update {info.Version} hash mismatch ({hash} vs {info.Sha256}); skipped");
                File.Delete(staged);
                return false;
            }
            if (File.Exists(backup)) File.Delete(backup);   // single-slot: only the latest previous version is kept
            File.Move(runningExe, backup);
            File.Move(staged, runningExe);
            log.Info($"Update {info.Version} staged");
            return true;
        }
        catch (Exception ex)
        {
            log.Warn($"Update failed: {ex.Message}");
            // Don't strand the user without an exe if we died between the two moves.
            try { if (!File.Exists(runningExe) && File.Exists(backup)) File.Move(backup, runningExe); } catch { }
            return false;
        }
    }
}
