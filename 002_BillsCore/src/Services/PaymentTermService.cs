using Bills.Core.Data;
using Microsoft.EntityFrameworkCore;
using System.Text.RegularExpressions;

namespace Bills.Core.Services;

public static class PaymentTermService
{
    // The question/error wording is verbatim — it shows up as dialog text.
    public const string EmptyError = "Please enter a payment term, example 'NET 30', 'Due On Receipt' etc.";

    private static DataStore Store => CoreContext.Store;

    public static List<PaymentTerm> All()
    {
        using var db = Store.Open();
        return db.PaymentTerms.AsNoTracking().ToList()
            .OrderBy(t => t.CreatedDate)
            .ThenBy(t => t.Id)
            .ToList();
    }

    public static ServiceResult<PaymentTerm> Add(string net)
    {
        var value = net ?? "";
        PaymentTerm term;
        using (var db = Store.Open())
        {
            var error = Check(db, value);
            if (error != null) return ServiceResult<PaymentTerm>.Fail(error);

            // CreatedDate is what the list sorts by (oldest first), so a new
            // term always lands at the foot of the list.
            term = new PaymentTerm { Net = value, CreatedDate = DateTime.Now };
            db.PaymentTerms.Add(term);
            db.SaveChanges();
        }
        Store.NotifyChanged();
        return ServiceResult<PaymentTerm>.Success(term);
    }

    public static ServiceResult<PaymentTerm> Update(long id, string net)
    {
        var value = net ?? "";
        PaymentTerm term;
        using (var db = Store.Open())
        {
            term = db.PaymentTerms.FirstOrDefault(t => t.Id == id);
            if (term == null)
                return ServiceResult<PaymentTerm>.Fail("Sorry. Something went wrong. Please try again");

            var error = term.Net == value ? null : Check(db, value);
            if (error != null) return ServiceResult<PaymentTerm>.Fail(error);

            term.Net = value;
            db.SaveChanges();
        }
        Store.NotifyChanged();
        return ServiceResult<PaymentTerm>.Success(term);
    }

    public static void Delete(long id)
    {
        using (var db = Store.Open())
        {
            var term = db.PaymentTerms.FirstOrDefault(t => t.Id == id);
            if (term == null) return;
            db.PaymentTerms.Remove(term);
            db.SaveChanges();
        }
        Store.NotifyChanged();
    }

    private static string Check(AppDbContext db, string entered)
    {
        if (entered.Length == 0) return EmptyError;

        // Match is case- and whitespace-sensitive — dedup is exact.
        if (db.PaymentTerms.Any(t => t.Net == entered))
            return $"The payment term of '{entered}' already exists.";

        return null;
    }

    // -----------------------------------------------------------------------
    // First-run seed.
    // -----------------------------------------------------------------------

    public static readonly IReadOnlyList<string> Defaults = new[]
    {
        "Due On Reciept",
        "NET 7",
        "NET 15",
        "NET 30"
    };

    // Adds the defaults to the context without saving; the caller commits.
    // CreatedDate is spread in milliseconds so the defaults keep their order.
    internal static void CreateDefaults(AppDbContext db)
    {
        var existing = db.PaymentTerms.Select(t => t.Net).ToList();
        var now = DateTime.Now;
        var offset = 0;
        foreach (var net in Defaults)
        {
            if (!existing.Contains(net))
                db.PaymentTerms.Add(new PaymentTerm
                {
                    Net = net,
                    CreatedDate = now.AddMilliseconds(offset++)
                });
        }
    }

    // -----------------------------------------------------------------------
    // Face values → days.
    //
    // Only the numeric bit is looked at, so any custom term keeps working:
    //   "NET 30"          → 30
    //   "Net 15"          → 15
    //   "NET30"           → 30
    //   "30 days"         → 30   (digits are pulled out, not required after "NET")
    //   "2/10 NET 30"     → 30   (the last number counts)
    //   "Due On Reciept"  → 0    → due date == invoice issue date
    //   "Due On Receipt"  → 0
    //   "COD" / "EOM"     → 0    (no usable count; caller falls back to invoice date)
    // -----------------------------------------------------------------------

    // True when there is a usable offset. Text without digits returns true
    // (days == 0) only when it mentions receipt, false otherwise so the caller
    // can pick an explicit fallback; a literal "NET 0" returns true with days == 0.
    public static bool TryDaysFor(string net, out int days)
    {
        days = 0;
        var text = (net ?? "").Trim();
        if (text.Length == 0) return false;

        var numbers = Regex.Matches(text, @"(?:(?<=\s)-|^-)?[0-9]+");
        if (numbers.Count == 0)
        {
            // "Due On Reciept" / "Due on receipt" / "Reciept" — due when issued.
            var lower = text.ToLowerInvariant();
            if (lower.Contains("receipt") || lower.Contains("reciept")) return true;
            return false;
        }
        return int.TryParse(numbers[numbers.Count - 1].Value, out days);
    }

    // Convenience for callers that want a number and don't care whether the
    // fallback was "receipt" (0) or "unparseable" (also 0).
    public static int DaysFor(string net)
    {
        return TryDaysFor(net, out var d) ? d : 0;
    }

    // Presentation — maps the stored face value to what the screens show.
    // Whitespace is trimmed first so fixed rows still match user-entered text.
    public static string DisplayName(string net)
    {
        var text = (net ?? "").Trim();
        var lower = text.ToLowerInvariant();
        // Match by content so both the correct spelling and the historic
        // "Due On Reciept" typo render as "Due On Receipt".
        if (lower.Contains("reciept") || lower.Contains("receipt"))
            return "Due On Receipt";
        return text;
    }

    // Day offset between two dates, measured from the real pair. A negative
    // result reads as "NET -2"; zero is "Due On Receipt".
    public static string CurrentTermLabel(DateTime invoiceDate, DateTime dueDate)
    {
        var days = (int)(dueDate.StartOfDay() - invoiceDate.StartOfDay()).TotalDays;
        return days == 0 ? DisplayName("Due On Reciept") : $"NET {days}";
    }

    // Subtitle for the list rows — a days phrase when the term holds a
    // positive day count. Returns null when there is nothing to add so callers
    // can hide the line.
    public static string RowSubtitle(string net)
    {
        if (!TryDaysFor(net, out var days) || days <= 0)
            return null;
        return $"Due {days} days after the invoice date";
    }
}
