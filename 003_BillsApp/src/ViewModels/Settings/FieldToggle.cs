using System;
using CommunityToolkit.Mvvm.ComponentModel;
using Bills.Core.Models;

namespace Bills.App.ViewModels.Settings;

/// <summary>
/// One template flag exposed as an editable toggle row; changes are written
/// to the owner's draft and marked as changed.
/// </summary>
public sealed partial class FieldToggle : ObservableObject
{
    private readonly Func<InvoiceTemplate, bool> _get;
    private readonly Action<InvoiceTemplate, bool> _set;
    private readonly TemplateEditorViewModel _owner;

    public FieldToggle(
        TemplateEditorViewModel owner,
        string title,
        Func<InvoiceTemplate, bool> get,
        Action<InvoiceTemplate, bool> set)
    {
        _owner = owner;
        Title = title;
        _get = get;
        _set = set;
        _isOn = get(owner.Draft!);
    }

    public string Title { get; }

    /// <summary>Re-reads the flag from the owner's current draft.</summary>
    internal void Refresh() => IsOn = _get(_owner.Draft!);

    [ObservableProperty] private bool _isOn;

    partial void OnIsOnChanged(bool value)
    {
        if (_get(_owner.Draft!) == value) return;
        _set(_owner.Draft!, value);
        _owner.MarkChanged();
    }
}
