using Bills.Core.Data;

namespace Bills.App;

/// <summary>The invoicing program's log: a line per entry in log.txt beside its data (and the debugger's output).</summary>
public static class AppLog
{
    private static readonly object Gate = new();

    public static string FilePath => Path.Combine(DataStore.Shared.DataFolder, "log.txt");

    public static void Info(string message) => Write("INFO", message);

    public static void Error(string message, Exception? ex = null) => Write("ERROR", ex is null ? message : $"{message}: {ex}");

    private static void Write(string level, string message)
    {
        var line = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} {level} {message}{Environment.NewLine}";
        System.Diagnostics.Debug.Write(line);
        try
        {
            lock (Gate) File.AppendAllText(FilePath, line);
        }
        catch (IOException)
        {
            // A log that can't be written must not take the program down.
        }
    }
}
