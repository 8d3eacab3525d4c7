/*
 * Moves one table partition version of the data cache to a new state and keeps its metadata row,
 * the cached in-memory objects and the event log in step. The method first picks an event code and
 * text from the old and new state pair, then builds a column list for the version metadata table
 * and binds parameters that depend on the target state. For the ready state it also runs one SQL
 * statement that makes this version the only active, ready version of its table and partition, and
 * mirrors that change in memory under dataCacheLocker. It then updates the version's own row by
 * id, requires exactly one affected row, inactivates any other still-active ready versions, and
 * only then sets the in-memory State and writes the event log entry.
 */
using Draritix.Basics;
using Draritix.Data.Providers;
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Draritix.Data.Providers.DataCache;

/// <summary>
///   Data cache provider.
/// </summary>
public partial class DataCacheProvider
  : GenericServiceDataProvider
{
  /// <summary>
  /// Changes the state of tablePartitionVersion to newState. The caller's eventCode and
  /// eventDescription are written to the event log next to the transition code chosen here. Any
  /// failure is rethrown with these inputs attached to the exception data. The database row is
  /// updated before the in-memory State is assigned, so a failed update leaves the cached State at
  /// its old value.
  /// </summary>
  [System.Reflection.Obfuscation(Feature = "renaming", Exclude = true)]
  private void SetTablePartitionVersionState([NotNull] GlobalState owner, [NotNull] ExecutionOptions executionOptions, [CanBeNull] SqlExecutionStep sqlExecutionStep, [NotNull] string eventCode, [NotNull] string eventDescription, [CanBeNull] DcTablePartitionVersion tablePartitionVersion, Char newState, long? maxAgeDataMs)
  {
    // This check sits outside the try block, so the catch handler below can read
    // tablePartitionVersion.Label without a null check.
    if (tablePartitionVersion is null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgendch026", "Table partition version missing.");
    }

    // Every later step runs inside this try block, so an exception from any of them gets the same
    // context entries attached before it propagates.
    try
    {
      // The owning table partition supplies the table, partition and data container IDs used in
      // the ready-state SQL, the in-memory mirror and the event log.
      var tablePartition = tablePartitionVersion.GetTablePartition();
      // The state is captured before anything changes it. It drives the transition choice below,
      // the ready-state guard and the old-state field of the event log, even though the READY
      // branch overwrites the cached State part way through.
      Char oldState = tablePartitionVersion.State;

      // Every path of the switch below assigns both of these variables, which satisfies definite
      // assignment without a default value.
      String eventCodeTransition;
      String eventDescriptionTransition;

      // Matches on the (old, new) pair, so only the listed transitions get their own event code.
      // Any other pair falls to the inner switch on newState alone. For example, (SEEDING,
      // OBSOLETE) is not listed and takes the generic obsolete code, and an unchanged pair such as
      // (READY, READY) ends in the innermost default.
      switch ((oldState, newState))
      {
        // A move from initializing to view gets its own code and a view-specific description.
        case (TablePartitionVersionStates.STATE_INITIALIZING, TablePartitionVersionStates.STATE_VIEW):
          eventCodeTransition = "itgendch188";
          eventDescriptionTransition = $@"Maintained view of partition version '{tablePartitionVersion.Label}'.";
          break;

        case (TablePartitionVersionStates.STATE_VIEW, TablePartitionVersionStates.STATE_PREPARED):
          eventCodeTransition = "itgendch189";
          eventDescriptionTransition = $@"Prepared table partition version '{tablePartitionVersion.Label}'.";
          break;

        case (TablePartitionVersionStates.STATE_PREPARED, TablePartitionVersionStates.STATE_SEEDING):
          eventCodeTransition = "itgendch190";
          eventDescriptionTransition = $@"Seeded table partition version '{tablePartitionVersion.Label}'.";
          break;

        // Moves from seeding back to prepared or initializing keep separate codes, but both use
        // the generic from/to description text.
        case (TablePartitionVersionStates.STATE_SEEDING, TablePartitionVersionStates.STATE_PREPARED):
          eventCodeTransition = "itgendch204";
          eventDescriptionTransition = $@"Change state of table partition version '{tablePartitionVersion.Label}' from old state '{oldState}' to new state '{newState}'.";
          break;

        case (TablePartitionVersionStates.STATE_SEEDING, TablePartitionVersionStates.STATE_INITIALIZING):
          eventCodeTransition = "itgendch205";
          eventDescriptionTransition = $@"Change state of table partition version '{tablePartitionVersion.Label}' from old state '{oldState}' to new state '{newState}'.";
          break;

        case (TablePartitionVersionStates.STATE_SEEDING, TablePartitionVersionStates.STATE_READY):
          eventCodeTransition = "itgendch191";
          eventDescriptionTransition = $@"Readied table partition version '{tablePartitionVersion.Label}'.";
          break;

        case (TablePartitionVersionStates.STATE_READY, TablePartitionVersionStates.STATE_OBSOLETE):
          eventCodeTransition = "itgendch192";
          eventDescriptionTransition = $@"Obsoleted table partition version '{tablePartitionVersion.Label}'.";
          break;

        case (TablePartitionVersionStates.STATE_OBSOLETE, TablePartitionVersionStates.STATE_DELETED):
          eventCodeTransition = "itgendch193";
          eventDescriptionTransition = $@"Dropped table partition version '{tablePartitionVersion.Label}'.";
          break;

        // A direct move from ready to deleted gets its own code. Reaching deleted from any other
        // state except obsolete goes through the default branch.
        case (TablePartitionVersionStates.STATE_READY, TablePartitionVersionStates.STATE_DELETED):
          eventCodeTransition = "itgendch203";
          eventDescriptionTransition = $@"Change state of table partition version '{tablePartitionVersion.Label}' from old state '{oldState}' to new state '{newState}'.";
          break;

        // Falls back on the target state alone, so every move into obsolete or deleted that is not
        // listed above still gets an obsolete-specific or drop-specific description that includes
        // the old state.
        default:
          switch (newState)
          {
            case TablePartitionVersionStates.STATE_OBSOLETE:
              eventCodeTransition = "itgendch194";
              eventDescriptionTransition = $@"Obsoleted table partition version '{tablePartitionVersion.Label}' from old state '{oldState}'.";
              break;

            case TablePartitionVersionStates.STATE_DELETED:
              eventCodeTransition = "itgendch195";
              eventDescriptionTransition = $@"Dropped table partition version '{tablePartitionVersion.Label}' from old state '{oldState}'.";
              break;

            // Any remaining pair, including old and new states that are equal, gets the generic
            // from/to text.
            default:
              eventCodeTransition = "itgendch038";
              eventDescriptionTransition = $@"Change state of table partition version '{tablePartitionVersion.Label}' from old state '{oldState}' to new state '{newState}'.";
              break;
          }

          break;
      }

      // The chosen transition description goes to the trace before any database work starts, so it
      // is traced even if a later step throws.
      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        eventDescriptionTransition,
        "itgendci082");

      //
      // Write to event log
      //

      StringBuilder changedVersionsCsv = new StringBuilder(128);

      // This database provider runs both the ready-state passthrough SQL and the single-row update
      // at the end.
      AnsiSqlProviderBase dcp = GetCmrDatabaseProvider(owner, executionOptions, sqlExecutionStep);

      // Describes the version metadata table as a set of columns. Each Add returns a field whose
      // Name becomes the parameter name bound in parameterList, which is how values are paired
      // with columns in the update.
      EntityFieldCollection entityFieldCollectionTpn = CreateEntityFieldCollectionForTablePartitionVersion(owner, executionOptions, sqlExecutionStep, GetTablePartitionVersionMetadataTableName());

      // The id column field is kept because the update filter below matches on it.
      var idTpn = entityFieldCollectionTpn.Add(owner, executionOptions, GetIdColumn());

      entityFieldCollectionTpn.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "tbe_id", "decimal"));
      entityFieldCollectionTpn.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "ptn_id", "decimal"));
      // State and version are bound for every transition. Most of the other fields kept here are
      // bound only in the branch of the state switch that needs them, or in the common block after
      // it.
      var placeholderState = entityFieldCollectionTpn.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "state", "string"));
      var placeholderVersion = entityFieldCollectionTpn.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "version", "int32"));
      entityFieldCollectionTpn.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "number_rows", "int32"));
      entityFieldCollectionTpn.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "date_last_got_ready", "datetime"));
      var placeholderDateLastGotSeedingUtc = entityFieldCollectionTpn.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "date_last_got_seeding", "datetime"));
      var placeholderDateLogicalViewsLastGotCreatedUtc = entityFieldCollectionTpn.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "date_lv_last_got_created", "datetime"));
      var placeholderDateLastGotCreatedUtc = entityFieldCollectionTpn.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "date_last_got_created", "datetime"));
      var placeholderDateLastLoadStartUtc = entityFieldCollectionTpn.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "date_last_load_start", "datetime"));
      var placeholderDateLastGotObsoletedUtc = entityFieldCollectionTpn.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "date_last_got_obsoleted", "datetime"));
      var placeholderDateLastGotDroppedUtc = entityFieldCollectionTpn.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "date_last_got_dropped", "datetime"));
      var placeholderDateBecomesObsoleteUtc = entityFieldCollectionTpn.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "date_becomes_obsolete", "datetime"));
      var placeholderDateBecomesDroppableUtc = entityFieldCollectionTpn.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "date_becomes_droppable", "datetime"));
      var placeholderDateMetadataIsDroppableUtc = entityFieldCollectionTpn.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "date_metadata_is_droppable", "datetime"));
      var placeholderEstimatedSizeCharacters = entityFieldCollectionTpn.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "estimated_size_characters", "int64"));
      var placeholderCountRows = entityFieldCollectionTpn.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "count_rows", "int32"));
      var placeholderCountRowsPrevious = entityFieldCollectionTpn.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "count_rows_previous", "int32"));
      var placeholderCountRowsDelta = entityFieldCollectionTpn.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "count_rows_delta", "int32"));
      var placeholderCountRowsDeleted = entityFieldCollectionTpn.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "count_rows_deleted", "int32"));
      var placeholderCountRowsInserted = entityFieldCollectionTpn.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "count_rows_inserted", "int32"));
      var placeholderCountRowsUpdated = entityFieldCollectionTpn.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "count_rows_updated", "int32"));
      var placeholderActiveFlag = entityFieldCollectionTpn.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "active_flag", "char"));
      var placeholderDataFileNamePath = entityFieldCollectionTpn.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "data_file_name_path", "string"));
      var placeholderStoredInDatabaseFlag = entityFieldCollectionTpn.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "stored_in_database_flag", "char"));
      var placeholderStoredInCacheFlag = entityFieldCollectionTpn.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "stored_in_cache_flag", "char"));
      var placeholderCompressedInCacheFlag = entityFieldCollectionTpn.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "compressed_in_cache_flag", "char"));
      var placeholderEncryptedInCacheFlag = entityFieldCollectionTpn.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "encrypted_in_cache_flag", "char"));
      var placeholderDateLastFreshCheckUtc = entityFieldCollectionTpn.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "date_last_fresh_check", "datetime"));


      // Filters on the version's Id so the update targets a single row. The affected-row check
      // after the update enforces that.
      QueryObject filter = new QueryObject();
      filter.AddFilter(owner, executionOptions, idTpn, CompareOperator.Equal, tablePartitionVersion.Id);

      // The new state and the version number are bound for every transition. The state switch
      // below then adds the columns specific to the target state.
      ParameterList parameterList = new ParameterList();
      parameterList.Add(owner, executionOptions, placeholderState.Name, "string", newState);
      parameterList.Add(owner, executionOptions, placeholderVersion.Name, "int32", tablePartitionVersion.Version);

      // Every date bound in the state switch comes from this single timestamp, so all columns set
      // by one call agree. The ready-state switching SQL takes its own separate timestamp.
      DateTime thisWriteUtc = DateTime.UtcNow;

      // Each case binds the columns for the target state and mirrors the same values onto the
      // in-memory object. Values not listed here add no extra columns and continue straight to the
      // common statistics parameters.
      switch (newState)
      {
        // Dropping records the drop time and clears the active flag in both the parameters and the
        // cached object.
        case TablePartitionVersionStates.STATE_DELETED:
          parameterList.Add(owner, executionOptions, placeholderDateLastGotDroppedUtc.Name, "datetime", thisWriteUtc);
          tablePartitionVersion.DateLastGotDroppedUtc = thisWriteUtc;

          parameterList.Add(owner, executionOptions, placeholderActiveFlag.Name, "char", SpecialValues.FALSE_CHAR);
          tablePartitionVersion.ActiveFlag = SpecialValues.FALSE_CHAR;

          Statistic(owner, executionOptions, sqlExecutionStep, "count-tpn-to-dropped");

          break;
        // Initializing only clears the active flag. No date column is written for this state.
        case TablePartitionVersionStates.STATE_INITIALIZING:

          parameterList.Add(owner, executionOptions, placeholderActiveFlag.Name, "char", SpecialValues.FALSE_CHAR);
          tablePartitionVersion.ActiveFlag = SpecialValues.FALSE_CHAR;

          Statistic(owner, executionOptions, sqlExecutionStep, "count-tpn-to-initializing");

          break;

        // Loading records the load start time and clears the active flag.
        case TablePartitionVersionStates.STATE_LOADING:

          parameterList.Add(owner, executionOptions, placeholderDateLastLoadStartUtc.Name, "datetime", thisWriteUtc);
          tablePartitionVersion.DateLastLoadStartUtc = thisWriteUtc;

          parameterList.Add(owner, executionOptions, placeholderActiveFlag.Name, "char", SpecialValues.FALSE_CHAR);
          tablePartitionVersion.ActiveFlag = SpecialValues.FALSE_CHAR;

          Statistic(owner, executionOptions, sqlExecutionStep, "count-tpn-to-loading");

          break;

        // Seeding records when seeding began and clears the active flag.
        case TablePartitionVersionStates.STATE_SEEDING:

          parameterList.Add(owner, executionOptions, placeholderDateLastGotSeedingUtc.Name, "datetime", thisWriteUtc);
          tablePartitionVersion.DateLastGotSeedingUtc = thisWriteUtc;

          parameterList.Add(owner, executionOptions, placeholderActiveFlag.Name, "char", SpecialValues.FALSE_CHAR);
          tablePartitionVersion.ActiveFlag = SpecialValues.FALSE_CHAR;

          Statistic(owner, executionOptions, sqlExecutionStep, "count-tpn-to-seeding");

          break;

        // Creating the view records the view creation time and sets the expiration columns.
        // SetExpiration receives the three expiration placeholders and parameterList so it can
        // bind them together with thisWriteUtc.
        case TablePartitionVersionStates.STATE_VIEW:

          parameterList.Add(owner, executionOptions, placeholderDateLogicalViewsLastGotCreatedUtc.Name, "datetime", thisWriteUtc);
          tablePartitionVersion.DateLogicalViewsLastGotCreatedUtc = thisWriteUtc;

          SetExpiration(owner, executionOptions, sqlExecutionStep, tablePartitionVersion, null, placeholderDateBecomesObsoleteUtc, placeholderDateBecomesDroppableUtc, placeholderDateMetadataIsDroppableUtc, parameterList, thisWriteUtc);

          parameterList.Add(owner, executionOptions, placeholderActiveFlag.Name, "char", SpecialValues.FALSE_CHAR);
          tablePartitionVersion.ActiveFlag = SpecialValues.FALSE_CHAR;

          Statistic(owner, executionOptions, sqlExecutionStep, "count-tpn-to-view-creation");

          break;

        // Prepared binds the creation time column and clears the active flag. The creation date is
        // sent only as a parameter here and is not copied onto the cached object.
        case TablePartitionVersionStates.STATE_PREPARED:

          parameterList.Add(owner, executionOptions, placeholderDateLastGotCreatedUtc.Name, "datetime", thisWriteUtc);

          parameterList.Add(owner, executionOptions, placeholderActiveFlag.Name, "char", SpecialValues.FALSE_CHAR);
          tablePartitionVersion.ActiveFlag = SpecialValues.FALSE_CHAR;

          Statistic(owner, executionOptions, sqlExecutionStep, "count-tpn-to-prepared");

          break;

        // The ready case has two parts. The first part runs only on a real change into READY and
        // switches the active version for the table and partition. The second part always runs and
        // sets expiration, refreshes the local copy and counts the transition.
        case TablePartitionVersionStates.STATE_READY:

          // When the version is already READY, the switching SQL and the in-memory mirror are
          // skipped, and only the expiration and local update below run.
          if (oldState != newState)
          {
            //
            // Make other active partition version(s) of this table partition inactive.
            //

            char sqlPrefixParameter = dcp.SqlPrefixParameter;

            // The fresh-check time used for every column that the switching SQL writes.
            var dateLastFreshCheckUtc = DateTime.UtcNow;

            // The expiration columns of the newly ready row are set 300 seconds after the
            // fresh-check time. A check at time t gives t plus 300 s for becomes-obsolete,
            // becomes-droppable and metadata-droppable.
            var dateLastFreshCheckExpiredUtc = dateLastFreshCheckUtc.AddSeconds(300d);

            // The metadata table name is escaped for the target database before it is placed into
            // the SQL text.
            string tpnTable = dcp.GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, GetTablePartitionVersionMetadataTableName(), true, false);

            // One update over all versions of this table and partition. Only the row with tpn_id
            // becomes active and READY. Rows that were active become inactive, and rows that were
            // READY become OBSOLETE with an obsoleted date. Under standard SQL every CASE reads
            // the pre-update values. The where clause keeps only rows whose flag or state actually
            // changes, and the fresh-check columns are written on each such row. For example, a
            // seeding version B with an older ready, active version A changes both rows, giving 2.
            string sql = $@"update {tpnTable}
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
       then '{TablePartitionVersionStates.STATE_READY}'
       when state = '{TablePartitionVersionStates.STATE_READY}'
       then '{TablePartitionVersionStates.STATE_OBSOLETE}'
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
       when state = '{TablePartitionVersionStates.STATE_READY}'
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
,      {GetFreshCheckDateColumnName()} = {sqlPrefixParameter}{GetFreshCheckDateColumnName()}
,      {GetFreshCheckTriggerColumnName()} = {sqlPrefixParameter}{GetFreshCheckTriggerColumnName()}
,      {GetFreshCheckTriggerStackColumnName()} = {sqlPrefixParameter}{GetFreshCheckTriggerStackColumnName()}
,      {GetFreshCheckSessionColumnName()} = {sqlPrefixParameter}{GetFreshCheckSessionColumnName()}
,      {GetFreshCheckUserColumnName()} = {sqlPrefixParameter}{GetFreshCheckUserColumnName()}
,      {GetFreshCheckEvaluatorColumnName()} = {sqlPrefixParameter}{GetFreshCheckEvaluatorColumnName()}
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
           then '{TablePartitionVersionStates.STATE_READY}'
           when state = '{TablePartitionVersionStates.STATE_READY}'
           then '{TablePartitionVersionStates.STATE_OBSOLETE}'
           else state
           end
         )
       )
";

            // The composite query user name may be null. It is bound as-is into the fresh-check
            // user column.
            string? compositeQueryUserName = GetCompositeQueryUserName(owner, executionOptions, sqlExecutionStep);

            var ps = new ParameterList();

            // The three IDs select the target row, the table and the partition. Only rows matching
            // both tbe_id and ptn_id are ever touched.
            ps.Add(owner, executionOptions, "tpn_id", "decimal", tablePartitionVersion.Id);
            ps.Add(owner, executionOptions, "tbe_id", "decimal", tablePartition.Table.Id);
            ps.Add(owner, executionOptions, "ptn_id", "decimal", tablePartition.Partition.Id);

            // Both the ready date of the target and the obsoleted date of displaced ready rows use
            // the same fresh-check timestamp.
            ps.Add(owner, executionOptions, "date_last_got_ready", "datetime", dateLastFreshCheckUtc);
            ps.Add(owner, executionOptions, "date_last_got_obsoleted", "datetime", dateLastFreshCheckUtc);
            ps.Add(owner, executionOptions, "date_becomes_obsolete", "datetime", dateLastFreshCheckExpiredUtc);
            ps.Add(owner, executionOptions, "date_becomes_droppable", "datetime", dateLastFreshCheckExpiredUtc);
            ps.Add(owner, executionOptions, "date_metadata_is_droppable", "datetime", dateLastFreshCheckExpiredUtc);
            ps.Add(owner, executionOptions, GetFreshCheckDateColumnName(), "datetime", dateLastFreshCheckUtc);
            ps.Add(owner, executionOptions, GetFreshCheckTriggerColumnName(), "string", GetFreshCheckTrigger(owner, executionOptions, sqlExecutionStep));
            ps.Add(owner, executionOptions, GetFreshCheckTriggerStackColumnName(), "string", GetFreshCheckTriggerStack(owner, executionOptions, sqlExecutionStep));
            // The session ID from the provider manager and the fixed evaluator code are stored
            // with the fresh-check data of every changed row.
            ps.Add(owner, executionOptions, GetFreshCheckSessionColumnName(), "string", ((IBasicProviderManager)Manager).SessionId);
            ps.Add(owner, executionOptions, GetFreshCheckUserColumnName(), "string", compositeQueryUserName);
            ps.Add(owner, executionOptions, GetFreshCheckEvaluatorColumnName(), "string", "itgendch780");

            // The passthrough call returns a status and the number of affected rows. The row count
            // feeds the trace and the sanity checks below.
            var (result, recordsAffectedMakeOthersInactive) = dcp.PassthroughSqlAction(owner, executionOptions, sqlExecutionStep, sql, ps, GetTablePartitionVersionMetadataTableName());

            Statistic(owner, executionOptions, sqlExecutionStep, "count-metadata-table-partition-versions-switch-ready-state");

            // A failed switch throws a validation exception whose translated message is formatted
            // with the table and partition IDs. Nothing in memory has changed yet at this point.
            if (!result.IsSuccessState()) {
              throw new ValidationException(owner, executionOptions, "itgendch274", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch274_user_message_par2"), tablePartition.Table.Id, tablePartition.Partition.Id));
            }

            DraritixTrace.WriteLine(
              owner,
              executionOptions, 
              $"Switched active flag for all versions of table ID {tablePartition.Table.Id:N0} and partition ID {tablePartition.Partition.Id} on {recordsAffectedMakeOthersInactive:N0} rows.",
              "itgendci083");

            // Two rows is the expected count, one new ready row plus one displaced one. More means
            // several versions were active or ready at once. Zero means nothing changed. A
            // first-ever ready version affects only one row and triggers neither trace.
            if (recordsAffectedMakeOthersInactive > 2) {
              DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Note that switch involved more than the regular number of 2 rows for table ID {tablePartition.Table.Id:N0} and partition ID {tablePartition.Partition.Id}. When repeatedly over time reported, this can indicate a bug.",
                "itgendci084");
            }
            else if (recordsAffectedMakeOthersInactive == 0)
            {
              DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Note that switch involved no rows instead of the regular number of 2 rows for table ID {tablePartition.Table.Id:N0} and partition ID {tablePartition.Partition.Id}. When repeatedly over time reported, this can indicate a bug.",
                "itgendci085");
            }

            // Mirrors the switch statement in memory under dataCacheLocker. Other ready versions
            // become inactive and obsolete, matching what the SQL just wrote. The loop only visits
            // this version and versions whose cached State is READY.
            lock (dataCacheLocker) {
              // The Where clause is lazy. Changing State on the elements while iterating is fine
              // because the collection itself is not modified.
              foreach (
                DcTablePartitionVersion dcTablePartitionVersion in tablePartition.TablePartitionVersions.Where(
                  x => x == tablePartitionVersion || x.State == TablePartitionVersionStates.STATE_READY
                )
              ) {
                // The target version gets the same values the SQL gave its row: active, READY, and
                // no obsoleted date. PreviouslyReadyTablePartitionVersion is called before these
                // fields change.
                if (dcTablePartitionVersion == tablePartitionVersion) {
                  PreviouslyReadyTablePartitionVersion(owner, executionOptions, sqlExecutionStep, dcTablePartitionVersion);

                  dcTablePartitionVersion.ActiveFlag = TablePartitionVersionActiveFlags.FLAG_TRUE;
                  dcTablePartitionVersion.State = TablePartitionVersionStates.STATE_READY;
                  dcTablePartitionVersion.DateLastGotActiveUtc = dateLastFreshCheckUtc;

                  // Cleared to match the SQL, which sets date_last_got_obsoleted to null for the
                  // target row.
                  dcTablePartitionVersion.DateLastGotObsoletedUtc = null;
                  continue;
                }

                // Any other version that is still active is made inactive. A version that is
                // active but not READY is also traced and counted as unexpected before it is
                // inactivated.
                if (dcTablePartitionVersion.ActiveFlag == SpecialValues.TRUE_CHAR) {
                  if (dcTablePartitionVersion.State != TablePartitionVersionStates.STATE_READY) {
                    DraritixTrace.WriteLine(
                      owner, 
                      executionOptions,
                      $"Warning, table partition version {dcTablePartitionVersion.Version:N0} is active but has unexpected state '{dcTablePartitionVersion.State}' instead of '{TablePartitionVersionStates.STATE_READY}'. Inactivate.",
                      "itgendci086");

                    Statistic(owner, executionOptions, sqlExecutionStep, "count-metadata-table-partition-versions-inactivate-not-ready");
                  }

                  dcTablePartitionVersion.ActiveFlag = TablePartitionVersionActiveFlags.FLAG_FALSE;

                  Statistic(owner, executionOptions, sqlExecutionStep, "count-metadata-table-partition-versions-inactivate");
                }

                // A displaced READY version becomes OBSOLETE in memory, matching the SQL. Its
                // obsoleted date is not mirrored here.
                if (dcTablePartitionVersion.State == TablePartitionVersionStates.STATE_READY) {
                  DraritixTrace.WriteLine(owner, executionOptions, $"Obsolete ready table partition version {dcTablePartitionVersion.Version:N0}.", "itgendci087");

                  dcTablePartitionVersion.State = TablePartitionVersionStates.STATE_OBSOLETE;

                  Statistic(owner, executionOptions, sqlExecutionStep, "count-metadata-table-partition-versions-obsolete");
                }
              }
            }
          }

          // Runs even when the version was already READY, so the expiration columns in the
          // single-row update below are always refreshed from thisWriteUtc.
          SetExpiration(owner, executionOptions, sqlExecutionStep, tablePartitionVersion, null, placeholderDateBecomesObsoleteUtc, placeholderDateBecomesDroppableUtc, placeholderDateMetadataIsDroppableUtc, parameterList, thisWriteUtc);

          // Also update local version.

          UpdateLocalTablePartitionVersion(owner, executionOptions, sqlExecutionStep, tablePartitionVersion.GetTablePartition(), tablePartitionVersion);

          // Counts the ready transition whether or not the switching SQL ran.
          Statistic(owner, executionOptions, sqlExecutionStep, "count-tpn-to-ready");

          break;

        // Obsoleting records the time in both the parameter and the cached object. The active flag
        // is neither bound nor changed.
        case TablePartitionVersionStates.STATE_OBSOLETE:

          parameterList.Add(owner, executionOptions, placeholderDateLastGotObsoletedUtc.Name, "datetime", thisWriteUtc);
          tablePartitionVersion.DateLastGotObsoletedUtc = thisWriteUtc;

          Statistic(owner, executionOptions, sqlExecutionStep, "count-tpn-to-obsoleted");

          break;
      }

      // These counts, sizes, paths, flags and the fresh-check date are bound for every transition
      // from the current in-memory values, so the row always reflects the object as it stands.
      parameterList.Add(owner, executionOptions, placeholderCountRowsPrevious.Name, "int32", tablePartitionVersion.NumberOfRowsFromPreviousVersion);
      parameterList.Add(owner, executionOptions, placeholderCountRows.Name, "int32", tablePartitionVersion.NumberOfRows);
      parameterList.Add(owner, executionOptions, placeholderCountRowsDelta.Name, "int32", tablePartitionVersion.ChangeInRowCountFromPreviousVersion);
      parameterList.Add(owner, executionOptions, placeholderCountRowsDeleted.Name, "int32", tablePartitionVersion.NumberOfRowsDeletedFromPreviousVersion);
      parameterList.Add(owner, executionOptions, placeholderCountRowsInserted.Name, "int32", tablePartitionVersion.NumberOfRowsInsertedFromPreviousVersion);
      parameterList.Add(owner, executionOptions, placeholderCountRowsUpdated.Name, "int32", tablePartitionVersion.NumberOfRowsUpdatedFromPreviousVersion);
      parameterList.Add(owner, executionOptions, placeholderEstimatedSizeCharacters.Name, "int64", tablePartitionVersion.EstimatedSizeCharacters);
      parameterList.Add(owner, executionOptions, placeholderDataFileNamePath.Name, "string", tablePartitionVersion.DataFileNamePath);
      parameterList.Add(owner, executionOptions, placeholderStoredInCacheFlag.Name, "string", tablePartitionVersion.StoredInCacheFlag);
      parameterList.Add(owner, executionOptions, placeholderCompressedInCacheFlag.Name, "string", tablePartitionVersion.CompressedInCacheFlag);
      parameterList.Add(owner, executionOptions, placeholderEncryptedInCacheFlag.Name, "string", tablePartitionVersion.EncryptedInCacheFlag);
      parameterList.Add(owner, executionOptions, placeholderStoredInDatabaseFlag.Name, "string", tablePartitionVersion.StoredInDatabaseFlag);
      parameterList.Add(owner, executionOptions, placeholderDateLastFreshCheckUtc.Name, "datetime", tablePartitionVersion.DateLastFreshCheckUtc);

      // The parameters are validated against the column collection before the update runs. The
      // call is then traced with its parameter values.
      ValidateParameterList(owner, executionOptions, sqlExecutionStep, dcp, entityFieldCollectionTpn, parameterList, "itgendch776");
      TraceParameterList(owner, executionOptions, sqlExecutionStep, dcp, entityFieldCollectionTpn, parameterList, true);

      ResultSet? returnRecords = null;

      // Writes the state-specific and common columns to the version's own row, selected by the id
      // filter.
      var (status, recordsAffected) = dcp.Update(owner, executionOptions, sqlExecutionStep, entityFieldCollectionTpn, filter, parameterList, returnRecords);

      // A failed status stops the method before the in-memory State and the event log are touched.
      if (!status.IsSuccessState())
      {
        throw new DraritixSystemException(owner, executionOptions, "itgendch018", $"Invalid result status '{status}'.");
      }

      // The id filter must match exactly one row. Zero or several affected rows are treated as a
      // system error.
      if (recordsAffected != 1)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgendch718", $"Exactly one row should have updated been instead instead of {recordsAffected:N0}.");
      }

      Statistic(owner, executionOptions, sqlExecutionStep, "count-metadata-table-partition-versions-update-statistics");

      // Only an active version runs the clean-up below. The branches above set the flag false for
      // every target state except READY and OBSOLETE, and OBSOLETE keeps whatever flag the version
      // already had.
      if (tablePartitionVersion.ActiveFlag == SpecialValues.TRUE_CHAR)
      {
        var exceptions = new List<Exception>();

        DcTablePartitionVersion[] otherReadyPartitionVersions;

        lock (dataCacheLocker)
        {
          // Takes a snapshot under the lock so that MakeInactive can run outside it. When the
          // mirror loop ran, it has already turned other READY versions into OBSOLETE, so this
          // list is normally empty. It catches ready, active leftovers, for example when the old
          // state was already READY.
          otherReadyPartitionVersions = tablePartition.TablePartitionVersions
                                                      .Where(x => x != tablePartitionVersion && x.State == TablePartitionVersionStates.STATE_READY && x.ActiveFlag == TablePartitionVersionActiveFlags.FLAG_TRUE).ToArray();
        }

        // Only traces the count. More than one other active version is reported as a warning and
        // then handled by the same loop as a single one.
        if (otherReadyPartitionVersions.Length == 0)
        {
          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"There are no other active table partition versions to make inactive.",
            "itgendci088");
        }
        else if (otherReadyPartitionVersions.Length == 1)
        {
          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Inactivate one other active table partition version.",
            "itgendci089");
        }
        else if (otherReadyPartitionVersions.Length > 1) {
          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "*** WARNING, more than 1 active table partitions should not occur. This will be fixed automatically.",
            "itgendci090");
        }

        // Each inactivation is attempted even if an earlier one failed. A failure is reported to
        // the manager, collected, and rethrown together after the loop.
        foreach (DcTablePartitionVersion otherReadyTablePartitionVersion in otherReadyPartitionVersions)
          try
          {
            MakeInactive(owner, executionOptions, sqlExecutionStep, otherReadyTablePartitionVersion);

            Statistic(owner, executionOptions, sqlExecutionStep, "count-tpn-to-inactive");

            // Builds a comma-separated list of inactivated version numbers, for example "3, 5",
            // which is stored in the event log.
            changedVersionsCsv.AppendSeparated(otherReadyTablePartitionVersion.Version, ", ");
          }
          catch (Exception e)
          {
            ((IBasicProviderManager)Manager).HandleUnexpectedException(owner, executionOptions, e.GetUid(), e, false, null, false, null, LoggingLevel.Error, null, null, null, this);

            exceptions.Add(e);
          }

        // If any inactivation failed, the exceptions are thrown together. The version's row has
        // already been updated by then, but State is not assigned and no event log entry is
        // written.
        if (exceptions.Count > 0)
        {
          throw ErrorConstants.SimplifyAggregateExceptions(owner, executionOptions, exceptions);
        }
      }

      // The in-memory State is assigned only after the database work and the clean-up have
      // succeeded.
      tablePartitionVersion.State = newState;

      // Missing row and size counts are counted as 0 in the statistics.
      Statistic(owner, executionOptions, sqlExecutionStep, "count-loaded-rows", tablePartitionVersion.NumberOfRows ?? 0);
      Statistic(owner, executionOptions, sqlExecutionStep, "count-loaded-characters", tablePartitionVersion.EstimatedSizeCharacters ?? 0);

      // An empty list of changed versions is stored as null instead of an empty string in
      // FreeField5.
      string changedVersions = changedVersionsCsv.ToString();

      // The event log entry records the transition code and text chosen above, the caller's event
      // code and description, the old and new states, and the IDs of the container, table,
      // version, table partition and partition.
      DcEventLog inserted = new DcEventLog(
        owner, 
        executionOptions,
        eventCodeTransition,
        eventDescriptionTransition,
        tablePartition.Table.DataContainer.Id, 
        tablePartition.Table.Id, 
        tablePartitionVersion.Id, 
        tablePartition.Id, 
        tablePartition.Partition.Id, 
        DateTime.UtcNow, 
        $"{oldState}", 
        $"{newState}", 
        eventCode,
        eventDescription,
        null,
        null,
        null,
        tablePartitionVersion.Label
    ) {
        FreeField5 = string.IsNullOrEmpty(changedVersions) ? null : changedVersions, // CSV
        DcrId = tablePartition.Table.DcrId,
        TbeId = tablePartition.Table.Id
      };

      // The event log is written last, so an entry exists only for transitions that completed
      // every step above.
      WriteDcEventLog(owner, executionOptions, sqlExecutionStep, inserted, false);
    }
    catch (Exception e)
    {
      // Attaches the caller's event details, the version label, the requested state and
      // maxAgeDataMs to the exception data. The bare throw then rethrows the exception with its
      // original stack trace.
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-set-tpn-state-event-code", eventCode);
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-set-tpn-state-event-description", eventDescription);
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-set-tpn-state-tpn", tablePartitionVersion.Label);
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-set-tpn-state-new-state", newState);
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-set-tpn-state-max-age-data-ms", maxAgeDataMs);

      throw;
    }
  }
}
