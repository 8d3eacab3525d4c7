using System;

namespace Draritix.Basics;

/// <summary>
/// Management of boolean represented as a class.
/// </summary>
public class ClassBooleanMeasurement : ClassMeasurement
{
    /// <summary>
    /// Gets or sets the actual boolean value of this class.
    /// </summary>
    public bool? Value { get; set; }

    /// <summary>
    /// Construct an empty instance of type ClassBooleanMeasurement.
    /// </summary>
    public ClassBooleanMeasurement() :
        this(null, null, null, null)
    {
    }

    /// <summary>
    /// Construct an instance of type ClassBooleanMeasurement.
    /// </summary>
    /// <param name="className"></param>
    /// <param name="code"></param>
    /// <param name="description"></param>
    /// <param name="value"></param>
    public ClassBooleanMeasurement(string? className, string code, string description, bool? value) :
        base(className, code, description)
    {
        // The parameterless constructor passes null here, so Value starts unset and
        // GetValueAsString then returns an empty string rather than failing.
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
        // The catch only adds context and rethrows, so callers still see the original exception
        // type.
        try
        {
            return $"{Value}";
        }
        catch (Exception ex)
        {
            // The keys carry the code and class name so a failure can be traced to the measurement
            // that raised it.
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-class-boolean-measurement-value-code", Code, false);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-class-boolean-measurement-value-class-name", ClassName, false);
            throw;
        }
    }
}
