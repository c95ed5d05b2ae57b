using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Bills.Core.Data;
using Bills.Core.Models;
using Bills.Core.Services;
using CommunityToolkit.Mvvm.ComponentModel;

namespace Bills.App.ViewModels.Settings;

/// <summary>The add/edit-company sheet's working copy. Edits here never touch the stored company until
/// <see cref="Save"/> succeeds, so cancelling mid-edit can't leave the database half-updated.</summary>
public sealed partial class CompanyEditorViewModel : ObservableObject
{
    private readonly Company? _original;
    private readonly long _nextNumber;

    /// <summary>A brand-new company (no existing record).</summary>
    public bool IsNew => _original == null;

    /// <summary>An existing company that can be deleted from this sheet.</summary>
    public bool IsExisting => _original != null;

    /// <summary>The original company's Guid, so the host page can act on the persisted company.
    /// Null for a new one.</summary>
    public string? CompanyGuid => _original?.Guid;

    public string Title => IsNew ? "New Company" : "Edit Company";

    public static IReadOnlyList<string> PaperSizes { get; } = new[] { "A4", "Letter" };

    /// <summary>The row heading shown where the company's tax number is summarised — follows the Tax ID
    /// field, falling back to "Tax ID" if it's been left blank.</summary>
    public string TaxIdRowTitle => string.IsNullOrWhiteSpace(TaxIdLabel) ? "Tax ID" : TaxIdLabel.Trim();

    /// <summary>The invoice number this company's next invoice would get — shown (read-only) in Billing.
    /// Recomputed whenever the prefix changes.</summary>
    public string NextInvoiceNumber
    {
        get
        {
            var prefix = string.IsNullOrWhiteSpace(InvoicePrefix) ? "INV" : InvoicePrefix.Trim();
            return $"{prefix}-{_nextNumber}";
        }
    }

    /// <summary>The chosen currency as "USD · US Dollar" for the row's summary line.</summary>
    public string CurrencyDisplay
    {
        get
        {
            var code = CurrencyCode ?? "";
            var name = CurrencyNames.TryGetValue(code, out var n) ? n : "";
            return name != "" ? code + " · " + name : code;
        }
    }

    /// <summary>The chosen region's display name (e.g. "English (United Kingdom)"), or blank when unset.</summary>
    public string RegionDisplay
    {
        get
        {
            var id = (LocaleIdentifier ?? "").Trim();
            if (id == "") return "";
            try { return CultureInfo.GetCultureInfo(id.Replace('_', '-')).DisplayName; }
            catch (CultureNotFoundException) { return id; }
        }
    }

    /// <summary>The stored value that best identifies the chosen region in the picker's value list — the
    /// culture name, with underscores turned into hyphens.</summary>
    public string RegionSelectionValue => (LocaleIdentifier ?? "").Replace('_', '-');

    /// <summary>Pre-fill from an existing company, or start from the new-company defaults.</summary>
    public CompanyEditorViewModel(Company? existing)
    {
        _original = existing;

        var company = existing ?? CompanyManager.NewCompanyDefaults();
        _name = company.Name ?? "";
        _regNumber = company.RegNumber ?? "";
        _vatNumber = company.VatNumber ?? "";
        _taxIdLabel = company.TaxIdLabel ?? "";
        _address = company.Address ?? "";
        _paymentDetails = company.PaymentDetails ?? "";
        _invoicePrefix = company.InvoicePrefix ?? "";
        // A new company keeps its default currency (or USD) and lets the user pick; an existing one
        // resolves its currency through CompanyFormatter.
        _currencyCode = existing == null ? (company.CurrencyCode ?? "USD") : CompanyFormatter.Currency(existing);
        _localeIdentifier = company.LocaleIdentifier ?? "";
        _paperSize = string.Equals(company.PaperSize, "Letter", StringComparison.OrdinalIgnoreCase) ? "Letter" : "A4";
        _colorHex = string.IsNullOrWhiteSpace(company.ColorHex) ? "#0EA06E" : company.ColorHex;
        _logoData = company.LogoData;

        if (existing != null)
        {
            try { _nextNumber = InvoiceService.GenerateInvoiceId(existing.Guid); }
            catch (Exception ex) { AppLog.Error("GenerateInvoiceId failed", ex); }
        }
    }

    [ObservableProperty] private string _name;
    [ObservableProperty] private string _regNumber;
    [ObservableProperty] private string _vatNumber;

    [ObservableProperty, NotifyPropertyChangedFor(nameof(TaxIdRowTitle))]
    private string _taxIdLabel;

    [ObservableProperty] private string _address;
    [ObservableProperty] private string _paymentDetails;

    [ObservableProperty, NotifyPropertyChangedFor(nameof(NextInvoiceNumber))]
    private string _invoicePrefix;

    /// <summary>Changing the currency also changes the currency summary line.</summary>
    [ObservableProperty, NotifyPropertyChangedFor(nameof(CurrencyDisplay))]
    private string _currencyCode;

    [ObservableProperty, NotifyPropertyChangedFor(nameof(RegionDisplay))]
    private string _localeIdentifier;

    [ObservableProperty] private string _paperSize;
    [ObservableProperty] private string _colorHex;
    [ObservableProperty] private byte[]? _logoData;

    /// <summary>Friendly names for every ISO 4217 currency code a real country uses, built once from BCL
    /// <see cref="RegionInfo"/> data (each country contributes its currency English name); used by the
    /// picker options below and <see cref="CurrencyDisplay"/>.</summary>
    private static Dictionary<string, string>? _currencyNames;

    private static List<PickerOption>? _currencyOptions;
    private static List<PickerOption>? _regionOptions;

    private static Dictionary<string, string> CurrencyNames
    {
        get
        {
            if (_currencyNames != null) return _currencyNames;
            var dict = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var culture in SpecificCultures())
            {
                try
                {
                    var region = new RegionInfo(culture.Name);
                    var iso = region.ISOCurrencySymbol?.ToUpperInvariant() ?? "";
                    if (iso.Length != 3 || dict.ContainsKey(iso)) continue;
                    dict[iso] = region.CurrencyEnglishName ?? iso;
                }
                catch (ArgumentException)
                {
                    // Some synthetic cultures reject RegionInfo; skip.
                }
            }
            _currencyNames = dict;
            return dict;
        }
    }

    public static List<PickerOption> CurrencyOptions()
        => _currencyOptions ??= CurrencyNames
            .Select(kv => new PickerOption(kv.Key, kv.Key, kv.Value))
            .OrderBy(o => o.Title, StringComparer.Ordinal)
            .ToList();

    public static List<PickerOption> RegionOptions()
        => _regionOptions ??= SpecificCultures()
            .Where(c => !string.IsNullOrEmpty(c.Name))
            .Select(c => new PickerOption(c.Name, c.DisplayName, c.Name))
            .GroupBy(o => o.Value, StringComparer.OrdinalIgnoreCase)
            .Select(g => g.First())
            .OrderBy(o => o.Title, StringComparer.CurrentCultureIgnoreCase)
            .ToList();

    private static IEnumerable<CultureInfo> SpecificCultures()
    {
        try { return CultureInfo.GetCultures(CultureTypes.SpecificCultures); }
        catch (Exception) { return Array.Empty<CultureInfo>(); }
    }

    /// <summary>Why <see cref="Save"/> won't be allowed right now, or null when it's fine. Only the name is required.</summary>
    public string? Validate() => string.IsNullOrWhiteSpace(Name) ? "Please give this company a name before saving." : null;

    /// <summary>Persist the working copy: creates a new company (with a starter invoice template) or updates
    /// the existing one. Returns false if the database write failed.</summary>
    public bool Save()
    {
        try
        {
            if (_original == null)
            {
                var company = CompanyManager.NewCompanyDefaults();
                Apply(company);
                company.SetTemplate(InvoiceTemplate.Default);
                CompanyManager.Create(company);
            }
            else
            {
                var current = CompanyManager.Find(_original.Guid) ?? _original;
                Apply(current);
                current.UpdatedDate = DateTime.Now;
                CompanyManager.Update(current);
            }
            return true;
        }
        catch (Exception ex)
        {
            AppLog.Error("Saving company failed", ex);
            return false;
        }
    }

    private void Apply(Company company)
    {
        company.Name = Name ?? "";
        company.RegNumber = RegNumber ?? "";
        company.VatNumber = VatNumber ?? "";
        company.TaxIdLabel = TaxIdLabel ?? "";
        company.Address = Address ?? "";
        company.PaymentDetails = PaymentDetails ?? "";
        company.InvoicePrefix = InvoicePrefix ?? "";
        company.CurrencyCode = CurrencyCode ?? "";
        company.LocaleIdentifier = LocaleIdentifier ?? "";
        company.PaperSize = PaperSize == "Letter" ? "Letter" : "A4";
        company.ColorHex = string.IsNullOrWhiteSpace(ColorHex) ? "#0EA06E" : ColorHex;
        company.LogoData = LogoData;
    }
}
