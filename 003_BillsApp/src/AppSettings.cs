using System.Text.Json.Serialization;
using Bills.Core;

namespace Bills.App;

/// <summary>
/// Per-PC settings: which user this is, where data lives, reminder preferences.
/// The host PC keeps its data in a local folder; other PCs default to the
/// host's share.
/// </summary>
public sealed class AppSettings
{
    private static readonly System.Text.Json.JsonSerializerOptions Options = new() { WriteIndented = true, DefaultIgnoreCondition = System.Text.Json.Serialization.JsonIgnoreCondition.WhenWritingNull };

    public string? User { get; set; }
    public string? DataRoot { get; set; }
    public int ReminderLeadDays { get; set; } = 2;
    public bool RemindersMuted { get; set; }
    public bool WizardCompleted { get; set; }
    public int WizardStep { get; set; }
    public bool StartWithWindows { get; set; } = true;
    public DateOnly? FirstRun { get; set; }
    public string HostDevice { get; set; } = "ZALNENEX-HPC";
    public int MonthsAheadCount { get; set; } = 4;
    public string? LastBackupDate { get; set; }
    public string? NotesShownForVersion { get; set; }
    public DateTime? LastUpdateCheckUtc { get; set; }
    // What-if scenarios: hypothetical bills kept on this PC only
    public List<WhatIfItem> WhatIfItems { get; set; } = new();
    public string? CloudHousehold { get; set; }
    public string? DeviceName { get; set; }
    public bool HideReminderDetails { get; set; }


    /// <summary>Data folder location on the host PC.</summary>
    public const string HostLocalRoot = @"D:\zalnenex\OneDrive\Documents\Claude Projects\Apps\Bills";
    /// <summary>The host's network share, used by the other PCs.</summary>
    public const string ShareRoot = @"\\ZALNENEX-HPC\Apps\Bills";
    public const string DefaultHost = "ZALNENEX-HPC";

    public static string DefaultDataRoot(string machineName) =>
        machineName.Equals(DefaultHost, StringComparison.OrdinalIgnoreCase)
            ? Path.Combine(HostLocalRoot, "data")
            : Path.Combine(ShareRoot, "data");

    public string EffectiveDataRoot(string machineName) => !string.IsNullOrWhiteSpace(DataRoot) ? DataRoot! : DefaultDataRoot(machineName);
    public string AppRoot(string machineName) => Path.GetDirectoryName(EffectiveDataRoot(machineName).TrimEnd('\\', '/'))!;

    public static AppSettings Load(string path)
    {
        try { if (File.Exists(path)) return System.Text.Json.JsonSerializer.Deserialize<AppSettings>(File.ReadAllText(path), Options) ?? new(); } catch (FileNotFoundException) { }
        return new();
    }

    public void Save(string path)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(path)!);
        var tmp = path + ".tmp";
        File.WriteAllText(tmp, System.Text.Json.JsonSerializer.Serialize(this, Options));
        File.Move(tmp, path, overwrite: true);
    }
}

/// <summary>Which reminders have already been raised, so a reminder fires once not every time the app starts today. Append-only text file.</summary>
public sealed class ReminderLedger
{
    public HashSet<string> Sent { get; } = new(StringComparer.Ordinal);
    private readonly string _path;
    public ReminderLedger(string path)
    {
        _path = path;
        try { if (File.Exists(path)) foreach (var line in File.ReadAllLines(path)) if (line.Length > 0) Sent.Add(line); } catch { }
    }
    public void MarkSent(IEnumerable<string> keys)
    {
        var added = keys.Where(Sent.Add).ToList();
        if (added.Count == 0) return;
        try { Directory.CreateDirectory(Path.GetDirectoryName(_path)!); File.AppendAllLines(_path, added); } catch { }
    }
}
