using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization.Metadata;
using Bills.Core.Data;
using Bills.Core.Services;
using Microsoft.EntityFrameworkCore;

namespace Bills.Core.Transfer;

/// <summary>What an import produced, or the error that stopped it.</summary>
public sealed record DataImportResult(
    string? Error,
    int Companies = 0,
    int Customers = 0,
    int Items = 0,
    int Invoices = 0,
    int Taxes = 0,
    int PaymentTerms = 0,
    int Settings = 0)
{
    public bool Ok => Error == null;
}

public static class DataTransfer
{
    /// <summary>The value of the "format" field, and the file type a picker filters on.</summary>
    public const string Format = "bills.export";

    /// <summary>The format number this build reads and writes.</summary>
    public const int Version = 1;

    /// <summary>What <see cref="DataImportResult.Error"/> carries when demo mode is still on.</summary>
    public const string DemoModeError = "Turn off demo mode before importing data.";

    /// <summary>What <see cref="DataImportResult.Error"/> carries when the file is not a Bills export.</summary>
    public const string InvalidFileError = "This file is not a Bills export.";

    /// <summary>The name Export uses when the caller has no better one - bills-export-2026-05-08.json,
    /// with the date in the invariant culture.</summary>
    public static string SuggestedFileName(DateTime? now = null) =>
        "bills-export-" + (now ?? DateTime.Now).ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture) + ".json";

    /// <summary>Everything in the current data store, as the interchange document. Every row is read with
    /// AsNoTracking, so nothing here writes - exporting cannot change the data it exports.</summary>
    public static string Export(DataStore? store = null, DateTime? now = null)
    {
        using var context = (store ?? CoreContext.Store).Open();

        var companies = new JsonArray();
        foreach (var c in context.Companies.AsNoTracking().OrderBy(c => c.SortOrder).ToList())
            companies.Add(new JsonObject
            {
                ["guid"] = c.Guid, ["name"] = c.Name, ["address"] = c.Address, ["color_hex"] = c.ColorHex,
                ["currency_code"] = c.CurrencyCode, ["locale_identifier"] = c.LocaleIdentifier, ["paper_size"] = c.PaperSize,
                ["tax_id_label"] = c.TaxIdLabel, ["invoice_prefix"] = c.InvoicePrefix, ["is_archived"] = c.IsArchived,
                // Base64, not the raw bytes, which a JSON writer would
                // reject. An absent logo stays JSON null.
                ["logo_base64"] = c.LogoData == null ? null : Convert.ToBase64String(c.LogoData),
                ["payment_details"] = c.PaymentDetails, ["reg_number"] = c.RegNumber, ["vat_number"] = c.VatNumber,
                ["sort_order"] = c.SortOrder, ["template_json"] = c.TemplateJson,
                ["created_date"] = Iso(c.CreatedDate), ["updated_date"] = Iso(c.UpdatedDate),
            });

        var customers = new JsonArray();
        foreach (var c in context.Customers.AsNoTracking().ToList())
            customers.Add(new JsonObject
            {
                ["guid"] = c.Guid, ["company_id"] = c.CompanyId, ["first_name"] = c.FirstName,
                ["last_name"] = c.LastName, ["company_name"] = c.CompanyName, ["email"] = c.Email,
                ["phone_number"] = c.PhoneNumber, ["address_line_1"] = c.AddressLine1,
                ["address_line_2"] = c.AddressLine2, ["address_line_3"] = c.AddressLine3, ["county"] = c.County,
                ["postcode"] = c.Postcode, ["is_archived"] = c.IsArchived,
                ["created_date"] = Iso(c.CreatedDate), ["updated_date"] = Iso(c.UpdatedDate),
            });

        var items = new JsonArray();
        foreach (var i in context.Items.AsNoTracking().ToList())
            items.Add(new JsonObject
            {
                ["guid"] = i.Guid, ["company_id"] = i.CompanyId, ["name"] = i.Name,
                ["itemDescription"] = i.ItemDescription, ["price"] = i.Price, ["tax_rate"] = (double)i.TaxRate,
                ["image_base64"] = i.ImageData == null ? null : Convert.ToBase64String(i.ImageData),
                ["is_archived"] = i.IsArchived, ["is_historic"] = i.IsHistoric,
                ["created_date"] = Iso(i.CreatedDate), ["updated_date"] = Iso(i.UpdatedDate),
            });

        var invoices = new JsonArray();
        foreach (var n in context.Invoices.AsNoTracking().OrderBy(i => i.CompanyId).ThenBy(i => i.InvoiceId).ToList())
            invoices.Add(new JsonObject
            {
                ["guid"] = n.Guid, ["company_id"] = n.CompanyId, ["customer_id"] = n.CustomerId,
                ["invoice_id"] = n.InvoiceId, ["status"] = n.StatusRaw, ["basket"] = n.Basket, ["notes"] = n.Notes,
                ["invoice_date"] = n.InvoiceDate is { } d ? Iso(d) : null,
                ["due_date"] = n.DueDate is { } u ? Iso(u) : null,
                ["is_archived"] = n.IsArchived,
                ["created_date"] = Iso(n.CreatedDate), ["updated_date"] = Iso(n.UpdatedDate),
            });

        // Taxes and payment terms are reference lists, not rows with a GUID anyone points at: a tax
        // line on an invoice is a number wherever it lives. So they travel as sorted value lists.
        var taxes = new JsonArray();
        foreach (var rate in context.Taxes.AsNoTracking().ToList().Select(t => t.Rate).Distinct().OrderBy(r => r))
            taxes.Add(JsonValue.Create((double)rate));

        var terms = new JsonArray();
        foreach (var term in context.PaymentTerms.AsNoTracking().ToList().OrderBy(t => t.CreatedDate).ThenBy(t => t.Id))
            terms.Add(JsonValue.Create(term.Net));

        var prefs = new JsonObject();
        foreach (var row in context.Settings.AsNoTracking().ToList().OrderBy(r => r.Key, StringComparer.Ordinal))
            prefs[row.Key] = row.Value;

        return new JsonObject
        {
            ["format"] = Format,
            ["version"] = Version,
            ["exported"] = Iso(now ?? DateTime.Now),
            ["source"] = "windows",
            ["companies"] = companies,
            ["customers"] = customers,
            ["items"] = items,
            ["invoices"] = invoices,
            ["taxes"] = taxes,
            ["payment_terms"] = terms,
            ["settings"] = prefs,
        }.ToJsonString(new JsonSerializerOptions { WriteIndented = true, TypeInfoResolver = new DefaultJsonTypeInfoResolver() });
    }

    // MARK: - Reading the document

    /// <summary>The array under a key, or nothing - quiet about a structure that is not there.</summary>
    private static IEnumerable<JsonObject> Objects(JsonObject root, string key) =>
        root[key] is JsonArray a ? a.OfType<JsonObject>() : [];

    /// <summary>A field as text, whatever JSON type it arrived in (a number can arrive
    /// where a string was meant, hence the coercions on the reading side).</summary>
    private static string? Str(JsonObject o, string key)
    {
        if (o[key] is not JsonValue v) return null;
        if (v.TryGetValue<string>(out var s)) return s;
        if (v.TryGetValue<double>(out var d)) return d.ToString(System.Globalization.CultureInfo.InvariantCulture);
        if (v.TryGetValue<bool>(out var b)) return b ? "true" : "false";
        return null;
    }

    private static bool? Bool(JsonObject o, string key) =>
        o[key] is not JsonValue v ? null :
        v.TryGetValue<bool>(out var b) ? b :
        v.TryGetValue<double>(out var d) ? d != 0 :
        (v.TryGetValue<string>(out var s) ? s switch { "true" or "1" => true, "false" or "0" => false, _ => null } : null);

    private static double? NumberOf(JsonNode? n) =>
        n is not JsonValue v ? null :
        v.TryGetValue<double>(out var d) ? d :
        (v.TryGetValue<string>(out var s) && double.TryParse(s, System.Globalization.NumberStyles.Float,
            System.Globalization.CultureInfo.InvariantCulture, out var pd) ? pd : null);

    private static double? Double(JsonObject o, string key) => NumberOf(o[key]);

    private static long? Long(JsonObject o, string key)
    {
        var node = o[key];
        if (node is not JsonValue v) return null;
        if (v.TryGetValue<long>(out var l)) return l;
        return NumberOf(node) is { } d ? (long)Math.Round(d) : null;
    }

    private static byte[]? Bytes(JsonObject o, string key)
    {
        var s = Str(o, key);
        if (string.IsNullOrEmpty(s)) return null;
        try { return Convert.FromBase64String(s); }
        catch (FormatException) { return null; }
    }

    /// <summary>ISO-8601 (read as UTC when it carries no timezone), falling back to
    /// a Unix timestamp in seconds - and when both fail, absent rather than wrong.</summary>
    private static DateTime? Date(JsonObject o, string key)
    {
        var node = o[key];
        if (node is not JsonValue v) return null;
        if (v.TryGetValue<string>(out var s))
            return DateTimeOffset.TryParse(s, System.Globalization.CultureInfo.InvariantCulture,
                System.Globalization.DateTimeStyles.AssumeUniversal, out var t) ? t.LocalDateTime : null;
        if (NumberOf(node) is { } ms)
            try { return DateTimeOffset.FromUnixTimeMilliseconds((long)(ms * 1000)).LocalDateTime; }
            catch (ArgumentOutOfRangeException) { return null; }
        return null;
    }

    /// <summary>Colon-separated UTC with an explicit Z.</summary>
    private static string Iso(DateTime local)
    {
        var kind = local.Kind == DateTimeKind.Utc ? DateTimeKind.Utc : DateTimeKind.Local;
        return DateTime.SpecifyKind(local, kind)
            .ToUniversalTime()
            .ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", System.Globalization.CultureInfo.InvariantCulture);
    }
}
