using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using CommunityToolkit.Mvvm.ComponentModel;
using Bills.Core.Data;
using Bills.Core.Services;

namespace Bills.App.ViewModels.Settings;

/// <summary>
/// One VAT rate as the panel's quick-edit list shows it, with the id of the
/// stored rate.
/// </summary>
public sealed class TaxRateRow
{
    public TaxRateRow(Tax tax)
    {
        Id = tax.Id;
        Rate = tax.Rate;
    }

    public long Id { get; }
    public decimal Rate { get; }

    /// <summary>Catalogue label of the rate.</summary>
    public string Label => TaxService.Label(Rate);

    /// <summary>The rate formatted for display.</summary>
    public string Formatted => TaxService.FormatRate(Rate);

    /// <summary>The rate as plain invariant text, for the edit field.</summary>
    public string EditText => Rate.ToString("0.####", CultureInfo.InvariantCulture);

    public string UpdateMenuText  => $"Update rate: {Formatted}";
    public string DeleteMenuText  => $"Delete rate: {Formatted}";
    public override string ToString() => Label == Formatted ? Label : Label + ", " + Formatted;
}

/// <summary>
/// Backing data for the Tax rates Settings sub-page — the quick-edit list of
/// every rate in the catalogue, so the user can add, update or delete one.
/// </summary>
public sealed partial class TaxRatesViewModel : ObservableObject
{
    [ObservableProperty] private bool _isEmpty;

    /// <summary>Views bind this; reload swaps contents only.</summary>
    public ObservableCollection<TaxRateRow> Rows { get; } = new();

    public void Reload()
    {
        try
        {
            List<Tax> all = TaxService.All();
            Rows.Clear();
            foreach (Tax tax in all)
                Rows.Add(new TaxRateRow(tax));
        }
        catch (System.Exception ex)
        {
            AppLog.Error("Tax rates reload failed", ex);
        }

        IsEmpty = Rows.Count == 0;
    }

    /// <summary>Add one rate. Returns an error message, or null.</summary>
    public string? Add(string text)
    {
        var outcome = TaxService.Add(text, false);
        return outcome.Ok ? null : outcome.Error;
    }

    /// <summary>Move one stored rate to the new value. Returns an error message, or null.</summary>
    public string? Update(long id, string text)
    {
        var outcome = TaxService.Update(id, text);
        return outcome.Ok ? null : outcome.Error;
    }

    public void Delete(long id)
        => TaxService.Delete(id);
}
