// Title: Settings screen
// Path: ViewModels/Settings/SettingsScreen.cs
// Description: Enumerates the visible settings screens owned by the Settings section.

namespace Bills.App.ViewModels.Settings;

/// <summary>Visible Settings screens.</summary>
public enum SettingsScreen
{
    None,
    Companies,
    Template,
    PaymentTerms,
    TaxRates
}
