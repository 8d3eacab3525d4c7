namespace Draritix.Data;

/// <summary>
/// Options to apply for the object name mapper.
/// </summary>
public class ObjectNameMapperOptions
{
    /// <summary>
    /// Holds the constructor argument as given; it is never validated, so it may be null or empty.
    /// </summary>
    private readonly string _originCode;

    public string OriginCode
    {
        get
        {
            return _originCode;
        }
    }

    /// <summary>
    /// Initiates an instance of the 'ObjectNameMapperOptions' class.
    /// </summary>
    public ObjectNameMapperOptions(
        Draritix.Basics.GlobalState     owner,
        Draritix.Basics.ExecutionOptions executionOptions,
        string                           originCode
    )
    {
        // Owner and execution options are accepted for signature consistency but not stored.
        _originCode = originCode;
    }
}
