using System;

namespace Draritix.Producer;

/// <summary>
/// Provides read-only view data about a collection for the collection view model.
/// </summary>
public sealed class DataContainerProperty
{
    private readonly DataContainerPropertyKind _kind;

    private readonly string _labelResource;

    private readonly string _labelSourceText;

    private readonly Func<DataContainerFacts, object> _read;

    private readonly Func<DataContainerFacts, bool> _isRelevant;

    private readonly bool _sortsRowsByLabel;

    /// <summary>
    /// Describes one row of a collection's property view: a label plus delegates that read the
    /// value and decide whether the row applies. Arguments are stored without null checks, so a
    /// null delegate only fails when it is invoked.
    /// </summary>
    public DataContainerProperty(DataContainerPropertyKind kind, string labelResource, string labelSourceText, Func<DataContainerFacts, object> read = null, Func<DataContainerFacts, bool> isRelevant = null, bool sortsRowsByLabel = false)
    {
        _kind = kind;
        _labelResource = labelResource;
        _labelSourceText = labelSourceText;
        _read = read;
        _isRelevant = isRelevant;
        // Defaults to false, so rows keep their given order unless a caller asks for label
        // sorting.
        _sortsRowsByLabel = sortsRowsByLabel;
    }

    /// <summary>
    /// Gets the kind of this property.
    /// </summary>
    public DataContainerPropertyKind Kind => _kind;

    /// <summary>
    /// Gets the application resource holding the property label.
    /// </summary>
    public string LabelResource => _labelResource;

    /// <summary>
    /// Gets the literal source text serving as the label fallback.
    /// </summary>
    public string LabelSourceText => _labelSourceText;

    /// <summary>
    /// Gets the extrapolator producing the value row.
    /// </summary>
    public Func<DataContainerFacts, object> Read => _read;

    /// <summary>
    /// Gets the extrapolator deciding whether the row is meaningful for a given collection.
    /// </summary>
    public Func<DataContainerFacts, bool> IsRelevant => _isRelevant;

    /// <summary>
    /// Gets whether this row is sorted by label.
    /// </summary>
    public bool SortsRowsByLabel => _sortsRowsByLabel;
}
