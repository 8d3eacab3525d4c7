using System;

namespace Draritix.Basics;

/// <summary>
/// Management of decimals represented as a class.
/// </summary>
public class ClassDecimalMeasurement : ClassMeasurement
{
    /// <summary>
    /// Gets or sets the actual decimal value of this class.
    /// </summary>
    public decimal? Value { get; set; }

    /// <summary>
    /// Construct an empty instance of type ClassDecimalMeasurement.
    /// </summary>
    public ClassDecimalMeasurement() :
        this(null, null, null, null)
    {
    }

    /// <summary>
    /// Construct an instance of type ClassDecimalMeasurement.
    /// </summary>
    /// <param name="className"></param>
    /// <param name="code"></param>
    /// <param name="description"></param>
    /// <param name="value"></param>
    public ClassDecimalMeasurement(string? className, string code, string description, decimal? value) :
        base(className, code, description)
    {
        // A null value is allowed; the parameterless constructor stores null here.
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
        // Interpolating a null decimal yields an empty string, unlike the string measurement,
        // which throws on null.
        try
        {
            return $"{Value}";
        }
        catch (Exception ex)
        {
            // The last argument is false for both keys, so the same context is recorded on any
            // rethrow path.
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-class-decimal-measurement-value-code", Code, false);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-class-decimal-measurement-value-class-name", ClassName, false);
            throw;
        }
    }
}
