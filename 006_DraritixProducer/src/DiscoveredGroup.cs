using System.Collections.Generic;

namespace Draritix.Producer;

/// <summary>
/// A group of servers, discovered by one or more providers: a superglobal group merges all of them into one.
/// </summary>
public sealed class DiscoveredGroup
{
    /// <summary>
    /// The merger's lock, shared by all its groups, not one per group.
    /// </summary>
    private readonly object _locker;

    private readonly List<DiscoveredDatabase> _databases = new();

    /// <summary>
    /// Internal: only the merger creates groups, so every group uses its lock.
    /// </summary>
    internal DiscoveredGroup(object locker, System.Guid id, string name, int sortingOrder, string? iconResourceName16, string? iconResourceName32, string? documentationUrl)
    {
        Id = id;
        Name = name;
        SortingOrder = sortingOrder;
        IconResourceName16 = iconResourceName16;
        IconResourceName32 = iconResourceName32;
        DocumentationUrl = documentationUrl;

        _locker = locker;
    }

    /// <summary>
    /// The shared ID.
    /// </summary>
    public System.Guid Id { get; }

    /// <summary>
    /// The display name, translated. Taken over from a later merge of newly discovered groups.
    /// </summary>
    public string Name { get; internal set; }

    /// <summary>
    /// The sorting order. Taken over from a later merge of newly discovered groups.
    /// </summary>
    public int SortingOrder { get; internal set; }

    /// <summary>
    /// The 16 pixels icon, from the group's, the provider's or, failing those, the default icon; the first instance's wins for a superglobal group.
    /// </summary>
    public string? IconResourceName16 { get; }

    /// <summary>
    /// The 32 pixels icon, from the group's, the provider's or, failing those, the default icon; the first instance's wins for a superglobal group.
    /// </summary>
    public string? IconResourceName32 { get; }

    /// <summary>
    /// The provider's documentation address; from the first instance.
    /// </summary>
    public string? DocumentationUrl { get; }

    /// <summary>
    /// The servers of all instances, by name, without duplicates; up to date even while a provider is still discovering.
    /// </summary>
    public IReadOnlyList<DiscoveredDatabase> Databases
    {
        get
        {
            lock (_locker)
            {
                // Copied under the lock, as the merger adds to the list while a provider is
                // discovering.
                return _databases.ToArray();
            }
        }
    }

    /// <summary>
    /// The live list, unguarded; callers must hold the shared lock, as the merger does while it
    /// adds.
    /// </summary>
    internal List<DiscoveredDatabase> DatabaseList => _databases;
}
