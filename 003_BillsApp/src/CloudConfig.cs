using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using Bills.Core;
using Microsoft.Identity.Client;

namespace Bills.App;

/// <summary>
/// Cloud phase build-time settings. Environment outranks the embedded assembly metadata
/// ("BillsCloudApi", "BillsWebUrl") so the two environments are runnable from one binary.
/// </summary>
public static class CloudConfig
{
    /// <summary>Entra External ID tenant authority + the single client app id (build-time).
    /// Both environments share one tenant/client registration; each environment
    /// has its own app id URI (the resource scope).</summary>
    public const string Authority = "https://sample-tenant.ciamlogin.com/";
    public const string ClientId = "YOUR_CLIENT_ID";
    /// <summary>The delegated scope this environment's clients request -- its own tenant's
    /// api:// resource with the Bills.ReadWrite value ("api://<app-id>/Bills.ReadWrite").
    /// MUST be the tenant's real app id URI.</summary>
    public const string Scope = "api://YOUR_API_APP_ID/Bills.ReadWrite";

    public static string? ApiBase { get; } = Resolve("BILLS_CLOUD_API", "BillsCloudApi");
    public static bool Enabled => !string.IsNullOrEmpty(ApiBase);
    /// <summary>The site base URL per environment (prod/test, read from the assembly
    /// metadata the same way as the API base).</summary>
    public static string? WebBase { get; } = Resolve("BILLS_WEB_URL", "BillsWebUrl");

    /// <summary>True when running against the test backend (contains -dev- or is localhost).</summary>
    public static bool IsTestEnvironment =>
        ApiBase is { } api && (api.Contains("-dev-", StringComparison.OrdinalIgnoreCase)
                               || api.StartsWith("http://localhost", StringComparison.OrdinalIgnoreCase));

    private static string? Resolve(string env, string meta)
    {
        var fromEnv = Environment.GetEnvironmentVariable(env);
        if (!string.IsNullOrEmpty(fromEnv)) return fromEnv.TrimEnd('/');
        return System.Reflection.Assembly.GetEntryAssembly()?.GetCustomAttributes<System.Reflection.AssemblyMetadataAttribute>()
            .FirstOrDefault(a => a.Key == meta)?.Value?.TrimEnd('/');
    }
}

/// <summary>Entra External ID auth: MSAL.NET public-client interactive sign-in + a per-user
/// token cache encrypted with DPAPI (MsalCacheHelper). System browser for users.
/// Test accounts sign in headlessly via TestSignIn speaking the Native Auth protocol
/// against the real tenant.</summary>
public sealed class CloudAuth
{
    private readonly string _cacheDir;
    private readonly IPublicClientApplication _app;
    private Microsoft.Identity.Client.Extensions.Msal.MsalCacheHelper? _cache;
    private string? _testToken;                                  // test-account token (kept in memory only)
    private readonly string? _testAccount =
        CloudConfig.IsTestEnvironment ? Environment.GetEnvironmentVariable("BILLS_TEST_ACCOUNT") : null;

    public CloudAuth(string localRoot)
    {
        _cacheDir = Path.Combine(localRoot, "cloud");
        _app = PublicClientApplicationBuilder.Create(CloudConfig.ClientId)
            .WithAuthority(CloudConfig.Authority, true)
            .WithRedirectUri("http://localhost")
            .Build();
    }

    private async Task EnsureCacheAsync()
    {
        if (_cache != null) return;
        Directory.CreateDirectory(_cacheDir);
        var props = new Microsoft.Identity.Client.Extensions.Msal.StorageCreationPropertiesBuilder(
            "msal.cache", _cacheDir).Build();                     // DPAPI-encrypted per-user cache
        _cache = await Microsoft.Identity.Client.Extensions.Msal.MsalCacheHelper.CreateAsync(props);
        _cache.RegisterCache(_app.UserTokenCache);
    }

    /// <summary>A valid access token from the cache/refresh token, or null when interaction is
    /// needed.</summary>
    public async Task<string?> TrySilentAsync(CancellationToken ct = default)
    {
        if (_testAccount != null)                                // headless test account
            return _testToken ??= await TestSignIn.SignInAsync(_testAccount, ct);
        await EnsureCacheAsync();
        var accounts = await _app.GetAccountsAsync();
        var account = accounts.FirstOrDefault();
        if (account == null) return null;
        try
        {
            return (await _app.AcquireTokenSilent(new[] { CloudConfig.Scope }, account).ExecuteAsync(ct)).AccessToken;
        }
        catch (MsalUiRequiredException) { return null; }
    }

    /// <summary>Interactive browser sign-in. Tries silently first.</summary>
    public async Task<string> SignInAsync(CancellationToken ct = default)
    {
        var silent = await TrySilentAsync(ct);
        if (silent != null) return silent;
        await EnsureCacheAsync();
        var r = await _app.AcquireTokenInteractive(new[] { CloudConfig.Scope })
            .WithUseEmbeddedWebView(false)      // system browser with loopback redirect
            .ExecuteAsync(ct);
        return r.AccessToken;
    }

    /// <summary>Discard cached credentials -- keeps the local mirror, drops the session.</summary>
    public async Task SignOutAsync()
    {
        _testToken = null;
        await EnsureCacheAsync();
        foreach (var a in await _app.GetAccountsAsync()) await _app.RemoveAsync(a);
    }

    /// <summary>Attaches a fresh access token to every API request (MSAL caches and refreshes).</summary>
    public sealed class Handler : DelegatingHandler
    {
        private readonly CloudAuth _auth;

        public Handler(CloudAuth auth) : base(new HttpClientHandler()) => _auth = auth;

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken ct)
        {
            var token = await _auth.TrySilentAsync(ct);
            if (token != null) request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
            return await base.SendAsync(request, ct);
        }
    }
}

/// <summary>Headless test sign-in: walks the Entra External ID Native Auth protocol
/// (initiate, challenge, token) against the real tenant. The test client settings come from
/// test-client.json; the user's password comes from the DPAPI-protected file
/// %LocalAppData%\Bills-build\test-accounts\bills-test-{key}.dpapi and lives only in memory.</summary>
internal static class TestSignIn
{
    public static async Task<string> SignInAsync(string key, CancellationToken ct)
    {
        // BILLS_TEST_CLIENT_JSON overrides the default location of test-client.json.
        var clientJsonPath = Environment.GetEnvironmentVariable("BILLS_TEST_CLIENT_JSON")
            ?? Path.Combine(@"C:\Projects\Bills", "src", "infra", "test-client.json");
        var client = System.Text.Json.Nodes.JsonNode.Parse(await File.ReadAllTextAsync(clientJsonPath, ct))!.AsObject();
        var user = client["users"]!.AsArray().OfType<System.Text.Json.Nodes.JsonObject>().First(u => J.Str(u["key"]) == key);
        var credFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
            "Bills-build", "test-accounts", "bills-test-" + key + ".dpapi");
        var blob = Convert.FromHexString(File.ReadAllText(credFile).Trim());
        var plain = System.Security.Cryptography.ProtectedData.Unprotect(
            blob, null, System.Security.Cryptography.DataProtectionScope.CurrentUser);
        string password;
        try { password = System.Text.Encoding.Unicode.GetString(plain); }
        finally { System.Security.Cryptography.CryptographicOperations.ZeroMemory(plain); }

        using var http = new HttpClient();
        var baseUrl = J.Str(client["nativeAuthBase"])!;
        var cid = J.Str(client["testClientId"])!;

        // 1 initiate: start the sign-in for the test user.
        var initiate = await Post("initiate", new() { ["client_id"] = cid, ["challenge_type"] = "password redirect", ["username"] = J.Str(user["email"])! });
        // 2 challenge: resolve the auth method for the user.
        var challenge = await Post("challenge", new() { ["client_id"] = cid, ["challenge_type"] = "password redirect", ["continuation_token"] = J.Str(initiate["continuation_token"]) ?? throw new InvalidOperationException("Test sign-in failed (initiate).") });
        // 3 token: exchange the password for an access token.
        var token = await Post("token", new()
        {
            ["client_id"] = cid, ["grant_type"] = "password",
            ["continuation_token"] = J.Str(challenge["continuation_token"]) ?? throw new InvalidOperationException("Test sign-in failed (challenge)."),
            ["password"] = password, ["scope"] = J.Str(client["scope"])!,
        });
        return J.Str(token["access_token"]) ?? throw new InvalidOperationException("Test sign-in failed (token).");

        async Task<System.Text.Json.Nodes.JsonObject> Post(string step, Dictionary<string, string> form)
        {
            using var res = await http.PostAsync(baseUrl + "/" + step, new FormUrlEncodedContent(form), ct);
            return System.Text.Json.Nodes.JsonNode.Parse(await res.Content.ReadAsStringAsync(ct)) as System.Text.Json.Nodes.JsonObject
                   ?? new System.Text.Json.Nodes.JsonObject();
        }
    }
}
