using System.Text.Json;
using Bills.Core.Reports;

namespace Bills.Core.Services;

// Per-install preferences: which company the window is showing, the list sort
// bars and the main window's geometry, kept in one small JSON file.
public static class Preferences
{
    private static readonly JsonSerializerOptions Options = new()
    {
        WriteIndented = true,
        Converters = { new System.Text.Json.Serialization.JsonStringEnumConverter() }
    };

    public static string FilePath => Path.Combine(CoreContext.Store.DataFolder, "prefs.json");

    private static readonly object Gate = new();
    private static Data? _data;

    // Loaded lazily and then served from memory.
    private static Data Current
    {
        get
        {
            lock (Gate) return _data ??= Load();
        }
    }

    public static string? ActiveCompanyGuid
    {
        get => Current.ActiveCompanyGuid;
        set { Current.ActiveCompanyGuid = value; Save(); }
    }

    public static bool DemoMode
    {
        get => Current.DemoMode;
        set { Current.DemoMode = value; Save(); }
    }

    public static InvoiceSort InvoiceSort
    {
        get => Current.InvoiceSort;
        set { Current.InvoiceSort = value; Save(); }
    }

    public static bool GroupByMonth
    {
        get => Current.GroupByMonth;
        set { Current.GroupByMonth = value; Save(); }
    }

    public static ItemSort ItemSort
    {
        get => Current.ItemSort;
        set { Current.ItemSort = value; Save(); }
    }

    // The "Show Historic Items" list toggle.
    public static bool ShowHistoric
    {
        get => Current.ShowHistoric;
        set { Current.ShowHistoric = value; Save(); }
    }

    // The Reports window's selected range.
    public static ReportPeriod ReportPeriod
    {
        get => Current.ReportPeriod;
        set { Current.ReportPeriod = value; Save(); }
    }

    // Position/size of the main window.
    public static WindowBounds? WindowBounds
    {
        get => Current.WindowBounds;
        set { Current.WindowBounds = value; Save(); }
    }

    public static void Save()
    {
        lock (Gate)
        {
            var data = _data ?? (_data = Load());
            var path = FilePath;
            var tmp = path + ".tmp";
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path)!);
                File.WriteAllText(tmp, JsonSerializer.Serialize(data, Options));
                File.Move(tmp, path, overwrite: true);
            }
            // Preferences don't justify failing a sale or popping a dialog —
            // the sort just won't stick this time.
            catch (IOException) { }
            catch (UnauthorizedAccessException) { }
        }
    }

    // Forget the cached copy so the next read goes back to the file.
    public static void Reload()
    {
        lock (Gate) _data = null;
    }

    private static Data Load()
    {
        try
        {
            var path = FilePath;
            if (!File.Exists(path)) return new Data();
            return JsonSerializer.Deserialize<Data>(File.ReadAllText(path), Options) ?? new Data();
        }
        // Corrupt or unreadable prefs fall back to defaults instead of
        // blocking the app from launching.
        catch (Exception e) when (e is IOException or UnauthorizedAccessException
            or JsonException or NotSupportedException)
        {
            return new Data();
        }
    }

    private sealed class Data
    {
        public string? ActiveCompanyGuid { get; set; }
        public bool DemoMode { get; set; }
        public InvoiceSort InvoiceSort { get; set; }
        // Standalone toggle (distinct from the Date sort's ascending/descending),
        // overlaid on the active sort.
        public bool GroupByMonth { get; set; }
        public ItemSort ItemSort { get; set; }
        // A missing value means "off".
        public bool ShowHistoric { get; set; }
        public ReportPeriod ReportPeriod { get; set; } = ReportPeriod.AllTime;
        public WindowBounds? WindowBounds { get; set; }
    }
}

// Main-window geometry, top-left origin.
public sealed class WindowBounds
{
    public int X { get; set; }
    public int Y { get; set; }
    public int Width { get; set; }
    public int Height { get; set; }
    public bool IsMaximized { get; set; }
}
