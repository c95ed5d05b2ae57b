using Bills.Core;

namespace Bills.App;

/// <summary>
/// Writes to the local log folder, keeping two weeks of files, and mirrors
/// warnings and errors into a shared folder when one is available.
/// Files under {logs}/bills-YYYYMMDD.log.
/// </summary>
public sealed class FileLog : IAppLog
{
    private readonly object _gate = new();
    private readonly string _dir, _device;
    public Func<string?>? MirrorDir { get; set; }

    public FileLog(string dir, string device)
    {
        _dir = dir; _device = device;
        try
        {
            Directory.CreateDirectory(dir);
            foreach (var f in Directory.EnumerateFiles(dir, "bills-*.log"))
                if (File.GetLastWriteTime(f) < DateTime.Now.AddDays(-14)) File.Delete(f);
        }
        catch { /* logging must never stop the app */ }
    }

    public string CurrentFile => Path.Combine(_dir, $"bills-{DateTime.Now:yyyyMMdd}.log");

    public void Info(string message) => Write("INFO", message, mirror: false);
    public void Warn(string message) => Write("WARN", message, mirror: true);
    public void Error(string message, Exception? ex = null) => Write("ERROR", ex is null ? message : $"{message}: {ex}", mirror: true);

    private void Write(string level, string message, bool mirror)
    {
        var line = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} [{level}] {message}{Environment.NewLine}";
        lock (_gate)
        {
            try { File.AppendAllText(CurrentFile, line); } catch { }
            if (!mirror) return;
            try
            {
                // only mirror when the folder above the mirror folder already exists
                var dir = MirrorDir?.Invoke();
                if (dir is not null && Directory.Exists(Path.GetDirectoryName(dir)!))
                {
                    Directory.CreateDirectory(dir);
                    File.AppendAllText(Path.Combine(dir, _device + ".log"), line);
                }
            }
            catch { /* the local copy is still there */ }
        }
    }
}
