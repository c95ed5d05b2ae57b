namespace Bills.App.ViewModels.Invoices;

using System;
using System.Collections.Generic;
using Bills.Core.Data;
using Bills.Core.Services;

/// <summary>
/// Pre-shaped rows for the picker lists. Each one carries exactly the
/// strings its cell shows, so nothing is formatted during a bind.
/// </summary>
public sealed class CustomerPickRow
{
    public CustomerPickRow(Customer customer, bool isSelected)
    {
        Customer = customer;
        Guid = customer.Guid;
        Initials = CustomerService.Initials(customer);
        Name = CustomerService.PersonalName(customer);

        var company = (customer.CompanyName ?? "").Trim();
        CompanyName = string.Equals(company, Name, StringComparison.CurrentCultureIgnoreCase) ? "" : company;

        IsSelected = isSelected;
    }

    public Customer Customer { get; }
    public string Guid { get; }
    public string Initials { get; }
    public string Name { get; }

    /// <summary>Empty when it would only repeat the name.</summary>
    public string CompanyName { get; }
    public bool HasCompanyName => CompanyName != "";
    public bool IsSelected { get; }

    public string AccentHex => "#0EA06E";

    // Speaks what the row shows: the name, the secondary company line,
    // and the selection mark.
    public override string ToString()
    {
        var detail = Name == "" ? CompanyName : (HasCompanyName ? $"{Name}, {CompanyName}" : Name);
        return IsSelected ? $"{detail}, selected" : detail;
    }
}

/// <summary>
/// A run of rows under one initial letter, for grouped lists.
/// </summary>
public sealed class CustomerPickGroup : List<CustomerPickRow>
{
    public CustomerPickGroup(string key, IEnumerable<CustomerPickRow> rows)
        : base(rows) => Key = key;

    public string Key { get; }

    public override string ToString() => Key;
}

/// <summary>
/// One line in the item picker. Count is mutable and raises CountChanged;
/// the rest never changes.
/// </summary>
public sealed class ItemPickRow
{
    private int _count;
    private readonly Action<string, int> _setCount;

    public ItemPickRow(Item item, Company company, bool vatIncluded, int count, Action<string, int> setCount)
    {
        Item = item;
        Guid = item.Guid;
        Name = item.Name ?? "";
        Initial = CustomerService.SectionLetter(item.Name);
        PriceText = CompanyFormatter.Money(company, ItemService.DisplayedPrice(item, vatIncluded))
                    + " " + ItemService.TaxSuffix(vatIncluded);
        Description = (item.ItemDescription ?? "").Trim();

        var data = item.ImageData;
        ImageBytes = data is { Length: > 0 } ? data : null;

        _count = count;
        _setCount = setCount;
    }

    public Item Item { get; }
    public string Guid { get; }
    public string Name { get; }
    public string Initial { get; }
    public string PriceText { get; }
    public string Description { get; }
    public bool HasDescription => Description != "";

    /// <summary>Null when the item has no image.</summary>
    public byte[]? ImageBytes { get; }

    public string AccentHex => "#0EA06E";

    public int Count
    {
        get => _count;
        set
        {
            if (_count == value) return;
            _count = value;
            CountChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public event EventHandler? CountChanged;

    // Speaks what the row shows: name, price including the tax suffix,
    // and this many added.
    public override string ToString() => $"{Name}, {PriceText}, {Count}";

    /// <summary>Count changes go through the owner's callback.</summary>
    public void Increment() => _setCount(Guid, Count + 1);
    public void Decrement() { if (Count > 0) _setCount(Guid, Count - 1); }
}

public sealed class ItemPickGroup : List<ItemPickRow>
{
    public ItemPickGroup(string key, IEnumerable<ItemPickRow> rows) : base(rows) => Key = key;
    public string Key { get; }
    public override string ToString() => Key;
}
