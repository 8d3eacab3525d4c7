using Draritix.Basics;
using Newtonsoft.Json.Linq;


namespace Draritix.Data.Providers.OData;

/// <summary>
/// Base class for OData version 4 providers providing access to OData feeds.
/// </summary>
/// <remarks>
/// Initializes a new instance of the <see>ODataV4ProviderBase</see> class.
/// </remarks>
/// <param name="owner">CPU and memory resources in a multi-tenant usage scenario.</param>
/// <param name="executionOptions">Optional instructions for execution.</param>
/// <param name="sqlExecutionStep">Step in SQL plan.</param>
public abstract class ODataV4ProviderBase(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep) 
    : JsonProviderFromHttpBase(owner, executionOptions, sqlExecutionStep)
{
    #region Overrules

    /// <summary>
    /// OData standard version supported by the provider.
    /// </summary>
    public sealed override int? SupportedEdmVersion => 4;

    /// <summary>
    /// Determine fields to assign to the provided <paramref name="rows"/> from the <paramref name="token"/>.
    /// </summary>
    /// <param name="owner">CPU and memory resources in a multi-tenant usage scenario.</param>
    /// <param name="executionOptions">Optional instructions for execution.</param>
    /// <param name="sqlExecutionStep">Step in SQL plan.</param>
    /// <param name="token">Data to process.</param>
    /// <param name="executionStatistics">Resource usage in the statement for the whole Draritix Data Provider for .NET instance.</param>
    /// <param name="basePath">Node path in the response output for the currently added fields.</param>
    /// <param name="allFieldTypes">All types of columns retrieved, needed to correctly sort records based on a serialized comparison of fields.</param>
    /// <param name="rows">Resulting rows.</param>
    /// <param name="objectDefinition">Object being processed.</param>
    /// <param name="fields">JSON database column definitions to determine whether the provided <paramref name="token"/> should be entered.</param>
    /// <param name="queryObject">Query definition.</param> 
    /// <param name="parameters">Query parameters.</param>
    /// <param name="rowsRetrieved">Rows retrieved by the callback sequence from which this process is a part. Is updated with the number of <paramref name="rows"/>.</param>
    /// <param name="additionalResultInformation">Additional information about the construction of the result.</param>
    /// <param name="url">Url of which the result is processed.</param>
    /// <param name="partitionCode">Identifier of the partition in the result, if multi-instance.</param>
    /// <param name="selectFields">Names of fields to select.</param>
    /// <param name="fullQualifiedNameOverrule">Override for the full name of the table or view, if deviating from <paramref name="objectDefinition"/>.</param> 
    /// <param name="namedArrayPool">Pool to get empty instances from.</param>
    protected override (bool, string?) ReadDataFromJsonToken(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        JsonValueRef token,
        ExecutionStatistics executionStatistics,
        string? basePath,
        List<JsonWalkInfo> allFieldTypes, 
        List<NamedArray> rows,
        ObjectDefinition objectDefinition, 
        JsonDatabaseColumnDefinitionCollection fields,
        QueryObject queryObject,
        ParameterList parameters, 
        ref long rowsRetrieved,
        AdditionalResultInformation additionalResultInformation,
        string? url, string? partitionCode, 
        HashSet<string>? selectFields, 
        string? fullQualifiedNameOverrule,
        NamedArrayPool namedArrayPool)
    {
        // Hands every argument unchanged to the OData version 4 reader instead of the generic JSON
        // reading of the base class. rowsRetrieved goes by ref, so the count the reader adds
        // reaches the caller. The version 2 and 3 bases have no such override and keep the
        // inherited reading. Because the reader receives objectDefinition, fields and selectFields
        // as given, any filtering of columns happens there and not in this method.
        return ReadDataFromODataVersion4JsonToken(
            owner,
            executionOptions,
            sqlExecutionStep,
            token,
            executionStatistics,
            basePath,
            allFieldTypes, 
            rows,
            objectDefinition, 
            fields, 
            queryObject, 
            parameters, 
            ref rowsRetrieved,
            additionalResultInformation, 
            url,
            partitionCode,
            selectFields,
            fullQualifiedNameOverrule,
            namedArrayPool
        );
    }

    #endregion
}
