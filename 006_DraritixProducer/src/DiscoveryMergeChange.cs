using System.Collections.Generic;

namespace Draritix.Producer;

/// <summary>
/// The result of merging one provider's discovered groups: the group as a whole, and the servers this merge added to it.
/// </summary>
public sealed class DiscoveryMergeChange
{
    /// <summary>
    /// Created only by the merger, once per group of each merge.
    /// </summary>
    internal DiscoveryMergeChange(DiscoveredGroup group, bool isNewGroup, IReadOnlyList<DiscoveredDatabase> added)
    {
        // The live group, so its databases keep changing after this result was returned.
        Group = group;
        IsNewGroup = isNewGroup;
        Added = added;
    }

    /// <summary>
    /// The group, and all servers, of every provider, so far; superglobal groups are one group.
    /// </summary>
    public DiscoveredGroup Group { get; }

    /// <summary>
    /// <c>true</c> when this merge was the first one for the group.
    /// </summary>
    public bool IsNewGroup { get; }

    /// <summary>
    /// The servers this merge added to the group.
    /// </summary>
    public IReadOnlyList<DiscoveredDatabase> Added { get; }
}
