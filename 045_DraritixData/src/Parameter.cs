using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// A named value handed to a SQL statement or a provider call, with its .NET data type.
/// </summary>
public class Parameter
{
    /// <summary>
    /// Create a parameter.
    /// </summary>
    /// <param name="owner">State of the owner invoking this method.</param>
    /// <param name="executionOptions">Options of the execution.</param>
    /// <param name="name">Name of the parameter.</param>
    /// <param name="dotnetDataType">.NET data type name of the value, such as "string" or "int32".</param>
    /// <param name="value">Value.</param>
    /// <param name="excludeFromLogging">Whether the value is left out of logging, such as a password.</param>
    /// <param name="tag">What the caller keeps with the parameter, such as the value as text it came from.</param>
    /// <param name="isDefaultValue">Whether the value is the default of the parameter, not given by the user.</param>
    public Parameter(GlobalState owner, ExecutionOptions executionOptions, string name, string dotnetDataType, object value, bool excludeFromLogging = false, object tag = null, bool isDefaultValue = false)
    {
        Name = name;
        DotnetDataType = dotnetDataType;
        Value = value;
        ExcludeFromLogging = excludeFromLogging;
        Tag = tag;
        IsDefaultValue = isDefaultValue;
    }

    /// <summary>
    /// Create a parameter whose data type follows from its value.
    /// </summary>
    public Parameter(string name, object value)
    {
        Name = name;
        Value = value;
        DotnetDataType = value?.GetType().Name.ToLowerInvariant();
    }

    /// <summary>Name of the parameter.</summary>
    public string Name { get; set; }

    /// <summary>.NET data type name of the value.</summary>
    public string DotnetDataType { get; set; }

    /// <summary>Value.</summary>
    public object Value { get; set; }

    /// <summary>Whether the value is left out of logging.</summary>
    public bool ExcludeFromLogging { get; }

    /// <summary>Description of the parameter.</summary>
    public string Documentation { get; set; }

    /// <summary>What the caller keeps with the parameter; null for nothing.</summary>
    public object Tag { get; }

    /// <summary>Whether the value is the default of the parameter, not given by the user.</summary>
    public bool IsDefaultValue { get; }

    /// <summary>
    /// The value as a value of the column: converted to the .NET data type of the column.
    /// </summary>
    public object GetFieldValue(GlobalState owner, ExecutionOptions executionOptions, DatabaseColumn column)
    {
        if (column == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenpar020", $"The column for the value of parameter '{Name}' is missing.");
        }

        if (Value == null || string.IsNullOrEmpty(column.DotnetDataType))
        {
            return Value;
        }

        return DataUtility.ConvertTo(owner, executionOptions, Draritix.Data.DotnetDataType.GetType(owner, executionOptions, column.DotnetDataType, false), Value);
    }

    /// <inheritdoc/>
    public override string ToString()
    {
        return $"{Name} ({DotnetDataType}) = {(ExcludeFromLogging ? "***" : Value)}";
    }
}
