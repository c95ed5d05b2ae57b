/*
 * Reads JsonNode values leniently into decimal, int, string, bool, date and UTC timestamp,
 * returning null rather than throwing when a node is missing, null or of the wrong kind, and
 * builds nodes back from typed values. A node may wrap either a CLR value or a JsonElement, so
 * each reader tries both. Dates and timestamps use fixed invariant formats so they read back the
 * way they were written.
 */
using System.Globalization;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Bills.Core;

/// <summary>
/// JsonNode value helpers. The model is plain JSON, mirroring the browser app, so the same service
/// code works over both. A document that already exists must never fail to open, hence lenient reads.
/// </summary>
public static class J
{
    public const string DateFormat = "yyyy-MM-dd";
    public const string TsFormat = "yyyy-MM-dd'T'HH:mm:ss.fff'Z'";

    /// <summary>
    /// Tries typed reads in turn, then a JsonElement, then a plain string; numeric strings parse
    /// with invariant culture and NumberStyles.Number, so "1,250.5" gives 1250.5, while anything
    /// unparseable gives null.
    /// </summary>
    public static decimal? Dec(JsonNode? n)
    {
        if (n is not JsonValue v) return null;
        if (v.TryGetValue<decimal>(out var d)) return d;
        if (v.TryGetValue<double>(out var db)) return (decimal)db;
        if (v.TryGetValue<float>(out var f)) return (decimal)f;
        if (v.TryGetValue<long>(out var l)) return l;
        if (v.TryGetValue<int>(out var i)) return i;
        if (v.TryGetValue<JsonElement>(out var e))
        {
            if (e.ValueKind == JsonValueKind.Number && e.TryGetDecimal(out var ed)) return ed;
            if (e.ValueKind == JsonValueKind.String && decimal.TryParse(e.GetString(), NumberStyles.Number,
                    CultureInfo.InvariantCulture, out var es)) return es;
            return null;
        }
        if (v.TryGetValue<string>(out var s) && decimal.TryParse(s, NumberStyles.Number,
                CultureInfo.InvariantCulture, out var r)) return r;
        return null;
    }

    /// <summary>
    /// Truncates toward zero: 2.9 gives 2 and -2.9 gives -2.
    /// </summary>
    public static int? Int(JsonNode? n) => Dec(n) is { } d ? (int)d : null;

    /// <summary>
    /// Non-string scalars come back as their JSON text, so 5 gives "5" and true gives "true"; a
    /// JSON null gives null.
    /// </summary>
    public static string? Str(JsonNode? n)
    {
        if (n is not JsonValue v) return null;
        if (v.TryGetValue<string>(out var s)) return s;
        if (v.TryGetValue<JsonElement>(out var e))
            return e.ValueKind == JsonValueKind.String ? e.GetString() : e.ValueKind == JsonValueKind.Null ? null : e.GetRawText();
        return v.ToJsonString();
    }

    /// <summary>
    /// Only real booleans count: the string "true" or the number 1 gives null.
    /// </summary>
    public static bool? Bool(JsonNode? n)
    {
        if (n is not JsonValue v) return null;
        if (v.TryGetValue<bool>(out var b)) return b;
        if (v.TryGetValue<JsonElement>(out var e)) return e.ValueKind switch
        {
            JsonValueKind.True => true, JsonValueKind.False => false, _ => null,
        };
        return null;
    }

    /// <summary>
    /// Exact yyyy-MM-dd first; otherwise any invariant date or timestamp keeps just its date part,
    /// and RoundtripKind keeps a Z-suffixed value as UTC rather than shifting it to local time
    /// first.
    /// </summary>
    public static DateOnly? Date(JsonNode? n)
    {
        var s = Str(n);
        if (string.IsNullOrWhiteSpace(s)) return null;
        if (DateOnly.TryParseExact(s, DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out var d)) return d;
        return DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var dt)
            ? DateOnly.FromDateTime(dt) : null;
    }

    public static DateTime? Ts(JsonNode? n) => Str(n) is { } s ? ParseTs(s) : null;

    /// <summary>
    /// A string with no offset is taken as UTC and one with an offset is converted to UTC;
    /// SpecifyKind then marks the result as Utc.
    /// </summary>
    public static DateTime? ParseTs(string s) =>
        DateTime.TryParse(s, CultureInfo.InvariantCulture,
            DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out var dt)
            ? DateTime.SpecifyKind(dt, DateTimeKind.Utc) : null;

    /// <summary>
    /// Converts to UTC first, so a Local value shifts and an Unspecified one is treated as local,
    /// then writes millisecond precision with a literal Z.
    /// </summary>
    public static string FormatTs(DateTime utc) =>
        utc.ToUniversalTime().ToString(TsFormat, CultureInfo.InvariantCulture);
    public static string FormatDate(DateOnly d) => d.ToString(DateFormat, CultureInfo.InvariantCulture);

    // Build output nodes.
    public static JsonNode? Of(decimal? v) => v is null ? null : JsonValue.Create(v.Value);
    public static JsonNode? Of(int? v) => v is null ? null : JsonValue.Create(v.Value);
    public static JsonNode? Of(string? v) => v is null ? null : JsonValue.Create(v);
    /// <summary>
    /// Not nullable, so false still produces a node rather than null.
    /// </summary>
    public static JsonNode? Of(bool v) => JsonValue.Create(v);
    public static JsonNode? Of(DateOnly? v) => v is null ? null : JsonValue.Create(FormatDate(v.Value));

    /// <summary>Deep equality of two optional node values (used for conflict reporting).</summary>
    public static bool SameValue(JsonNode? a, JsonNode? b)
    {
        // Both null counts as equal and one null as different; otherwise the values match when
        // DeepEquals agrees or both serialise to the same JSON text.
        if (a is null || b is null) return a is null && b is null;
        return JsonNode.DeepEquals(a, b) || a.ToJsonString() == b.ToJsonString();
    }
}
