using System;
using CommunityToolkit.Mvvm.ComponentModel;
using Bills.Core.Models;

namespace Bills.App.ViewModels.Settings;

/// <summary>
/// One template label exposed as an editable text row; commits are written
/// to the owner's draft and marked as changed.
/// </summary>
public sealed partial class LabelField : ObservableObject
{
    private readonly Func<InvoiceTemplate, string> _get;
    private readonly Action<InvoiceTemplate, string> _set;
    private readonly TemplateEditorViewModel _owner;

    public LabelField(
        TemplateEditorViewModel owner,
        string title,
        Func<InvoiceTemplate, string> get,
        Action<InvoiceTemplate, string> set,
        bool isFooter = false)
    {
        _owner = owner;
        Title = title;
        _get = get;
        _set = set;
        IsFooter = isFooter;
        _value = get(owner.Draft!);
    }

    public string Title { get; }
    public bool IsFooter { get; }

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(DisplayValue))]
    private string _value;

    /// <summary>The Footer row reads "None" while its text is empty; the
    /// stored value stays "".</summary>
    public string DisplayValue => IsFooter && string.IsNullOrEmpty(Value)
        ? "None" : Value;

    public void Commit(string text)
    {
        string next = (text ?? "").Trim();
        if (!IsFooter && next == "")
            next = _get(InvoiceTemplate.Default); // the default template supplies the text
        _set(_owner.Draft!, next);
        Value = next;
        _owner.MarkChanged();
    }

    /// <summary>Re-reads the text from the owner's current draft.</summary>
    internal void Refresh() => Value = _get(_owner.Draft!);
}
