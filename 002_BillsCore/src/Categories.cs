/*
 * Yields the three standard categories first, always and in fixed order, then every other
 * non-blank category once, compared case-insensitively and sorted alphabetically.
 */
namespace Bills.Core;

public static class Categories
{
    public static readonly string[] Defaults = { "Essential", "Optional", "Repayments" };
    public const string Essential = "Essential";
    public const string Optional = "Optional";
    public const string Repayments = "Repayments";

    /// <summary>Standard categories in order, then any others alphabetically (budget categories too).</summary>
    public static IEnumerable<string> Ordered(IEnumerable<string> cats)
    {
        var set = new HashSet<string>(cats.Where(c => !string.IsNullOrWhiteSpace(c)), StringComparer.OrdinalIgnoreCase);
        // Defaults are yielded even when missing from the input; removing each from the set stops
        // a variant such as "essential" from appearing again among the rest.
        foreach (var d in Defaults) { yield return d; set.Remove(d); }
        foreach (var c in set.OrderBy(c => c, StringComparer.OrdinalIgnoreCase)) yield return c;
    }
}
