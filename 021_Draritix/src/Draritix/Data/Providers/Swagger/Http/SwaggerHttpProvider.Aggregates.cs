/*
 * Answers a lone COUNT(*) request on a Swagger object by probing the source at chosen offsets
 * instead of reading every row. When the request qualifies, it picks the partitions to count and
 * builds one base request per partition. RowCountByOffsetProbe.Count then drives repeated probe
 * calls through a callback, and the per-partition counts are summed into one value. Any
 * inconclusive or failing probe returns Error with no value instead of a partial total. Every
 * other aggregate request goes to the base implementation.
 */
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.OData;
using Draritix.Basics;
using System;
using System.Linq;
using System.Text.Json.Nodes;
using NJsonSchema;
using NSwag;

namespace Draritix.Data.Providers.Swagger.Http
{
    /// <summary>
    /// Provides connectivity to Swagger/REST data sources.
    /// </summary>
    public abstract partial class SwaggerHttpProvider
      : JsonProviderFromHttpWithOAuthBase
      , ISwaggerProvider
    {
      protected override (ActionResultStatus status, object[] values) FetchAggregatesInternal(
        GlobalState owner
      , ExecutionOptions executionOptions
      , SqlExecutionStep sqlExecutionStep
      , EntityFieldCollection entityFields
      , QueryObject queryObject
      , ParameterList parameters
      , AggregateRequest[] aggregateRequests
      )
      {
        // Only a single COUNT with no column qualifies: probing counts rows, so it cannot skip
        // nulls the way COUNT(column) would. Queries with a point in time are also left to the
        // base path.
        if (aggregateRequests.Length == 1
         && aggregateRequests[0].Function == AggregateFunction.Count
         && aggregateRequests[0].Column == null
         && queryObject?.PointInTime == null
        )
        {
          // The fully qualified name is used for the metadata lookup, the call name and every
          // trace message.
          string objectName = entityFields.GetFullQualifiedName(owner, executionOptions);

          ObjectDefinition objectDefinition
            = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep)
                .GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, objectName);

          // The object must be a Swagger definition, and CanCountRowsByOffsetProbe must accept the
          // query and parameters, before any request is sent.
          if (objectDefinition is SwaggerObjectDefinition swaggerObjectDefinition
           && CanCountRowsByOffsetProbe(owner, executionOptions, sqlExecutionStep, swaggerObjectDefinition, queryObject, parameters)
          )
          {
            try
            {
              // The query's partition selection is null when there is no query object, which means
              // no restriction below.
              string[] selectedPartitions
                = queryObject != null
                    ? GetPartitionsFromQueryObject(owner, executionOptions, sqlExecutionStep, objectDefinition, queryObject)
                    : null;

              // With forced partitions, a selection of A, A, B becomes A, B. Otherwise the
              // queryable partitions A, B, C filtered by a selection of B give just B, and a null
              // selection keeps all three. A null list from GetPartitionsToQuery becomes empty.
              string[] partitionsToCount
                = executionOptions.ForcePartitionsOutOfContext && selectedPartitions != null
                    ? selectedPartitions.Distinct().ToArray()
                    : (GetPartitionsToQuery(owner, executionOptions, sqlExecutionStep, objectDefinition) ?? [])
                      .Where(i => selectedPartitions == null || selectedPartitions.Contains(i))
                      .ToArray();

              // Nothing to count gives Error, not a count of zero.
              if (partitionsToCount.Length == 0)
              {
                return (ActionResultStatus.Error, null);
              }

              OpenApiOperationDescription selectOperation
                = ((SwaggerObjectDefinition)objectDefinition).SelectOperation;

              // The cache settings are read once and shared by every probe in every partition.
              CacheSettings cacheSettings
                = HttpWorkerConfig.GetCacheSettingsFromExecutionOptions(owner, executionOptions, IsPublicDataSource);

              // All probes share one call name per object, whatever the partition.
              string callSafeName = $"{objectName}/count";

              (int pageSize, int answerLimit)
                = GetRowCountProbeSettings(owner, executionOptions, (ODataObjectDefinition)(ObjectDefinition)swaggerObjectDefinition);

              // This upper bound on the probed offset goes to the prober. Tables beyond it yield
              // no count.
              long maximumProbeRowCount = GetRowCountProbeMaximumOffset(owner, executionOptions, swaggerObjectDefinition);

              // Totals run across all partitions. The request count is only used for the trace.
              long totalRowCount = 0;
              int totalRequestCount = 0;

              foreach (string partitionCode in partitionsToCount)
              {
                // The code is made non-null against the object definition before validation and
                // tracing use it.
                string partitionForCounting = GetPartitionCodeNotNull(partitionCode, objectDefinition);

                Partition partition = ValidatePartitionUse
                (
                  owner
                , executionOptions
                , sqlExecutionStep
                , partitionForCounting
                , objectDefinition
                , queryObject
                , parameters
                , true
                );

                // The base request is built once per partition, and every probe clones it.
                SwaggerRequest swaggerRequest =
                  BuildSwaggerRequest
                  (
                    owner
                  , executionOptions
                  , sqlExecutionStep
                  , selectOperation
                  , swaggerObjectDefinition
                  , partition
                  , queryObject
                  , parameters
                  );

                // The absolute base URL is resolved once per partition and reused for each probe's
                // URL.
                string swaggerRequestBaseUrl
                  = HttpWorker.MakeUrlAbsolute(swaggerRequest.Url, GetApiBaseUrlTrimSlash(owner, executionOptions, objectDefinition));

                (long? partitionRowCount, int partitionRequestCount)
                  = RowCountByOffsetProbe.Count
                  (
                    pageSize
                  , answerLimit
                  , maximumProbeRowCount
                  ,
                    (offset, top) =>
                    {
                      // Each probe works on a fresh clone, so its preparation and window never
                      // change the shared base request or the next probe.
                      SwaggerRequest probeRequest = swaggerRequest.Clone(owner, executionOptions, null);

                      PrepareSwaggerRequest
                      (
                        owner
                      , executionOptions
                      , sqlExecutionStep
                      , swaggerObjectDefinition
                      , probeRequest
                      , selectOperation
                      , queryObject
                      , parameters
                      , partition?.Code
                      , 0
                      , new AdditionalResultInformation()
                      );

                      // The offset and top are set after preparation, so the window sits on top of
                      // the prepared request.
                      SetRowCountProbeWindow(owner, executionOptions, swaggerObjectDefinition, probeRequest, offset, top);

                      string url
                        = ConstructUrlForSwaggerRequest(owner, executionOptions, probeRequest, swaggerObjectDefinition, swaggerRequestBaseUrl);

                      // The answer text is the only output used, and the execution statistics are
                      // dropped.
                      ExecuteSwaggerRequest
                      (
                        owner
                      , executionOptions
                      , "READ"
                      , selectOperation
                      , probeRequest
                      , partitionForCounting
                      , swaggerObjectDefinition
                      , queryObject
                      , callSafeName
                      , url
                      , true
                      , cacheSettings
                      , parameters
                      , "application/json"
                      , probeRequest.PublicQueryParameters
                      , sqlExecutionStep
                      , out string answer
                      , out ExecutionStatistics _
                      );

                      // The number of rows found in this answer, judged against the requested top,
                      // tells the prober how far the data reaches.
                      return CountRowsInRowCountProbeAnswer(owner, executionOptions, swaggerObjectDefinition, answer, top);
                    }
                  );

                // Requests are added before the null check, so the failure trace can report how
                // many were spent.
                totalRequestCount += partitionRequestCount;

                // A null count means the probes gave no consistent answer or hit the maximum
                // offset.
                if (partitionRowCount == null)
                {
                  DraritixTrace.WriteLine
                  (
                    owner
                  , executionOptions
                  , $"No count by probing offsets of '{objectName}' in partition '{partitionForCounting}': the answers did not add up after {partitionRequestCount:N0} requests, as when rows change while counting, or the rows go beyond the largest offset of {maximumProbeRowCount:N0}. The rows are read instead."
                  , "itgenagg099"
                  , LoggingLevel.Debug
                  , objectName: objectName
                  , providerName: this.Name
                  , partitionCode: partitionForCounting
                  , numberOfRows: partitionRequestCount
                  );

                  // One failed partition drops the whole count, including totals already gathered
                  // from earlier partitions.
                  return (ActionResultStatus.Error, null);
                }

                // Partition counts add up. For example, partitions of 120 and 0 rows give 120.
                totalRowCount += partitionRowCount.Value;
              }

              // A single row of I/O is recorded, matching the single count value returned.
              IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, null, 1);

              DraritixTrace.WriteLine
              (
                owner
              , executionOptions
              , $"Counted {totalRowCount:N0} rows of '{objectName}' over {partitionsToCount.Length:N0} partition(s) by probing offsets in {totalRequestCount:N0} requests."
              , "itgenagg098"
              , LoggingLevel.Debug
              , objectName: objectName
              , providerName: this.Name
              , numberOfRows: totalRowCount
              );

              // The result holds exactly one value, the summed row count as a long.
              return (ActionResultStatus.Successful, [totalRowCount]);
            }
            catch (Exception ex) when (ex is not OperationCanceledException)
            {
              // The count is an optimization only: when it fails for any
              // reason, the rows are read the regular way instead.
              DraritixTrace.WriteLine
              (
                owner
              , executionOptions
              , $"No count by probing offsets of '{objectName}': the platform refused with '{ex.GetMessageCode(owner, executionOptions, "itgenagg099")}'. The rows are read instead."
              , "itgenagg099"
              , LoggingLevel.Debug
              , objectName: objectName
              , providerName: this.Name
              );

              // Cancellation is excluded by the filter above and propagates, while every other
              // exception ends here.
              return (ActionResultStatus.Error, null);
            }
          }
        }

        // Requests that do not qualify, and objects that fail the probe check, use the base
        // aggregation.
        return base.FetchAggregatesInternal
        (
          owner
        , executionOptions
        , sqlExecutionStep
        , entityFields
        , queryObject
        , parameters
        , aggregateRequests
        );
      }
    }
}
