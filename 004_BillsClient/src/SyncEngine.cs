/*
 * The sync runs in a fixed order: first it uploads until the outbox comes back empty, then it
 * pulls pages from the stored cursor, then it saves the store. _one is shared by every call, so a
 * second SyncAsync waits for the first to finish.
 */
using Bills.Core;

namespace Bills.Client;

public sealed partial class SyncEngine {
    /// <summary>
    /// Uploads the outbox in batches, then pulls every page the server holds after the cursor.
    /// One sync at a time; an unreachable server gives an offline result, not a throw.
    /// </summary>
    public async Task<SyncResult> SyncAsync(ClientStore store, CancellationToken ct = default) {
        await _one.WaitAsync(ct);
        try {
            int up = 0, pulled = 0, rejected = 0;
            SyncResult result;
            try {
                // The loop stops only when TakeOutbox returns an empty batch.
                for (List<ChangeEvent> batch = store.TakeOutbox(Batch); batch.Count > 0; batch = store.TakeOutbox(Batch)) {
                    var (_, _, refusedIds) = await _api.PostEventsAsync(store.HouseholdId, batch, ct);
                    // Only ids that the server lists as refused are rejected, and the rest of the
                    // batch counts as uploaded. For example, a batch of 10 with 2 refused adds 8
                    // to up and 2 to rejected.
                    var refused = batch.Where(e => refusedIds.Contains(e.Id)).ToList();
                    store.MarkRejected(refused);
                    store.MarkUploaded(batch.Except(refused).ToList());
                    rejected += refused.Count;
                    up += batch.Count - refused.Count;
                }
                EventPage page;
                do {
                    page = await _api.GetEventsAsync(store.HouseholdId, store.Cursor, ct);
                    // Each request uses store.Cursor, and Merge receives the page's new cursor.
                    pulled += store.Merge(page.Events, page.Cursor);
                } while (page.More);
                store.IsOnline = true;
                store.LastSyncUtc = DateTime.UtcNow;
                result = new SyncResult(true, up, pulled, rejected, "");
            } catch (ApiException ex) when (ex.IsOffline) {
                store.IsOnline = false;
                result = new SyncResult(false, up, pulled, rejected, ex.Message);
            }
            await store.SaveAsync();
            return result;
        } finally {
            _one.Release();
        }
    }
}
