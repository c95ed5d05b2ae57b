/*
 * Holds the Settings page state: which screen is open, plus subtitles and flags read from the
 * company manager, the settings store and the data store. Setting Screen raises change notices for
 * HasScreen and the four selection flags, so views bound to those computed values update. Reload
 * refreshes the values; if reading companies or settings throws, the error is logged and the
 * fields not yet set keep their earlier values.
 */
using System;
using CommunityToolkit.Mvvm.ComponentModel;

namespace Bills.App.ViewModels.Settings;

/// <summary>
/// Drives the Settings page: which screen is open, the section subtitles,
/// the VAT-included flag and the demo-mode flag.
/// </summary>
public sealed partial class SettingsViewModel : ObservableObject
{
    [ObservableProperty] private string _companiesSubtitle = "";
    [ObservableProperty] private string _templateSubtitle = "";
    [ObservableProperty] private bool _vatIncluded;
    [ObservableProperty] private bool _isDemoMode;
    [ObservableProperty] private string _dataSubtitle = "";
    [ObservableProperty] private SettingsScreen _screen;

    public string AppInformationTitle => "Bills information";
    public string AppInfoSubtitle => SettingsSupport.VersionSubtitle;

    public bool HasScreen => Screen != SettingsScreen.None;
    public bool IsCompaniesSelected => Screen == SettingsScreen.Companies;
    public bool IsTemplateSelected => Screen == SettingsScreen.Template;
    public bool IsPaymentTermsSelected => Screen == SettingsScreen.PaymentTerms;
    public bool IsTaxRatesSelected => Screen == SettingsScreen.TaxRates;

    /// <summary>
    /// The five flags are computed from Screen and have no fields of their own, so without these
    /// calls bound views would never see a screen switch.
    /// </summary>
    partial void OnScreenChanged(SettingsScreen value)
    {
        OnPropertyChanged(nameof(HasScreen));
        OnPropertyChanged(nameof(IsCompaniesSelected));
        OnPropertyChanged(nameof(IsTemplateSelected));
        OnPropertyChanged(nameof(IsPaymentTermsSelected));
        OnPropertyChanged(nameof(IsTaxRatesSelected));
    }

    public void Reload()
    {
        try
        {
            CompaniesSubtitle = Core.Services.CompanyManager.CompaniesSubtitle();
            TemplateSubtitle = "Design the PDF for " +
                               Core.Services.CompanyManager.ActiveCompany.Name;
            VatIncluded = Core.Services.SettingsStore.VatIncluded;
        }
        catch (Exception ex)
        {
            AppLog.Error("Settings reload failed", ex);
        }

        // This runs outside the try, so the demo flag and data subtitle still refresh when the
        // company or settings read has failed.
        IsDemoMode = Core.Data.DataStore.Shared.IsDemoMode;
        DataSubtitle = IsDemoMode
            ? "Sample data is kept on this device only and never leaves it."
            : Core.Data.DataStore.Shared.DataFolder;
    }
}
