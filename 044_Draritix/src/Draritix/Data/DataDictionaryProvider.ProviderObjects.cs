/*
 * For each active data container that passes the query filters, the licence check and the
 * default-provider check, the method walks the container's table metadata in name order, fetches a
 * small sample from each table through the provider, and yields one row of timing, row count and
 * error text per table. Rows are produced lazily with yield, so tables are only queried as the
 * caller enumerates, and the elapsed-time limit also counts time the caller spends between rows.
 * Sampling is bounded per provider by the sample_size, max_tests and max_duration_sec parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Provider to query the available data dictionary metadata for a data provider.
/// </summary>
public partial class DataDictionaryProvider : GenericServiceDataProvider
{
    /// <summary>
    /// Width of every yielded row. It must match the 16 values passed at the end of GetRows: six
    /// provider columns, the test index, catalog, schema, table name, row count, duration, message,
    /// outcome, start time and partition list.
    /// </summary>
    private const int NUM_COLUMNS_SELECT = 16;

    #region Overrides of DataProvider

    #region Overrides of DataProvider
    ///<inheritdoc/>
    public IEnumerable<ISparseArray> GetRows(
    GlobalState               owner,
    ExecutionOptions          executionOptions,
    ParameterList             parameters,
    ObjectDefinition          objectDefinition,
    SqlExecutionStep          sqlExecutionStep,
    IProviderManager          manager,
    QueryObject               queryObject,
    SparseArrayPool           sparseArrayPool
  )
    {
      // Null when no object definition is given, and then every column lookup below passes null as
      // well.
      var fieldsRequested = objectDefinition?.GetFields(owner, executionOptions, sqlExecutionStep);

      var assigned = manager.ActiveConnectionProvider?.DataContainerAlias; // Preference current connection first.

      // Each TryWhere step receives the query, the definition of one PROVIDER_* column and a
      // selector for the provider property that column reports; ObjectId is boxed so that its
      // selector returns object like the others.
      var l = manager
        .GetActiveDataContainersWithAliasSortedByPreference(owner, executionOptions, sqlExecutionStep)
        .TryWhere(owner, executionOptions, queryObject, fieldsRequested?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_NAME", true),
                  pair => pair.Value.Name)
        .TryWhere(owner, executionOptions, queryObject, fieldsRequested?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_DESCRIPTION", true),
                  pair => pair.Value.Description)
        .TryWhere(owner, executionOptions, queryObject, fieldsRequested?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_SHORT_NAME", true),
                  pair => pair.Value.ShortName)
        .TryWhere(owner, executionOptions, queryObject, fieldsRequested?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_DATA_CONTAINER_ALIAS", true),
                  pair => pair.Value.DataContainerAlias)
        .TryWhere(owner, executionOptions, queryObject, fieldsRequested?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_DATA_CONTAINER_ID", true),
                  pair => pair.Value.DataContainerId)
        .TryWhere(owner, executionOptions, queryObject, fieldsRequested?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_INSTANCE_UID", true),
                  pair => (object)pair.Value.ObjectId);

      // Evaluated once, before the loop, and reused for every provider.
      bool hasOsLevelAccess = LicenseUtility.AllowAccessToOsProperties(owner, executionOptions);

      foreach (var pair in l)
      {
        var provider = pair.Value;

        // When the licence does not allow OS properties, providers flagged as OS level are skipped
        // and produce no rows at all.
        if (!hasOsLevelAccess && KnownProviders.IsOsLevelProvider(owner, executionOptions, provider.Name))
        {
          // We need access to OS level data providers to retrieve data.
          continue;
        }

        var assignedCandidate = pair.Key;

        // Only the default provider for its container is sampled; any other provider yields
        // nothing.
        if (!IsDefaultProvider(manager, provider))
          continue;

        // These parameters are read again for each provider. A missing or non-convertible value
        // falls back to the default: 1 sample row, 300 seconds and 1000 tables.
        Int32 _sampleSize        = DataUtility.ConvertToInt32(owner, executionOptions, parameters?.GetValueOrDefault(owner, executionOptions, "sample_size")) ?? 1;
        Int32 _maximumTimeSec    = DataUtility.ConvertToInt32(owner, executionOptions, parameters?.GetValueOrDefault(owner, executionOptions, "max_duration_sec")) ?? 300;
        Int32 _maximumTestNumber = DataUtility.ConvertToInt32(owner, executionOptions, parameters?.GetValueOrDefault(owner, executionOptions, "max_tests")) ?? 1000;

        (ActionResultStatus status, PartitionInfo partitionInfo) = TryGetPartitions(owner, executionOptions, sqlExecutionStep, provider, false);

        // The selected codes are joined with ", " only when the partition lookup succeeded and
        // codes exist; otherwise the partition column is null in every row of this provider.
        string partitionCurrent
          = status.IsSuccessState()
            && partitionInfo?.SelectedPartitionCodes != null
              ? StringifyFormat.JoinNull(", ", partitionInfo.SelectedPartitionCodes)
              : null;

        // The clock and the counter both restart for each provider, so the limits apply per
        // provider and not to the whole result.
        DateTime testStart = DateTime.UtcNow;
        int testedTablesNumber = 0;
        var model = TryGetDataContainerMetadata(owner, executionOptions, sqlExecutionStep, provider);

        // Only table-mapped definitions are sampled, excluding the live performance measurement
        // table and any table whose name starts with $internal. Ordering by qualified name, then
        // call-safe name, then table name means a cutoff always keeps the earliest tables in that
        // order.
        IEnumerable<ObjectDefinition> objectDefinitions = (model?.Values ?? Enumerable.Empty<ObjectDefinition>())
          .Where(od => od.MapIsTable)
          .Where(od => !"SYSTEM_MEASUREMENT.DD_PERFORMANCE_MEASUREMENTS_LIVE".EqualsIgnoreCase        (od.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)))
          .Where(od => !"DD_PERFORMANCE_MEASUREMENTS_LIVE"  .EqualsIgnoreCase (od.CallSafeName))
          .Where(od => !od.TableName.StartsWith("$internal", StringComparison.InvariantCultureIgnoreCase))
          .OrderBy(od => od.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep))
          .ThenBy (od => od.CallSafeName)
          .ThenBy (od => od.TableName);

        foreach (ObjectDefinition objectDefinition1 in objectDefinitions)
        {
          double testedSecondsNumber = (DateTime.UtcNow - testStart).TotalSeconds;

          // Limits are checked before each table. With max_tests 1000, rows for indexes 0 to 999
          // are yielded and the 1001st table ends the loop for this provider. The duration check
          // uses strictly greater than.
          if (testedTablesNumber >= _maximumTestNumber)
          {
            DraritixTrace.WriteLine(owner, executionOptions,
                                   $"Reached maximum number of {_maximumTestNumber:N0} tests after {testedSecondsNumber:N0} seconds of testing.",
                                   "itgenddr018", LoggingLevel.Info, quantity: _maximumTestNumber);
            break;
          }
          else if (testedSecondsNumber > _maximumTimeSec)
          {
            DraritixTrace.WriteLine(owner, executionOptions,
                                   $"Reached maximum duration of {_maximumTimeSec:N0} seconds after testing {testedTablesNumber:N0} tables.",
                                   "itgenddr019", LoggingLevel.Info, quantity: testedTablesNumber);
            break;
          }
          else
          {
            // Progress is logged before every table, including the first one, which reports 0
            // tests executed.
            DraritixTrace.WriteLine(owner, executionOptions,
                                 $"Executed {testedTablesNumber:N0} tests (maximum {_maximumTestNumber:N0} tests, maximum {_sampleSize:N0} rows per test) in {testedSecondsNumber:N0} seconds (maximum {_maximumTimeSec:N0} seconds).",
                                 "itgenddr020", LoggingLevel.Info, quantity: testedTablesNumber);
          }

          // Falls back to TableName when CallSafeName is null or empty; the row reports this name,
          // and the fetch is built for it.
          string callSafeName = objectDefinition1.CallSafeName.IfNullOrEmpty(objectDefinition1.TableName);

          string fullyQualifiedCallSafeName = objectDefinition1.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep).IfNullOrEmpty(objectDefinition1.TableName);

          // The comparison runs after the fallback, so a table matched only through its TableName
          // is also skipped here, and it does not use up a test index.
          if (string.Equals(callSafeName, DD_PERFORMANCE_MEASUREMENTS_LIVE_UC, StringComparison.OrdinalIgnoreCase))
            continue;

          // The result is discarded; the call is made for every table before its fetch.
          manager.GetObjectMetadata(owner, executionOptions, sqlExecutionStep, fullyQualifiedCallSafeName, "itgenddr048");

          string catalog = objectDefinition1.CatalogName;
          string schema = objectDefinition1.SchemaName;

          (EntityFieldCollection fields, DatabaseColumnList selectColumns)
            = (new DynamicEntityFieldCollection(callSafeName, objectDefinition1.PrimaryKeyField, null, null, null),
               new DatabaseColumnList(0));

          // The query asks for _sampleSize rows with an empty select-column list, against a field
          // collection that carries only the name and the primary key field.
          var query = new QueryObject();

          query.SelectFields = selectColumns;
          query.NumberOfRows = _sampleSize;

          ResultSet resultSet = null;

          DateTime queryingStart = DateTime.UtcNow;

          DateTime? end;
          string message;
          bool outcome;

          // Any exception, including an InvalidCastException when the provider is not an
          // IDmlProvider, is caught and turned into a failed row, so one failing table does not
          // stop the sampling.
          try
          {
            (_, resultSet, _) = ((IDmlProvider)provider).Fetch(owner, executionOptions, sqlExecutionStep, fields, query, null, false, false, 0, false);

            message = null;
            outcome = true;
          }
          catch (Exception ex)
          {
            // The row reports every message from the exception chain. resultSet stays null, so the
            // row-count column is null.
            message = ex.GetAllMessages(owner, executionOptions);

            outcome = false;
          }
          finally
          {
            // Set in finally so the duration is measured whether the fetch succeeded or threw.
            end = DateTime.UtcNow;
          }

          // A fetch lasting one and a quarter seconds gives 1250.
          double durationMs = (end.Value - queryingStart).TotalMilliseconds;

          // The post-increment writes the current zero-based index into the row and then counts
          // the table, so the first row of each provider carries 0. The pooled array is filled in
          // the fixed column order listed for NUM_COLUMNS_SELECT.
          yield return SparseArray.CreateWithPooling(owner, executionOptions, NUM_COLUMNS_SELECT, sparseArrayPool, [ provider.Name,
                                                                                                                    provider.Description,
                                                                                                                    provider.ShortName,
                                                                                                                    provider.DataContainerAlias,
                                                                                                                    provider.DataContainerId,
                                                                                                                    provider.ObjectId,
                                                                                                                    testedTablesNumber++,
                                                                                                                    catalog, schema, callSafeName,
                                                                                                                    resultSet?.Data?.LongCount(),
                                                                                                                    durationMs, message, outcome, queryingStart,
                                                                                                                    partitionCurrent]);
        }
      }
    }
    #endregion Overrides of DataProvider

    #endregion Overrides of DataProvider
  }
