namespace Bills.Core;

/// <summary>
/// The regions gov.uk publishes bank holidays for: which set of holidays a household's paydays
/// fall back over. Must match BankHolidays.REGIONS in bills/bills.js.
/// </summary>
public static class BankHolidayRegions
{
    public const string EnglandAndWales = "england-and-wales";
    public const string Scotland = "scotland";
    public const string NorthernIreland = "northern-ireland";
    public static readonly string[] All = { EnglandAndWales, Scotland, NorthernIreland };
    public static string Describe(string region) => region switch
    {
        Scotland => "Scotland",
        NorthernIreland => "Northern Ireland",
        _ => "England and Wales",
    };
}
