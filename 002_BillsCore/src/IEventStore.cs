namespace Bills.Core;

public interface IEventStore
{
    bool IsOnline { get; }

    /// <summary>Get all recorded changes. probe:false is the startup snapshot fill.</summary>
    IReadOnlyList<ChangeEvent> LoadAll(bool probe = true);

    /// <summary>Offline is success: true once durable (pending export; reconnect drains).</summary>
    bool Append(ChangeEvent e);
}
