namespace Draritix.Data;

/// <summary>
/// One step of a path expression (root, name, index, name + filter).
/// </summary>
public readonly struct JsonPathStep
{
    private readonly JsonPathStepKind _kind;
    private readonly string      _name;
    /// <summary>
    /// Null-free copies are computed once in the constructor so internal readers can avoid null
    /// checks on every step access.
    /// </summary>
    private readonly string      _nameOrEmpty;
    private readonly string[]    _filterProperty;
    private readonly string[]    _filterPropertyOrEmpty;
    private readonly string      _filterValue;
    private readonly int         _index;

    /// <summary>
    /// Index defaults to zero, so a non-index step reports Index 0; Kind, not Index, tells whether
    /// the step is an index.
    /// </summary>
    internal JsonPathStep(JsonPathStepKind kind, string name, string[] filterProperty, string filterValue, int index = 0)
    {
        _kind = kind;
        _name = name;
        _nameOrEmpty = name ?? string.Empty;
        _filterProperty = filterProperty;
        // The shared empty array is used for a missing filter, so every filter-free step has the
        // same empty instance and no allocation.
        _filterPropertyOrEmpty = filterProperty ?? System.Array.Empty<string>();
        _filterValue = filterValue;
        _index = index;
    }

    /// <summary>Kind of this path step (root, name, index, filter).</summary>
    public JsonPathStepKind Kind => _kind;

    /// <summary>Property or filter name when applicable; <see langword="null"/> otherwise.</summary>
    public string Name => _name;

    /// <summary>Name, never <see langword="null"/>; empty string when the step has no name.</summary>
    internal string NameOrEmpty => _nameOrEmpty;

    /// <summary>Filter property keys when <see cref="Kind"/> is <see cref="JsonPathStepKind.NameFilter"/>.</summary>
    public string[] FilterProperty => _filterProperty;

    /// <summary>Filter keys, never <see langword="null"/>; empty array when the step has no filter.</summary>
    internal string[] FilterPropertyOrEmpty => _filterPropertyOrEmpty;

    /// <summary>Expected scalar filter value.</summary>
    public string FilterValue => _filterValue;

    /// <summary>Zero-based index when <see cref="Kind"/> is <see cref="JsonPathStepKind.Index"/>.</summary>
    public int Index => _index;
}
