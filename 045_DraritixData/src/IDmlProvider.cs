namespace Draritix.Data;


/// <summary>
/// Row access for a driver: fetch, insert, update, delete and aggregates. Every method returns an
/// ActionResultStatus next to its result, and callers check it before reading the other tuple
/// members.
/// </summary>
public interface IDmlProvider : IBasicProviderInfo
{
  (
                            ActionResultStatus   ResultStatus,
                            ResultSet            Result,
                            long                 RowCount
                          ) Fetch
                              ( GlobalState           owner
                              , ExecutionOptions      executionOptions
                              , SqlExecutionStep      sqlExecutionStep
                              , EntityFieldCollection      entityFields,
                                QueryObject          queryObject,
                                ParameterList        parameters,
                                bool                 fetchSingle,
                                bool                 fetchCountFirst,
                                int                  pagingSteps,
                                bool                 fetchCount
                              );

  /// <summary>
  /// The async twin of Fetch, with the same parameters and result shape. Change both signatures
  /// together so sync and async callers stay interchangeable.
  /// </summary>
  Task <
    (
      ActionResultStatus   ResultStatus,
      ResultSet            Result,
      long                 RowCount
    )
       > FetchAsync
            ( GlobalState           owner
            , ExecutionOptions      executionOptions
            , SqlExecutionStep      sqlExecutionStep
            , EntityFieldCollection      entityFields,
              QueryObject          queryObject,
              ParameterList        parameters,
              bool                 fetchSingle,
              bool                 fetchCountFirst,
              int                  pagingSteps,
              bool                 fetchCount
            );

  (
                                   ActionResultStatus   ResultStatus,
                                   YieldedResultSet     ResultSet
                                 ) FetchYieldUnfiltered
                                     ( GlobalState        owner
                                     , ExecutionOptions        executionOptions
                                     , SqlExecutionStep        sqlExecutionStep
     , EntityFieldCollection                                        entityFields,
                                       QueryObject                       queryObject,
                                       ParameterList                  parameters,
                                       bool                           fetchSingle,
                                       bool                           fetchCountFirst,
                                       int                            pagingSteps,
                                       bool                           fetchCount
                                     );

  /// <summary>
  /// The async twin of FetchYieldUnfiltered. Rows come back as a YieldedResultSet rather than a
  /// materialised ResultSet, so keep the two shapes matched.
  /// </summary>
  Task <
    (
      ActionResultStatus   ResultStatus,
      YieldedResultSet     ResultSet
    )
       > FetchYieldUnfilteredAsync
             ( GlobalState        owner
             , ExecutionOptions        executionOptions
             , SqlExecutionStep        sqlExecutionStep
     , EntityFieldCollection                                             entityFields,
               QueryObject                           queryObject,
               ParameterList                       parameters,
               bool                                fetchSingle,
               bool                                fetchCountFirst,
               int                                 pagingSteps,
               bool                                fetchCount
             );

  (
                              ActionResultStatus   actionResultStatus,
                              InsertResponse       insertResponse
                            ) Insert
                                ( GlobalState        owner
                                , ExecutionOptions        executionOptions
                                , SqlExecutionStep        sqlExecutionStep
    , EntityFieldCollection                                              entityFields,
                                  ParameterList                        parameterList,
                                  string                               partitionCode,
                                  object                               identifiedBy,
                                  object                               attachTo
                                );

  (
                                         ActionResultStatus   actionResultStatus,
                                         InsertResponse       insertResponse
                                       ) InsertReturnAffectedCount
                                           ( GlobalState        owner
                                           , ExecutionOptions        executionOptions
                                           , SqlExecutionStep        sqlExecutionStep
    , EntityFieldCollection                                          entityFields,
                                             ParameterList                    parameterList,
                                             string                           partitionCode,
                                             object                           identifiedBy,
                                             object                           attachTo);

  (
                                    ActionResultStatus   ResultStatus,
                                    InsertResponse       InsertResponse
                                  ) InsertBulk
                                      ( GlobalState        owner
                                      , ExecutionOptions        executionOptions
                                      , SqlExecutionStep        sqlExecutionStep
    , EntityFieldCollection                                                 fields,
                                        ResultSet                              inputResultSet,
                                        long?                                  maxBatchSizeRows,
                                        string                                 partitionCode,
                                        int                                    maxBatchRetryCount,
                                        int                                    retryBatchIntervalMs,
                                        long                                   retryMaxBatchAcceptableFailedRows
                                      );


  (
                                  ActionResultStatus   ResultStatus,
                                  long                 RowCount
                                ) Update
                                    ( GlobalState        owner
                                    , ExecutionOptions        executionOptions
                                    , SqlExecutionStep        sqlExecutionStep
    , EntityFieldCollection                                              entityFields,
                                      QueryObject                            queryObject,
                                      ParameterList                          parameterList,
                                      ResultSet                              sourceContext
                                    );


  (
                                  ActionResultStatus   ResultStatus,
                                  long                 RowCount
                                ) Delete
                                    ( GlobalState        owner
                                    , ExecutionOptions        executionOptions
                                    , SqlExecutionStep        sqlExecutionStep
    , EntityFieldCollection                                                entityFields,
                                      QueryObject                            queryObject
                                    );


  (
    ActionResultStatus ResultStatus,
    object Result
  ) FetchAggregate
          ( GlobalState        owner
          , ExecutionOptions        executionOptions
          , SqlExecutionStep        sqlExecutionStep
    , EntityFieldCollection                                             entityFields,
            QueryObject                         queryObject,
            ParameterList                       parameters,
            AggregateFunction                   aggregateFunction
          );


  (
    ActionResultStatus ResultStatus,
    object[] Result
  ) FetchAggregates
          ( GlobalState        owner
          , ExecutionOptions        executionOptions
          , SqlExecutionStep        sqlExecutionStep
    , EntityFieldCollection                                              entityFields,
            QueryObject                         queryObject,
            ParameterList                       parameters,
            AggregateRequest[]                  aggregateRequests
          );


  (
    ActionResultStatus ResultStatus,
    IReadOnlyList<object[]> Result
  ) FetchGroupedAggregates
          ( GlobalState        owner
          , ExecutionOptions        executionOptions
          , SqlExecutionStep        sqlExecutionStep
    , EntityFieldCollection                                              entityFields,
            QueryObject                         queryObject,
            ParameterList                       parameters,
            DatabaseColumn[]                    groupingColumns,
            AggregateRequest[]                  aggregateRequests
          );


#if NETFRAMEWORK
  // .NET Framework has no default interface members: there GenericProvider, which implements the interface, gives the defaults.
  bool SupportsSimpleFilterUpdate { get; }

  bool SupportsSimpleFilterDelete { get; }

  DmlBatchFailureMode InsertBulkFailureMode { get; }
#else
  /// <summary>
  /// Opt-in: provider can apply a simple flat AND WHERE clause directly in UPDATE. Default false.
  /// Providers returning true must override Update to extract conditions from queryObject.Where.
  /// </summary>
  bool SupportsSimpleFilterUpdate => false;

  /// <summary>
  /// Opt-in: provider can apply a simple flat AND WHERE clause directly in DELETE. Default false.
  /// Providers returning true must override Delete to extract conditions from queryObject.Where.
  /// </summary>
  bool SupportsSimpleFilterDelete => false;

  /// <summary>
  /// Controls bulk-insert failure semantics. Defaults to Atomic, all or nothing.
  /// </summary>
  DmlBatchFailureMode InsertBulkFailureMode => DmlBatchFailureMode.Atomic;
#endif
}
