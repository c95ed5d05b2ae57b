using System.IO.Compression;
using Bills.Core;

namespace Bills.App;

/// <summary>Once-a-day safety net: a zip of the data folder.</summary>
public static class Backups
{
    /// <summary>
    /// Zip <paramref name="dataRoot"/> into <c>backups\bills-yyyyMMdd.zip</c> once per
    /// <paramref name="today"/>, keeping the newest 30 archives. Returns the date-stamp key to
    /// persist as <c>lastBackupDate</c>, or null when nothing was done (already backed up today, or
    /// the write failed — which must not take the app down).
    /// </summary>
    public static string? RunIfDue(string dataRoot, string backupsDir, DateOnly today,
        string? lastBackupDate, IAppLog log)
    {
        var key = today.ToString("yyyyMMdd");
        if (lastBackupDate == key) return null;

        try
        {
            Directory.CreateDirectory(backupsDir);
            var dest = Path.Combine(backupsDir, $"bills-{key}.zip");
            var tmp = dest + ".tmp";
            File.Delete(tmp);   // leftover from an earlier attempt that failed mid-zip

            // Open with FileShare.ReadWrite | FileShare.Delete — the running app may hold files open.
            using (var zip = ZipFile.Open(tmp, ZipArchiveMode.Create))
                foreach (var file in Directory.EnumerateFiles(dataRoot, "*", SearchOption.AllDirectories))
                {
                    if (file.EndsWith(".tmp", StringComparison.OrdinalIgnoreCase)) continue; // our own scratch files
                    var entry = zip.CreateEntry(Path.GetRelativePath(dataRoot, file).Replace('\\', '/'),
                        CompressionLevel.Optimal);
                    entry.LastWriteTime = File.GetLastWriteTime(file);
                    using var src = new FileStream(file, FileMode.Open, FileAccess.Read,
                        FileShare.ReadWrite | FileShare.Delete);
                    using var dst = entry.Open();
                    src.CopyTo(dst);
                }
            File.Move(tmp, dest, overwrite: true);   // a crash mid-zip never leaves a half archive named bills-*.zip

            // yyyyMMdd stamps sort ordinally; keep the 30 most recent, delete the rest.
            foreach (var old in Directory.EnumerateFiles(backupsDir, "bills-*.zip")
                                         .OrderByDescending(static f => Path.GetFileName(f), StringComparer.Ordinal)
                                         .Skip(30))
                File.Delete(old);

            log.Info($"Backup written: {dest}");
            return key;
        }
        catch (Exception ex)
        {
            log.Error("Backup failed", ex);
            return null;
        }
    }
}
