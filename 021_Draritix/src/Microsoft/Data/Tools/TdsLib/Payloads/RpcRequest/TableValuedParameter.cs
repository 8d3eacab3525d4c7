/*
 * Holds one RPC parameter as parsed from or written to the wire, and turns a list of such
 * parameters into a ParameterList. The constructor strips NUL characters from both ends of string
 * values. RawData, when set, holds the parameter's full wire encoding, which the payload builder
 * writes out as it is. GetParameterList reads entries of the form name, space, type as typed
 * parameters without values. It reads other named entries as values, converting each value to the
 * type of a parameter already added under the same name.
 */
using Draritix.Basics;
using Draritix.Data;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;
using Microsoft.SqlServer.Server;

namespace Microsoft.Data.Tools.TdsLib.Payloads.RpcRequest;

public class TableValuedParameter
{
    /// <summary>
    /// Holds a parameter name or, when it contains a space, a "name type" definition that
    /// GetParameterList reads.
    /// </summary>
    public string? ParameterMetadata { get; set; }

    public bool IsByRefValue { get; }

    public bool IsDefaultValue { get; }

    public bool IsEncrypted { get; }

    public TableValuedParametersTypeInfo? TvpTypeInfo { get; }

    public ColumnTypeInfo? TypeInfo { get; }

    public object? Value { get; }

    public ParamCipherInfo? ParamCipherInfo { get; }
    
    /// <summary>
    /// Where the value began in the source buffer and how many bytes it took; both are -1 when not
    /// supplied.
    /// </summary>
    public int ValueOffset { get; set; }
    
    public int ValueLength { get; set; }
    
    public byte[]? RawData { get; set; }

    public TableValuedParameter(string? parameterMetadata, bool isByRefValue, bool isDefaultValue, bool isEncrypted, TableValuedParametersTypeInfo tvpTypeInfo, ColumnTypeInfo typeInfo, object value, ParamCipherInfo paramCipherInfo, int valueOffset = -1, int valueLength = -1, byte[]? rawData = null)
    {
        // Trims NUL characters at both ends, so "abc\0\0" is stored as "abc".
        if (value is string stringValue)
            value = stringValue.Trim('\0');

        ParameterMetadata = parameterMetadata;
        IsByRefValue = isByRefValue;
        IsDefaultValue = isDefaultValue;
        IsEncrypted = isEncrypted;
        TvpTypeInfo = tvpTypeInfo;
        TypeInfo = typeInfo;
        Value = value;
        ParamCipherInfo = paramCipherInfo;
        ValueOffset = valueOffset;
        ValueLength = valueLength;
        RawData = rawData;
    }

    public override string ToString()
    {
        return string.Concat($"TableValuedParameter[ParameterMetadata={ParameterMetadata}, " +
                             $"Value={Value}, " +
                             $"IsByRefValue={IsByRefValue}, " +
                             $"IsDefaultValue={IsDefaultValue}, " +
                             $"IsEncrypted={IsEncrypted}, " +
                             $"TypeInfo={TypeInfo}, " +
                             $"TvpTypeInfo={TvpTypeInfo}, " +
                             $"ParamCipherInfo={ParamCipherInfo}", "]");
    }
}

/// <summary>
/// Ordered list of one batch's parameters; ToString joins the entries with commas.
/// </summary>
public class TableValuedParameters : List<TableValuedParameter>
{
    public TableValuedParameters(IEnumerable<TableValuedParameter> collection)
        : base(collection)
    {
    }

    public TableValuedParameters()
    {
    }

    public override string ToString()
    {
        return $"TableValuedParameters[{StringifyFormat.JoinNull(",", this)}]";
    }
    
    /// <summary>
    /// Returns null when the list is empty. Otherwise entries are handled in order, so a value
    /// entry can only update a parameter that an earlier entry added.
    /// </summary>
    public ParameterList GetParameterList(GlobalState owner, ExecutionOptions executionOptions)
    {
        if (this != null && Count > 0)
        {
            var parameterList = new ParameterList();
            foreach (var tvp in this)
            {
                if (!string.IsNullOrEmpty(tvp.ParameterMetadata) && !tvp.ParameterMetadata.Contains(" "))
                {
                    var parameterValue = tvp.Value!;

                    // If the name is found, the value is converted to that parameter's existing
                    // .NET type and replaces its value. If it is not found, a parameter named
                    // without the leading '@' is added, with a type guessed from the value.
                    var existingParameter = parameterList.GetParameterOrDefault(owner, executionOptions, tvp.ParameterMetadata);
                    if (existingParameter != null)
                    {
                        parameterValue = DataUtility.ConvertTo(owner, executionOptions, existingParameter.DotnetDataType, parameterValue, null, false);
                        existingParameter.Value = parameterValue;
                    }
                    else
                    {
                        var parameterName = tvp.ParameterMetadata.TrimStart('@');
                        var dotnetDataType = DotnetDataType.GetGuessedDotnetDataTypeFromValue(owner, executionOptions, parameterValue);

                        var parameterOther = new Parameter(owner, executionOptions, parameterName, dotnetDataType, parameterValue);
                        parameterList.Add(owner, executionOptions, parameterOther);
                    }
                }
                else
                {
                    // A null name becomes an empty string, which splits into one part and is
                    // skipped. Only exactly two parts count: "@p int" gives the name "@p" and the
                    // type name "int", while "@d decimal(10, 2)" splits into three parts and is
                    // skipped.
                    var definitionParts = (tvp.ParameterMetadata ?? string.Empty).Split(' ');
                    if (definitionParts.Length == 2)
                    {
                        var parameterName = definitionParts[0];
                        var databaseName = definitionParts[1];

                        var dotnetDataType = TdsDataModel.MapSystemDataTypeNameToDotnetDataTypeName(owner, executionOptions, databaseName);

                        var parameterOther = new Parameter(owner, executionOptions, parameterName, dotnetDataType, null);
                        parameterList.Add(owner, executionOptions, parameterOther);
                    }
                }
            }

            return parameterList;
        }

        return null;
    }
}
