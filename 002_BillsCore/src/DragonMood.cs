namespace Bills.Core;

/// <summary>
/// The dragon, spelled out in words — for front-ends that need to say in text
/// what the image shows. The rules (and the wording) live here once so every
/// front-end agrees.
/// </summary>
public static class DragonMood
{
    /// <summary>How the dragon is feeling, and why, in one sentence.</summary>
    public static (Mood Mood, string Says) For(CycleSummary s)
    {
        if (s.Forecast is { Status: ForecastStatus.BeyondOverdraft } over)
            return (Mood.Worried, over.HasOverdraft
                ? $"Heads up: the forecast goes past your overdraft on {over.Lowest.Date.ToString("ddd d MMM", Money.Culture)}."
                : $"Heads up: the forecast goes below £0 on {over.Lowest.Date.ToString("ddd d MMM", Money.Culture)}.");
        if (s.Forecast is { Status: ForecastStatus.BelowZero } dip)
            return (Mood.Worried, $"Heads up: the forecast dips into your overdraft on {dip.Lowest.Date.ToString("ddd d MMM", Money.Culture)}.");
        if (s.LeftOver is < 0)
            return (Mood.Worried, "Heads up: this cycle's bills come to more than you've got.");
        var owed = s.Lines.Where(l => !l.IsBudget && !l.IsSetAside && l.DueDate is not null && l.Amount > 0).ToList();
        if (owed.Count > 0 && owed.All(l => l.Paid))
            return (Mood.Asleep, "Every bill this cycle is paid. The dragon's having a nap.");
        if (s.Balance is null)
            return (Mood.Happy, "Set your balance on the Money tab and the dragon will keep an eye on it.");
        int unpaid = owed.Count(l => !l.Paid);
        return (Mood.Happy, unpaid == 0
            ? "Looking good: you stay in credit this cycle."
            : $"Looking good: you stay in credit, with {unpaid} bill{(unpaid == 1 ? "" : "s")} still to pay.");
    }
}
