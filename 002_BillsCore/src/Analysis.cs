namespace Bills.Core;

/// <summary>
/// A record of money actually paid on one day, and which bill it went towards — a
/// confirmed single occurrence just posts this same amount as a spend the day it's
/// confirmed, so a year's payments can later be read back as a whole.
/// </summary>
public sealed record Spend(
    string EventId,
    decimal Amount,
    string Note,
    DateOnly Date,
    string By,
    DateTime Utc);

/// <summary>
/// A snapshot of the household's account/ledger money state as of a given moment —
/// the balance the account was last reconciled at, how much is left under the overdraft
/// limit, and how much is left in an instant-access savings pot. Every field but
/// <see cref="Overdraft"/> may be null: "not entered yet" is a real state, not the same
/// as zero, so the dashboard can offer an entry prompt rather than silently assuming a
/// figure. (What an upcoming bill "hits" each month now comes from its per-bill Impact
/// setting — <see cref="Models.BillImpact"/> — so it's no longer a household-wide figure
/// here.) See docs/ADR-028-money-position.md.
/// </summary>
public sealed class MoneyState
{
    /// <summary>The balance typed at the last reconcile (or an earlier-point entry) — null if never entered.</summary>
    public decimal? Balance { get; set; }

    /// <summary>The calendar date <see cref="Balance"/> was entered for — the anchor for every projection. Null if never entered.</summary>
    public DateOnly? BalanceAsOf { get; set; }

    /// <summary>Who recorded <see cref="Balance"/>, for the attribution footnote. Null if never entered.</summary>
    public string? BalanceBy { get; set; }

    /// <summary>When <see cref="Balance"/> was recorded. Null if never entered.</summary>
    public DateTime? BalanceUtc { get; set; }

    /// <summary>The overdraft (facility) limit. Zero means "no overdraft" — this field is never entered, only configured.</summary>
    public decimal Overdraft { get; set; }

    /// <summary>The amount left in an instant-access savings pot, or null if not entered yet.</summary>
    public decimal? Savings { get; set; }
}
