// Intent: A shared suggestion board — idea cards (a fix, an upgrade, an annoyance), each
// with a status, who raised it and when, and an open comment thread.

namespace Bills.Core;

/// <summary>Statuses a suggestion moves through.</summary>
public static class SuggestionStatus
{
    public const string New = "New";
    public const string Agreed = "Agreed";
    public const string NotNow = "Not now";
    public const string Done = "Done";
    public static readonly string[] All = [New, Agreed, NotNow, Done];
}

/// <summary>One comment on a suggestion — public, stamped by who and when.</summary>
public sealed record SuggestionComment(string Id, string Author, DateTime Utc, string Text);

/// <summary>
/// One idea card on the suggestion board — its title, details, status, who raised it
/// and when, and its comment thread.
/// </summary>
public sealed class Suggestion
{
    /// <summary>Board-unique id a caller supplies (e.g. a GUID).</summary>
    public required string Id { get; init; }
    public string Title { get; set; } = "";
    public string? Details { get; set; }

    /// <summary>
    /// Optional link to the money-map bill this card is about — null (the
    /// default, including every card created before this existed) for a plain idea card
    /// with no bill attached. The payment table (finance.html) reads this to show a
    /// card's status/comments right against the bill it's about, without changing what
    /// a standalone card is — still stored and shown to everyone on suggestions.html.
    /// </summary>
    public string? RelatedBillId { get; set; }
    public string Author { get; set; } = "";
    public string Status { get; set; } = SuggestionStatus.New;
    public DateTime CreatedUtc { get; set; }
    public List<SuggestionComment> Comments { get; } = new();

    /// <summary>Proposed amount for the linked bill — null when no changes are proposed.</summary>
    public decimal? ProposedAmount { get; set; }

    /// <summary>Proposed due date for the linked bill — null when no change proposed.</summary>
    public DateOnly? ProposedDate { get; set; }

    /// <summary>Who last moved the card's status (set every time <see cref="Status"/> changes, null until then).</summary>
    public string? StatusBy { get; set; }

    /// <summary>When the card's status last changed — same lifecycle as <see cref="StatusBy"/>, null until then.</summary>
    public DateTime? StatusUtc { get; set; }
}
