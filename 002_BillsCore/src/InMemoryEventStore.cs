/*
 * Keeps change events in a lock-guarded list; LoadAll hands out a snapshot copy and ignores probe,
 * while IsOnline and Append always report success.
 */
namespace Bills.Core;

/// <summary>In-memory store: tests, previews and the demo.</summary>
public sealed class InMemoryEventStore : IEventStore
{
    private readonly object _gate = new();
    private readonly List<ChangeEvent> _events;
    public InMemoryEventStore(IEnumerable<ChangeEvent>? initial = null)
    {
        // Copies the initial events, so later changes to the caller's collection don't reach the
        // store.
        _events = (initial ?? Array.Empty<ChangeEvent>()).ToList();
    }
    public bool IsOnline => true;
    public IReadOnlyList<ChangeEvent> LoadAll(bool probe = true)
    {
        lock (_gate) return _events.ToArray();
    }
    public bool Append(ChangeEvent e)
    {
        lock (_gate) _events.Add(e);
        return true;
    }
}
