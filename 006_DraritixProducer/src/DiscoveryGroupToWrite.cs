using System.Collections.Generic;
using System.Linq;
using Draritix.Data;

namespace Draritix.Producer;

/// <summary>
/// A group to add under a shared ID to an on-disk database groups file, written to explicitly by a wizard.
/// </summary>
public sealed class DiscoveryGroupToWrite(
    System.Guid id, 
    string name, 
    int sortingOrder, 
    string? iconResourceName16, 
    string? iconResourceName32, 
    IEnumerable<SerializableDatabase> databases)
{
    /// <summary>
    /// The shared ID.
    /// </summary>
    public System.Guid Id { get; } = id;

    /// <summary>
    /// The display name, translated.
    /// </summary>
    public string Name { get; } = name;

    /// <summary>
    /// The sorting order.
    /// </summary>
    public int SortingOrder { get; } = sortingOrder;

    /// <summary>
    /// The 16 pixels icon, from the group's, the provider's or, failing those, the default icon.
    /// </summary>
    public string? IconResourceName16 { get; } = iconResourceName16;

    /// <summary>
    /// The 32 pixels icon, from the group's, the provider's or, failing those, the default icon.
    /// </summary>
    public string? IconResourceName32 { get; } = iconResourceName32;

    /// <summary>
    /// The servers, as they were found.
    /// </summary>
    public IReadOnlyList<SerializableDatabase> Databases { get; } = databases.ToList();
}
