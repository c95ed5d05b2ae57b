/*
 * EF Core entity classes that map each table and its snake_case columns to C# properties, with
 * string keys created when an object is constructed. Company templates and invoice baskets are
 * stored as raw JSON strings. NotMapped properties parse them again on every read, and only
 * SetTemplate and SetBasket write them back. Invoice status is kept as a raw long and converted to
 * and from InvoiceState by the Status property. The other NotMapped properties build display text
 * such as initials, names, addresses and invoice numbers from the stored columns.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Bills.Core.Models;
using Microsoft.EntityFrameworkCore;

namespace Bills.Core.Data;

// EF Core entities. JSON columns (template/basket) are stored raw and exposed through Models.

[Table("Company")]
public class Company
{
    /// <summary>
    /// The key is assigned when the object is constructed, so a new entity has its guid before it
    /// is ever saved.
    /// </summary>
    [Key, Column("guid")] public string Guid { get; set; } = Guids.New();
    [Column("name")] public string Name { get; set; } = "";
    [Column("address")] public string Address { get; set; } = "";
    [Column("is_archived")] public bool IsArchived { get; set; } = false;
    [Column("color_hex")] public string ColorHex { get; set; } = "#0EA06E";
    [Column("currency_code")] public string CurrencyCode { get; set; } = "";
    [Column("locale_identifier")] public string LocaleIdentifier { get; set; } = "";
    [Column("logo_data")] public byte[]? LogoData { get; set; }
    [Column("paper_size")] public string PaperSize { get; set; } = "A4";
    [Column("tax_id_label")] public string TaxIdLabel { get; set; } = "VAT No.";
    [Column("invoice_prefix")] public string InvoicePrefix { get; set; } = "INV";
    [Column("payment_details")] public string PaymentDetails { get; set; } = "";
    [Column("reg_number")] public string RegNumber { get; set; } = "";
    [Column("vat_number")] public string VatNumber { get; set; } = "";
    [Column("template_json")] public string TemplateJson { get; set; } = "";
    [Column("sort_order")] public long SortOrder { get; set; } = 0;
    /// <summary>
    /// Both dates take local DateTime.Now at construction; nothing shown here refreshes UpdatedDate
    /// when the row changes.
    /// </summary>
    [Column("created_date")] public DateTime CreatedDate { get; set; } = DateTime.Now;
    [Column("updated_date")] public DateTime UpdatedDate { get; set; } = DateTime.Now;

    /// <summary>
    /// Each read calls InvoiceTemplate.FromJson(TemplateJson), so every access parses the string
    /// again.
    /// </summary>
    [NotMapped]
    public InvoiceTemplate Template => InvoiceTemplate.FromJson(TemplateJson);

    /// <summary>
    /// This is the only member here that writes TemplateJson; it stores the serialized form of the
    /// given template.
    /// </summary>
    public void SetTemplate(InvoiceTemplate t) { TemplateJson = t.ToJson(); }

    /// <summary>
    /// A blank or whitespace-only prefix falls back to "INV"; any other prefix is trimmed, so "
    /// ACME " becomes "ACME".
    /// </summary>
    [NotMapped]
    public string DisplayPrefix => string.IsNullOrWhiteSpace(InvoicePrefix) ? "INV" : InvoicePrefix.Trim();
    /// <summary>
    /// With prefix "ACME" and invoiceId 42 this gives "ACME-42"; with an empty prefix it gives
    /// "INV-42".
    /// </summary>
    public string DisplayNumber(long invoiceId) => $"{DisplayPrefix}-{invoiceId}";

    [NotMapped]
    public string Initials
    {
        get
        {
            // Takes the first character of at most two words split on spaces only, so "green leaf
            // ltd" gives "gl" and tabs stay inside words.
            var words = Name.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries).Take(2).Select(w => w[0]);
            var joined = string.Concat(words);
            // An empty or all-space name gives "?"; otherwise the letters are upper-cased, so "gl"
            // becomes "GL".
            return joined == "" ? "?" : joined.ToUpperInvariant();
        }
    }
}

[Table("Customer")]
public class Customer
{
    [Key, Column("guid")] public string Guid { get; set; } = Guids.New();
    [Column("company_id")] public string CompanyId { get; set; } = "";
    [Column("first_name")] public string FirstName { get; set; } = "";
    [Column("last_name")] public string LastName { get; set; } = "";
    [Column("company_name")] public string CompanyName { get; set; } = "";
    [Column("email")] public string Email { get; set; } = "";
    [Column("phone_number")] public string PhoneNumber { get; set; } = "";
    [Column("address_line_1")] public string AddressLine1 { get; set; } = "";
    [Column("address_line_2")] public string AddressLine2 { get; set; } = "";
    [Column("address_line_3")] public string AddressLine3 { get; set; } = "";
    [Column("county")] public string County { get; set; } = "";
    [Column("postcode")] public string Postcode { get; set; } = "";
    [Column("is_archived")] public bool IsArchived { get; set; } = false;
    [Column("created_date")] public DateTime CreatedDate { get; set; } = DateTime.Now;
    [Column("updated_date")] public DateTime UpdatedDate { get; set; } = DateTime.Now;

    /// <summary>
    /// The Trim drops the joining space when one part is empty, so "" and "Smith" give "Smith", and
    /// two empty parts give "".
    /// </summary>
    [NotMapped]
    public string FullName => (FirstName + " " + LastName).Trim();

    [NotMapped]
    public string DisplayName
    {
        get
        {
            // A non-blank company name wins; otherwise the full name is used, and "No Name" is
            // returned when that is empty too.
            if (!string.IsNullOrWhiteSpace(CompanyName)) return CompanyName.Trim();
            var f = FullName;
            return string.IsNullOrEmpty(f) ? "No Name" : f;
        }
    }

    /// <summary>
    /// Blank or whitespace-only parts are skipped, so a missing line leaves no empty line in the
    /// result.
    /// </summary>
    [NotMapped]
    public string FormattedAddress =>
        string.Join("\n", new[] { AddressLine1, AddressLine2, AddressLine3, County, Postcode }
            .Where(l => !string.IsNullOrWhiteSpace(l)));

    // Navigation (Invoices owns the FK column customer_id).
    public List<Invoice> Invoices { get; set; } = new();
}

[Table("Invoice")]
public class Invoice
{
    [Key, Column("guid")] public string Guid { get; set; } = Guids.New();
    [Column("company_id")] public string CompanyId { get; set; } = "";
    /// <summary>
    /// Nullable, so an invoice can exist without a linked customer.
    /// </summary>
    [Column("customer_id")] public string? CustomerId { get; set; }
    [Column("invoice_id")] public long InvoiceId { get; set; } = 0;
    /// <summary>
    /// The default 1 is the value of InvoiceState.Unpaid.
    /// </summary>
    [Column("status")] public long StatusRaw { get; set; } = 1;
    [Column("basket")] public string Basket { get; set; } = "";
    [Column("notes")] public string Notes { get; set; } = "";
    [Column("created_date")] public DateTime CreatedDate { get; set; } = DateTime.Now;
    [Column("updated_date")] public DateTime UpdatedDate { get; set; } = DateTime.Now;
    [Column("invoice_date")] public DateTime? InvoiceDate { get; set; }
    [Column("due_date")] public DateTime? DueDate { get; set; }
    [Column("is_archived")] public bool IsArchived { get; set; } = false;

    public Customer? Customer { get; set; }

    /// <summary>
    /// Reads go through InvoiceStateExtensions.FromRaw; writes store the enum's underlying long
    /// directly.
    /// </summary>
    [NotMapped] public InvoiceState Status { get => Bills.Core.Models.InvoiceStateExtensions.FromRaw(StatusRaw); set => StatusRaw = (long)value; }
    /// <summary>
    /// Parsed from Basket on every read; SetBasket below is the only member here that writes the
    /// column.
    /// </summary>
    [NotMapped] public InvoiceBasket BasketItems => InvoiceBasket.FromJson(Basket);
    public void SetBasket(InvoiceBasket b) { Basket = b.ToJson(); }
}

[Table("Item")]
public class Item
{
    [Key, Column("guid")] public string Guid { get; set; } = Guids.New();
    [Column("company_id")] public string CompanyId { get; set; } = "";
    [Column("name")] public string Name { get; set; } = "Not Set";
    [Column("itemDescription")] public string ItemDescription { get; set; } = "";
    [Column("price")] public double Price { get; set; } = 0;
    [Column("image_data")] public byte[]? ImageData { get; set; }
    [Column("is_archived")] public bool IsArchived { get; set; } = false;
    [Column("is_historic")] public bool IsHistoric { get; set; } = false;
    [Column("tax_rate")] public decimal TaxRate { get; set; } = 0m;
    [Column("created_date")] public DateTime CreatedDate { get; set; } = DateTime.Now;
    [Column("updated_date")] public DateTime UpdatedDate { get; set; } = DateTime.Now;
}

[Table("Tax")]
public class Tax
{
    [Key, Column("id")] public long Id { get; set; } = 0;
    [Column("rate")] public decimal Rate { get; set; } = 0m;
}

[Table("PaymentTerm")]
public class PaymentTerm
{
    [Key, Column("id")] public long Id { get; set; } = 0;
    [Column("net")] public string Net { get; set; } = "";
    [Column("created_date")] public DateTime CreatedDate { get; set; } = DateTime.Now;
}

[Table("Setting")]
public class Setting
{
    /// <summary>
    /// A key-value row that can hold text in Value, bytes in BinaryData, or both, since each is
    /// nullable.
    /// </summary>
    [Key, Column("key")] public string Key { get; set; } = "";
    [Column("value")] public string? Value { get; set; }
    [Column("binaryData")] public byte[]? BinaryData { get; set; }
}
