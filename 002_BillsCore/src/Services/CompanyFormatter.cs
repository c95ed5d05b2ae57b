using System.Globalization;
using Bills.Core.Data;

namespace Bills.Core.Services;

/// <summary>
/// Formats values the way a company's own users expect them — currency, dates, numbers —
/// instead of following whatever culture the device happens to be set to.
///
/// European invoicing puts the amount before the symbol with a comma decimal separator;
/// an English one puts the symbol first with a dot. Those are genuinely different, and
/// neither is "the user's locale" — a company in Madrid on a device set to en-US still
/// expects <c>7,50 €</c> on the bill it sends.
///
/// So this follows the company, with currency and locale kept as separate fields.
/// </summary>
public static class CompanyFormatter
{
    /// <summary>The culture a company's figures should be formatted in, with a safe fallback.</summary>
    public static CultureInfo Culture(this Company company)
    {
        var name = company.LocaleIdentifier?.Trim() ?? "";
        if (name == "")
            return CultureInfo.CurrentCulture;

        try
        {
            // .NET uses hyphens (fr-FR); underscores (fr_FR) are accepted too.
            return CultureInfo.GetCultureInfo(name.Replace('_', '-'));
        }
        catch (CultureNotFoundException)
        {
            return CultureInfo.CurrentCulture;
        }
    }

    /// <summary>
    /// The company's ISO currency code, falling back to the currency of its culture's
    /// region and then to EUR.
    /// </summary>
    public static string Currency(this Company company)
    {
        var code = company.CurrencyCode?.Trim() ?? "";
        if (code != "")
            return code;

        var culture = company.Culture();
        try
        {
            if (!culture.IsNeutralCulture && !culture.Equals(CultureInfo.InvariantCulture))
                return new RegionInfo(culture.Name).ISOCurrencySymbol;
        }
        catch (ArgumentException)
        {
            // No region in this culture name
        }

        return "EUR";
    }

    /// <summary>
    /// The symbol for an ISO code, matched against the .NET culture that uses that currency
    /// (so setting USD gives "$" and GBP gives "£").
    /// </summary>
    public static string CurrencySymbol(string isoCode)
    {
        lock (SymbolCache)
        {
            if (SymbolCache.TryGetValue(isoCode, out var cached))
                return cached;

            var symbol = isoCode;
            foreach (var culture in CultureInfo.GetCultures(CultureTypes.SpecificCultures))
            {
                try
                {
                    var region = new RegionInfo(culture.Name);
                    if (string.Equals(region.ISOCurrencySymbol, isoCode, StringComparison.OrdinalIgnoreCase))
                    {
                        symbol = region.CurrencySymbol;
                        break;
                    }
                }
                catch (ArgumentException)
                {
                    // culture without a region — keep looking
                }
            }

            SymbolCache[isoCode] = symbol;
            return symbol;
        }
    }

    private static readonly Dictionary<string, string> SymbolCache = new();

    /// <summary>An amount in the company's currency and format, e.g. <c>7,50 €</c> or <c>€7.50</c>.</summary>
    public static string Money(this Company company, double value)
    {
        var culture = (CultureInfo)company.Culture().Clone();
        var code = company.Currency();
        culture.NumberFormat.CurrencySymbol = CurrencySymbol(code);

        // These currencies have no minor unit in everyday use.
        culture.NumberFormat.CurrencyDecimalDigits = code is "JPY" or "KRW" or "VND" or "CLP" or "ISK" or "HUF" ? 0 : 2;

        return value.ToString("C", culture);
    }

    /// <summary>A month and day in the company's format, with an abbreviated month.</summary>
    public static string ShortDate(this Company company, DateTime? date)
    {
        if (date is not { } d) return "";
        var culture = company.Culture();
        // Abbreviate a spelled-out month.
        var pattern = culture.DateTimeFormat.MonthDayPattern.Replace("MMMM", "MMM");
        return d.ToString(pattern, culture);
    }

    /// <summary>A date without the weekday and with an abbreviated month, e.g. <c>Jan 12, 2026</c> (en-US).</summary>
    public static string MediumDate(this Company company, DateTime? date)
    {
        if (date is not { } d) return "";
        var culture = company.Culture();
        var pattern = culture.DateTimeFormat.LongDatePattern
                        .Replace("dddd,", "")   // drop the weekday
                        .Replace("dddd", "")
                        .Replace("ddd,", "")
                        .Replace("ddd", "")
                        .Replace("MMMM", "MMM") // abbreviate a spelled-out month
                        .Trim().Trim(',').Trim();
        if (pattern == "") pattern = "MMM d, yyyy";
        return d.ToString(pattern, culture);
    }

    /// <summary>A month and year: <c>May 2026</c>.</summary>
    public static string MonthYear(this Company company, DateTime date)
    {
        var culture = company.Culture();
        return date.ToString(culture.DateTimeFormat.YearMonthPattern, culture);
    }

    /// <summary>A percentage rate: <c>7.5%</c>.</summary>
    public static string TaxRate(this Company company, decimal rate)
        => rate.ToString("0.##", company.Culture()) + "%";

    /// <summary>A whole-number count: 1,200 in en-US, 1 200 in fr-FR.</summary>
    public static string Quantity(this Company company, int qty) => qty.ToString("N0", company.Culture());

    /// <summary>
    /// Parses a typed amount in either decimal convention: <c>7,50</c> and <c>7.50</c>
    /// both mean seven fifty wherever the company formats numbers.
    /// </summary>
    public static bool TryParseAmount(this Company company, string? text, out double value)
    {
        value = 0;
        if (string.IsNullOrWhiteSpace(text))
            return false;

        var trimmed = text.Trim();
        var culture = company.Culture();
        var format = culture.NumberFormat;
        // Without the company's decimal separator, a group separator not followed by three digits
        // is the other convention's decimal: 7,50 is seven fifty, and 1,200 stays twelve hundred.
        var group = format.NumberGroupSeparator;
        var last = group.Length == 0 || trimmed.Contains(format.NumberDecimalSeparator)
            ? -1 : trimmed.LastIndexOf(group, StringComparison.Ordinal);
        if ((last < 0 || trimmed[(last + group.Length)..].TakeWhile(char.IsAsciiDigit).Count() == 3)
            && double.TryParse(trimmed, NumberStyles.Number | NumberStyles.AllowCurrencySymbol, culture, out value))
            return true;

        // A number typed with a dot for a company whose own separator is a comma, or the
        // reverse — accept it rather than reading it as zero.
        var other = (NumberFormatInfo)CultureInfo.InvariantCulture.NumberFormat.Clone();
        if (format.NumberDecimalSeparator == ".")
        {
            other.NumberDecimalSeparator = ",";
            other.NumberGroupSeparator = ".";
        }
        return double.TryParse(trimmed, NumberStyles.Number, other, out value);
    }
}
