namespace Draritix.Basics;

/// <summary>
/// Management of strings represented as a class.
/// </summary>
public class ClassStringMeasurement : ClassMeasurement
{
    /// <summary>
    /// Gets or sets the actual string value of this class.
    /// </summary>
    public string? Value { get; set; }

    /// <summary>
    /// Construct an empty instance of type ClassStringMeasurement.
    /// </summary>
    public ClassStringMeasurement() :
        this(null, null, null, null)
    {
    }

    /// <summary>
    /// Construct an instance of type ClassStringMeasurement.
    /// </summary>
    /// <param name="className"></param>
    /// <param name="code"></param>
    /// <param name="description"></param>
    /// <param name="value"></param>
    public ClassStringMeasurement(string? className, string code, string description, string? value) :
        base(className, code, description)
    {
        Value = value;
    }

    /// <summary>
    /// Gets the value as a string.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions"></param>
    /// <returns></returns>
    public override string GetValueAsString(GlobalState owner, ExecutionOptions executionOptions)
    {
        // A null value is rejected rather than turned into an empty string, unlike the boolean and
        // decimal measurements, so a measurement built with the parameterless constructor fails
        // here until Value is set.
        if (Value == null)
        {
            // The message code identifies this failure to support and must stay unique among the
            // system exception codes.
            throw new DraritixSystemException(owner, executionOptions, "itgensmt001", "Can not get value from null string. Please contact Draritix");
        }

        return Value;
    }
}
