using System.IO;
using System.Net.Http;
using System.Text.Json;
using System.Text.Json.Nodes;
using Bills.Client;
using Bills.Core;

namespace Bills.App;

/// <summary>Update checks against the web host: its version.json, and the exe fetched from there into
/// download\ under the local root.</summary>
public static class WebUpdates
{
    /// <summary>The published version and sha256, with the download folder when it's newer. Null when
    /// version.json lacks a version or sha256.</summary>
    public static async Task<(ReleaseInfo info, string staged)?> FetchIfNewerAsync(string web, string current,
                                                                                string localRoot, bool download,
                                                                                CancellationToken ct = default)
    {
        using var http = new HttpClient { Timeout = TimeSpan.FromMinutes(10) };
        var doc = JsonNode.Parse((await http.GetStringAsync($"{web}/windows/version.json", ct)).TrimStart('\uFEFF'));
        if (J.Str(doc?["version"]) is not { } v || J.Str(doc?["sha256"]) is not { } hash) return null;
        var info = new ReleaseInfo(v, hash, J.Str(doc?["notes"]));
        if (!Updates.IsNewer(info.Version, current)) return (info, "");
        var dir = Path.Combine(localRoot, "download");
        if (!download) return (info, dir);
        Directory.CreateDirectory(dir);
        await using var stream = await http.GetStreamAsync($"{web}/windows/Bills.exe", ct);
        await using var file = new FileStream(Path.Combine(dir, "Bills.exe"), FileMode.Create, FileAccess.Write, FileShare.None);
        await stream.CopyToAsync(file, ct);
        return (info, dir);
    }
}
