namespace Draritix.Data
{
/// <summary>
/// A sequence.
/// </summary>
public class SequenceSpecification
{
    private string _name;
    /// <summary>
    /// All numeric settings are nullable, so null means the value is not given, which differs from
    /// zero.
    /// </summary>
    private decimal? _start;
    private decimal? _increment;
    private decimal? _cache;
    /// <summary>
    /// This holds a current value next to the start value, so the two can disagree for an existing
    /// sequence.
    /// </summary>
    private decimal? _currentValue;
    private string _documentation;
    private string _forTableName;

    /// <summary>
    /// Constructs the sequence named <paramref name="name"/>.
    /// </summary>
    /// <param name="name">Name of the sequence.</param>
    public SequenceSpecification(string name)
    {
        Name = name;
    }

    /// <summary>
    /// Returns the name of the sequence.
    /// </summary>
    public string Name
    {
        get => _name;
        set => _name = value;
    }

    /// <summary>
    /// Returns the start value of the sequence.
    /// </summary>
    public decimal? Start
    {
        get => _start;
        set => _start = value;
    }

    /// <summary>
    /// Returns the increment of the sequence.
    /// </summary>
    public decimal? Increment
    {
        get => _increment;
        set => _increment = value;
    }

    /// <summary>
    /// Returns the caching value of the sequence.
    /// </summary>
    public decimal? Cache
    {
        get => _cache;
        set => _cache = value;
    }

    /// <summary>
    /// Returns the current value of the sequence.
    /// </summary>
    public decimal? CurrentValue
    {
        get => _currentValue;
        set => _currentValue = value;
    }

    /// <summary>
    /// Documentation about this sequence.
    /// </summary>
    public string Documentation
    {
        get => _documentation;
        set => _documentation = value;
    }

    /// <summary>
    /// For which table this sequence is (e.g. for supporting an identity property).
    /// </summary>
    public string ForTableName
    {
        // Null when the sequence is not tied to a table.
        get => _forTableName;
        set => _forTableName = value;
    }
}
}
