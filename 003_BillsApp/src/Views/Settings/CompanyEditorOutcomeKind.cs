// Title: Company editor outcome
// Path: Views/Settings/CompanyEditorOutcome.cs
// Description: The three-way outcome the company editor returns when it leaves.

namespace Bills.App.Views.Settings;

/// <summary>
/// How a company editor visit ended.
/// </summary>
public enum CompanyEditorOutcomeKind
{
    /// <summary>Back without saving.</summary>
    Cancelled,

    /// <summary>Back via Save.</summary>
    Saved,

    /// <summary>Opening the template editor over this editor.</summary>
    OpenTemplate
}
