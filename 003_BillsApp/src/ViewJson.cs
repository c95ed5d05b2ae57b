/*
 * Writes a HouseholdView to JSON and reads it back, using the keys id, name, settings and members.
 */
using System.Text.Json;
using System.Text.Json.Nodes;
using Bills.Client;
using Bills.Core;

namespace Bills.App;

/// <summary>The cached copy of the household, as JSON.</summary>
internal static class ViewJson
{
    public static string Write(HouseholdView v) => new JsonObject
    {
        ["id"] = v.Id, ["name"] = v.Name, ["settings"] = v.Settings.DeepClone(),
        ["members"] = new JsonArray(v.Members.Select(m => (JsonNode)new JsonObject
        {
            ["userId"] = m.UserId, ["displayName"] = m.DisplayName, ["role"] = m.Role,
            ["legacyName"] = m.LegacyName,
        }).ToArray()),
    }.ToJsonString();

    public static HouseholdView Parse(string text)
    {
        // Malformed text or a non-object root throws here. Missing strings become "", missing
        // settings or members become empty, and non-object member entries are skipped.
        var o = JsonNode.Parse(text)!.AsObject();
        return new HouseholdView(
            J.Str(o["id"]), J.Str(o["name"]) ?? "",
            o["settings"] as JsonObject ?? new JsonObject(),
            (o["members"] as JsonArray ?? new JsonArray()).OfType<JsonObject>().Select(m => new MemberView(
                J.Str(m["userId"]), J.Str(m["displayName"]) ?? "", J.Str(m["role"]) ?? "",
                J.Str(m["legacyName"]))).ToList());
    }
}
