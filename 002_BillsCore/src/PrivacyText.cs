namespace Bills.Core;

/// <summary>What the app stores, together with the one unavoidable caveat: the person running
/// the service can still reach the data.</summary>
public static class PrivacyText
{
    public const string Title = "What Hoard stores";
    public const string Body =
        "Hoard stores what you type in: bills, amounts, dates, your balance and notes. " +
        "It never asks for bank logins or account numbers. Your data is encrypted when it's sent and when it's " +
        "stored, and only people in your household can see it in the app. Only the Hoard service itself can " +
        "read the stored data; giving anyone else access, including the person who runs Hoard, is logged and " +
        "sets off an alert. As with any online service, the person running it could still technically reach " +
        "the data. You can export your data at any time.";
}
