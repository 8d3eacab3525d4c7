namespace Draritix.Data;

/// <summary>
///     Class to convert a simple filter in a table function parameter.
/// </summary>
public class SimpleFilterToTableFunctionParameter
{
    /// <summary>
    ///    Constructor.
    /// </summary>
    public SimpleFilterToTableFunctionParameter(string sourceColumnName, string fromParameterName, string toParameterName, string documentation)
    {
        // The mapping holds plain names only. Nothing is checked here, so null or empty names are
        // passed on unchanged.
        SourceColumnName = sourceColumnName;
        FromParameterName = fromParameterName;
        ToParameterName = toParameterName;
        Documentation = documentation;
        Documentation = documentation;
    }

    /// <summary>
    ///    Name of the column to apply the filter to.
    /// </summary>
    public string SourceColumnName { get; protected set; }

    /// <summary>
    ///    Name of the table function parameter representing the from-value.
    /// </summary>
    public string FromParameterName { get; protected set; }

    /// <summary>
    ///    Name of the table function parameter representing the to-value.
    /// </summary>
    public string ToParameterName { get; protected set; }

    /// <summary>
    ///    Documentation on this convertion.
    /// </summary>
    public string Documentation { get; protected set; }

    /// <summary>
    ///    Additional information for users.
    /// </summary>
    public virtual string AdditionalInformation
    {
        get => null;
    }
}
