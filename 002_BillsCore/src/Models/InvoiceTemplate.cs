/*
 * Describes how an invoice PDF looks: layout, accent color, font, which elements are shown,
 * overridable label texts and a footer line. FromJson and ToJson map it to a snake_case JSON
 * object. Reading starts from the defaults and takes over only values of the right JSON type, so
 * partial or broken input still yields a complete template. Clone also copies the label set, and
 * Equals compares every setting, so two templates are equal only when all settings match.
 */
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Bills.Core.Models;

/// <summary>
/// PDF template of an invoice: layout variant, accent color, font, label set and element
/// switches, stored and exchanged as JSON.
/// </summary>
public sealed class InvoiceTemplate : IEquatable<InvoiceTemplate>
{
    public enum LayoutKind { Classic, Modern, Minimal }
    public enum FontKind { System, Serif, Rounded }

    /// <summary>
    /// Texts of the PDF that can be overwritten in the template.
    /// </summary>
    public sealed class LabelSet : IEquatable<LabelSet>
    {
        public string Title { get; set; } = "Invoice";
        public string BillTo { get; set; } = "Bill to";
        public string Item { get; set; } = "Item";
        public string Cost { get; set; } = "Cost";
        public string Qty { get; set; } = "Qty";
        public string Tax { get; set; } = "Tax";
        public string Amount { get; set; } = "Amount";
        public string Subtotal { get; set; } = "Subtotal";
        public string TaxTotal { get; set; } = "Tax";
        public string Total { get; set; } = "Total";
        public string Issued { get; set; } = "Invoice Date";
        public string Due { get; set; } = "Due Date";
        public string Notes { get; set; } = "Notes";
        public string Page { get; set; } = "Page";

        /// <summary>
        /// A shallow copy is enough because every member is an immutable string.
        /// </summary>
        public LabelSet Clone() => (LabelSet)MemberwiseClone();

        public bool Equals(LabelSet? o) => o != null
            && Title == o.Title && BillTo == o.BillTo && Item == o.Item
            && Cost == o.Cost && Qty == o.Qty && Tax == o.Tax && Amount == o.Amount
            && Subtotal == o.Subtotal && TaxTotal == o.TaxTotal && Total == o.Total
            && Issued == o.Issued && Due == o.Due && Notes == o.Notes && Page == o.Page;

        public override bool Equals(object? obj) => Equals(obj as LabelSet);
        /// <summary>
        /// Hashes only eight of the fourteen texts. Objects that are equal under Equals still get
        /// equal hashes, because every hashed field is also compared there.
        /// </summary>
        public override int GetHashCode() => HashCode.Combine(Title, BillTo, Item, Cost, Qty, Tax, Amount, Total);
    }

    /// <summary>
    /// These initial values are the defaults of a new template, of Default and of any value
    /// FromJson cannot read.
    /// </summary>
    public LayoutKind Layout { get; set; } = LayoutKind.Modern;
    public string AccentHex { get; set; } = "#0EA06E";
    public FontKind Font { get; set; } = FontKind.System;

    /// <summary>
    /// Every element switch starts as true, so an empty JSON object shows all elements.
    /// </summary>
    public bool ShowLogo { get; set; } = true;
    public bool ShowStatus { get; set; } = true;
    public bool ShowNotes { get; set; } = true;
    public bool ShowPaymentDetails { get; set; } = true;
    /// <summary>Tax column in the item table</summary>
    public bool ShowTaxColumn { get; set; } = true;
    /// <summary>VAT ID of the company</summary>
    public bool ShowVatNumber { get; set; } = true;
    /// <summary>Commercial register number</summary>
    public bool ShowRegNumber { get; set; } = true;
    public bool ShowDueDate { get; set; } = true;

    public LabelSet Labels { get; set; } = new();

    /// <summary>Free text shown in the footer; empty means no line.</summary>
    public string FooterText { get; set; } = "";

    /// <summary>
    /// Returns a new instance on each access, so a caller can change it without affecting anyone
    /// else's default.
    /// </summary>
    public static InvoiceTemplate Default => new();

    /// <summary>
    /// Any value other than Classic or Modern, including an undefined one, is labelled Minimal.
    /// </summary>
    public static string Label(LayoutKind l) => l switch
    {
        LayoutKind.Classic => "Classic",
        LayoutKind.Modern => "Modern",
        _ => "Minimal"
    };

    public static string Subtitle(LayoutKind l) => l switch
    {
        LayoutKind.Classic => "The traditional layout, logo top right and a bold status.",
        LayoutKind.Modern => "A clean card style with an accent avatar and status pill.",
        _ => "Black and white, generous space, only the essentials."
    };

    public static string Label(FontKind f) => f switch
    {
        FontKind.System => "System",
        FontKind.Serif => "Serif",
        _ => "Rounded"
    };

    public InvoiceTemplate Clone()
    {
        // MemberwiseClone shares the Labels object, so the copy gets its own LabelSet. Without
        // that, editing the copy's labels would change the original.
        var copy = (InvoiceTemplate)MemberwiseClone();
        copy.Labels = Labels.Clone();
        return copy;
    }

    /// <summary>Loads the template from a JSON text; missing or unknown values stay the defaults.</summary>
    public static InvoiceTemplate FromJson(string? json)
    {
        var t = new InvoiceTemplate();
        // Empty input, unparsable JSON or a root that is not an object return the untouched
        // default template.
        if (string.IsNullOrWhiteSpace(json)) return t;
        JsonNode? root;
        try { root = JsonNode.Parse(json); }
        catch (JsonException) { return t; }
        if (root is not JsonObject o) return t;

        t.Layout = ParseEnum(o, "layout", t.Layout);
        t.AccentHex = Str(o, "accent_hex", t.AccentHex);
        t.Font = ParseEnum(o, "font", t.Font);
        t.ShowLogo = Bool(o, "show_logo", t.ShowLogo);
        t.ShowStatus = Bool(o, "show_status", t.ShowStatus);
        t.ShowNotes = Bool(o, "show_notes", t.ShowNotes);
        t.ShowPaymentDetails = Bool(o, "show_payment_details", t.ShowPaymentDetails);
        t.ShowTaxColumn = Bool(o, "show_tax_column", t.ShowTaxColumn);
        t.ShowVatNumber = Bool(o, "show_vat_number", t.ShowVatNumber);
        t.ShowRegNumber = Bool(o, "show_reg_number", t.ShowRegNumber);
        t.ShowDueDate = Bool(o, "show_due_date", t.ShowDueDate);
        // A missing or non-object labels entry keeps all default labels; inside it, each key falls
        // back to its own default.
        if (o["labels"] is JsonObject l)
        {
            var labels = t.Labels;
            labels.Title = Str(l, "title", labels.Title);
            labels.BillTo = Str(l, "bill_to", labels.BillTo);
            labels.Item = Str(l, "item", labels.Item);
            labels.Cost = Str(l, "cost", labels.Cost);
            labels.Qty = Str(l, "qty", labels.Qty);
            labels.Tax = Str(l, "tax", labels.Tax);
            labels.Amount = Str(l, "amount", labels.Amount);
            labels.Subtotal = Str(l, "subtotal", labels.Subtotal);
            labels.TaxTotal = Str(l, "tax_total", labels.TaxTotal);
            labels.Total = Str(l, "total", labels.Total);
            labels.Issued = Str(l, "issued", labels.Issued);
            labels.Due = Str(l, "due", labels.Due);
            labels.Notes = Str(l, "notes", labels.Notes);
            labels.Page = Str(l, "page", labels.Page);
        }
        t.FooterText = Str(o, "footer_text", t.FooterText);
        return t;
    }

    public string ToJson()
    {
        // Enum names are written in lower case. ParseEnum reads them case-insensitively, so ToJson
        // output loads back into an equal template.
        var o = new JsonObject
        {
            ["layout"] = Layout.ToString().ToLowerInvariant(),
            ["accent_hex"] = AccentHex,
            ["font"] = Font.ToString().ToLowerInvariant(),
            ["show_logo"] = ShowLogo,
            ["show_status"] = ShowStatus,
            ["show_notes"] = ShowNotes,
            ["show_payment_details"] = ShowPaymentDetails,
            ["show_tax_column"] = ShowTaxColumn,
            ["show_vat_number"] = ShowVatNumber,
            ["show_reg_number"] = ShowRegNumber,
            ["show_due_date"] = ShowDueDate,
            ["labels"] = new JsonObject
            {
                ["title"] = Labels.Title,
                ["bill_to"] = Labels.BillTo,
                ["item"] = Labels.Item,
                ["cost"] = Labels.Cost,
                ["qty"] = Labels.Qty,
                ["tax"] = Labels.Tax,
                ["amount"] = Labels.Amount,
                ["subtotal"] = Labels.Subtotal,
                ["tax_total"] = Labels.TaxTotal,
                ["total"] = Labels.Total,
                ["issued"] = Labels.Issued,
                ["due"] = Labels.Due,
                ["notes"] = Labels.Notes,
                ["page"] = Labels.Page
            },
            ["footer_text"] = FooterText
        };
        // Writes compact JSON with every key present, so a saved template does not rely on the
        // reader's defaults.
        return o.ToJsonString();
    }

    /// <summary>
    /// Only a JSON string is accepted. A number, boolean, null or absent key returns the fallback,
    /// e.g. "accent_hex": 14 keeps "#0EA06E".
    /// </summary>
    private static string Str(JsonObject o, string key, string fallback) =>
        o[key] is JsonValue v && v.TryGetValue<string>(out var s) ? s : fallback;

    /// <summary>
    /// Only a real JSON true or false is taken; the string "true" falls back.
    /// </summary>
    private static bool Bool(JsonObject o, string key, bool fallback) =>
        o[key] is JsonValue v && v.TryGetValue<bool>(out var s) ? s : fallback;

    /// <summary>
    /// Enum.TryParse also accepts numeric strings, so "7" would parse to an undefined LayoutKind;
    /// IsDefined rejects it and the fallback is kept. A non-string value is read as "", which fails
    /// TryParse.
    /// </summary>
    private static T ParseEnum<T>(JsonObject o, string key, T fallback) where T : struct, Enum =>
        Enum.TryParse(Str(o, key, ""), true, out T value) && Enum.IsDefined(value) ? value : fallback;

    /// <summary>
    /// Labels are compared by value through LabelSet.Equals, so a clone equals its source until
    /// either one is changed.
    /// </summary>
    public bool Equals(InvoiceTemplate? o)
        => o is not null
        && Layout == o.Layout && AccentHex == o.AccentHex && Font == o.Font
        && ShowLogo == o.ShowLogo && ShowStatus == o.ShowStatus && ShowNotes == o.ShowNotes
        && ShowPaymentDetails == o.ShowPaymentDetails && ShowTaxColumn == o.ShowTaxColumn
        && ShowVatNumber == o.ShowVatNumber && ShowRegNumber == o.ShowRegNumber && ShowDueDate == o.ShowDueDate
        && Labels.Equals(o.Labels) && FooterText == o.FooterText;

    public override bool Equals(object? obj) => Equals(obj as InvoiceTemplate);

    /// <summary>
    /// Uses only four fields, which still agrees with Equals because all four are compared there.
    /// </summary>
    public override int GetHashCode() =>
        HashCode.Combine(Layout, AccentHex, Font, FooterText);
}
