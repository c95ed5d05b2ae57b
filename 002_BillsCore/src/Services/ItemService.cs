/*
 * Lists, sorts, groups, saves and formats the company's catalogue items. ForActiveCompany reads
 * the active company's unarchived rows, filters them in memory and hands them to Sort;
 * LetterSections then groups that sorted list. Saving never edits a price in place: SaveNew
 * inserts a fresh row with a new guid and marks the row it replaces as historic, so older versions
 * stay readable. Prices are stored net of tax, and the display helpers add tax back when the
 * VAT-included setting is on.
 */
using Microsoft.EntityFrameworkCore;
using Bills.Core.Data;

namespace Bills.Core.Services;

public static class ItemSortExtensions
{
    /// <summary>
    /// Any order other than Name or the two price orders falls through to "Recently Updated".
    /// </summary>
    public static string Title(this ItemSort sort) => sort switch
    {
        ItemSort.Name => "Name",
        ItemSort.PriceHighToLow => "Price (High to Low)",
        ItemSort.PriceLowToHigh => "Price (Low to High)",
        _ => "Recently Updated",
    };

    /// <summary>Whether the list flips to A–Z section headers for this order.</summary>
    public static bool UsesLetterSections(this ItemSort sort) => sort == ItemSort.Name;
}

/// <summary>
/// One header group for the list: Key is the section letter and Items keeps the order it was given.
/// </summary>
public sealed record ItemSection(string Key, IReadOnlyList<Item> Items);

/// <summary>
/// Editable form state for an item. The price stays as raw text until SaveAsNewVersion parses it
/// with the owning company's formatting.
/// </summary>
public sealed record ItemDraft
{
    public string Name { get; set; } = "";
    public string Description { get; set; } = "";
    public string PriceText { get; set; } = "";
    public decimal TaxRate { get; set; } = TaxService.DefaultRate;
    public byte[]? ImageData { get; set; }
}

public static class ItemService
{
    public const string ValidationTitle = "Oops!";
    public const string NoTitle = "No Title";
    public const string HistoricNote =
        "Historic item. An updated version exists, but may have different costs.";

    /// <summary>
    /// Each operation opens and disposes its own context from this store.
    /// </summary>
    static DataStore Store => CoreContext.Store;

    // Active Items

    public static List<Item> ForActiveCompany(string? search = null, bool showHistoric = false,
        ItemSort sort = ItemSort.Name, IEnumerable<string>? includeHistoricGuids = null)
    {
        var companyId = CompanyManager.ActiveCompany.Guid;
        // Guids listed here stay visible even when historic rows are hidden.
        var keep = new HashSet<string>(includeHistoricGuids ?? []);

        using var c = Store.Open();
        // ToList runs the query here, so the historic and search filters below run in memory.
        IEnumerable<Item> rows = c.Items.AsNoTracking()
            .Where(i => i.CompanyId == companyId && !i.IsArchived).ToList();
        if (!showHistoric)
            rows = rows.Where(i => !i.IsHistoric || keep.Contains(i.Guid!));

        // A null or blank search leaves the list unfiltered. Otherwise the trimmed text is matched
        // case-insensitively against name or description.
        var q = (search ?? "").Trim();
        if (q != "")
            rows = rows.Where(i =>
                (i.Name ?? "").Contains(q, StringComparison.CurrentCultureIgnoreCase)
                || (i.ItemDescription ?? "").Contains(q, StringComparison.CurrentCultureIgnoreCase));

        return Sort(rows, sort);
    }

    /// <summary>
    /// Every order except plain Name breaks ties by name, compared with current-culture,
    /// case-insensitive rules. A null name sorts as an empty string.
    /// </summary>
    public static List<Item> Sort(IEnumerable<Item> items, ItemSort sort)
    {
        var cmp = StringComparer.CurrentCultureIgnoreCase;
        return sort switch
        {
            ItemSort.PriceHighToLow => items
                .OrderByDescending(i => i.Price)
                .ThenBy(i => i.Name ?? "", cmp).ToList(),
            ItemSort.PriceLowToHigh => items
                .OrderBy(i => i.Price)
                .ThenBy(i => i.Name ?? "", cmp).ToList(),
            ItemSort.RecentlyUpdated => items
                .OrderByDescending(i => i.UpdatedDate)
                .ThenBy(i => i.Name ?? "", cmp).ToList(),
            _ => items.OrderBy(i => i.Name ?? "", cmp).ToList(),
        };
    }

    /// <summary>
    /// Sections appear in the order their letter first occurs, so the input must already be sorted
    /// by name for the headers to run in sequence. Unsorted input such as "Bolt, Axe, Bracket"
    /// gives B (Bolt, Bracket) then A (Axe).
    /// </summary>
    public static List<ItemSection> LetterSections(IEnumerable<Item> sortedItems)
    {
        var order = new List<string>();
        var buckets = new Dictionary<string, List<Item>>();
        foreach (var i in sortedItems)
        {
            var letter = CustomerService.SectionLetter(i.Name);
            if (!buckets.TryGetValue(letter, out var list))
            {
                list = new List<Item>();
                buckets[letter] = list;
                order.Add(letter);
            }
            list.Add(i);
        }
        return order.Select(k => new ItemSection(k, buckets[k])).ToList();
    }

    public static Item? Find(string? guid)
    {
        if (string.IsNullOrEmpty(guid)) return null;
        using var c = Store.Open();
        return c.Items.AsNoTracking().FirstOrDefault(i => i.Guid == guid);
    }

    /// <summary>
    /// Falls back to the active company when the item is null, has no company id, or names a
    /// company CompanyManager cannot find.
    /// </summary>
    public static Company? CompanyOf(Item? item)
    {
        if (item != null && !string.IsNullOrWhiteSpace(item.CompanyId))
        {
            var owner = CompanyManager.Find(item.CompanyId);
            if (owner != null) return owner;
        }
        return CompanyManager.ActiveCompany;
    }

    // Saving. A saved item separates historic versions into their own rows.

    public static ServiceResult<Item> SaveAsNewVersion(ItemDraft draft, string? previousGuid = null, Company? company = null)
    {
        var name = (draft.Name ?? "").Trim();
        var desc = (draft.Description ?? "").Trim();
        if (name == "") return ServiceResult<Item>.Fail(
            "Please fill in the item name.", ValidationTitle, "Name");
        if (desc == "") return ServiceResult<Item>.Fail(
            "Please fill in the item description.", ValidationTitle, "Description");
        if ((draft.PriceText ?? "").Trim() == "") return ServiceResult<Item>.Fail(
            "Please fill in the item unit price.", ValidationTitle, "PriceText");

        // The owner is chosen in this order: the explicit company, then the active company for a
        // brand-new item, then the company of the item being replaced.
        var owner = company ?? (previousGuid == null ? CompanyManager.ActiveCompany : CompanyOf(Find(previousGuid)));
        // Parsing uses the owner's formatting, so a comma-decimal company reads "12,50" as 12.5.
        var entered = ParsePrice(draft.PriceText, owner);
        // When prices are entered with tax included, the stored Price is converted back to the net
        // amount.
        if (SettingsStore.VatIncluded)
            entered = InvoiceCalculator.NetFromEnteredInclusive(entered, draft.TaxRate);

        return SaveNew(new Item
        {
            CompanyId = owner.Guid,
            Name = name,
            ItemDescription = desc,
            Price = entered,
            TaxRate = draft.TaxRate,
            ImageData = draft.ImageData,
        }, previousGuid);
    }

    /// <summary>
    /// Takes an already-typed price, so it does no parsing or VAT conversion, and it does not copy
    /// CompanyId from the draft.
    /// </summary>
    public static ServiceResult<Item> SaveAsNewVersion(Item draft, string previousGuid)
    {
        var name = (draft.Name ?? "").Trim();
        var desc = (draft.ItemDescription ?? "").Trim();
        if (name == "") return ServiceResult<Item>.Fail(
            "Please fill in the item name.", ValidationTitle, "Name");
        if (desc == "") return ServiceResult<Item>.Fail(
            "Please fill in the item description.", ValidationTitle, "ItemDescription");

        return SaveNew(new Item
        {
            Name = name,
            ItemDescription = desc,
            Price = draft.Price,
            TaxRate = draft.TaxRate,
            ImageData = draft.ImageData,
        }, previousGuid);
    }

    /// <summary>
    /// Shared insert path. Each call gets a new guid and starts as current and unarchived.
    /// </summary>
    static ServiceResult<Item> SaveNew(Item item, string? previousGuid)
    {
        item.Guid = Guids.New();
        // An empty company id is filled with the active company.
        if (item.CompanyId == "") item.CompanyId = CompanyManager.ActiveCompany.Guid;
        item.IsHistoric = false;
        item.IsArchived = false;
        item.CreatedDate = DateTime.Now;

        using (var c = Store.Open())
        {
            // The old row is marked historic in the same SaveChanges as the insert, so both
            // changes are committed together.
            if (!string.IsNullOrEmpty(previousGuid))
            {
                var prev = c.Items.FirstOrDefault(i => i.Guid == previousGuid);
                if (prev != null) prev.IsHistoric = true;
            }
            c.Items.Add(item);
            c.SaveChanges();
        }
        // Listeners are notified only after the context is disposed and the save has succeeded.
        Store.NotifyChanged();
        return ServiceResult<Item>.Success(item);
    }

    public static ServiceResult<Item> CreateQuick(string? name, string? priceText, decimal taxRate, string? description)
    {
        var clean = (name ?? "").Trim();
        if (clean == "") return ServiceResult<Item>.Fail(
            "Please give this item a name.", "Missing name", "Name");
        // An empty or unparsable price fails here, because parsing uses the active company's
        // amount rules.
        if (!CompanyManager.ActiveCompany.TryParseAmount(priceText, out var entered))
            return ServiceResult<Item>.Fail("Please enter a price for this item.", "Missing price", "Price");

        var net = SettingsStore.VatIncluded
            ? InvoiceCalculator.NetFromEnteredInclusive(entered, taxRate)
            : entered;

        return SaveNew(new Item
        {
            Name = clean,
            ItemDescription = description ?? "",
            Price = net,
            TaxRate = taxRate,
        }, previousGuid: null);
    }

    /// <summary>
    /// Returns null when no item has the guid. The copy is placed in the active company when it has
    /// a guid, and otherwise stays in the source item's company.
    /// </summary>
    public static Item? Duplicate(string guid)
    {
        Item copy;
        using (var c = Store.Open())
        {
            var src = c.Items.AsNoTracking().FirstOrDefault(i => i.Guid == guid);
            if (src == null) return null;

            var active = CompanyManager.ActiveCompany.Guid;
            copy = new Item
            {
                Name = DisplayName(src) + " (Copy)",
                ItemDescription = src.ItemDescription,
                Price = src.Price,
                TaxRate = src.TaxRate,
                ImageData = src.ImageData,
                CompanyId = string.IsNullOrEmpty(active) ? src.CompanyId : active,
                CreatedDate = DateTime.Now,
            };
            c.Items.Add(copy);
            c.SaveChanges();
        }
        Store.NotifyChanged();
        return copy;
    }

    /// <summary>
    /// A missing guid returns quietly without notifying.
    /// </summary>
    public static void Delete(string guid)
    {
        using (var c = Store.Open())
        {
            var x = c.Items.FirstOrDefault(i => i.Guid == guid);
            if (x == null) return;
            c.Items.Remove(x);
            c.SaveChanges();
        }
        Store.NotifyChanged();
    }

    /// <summary>
    /// Changes the rate on that row in place without creating a new version, and returns quietly if
    /// the guid is missing.
    /// </summary>
    public static void SetTaxRate(string guid, decimal rate)
    {
        using (var c = Store.Open())
        {
            var x = c.Items.FirstOrDefault(i => i.Guid == guid);
            if (x == null) return;
            x.TaxRate = rate;
            c.SaveChanges();
        }
        Store.NotifyChanged();
    }

    // Row text
    public static string DisplayName(Item item)
    {
        // A null item or a blank name both display as NoTitle.
        var name = (item?.Name ?? "").Trim();
        return name == "" ? NoTitle : name;
    }

    /// <summary>
    /// With rate text "20%" and description "Steel", this gives "Tax 20% · Steel". With no
    /// description it gives just the tax part.
    /// </summary>
    public static string RowSubtitle(Item item)
    {
        var tax = "Tax " + TaxService.FormatRate(item.TaxRate);
        var desc = (item.ItemDescription ?? "").Trim();
        return desc == "" ? tax : tax + " · " + desc;
    }

    // VAT display
    public static double DisplayedPrice(Item item) =>
        InvoiceCalculator.DisplayedPrice(item, SettingsStore.VatIncluded);

    public static double DisplayedPrice(Item item, bool vatIncluded) =>
        InvoiceCalculator.DisplayedPrice(item, vatIncluded);

    public static double PriceIncludingTax(Item item) =>
        InvoiceCalculator.PriceIncludingTax(item);

    public static string PriceTitle(bool vatIncluded) =>
        vatIncluded ? "Unit Cost (inc. tax)" : "Unit Cost (exc. tax)";

    public static string PriceFooter(bool vatIncluded) =>
        vatIncluded ? "Inclusive of TAX" : "Exclusive of TAX";

    public static string TaxSuffix(bool vatIncluded) =>
        vatIncluded ? "inc. tax" : "exc. tax";

    /// <summary>
    /// Turns the stored net price into editor text. With VAT included, a net 100 at rate 20 becomes
    /// 100 + 100 × 20 / 100 = 120, shown as "120.00" in the company's culture.
    /// </summary>
    public static string EditorPriceText(Item item, Company company, bool vatIncluded)
    {
        var shown = item.Price;
        if (vatIncluded)
            shown += shown * (double)item.TaxRate / 100.0;
        return shown.ToString("0.00", CompanyFormatter.Culture(company));
    }

    public static string EditorPriceText(Item item, Company company) =>
        EditorPriceText(item, company, SettingsStore.VatIncluded);

    /// <summary>
    /// Entered 100 at rate 20 gives (100, "inc. tax") when VAT is included, and (120, "exc. tax")
    /// otherwise.
    /// </summary>
    public static (double total, string caption) EditorTotal(double enteredPrice, decimal rate, bool vatIncluded)
    {
        return vatIncluded
            ? (enteredPrice, "inc. tax")
            : (enteredPrice + enteredPrice * (double)rate / 100.0, "exc. tax");
    }

    /// <summary>
    /// Blank text gives 0. The company's own amount parser is tried first.
    /// </summary>
    public static double ParsePrice(string? text, Company? company)
    {
        var t = (text ?? "").Trim();
        if (t == "") return 0;
        if (CompanyFormatter.TryParseAmount(company, t, out var v)) return v;

        var culture = CompanyFormatter.Culture(company);
        var sep = culture.NumberFormat.NumberDecimalSeparator;
        // As a fallback, keeps only digits, minus signs and the culture's decimal separator, then
        // swaps that separator for a point. Under a comma-decimal culture, "€1.234,50" becomes
        // "1234,50", then "1234.50", which is 1234.5. Text that still fails to parse gives 0.
        var cleaned = new string(t.Where(c => char.IsDigit(c) || c == '-' || sep.Contains(c)).ToArray());
        if (sep != ".") cleaned = cleaned.Replace(sep, ".");
        return double.TryParse(cleaned,
            System.Globalization.NumberStyles.Float,
            System.Globalization.CultureInfo.InvariantCulture, out var i) ? i : 0;
    }
}
