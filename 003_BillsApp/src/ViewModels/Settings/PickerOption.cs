using System;

namespace Bills.App.ViewModels.Settings;

/// <summary>
/// <para>One row of a picker: what goes back to the caller plus the two-line display.</para>
/// </summary>
public sealed record PickerOption(string Value, string Title, string Subtitle)
{
    /// <summary>
    /// <para>Case-insensitive match on all three fields. A blank query matches everything.</para>
    /// </summary>
    public bool Matches(string query)
    {
        if (string.IsNullOrWhiteSpace(query)) return true;

        string q = query.Trim();
        return Value.Contains(q, StringComparison.OrdinalIgnoreCase)
            || Title.Contains(q, StringComparison.OrdinalIgnoreCase)
            || Subtitle.Contains(q, StringComparison.OrdinalIgnoreCase);
    }
}
