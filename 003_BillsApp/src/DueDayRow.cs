/*
 * A grid row for one bill; only DueDay can change, and it holds the typed text unparsed.
 */
namespace Bills.App;

public sealed class DueDayRow
{
    public required string Id { get; init; }
    public required string Name { get; init; }
    public required string Category { get; init; }
    public required string Total { get; init; }
    public string DueDay { get; set; } = "";
}
