using Bills.Core.Data;

namespace Bills.Core.Services;

/// <summary>
/// Invoice arithmetic. An item's price is its net unit price and its tax rate a percent;
/// a line's gross is its net plus that percent of it.
/// </summary>
public static class InvoiceCalculator
{
    /// <summary>One basket line with the item it names.</summary>
    public sealed record Line(Item Item, int Count)
    {
        public double Cost => Item.Price;
        public decimal Rate => Item.TaxRate;
        public double Net => Cost * Count;
        public double Gross => Net + Net * (double)Rate / 100.0;
    }

    /// <summary>The invoice's lines in basket order; unknown items and empty counts are left out.</summary>
    public static List<Line> Lines(Invoice invoice, IReadOnlyDictionary<string, Item> items) =>
        invoice.BasketItems.Items
            .Where(b => b.Count > 0 && items.ContainsKey(b.ItemGuid))
            .Select(b => new Line(items[b.ItemGuid], b.Count))
            .ToList();

    public static double Subtotal(IReadOnlyList<Line> lines) => lines.Sum(l => l.Net);

    public static double TaxAmount(IReadOnlyList<Line> lines) => lines.Sum(l => l.Gross - l.Net);

    public static double TotalIncludingTax(IReadOnlyList<Line> lines) => lines.Sum(l => l.Gross);

    /// <summary>The one rate every line shares, or null when they differ (or there are none).</summary>
    public static decimal? UniformRate(IReadOnlyList<Line> lines)
    {
        var rates = lines.Select(l => l.Rate).Distinct().ToList();
        return rates.Count == 1 ? rates[0] : null;
    }

    /// <summary>The net price of a price entered with tax included.</summary>
    public static double NetFromEnteredInclusive(double entered, decimal rate) => entered / (1 + (double)rate / 100.0);

    public static double PriceIncludingTax(Item item) => item.Price + item.Price * (double)item.TaxRate / 100.0;

    public static double DisplayedPrice(Item item, bool vatIncluded) => vatIncluded ? PriceIncludingTax(item) : item.Price;
}

/// <summary>An invoice's sums; <see cref="UniformRate"/> is set when all its lines share one rate.</summary>
public sealed record InvoiceTotals(double Subtotal, double Tax, double Total, decimal? UniformRate)
{
    public string TaxLabel => UniformRate is { } rate ? $"Tax ({TaxService.FormatRate(rate)})" : "Tax";
}

/// <summary>The invoices of one month, with their tax-inclusive total.</summary>
public sealed record InvoiceMonthGroup(string Key, IReadOnlyList<Invoice> Invoices, double Total);
