namespace Draritix.Data;

/// <summary>
/// Category of a provider attribute, used for grouping and display purposes.
/// </summary>
public class ProviderAttributeCategory
{
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="name">Name of the category.</param>
    /// <param name="label">Label of the category.</param>
    /// <param name="order">Display order of the category.</param>
    /// <param name="displayOrderBandStart">Higher beginning of the display order. Grouped by category.</param>
    /// <param name="collapseOnLogOn">Flag indicating whether a category is collapsed when a user logs on.</param>
    public ProviderAttributeCategory(string name, string label, int order, int displayOrderBandStart = 0, bool collapseOnLogOn = false)
    {
        // Values are stored as given without checking; Order and DisplayOrderBandStart may differ,
        // as for Advanced with 999 and 950.
        Name = name;
        Label = label;
        // Orders categories against each other; DisplayOrderBandStart is a separate value kept for
        // ordering the attributes inside the category.
        Order = order;
        DisplayOrderBandStart = displayOrderBandStart;
        CollapseOnLogOn = collapseOnLogOn;
    }

    /// <summary>
    /// Name of the category.
    /// </summary>
    public string Name { get; }

    /// <summary>
    /// Label of the category.
    /// </summary>
    public string Label { get; }

    /// <summary>
    /// Display order of the category.
    /// </summary>
    public int Order { get; }

    /// <summary>
    /// Display order of the category.
    /// </summary>
    public int DisplayOrderBandStart { get; }

    /// <summary>
    /// Flag indicating whether a category is collapsed when a user logs on.
    /// </summary>
    public bool CollapseOnLogOn { get; }

    /// <summary>
    /// Order used for creating groups at LogOn.
    /// </summary>
    public int LogOnGroupOrder => CollapseOnLogOn ? 1 : 0;
}
