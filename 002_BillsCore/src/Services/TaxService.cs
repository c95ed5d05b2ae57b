using System.Globalization;
using Bills.Core.Data;
using Microsoft.EntityFrameworkCore;

namespace Bills.Core.Services;

public static class TaxService
{
    // The starter rates seed a new file so the product form has
    // something to pick from.
    public static readonly IReadOnlyList<decimal> Defaults = new decimal[] { 0, 5, 20 };

    // The rate a new item starts with.
    public const decimal DefaultRate = 0m;

    // Both messages are verbatim dialog text.
    public const string InvalidRateError = "Please enter a number between 0 and 100.";
    public const string ZeroRateLabel = "Zero Tax Rate / Exempt";

    private static DataStore Store => CoreContext.Store;

    // Distinct rates => percent values, ascending.
    public static List<decimal> Rates()
    {
        using var db = Store.Open();
        return db.Taxes.AsNoTracking().ToList()
            .Select(t => t.Rate)
            .Distinct()
            .OrderBy(r => r)
            .ToList();
    }

    // Every row including the zero rate, by rate then id.
    public static List<Tax> All()
    {
        using var db = Store.Open();
        return db.Taxes.AsNoTracking().ToList()
            .OrderBy(t => t.Rate)
            .ThenBy(t => t.Id)
            .ToList();
    }

    public static bool TryParseRate(string text, out decimal rate)
    {
        rate = 0;
        // Strip leading AND trailing non-rate characters (so spaces and a
        // "12%" both parse), but keep the whole numeric run between them.
        // An embedded non-rate character still fails the parse because
        // "1 2" is not a number.
        var s = (text ?? "").Trim();
        int start = 0, end = s.Length;
        while (start < end && s[start] != '-' && !IsRateChar(s[start])) start++;
        while (end > start && !IsRateChar(s[end - 1])) end--;
        var core = s[start..end];
        if (core.Length == 0) return false;
        return decimal.TryParse(core,
            NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out rate);
    }

    private static bool IsRateChar(char c) => c == '.' || (c >= '0' && c <= '9');

    // With `enforceRange`, only 0–100 is accepted (bad-input message otherwise).
    public static ServiceResult<Tax> Add(decimal rate, bool enforceRange = false)
    {
        if (enforceRange && (rate < 0 || rate > 100))
            return ServiceResult<Tax>.Fail(InvalidRateError);

        Tax tax;
        using (var db = Store.Open())
        {
            if (Exists(db, rate))
                return ServiceResult<Tax>.Fail(DuplicateError(rate));

            tax = new Tax { Rate = rate };
            db.Taxes.Add(tax);
            db.SaveChanges();
        }
        Store.NotifyChanged();
        return ServiceResult<Tax>.Success(tax);
    }

    public static ServiceResult<Tax> Add(string text, bool enforceRange = false)
    {
        if (!TryParseRate(text, out var rate))
            return ServiceResult<Tax>.Fail(InvalidRateError);
        return Add(rate, enforceRange);
    }

    public static ServiceResult<Tax> Update(long id, decimal rate)
    {
        Tax tax;
        using (var db = Store.Open())
        {
            tax = db.Taxes.FirstOrDefault(t => t.Id == id);
            if (tax == null)
                return ServiceResult<Tax>.Fail("Sorry. Something went wrong. Please try again");

            if (Math.Abs(tax.Rate - rate) >= 0.0001m && Exists(db, rate))
                return ServiceResult<Tax>.Fail(DuplicateError(rate));

            tax.Rate = rate;
            db.SaveChanges();
        }
        Store.NotifyChanged();
        return ServiceResult<Tax>.Success(tax);
    }

    public static ServiceResult<Tax> Update(long id, string text)
    {
        if (!TryParseRate(text, out var rate))
            return ServiceResult<Tax>.Fail(InvalidRateError);
        return Update(id, rate);
    }

    public static void Delete(long id)
    {
        using (var db = Store.Open())
        {
            var tax = db.Taxes.FirstOrDefault(t => t.Id == id);
            if (tax == null) return;
            db.Taxes.Remove(tax);
            db.SaveChanges();
        }
        Store.NotifyChanged();
    }

    // Distinct via a 4dp epsilon.
    private static bool Exists(AppDbContext db, decimal rate)
        => db.Taxes.AsNoTracking().ToList()
            .Any(t => Math.Abs(t.Rate - rate) < 0.0001m);

    // -----------------------------------------------------------------------
    // First-run seed: the three starter rates.
    // -----------------------------------------------------------------------

    // Adds the missing defaults to the context without saving; the caller commits.
    internal static void CreateDefaults(AppDbContext db)
    {
        var existing = db.Taxes.AsNoTracking().ToList().Select(t => t.Rate).ToList();
        foreach (var rate in Defaults)
            if (!existing.Contains(rate))
                db.Taxes.Add(new Tax { Rate = rate });
    }

    public static string DuplicateError(decimal rate)
        => "The tax rate of " + FormatRate(rate) + " already exists.";

    public static string Label(decimal rate)
        => rate == 0 ? ZeroRateLabel : FormatRate(rate);

    // The percent sign, and no decimals for whole rates ("20%", "9.5%").
    public static string FormatRate(decimal rate) => FormatRate((double)rate);

    public static string FormatRate(double rate)
    {
        if (rate % 1 == 0 && Math.Abs(rate) < 1e15)
            return ((long)rate).ToString(CultureInfo.InvariantCulture) + "%";
        return rate.ToString("G6", CultureInfo.InvariantCulture) + "%";
    }
}
