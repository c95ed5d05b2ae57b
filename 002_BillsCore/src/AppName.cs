namespace Bills.Core;

// The product is called "Hoard" in production. A development build carries a
// distinct bundle identifier — so it can be installed on a phone beside the real
// one — and needs a distinct name (for the launcher, the Keychain service, the
// .app bundle and the notification titles) or the two builds are indistinguishable
// on the home screen.
public static class AppName
{
    public const string Prod = "Hoard";
    public const string Dev = "Hoard Dev";

    public static string For(string environment) =>
        string.Equals(environment, "prod", System.StringComparison.OrdinalIgnoreCase) ? Prod : Dev;
}
