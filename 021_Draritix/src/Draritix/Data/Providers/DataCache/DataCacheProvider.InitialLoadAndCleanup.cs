using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using Draritix.Basics;
using static Draritix.Basics.Helpers;

namespace Draritix.Data.Providers.DataCache;

/// <summary>
/// DataCache backed by any backing database provider.
/// </summary>
public partial class DataCacheProvider
  : GenericServiceDataProvider
{
  /// <summary>
  /// Change the state of given table, already cached in The Data Cache, to dropped.
  /// </summary>
  /// <param name="owner">The state belonging to this COM handle.</param>
  /// <param name="executionOptions">The options on execution behavior.</param>
  /// <param name="sqlExecutionStep">The execution step during which this method is called.</param>
  /// <param name="sourceDataContainerId">Source data container identification.</param>
  /// <param name="dataSourceProvider">Provider responsible for the table in question.</param>
  /// <param name="objectDefinition">Table definition.</param>
  public long DdlMethodChangeTableOptionStateDropped
  (GlobalState owner
    , ExecutionOptions? executionOptions
    , SqlExecutionStep? sqlExecutionStep
    , string sourceDataContainerId
    , IDataProvider dataSourceProvider
    , ObjectDefinition objectDefinition
  )
  {
    if (objectDefinition == null) throw new DraritixSystemException(owner, executionOptions, "itgendch279", "Missing table.");
    if (dataSourceProvider == null) throw new DraritixSystemException(owner, executionOptions, "itgendch280", "Missing data source provider.");

    EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep, true, true);

    var dcTable = MaintainTable(owner, executionOptions, sqlExecutionStep, sourceDataContainerId, dataSourceProvider, objectDefinition, false);

    DcTablePartitionVersion[] tablePartitionVersionSelection;

    // Both methods take partitionLock2 before agjs. Keep that order everywhere, or two threads can
    // deadlock.
    lock (partitionLock2)
    lock (agjs)
    {
      // Only versions in state 'O' are selected. They are copied into an array so that the drop
      // below runs outside the locks.
      tablePartitionVersionSelection =
        dcTable
          .TablePartitions
          .SelectMany(tablePartition => tablePartition.TablePartitionVersions.Where(tablePartitionVersion => tablePartitionVersion.State == 'O')
                     )
          .ToArray();
    }
    
    // The result is whatever DropTablePartitionVersions returns. An empty selection is still
    // passed on.
    return DropTablePartitionVersions(owner, executionOptions, sqlExecutionStep, tablePartitionVersionSelection, null, "change to dropped", null);
  }

  /// <summary>
  /// Closes the backing database.
  /// </summary>
  /// <param name="owner">The state belonging to this COM handle.</param>
  /// <param name="rememberExecutionOptions">The options on execution behavior.</param>
  /// <param name="sqlExecutionStep">The execution step during which this method is called.</param>
  private bool CleanupBackingDatabaseAfterUnexpectedError
  (GlobalState owner
    , ExecutionOptions? rememberExecutionOptions
    , SqlExecutionStep? sqlExecutionStep
  )
  {
    // Instance parameters are reset first, even when the database is already closed or has no
    // provider.
    CleanupBackingDatabaseInstanceParametersAfterUnexpectedError(owner, rememberExecutionOptions, sqlExecutionStep);

    if (!BackingDatabaseProviderOpened)
    {
      DraritixTrace.WriteLine(owner
        , rememberExecutionOptions
        , $"Backing database already closed. Skip close."
        , "itgendch868"
      );

      // Returns false when nothing was closed. Returns true only after Close has completed without
      // throwing.
      return false;
    }

    var generic = LookupBackingDatabaseProvider(owner, rememberExecutionOptions, null);

    if (generic != null)
    {
      DraritixTrace.WriteLine(owner
        , rememberExecutionOptions
        , $"Ensure connection to backing database is closed."
        , "itgendch867"
      );

      try
      {
        generic.Close(owner, rememberExecutionOptions, sqlExecutionStep);
        
        // Skipped when Close throws. The finally block still runs.
        IncreaseStatistic(owner, rememberExecutionOptions, sqlExecutionStep, "count-backing-close", 1);
      }
      finally
      {
        // The provider is cleared and the closed event is fired even when Close throws, so a later
        // open starts fresh.
        SetBackingDatabaseProvider(owner, rememberExecutionOptions, null);

        var eventContext = new EventContext() { NaturalKey = BackingDatabaseConnectionStringAnonymized };
        Manager.FireEvent(owner, rememberExecutionOptions, sqlExecutionStep, "itgendch439", EventType.DataCacheClosed, eventContext, null);
      }
      return true;
    }

    return false;
  }

  /// <summary>
  /// Prepares the instance for a new backing database, such as after an unexpected error causing exceptions in the Finally handling.
  /// </summary>
  /// <param name="owner">The state belonging to this COM handle.</param>
  /// <param name="rememberExecutionOptions">The options on execution behavior.</param>
  /// <param name="sqlExecutionStep">The execution step during which this method is called.</param>
  private void CleanupBackingDatabaseInstanceParametersAfterUnexpectedError
  (GlobalState owner
    , ExecutionOptions? rememberExecutionOptions
    , SqlExecutionStep? sqlExecutionStep
  )
  {
    DraritixTrace.WriteLine(owner
      , rememberExecutionOptions
      , $"Reset additional information on backing database."
      , "itgendch869"
    );
    
    BackingDatabaseConnectionStringAnonymized = null;
    schemaInitialized = false;
    dataModelLoaded = false;
    
    backingDatabaseDescription = null;
    backingDatabaseVersion = null;
  }

  /// <summary>
  /// Does the initial load of all tables in the data cache.
  /// </summary>
  /// <param name="owner">The state belonging to this COM handle.</param>
  /// <param name="executionOptions">The options on execution behavior.</param>
  /// <param name="sqlExecutionStep">The execution step during which this method is called.</param>
  public long InitialLoad
  (GlobalState owner
    , ExecutionOptions? executionOptions
    , SqlExecutionStep? sqlExecutionStep
  )
  {
    EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep, true, true);

    var counter = 0L;

    try
    {
      var activeProvider = RequireBackingProvider(owner, executionOptions, sqlExecutionStep);

      // A concurrent collection is used because tables are loaded in parallel and each worker may
      // add failures.
      var allExceptions = new ConcurrentBag<Exception>();

      // Containers are handled one after another in preference order. Parallelism applies only to
      // the tables within one container.
      foreach (var p in Manager.GetActiveDataContainersWithAliasSortedByPreference(owner, executionOptions, sqlExecutionStep))
      {
        var dataSourceProvider = p.Value;

        // Computed for each container from the backing provider's limit, capped at 32.
        var parallelismUsed = GetEffectiveParallelismOfInitialLoad(activeProvider!.GetCurrentMaximumNumberOfParallelNativeCallRequests(owner, executionOptions));

        var dataContainerMetadataDictionary
          = dataSourceProvider
            .GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep);

        var objectDefinitions = dataContainerMetadataDictionary.Values;

        ParallelUtility.ForEachBlocking
        (owner
          , executionOptions
          , objectDefinitions
          , parallelismUsed
          , (objectDefinition, index) =>
            {
              // Failures inside a table's load are collected in allExceptions and return false, so
              // the remaining tables still load. Failures outside that inner handler are rethrown.
              if (HandleInitialLoadForObjectDefinition(owner, executionOptions, sqlExecutionStep
                                                      , dataSourceProvider
                                                      , objectDefinition
                                                      , parallelismUsed
                                                      , allExceptions
                                                      )
                 )
              {
                // Interlocked is needed because the counter is shared by the parallel workers.
                Interlocked.Increment(ref counter);
              }
            }
        );
      }
      
      // Checked only after all containers are done. The message reports the number of loaded
      // tables and the number of failures.
      if (allExceptions.Count != 0)
      {
        var dcEventLog = new DcEventLog(owner
          , executionOptions
          , "itgendch110"
          , Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch110_user_message_par2").FormatSafe(counter, allExceptions.Count));

        RegisterEventLog
        (owner
          , executionOptions
          , sqlExecutionStep
          , dcEventLog
          , false
        );

        // The event log is registered before throwing, so the summary is kept even though the call
        // fails.
        throw ErrorConstants.SimplifyAggregateExceptions(owner, executionOptions, allExceptions);
      }
      
      var dcEventLogInstance = new DcEventLog(owner
        , executionOptions
        , "itgendch098"
        , Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch098_user_message_par1").FormatSafe(counter));

      RegisterEventLog
      (owner
        , executionOptions
        , sqlExecutionStep
        , dcEventLogInstance
        , false
      );
    }
    finally
    {
      bool oneMustSelect = true;

      // Events are flushed whether the load succeeded or threw.
      FlushEvents(owner, executionOptions, sqlExecutionStep, oneMustSelect, true);
    }

    return counter;
  }

  /// <summary>
  /// Gets the maximum number of tables to be initially loaded in parallel.
  /// </summary>
  internal static int GetEffectiveParallelismOfInitialLoad(int? maximumNumberOfParallelNativeCallRequests)
  {
    // Null becomes 32 and anything above 32 is capped. For example, 8 gives 8 and 100 gives 32.
    // Zero or negative values are returned unchanged.
    return Math.Min(maximumNumberOfParallelNativeCallRequests ?? 32, 32);
  }

    /// <summary>
    /// Loads a table to The Data Cache in the backing database.
    /// </summary>
  /// <param name="owner">The state belonging to this COM handle.</param>
  /// <param name="executionOptions">The options on execution behavior.</param>
  /// <param name="sqlExecutionStep">The execution step during which this method is called.</param>
  /// <param name="dataSourceProvider">Provider responsible for the table in question.</param>
  /// <param name="objectDefinition">The object definition of the selected table.</param>
  /// <param name="parallelismUsed">The parallelism used while loading, for traceability.</param>
  /// <param name="allExceptions">The set of exceptions where any new exception is also written to.</param>
  private bool HandleInitialLoadForObjectDefinition(GlobalState owner, ExecutionOptions? executionOptions, SqlExecutionStep? sqlExecutionStep
    , IDataProvider dataSourceProvider
    , ObjectDefinition objectDefinition
    , int parallelismUsed
    , ConcurrentBag<Exception> allExceptions
    )
  {
    // This runs outside the try, so a failure here is not tagged with the table name or the
    // parallelism.
    var fullQualifiedName = objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

    bool result = false;

    try
    {
      // A table that is not client-side cacheable is skipped only when
      // WarnTableIsNotClientCacheable is set. Otherwise it continues to the checks below.
      if (!objectDefinition.ClientSideCacheable && DefaultSkipClientSideChacheable)
      {
        DraritixTrace.WriteLine(owner, executionOptions,
          $"Table '{fullQualifiedName}' on provider '{dataSourceProvider.Name}' is not client-side cacheable. Skipped for initial load.", "itgendch870");
      }
      else
      {
        // A table function is skipped only when some parameter is required and also has a default
        // value. A null parameter list does not cause a skip.
        if (objectDefinition.TableType == "tablefunction" && 
            objectDefinition.TableFunctionParameters?.Any(tableFunctionParameter => tableFunctionParameter.IsPresenceRequired && tableFunctionParameter.DefaultValue != null) == true)
        {
          DraritixTrace.WriteLine(owner, executionOptions,
            "Table '" + fullQualifiedName + "' is a table function. Skipped for initial load.", "itgendch871");
        }
        else
        {
          if (!objectDefinition.CanSelect)
          {
            DraritixTrace.WriteLine(owner, executionOptions,
              $"Table '{fullQualifiedName}' on provider '{dataSourceProvider.Name}' does not allow select. Skipped for initial load.", "itgendch872");
          }
          else
          {
            DraritixTrace.WriteLine(owner, executionOptions,
              $"Table '{fullQualifiedName}' on provider '{dataSourceProvider.Name}' selected for initial load.", "itgendch873");

            try
            {
              var fields = objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep);

              DatabaseColumnDefinitionCollection? fieldsToUse;

              // Fields already on the definition are used as they are. Metadata is fetched only
              // when they are null or empty.
              if (fields != null && fields.Count > 0)
              {
                fieldsToUse = fields;
              }
              else
              {
                // Not retrieved earlier: fetch the metadata of the table.
                var objectMetadataResult = dataSourceProvider.GetObjectMetadata
                  (owner
                    , executionOptions
                    , sqlExecutionStep
                    , fullQualifiedName
                    , true
                  );

                if (!objectMetadataResult.Item1.IsSuccessState() || objectMetadataResult.Item2 == null)
                {
                  throw new DraritixSystemException(owner, executionOptions, "itgendch161", $"Could not fetch '{fullQualifiedName}'. Invalid result status.");
                } 
                 
                // Only the first entry of the metadata result is used. An empty result leads to
                // the missing-fields error below.
                fieldsToUse = objectMetadataResult.Item2.FirstOrDefault().Value?.GetFields(owner, executionOptions, sqlExecutionStep);

                if (fieldsToUse == null || fieldsToUse.Count == 0) throw new DraritixSystemException(owner, executionOptions, "itgendch107", $"Fields missing of table '{fullQualifiedName}'.", null, null, fullQualifiedName);
              }

              // Stores the fields on the definition so that later use of this definition sees
              // them.
              objectDefinition.SetFields(owner, executionOptions, fieldsToUse);

              var nativeQueryObject = new QueryObject();
              var parameterList     = new ParameterList();

              var entityFieldCollection = new DynamicEntityFieldCollection(owner, executionOptions, fullQualifiedName, fieldsToUse);
                        
              // If the provider does not implement IDmlProvider, the cast throws. The inner catch
              // records that exception like any other load failure.
              var fetchResult = ((IDmlProvider)dataSourceProvider).FetchYieldUnfiltered
              (owner
                , executionOptions
                , sqlExecutionStep
                , entityFieldCollection
                , nativeQueryObject
                , parameterList
                , false
                , false
                , 0
                , false
              );

              // A non-success fetch state is turned into an exception so that it is logged and
              // collected like other load failures.
              if (!fetchResult.Item1.IsSuccessState()) throw new ValidationException(owner, executionOptions, "itgendch108", Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch108_user_message_par2").FormatSafe(dataSourceProvider.Name, fetchResult.Item1), null, null, fullQualifiedName);

              // Called with true and 1 and state "L". The partition version facts for the fetched
              // rows are recorded in the data cache.
              MaintainTablePartitionVersionFacts(owner, executionOptions, sqlExecutionStep
                , dataSourceProvider
                , objectDefinition
                , nativeQueryObject
                , parameterList
                , fetchResult.Item2
                , null
                , true
                , 1
                , "L"
              );
              
              result = true;
            }
            catch (Exception e)
            {
              // Tags the exception with the table name before it is logged and collected.
              e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-initial-load-full-qualified-name", fullQualifiedName);
              
              var dcEventLog = new DcEventLog(owner
                , executionOptions
                , "itgendch109"
                , Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch109_user_message_par2").FormatSafe(fullQualifiedName, e));

              RegisterEventLog
              (owner
                , executionOptions
                , sqlExecutionStep
                , dcEventLog
                , false
              );

              // The exception is not rethrown. The result stays false and the other tables
              // continue loading.
              allExceptions.Add(e);
            }
          }
        }
      }
    }
    catch (Exception ex)
    {
      // Only failures outside the inner load handler reach this point. They get the table name and
      // the parallelism, then propagate to the caller.
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-initial-load-full-qualified-name", fullQualifiedName);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-initial-load-parallelism", parallelismUsed);
      
      throw;
    }

    return result;
  }
}
