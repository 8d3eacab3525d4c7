using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Text; // RegEx character classes...
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using Draritix.Basics;
using Draritix.Data.Providers.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Draritix.Data.Providers.OData;
using Discretion;
using App.Discretion;


/// <summary>
/// Provides JSON based data services.
/// </summary>
public abstract partial class JsonProviderFromHttpBase : HttpBasedProvider, IJsonConsumingProvider
{
    /// <summary>
    /// Extracts rows from JSON data.
    /// </summary>
    /// <param name="owner">Owner of the process.</param>
    /// <param name="executionOptions">Options for execution to get the correct globalization.</param>
    /// <param name="sqlExecutionStep">Execution of SQL which owns this process.</param>
    /// <param name="objectDefinition">Name of the object to extract.</param>
    /// <param name="queryObject">The object being queried.</param>
    /// <param name="parameters">Named parameter names and bind variables for the .NET SQL .NET provider.</param>
    /// <param name="rows">Rows to add the extracted data to.</param>
    /// <param name="basePath">Base path used for the rows to extract.</param>
    /// <param name="allFieldTypes">Fields to extract from the rows.</param>
    /// <param name="dataToken">Token containing the data to extract.</param>
    /// <param name="fields">List of fields in the row.</param>
    /// <param name="additionalInfo">Additional information of the page for paging purposes.</param>
    /// <param name="partitionCode">Partition code of the page for administration purposes.</param>
    /// <param name="selectFields">Data fields included in a select.</param>
    /// <param name="url">URL of the origin of the data related to errors.</param>
    /// <param name="callSafeNameOverrule">How the object to extract is called.</param>
    /// <param name="namedArrayPool">Pool to use for creating the rows to prevent repeated object creation.</param>
    /// <returns>Number of rows extracted.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]

    protected long ExtractRowsFromJsonData(
        GlobalState owner, 
        ExecutionOptions? executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        ObjectDefinition objectDefinition, 
        QueryObject? queryObject, 
        ParameterList? parameters,
        List<NamedArray> rows, 
        string? basePath,
        List<JsonWalkInfo> allFieldTypes,
        JsonValueRef dataToken,
        JsonDatabaseColumnDefinitionCollection fields,
        AdditionalResultInformation? additionalInfo,
        string? partitionCode,
        HashSet<string>? selectFields, 
        string? url,
        string? callSafeNameOverrule,
        NamedArrayPool namedArrayPool)
    {
        // Three backends are tried in order: a direct walk over a JsonDocument element, then
        // JsonNode, then Newtonsoft JToken. The direct walk needs both an element and a field
        // layout that CanWalkAsDocument accepts. An element that fails the check falls through to
        // the node branch below.
        if(dataToken.AsElement is not null && CanWalkAsDocument(basePath, allFieldTypes))
        {
            var dataElement = dataToken.AsElement.Value;

            return RowExtractor.ExtractRows(owner, executionOptions, sqlExecutionStep
                , this
                , objectDefinition, queryObject, parameters, rows, basePath, allFieldTypes, dataElement, fields
                , additionalInfo, partitionCode, selectFields
                , url, callSafeNameOverrule, GetJsonCheckRules(owner, executionOptions)
                , namedArrayPool);
        }

        // This branch is reached for node-backed data, or for an element that could not be walked
        // directly, as long as AsNodeOrConverted yields a node.
        if(dataToken.AsNodeOrConverted is not null)
        {
            return JsonFieldConversion.ExtractRowsFromJsonData(owner, executionOptions, sqlExecutionStep
                , this
                , objectDefinition, queryObject, parameters, rows, basePath, allFieldTypes, dataToken.AsNodeOrConverted, fields
                , additionalInfo, partitionCode, selectFields
                , url, callSafeNameOverrule, GetJsonCheckRules(owner, executionOptions)
                , namedArrayPool);
        }

        // Only a Newtonsoft token remains. If the reference holds none, itgenoda910 is thrown
        // while the arguments are evaluated, before ParameterTreeBuilder runs.
        return ParameterTreeBuilder.ExtractRowsFromJsonData(owner, executionOptions, sqlExecutionStep
                , this
                , objectDefinition, queryObject, parameters, rows, basePath, allFieldTypes, dataToken.AsToken ?? throw new DraritixSystemException(owner, executionOptions, "itgenoda910", $"Missing token of data."), fields
                , additionalInfo, partitionCode, selectFields
                , url, callSafeNameOverrule, GetJsonCheckRules(owner, executionOptions)
                , namedArrayPool)
            ;
    }

    /// <summary>
    /// Extracts rows from JSON data.
    /// </summary>
    /// <param name="owner">Owner of the process.</param>
    /// <param name="executionOptions">Options for execution to get the correct globalization.</param>
    /// <param name="sqlExecutionStep">Execution of SQL which owns this process.</param>
    /// <param name="objectDefinition">Name of the object to extract.</param>
    /// <param name="queryObject">The object being queried.</param>
    /// <param name="parameters">Named parameter names and bind variables for the .NET SQL .NET provider.</param>
    /// <param name="basePath">Base path used for the rows to extract.</param>
    /// <param name="allFieldTypes">Fields to extract from the rows.</param>
    /// <param name="token">Token containing the data to extract.</param>
    /// <param name="partitionCode">Partition code of the page for administration purposes.</param>
    /// <param name="url">URL of the origin of the data related to errors.</param>
    /// <param name="fullQualifiedNameOverrule">How the object to extract is called.</param>
    /// <param name="unmappedValuesPerPath">Unmapped values per base path.</param>
    /// <param name="namedArrayPool">Pool to use for creating the rows to prevent repeated object creation.</param>
    /// <returns>Number of rows extracted.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected IEnumerable<(NamedArray, JsonValueRef)> ExtractRowFromJsonData(
        GlobalState owner,
        ExecutionOptions? executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        ObjectDefinition objectDefinition,
        QueryObject? queryObject,
        ParameterList? parameters,
        string? basePath,
        List<JsonWalkInfo> allFieldTypes,
        JsonValueRef? token,
        string? partitionCode,
        string? url,
        string? fullQualifiedNameOverrule,
        Dictionary<string, List<object>?> unmappedValuesPerPath,
        NamedArrayPool namedArrayPool)
    {
        // There is no direct JsonElement walk here. ReadsWithNode picks the branch, so a null
        // token follows the UseSystemTextJson and UseJsonDocument flags and is passed on as null.
        // Both branches map rows through a lazy Select, so the "Missing place of row." exceptions
        // (itgenoda911, itgenoda912) surface while the caller enumerates, not when this method
        // returns.
        if(ReadsWithNode(token))
        {
            return JsonFieldConversion.ExtractRowFromJsonData(owner, executionOptions, sqlExecutionStep
                    , this
                    , objectDefinition, queryObject, parameters, basePath, allFieldTypes, token?.AsNodeOrConverted, partitionCode
                    , url, fullQualifiedNameOverrule, GetJsonCheckRules(owner, executionOptions)
                    , unmappedValuesPerPath, namedArrayPool
                )
                .Select(row
                    => (row.Item1, JsonValueRef.Of(owner, executionOptions, row.Item2) ?? throw new DraritixSystemException(owner, executionOptions, "itgenoda911", $"Missing place of row."))
                );
        }

        // Newtonsoft path; a null token is passed through as null.
        return ParameterTreeBuilder.ExtractRowFromJsonData(owner, executionOptions, sqlExecutionStep
                , this
                , objectDefinition, queryObject, parameters, basePath, allFieldTypes, token?.AsToken, partitionCode
                , url, fullQualifiedNameOverrule, GetJsonCheckRules(owner, executionOptions)
                , unmappedValuesPerPath, namedArrayPool
            )
            .Select(row
                => (row.Item1, JsonValueRef.Of(owner, executionOptions, row.Item2) ?? throw new DraritixSystemException(owner, executionOptions, "itgenoda912", $"Missing place of row."))
            );
    }

    /// <summary>
    /// Are the partitions read in a random order, so that the same partition is not always served last?
    /// </summary>
    protected virtual bool ShufflePartitions => YieldedResultSet.Shuffle;

    /// <summary>
    /// Prefix of the translation keys of the labels of columns without a label of their own: "{res:" + prefix + lower case column name + "}".
    /// </summary>
    protected virtual string ColumnLabelPrefix => "fenladex_";

    /// <summary>
    /// Is the future supporting unmapped JSON values logged?
    /// </summary>
    public virtual bool ReportUnmappedJsonValues
    {
        get
        {
            // Off by default; providers override this to report unmapped values.
            return false;
        }
    }

    /// <summary>
    /// Should the System.Text.Json be used for maximum performance?
    /// </summary>
    public virtual bool UseSystemTextJson
    {
        get
        {
            // With this and UseJsonDocument both false, fetching and deserializing use the
            // Newtonsoft JToken backend.
            return false;
        }
    }

    /// <summary>
    /// Should System.Text.Json use <see cref="JsonDocument"/> backend.
    /// </summary>
    public virtual bool UseJsonDocument
    {
        // Takes precedence over UseSystemTextJson wherever both are checked.
        get { return false; }
    }

    /// <summary>
    /// Extract and convert a field from JSON.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Options for execution to get the correct globalization.</param>
    /// <param name="sqlExecutionStep">SQL execution step which is the owner of this processing.</param>
    /// <param name="objectDefinition">Definition of the data object referenced.</param>
    /// <param name="queryObject">The object being queried.</param>
    /// <param name="parameters">SQL parameters for executing the JSON filter.</param>
    /// <param name="fieldType">Field type to extract.</param>
    /// <param name="token">Token containing the property to convert.</param>
    /// <param name="partitionCode">Description of the current partition code for logging purposes.</param>
    /// <param name="providerCanCleanSpecific">Provider wants to clean all data or not (to prevent loops).</param>
    /// <param name="callSafeNameOverrule">How the object to extract is called.</param>
    /// <returns>Cleaned value.</returns>
    protected virtual object? ExtractAndConvertField(
        GlobalState owner, 
        ExecutionOptions? executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        ObjectDefinition objectDefinition,
        QueryObject? queryObject,
        ParameterList? parameters,
        JsonWalkInfo fieldType, 
        JToken token,
        string? partitionCode,
        bool providerCanCleanSpecific,
        string? callSafeNameOverrule)
    {
        // Newtonsoft conversion path. Providers can override per-field conversion here or in the
        // JsonNode overload below, one per backend.
        return ParameterTreeBuilder.ExtractAndConvertField(owner, executionOptions, sqlExecutionStep
            , this
            , objectDefinition, queryObject, parameters, fieldType, token, partitionCode, providerCanCleanSpecific, callSafeNameOverrule);
    }

    /// <summary>
    /// Extract and convert a field from JSON.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Options for execution to get the correct globalization.</param>
    /// <param name="sqlExecutionStep">SQL execution step which is the owner of this processing.</param>
    /// <param name="objectDefinition">Definition of the data object referenced.</param>
    /// <param name="queryObject">The object being queried.</param>
    /// <param name="parameters">SQL parameters for executing the JSON filter.</param>
    /// <param name="fieldType">Field type to extract.</param>
    /// <param name="token">Token containing the property to convert.</param>
    /// <param name="partitionCode">Description of the current partition code for logging purposes.</param>
    /// <param name="providerCanCleanSpecific">Provider wants to clean all data or not (to prevent loops).</param>
    /// <param name="callSafeNameOverrule">How the object to extract is called.</param>
    /// <returns>Cleaned value.</returns>
    protected virtual object? ExtractAndConvertField(
        GlobalState owner,
        ExecutionOptions? executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        ObjectDefinition objectDefinition,
        QueryObject? queryObject,
        ParameterList? parameters,
        JsonWalkInfo fieldType,
        JsonNode token,
        string? partitionCode,
        bool providerCanCleanSpecific,
        string? callSafeNameOverrule)
    {
        // System.Text.Json node conversion path, the counterpart of the JToken overload above.
        return JsonFieldConversion.ExtractAndConvertField(owner, executionOptions, sqlExecutionStep
            , this
            , objectDefinition, queryObject, parameters, fieldType, token, partitionCode, providerCanCleanSpecific, callSafeNameOverrule);
    }

    /// <summary>
    /// Fills in the pseudo columns.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Options for execution to get the correct globalization.</param>
    /// <param name="sqlExecutionStep">Execution of the SQL process which asks for this extract.</param>
    /// <param name="objectDefinition">Definition of the object to extract.</param>
    /// <param name="token">The token with JSON </param>
    /// <param name="newRow">The row of fields to fill in.</param>
    /// <param name="fields">List of fields in the row.</param>
    /// <param name="additionalInfo">Additional information of the page for paging purposes.</param>
    /// <param name="selectFields">Data fields included in a select.</param>
    /// <param name="callSafeNameOverrule">How the object to extract is called.</param>
    protected void FillInPseudoColumnsDuringProcess(
        GlobalState owner,
        ExecutionOptions? executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        ObjectDefinition objectDefinition,
        JsonValueRef token,
        NamedArray newRow,
        JsonDatabaseColumnDefinitionCollection fields,
        AdditionalResultInformation? additionalInfo,
        HashSet<string>? selectFields,
        string? callSafeNameOverrule)
    {
        // Node-backed references are handed over whole, while the Newtonsoft path receives only
        // the token.
        if(ReadsWithNode(token))
        {
            JsonFieldConversion.FillInPseudoColumnsDuringProcess(owner, executionOptions, sqlExecutionStep
                , objectDefinition, token, newRow, fields, additionalInfo, selectFields, callSafeNameOverrule);
            return;
        }

        ParameterTreeBuilder.FillInPseudoColumnsDuringProcess(owner, executionOptions, sqlExecutionStep
            , objectDefinition, token?.AsToken, newRow, fields, additionalInfo, selectFields, callSafeNameOverrule);
    }

    /// <summary>
    /// Retrieve data and convert to JSON.
    /// </summary>
    /// <param name="owner">The owner of the process.</param>
    /// <param name="executionOptions">Options for execution to get the correct globalization.</param>
    /// <param name="sqlExecutionStep">Execution of SQL which owns this process.</param>
    /// <param name="relativeUrl">Relative part of URI.</param>
    /// <param name="parameters">Named parameter names and bind variables for the .NET SQL .NET provider.</param>
    /// <param name="objectDefinition">Definition of the object to retrieve.</param>
    /// <param name="queryObject">The object being queried.</param>
    /// <param name="executionStatistics">How long did it take.</param>
    /// <param name="oDataErrorProcessingInstructions">How to handle errors.</param>
    /// <param name="mimeType">Which MIME type expected by the caller.</param>
    /// <param name="partitionCode">Description of the current partition code for logging purposes.</param>
    /// <param name="cacheSettings">Cache settings for the request.</param>
    /// <param name="allowRetryOnConnectionLoss">Allow the HTTP request to retry if no valid response is given.</param>
    /// <param name="preventRetryOnAuthenticationFailure">Allow the HTTP request to retry after the authentication failed.</param>
    /// <param name="callSafeNameOverrule">Name of the call to this function.</param>
    /// <param name="dataContainerIdOverrule">How the container is referenced in the provider on container level.</param>
    /// <param name="dataContainerAliasOverrule">What the SQL alias of the container is.</param>
    /// <param name="publicQueryParameters">Which query parameters the user has supplied to override the defaults.</param>
    /// <param name="authenticate">Authenticate before a call (could be repeated).</param>
    /// <param name="headers">Optional headers to supply as HTTP headers.</param>
    /// <returns>Requested result.</returns>
    protected JsonValueRef? GetAndDeserializeJsonPlace(
        GlobalState owner, 
        ExecutionOptions? executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        string relativeUrl, 
        ParameterList? parameters,
        out ExecutionStatistics executionStatistics, 
        out ODataErrorProcessingInstructions oDataErrorProcessingInstructions, 
        ObjectDefinition objectDefinition,
        QueryObject? queryObject,
        string? partitionCode,
        CacheSettings? cacheSettings,
        bool allowRetryOnConnectionLoss, 
        bool preventRetryOnAuthenticationFailure, 
        string mimeType = "application/json", 
        string? callSafeNameOverrule = null, 
        string? dataContainerIdOverrule = null,
        string? dataContainerAliasOverrule = null,
        string? publicQueryParameters = null,
        bool authenticate = true,
        Dictionary<string, string>? headers = null)
    {
        // UseJsonDocument is checked before UseSystemTextJson, so it wins when both are set. With
        // neither set, the Newtonsoft JToken backend is used.
        if(UseJsonDocument)
        {
            // The document is not disposed here, because the JsonElement wrapped below reads from
            // the document's memory. Disposing the document while the returned reference is still
            // in use makes that element throw ObjectDisposedException.
            var jsonDocument = GetAndDeserializeJson<JsonDocument>(owner, executionOptions, sqlExecutionStep
                    , relativeUrl, parameters
                    , out executionStatistics, out oDataErrorProcessingInstructions
                    , objectDefinition, queryObject, partitionCode, cacheSettings, allowRetryOnConnectionLoss, preventRetryOnAuthenticationFailure
                    , mimeType, callSafeNameOverrule, dataContainerIdOverrule, dataContainerAliasOverrule, publicQueryParameters, authenticate, headers
                )
                ;

            // A null deserialization result yields null instead of a reference. The other branches
            // hand their result to JsonValueRef.Of unchecked.
            return jsonDocument is not null
                ? JsonValueRef.Of(owner, executionOptions, jsonDocument.RootElement)
                : null;
        }

        if(UseSystemTextJson)
        {
            return JsonValueRef.Of(owner, executionOptions, GetAndDeserializeJson<JsonNode>(owner, executionOptions, sqlExecutionStep
                    , relativeUrl, parameters
                    , out executionStatistics, out oDataErrorProcessingInstructions
                    , objectDefinition, queryObject, partitionCode, cacheSettings, allowRetryOnConnectionLoss, preventRetryOnAuthenticationFailure
                    , mimeType, callSafeNameOverrule, dataContainerIdOverrule, dataContainerAliasOverrule, publicQueryParameters, authenticate, headers
                )
            );
        }

        return JsonValueRef.Of(owner, executionOptions, GetAndDeserializeJson<JToken>(owner, executionOptions, sqlExecutionStep
                , relativeUrl, parameters
                , out executionStatistics, out oDataErrorProcessingInstructions
                , objectDefinition, queryObject, partitionCode, cacheSettings, allowRetryOnConnectionLoss, preventRetryOnAuthenticationFailure
                , mimeType, callSafeNameOverrule, dataContainerIdOverrule, dataContainerAliasOverrule, publicQueryParameters, authenticate, headers
            )
        );
    }

    /// <summary>
    /// Extract and convert a field from a JSON value reference.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Options for execution to get the correct globalization.</param>
    /// <param name="sqlExecutionStep">SQL execution step which is the owner of this processing.</param>
    /// <param name="objectDefinition">Definition of the data object referenced.</param>
    /// <param name="queryObject">The object being queried.</param>
    /// <param name="parameters">SQL parameters for executing the JSON filter.</param>
    /// <param name="fieldType">Field type to extract.</param>
    /// <param name="token">Value reference containing the property to convert.</param>
    /// <param name="partitionCode">Description of the current partition code for logging purposes.</param>
    /// <param name="providerCanCleanSpecific">Provider wants to clean all data or not (to prevent loops).</param>
    /// <param name="callSafeNameOverrule">How the object to extract is called.</param>
    /// <returns>Cleaned value.</returns>
    protected object? ExtractAndConvertField(
        GlobalState owner,
        ExecutionOptions? executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        ObjectDefinition objectDefinition,
        QueryObject? queryObject,
        ParameterList? parameters,
        JsonWalkInfo fieldType,
        JsonValueRef token,
        string? partitionCode,
        bool providerCanCleanSpecific,
        string? callSafeNameOverrule)
    {
        // The node form takes precedence and the JToken overload is the fallback. itgenoda913 is
        // thrown when the reference holds neither a node nor a token.
        var node = token.AsNodeOrConverted;

        if(node is not null)
        {
            return ExtractAndConvertField(owner, executionOptions, sqlExecutionStep
                , objectDefinition, queryObject, parameters, fieldType, node, partitionCode, providerCanCleanSpecific, callSafeNameOverrule);
        }

        return ExtractAndConvertField(owner, executionOptions, sqlExecutionStep
            , objectDefinition, queryObject, parameters, fieldType
            , token.AsToken ?? throw new DraritixSystemException(owner, executionOptions, "itgenoda913", $"Missing token of field.")
            , partitionCode, providerCanCleanSpecific, callSafeNameOverrule);
    }

    /// <summary>
    /// Retrieve data and convert to JSON.
    /// </summary>
    /// <param name="owner">The owner of the process.</param>
    /// <param name="executionOptions">Options for execution to get the correct globalization.</param>
    /// <param name="sqlExecutionStep">Execution of SQL which owns this process.</param>
    /// <param name="relativeUrl">Relative part of URI.</param>
    /// <param name="parameters">Named parameter names and bind variables for the .NET SQL .NET provider.</param>
    /// <param name="objectDefinition">Definition of the data object being accessed.</param>
    /// <param name="queryObject">The object being queried.</param>
    /// <param name="partitionCode">Description of the current partition code for logging purposes.</param>
    /// <param name="cacheSettings">Cache settings for the request.</param>
    /// <param name="allowRetryOnConnectionLoss">Allow the HTTP request to retry if no valid response is given.</param>
    /// <param name="preventRetryOnAuthenticationFailure">No retry when the authentication fails. If yes, the caching mechanism sees this and calls another entry point; this could create an endless loop.</param>
    /// <param name="executionStatistics">How long did it take.</param>
    /// <param name="callSafeNameOverrule">Name of the call to this function.</param>
    /// <param name="dataContainerIdOverrule">Container to manipulate on provider level.</param>
    /// <param name="publicQueryParameters">Which query parameters the user has supplied to override the defaults.</param>
    /// <returns>Request result catched in the internal JToken object.</returns>
    protected JsonValueRef? GetAndDeserializeJsonPlace(
        GlobalState owner,
        ExecutionOptions? executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        string relativeUrl,
        ObjectDefinition objectDefinition,
        QueryObject? queryObject,
        string? partitionCode,
        CacheSettings? cacheSettings,
        bool allowRetryOnConnectionLoss, 
        bool preventRetryOnAuthenticationFailure,
        ParameterList? parameters,
        out ExecutionStatistics executionStatistics,
        string? callSafeNameOverrule = null,
        string? dataContainerIdOverrule = null,
        string? publicQueryParameters = null)
    {
        // Backend precedence matches the overload above: JsonDocument, then JsonNode, then JToken.
        if(UseJsonDocument)
        {
            // Kept undisposed for the same reason as in the overload above: the wrapped root
            // element depends on the live document.
            var jsonDocument = GetAndDeserializeJson<JsonDocument>(owner, executionOptions, sqlExecutionStep
                , relativeUrl
                , objectDefinition, queryObject, partitionCode, cacheSettings, allowRetryOnConnectionLoss, preventRetryOnAuthenticationFailure, parameters
                , out executionStatistics, callSafeNameOverrule, dataContainerIdOverrule, publicQueryParameters
            );

            return jsonDocument is not null
                ? JsonValueRef.Of(owner, executionOptions, jsonDocument.RootElement)
                : null;
        }

        if(UseSystemTextJson)
        {
            return JsonValueRef.Of(owner, executionOptions, GetAndDeserializeJson<JsonNode>(owner, executionOptions, sqlExecutionStep
                , relativeUrl
                , objectDefinition, queryObject, partitionCode, cacheSettings, allowRetryOnConnectionLoss, preventRetryOnAuthenticationFailure, parameters
                , out executionStatistics, callSafeNameOverrule, dataContainerIdOverrule, publicQueryParameters
            ));
        }

        // Default backend when neither System.Text.Json flag is set.
        return JsonValueRef.Of(owner, executionOptions, GetAndDeserializeJson<JToken>(owner, executionOptions, sqlExecutionStep
            , relativeUrl
            , objectDefinition, queryObject, partitionCode, cacheSettings, allowRetryOnConnectionLoss, preventRetryOnAuthenticationFailure, parameters
            , out executionStatistics, callSafeNameOverrule, dataContainerIdOverrule, publicQueryParameters
        ));
    }

    /// <summary>
    /// Deserialize a JSON into an object.
    /// </summary>
    /// <param name="owner">The owner of the process.</param>
    /// <param name="executionOptions">Options for execution to get the correct globalization.</param>
    /// <param name="sqlExecutionStep">Execution of SQL which owns this process.</param>
    /// <param name="httpMemoryCacheKey">Key to determine whether a JSON value is in HTTP memory cache.</param>
    /// <param name="json">JSON serialized data to deserialize.</param>
    /// <param name="url">URL which was the origin of the JSON.</param>
    /// <param name="objectDefinition">Definition of the object to retrieve.</param>
    /// <param name="queryObject">The object being queried.</param>
    /// <param name="partitionCode">Description of the current partition code for logging purposes.</param>
    /// <param name="parameters">Named parameter names and bind variables for the .NET SQL .NET provider.</param>
    /// <returns>Deserialized data.</returns>
    protected JsonValueRef DeserializeJsonPlace(
        GlobalState owner,
        ExecutionOptions? executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        string httpMemoryCacheKey,
        string json,
        string url,
        ObjectDefinition objectDefinition,
        QueryObject? queryObject,
        string? partitionCode,
        ParameterList? parameters)
    {
        // Only UseSystemTextJson is consulted here. A provider that sets just UseJsonDocument gets
        // a JToken-backed reference from this method, while GetAndDeserializeJsonPlace gives it a
        // JsonElement-backed one.
        if(UseSystemTextJson)
        {
            return JsonValueRef.Of(owner, executionOptions, DeserializeJson<JsonNode>(owner, executionOptions, sqlExecutionStep, httpMemoryCacheKey, json, url, objectDefinition, queryObject, partitionCode, parameters));
        }

        return JsonValueRef.Of(owner, executionOptions, DeserializeJson<JToken>(owner, executionOptions, sqlExecutionStep, httpMemoryCacheKey, json, url, objectDefinition, queryObject, partitionCode, parameters));
    }

    /// <summary>
    /// Can the response be walked directly on the JSON documents?
    /// </summary>
    /// <param name="basePath">Base path containing the data.</param>
    /// <param name="allFieldTypes">Fields to extract from the rows.</param>
    /// <returns>Can walk directly.</returns>
    protected static bool CanWalkAsDocument(string? basePath, List<JsonWalkInfo> allFieldTypes)
    {
        // Any non-empty base path rules out the direct document walk; null and empty both count as
        // no base path.
        if(!string.IsNullOrEmpty(basePath))
        {
            return false;
        }

        // Every field needs a simple path that is a plain chain with no ancestor steps. One
        // failing field disables the direct walk for the whole row set. An empty field list
        // passes.
        foreach(var fieldType in allFieldTypes)
        {
            var path = fieldType.SimplePath;

            if(path is null || !path.IsPlainChain || path.AncestorSteps > 0)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Does JSON processing read with a <see cref="JsonNode"/>?
    /// </summary>
    /// <param name="place">Value reference or <c>null</c>.</param>
    /// <returns><c>true</c> when the <see cref="System.Text.Json"/> or <see cref="System.Text.Json.Nodes"/> stack is expected in use.</returns>
    protected bool ReadsWithNode(JsonValueRef? place)
    {
        // Without a value reference, the backend flags decide; either System.Text.Json flag
        // selects the node path.
        if(place is null)
        {
            return UseSystemTextJson || UseJsonDocument;
        }

        // With a reference, its content decides regardless of the flags. Anything
        // AsNodeOrConverted resolves goes the node way, and everything else goes the JToken way.
        return place.AsNodeOrConverted is not null;
    }

    /// <summary>
    /// Ignore a certain JSON url.
    /// </summary>
    /// <param name="owner">The owner of the process.</param>
    /// <param name="executionOptions">Options for execution to get the correct globalization.</param>
    /// <param name="sqlExecutionStep">Execution of SQL which owns this process.</param>
    /// <param name="objectDefinition">Name of the object to extract.</param>
    /// <param name="jsonPath">The JSON path to check for ignoring.</param>
    /// <param name="callSafeNameOverrule">How the object to extract is called.</param>
    /// <returns>Can ignore.</returns>
    protected virtual bool IsJsonPathIgnoredForFields(GlobalState owner, ExecutionOptions? executionOptions, SqlExecutionStep? sqlExecutionStep, ObjectDefinition objectDefinition, string? callSafeNameOverrule, string jsonPath)
    {
        // Base behaviour: no JSON path is ignored.
        return false;
    }

    /// <summary>
    /// Can the cleaning routine handle cleaning of a specific row value?
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Options for execution to get the correct globalization.</param>
    /// <param name="sqlExecutionStep">Execution of the SQL process which asks for this extract.</param>
    /// <param name="objectDefinition">Definition of the data object being accessed.</param>
    /// <param name="fullQualifiedNameOverrule">How the object to extract is called.</param>
    /// <returns>Cleaned value.</returns>
    protected virtual bool CanCleanFieldValueProviderSpecific(GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ObjectDefinition objectDefinition,
        string? fullQualifiedNameOverrule)
    {
        // Base behaviour: the provider offers no specific cleaning.
        return false;
    }

    /// <summary>
    /// Cleans the provider specific value.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Options for execution to get the correct globalization.</param>
    /// <param name="sqlExecutionStep">Execution of the SQL process which asks for this extract.</param>
    /// <param name="fieldType">Type of the field to clean for type information.</param>
    /// <param name="value">Value to clean.</param>
    /// <param name="objectDefinition">Definition of the data object being accessed.</param>
    /// <param name="fullQualifiedNameOverrule">How the object to extract is called.</param>
    /// <returns>Cleaned value.</returns>
    [return: NotNullIfNotNull(nameof(value))]
    protected virtual object CleanFieldValueProviderSpecific(GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        JsonWalkInfo fieldType,
        object value,
        ObjectDefinition objectDefinition,
        string? fullQualifiedNameOverrule)
    {
        // Returns the value unchanged by default, so a non-null value stays non-null as the
        // attribute states.
        return value;
    }

    /// <summary>
    /// Cleans the field value.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Options for execution to get the correct globalization.</param>
    /// <param name="fieldType">Type of the field to clean for type information.</param>
    /// <param name="value">Value to clean.</param>
    /// <returns>Cleaned value.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [return: NotNullIfNotNull(nameof(value))]

    protected object? CleanFieldValue(GlobalState owner, ExecutionOptions? executionOptions, JsonWalkInfo fieldType, object? value)
    {
        // Only strings and DateTime values can change; numbers, Guids and other types pass through
        // as they are. An empty or all-blank string stays an empty string, not null.
        if (value is string stringValue)
        {
            // Whitespace is trimmed first and NUL characters after it, and Trim('\0') does not
            // trim whitespace again. So " a\0 " becomes "a", but "\0 a" becomes " a": the space
            // sits behind a NUL, which the first trim does not strip.
            stringValue = stringValue.Trim();
            stringValue = stringValue.Trim('\0');
            value = stringValue;
        }
        else
        {
            if (value is DateTime dateTime)
            {
                // DateTime.MinValue becomes null only for fields explicitly marked nullable. A
                // null Nullable counts as not nullable, so MinValue is kept. If CheckFieldValue
                // later sees that value, it raises itgenodr027, because default(DateTime) equals
                // DateTime.MinValue.
                if (dateTime == DateTime.MinValue)
                {
                    if (fieldType.Nullable ?? false)
                    {
                        value = null;
                    }
                }
            }
        }

        return value;
    }

    /// <summary>
    /// Checks the field value.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Options for execution to get the correct globalization.</param>
    /// <param name="sqlExecutionStep">Execution of the SQL process which asks for this extract.</param>
    /// <param name="fieldType">Type of the field to clean for type information.</param>
    /// <param name="value">Value to clean.</param>
    /// <param name="objectDefinition">Definition of the object to extract.</param>
    /// <returns>Cleaned value.</returns>
    protected void CheckFieldValue(GlobalState owner, ExecutionOptions? executionOptions, SqlExecutionStep? sqlExecutionStep, JsonWalkInfo fieldType, object? value, ObjectDefinition objectDefinition)
    {
        // A null value passes every check. Only DateTime and Guid values are inspected; other
        // types are accepted as they are.
        if (value is not null)
        {
            if (value is DateTime dateTime)
            {
                // DateTime equality compares ticks only and ignores Kind, so MinValue of any Kind
                // is rejected. The field's Nullable setting only appears in the message and does
                // not exempt the value.
                if (dateTime == default)
                {
                    // Message arguments, in order: field name, full qualified name of the object,
                    // field nullability. The hint comes from a separate translation key.
                    throw new DraritixSqlException(owner, executionOptions, "itgenodr027", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_odr027_user_message_par3"), fieldType.Name, objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), fieldType.Nullable), ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_odr027_hint"));
                }
            }
            else if (value is Guid guid)
            {
                // Guid.Empty is rejected whether the field is nullable or not.
                if (guid == default)
                {
                    throw new DraritixSqlException(owner, executionOptions, "itgenodr028", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_odr028_user_message_par3"), fieldType.Name, objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), fieldType.Nullable), ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_odr028_hint"));
                }
            }
        }
    }

    /// <summary>
    /// Retrieves and deserializes JSON data from a relativeUrl.
    /// </summary>
    /// <typeparam name="T">Type of object to deserialize JSON to.</typeparam>
    /// <param name="owner">The owner of the process.</param>
    /// <param name="executionOptions">Options for execution to get the correct globalization.</param>
    /// <param name="sqlExecutionStep">Execution of SQL which owns this process.</param>
    /// <param name="relativeUrl">Relative part of URI.</param>
    /// <param name="parameters">Named parameter names and bind variables for the .NET SQL .NET provider.</param>
    /// <param name="objectDefinition">Definition of object being accessed.</param>
    /// <param name="queryObject">The object being queried.</param>
    /// <param name="partitionCode">Description of the current partition code for logging purposes.</param>
    /// <param name="cacheSettings">Cache settings for the request.</param>
    /// <param name="allowRetryOnConnectionLoss">Allow the HTTP request to retry if no valid response is given.</param>
    /// <param name="preventRetryOnAuthenticationFailure">No retry when the authentication fails. If yes, the caching mechanism sees this and calls another entry point; this could create an endless loop.</param>
    /// <param name="executionStatistics">How long did it take.</param>
    /// <param name="callSafeNameOverrule">How to call the process in for example run-time statistics.</param>
    /// <param name="dataContainerIdOverrule">Container to manipulate on provider level.</param>
    /// <param name="publicQueryParameters">Which query parameters the user has supplied to override the defaults.</param>
    /// <returns>Deserialized object of type 'T'.</returns>
    public T GetAndDeserializeJson<T>(
        GlobalState owner, 
        ExecutionOptions? executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        string relativeUrl, 
        ObjectDefinition objectDefinition,
        QueryObject? queryObject,
        string? partitionCode,
        CacheSettings? cacheSettings,
        bool allowRetryOnConnectionLoss, 
        bool preventRetryOnAuthenticationFailure, 
        ParameterList? parameters,
        out ExecutionStatistics executionStatistics, 
        string? callSafeNameOverrule = null,
        string? dataContainerIdOverrule = null,
        string? publicQueryParameters = null)
    {
        // Short form: it fixes the MIME type to application/json, passes no container alias and
        // discards the OData error-processing instructions. The remaining parameters keep their
        // defaults.
        return GetAndDeserializeJson<T>(owner, executionOptions
            , sqlExecutionStep
            , relativeUrl, parameters
            , out executionStatistics, out _, objectDefinition, queryObject, partitionCode, cacheSettings, allowRetryOnConnectionLoss, preventRetryOnAuthenticationFailure
            , "application/json", callSafeNameOverrule, dataContainerIdOverrule, null, publicQueryParameters);
    }
}
