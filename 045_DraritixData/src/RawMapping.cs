namespace Draritix.Data;

/// <summary>
/// Configuration for a raw mapping of rows of objects with unmapped fields.
/// </summary>
/// <typeparam name="TRaw">Fields in the raw object.</typeparam>
public class RawMapping<TRaw>
{
    /// <summary>
    /// Initiates an instance of the 'RawMapping' class.
    /// </summary>
    public RawMapping()
    {
    }

    /// <summary>
    /// Starts as an empty list, so Rules is non-null until a caller assigns null through the
    /// setter.
    /// </summary>
    private System.Collections.Generic.List<RawMappingRule<TRaw>> _rules = new();

    /// <summary>
    /// Returns the live list, so callers add or remove rules in place; the setter replaces it
    /// wholesale without copying.
    /// </summary>
    public System.Collections.Generic.List<RawMappingRule<TRaw>> Rules
    {
        get
        {
            return _rules;
        }
        set
        {
            _rules = value;
        }
    }
}
