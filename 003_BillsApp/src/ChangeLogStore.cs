using System.IO;
using Bills.Core;

namespace Bills.App;

/// <summary>
/// The change-log store: a OneDrive split-file log. Each device appends its own
/// changes-{device}.jsonl in the shared DataRoot/changes folder; readers merge every
/// changes-*.jsonl. Nothing in the store mutates committed transactions -- a "delete" is an
/// appended delete event.
///
/// OneDrive concurrency rule: one writer per file. Our own log is appended ONLY by this
/// device, and each event is written whole in one FileStream.Write + Flush. WHY direct
/// FileStream and not File.AppendAllText: a single line must reach the sync engine as a
/// single upload, and File.AppendAllText writes a UTF-8 BOM when the file doesn't yet exist.
///
/// Offline: probe DataRoot; unreachable -> read the local cache, queue own writes in the
/// local outbox, upload on recovery.
/// All file I/O is synchronous and meant for a background thread; UI code marshals.
/// </summary>
public sealed class ChangeLogStore : IEventStore
{
    private static readonly System.Text.UTF8Encoding Utf8 = new(false);
    private bool _checked;
    private readonly object _gate = new object();

    public ChangeLogStore(string dataRoot, string localRoot, string device, IAppLog? log = null)
    {
        DataRoot = dataRoot;
        LocalRoot = localRoot;
        Device = device;
        Log = log ?? NullLog.Instance;
    }

    public string DataRoot { get; }                       // OneDrive shared folder (Bills-data)
    public string LocalRoot { get; }                      // %LOCALAPPDATA%\Bills-<suffix>
    public string Device { get; }
    public IAppLog Log { get; }
    public string ChangesDir => Path.Combine(DataRoot, "changes");
    public string CacheDir => Path.Combine(LocalRoot, "cache");
    public string OutboxDir => Path.Combine(LocalRoot, "outbox");
    public string OutboxFile => Path.Combine(OutboxDir, "outbox.jsonl");
    public string OwnLogName => "changes-" + Device + ".jsonl";
    public string OwnSharePath => Path.Combine(ChangesDir, OwnLogName);
    public bool IsOnline { get; private set; }

    /// <summary>Probe whether the shared folder is reachable and creatable.
    /// If the data root is absent but its parent folder exists, create the folder
    /// structure; a missing parent (vanished drive) stays offline.</summary>
    public bool CheckShare()
    {
        try
        {
            _checked = true;
            if (!Directory.Exists(DataRoot))
            {
                // Autocreate the structure only while the parent folder is present.
                var parent = Path.GetDirectoryName(DataRoot.TrimEnd('\\', '/'));
                if (parent == null || !Directory.Exists(parent))
                    return IsOnline = false;
                Directory.CreateDirectory(DataRoot);
            }
            Directory.CreateDirectory(ChangesDir);
            return IsOnline = true;
        }
        catch (Exception)
        {
            return IsOnline = false;
        }
    }

    IReadOnlyList<ChangeEvent> IEventStore.LoadAll(bool probe) => LoadAll(probe);

    /// <summary>Read all committed events: every device's log + this device's local outbox.
    /// A share that turns unreadable mid-scan never breaks the load -- the local caches are
    /// served instead and the next refresh retries. A dead drive downgrades IsOnline.</summary>
    public List<ChangeEvent> LoadAll(bool probe = true)
    {
        lock (_gate)
        {
            var all = new List<ChangeEvent>();
            if (probe || !_checked ? CheckShare() : IsOnline)
            {
                try
                {
                    Directory.CreateDirectory(CacheDir);
                    foreach (var file in Directory.EnumerateFiles(ChangesDir, "changes-*.jsonl"))
                    {
                        var (evs, complete) = ReadLogFile(file);
                        all.AddRange(evs);
                        // Online -> refresh the local cache from the authoritative share copy.
                        // Written through a temp file and moved into place; the cache is always
                        // a complete-lines prefix of its share log (a partial tail write is
                        // never copied).
                        UpdateCache(Path.Combine(CacheDir, Path.GetFileName(file)), complete);
                    }
                }
                catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                {
                    // Share became unreadable mid-scan: fall back to the caches gathered below.
                    Log.Warn("Reading shared change logs failed, using cache: " + ex.Message);
                    IsOnline = false;
                    all.Clear();
                }
            }
            if (!IsOnline && Directory.Exists(CacheDir))
            {
                // Offline: serve the local caches of the devices' logs.
                foreach (var file in Directory.EnumerateFiles(CacheDir, "changes-*.jsonl"))
                    all.AddRange(ReadLogFile(file).events);
            }
            if (File.Exists(OutboxFile))
                all.AddRange(ReadLogFile(OutboxFile).events);      // our own not-yet-uploaded writes
            return all;
        }
    }

    private void UpdateCache(string cachePath, string completeText)
    {
        try
        {
            // Unchanged log (a size match -- our logs only grow) -> skip entirely; a refresh
            // with no other-device activity shouldn't rewrite every cache.
            if (File.Exists(cachePath) && new FileInfo(cachePath).Length == Utf8.GetByteCount(completeText))
                return;
            var temp = cachePath + ".tmp";
            File.WriteAllText(temp, completeText, Utf8);   // no-op UTF-8 encoder: no BOM
            File.Move(temp, cachePath, overwrite: true);
        }
        catch (Exception ex) { Log.Warn($"Cache update failed for {cachePath}: {ex.Message}"); }
    }

    /// <summary>Append one committed event. Online: into our own share log (then the local
    /// cache copy). Offline or share write failed: into the outbox for upload on recovery.
    /// Returns true when the event reached the shared log, false when it went to the outbox.</summary>
    public bool Append(ChangeEvent e)
    {
        lock (_gate)
        {
            var line = e.ToJsonLine();
            if (_checked ? IsOnline : CheckShare())
            {
                try
                {
                    AppendLine(OwnSharePath, line);
                    try { Directory.CreateDirectory(CacheDir); AppendLine(Path.Combine(CacheDir, OwnLogName), line); }
                    catch (Exception cacheEx) { Log.Warn("Cache append failed: " + cacheEx.Message); }
                    return true;
                }
                catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                {
                    // The share was reachable at probe time but the write failed: queue and drop
                    // to offline.
                    Log.Warn("Share append failed, queuing in outbox: " + ex.Message);
                    IsOnline = false;
                }
            }
            Directory.CreateDirectory(OutboxDir);
            AppendLine(OutboxFile, line);
            return false;
        }
    }

    /// <summary>Upload the outbox to the shared log once the share is reachable. Only outbox
    /// events whose Id is not already in the share log are copied (idempotent across the
    /// "wrote to share but outbox not yet deleted" crash window). Returns events uploaded.</summary>
    public int FlushOutbox(bool probe = true)
    {
        lock (_gate)
        {
            if (!File.Exists(OutboxFile) || !(probe ? CheckShare() : IsOnline)) return 0;
            try
            {
                var queued = ReadLogFile(OutboxFile).events;
                // Ids already in our share log.
                var existing = File.Exists(OwnSharePath)
                    ? ReadLogFile(OwnSharePath).events.Select(x => x.Id).ToHashSet()
                    : new HashSet<string>();
                int uploaded = 0;
                foreach (var e in queued.Where(p => existing.Add(p.Id)))
                {
                    AppendLine(OwnSharePath, e.ToJsonLine());
                    uploaded++;
                }
                File.Delete(OutboxFile);
                if (uploaded > 0) Log.Info($"Uploaded {uploaded} queued change(s) from the outbox");
                return uploaded;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                Log.Warn("Outbox upload failed: " + ex.Message);
                IsOnline = false;
                return 0;       // the outbox file is left intact for the next attempt
            }
        }
    }

    /// <summary>How many events are waiting to upload; 0 when the outbox is absent.</summary>
    public int OutboxCount
    {
        get
        {
            if (!File.Exists(OutboxFile)) return 0;
            return ReadLogFile(OutboxFile).events.Count;
        }
    }

    /// <summary>Read a change-log file tolerating a partial tail line: parses the
    /// complete (newline-terminated) lines; the torn bytes after the last newline are ignored.
    /// Also returns the complete-lines text (BOM excluded) so cache updates never copy a
    /// partial tail write into the local cache. FileShare read+write so OneDrive and
    /// concurrent appends do not block it. Malformed lines are skipped.</summary>
    public static (List<ChangeEvent> events, string complete) ReadLogFile(string path)
    {
        using var fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete);
        using var ms = new MemoryStream();
        fs.CopyTo(ms);
        var text = Utf8.GetString(ms.ToArray());
        if (text.Length > 0 && text[0] == '\uFEFF') text = text.Substring(1);
        var lastNl = text.LastIndexOf('\n');
        var complete = lastNl < 0 ? "" : text.Substring(0, lastNl + 1);
        var list = new List<ChangeEvent>();
        foreach (var line in complete.Split('\n'))
            if (ChangeEvent.TryParse(line.TrimEnd('\r'), out var e)) list.Add(e!);
        return (list, complete);
    }

    /// <summary>Append one newline-terminated line in a single write, preceding the line by a
    /// newline first when the file exists but does not end with one (a prior partial tail then
    /// stays a line of its own, skipped by readers, instead of gluing onto our line).</summary>
    public static void AppendLine(string path, string line)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(path)!);
        using var s = new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.Read);
        var prefix = "";
        if (s.Length > 0)
        {
            s.Seek(-1, SeekOrigin.End);
            if (s.ReadByte() != (byte)'\n') prefix = "\n";
        }
        s.Seek(0, SeekOrigin.End);
        var bytes = Utf8.GetBytes(prefix + line + "\n");
        s.Write(bytes, 0, bytes.Length);           // single Write = single sync-engine upload
        s.Flush(true);
    }
}
