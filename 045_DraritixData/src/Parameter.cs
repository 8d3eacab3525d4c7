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
    /// <param name="documentation">Description of the parameter.</param>
    /// <param name="isOutput">Whether the parameter returns a value.</param>
    public Parameter(GlobalState owner, ExecutionOptions executionOptions, string name, string dotnetDataType, object value, bool excludeFromLogging = false, string documentation = null, bool isOutput = false)
    {
        Name = name;
        DotnetDataType = dotnetDataType;
        Value = value;
        ExcludeFromLogging = excludeFromLogging;
        Documentation = documentation;
        IsOutput = isOutput;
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
    public string Name { get; }

    /// <summary>.NET data type name of the value.</summary>
    public string DotnetDataType { get; set; }

    /// <summary>Value.</summary>
    public object Value { get; set; }

    /// <summary>Whether the value is left out of logging.</summary>
    public bool ExcludeFromLogging { get; }

    /// <summary>Description of the parameter.</summary>
    public string Documentation { get; set; }

    /// <summary>Whether the parameter returns a value.</summary>
    public bool IsOutput { get; }

    /// <inheritdoc/>
    public override string ToString()
    {
        return $"{Name} ({DotnetDataType}) = {(ExcludeFromLogging ? "***" : Value)}";
    }
}
