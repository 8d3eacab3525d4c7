namespace Draritix.Basics;

/// <summary>
/// A named measurement of a class, such as a counter or a setting, reported among the
/// performance statistics.
/// </summary>
public abstract class ClassMeasurement
{
    /// <summary>
    /// Construct a measurement.
    /// </summary>
    /// <param name="className">Name of the class measured.</param>
    /// <param name="code">Code of the measurement, unique within the class.</param>
    /// <param name="description">Description of the measurement.</param>
    protected ClassMeasurement(string className, string code, string description)
    {
        ClassName = className;
        Code = code;
        Description = description;
    }

    /// <summary>
    /// Gets the name of the class measured.
    /// </summary>
    public string ClassName { get; }

    /// <summary>
    /// Gets the code of the measurement.
    /// </summary>
    public string Code { get; }

    /// <summary>
    /// Gets the description of the measurement.
    /// </summary>
    public string Description { get; }

    /// <summary>
    /// Gets the value as a string.
    /// </summary>
    public abstract string GetValueAsString(GlobalState owner, ExecutionOptions executionOptions);
}
