/*
 * Moves one cached table partition version to a new single-letter state and records the change in
 * the versions metadata table and on the in-memory objects. The method first validates the version
 * and its parents. It then picks an event code and text from the old/new state pair and builds a
 * parameter list with state-specific timestamps and flags. It writes that list with a single-row
 * Update keyed on the version id. When the new state is 'R' and differs from the old one, a
 * passthrough SQL statement first swaps the active flag and ready state across all versions of the
 * same table and partition, and the in-memory versions are changed to match under
 * tablePartitionVersionLock. If the version ends up active, other active versions are inactivated,
 * failures are rethrown together, and an event log entry closes the call.
 */
using Draritix.Basics;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Draritix.Data.Providers.DataCache;

public partial class DataCacheProvider: GenericServiceDataProvider
{
  /// <summary>
  /// Changes the state of tablePartitionVersion to newState in the database and in memory, then
  /// logs an event carrying eventCode and eventDescription. maxAgeDataMs is passed to
  /// ComputeVersionDates for the 'V' and 'R' states and is added to exception data on failure. The
  /// database update must hit exactly one row, or the call throws.
  /// </summary>
  private void SetTablePartitionVersionState(
    GlobalState                owner
  , ExecutionOptions                   executionOptions
  , SqlExecutionStep                  sqlExecutionStep
  , string                      eventCode
  , string                      eventDescription
  , DcTablePartitionVersion           tablePartitionVersion
  , char                        newState
  , long?                      maxAgeDataMs
   )
  {
    // The null check sits before the try, so the catch block below can read
    // tablePartitionVersion.Label without meeting a null version.
    if (tablePartitionVersion == null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgendch026", "Table partition version missing.");
    }

    try
    {
      // The old state is captured before anything changes, because the 'R' branch and the final
      // assignment near the end both overwrite State. The captured value drives the event choice
      // and the event log.
      char oldState = tablePartitionVersion.State;

      // Walks from the version up to its table partition, table, partition and data container,
      // validating each one. Their Ids are needed later for SQL parameters, in-memory matching and
      // the event log.
      tablePartitionVersion.Validate(owner, executionOptions);

      DcTablePartition tablePartition = tablePartitionVersion.TablePartition;
      tablePartition.Validate(owner, executionOptions);

      DcTable         table           = tablePartition.Table;
      table.Validate(owner, executionOptions);

      DcPartition     partition       = tablePartition.Partition;
      partition.Validate(owner, executionOptions);

      DcDataContainer dataContainer   = table.DataContainer;
      dataContainer.Validate(owner, executionOptions);

      string description;
      string eventTypeText;
      // Joins both states into a two-character key. For example, old 'S' and new 'R' give "SR",
      // which selects the "Readied" event.
      switch ($"{oldState}{newState}")
      {
        case "IV":
          eventTypeText = "itgendch188";
          description   = $"Maintained view of partition version '{tablePartitionVersion.Label}'.";
          break;
        case "VP":
          eventTypeText = "itgendch189";
          description   = $"Prepared table partition version '{tablePartitionVersion.Label}'.";
          break;
        case "PS":
          eventTypeText = "itgendch190";
          description   = $"Seeded table partition version '{tablePartitionVersion.Label}'.";
          break;
        case "SP":
          eventTypeText = "itgendch204";
          description   = $"Change state of table partition version '{tablePartitionVersion.Label}' from old state '{oldState}' to new state '{newState}'.";
          break;
        case "SI":
          eventTypeText = "itgendch205";
          description   = $"Change state of table partition version '{tablePartitionVersion.Label}' from old state '{oldState}' to new state '{newState}'.";
          break;
        case "SR":
          eventTypeText = "itgendch191";
          description   = $"Readied table partition version '{tablePartitionVersion.Label}'.";
          break;
        case "RO":
          eventTypeText = "itgendch192";
          description   = $"Obsoleted table partition version '{tablePartitionVersion.Label}'.";
          break;
        case "OD":
          eventTypeText = "itgendch193";
          description   = $"Dropped table partition version '{tablePartitionVersion.Label}'.";
          break;
        case "RD":
          eventTypeText = "itgendch203";
          description   = $"Change state of table partition version '{tablePartitionVersion.Label}' from old state '{oldState}' to new state '{newState}'.";
          break;
        // The guarded cases only run after the exact pairs above. "RO" therefore still takes the
        // earlier case, while "LO" has no exact case and lands here because newState is 'O'.
        case var _ when newState == 'O':
          eventTypeText = "itgendch194";
          description   = $"Obsoleted table partition version '{tablePartitionVersion.Label}' from old state '{oldState}'.";
          break;
        case var _ when newState == 'D':
          eventTypeText = "itgendch195";
          description   = $"Dropped table partition version '{tablePartitionVersion.Label}' from old state '{oldState}'.";
          break;
        // Any other pair, such as old 'I' and new 'L', gets the generic code and a text that names
        // both states.
        default:
          eventTypeText = "itgendch038";
          description   = $"Change state of table partition version '{tablePartitionVersion.Label}' from old state '{oldState}' to new state '{newState}'.";
          break;
      }

      DraritixTrace.WriteLine(
          owner
        , executionOptions
        , description
        , "itgendci082"
        , LoggingLevel.Debug
        );

      // Despite its name, this builder collects the version numbers of the other versions that get
      // inactivated below. It ends up in FreeField5 of the event log.
      StringBuilder columnNamesCsv = new StringBuilder(128);

      // The same backing provider runs both the optional passthrough statement for 'R' and the
      // single-row Update at the end.
      AnsiSqlProviderBase    singleRowProvider = RequireBackingProvider(owner, executionOptions, sqlExecutionStep);
      // The collection describes columns of the table partition versions metadata table by name
      // and type. The variables that are kept supply the column names for the filter and for the
      // parameters added further down.
      EntityFieldCollection entityFieldCollection        = CreateEntityFieldCollection(owner, executionOptions, sqlExecutionStep, GetTablePartitionVersionsTableName());

      DatabaseColumn       keyColumn            = entityFieldCollection.Add(owner, executionOptions, CreateIdColumn(owner, executionOptions));
                           entityFieldCollection.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "tbe_id"                         , "decimal", null));
                           entityFieldCollection.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "ptn_id"                         , "decimal", null));
      DatabaseColumn       stateColumn          = entityFieldCollection.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "state"                          , "string" , null));
      DatabaseColumn       versionColumn        = entityFieldCollection.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "version"                        , "int32"  , null));
                           entityFieldCollection.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "number_rows"                    , "int32"  , null));
                           entityFieldCollection.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "date_last_got_ready"            , "datetime", null));
      DatabaseColumn       dateLastGotSeeding   = entityFieldCollection.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "date_last_got_seeding"        , "datetime", null));
      DatabaseColumn       dateLastViewUpdated  = entityFieldCollection.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "date_lv_last_got_created"      , "datetime", null));
      DatabaseColumn       dateLastGotCreated   = entityFieldCollection.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "date_last_got_created"        , "datetime", null));
      DatabaseColumn       dateLastLoadStart    = entityFieldCollection.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "date_last_load_start"         , "datetime", null));
      DatabaseColumn       dateLastGotObsoleted = entityFieldCollection.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "date_last_got_obsoleted"     , "datetime", null));
      DatabaseColumn       dateLastGotDropped   = entityFieldCollection.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "date_last_got_dropped"        , "datetime", null));
      DatabaseColumn       dateBecomesObsolete  = entityFieldCollection.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "date_becomes_obsolete"        , "datetime", null));
      DatabaseColumn       dateBecomesDroppable = entityFieldCollection.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "date_becomes_droppable"       , "datetime", null));
      DatabaseColumn       dateMetadataDroppable= entityFieldCollection.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "date_metadata_is_droppable"    , "datetime", null));
      DatabaseColumn       estimatedSizeCharacters= entityFieldCollection.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "estimated_size_characters", "int64" , null));
      DatabaseColumn       countRows            = entityFieldCollection.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "count_rows"                   , "int32"  , null));
      DatabaseColumn       countRowsPrevious    = entityFieldCollection.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "count_rows_previous"          , "int32"  , null));
      DatabaseColumn       countRowsDelta       = entityFieldCollection.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "count_rows_delta"             , "int32"  , null));
      DatabaseColumn       countRowsDeleted     = entityFieldCollection.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "count_rows_deleted"           , "int32"  , null));
      DatabaseColumn       countRowsInserted    = entityFieldCollection.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "count_rows_inserted"          , "int32"  , null));
      DatabaseColumn       countRowsUpdated     = entityFieldCollection.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "count_rows_updated"           , "int32"  , null));
      DatabaseColumn       activeFlag           = entityFieldCollection.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "active_flag"                  , "char"   , null));
      DatabaseColumn       dataFileNamePath     = entityFieldCollection.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "data_file_name_path"         , "string" , null));
      DatabaseColumn       storedInDatabaseFlag = entityFieldCollection.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "stored_in_database_flag"     , "char"   , null));
      DatabaseColumn       storedInCacheFlag    = entityFieldCollection.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "stored_in_cache_flag"        , "char"   , null));
      DatabaseColumn       compressedInCacheFlag= entityFieldCollection.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "compressed_in_cache_flag"    , "char"   , null));
      DatabaseColumn       encryptedInCacheFlag = entityFieldCollection.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "encrypted_in_cache_flag"     , "char"   , null));
      DatabaseColumn       dateLastFresCheck    = entityFieldCollection.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "date_last_fresh_check"        , "datetime", null));

      // The filter limits the Update to the row whose id equals this version's Id. That is why
      // exactly one affected row is expected later.
      QueryObject filter = new QueryObject();
                  filter.AddFilter(owner, executionOptions, keyColumn, CompareOperator.Equals, tablePartitionVersion.Id);

      ParameterList parameterList = new ParameterList();
                    // State and version are always written, whatever newState is. The state char
                    // is passed with type "string".
                    parameterList.Add(owner, executionOptions, stateColumn.Name, "string", newState);
                    parameterList.Add(owner, executionOptions, versionColumn.Name, "int32", tablePartitionVersion.Version);

      // One timestamp is shared by the state-specific date columns, the in-memory date fields and
      // ComputeVersionDates. The 'R' branch takes its own, slightly later timestamp for the switch
      // statement.
      DateTime
        timestampUtc = DateTime.UtcNow;

      // Each case adds the date column that belongs to the target state and, for most states,
      // forces the active flag to 'N' in both the parameters and the object. States not listed
      // here add no case-specific parameters.
      switch (newState)
      {
        // Dropping stamps the dropped date and deactivates the version.
        case 'D':
          parameterList.Add(owner, executionOptions, dateLastGotDropped.Name, "datetime", timestampUtc);
          tablePartitionVersion.DateLastGotDroppedUtc = timestampUtc;

          parameterList.Add(owner, executionOptions, activeFlag.Name, "char", 'N');
          tablePartitionVersion.ActiveFlag = 'N';

          IncreaseStatistic(owner, executionOptions, sqlExecutionStep, "count-tpn-to-dropped", 1L);

          break;
        // Initializing only deactivates the version; no date column is written.
        case 'I':
          parameterList.Add(owner, executionOptions, activeFlag.Name, "char", 'N');
          tablePartitionVersion.ActiveFlag = 'N';

          IncreaseStatistic(owner, executionOptions, sqlExecutionStep, "count-tpn-to-initializing", 1L);

          break;
        // Loading stamps the load start date and deactivates the version.
        case 'L':
          parameterList.Add(owner, executionOptions, dateLastLoadStart.Name, "datetime", timestampUtc);
          tablePartitionVersion.DateLastLoadStartUtc = timestampUtc;

          parameterList.Add(owner, executionOptions, activeFlag.Name, "char", 'N');
          tablePartitionVersion.ActiveFlag = 'N';

          IncreaseStatistic(owner, executionOptions, sqlExecutionStep, "count-tpn-to-loading", 1L);

          break;
        // Seeding stamps the seeding date and deactivates the version.
        case 'S':
          parameterList.Add(owner, executionOptions, dateLastGotSeeding.Name, "datetime", timestampUtc);
          tablePartitionVersion.DateLastGotSeedingUtc = timestampUtc;

          parameterList.Add(owner, executionOptions, activeFlag.Name, "char", 'N');
          tablePartitionVersion.ActiveFlag = 'N';

          IncreaseStatistic(owner, executionOptions, sqlExecutionStep, "count-tpn-to-seeding", 1L);

          break;
        // For 'V', the logical view date is stamped and ComputeVersionDates gets the obsolete,
        // droppable and metadata-droppable columns plus the parameter list, so it can add those
        // dates to the same Update.
        case 'V':
          parameterList.Add(owner, executionOptions, dateLastViewUpdated.Name, "datetime", timestampUtc);
          tablePartitionVersion.DateLogicalViewsLastGotCreatedUtc = timestampUtc;

          ComputeVersionDates(owner, executionOptions, sqlExecutionStep, tablePartitionVersion, maxAgeDataMs, dateBecomesObsolete, dateBecomesDroppable, dateMetadataDroppable, parameterList, timestampUtc);

          parameterList.Add(owner, executionOptions, activeFlag.Name, "char", 'N');
          tablePartitionVersion.ActiveFlag = 'N';

          IncreaseStatistic(owner, executionOptions, sqlExecutionStep, "count-tpn-to-view-creation", 1L);

          break;
        // For 'P', the created date goes only into the database parameters. Apart from ActiveFlag,
        // no field of the in-memory version is changed here.
        case 'P':
          parameterList.Add(owner, executionOptions, dateLastGotCreated.Name, "datetime", timestampUtc);

          parameterList.Add(owner, executionOptions, activeFlag.Name, "char", 'N');
          tablePartitionVersion.ActiveFlag = 'N';

          IncreaseStatistic(owner, executionOptions, sqlExecutionStep, "count-tpn-to-prepared", 1L);

          break;
        // Readying has two parts: an optional switch across sibling versions, then the usual
        // per-row Update done by the code after the switch.
        case 'R':
          // The switch runs only when the version is entering 'R'. Readying a version that is
          // already 'R' skips straight to ComputeVersionDates and ExecuteStatement.
          if (oldState != newState)
          {
            char   sqlPrefixParameter   = singleRowProvider.SqlPrefixParameter;
            // Example: if previousActiveTimestampUtc is 10:00:00 UTC, inactivityDate is 10:05:00
            // UTC. That value is written as the obsolete, droppable and metadata-droppable dates
            // of the row being readied.
            DateTime previousActiveTimestampUtc = DateTime.UtcNow;
            DateTime inactivityDate             = previousActiveTimestampUtc.AddSeconds(300);

            // The table name is escaped by the provider so the statement text below can embed it
            // directly.
            string identifier = singleRowProvider.GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, GetTablePartitionVersionsTableName(), true);

            // One statement updates every version row of this table and partition. The target row
            // (id = tpn_id) becomes active 'Y' with state 'R'. Any other active row becomes 'N',
            // and any other 'R' row becomes 'O' with its obsoleted date set to now. The where
            // clause repeats the case expressions so that only rows which actually change are
            // counted. Example: versions 3 (R, Y) and 4 (S, N), target 4, give two affected rows.
            // For a first version with no predecessor, only one row changes.
            string sqlStatementText = $@"update {identifier}
set    active_flag 
       = 
       case
       when id = {sqlPrefixParameter}tpn_id
       then 'Y'
       when active_flag = 'Y'
       then 'N'
       else active_flag
       end
,      state
       =
       case
       when id = {sqlPrefixParameter}tpn_id
       then 'R'
       when state = 'R'
       then 'O'
       else state
       end
,      date_last_got_ready
       =
       case
       when id = {sqlPrefixParameter}tpn_id
       then {sqlPrefixParameter}date_last_got_ready
       else date_last_got_ready
       end
,      date_last_got_obsoleted
       =
       case
       when id = {sqlPrefixParameter}tpn_id
       then null
       when state = 'R'
       then {sqlPrefixParameter}date_last_got_obsoleted
       else date_last_got_obsoleted
       end
,      date_becomes_obsolete
       =
       case
       when id = {sqlPrefixParameter}tpn_id
       then {sqlPrefixParameter}date_becomes_obsolete
       else date_becomes_obsolete
       end
,      date_becomes_droppable
       =
       case
       when id = {sqlPrefixParameter}tpn_id
       then {sqlPrefixParameter}date_becomes_droppable
       else date_becomes_droppable
       end
,      date_metadata_is_droppable
       =
       case
       when id = {sqlPrefixParameter}tpn_id
       then {sqlPrefixParameter}date_metadata_is_droppable
       else date_metadata_is_droppable
       end
,      {GetDateModifiedColumnName(owner, executionOptions)} = {sqlPrefixParameter}{GetDateModifiedColumnName(owner, executionOptions)}
,      {GetModifiedByColumnName(owner, executionOptions)} = {sqlPrefixParameter}{GetModifiedByColumnName(owner, executionOptions)}
,      {LAST_PRECEDING_READY_SESSION_COLUMN_NAME(owner, executionOptions)} = {sqlPrefixParameter}{LAST_PRECEDING_READY_SESSION_COLUMN_NAME(owner, executionOptions)}
,      {GetSessionModifiedColumnName(owner, executionOptions)} = {sqlPrefixParameter}{GetSessionModifiedColumnName(owner, executionOptions)}
,      {GetModifiedAtColumnName(owner, executionOptions)} = {sqlPrefixParameter}{GetModifiedAtColumnName(owner, executionOptions)}
,      {GetTransactionModifiedColumnName(owner, executionOptions)} = {sqlPrefixParameter}{GetTransactionModifiedColumnName(owner, executionOptions)}
where  tbe_id = {sqlPrefixParameter}tbe_id
and    ptn_id = {sqlPrefixParameter}ptn_id
and    ( ( active_flag 
           != 
           case
           when id = {sqlPrefixParameter}tpn_id
           then 'Y'
           when active_flag = 'Y'
           then 'N'
           else active_flag
           end
         )
         or
         ( state
           !=
           case
           when id = {sqlPrefixParameter}tpn_id
           then 'R'
           when state = 'R'
           then 'O'
           else state
           end
         )
       )
";

            // The host name, SQL user, user name, session id and a fixed transaction code fill the
            // audit columns set by the statement.
            string hostName = TryGetHostName(owner, executionOptions, sqlExecutionStep);

            // The parameter names here must match the names after the prefix in the statement
            // text. tpn_id selects the target row, while tbe_id and ptn_id bound the update to one
            // table and partition.
            ParameterList getTableAndPartition = new ParameterList();
            getTableAndPartition.Add(owner, executionOptions, "tpn_id", "decimal", tablePartitionVersion.Id);
            getTableAndPartition.Add(owner, executionOptions, "tbe_id", "decimal", table.Id);
            getTableAndPartition.Add(owner, executionOptions, "ptn_id", "decimal", partition.Id);
            getTableAndPartition.Add(owner, executionOptions, "date_last_got_ready", "datetime", previousActiveTimestampUtc);
            // The same "now" value is used for the ready date of the target row and the obsoleted
            // date of any previously ready row.
            getTableAndPartition.Add(owner, executionOptions, "date_last_got_obsoleted", "datetime", previousActiveTimestampUtc);
            getTableAndPartition.Add(owner, executionOptions, "date_becomes_obsolete", "datetime", inactivityDate);
            getTableAndPartition.Add(owner, executionOptions, "date_becomes_droppable", "datetime", inactivityDate);
            getTableAndPartition.Add(owner, executionOptions, "date_metadata_is_droppable", "datetime", inactivityDate);
            getTableAndPartition.Add(owner, executionOptions, GetDateModifiedColumnName(owner, executionOptions), "datetime", previousActiveTimestampUtc);
            getTableAndPartition.Add(owner, executionOptions, GetModifiedByColumnName(owner, executionOptions), "string" , TryGetSqlUser(owner, executionOptions, sqlExecutionStep));
            getTableAndPartition.Add(owner, executionOptions, LAST_PRECEDING_READY_SESSION_COLUMN_NAME(owner, executionOptions), "string" , TryGetUserName(owner, executionOptions, sqlExecutionStep));
            getTableAndPartition.Add(owner, executionOptions, GetSessionModifiedColumnName(owner, executionOptions), "string" , ((IBasicProviderManager)Manager).SessionId);
            getTableAndPartition.Add(owner, executionOptions, GetModifiedAtColumnName(owner, executionOptions), "string" , hostName);
            getTableAndPartition.Add(owner, executionOptions, GetTransactionModifiedColumnName(owner, executionOptions), "string" , "itgendch780");

            (ActionResultStatus actionResultStatus, long numberOfRowsLong) =
            singleRowProvider.PassthroughSqlAction(owner, executionOptions, sqlExecutionStep, sqlStatementText, getTableAndPartition, GetTablePartitionVersionsTableName());

            // The switch statistic is counted before the result status is checked, so it also
            // counts failed attempts.
            IncreaseStatistic(owner, executionOptions, sqlExecutionStep, "count-metadata-table-partition-versions-switch-ready-state",  1L);

            // A failed status aborts with a translated message formatted with the table and
            // partition ids, before any in-memory version is touched.
            if (ActionResultStatusExtensionMethods.IsSuccessState(actionResultStatus) == false)
            {
              throw new ValidationException(
                owner
              , executionOptions
              , "itgendch274"
              , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch274_user_message_par2").FormatSafe(table.Id, partition.Id)
              );
            }

            DraritixTrace.WriteLine(
              owner
            , executionOptions
            , $"Switched active flag for all versions of table ID {table.Id:N0} and partition ID {partition.Id} on {numberOfRowsLong:N0} rows."
            , "itgendci083"
            , LoggingLevel.Debug
            , numberOfRows: numberOfRowsLong
            );

            // Two rows is the regular case: the new ready version and the one it replaces. More
            // than two means several rows were active or ready at once. Exactly one row, such as a
            // first version, raises neither warning.
            if (numberOfRowsLong > 2)
            {
              DraritixTrace.WriteLine(
                owner
              , executionOptions
              , $"Note that switch involved more than the regular number of 2 rows for table ID {table.Id:N0} and partition ID {partition.Id}. When repeatedly over time reported, this can indicate a bug."
              , "itgendci084"
              , LoggingLevel.Warning
              );
            }
            else if (numberOfRowsLong == 0)
            {
              // Zero rows means neither the target row nor any sibling needed a change, because
              // the where clause excludes unchanged rows.
              DraritixTrace.WriteLine(
                owner
              , executionOptions
              , $"Note that switch involved no rows instead of the regular number of 2 rows for table ID {table.Id:N0} and partition ID {partition.Id}. When repeatedly over time reported, this can indicate a bug."
              , "itgendci085"
              , LoggingLevel.Warning
              );
            }

            // The in-memory version list is shared state; the same lock guards the later snapshot
            // of active versions. The loop below mirrors the SQL case expressions on the objects.
            lock (tablePartitionVersionLock)
            {
              // Only versions whose table partition points at the same partition are touched,
              // which parallels the SQL restriction on ptn_id.
              foreach (DcTablePartitionVersion tablePartitionVersionInActivateVersion in
                       tablePartition.TablePartitionVersions.Where(
                         bt
                           => bt.TablePartition != null &&
                              bt.TablePartition.Partition == partition))
              {
                // Reference equality picks out the version being readied among its siblings.
                if (tablePartitionVersionInActivateVersion == tablePartitionVersion)
                {
                  // The current one that will switch to 'Ready'.

                  CountVersionReadiness(owner, executionOptions, sqlExecutionStep, tablePartitionVersionInActivateVersion);

                  // These assignments match the SQL for the target row: active, ready, ready date
                  // set and obsoleted date cleared.
                  tablePartitionVersionInActivateVersion.ActiveFlag                   = 'Y';
                  tablePartitionVersionInActivateVersion.State                        = 'R';
                  tablePartitionVersionInActivateVersion.DateLastGotActiveUtc           = previousActiveTimestampUtc;
                  tablePartitionVersionInActivateVersion.DateLastGotObsoletedUtc        = null;
                }
                else
                {
                  // Any other active sibling is deactivated, just as the SQL sets its active_flag
                  // to 'N'. If it was active without being 'R', an extra warning and statistic are
                  // recorded.
                  if (tablePartitionVersionInActivateVersion.ActiveFlag == 'Y')
                  {
                    if (tablePartitionVersionInActivateVersion.State != 'R')
                    {
                      DraritixTrace.WriteLine(
                          owner
                        , executionOptions
                        , $@"Warning, table partition version {tablePartitionVersionInActivateVersion.Version:N0} is active but has unexpected state '{tablePartitionVersionInActivateVersion.State}' instead of 'R'. Inactivate."
                        , "itgendci086"
                        , LoggingLevel.Warning
                        );

                      IncreaseStatistic(owner, executionOptions, sqlExecutionStep, "count-metadata-table-partition-versions-inactivate-not-ready", 1L);
                    }

                    tablePartitionVersionInActivateVersion.ActiveFlag = 'N';

                    IncreaseStatistic(owner, executionOptions, sqlExecutionStep, "count-metadata-table-partition-versions-inactivate", 1L);
                  }

                  // A sibling that was ready becomes obsolete, matching the state case in the SQL.
                  if (tablePartitionVersionInActivateVersion.State == 'R')
                  {
                    DraritixTrace.WriteLine(
                        owner
                      , executionOptions
                      , $"Obsolete ready table partition version {tablePartitionVersionInActivateVersion.Version:N0}."
                      , "itgendci087"
                      , LoggingLevel.Debug
                      );

                    tablePartitionVersionInActivateVersion.State = 'O';

                    IncreaseStatistic(owner, executionOptions, sqlExecutionStep, "count-metadata-table-partition-versions-obsolete",          1L);
                  }
                }
              }
            }
          }

          // This runs for every 'R' call, including re-readying, so the date parameters are
          // recomputed and written by the Update below.
          ComputeVersionDates(owner, executionOptions, sqlExecutionStep, tablePartitionVersion, maxAgeDataMs, dateBecomesObsolete, dateBecomesDroppable, dateMetadataDroppable, parameterList, timestampUtc);

          ExecuteStatement(owner, executionOptions, sqlExecutionStep, tablePartition, tablePartitionVersion);

          IncreaseStatistic(owner, executionOptions, sqlExecutionStep, "count-tpn-to-ready", 1L);
          break;
        case 'O':
          parameterList.Add(owner, executionOptions, dateLastGotObsoleted.Name, "datetime", timestampUtc);
          tablePartitionVersion.DateLastGotObsoletedUtc = timestampUtc;

          IncreaseStatistic(owner, executionOptions, sqlExecutionStep, "count-tpn-to-obsoleted", 1L);

          break;
      }

      // Row counts, size, file path, storage flags and the fresh-check date are written for every
      // state, taken from the current values on the version object.
      parameterList.Add(owner, executionOptions, countRowsPrevious.Name, "int32", tablePartitionVersion.NumberOfRowsFromPreviousVersion);
      parameterList.Add(owner, executionOptions, countRows.Name, "int32", tablePartitionVersion.NumberOfRows);
      parameterList.Add(owner, executionOptions, countRowsDelta.Name, "int32", tablePartitionVersion.ChangeInRowCountFromPreviousVersion);
      parameterList.Add(owner, executionOptions, countRowsDeleted.Name, "int32", tablePartitionVersion.NumberOfRowsDeletedFromPreviousVersion);
      parameterList.Add(owner, executionOptions, countRowsInserted.Name, "int32", tablePartitionVersion.NumberOfRowsInsertedFromPreviousVersion);
      parameterList.Add(owner, executionOptions, countRowsUpdated.Name, "int32", tablePartitionVersion.NumberOfRowsUpdatedFromPreviousVersion);
      parameterList.Add(owner, executionOptions, estimatedSizeCharacters.Name, "int64", tablePartitionVersion.EstimatedSizeCharacters);
      parameterList.Add(owner, executionOptions, dataFileNamePath.Name, "string", tablePartitionVersion.DataFileNamePath);
      parameterList.Add(owner, executionOptions, storedInCacheFlag.Name, "string", tablePartitionVersion.StoredInCacheFlag);
      parameterList.Add(owner, executionOptions, compressedInCacheFlag.Name, "string", tablePartitionVersion.CompressedInCacheFlag);
      parameterList.Add(owner, executionOptions, encryptedInCacheFlag.Name, "string", tablePartitionVersion.EncryptedInCacheFlag);
      parameterList.Add(owner, executionOptions, storedInDatabaseFlag.Name, "string", tablePartitionVersion.StoredInDatabaseFlag);
      parameterList.Add(owner, executionOptions, dateLastFresCheck.Name, "datetime", tablePartitionVersion.DateLastFreshCheckUtc);

      EnsureColumnsAndAddStringParameter(owner, executionOptions, sqlExecutionStep, singleRowProvider, entityFieldCollection, parameterList, "itgendch776");
      EnsureColumnsAndAddBoolParameter(owner, executionOptions, sqlExecutionStep, singleRowProvider, entityFieldCollection, parameterList, true);

      // No extra result set is passed to Update; the key filter alone selects the row.
      ResultSet?         fenladexMetadataIdentificationFilter      = null;
      (ActionResultStatus resultSet,   long       recordsAffected) =
        singleRowProvider.Update(owner
      , executionOptions
      , sqlExecutionStep
      , entityFieldCollection
      , filter
      , parameterList
      , fenladexMetadataIdentificationFilter
      );

      // A failed status throws here, so the in-memory State, statistics and event log further down
      // are not updated.
      if (resultSet.IsSuccessState() == false)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgendch018", $"Invalid result status '{resultSet}'.");
      }

      // Because the filter is on the key, anything other than one affected row is treated as an
      // error. Zero rows, for instance, means no row with that id.
      if (recordsAffected != 1)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgendch718", $"Exactly one row should have updated been instead instead of {recordsAffected:N0}.");
      }

      IncreaseStatistic(owner, executionOptions, sqlExecutionStep, "count-metadata-table-partition-versions-update-statistics",  1L);

      // The version is active only after 'R', or when a state that leaves the flag alone (such as
      // 'O' or an unlisted one) keeps an already active version. In those cases every other active
      // version has to be inactivated.
      if (tablePartitionVersion.ActiveFlag == 'Y')
      {
        List<Exception> exceptions = new List<Exception>();

        DcTablePartitionVersion[] tablePartitionVersionsToMakeInactive;

        lock (tablePartitionVersionLock)
        {
          // The snapshot is taken under the lock and copied to an array, so the inactivation calls
          // below run outside the lock. Versions are compared by Version number and are not
          // limited to one partition.
          tablePartitionVersionsToMakeInactive =
          tablePartition.TablePartitionVersions.Where(bt => bt.ActiveFlag       == 'Y' &&
                                                            bt.Version          != tablePartitionVersion.Version
                                                     ).ToArray();
        }

        // After a fresh switch to 'R', the sibling loop has usually cleared the other flags
        // already, so zero is the common result on that path.
        if (tablePartitionVersionsToMakeInactive.Length == 0)
        {
          DraritixTrace.WriteLine(
              owner
            , executionOptions
            , $@"There are no other active table partition versions to make inactive."
            , "itgendci088"
            , LoggingLevel.Debug
            );
        }
        else if (tablePartitionVersionsToMakeInactive.Length == 1)
        {
          DraritixTrace.WriteLine(
              owner
            , executionOptions
            , $@"Inactivate one other active table partition version."
            , "itgendci089"
            , LoggingLevel.Debug
            );
        }
        else if (tablePartitionVersionsToMakeInactive.Length > 1)
        {
          DraritixTrace.WriteLine(
              owner
            , executionOptions
            , $@"*** WARNING, more than 1 active table partitions should not occur. This will be fixed automatically."
            , "itgendci090"
            , LoggingLevel.Warning
            );
        }

        // Each candidate is tried even if an earlier one fails. Only successful inactivations add
        // their version number to the list joined with ", ", for example "3, 5".
        foreach (DcTablePartitionVersion tablePartitionVersionToUnpublish in tablePartitionVersionsToMakeInactive)
        {
          try
          {
            InactivateTablePartitionVersion(owner, executionOptions, sqlExecutionStep, tablePartitionVersionToUnpublish);

            IncreaseStatistic(owner, executionOptions, sqlExecutionStep, "count-tpn-to-inactive", 1L);

            columnNamesCsv.AppendSeparated(tablePartitionVersionToUnpublish.Version, ", ");
          }
          catch (Exception ex)
          {
            ((IBasicProviderManager)Manager).HandleUnexpectedException(owner, executionOptions, ex.GetUid(), ex, false, null, false, null, LoggingLevel.Error, null, null, null, this);
            // Failures are reported through the manager, then collected so one exception can be
            // thrown after all candidates have been attempted.
            exceptions.Add(ex);
          }
        }

        // Throwing here happens after the database row has already been updated, but it skips
        // setting State in memory and writing the event log.
        if (exceptions.Count > 0)
        {
          throw ErrorConstants.SimplifyAggregateExceptions(owner, executionOptions, exceptions);
        }
      }
      
      // The in-memory state is set only after the database update and any inactivations have
      // succeeded.
      tablePartitionVersion.State = newState;
      // A null row count or size adds 0 to these statistics.
      IncreaseStatistic(owner, executionOptions, sqlExecutionStep, "count-loaded-rows",              tablePartitionVersion.NumberOfRows.GetValueOrDefault());
      IncreaseStatistic(owner, executionOptions, sqlExecutionStep, "count-loaded-characters",       tablePartitionVersion.EstimatedSizeCharacters.GetValueOrDefault());

      // An empty list becomes null in FreeField5, so the event only carries version numbers when
      // at least one other version was inactivated.
      string inactivatedVersionsCsv = columnNamesCsv.ToString();

      // The event records the container, table, version, table partition and partition ids, both
      // states as strings, and the caller's eventCode and eventDescription, along with the code
      // and text chosen by the switch.
      RegisterEventLog(
        owner
      , executionOptions
      , sqlExecutionStep
  
      , new(
          owner
        , executionOptions
        , eventTypeText
        , description
        , dataContainer.Id
        , table.Id
        , tablePartitionVersion.Id
        , tablePartition.Id
        , partition.Id
        , DateTime.UtcNow
        , $"{oldState}"
        , $"{newState}"
        , eventCode
        , eventDescription
        , null
        , null
        , null
        , tablePartitionVersion.Label
        , null
        , null )
        {
            FreeField5 = string.IsNullOrEmpty(inactivatedVersionsCsv) ? null : inactivatedVersionsCsv,
            DcrId      = table.DcrId,
            TbeId      = table.Id
        }
      , false
      );
    }

    catch (Exception ex)
    {
      // Adds the call context to the exception's data before rethrowing, so handlers further up
      // can see which version, target state and event were involved.
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-set-tpn-state-event-code",                     eventCode);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-set-tpn-state-event-description",              eventDescription);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-set-tpn-state-tpn",                            tablePartitionVersion.Label);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-set-tpn-state-new-state",                      newState);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-set-tpn-state-max-age-data-ms",                maxAgeDataMs);

      // A bare throw rethrows the same exception and keeps its original stack trace.
      throw;
    }
  }
}
