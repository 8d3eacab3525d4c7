using Draritix.Basics;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.OData;

/// <summary>
/// Base class for OData version 4 providers providing access to OData feeds which require an OAuth-based authorization mechanism.
/// </summary>
public abstract class ODataV4WithOAuthProviderBase : JsonProviderFromHttpWithOAuthBase
{
    /// <summary>
    /// Initializes a new instance of the <see>ODataV4WithOAuthProviderBase</see> class.
    /// </summary>
    /// <param name="owner">CPU and memory resources in a multi-tenant usage scenario.</param>
    /// <param name="executionOptions">Optional instructions for execution.</param>
    /// <param name="sqlExecutionStep">Step in SQL plan.</param>
    public ODataV4WithOAuthProviderBase(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep)
        : base(owner, executionOptions, sqlExecutionStep)
    {
    }

    #region Overrules

    /// <summary>
    /// OData standard version supported by the provider.
    /// </summary>
    public sealed override int? SupportedEdmVersion => 4;

    /// <summary>
    /// Process error message in response content.
    /// </summary>
    /// <param name="owner">CPU and memory resources in a multi-tenant usage scenario.</param>
    /// <param name="executionOptions">Optional instructions for execution.</param>
    /// <param name="sqlExecutionStep">Step in SQL plan.</param>
    /// <param name="htmlText">Html retrieved.</param>
    /// <param name="objectDefinition">Object definition.</param>
    /// <param name="queryObject">Query definition.</param>
    /// <param name="partitionCode">Code for partition on which the answer was based.</param>
    /// <param name="httpWebResponse">Http web response.</param>
    /// <param name="parameters">Query parameters.</param>
    /// <param name="url">Requested url.</param>
    /// <param name="occurredUtc">Time the response first as received.</param>
    public override ODataErrorProcessingInstructions? GetErrorFromResponseContent(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        string? htmlText,
        ObjectDefinition objectDefinition,
        QueryObject queryObject,
        string? partitionCode,
        HttpWebResponsePayload httpWebResponse,
        ParameterList? parameters,
        string url,
        DateTime occurredUtc
    )
    {
        // Only text that may be JSON is parsed. Anything else, such as an HTML error page, falls
        // through and returns null at the end.
        if (DataUtility.IsTextPossiblyJson(htmlText))
        {
            OData4Error? error;

            try
            {
                // A body of just "null" deserializes to null. That null is still wrapped below as
                // the error.
                error = JsonConvert.DeserializeObject<OData4Error>(htmlText, BasicJsonUtility.DefaultJsonSerializerSettings);
            }
            catch (Exception e)
            {
                // The body, cut to 4096 characters with an ellipsis, is attached to the
                // exception's Data so the text that failed to parse stays visible. throw; rethrows
                // with the original stack trace.
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-error-json", htmlText?.CutOutWithEllipsis(4096));

                throw;
            }

            // All renewal flags are false. A JSON error body never triggers a token, API key or
            // challenge refresh from this override, whatever its content.
            return new ODataErrorProcessingInstructions(
                error: error,
                refreshToken: false,
                refreshApiKey: false,
                renewChallenge: false);
        }

        return null;
    }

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
    protected override (bool resultProcessed, string? errorMessage) ReadDataFromJsonToken(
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
        // Same forwarding as in ODataV4ProviderBase, repeated here because this class derives from
        // the OAuth base instead. rowsRetrieved goes by ref, so the count the reader adds reaches
        // the caller.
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
