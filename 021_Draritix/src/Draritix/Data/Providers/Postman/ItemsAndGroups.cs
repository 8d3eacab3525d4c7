using Draritix.Data.Providers.Postman;

namespace Draritix.Data.Providers.Postman;

/// <summary>
/// Group containing items having requests and subgroups.
/// </summary>
public class ItemsAndGroups
{
    /// <summary>
    /// Items.
    /// </summary>
    public System.Collections.Generic.List<Item> Items
    {
        get => _items;
        set => _items = value;
    }

    /// <summary>
    /// Groups.
    /// </summary>
    public System.Collections.Generic.List<ItemGroup> ItemGroups
    {
        get => _itemGroups;
        set => _itemGroups = value;
    }

    /// <summary>
    /// Both lists start empty. The type has no JSON attributes and does not derive from Base, so
    /// reading depends on the converter named at each use.
    /// </summary>
    private System.Collections.Generic.List<Item> _items = new System.Collections.Generic.List<Item>();

    private System.Collections.Generic.List<ItemGroup> _itemGroups
        = new System.Collections.Generic.List<ItemGroup>();

    /// <summary>
    /// For debug purposes.
    /// </summary>
    public override string ToString()
    {
        // Throws if either list was set to null.
        return $"{ItemGroups.Count:N0} groups, {Items.Count:N0} items.";
    }
}
