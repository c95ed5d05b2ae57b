using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using Bills.Core.Data;
using Bills.Core.Services;
using CommunityToolkit.Mvvm.ComponentModel;

namespace Bills.App.ViewModels.Settings;

/// <summary>One payment term row as bound by the list: its stored text plus, when that text can be
/// interpreted, a short description under it. Both menu titles name the exact stored text, so you
/// can always tell which line a menu acts on.</summary>
public sealed class PaymentTermRow
{
    public PaymentTermRow(PaymentTerm term)
    {
        Id = term.Id;
        Net = term.Net ?? "";
        Subtitle = PaymentTermService.RowSubtitle(term.Net) ?? "";
    }

    public long Id { get; }
    public string Net { get; }
    public string Subtitle { get; }
    public bool HasSubtitle => Subtitle != "";

    public string UpdateMenuText => "Update payment term: '" + Net + "'";
    public string DeleteMenuText => "Delete payment term: '" + Net + "'";
    public override string ToString() => HasSubtitle ? Net + ", " + Subtitle : Net;
}

/// <summary>The payment terms sheet's working copy.</summary>
public sealed partial class PaymentTermsViewModel : ObservableObject
{
    /// <summary>All terms, in the order the service returns them.</summary>
    public ObservableCollection<PaymentTermRow> Rows { get; } = new();

    [ObservablePropertyAttribute] private bool _isEmpty;

    public void Reload()
    {
        try
        {
            var reloaded = PaymentTermService.All();
            Rows.Clear();
            foreach (var term in reloaded) Rows.Add(new PaymentTermRow(term));
        }
        catch (Exception ex) { AppLog.Error("Payment terms reload failed", ex); }
        IsEmpty = Rows.Count == 0;
    }

    /// <summary>Add a new term with this text; returns null on success, else a one-line reason it wasn't.</summary>
    public string? Add(string net)
    {
        var r = PaymentTermService.Add(net);
        return r.Ok ? null : r.Error;
    }

    /// <summary>Replace a term's text (same rule as <see cref="Add"/>); returns null on success, else a
    /// one-line reason.</summary>
    public string? Update(long id, string net)
    {
        var r = PaymentTermService.Update(id, net);
        return r.Ok ? null : r.Error;
    }

    /// <summary>Delete a term by id.</summary>
    public void Delete(long id) => PaymentTermService.Delete(id);
}
