/*
 * Drives the client library against an in-process cloud server over real HTTP. Each test gets a
 * fresh server on its own port, so households, invites and feedback never leak between tests.
 * Helpers create clients per user, open household clients on named devices with in-memory
 * persistence, and join users through invites issued by the owner. The tests cover two-device
 * sync, offline behaviour, household settings, invites, member roles and the feedback admin rules.
 */
using System.Net;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using Bills.Client;
using Bills.CloudStub;
using Bills.Core;
using Microsoft.AspNetCore.Builder;

namespace Bills.Tests;

/// <summary>The client against the cloud stand-in, started for each test on a free localhost port with
/// one household, "Home", owned by "sam" (the app admin). A user's token is their id.</summary>
public sealed class CloudTests : IAsyncLifetime
{
    private WebApplication _server = null!;
    private string _url = "";

    public async Task InitializeAsync()
    {
        // Binding to port 0 lets the OS pick a free port, and the listener is stopped so the
        // server can bind that port next.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        _url = $"http://localhost:{((IPEndPoint)probe.LocalEndpoint).Port}";
        probe.Stop();
        _server = CloudStub.CloudStub.Build(["--urls", _url, "--user", "sam", "--name", "Sam", "--household", "Home"]);
        await _server.StartAsync();
    }

    public async Task DisposeAsync() => await _server.DisposeAsync();

    /// <summary>
    /// Each call builds a separate HttpClient, so different users can act in the same test without
    /// sharing headers.
    /// </summary>
    private BillsApi Api(string user) => new(new HttpClient
    {
        BaseAddress = new Uri(_url + "/"),
        DefaultRequestHeaders = { Authorization = new AuthenticationHeaderValue("Bearer", user) },
    });

    private async Task<string> HomeId() => (await Api("sam").GetMeAsync()).Households.Single().Id;

    /// <summary>
    /// The cache is preferred only when a cached view is supplied, so a call without one must reach
    /// the server.
    /// </summary>
    private static Task<HouseholdClient> Open(BillsApi api, string householdId, string device, IClientPersistence? files = null,
        HouseholdView? cached = null) =>
        HouseholdClient.OpenAsync(api, files ?? new MemoryPersistence(), householdId, device, "Sam", cached, null, preferCache: cached != null);

    private async Task<BillsApi> Join(string user, string name, string householdId)
    {
        // The owner issues a join invite, the new user accepts it, and the returned id must be the
        // household they joined.
        var invite = await Api("sam").CreateJoinInviteAsync(householdId);
        var api = Api(user);
        Assert.Equal(householdId, await api.AcceptInviteAsync(invite.Token, name, null));
        return api;
    }

    [Fact]
    public async Task TwoDevicesSeeEachOthersChangesAfterSync()
    {
        var id = await HomeId();
        var pc = await Open(Api("sam"), id, "PC");
        var laptop = await Open(Api("sam"), id, "LAPTOP");

        var rent = pc.Session.NewBill("Rent", "Essential");
        rent.UnitCost = 800m;
        pc.Session.CreateBill(rent);
        // One bill uploaded, none rejected, and the outbox is emptied by the successful sync.
        var up = await pc.SyncAsync();
        Assert.Equal((true, 1, 0, 0), (up.Online, up.Uploaded, up.Rejected, pc.Store.OutboxCount));

        var down = await laptop.SyncAsync();
        Assert.Equal((true, 1), (down.Online, down.Pulled));
        Assert.Equal(800m, laptop.Session.State.Bills[rent.Id].UnitCost);

        // Changes travel laptop, then server, then PC, so the archive is pushed before the PC
        // pulls. The PC's store then holds two records, the creation and the archive.
        laptop.Session.ArchiveBill(rent.Id);
        await laptop.SyncAsync();
        await pc.SyncAsync();
        Assert.True(pc.Session.State.Bills[rent.Id].Archived);
        Assert.Equal(2, pc.Store.LoadAll().Count);
    }

    [Fact]
    public async Task OfflineSyncIsAResultAndTheCopyOnThisPcStillOpens()
    {
        var id = await HomeId();
        var files = new MemoryPersistence();
        var pc = await Open(Api("sam"), id, "PC", files);
        var view = pc.View;
        var rent = pc.Session.NewBill("Rent", "Essential");
        pc.Session.CreateBill(rent);
        await pc.SyncAsync();
        // Stopping the server after a first successful sync makes the next sync fail to connect.
        await _server.StopAsync();

        pc.Session.SetSavings(100m);
        // A failed sync comes back as a result with Online false and an error message rather than
        // throwing. The change stays queued in the outbox.
        var result = await pc.SyncAsync();
        Assert.False(result.Online);
        Assert.NotEmpty(result.Error);
        Assert.Equal((false, 1), (pc.Store.IsOnline, pc.Store.OutboxCount));

        // Reusing the same persistence with the cached view opens without the server, keeping both
        // the synced bill and the unsent savings change.
        var reopened = await Open(Api("sam"), id, "PC", files, view);
        Assert.Equal((rent.Id, 100m), (reopened.Session.State.Bills.Single().Key, reopened.Session.State.Money.Savings));
        // A device with empty persistence and no cache has to reach the server, so it throws while
        // the server is down.
        await Assert.ThrowsAsync<ApiException>(() => Open(Api("sam"), id, "NEW-PC"));
    }

    [Fact]
    public async Task HouseholdSettingsChangeReachesTheSessions()
    {
        var id = await HomeId();
        var pc = await Open(Api("sam"), id, "PC");
        var alex = await Open(await Join("alex", "Alex", id), id, "ALEX-PC");
        var wage = new IncomeSource { Id = "wage", Name = "Wage", Amount = 2000m, Rule = new IncomeRule(IncomeRuleType.MonthlyOnDay, 30) };
        pc.Session.CreateIncome(wage);

        // Only the owner may change settings. The income-to-member map names the user id "alex",
        // which the settings report back as the display name "Alex".
        await pc.UpdateSettingsAsync("Our home", new JsonObject
        {
            ["bankHolidayRegion"] = BankHolidayRegions.Scotland, ["cycleIncomeId"] = "wage", ["payIncomes"] = new JsonObject { ["wage"] = "alex" },
        });

        Assert.Equal(("Our home", "wage", "Alex"), (pc.Settings.Name, pc.Settings.CycleIncomeId, pc.Settings.PayIncomes["wage"]));
        // 30 Nov 2026 is St Andrew's Day, a Scottish bank holiday: the wage moves back to the Friday.
        Assert.Equal(new DateOnly(2026, 11, 27), pc.Session.Engine.Current(new DateOnly(2026, 12, 10)).Start);
        // Alex's client sees the change only after an explicit refresh, and the members come back
        // in join order.
        await alex.RefreshSettingsAsync();
        Assert.Equal(BankHolidayRegions.Scotland, alex.Settings.BankHolidayRegion);
        Assert.Equal(new[] { "Sam", "Alex" }, alex.Settings.Members);
        // A plain member's settings update is refused with 403.
        var refused = await Assert.ThrowsAsync<ApiException>(() => alex.UpdateSettingsAsync("Mine", new JsonObject()));
        Assert.Equal(HttpStatusCode.Forbidden, refused.Status);
    }

    [Fact]
    public async Task InvitesAddAMemberOrStartANewHousehold()
    {
        var id = await HomeId();
        var sam = Api("sam");
        var invite = await sam.CreateJoinInviteAsync(id);
        var alex = Api("alex");
        var preview = await alex.PreviewInviteAsync(invite.Token);
        // The preview is readable by someone not yet in the household, and reports the inviter's
        // display name.
        Assert.Equal(("join", "Sam", true), (preview.Type, preview.InviterName, preview.Valid));

        Assert.Equal(id, await alex.AcceptInviteAsync(invite.Token, "Alex", null));
        Assert.Contains((await sam.GetHouseholdAsync(id)).Members, m => (m.UserId, m.DisplayName, m.Role) == ("alex", "Alex", "Member"));
        // A join invite is single-use: once accepted it previews as invalid, and a second user
        // cannot accept it.
        Assert.False((await alex.PreviewInviteAsync(invite.Token)).Valid);
        await Assert.ThrowsAsync<ApiException>(() => Api("jo").AcceptInviteAsync(invite.Token, "Jo", null));

        var fresh = await alex.CreateNewInviteAsync();
        Assert.Equal("new", fresh.Type);
        var jo = Api("jo");
        // Accepting a "new" invite with a name creates a separate household with the accepter as
        // Owner.
        var flat = await jo.AcceptInviteAsync(fresh.Token, "Jo", "Jo's flat");
        var mine = Assert.Single((await jo.GetMeAsync()).Households);
        Assert.Equal((flat, "Jo's flat", "Owner", "Jo"), (mine.Id, mine.Name, mine.Role, mine.DisplayName));
        Assert.NotEqual(id, flat);
    }

    [Fact]
    public async Task OwnersChangeRolesAndRemoveMembers()
    {
        var id = await HomeId();
        var sam = Api("sam");
        var alex = await Join("alex", "Alex", id);
        await Join("jo", "Jo", id);

        // Members cannot remove others until they are promoted to Owner.
        var forbidden = await Assert.ThrowsAsync<ApiException>(() => alex.RemoveMemberAsync(id, "jo"));
        Assert.Equal(HttpStatusCode.Forbidden, forbidden.Status);
        Assert.Equal("Owner", (await sam.PutMemberAsync(id, "alex", new JsonObject { ["role"] = "Owner" })).Role);
        await alex.RemoveMemberAsync(id, "jo");
        // A removed member loses the household from their own list, and reading it directly
        // returns 403.
        Assert.Empty((await Api("jo").GetMeAsync()).Households);
        Assert.Equal(HttpStatusCode.Forbidden, (await Assert.ThrowsAsync<ApiException>(() => Api("jo").GetHouseholdAsync(id))).Status);

        // An owner may remove themselves, which leaves Alex as the only member and still Owner.
        await sam.RemoveMemberAsync(id, "sam");
        var left = Assert.Single((await alex.GetHouseholdAsync(id)).Members);
        Assert.Equal(("alex", "Owner"), (left.UserId, left.Role));
    }

    [Fact]
    public async Task FeedbackIsSentByAnyoneAndReadByTheAppAdmin()
    {
        var alex = await Join("alex", "Alex", await HomeId());
        // Any member can send feedback, which starts with status "New" and carries the sender's
        // display name.
        await alex.SendFeedbackAsync("bug", "The chart is blank", "windows", "1.2.3");

        var sam = Api("sam");
        var item = Assert.Single(await sam.ListFeedbackAsync());
        Assert.Equal(("bug", "The chart is blank", "Alex", "New"), (item.Kind, item.Text, item.Name, item.Status));
        await sam.SetFeedbackStatusAsync(item.Id, "Planned");
        Assert.Equal("Planned", Assert.Single(await sam.ListFeedbackAsync()).Status);
        // Listing feedback is limited to the app admin, so a plain member gets 403.
        Assert.Equal(HttpStatusCode.Forbidden, (await Assert.ThrowsAsync<ApiException>(() => alex.ListFeedbackAsync())).Status);
    }
}
