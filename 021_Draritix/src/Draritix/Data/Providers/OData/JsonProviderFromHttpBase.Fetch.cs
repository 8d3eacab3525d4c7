using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using Discretion;
using JetBrains.Annotations;

namespace Draritix.Data.Providers.OData;

/// <summary>
/// General JSON-based provider being able to request JSON data over HTTP.
/// </summary>
public abstract partial class JsonProviderFromHttpBase
{
    /// <summary>
    /// Fetches all data one partition.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution instructions.</param>
    /// <param name="serviceUrl">Service URL</param>
    /// <param name="partitionCode">Partition code</param>
    /// <param name="basePath">Base path</param>
    /// <param name="allFieldTypes">All field types</param>
    /// <param name="objectDefinition">Object definition</param>
    /// <param name="fields">Fields</param>
    /// <param name="queryObject">Query object</param>
    /// <param name="parameters">Parameters</param>
    /// <param name="sqlExecutionStep">Execution step in case of SQL statements using SQL statement DML operation or
    ///     function</param>
    /// <param name="callSafeNameOverrule">Possibly overruled name.</param>
    /// <param name="selectFields">Fields to select.</param>
    /// <param name="namedArrayPool">Pool for named rows.</param>
    [UsedImplicitly]
    protected virtual IEnumerable<NamedArray> FetchDataOnePartition(
        GlobalState                         owner,
        ExecutionOptions                    executionOptions,
        string                              serviceUrl,
        string                              partitionCode,
        string                              basePath,
        List<JsonWalkInfo>                  allFieldTypes,
        ObjectDefinition?                   objectDefinition,
        JsonDatabaseColumnDefinitionCollection fields,
        QueryObject?                        queryObject,
        ParameterList                       parameters,
        SqlExecutionStep                    sqlExecutionStep,
        string?                             callSafeNameOverrule,
        HashSet<string>?                    selectFields,
        NamedArrayPool                      namedArrayPool)
    {
        // This is an iterator, so the validation runs only when enumeration starts, not when the
        // method is called.
        ValidatePartitionUse(owner, executionOptions, sqlExecutionStep, partitionCode, objectDefinition, queryObject, parameters, true);

        string? yieldServiceUrl = null;

        // Without a placeholder, every partition requests the same URL unchanged.
        if (!string.IsNullOrEmpty(ServiceUrlPartitionPlaceHolder))
        {
            yieldServiceUrl = serviceUrl
                .Replace(ServiceUrlPartitionPlaceHolder, partitionCode);
        }
        else
        {
            yieldServiceUrl = serviceUrl;
        }

        // These values persist across pages. The reader advances loopNumber and batchOffset by ref
        // on each request.
        AdditionalResultInformation additionalResultInformation = new();
        long batchOffset                                        = 0;
        int loopNumber                                          = 0;

        // A span is only started for partitions other than DEFAULT. The finally block ends it only
        // when one was started.
        SpanInformation? spanInformation = partitionCode != "DEFAULT"
            ? executionOptions.StartActivityLocked(
                owner,
                $"Partition {partitionCode}",
                "request",
                "http",
                null,
                "itgenoda900")
            : null;

        long rowsRead = 0;

        try
        {
            // The loop ends only through the break below, or through an exception such as
            // cancellation.
            while (true)
            {
                executionOptions.CancellationToken.ThrowIfCancellationRequested();

                // This is a fresh list per page, so rows of an earlier page are never yielded
                // twice.
                List<NamedArray> yieldNamedArrays = new();

                // This keeps the URL of the page being requested, while yieldServiceUrl receives
                // the next-page URL returned by the reader.
                string? singleUrl = yieldServiceUrl;

                (bool hasNext, yieldServiceUrl) = GetAndReadTextFromServiceResponse(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    yieldNamedArrays,
                    basePath,
                    allFieldTypes,
                    singleUrl,
                    partitionCode,
                    objectDefinition,
                    fields,
                    queryObject,
                    parameters,
                    ref loopNumber,
                    ref batchOffset,
                    additionalResultInformation,
                    callSafeNameOverrule,
                    true,
                    false,
                    selectFields,
                    out ExecutionStatistics? statistics,
                    out ODataErrorProcessingInstructions errorProcessingInstructions,
                    namedArrayPool: namedArrayPool);

                // Rows are yielded only after the whole page has been read. rowsRead keeps
                // counting across pages for the cancellation check.
                foreach (NamedArray namedArray in yieldNamedArrays)
                {
                    long currentRowRead = ++rowsRead;
                    CheckCancellationOnRowsRead(owner, executionOptions, currentRowRead);

                    yield return namedArray;
                }

                // The limit is tested against batchOffset, not rowsRead. With a limit of 500 and
                // batchOffset at 400 after two pages and 600 after the third, the loop stops after
                // the third page.
                if (queryObject?.EffectiveMaximumNumberOfRows is not null &&
                    batchOffset >= queryObject.EffectiveMaximumNumberOfRows.Value)
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Requested number of rows {queryObject.EffectiveMaximumNumberOfRows:N0} has been fetched: {batchOffset:N0} rows.",
                        "itgenoda396",
                        remoteCorrelationIds: statistics?.RemoteCorrelationIds,
                        partitionCode: partitionCode,
                        fqn: objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep),
                        numericValue1: batchOffset);

                    // Clearing both values makes the break below end the loop, even when the
                    // service offered another page.
                    yieldServiceUrl = null;
                    hasNext         = false;
                }

                if (!hasNext)
                {
                    break;
                }
            }
        }
        finally
        {
            // The finally block also runs when the consumer stops enumerating early, so the span
            // is always closed.
            if (spanInformation is not null)
            {
                executionOptions.EndActivitySpanLocked(
                    owner,
                    spanInformation);
            }
        }
    }

    /// <summary>
    /// Extracts rows recursively from the provided JSON data structure.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution instructions.</param>
    /// <param name="sqlExecutionStep">Execution step originating. Used for determining cancellation correct.</param>
    /// <param name="objectDefinition">Object definition to extract.</param>
    /// <param name="queryObject">Original query to filter on, if any.</param>
    /// <param name="parameters">Parameters of the original query (filter), if any.</param>
    /// <param name="basePath">Base path of the rows in the response.</param>
    /// <param name="allFieldTypes">All field types.</param>
    /// <param name="token">Token indicating the current position in the data.</param>
    /// <param name="partitionCode">Partition code.</param>
    /// <param name="url">URL, mainly for reporting purposes.</param>
    /// <param name="fullQualifiedNameOverrule">Possibly overruled full qualified name.</param>
    /// <param name="namedArrayPool">Pool for named rows.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected IEnumerable<(NamedArray, JsonValueRef)> ExtractRowFromJsonData(
        GlobalState           owner,
        ExecutionOptions      executionOptions,
        SqlExecutionStep      sqlExecutionStep,
        ObjectDefinition      objectDefinition,
        QueryObject?          queryObject,
        ParameterList?        parameters,
        string?               basePath,
        List<JsonWalkInfo>    allFieldTypes,
        JsonValueRef          token,
        string?               partitionCode,
        string?               url,
        string?               fullQualifiedNameOverrule,
        NamedArrayPool?       namedArrayPool)
    {
        // The overload called below collects values into this dictionary. They are logged once in
        // the finally block.
        Dictionary<string, List<object>> arrayValues = new();

        // Evaluated once before iteration. It chooses which component logs the collected values.
        bool hasNode = ReadsWithNode(token);

        try
        {
            // This calls the overload that takes arrayValues, not this method again.
            foreach ((NamedArray nameNameArray, JsonValueRef rowToken) in ExtractRowFromJsonData(
                         owner, executionOptions, sqlExecutionStep, objectDefinition, queryObject, parameters, basePath, allFieldTypes, token, partitionCode, url, fullQualifiedNameOverrule, arrayValues, namedArrayPool))
            {
                yield return (nameNameArray, rowToken);
            }
        }
        finally
        {
            // Logging happens in the finally block, so it also runs when the consumer stops early
            // or an exception is thrown.
            if (hasNode)
            {
                JsonFieldConversion.LogUnmappedJsonValues(owner, executionOptions, sqlExecutionStep, this, objectDefinition, partitionCode, url, fullQualifiedNameOverrule, arrayValues);
            }
            else
            {
                ParameterTreeBuilder.LogUnmappedJsonValues(owner, executionOptions, sqlExecutionStep, this, objectDefinition, partitionCode, url, fullQualifiedNameOverrule, arrayValues);
            }
        }
    }
}
