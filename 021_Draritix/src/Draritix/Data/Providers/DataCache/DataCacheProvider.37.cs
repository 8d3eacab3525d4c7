/*
 * Brings the backing-store facts table and history table of a cached data table in line with the
 * table's field definitions, and returns early once that has succeeded in the current session.
 * EnsureTableStructures builds a specification for each table from the entity fields plus fixed
 * key, history and audit columns. It fingerprints each specification as an MD5 string and compares
 * it with the fingerprint stored on the table object. Only a table whose fingerprint differs is
 * passed to the backing provider's EnsureTableExists, after which the new fingerprint is stored on
 * the table and both fingerprints are written to a registry row. A lock on the table object, a
 * keyed lock and repeated checks keep concurrent callers from doing the same work twice.
 */
using System;
using System.Collections.Generic;

using Draritix.Basics;
using Draritix.Data;

// ReSharper disable NotResolvedInText

namespace Draritix.Data.Providers.DataCache;

public partial class DataCacheProvider : GenericServiceDataProvider
{
  /// <summary>
  /// Either returns normally with the table marked as verified for the session, or throws
  /// DraritixSystemException when a table cannot be ensured or the registry update fails. The
  /// sample result set is only turned into a ResultSet when an index flag is 'Y'.
  /// </summary>
  private void EnsureTableStructures(
    GlobalState               gs
    , ExecutionOptions        eo
    , SqlExecutionStep        sqlExecutionStep
    , DcTable                 table
    , EntityFieldCollection   fields
    , YieldedResultSet        yieldedResultSetSample
    , ObfuscatedNames         obfuscatedNames
  )
  {
    // Check if checked in the current session.
    if (table.IsTableStructureVerifiedInSession)
    {
      // Fast path taken without locking. The flag is checked again inside the lock, because
      // another thread may set it while this one waits.
      DraritixTrace.WriteLine(gs, eo, $"Data structures of facts table '{table.FactsTableName}' and history table '{table.HistoryTableName}' for '{table.FullQualifiedName}' were already up-to-date and verified.", "itgendci168", LoggingLevel.Debug);
      return;
    }

    // Taken before the lock is requested, so the wait measured below covers both the time spent
    // waiting for the lock and the validation.
    var acquireTime = DateTime.UtcNow;
    var dataStore = RequireBackingProvider(gs, eo, sqlExecutionStep);

    // Locking on the table instance serializes all structure work for one table within this
    // process, while different tables can proceed in parallel.
    lock (table)
    {
      // Both validations run before any specification is built. The names and partition list used
      // below therefore come from a validated table and container.
      table.Validate(gs, eo);

      DcDataContainer dataContainer = table.DataContainer;

      dataContainer.Validate(gs, eo);

      // Used only in trace output and as a trace value, never for any decision.
      double tableValidWaitMs = (DateTime.UtcNow - acquireTime).TotalMilliseconds;

      // Check if checked in the current session by another thread which was waiting.
      if (!table.IsTableStructureVerifiedInSession)
      {
        // Now we are locked, try to setup the facts table.
        DraritixTrace.WriteLine(gs, eo, $"Prepare facts table '{table.FactsTableName}' with history table '{table.HistoryTableName}' for '{table.FullQualifiedName}'.", "itgendci154", LoggingLevel.Debug);
      
        // Both primary key arguments stay null. The key column names are passed separately as the
        // following argument.
        string ?tableFactsPrimaryKey    = null;
        var    tableFacts               = CreateTableSpecification(gs, eo, sqlExecutionStep, table.FactsTableName , tableFactsPrimaryKey, FactsKeyColumnName(gs, eo), table.FullQualifiedName);
        string ?tableHistoryPrimaryKey  = null;
        var    tableHistory             = CreateTableSpecification(gs, eo, sqlExecutionStep, table.HistoryTableName, tableHistoryPrimaryKey, HistoryKeyColumnName(gs, eo), table.FullQualifiedName);
        // Only append, cannot be current, are insert/update/delete.
        tableHistory.Columns.Add(new ColumnSpecification(gs, eo, HistoryKeyColumnName(gs, eo)                              , "decimal"   , null, null, 15, 0, false, null, $"{-1            }", null, null, $"Unique identification of a history record."         , null));
        // Event type is a single character that defaults to 'I', so a row inserted without it is
        // recorded as an insert.
        tableHistory.Columns.Add(new ColumnSpecification(gs, eo, EventTypeColumnName(gs, eo)                               , "char"      , null,    1, null, null, false, null, $"'I'"         , null, null, "Event that triggered creation of a history record. I for Insert, U for update and D for delete.", null));
        // The start of the valid-time range defaults to the provider's current-timestamp
        // expression.
        tableHistory.Columns.Add(new ColumnSpecification(gs, eo, ValidTimeStartColumnName(gs, eo)                          , "datetime"  , null, null, null, null, false, null, GetCurrentTimestamp(gs, eo, sqlExecutionStep), null, null, $"Start of the UTC-time range at which the history record holds (UTC)."   , null));
        // The end defaults to the provider's maximum date, so a history row left at its defaults
        // has an open-ended validity range.
        tableHistory.Columns.Add(new ColumnSpecification(gs, eo, ValidTimeEndColumnName(gs, eo)                            , "datetime"  , null, null, null, null, false, null, GetMaximumDate(gs, eo, sqlExecutionStep), null, null, $"First second after the UTC-time range at which the history record holds (UTC).", null));
        // Defaults to 'N', so a new history row does not count as matching the current situation
        // unless this is set explicitly.
        tableHistory.Columns.Add(new ColumnSpecification(gs, eo, MatchesCurrentColumnName(gs, eo)                          , "char"      , null,    1, null, null, false, null, $"'N'"         , null, null, $"Indicator whether the history record matches the currently registered situation.", null));
        
        // The concurrent access index uses the raw column name, while the secondary index uses the
        // identifier standardized by the backing provider. Both arrays are reused for the _s0/_s1
        // indexes of each table, and concurrentAccessIndex is also passed to AddIndexes.
        var    concurrentAccessIndex    = new [] { AccessKeyColumnName(gs, eo) };
        var    secondaryAccessIndex     = new [] { dataStore.GetStandardizedIdentifier(gs, eo, SecondaryAccessKeyColumnName(gs, eo), true) };
        
        // Switch to ResultSet.
        var tableFactsJson = new Lazy<ResultSet>(() => CreateSampleResultSet(gs, eo, sqlExecutionStep, yieldedResultSetSample));

        // Avoid duplicates by much work.
        var reservedColumns = new HashSet<string>(
                                                   [ReservedColumnName1(gs, eo)
                                                   ,ReservedColumnName2(gs, eo)
                                                   ,ReservedColumnName3(gs, eo)
                                                   ,ReservedColumnName4(gs, eo)
                                                   ,ReservedColumnName5(gs, eo)
                                                   ,ReservedColumnName6(gs, eo)
                                                   ,ReservedColumnName7(gs, eo)
                                                   ,ReservedColumnName8(gs, eo)
                                                   ,ReservedColumnName9(gs, eo)
                                                   ,ReservedColumnName10(gs, eo)
                                                   ,ReservedColumnName11(gs, eo)
                                                   ,ReservedColumnName12(gs, eo)
                                                   ,ReservedColumnName13(gs, eo)
                                                   ,ReservedColumnName14(gs, eo)]
                                                   , StringComparer.OrdinalIgnoreCase);

        // Necessary to add indexes with enough columns for the worst case.
        foreach ((TableSpecification tableSpecification, bool isHistory) in new[]
                                                                            {(tableFacts, false)
                                                                            ,(tableHistory, true)})
        {
          // Access on insert, update, select and delete.

          tableSpecification.Indexes.Add(new IndexSpecification(gs, eo
                                                            , tableSpecification.Name + "_s0"
                                                            , false
                                                            , concurrentAccessIndex));

          // The index names are built from the table name plus a suffix, so the facts and history
          // tables each get their own _s0 and _s1 names.
          tableSpecification.Indexes.Add(new IndexSpecification(gs, eo
                                                                , tableSpecification.Name + "_s1"
                                                                , false
                                                                , secondaryAccessIndex));

          // Each non-reserved entity field is added to both tables in the same order. The history
          // table additionally carries the five history columns added above.
          foreach (var databaseColumn in fields.Values)
          {
            // Skip reserved columns.
            if (reservedColumns.Contains(databaseColumn.Name))
            {
              // The reserved set compares names case-insensitively, so a field that differs from a
              // reserved name only in case is also left out of both tables.
              continue;
            }

            bool isNullAllowed;
            string? defaultValue;

            // Key and access-key columns keep their declared nullability, with an unknown value
            // meaning nullable, and never get a default, in both tables. This comparison is a
            // case-sensitive string equality, unlike the reserved-name check.
            if (databaseColumn.Name == FactsKeyColumnName(gs, eo) ||
                databaseColumn.Name == AccessKeyColumnName(gs, eo) ||
                databaseColumn.Name == SecondaryAccessKeyColumnName(gs, eo)
               )
            {
              isNullAllowed = databaseColumn.Nullable ?? true;
              defaultValue = null;
            }
            else
            {
              // On the facts table a nullable column gets no default. A non-nullable column gets a
              // type-dependent default: for example int32 gets "-1", uint32 gets "0", string gets
              // the quoted literal '-', and guid, boolean and datetime use provider-specific
              // expressions. Any other type, such as a byte array, falls through to no default.
              if (!isHistory)
              {
                isNullAllowed = databaseColumn.Nullable ?? true;
                defaultValue  = isNullAllowed
                  ? null
                  : databaseColumn.DotnetDataType switch
                    {
                      "int16" or "int32" or "int64" or "float" or "decimal" or "double" => "-1"
                      ,"guid"                                                           => GetEmptyGuid(gs, eo, sqlExecutionStep)
                      ,"uint16" or "uint32"    or "uint64"                              => "0"
                      ,"boolean"                                                        => GetFalse(gs, eo, sqlExecutionStep)
                      ,"datetime"                                                       => GetMinimumDate(gs, eo, sqlExecutionStep)
                      ,"string" or "char"                                               => "'-'"
                      ,_ => null
                    };
              }
              else
              {
                // History copies of the fields are always nullable without a default, even when
                // the same column is declared NOT NULL on the facts table.
                isNullAllowed = true;
                defaultValue = null;
              }
            }

            // The column type comes from DotnetDataTypeChecked, while the default chosen above is
            // keyed on DotnetDataType.
            tableSpecification.Columns.Add(new ColumnSpecification(gs
                                                                   , eo
                                                                   , databaseColumn.Name
                                                                   , databaseColumn.DotnetDataTypeChecked
                                                                   , databaseColumn.DatabaseDataType
                                                                   , databaseColumn.MaximumLengthCharacters
                                                                   , databaseColumn.Precision
                                                                   , databaseColumn.Scale
                                                                   , isNullAllowed
                                                                   , null 
                                                                   , defaultValue
                                                                   , null
                                                                   , databaseColumn.Origin
                                                                   , databaseColumn.Documentation
                                                                   , databaseColumn.Example));
          }
        }

        // Add standard audit columns to the facts table.
        AddStandardAuditColumns(gs, eo, sqlExecutionStep, dataStore, tableFacts);

        // These flags decide, after both tables are handled, whether the registry row has to be
        // updated.
        bool wasFactsTableCreatedOrChanged   = false;
        bool wasHistoryTableCreatedOrChanged = false;

        // Compare with stored definition in meta data table.
        string tableFactsTable          = tableFacts  .GetFingerPrintWithColumnsMd5(gs, eo);
        // Captured for the trace messages, because TableDefinitionMd5 can be changed by another
        // thread before the later messages are written.
        string previousTableFactsTable  = table.TableDefinitionMd5;

        // This is a double-checked pattern: compare without the keyed lock, take the keyed lock,
        // then compare again before doing any work.
        if (table.TableDefinitionMd5 != tableFactsTable)
        {
          // The key is the currently stored fingerprint, or the goal fingerprint when the table
          // has none stored yet.
          using (KeyedLock.Enter(table.TableDefinitionMd5 ?? tableFactsTable))
          {
            // Checked again because another thread holding the same key may already have moved the
            // stored fingerprint to the goal value.
            if (table.TableDefinitionMd5 != tableFactsTable)
            {
              // Extra indexes are added only after the fingerprint has been computed, so they
              // cannot change the fingerprint value being compared. Reading tableFactsJson.Value
              // here creates the sample result set, and the Lazy wrapper ensures it is created at
              // most once per call.
              if (table.IndexFactsTableFlag == 'Y')
              {
                // The facts table gets the plain partition count, while the history table below
                // gets three times as many. For example, 4 partitions give 4 for facts and 12 for
                // history.
                var partitionsCount = dataContainer.Partitions.Count;

                tableFacts.AddIndexes(gs, eo
                                      , dataStore
                                      , tableFactsJson.Value
                                      , partitionsCount
                                      , numberOfColumnsForBaseIndex: 10
                                      , numberOfColumnsForDimensionIndex: 10
                                      , concurrentAccessIndex
                                      , obfuscatedNames);
              }

              // Create facts table.
              int operationCode;

              // A null or empty stored fingerprint means no definition has been recorded for the
              // facts table yet. In that case 100 is passed, otherwise 1.
              if (String.IsNullOrEmpty(table.TableDefinitionMd5))
              {
                operationCode = 100;

                DraritixTrace.WriteLine(gs, eo, $"Create new facts table '{tableFacts.Name}' on backing database with primary key '{tableFacts.PrimaryKeyFieldName}', {tableFacts.Columns.Count:N0} columns and {tableFacts.Indexes.Count:N0} indexes for '{table.FullQualifiedName}' (goal MD5 '{tableFactsTable}').", "itgendci155", LoggingLevel.Debug);
              }
              else
              {
                operationCode = 1;

                DraritixTrace.WriteLine(gs, eo, $"Maintain facts table '{tableFacts.Name}' on backing database with primary key '{tableFacts.PrimaryKeyFieldName}', {tableFacts.Columns.Count:N0} columns and {tableFacts.Indexes.Count:N0} indexes for '{table.FullQualifiedName}'. The metadata has changed and there might be already data present (current MD5 '{table.TableDefinitionMd5}', goal MD5 '{tableFactsTable}').", "itgendci156", LoggingLevel.Debug);
              }

              // The timing brackets only the EnsureTableExists call, not the index planning or the
              // trace output.
              var acquireStopWatch = DateTime.UtcNow;

              // The statistic is counted as soon as the call returns, including when it reports a
              // failure that is thrown just below.
              var resultCreate = dataStore.EnsureTableExists(gs, eo, sqlExecutionStep, ensureTableTarget, tableFacts, operationCode);
              IncreaseStatistic(gs, eo, sqlExecutionStep, "count-facts-ensure-exists", 1);

              // On failure the stored fingerprint is left unchanged and the session flag stays
              // unset, so a later call compares against the old fingerprint again.
              if(!resultCreate.IsSuccessState())
              {
                throw new DraritixSystemException(gs, eo, "itgendch327", $"Could not create facts table '{tableFacts.Name}'; status '{resultCreate}'.");
              }

              DateTime releaseStopWatch = DateTime.UtcNow;

              // Mark immediately to avoid that other threads duplicate effort.
              table.TableDefinitionMd5 = tableFactsTable;
              // These counters and the total duration accumulate across all tables handled by this
              // provider instance and feed the trace message below.
              FactsTablesEnsuredCnt++;
              FactsTablesEnsuredDurationMs += (releaseStopWatch - acquireStopWatch).TotalMilliseconds;
              DraritixTrace.WriteLine(gs, eo
                   , $"Facts tables verification #{FactsTablesEnsuredCnt} changed MD5 of facts table '{table.FactsTableName}' to '{tableFactsTable}'. Total duration of all verifications is {FactsTablesEnsuredDurationMs:N0} ms."
                   , "itgendci157", LoggingLevel.Debug, null, null, FactsTablesEnsuredDurationMs);
              // Drops any cached entry under the facts table name after its structure has been
              // created or maintained.
              RemoveTableFromCache(gs, eo, sqlExecutionStep, tableFacts.Name);

              // Set only after EnsureTableExists has succeeded and the new fingerprint has been
              // stored on the table.
              wasFactsTableCreatedOrChanged = true;
            }
            else
            {
              // This branch is reached when another thread finished the same work while this one
              // waited for the keyed lock.
              FactsTablesSkippedCnt++;
              DraritixTrace.WriteLine(gs, eo, $"Facts table '{tableFacts.Name}' already recently configured on backing database by another thread (previous MD5 '{previousTableFactsTable} was moved by another thread to '{table.TableDefinitionMd5}').", "itgendci158", LoggingLevel.Debug);
            }
          }
        }
        else
        {
          FactsTablesSkippedCnt++;
          DraritixTrace.WriteLine(gs, eo, $"Facts table '{tableFacts.Name}' already previously configured on backing database (MD5 '{previousTableFactsTable}').", "itgendci159", LoggingLevel.Debug);
        }

        // The history table goes through the same sequence as the facts table, with its own
        // fingerprint, keyed lock, flag check and statistic.
        string tableHistoryTable        = tableHistory.GetFingerPrintWithColumnsMd5(gs, eo);
        string previousTableHistoryTable = table.HistoryTableDefinitionMd5;

        if (table.HistoryTableDefinitionMd5 != tableHistoryTable)
        {
          using (KeyedLock.Enter(table.HistoryTableDefinitionMd5 ?? tableHistoryTable))
          {
            if (table.HistoryTableDefinitionMd5 != tableHistoryTable)
            {
              if (table.IndexHistoryTableFlag == 'Y')
              {
                // The history table is given three times the container's partition count.
                var partitionsCount = dataContainer.Partitions.Count * 3;

                // The history indexes are also derived from the facts sample result set, using the
                // same Lazy instance as the facts table.
                tableHistory.AddIndexes(gs, eo
                                      , dataStore
                                      , tableFactsJson.Value
                                      , partitionsCount
                                      , numberOfColumnsForBaseIndex: 10
                                      , numberOfColumnsForDimensionIndex: 10
                                      , concurrentAccessIndex
                                      , obfuscatedNames);
              }

              // Create history table.
              int operationCode;

              // An empty stored history fingerprint selects 100, otherwise 1, in the same way as
              // for the facts table.
              if (String.IsNullOrEmpty(table.HistoryTableDefinitionMd5))
              {
                operationCode = 100;

                DraritixTrace.WriteLine(gs, eo, $"Create new history table '{tableHistory.Name}' on backing database with primary key '{tableHistory.PrimaryKeyFieldName}', {tableHistory.Columns.Count:N0} columns and {tableHistory.Indexes.Count:N0} indexes for '{table.FullQualifiedName}' (goal MD5 '{tableHistoryTable}').", "itgendci160", LoggingLevel.Debug);
              }
              else
              {
                operationCode = 1;

                DraritixTrace.WriteLine(gs, eo, $"Maintain associated history table '{tableHistory.Name}' on backing database with primary key '{tableHistory.PrimaryKeyFieldName}', {tableHistory.Columns.Count:N0} columns and {tableHistory.Indexes.Count:N0} indexes for '{table.FullQualifiedName}'. The metadata has changed and there might already be data present (current MD5 '{table.HistoryTableDefinitionMd5}', goal MD5  '{tableHistoryTable}'.", "itgendci161", LoggingLevel.Debug);
              }

              var acquireStopWatch = DateTime.UtcNow;

              // The statistic below is counted before the success check, in the same way as for
              // the facts table.
              var resultCreate = dataStore.EnsureTableExists(gs, eo, sqlExecutionStep, ensureTableTarget, tableHistory, operationCode);
              IncreaseStatistic(gs, eo, sqlExecutionStep, "count-history-ensure-exists", 1);

              if(!resultCreate.IsSuccessState())
              {
                throw new DraritixSystemException(gs, eo, "itgendch328", $"Could not create history table '{tableHistory.Name}'; status '{resultCreate}'.");
              }

              DateTime releaseStopWatch = DateTime.UtcNow;

              // Mark immediately to avoid that other threads duplicate effort.
              table.HistoryTableDefinitionMd5 = tableHistoryTable;
              HistoryTablesEnsuredCnt++;
              HistoryTablesEnsuredDurationMs += (releaseStopWatch - acquireStopWatch).TotalMilliseconds;
              DraritixTrace.WriteLine(gs, eo
                    , $"History tables verification #{HistoryTablesEnsuredCnt} changed MD5 of history table '{table.HistoryTableName}' to '{tableHistoryTable}'. Total duration of all verifications is {HistoryTablesEnsuredDurationMs:N0} ms."
                    , "itgendci162", LoggingLevel.Debug, null, null, HistoryTablesEnsuredDurationMs);
              // Drops any cached entry under the history table name after its structure has
              // changed.
              RemoveTableFromCache(gs, eo, sqlExecutionStep, tableHistory.Name);

              wasHistoryTableCreatedOrChanged = true;
            }
            else
            {
              HistoryTablesSkippedCnt++;
              DraritixTrace.WriteLine(gs, eo, $"Associated history table '{tableHistory.Name}' already recently configured on backing database by another thread (previous MD5 '{previousTableHistoryTable} was moved by another thread to '{table.HistoryTableDefinitionMd5}').", "itgendci163", LoggingLevel.Debug);
            }
          }
        }
        else
        {
          HistoryTablesSkippedCnt++;
          DraritixTrace.WriteLine(gs, eo, $"Associated history table '{tableHistory.Name}' already previously configured on backing database (MD5 '{previousTableHistoryTable}').", "itgendci164", LoggingLevel.Debug);
        }

        // Changes? Store in central meta data table.
        if (wasFactsTableCreatedOrChanged || wasHistoryTableCreatedOrChanged)
        {
          // Builds the definition of the registry table and its field collection, so that the
          // table's registry row can be updated by its id.
          var dcEntityObjectDefinition = BuildTableRegistryTable(gs, eo, sqlExecutionStep, dataStore).GetObjectDefinition(gs, eo, true);
          var columns          = CreateEntityFieldCollection(gs, eo, sqlExecutionStep, dcEntityObjectDefinition.TableName, dcEntityObjectDefinition.GetFields(gs, eo, sqlExecutionStep), DataCacheFieldSource(gs, eo));
          var filter           = new QueryObject();

          // The filter matches on table.Id alone. The update below is expected to hit exactly the
          // one registry row of this table.
          filter.AddFilter(gs, eo, TableIdColumnName(gs, eo), CompareOperator.Equals, table.Id);

          var queryParameters = new ParameterList();

          // Both fingerprints are written even when only one of the tables changed. The unchanged
          // one is simply written again with its current value.
          queryParameters.Add(gs, eo, "table_md5"        , "string", table.TableDefinitionMd5);
          queryParameters.Add(gs, eo, "history_table_md5", "string", table.HistoryTableDefinitionMd5);

          ResultSet resultSet = null;

          EnsureColumnsAndAddBoolParameter(gs, eo, sqlExecutionStep, dataStore, columns, queryParameters, true);

          // The update returns a pair: Item1 is the outcome status and Item2 is the number of
          // affected rows.
          var updateResult = dataStore.Update(gs, eo, sqlExecutionStep, columns, filter, queryParameters, resultSet);
          var updateOutcome = updateResult.Item1;

          if (!updateOutcome.IsSuccessState())
          {
            throw new DraritixSystemException(gs, eo, "itgendci445", $"Invalid result status '{updateOutcome}'.");
          }

          // Zero rows means no registry row has this table id, and more than one means the id
          // matched several rows. Both cases throw before the session flag is set.
          if (updateResult.Item2 != 1)
          {
            throw new DraritixSystemException(gs, eo, "itgendch723", $"Exactly one row should have updated been instead instead of {updateResult.Item2:N0}.");
          }

          IncreaseStatistic(gs, eo, sqlExecutionStep, "count-metadata-tables-set-fingerprint", 1);

          // The logged lock duration is the value measured right after validation, not the total
          // time spent inside the lock.
          DraritixTrace.WriteLine(gs, eo, $"Verified structures of facts table '{table.FactsTableName}' and history table '{table.HistoryTableName}' in session since the facts or history table changed it's structure. Table lock duration {tableValidWaitMs:N0} ms.", "itgendci165", LoggingLevel.Debug, null, null, tableValidWaitMs);
        }
        else
        {
          // When neither fingerprint differed, nothing is written to the registry and the table is
          // still marked as verified for the session.
          DraritixTrace.WriteLine(gs, eo, $"Verified structures of facts table '{table.FactsTableName}' and history table '{table.HistoryTableName}' in session. There were no changes necessary. Table lock duration {tableValidWaitMs:N0} ms.", "itgendci166", LoggingLevel.Debug, null, null, tableValidWaitMs);
        }

        // We only get here when there was no exception, just to be sure to confirm the completed transaction.
        table.IsTableStructureVerifiedInSession = true;
      }
      else
      {
        // This branch is reached when another thread completed the verification while this one
        // waited for the table lock.
        DraritixTrace.WriteLine(gs, eo, $"Data structures of facts table '{table.FactsTableName}' and history table '{table.HistoryTableName}' for '{table.FullQualifiedName}' were recently verified by another thread during a wait of {tableValidWaitMs:N0} ms.", "itgendci167", LoggingLevel.Debug, null, null, tableValidWaitMs);
      }
    }
  }
}
