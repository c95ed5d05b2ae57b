namespace Bills.Core;

/// <summary>
/// Rules for the two ways Bills ships, and the tiny bit of behaviour that has to
/// differ between them. Kept here, portable, so the rules are testable — the
/// desktop shell only supplies the build setting and whether the process is
/// actually running out of a package.
/// </summary>
public static class Distribution
{
    /// <summary>
    /// Where this Store build is listed — empty until the listing is submitted.
    /// "Get it on the Store" actions show only once it's non-empty.
    /// </summary>
    public const string StoreUrl = "";

    /// <summary>What the About screen says a Store build does about updates.</summary>
    public const string StoreUpdatesText = "Updates come from the Microsoft Store.";

    /// <summary>Whether there's a Store page to send people to yet.</summary>
    public static bool HasStoreListing => StoreUrl.Length > 0;

    /// <summary>
    /// Which distribution this is. A packaged process is a Store build regardless
    /// of the build setting; otherwise the setting "Store" (any case) picks the
    /// Store channel and anything else the direct one.
    /// </summary>
    public static AppChannel Resolve(string? buildSetting, bool runningFromPackage)
        => runningFromPackage || string.Equals(buildSetting?.Trim(), "Store", StringComparison.OrdinalIgnoreCase)
            ? AppChannel.Store
            : AppChannel.Direct;

    /// <summary>True where this copy was made by downloading the installer.</summary>
    public static bool SelfInstalls(AppChannel c) => c == AppChannel.Direct;

    /// <summary>
    /// True where this copy checks for a build newer than itself.
    /// A Store build is never handed a replacement — the Store does that.
    /// </summary>
    public static bool SelfUpdates(AppChannel c) => c == AppChannel.Direct;

    /// <summary>
    /// True where login registration writes the per-user Run key rather than a
    /// start-up task.
    /// </summary>
    public static bool UsesRunKey(AppChannel c) => c == AppChannel.Direct;

    /// <summary>
    /// The platform label a feedback item is posted under —
    /// "windows" on a direct build, "windows-store" from the Store.
    /// </summary>
    public static string FeedbackPlatform(AppChannel c)
        => c == AppChannel.Store ? "windows-store" : "windows";

    /// <summary>
    /// The build's own account of how it was distributed, as worded on the
    /// About screen.
    /// </summary>
    public static string Label(AppChannel c)
        => c == AppChannel.Store ? "Microsoft Store" : "direct download";

    /// <summary>
    /// The four-part version the MSIX manifest needs from a three-number app version.
    /// </summary>
    public static string PackageVersion(string appVersion)
    {
        string[] parts = (appVersion ?? "").Trim().Split('.');
        if (parts.Length != 3)
            throw new FormatException($"App version '{appVersion}' must be three numbers, e.g. 2.0.9.");
        var n = new int[3];
        for (int i = 0; i < 3; i++)
            if (parts[i].Length == 0 || !parts[i].All(char.IsAsciiDigit)
                || !int.TryParse(parts[i], System.Globalization.NumberStyles.None,
                       System.Globalization.CultureInfo.InvariantCulture, out n[i]) || n[i] > 65535)
                throw new FormatException($"App version '{appVersion}' must be three numbers from 0 to 65535.");
        if (n[0] < 1)
            throw new FormatException($"App version '{appVersion}' must start at 1 or more for the Store.");
        return $"{n[0]}.{n[1]}.{n[2]}.0";
    }
}
