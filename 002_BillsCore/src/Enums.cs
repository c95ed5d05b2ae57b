namespace Bills.Core;

[Flags]
public enum Badges
{
    None = 0,
    Overdue = 1,
    DueSoon = 2,
    BeforeLaterPay = 4,
    /// <summary>Old name, kept so existing stores and builds already shipped still know it.</summary>
    BeforeVickiesPay = BeforeLaterPay,
    MissingDueDay = 8,
    OverBudget = 16,
}

public enum AppChannel { Direct, Store }

public enum FrequencyKind { Monthly, OneOff, EveryNWeeks, Yearly }

public enum ForecastStatus { Ok, BelowZero, BeyondOverdraft }

/// <summary>The scenery. Happy is the default. Worried and Asleep appear only in fitting
/// moments.</summary>
public enum Mood { Happy, Worried, Asleep }

public static class KnownIncome
{
    public const string ZalnenexWage = "zalnenex-wage";
    public const string RenrabexWage = "renrabex-wage"; // kept as an id: the stored id must not change
    public const string ChildBenefit = "child-benefit";
}
