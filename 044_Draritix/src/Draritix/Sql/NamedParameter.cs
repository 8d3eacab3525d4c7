using Draritix.Data;

namespace Draritix.Sql.V1;

/// <summary>
/// A parameter of a table function as given in a statement: a constant or the compiled
/// expression which gives its value for each evaluation.
/// </summary>
internal sealed class NamedParameter
{
    /// <summary>
    /// Constructs a parameter.
    /// </summary>
    /// <param name="method">Compiled expression of the value; null for none.</param>
    /// <param name="constantValue">Value when the expression is constant; null otherwise.</param>
    /// <param name="dotnetDataType">.NET data type of the parameter.</param>
    /// <param name="documentation">Description of the parameter; null for none.</param>
    /// <param name="tag">Tag of the parameter; null for none.</param>
    /// <param name="isDefaultValue">Whether the value is the default of the parameter.</param>
    public NamedParameter(ProjectionMeta method, object constantValue, string dotnetDataType, string documentation, object tag, bool isDefaultValue)
    {
        Method         = method;
        ConstantValue  = constantValue;
        DotnetDataType = dotnetDataType;
        Documentation  = documentation;
        Tag            = tag;
        IsDefaultValue = isDefaultValue;
    }

    /// <summary>
    /// Constructs a parameter of a built-in table function.
    /// </summary>
    public NamedParameter(ProjectionMeta method, object constantValue, string dotnetDataType)
        : this(method, constantValue, dotnetDataType, null, null, false)
    {
    }

    /// <summary>
    /// Compiled expression of the value; null for none.
    /// </summary>
    public ProjectionMeta Method { get; }

    /// <summary>
    /// Value when the expression is constant; null otherwise.
    /// </summary>
    public object ConstantValue { get; }

    /// <summary>
    /// .NET data type of the parameter.
    /// </summary>
    public string DotnetDataType { get; }

    /// <summary>
    /// Description of the parameter.
    /// </summary>
    public string Documentation { get; }

    /// <summary>
    /// Tag of the parameter.
    /// </summary>
    public object Tag { get; }

    /// <summary>
    /// Whether the value is the default of the parameter.
    /// </summary>
    public bool IsDefaultValue { get; }
}
