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

    /// <summary>Merges an export document into the current data store: companies, customers, items and
    /// invoices are matched by guid and replaced or added, tax rates and payment terms that are missing are
    /// added, settings are overwritten. Refused in demo mode and for anything but a Bills export this build
    /// can read. Everything is saved at once.</summary>
    public static DataImportResult Import(string json, DataStore? store = null)
    {
        var target = store ?? CoreContext.Store;
        if (target.IsDemoMode) return new DataImportResult(DemoModeError);

        JsonObject? root;
        try { root = JsonNode.Parse(json) as JsonObject; }
        catch (JsonException) { root = null; }
        if (root == null || Str(root, "format") != Format || Long(root, "version") is not { } version || version > Version)
            return new DataImportResult(InvalidFileError);

        using var context = target.Open();

        var companies = Upsert(context.Companies, Objects(root, "companies"), g => new Company { Guid = g }, (c, o) =>
        {
            c.Name = Str(o, "name") ?? ""; c.Address = Str(o, "address") ?? ""; c.ColorHex = Str(o, "color_hex") ?? c.ColorHex;
            c.CurrencyCode = Str(o, "currency_code") ?? ""; c.LocaleIdentifier = Str(o, "locale_identifier") ?? "";
            c.PaperSize = Str(o, "paper_size") ?? c.PaperSize; c.TaxIdLabel = Str(o, "tax_id_label") ?? c.TaxIdLabel;
            c.InvoicePrefix = Str(o, "invoice_prefix") ?? c.InvoicePrefix; c.IsArchived = Bool(o, "is_archived") ?? false;
            c.LogoData = Bytes(o, "logo_base64");
            c.PaymentDetails = Str(o, "payment_details") ?? ""; c.RegNumber = Str(o, "reg_number") ?? ""; c.VatNumber = Str(o, "vat_number") ?? "";
            c.SortOrder = Long(o, "sort_order") ?? 0; c.TemplateJson = Str(o, "template_json") ?? "";
            c.CreatedDate = Date(o, "created_date") ?? c.CreatedDate;
        });

        var customers = Upsert(context.Customers, Objects(root, "customers"), g => new Customer { Guid = g }, (c, o) =>
        {
            c.CompanyId = Str(o, "company_id") ?? ""; c.FirstName = Str(o, "first_name") ?? "";
            c.LastName = Str(o, "last_name") ?? ""; c.CompanyName = Str(o, "company_name") ?? ""; c.Email = Str(o, "email") ?? "";
            c.PhoneNumber = Str(o, "phone_number") ?? ""; c.AddressLine1 = Str(o, "address_line_1") ?? "";
            c.AddressLine2 = Str(o, "address_line_2") ?? ""; c.AddressLine3 = Str(o, "address_line_3") ?? ""; c.County = Str(o, "county") ?? "";
            c.Postcode = Str(o, "postcode") ?? ""; c.IsArchived = Bool(o, "is_archived") ?? false;
            c.CreatedDate = Date(o, "created_date") ?? c.CreatedDate;
        });

        var items = Upsert(context.Items, Objects(root, "items"), g => new Item { Guid = g }, (i, o) =>
        {
            i.CompanyId = Str(o, "company_id") ?? ""; i.Name = Str(o, "name") ?? i.Name;
            i.ItemDescription = Str(o, "itemDescription") ?? ""; i.Price = Double(o, "price") ?? 0; i.TaxRate = (decimal)(Double(o, "tax_rate") ?? 0);
            i.ImageData = Bytes(o, "image_base64");
            i.IsArchived = Bool(o, "is_archived") ?? false; i.IsHistoric = Bool(o, "is_historic") ?? false;
            i.CreatedDate = Date(o, "created_date") ?? i.CreatedDate;
        });

        var invoices = Upsert(context.Invoices, Objects(root, "invoices"), g => new Invoice { Guid = g }, (n, o) =>
        {
            n.CompanyId = Str(o, "company_id") ?? ""; n.CustomerId = Str(o, "customer_id");
            n.InvoiceId = Long(o, "invoice_id") ?? 0; n.StatusRaw = Long(o, "status") ?? n.StatusRaw; n.Basket = Str(o, "basket") ?? ""; n.Notes = Str(o, "notes") ?? "";
            n.InvoiceDate = Date(o, "invoice_date");
            n.DueDate = Date(o, "due_date");
            n.IsArchived = Bool(o, "is_archived") ?? false;
            n.CreatedDate = Date(o, "created_date") ?? n.CreatedDate;
        });

        var rates = context.Taxes.AsNoTracking().ToList().Select(t => t.Rate).ToList();
        var taxes = 0;
        foreach (var rate in (root["taxes"] as JsonArray ?? []).Select(NumberOf).OfType<double>().Select(r => (decimal)r))
        {
            if (rates.Any(r => Math.Abs(r - rate) < 0.0001m)) continue;
            rates.Add(rate);
            context.Taxes.Add(new Tax { Rate = rate });
            taxes++;
        }

        var nets = context.PaymentTerms.AsNoTracking().Select(t => t.Net).ToList();
        var terms = 0;
        foreach (var net in (root["payment_terms"] as JsonArray ?? []).OfType<JsonValue>().Select(v => v.TryGetValue<string>(out var s) ? s : null))
        {
            if (string.IsNullOrEmpty(net) || nets.Contains(net)) continue;
            nets.Add(net);
            context.PaymentTerms.Add(new PaymentTerm { Net = net, CreatedDate = DateTime.Now.AddMilliseconds(terms++) });
        }

        var prefs = root["settings"] as JsonObject ?? new JsonObject();
        foreach (var (key, _) in prefs)
        {
            var row = context.Settings.Find(key);
            if (row == null) context.Settings.Add(row = new Setting { Key = key });
            row.Value = Str(prefs, key);
        }

        context.SaveChanges();
        target.NotifyChanged();
        SettingsStore.NotifySettingsChanged();
        CompanyManager.RaiseCompanyChanged();
        return new DataImportResult(null, companies, customers, items, invoices, taxes, terms, prefs.Count);
    }

    /// <summary>Replaces the row with each object's guid, or adds it; returns how many were read.</summary>
    private static int Upsert<T>(DbSet<T> set, IEnumerable<JsonObject> rows, Func<string, T> create, Action<T, JsonObject> fill)
        where T : class
    {
        var count = 0;
        foreach (var o in rows)
        {
            if (Str(o, "guid") is not { Length: > 0 } guid) continue;
            var row = set.Find(guid);
            if (row == null) set.Add(row = create(guid));
            fill(row, o);
            count++;
        }
        return count;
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
