namespace Bills.App.Views.Settings;

/// <summary>How the company editor was left, and the company it was about (null for a new one that wasn't saved).</summary>
public sealed record CompanyEditorOutcome(CompanyEditorOutcomeKind Kind, string? CompanyGuid);
