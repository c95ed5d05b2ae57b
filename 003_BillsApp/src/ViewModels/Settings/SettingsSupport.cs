using System;
using System.IO;
using System.Reflection;

namespace Bills.App.ViewModels.Settings;

/// <summary>App identity / support links for the Help & Feedback page. Version/build resolve generically
/// at runtime so nothing here hardcodes a specific app version.</summary>
public static class SettingsSupport
{
    public const string Email = "support@invoice-helpdesk.example";

    /// <summary>The bundled privacy policy page shipped with the app.</summary>
    public static string PrivacyUrl => Path.Combine(AppContext.BaseDirectory, "Assets", "PrivacyPolicy.html");

    /// <summary>Microsoft Store product id for the Share app deeplink.</summary>
    public const string StoreProductId = "YOUR_STORE_PRODUCT_ID";

    public const string AppName = "Bills";

    /// <summary>Version part of the assembly (major.minor.build), e.g. "2.1.0".</summary>
    public static string Version
    {
        get
        {
            var (major, minor, build, _) = RawVersion();
            return $"{major}.{minor}.{build}";
        }
    }

    /// <summary>The revision part on its own, shown separately as the build number.</summary>
    public static string Build => RawVersion().r.ToString();

    /// <summary>OS line for support, in the form "Windows 10.0.18362".</summary>
    public static string OsVersion => $"Windows {Environment.OSVersion.Version.Major}.{Environment.OSVersion.Version.Minor}.{Environment.OSVersion.Version.Build}";

    /// <summary>The small grey subtitle under "Version" on Settings.</summary>
    public static string VersionSubtitle => $"Version: {Version} (Build: {Build})";

    /// <summary>Support blob appended to the support email (app/version/build/OS).</summary>
    public static string SupportString => $"{AppName} - Version: {Version} (Build: {Build}) \nOS: {OsVersion}";

    /// <summary>Pre-filled "Email support" subject: a random request number so each opened draft is
    /// distinguishable.</summary>
    public static string MailSubject() => $"Support Request #{Random.Shared.Next(10000, 100000)} - {AppName}";

    /// <summary>Pre-filled body: the support blob plus a placeholder line for the user's own question, with
    /// simple HTML tags that most mail clients render.</summary>
    public static string MailBody() => $"<small>Helpful Information: {SupportString}</small><br/><br/><i>[Please type your message here]</i>";

    /// <summary>A fully-encoded mailto: URI carrying the pre-filled subject and body.</summary>
    public static string MailtoUri() => $"mailto:{Email}?subject={Uri.EscapeDataString(MailSubject())}&body={Uri.EscapeDataString(MailBody())}";

    public static bool IsPackaged => false;

    private static (int major, int minor, int build, int r) RawVersion()
    {
        // Resolve the version from the entry assembly, falling back to 1.0.0.0.
        var asm = Assembly.GetEntryAssembly() ?? typeof(SettingsSupport).Assembly;
        var v = asm.GetName().Version ?? new Version(1, 0, 0, 0);
        return (v.Major, v.Minor, Math.Max(0, v.Build), Math.Max(0, v.Revision));
    }
}
