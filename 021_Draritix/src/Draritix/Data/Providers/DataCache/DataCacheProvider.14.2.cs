/*
 * Changes stored options on data cache metadata: a data container's logical overall view postfix,
 * a table's index facts and index history flags, a table's logical view name, prefix and postfix,
 * and two settings values for seconds before data is obsolete or droppable. Every method follows
 * the same order. It runs a license check where one applies, opens the backing database and finds
 * the target container or table, or updates a settings property. It then sets the new value in
 * memory. Only when persistent is true does it write the change: an Update through the backing
 * provider that must affect exactly one row, a query metric increment and a DcEventLog entity. The
 * in-memory assignment comes before the write, and nothing here reverts it if a later step throws.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;

using Draritix.Basics;

using static Draritix.Basics.Helpers;

using RowType = System.Collections.Generic.IDictionary<string, object?>;
using static Draritix.Basics.StringifyFormat;

namespace Draritix.Data.Providers.DataCache
{
    /// <summary>
    /// Provider making it possible to manage the current data cache using SQL/DC
    /// (SQL to Data Cache). Data Cache is storage for temporary data.
    /// </summary>
    public partial class DataCacheProvider
      : GenericServiceDataProvider
    {
        #region generic provider methods

        #region table row functions

        /// <summary>
        /// Change the logical overall view postfix of a data container.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="executionOptions"></param>
        /// <param name="sqlExecutionStep"></param>
        /// <param name="sourceDataContainerId"></param>
        /// <param name="logicalOverallViewPostfix"></param>
        /// <param name="persistent"></param>
        public long ChangeDataContainerOptionLogicalOverallViewPostfix(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            string           sourceDataContainerId,
            string           logicalOverallViewPostfix,
            bool             persistent)
        {
            // The logical view license gates this method and the three logical view table methods
            // below. The check runs before the backing database is opened, so a refused call
            // changes nothing in memory or in storage.
            if (!SoftLicenseValidation.AllowDraritixSqlDCLogicalView)
            {
                // The message and hint are looked up through Translations by key, and the result
                // is thrown as a license exception rather than returned. Callers therefore see no
                // partial effect when the license is missing.
                throw new DraritixLicenseException(owner, executionOptions, "itgenlic544", Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic544_user_message"), Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic544_hint"));
            }

            // Opens the backing database before the container lookup and the optional update.
            // Every method in this file passes true for both flags.
            EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep, true, true);
            // The lookup by sourceDataContainerId returns an array rather than a single object. It
            // can hold zero, one or several containers, and the next check decides which case is
            // allowed.
            DcDataContainer[] containers =
                GetDataContainers(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    sourceDataContainerId);

            // Only exactly one match is accepted. With no match, or with for example two matches,
            // a system exception is thrown whose message includes the count formatted with N0.
            // Nothing has been changed yet at that point.
            if (containers.Length != 1)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgendch444", $"Could not find a unique data container with ID '{sourceDataContainerId}'. Found {containers.Length:N0} data containers.");
            }

            // With a unique match guaranteed, index 0 is the only element.
            DcDataContainer container = containers[0];

            // The postfix is set on the found container before the persistent branch, so it
            // changes even when nothing is written. No null or empty check is made, and a null
            // postfix is stored as null here.
            container.LogicalViewOverallViewsNamePostfix = logicalOverallViewPostfix;

            // The backing provider is resolved before the persistent check. It is therefore
            // obtained whether or not the change is written.
            AnsiSqlProviderBase backingProvider = GetAndAssureBackingProvider(
                owner,
                executionOptions,
                sqlExecutionStep);

            // Everything from here on writes the change to the backing metadata. With persistent
            // false, the method ends after the in-memory assignment and still returns 1.
            if (persistent)
            {
                // Gets the object definition of the data containers metadata table from the
                // backing provider. That definition supplies both the table name and the column
                // list used to build the update.
                ObjectDefinition od =
                    GetObjectDataContainers(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            backingProvider)
                        .
                        GetObjectDefinition(owner, executionOptions, true);

                // The column definitions of the metadata table. They feed the entity fields and
                // also the lookup of the id column for the filter.
                DatabaseColumnDefinitionCollection columns = od.GetFields(owner, executionOptions, sqlExecutionStep);

                // Builds entity fields for every column of the metadata table using
                // DummyConnection. Those fields are later turned into parameters and passed to
                // Update.
                EntityFieldCollection entityFields =
                    GetEntityFieldsForColumns(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        od.TableName,                        
                        columns,
                        DummyConnection);

                // Starts an empty filter. The next two steps narrow it to the row whose id equals
                // the container's id.
                QueryObject whereClause = new QueryObject();

                // Looks up the column named id in the metadata table's columns. That column
                // becomes the left side of the equality filter.
                DatabaseColumn databaseColumnId =
                    columns.GetDatabaseColumnDefinitionByColumnNameSafe(owner, executionOptions, "id", true);

                // Restricts the update to the single row whose id equals container.Id. Without
                // this filter the update would not be limited to one container.
                whereClause.AddFilter(
                    owner,
                    executionOptions,
                    databaseColumnId,
                    CompareOperator.Equal,
                    container.Id);

                // Collects the new value first, then the parameters added for the entity fields by
                // the two helper calls below.
                ParameterList parameters =
                    new ParameterList();

                // Passes the postfix as a string parameter. Unlike the event log below, a null
                // postfix is not replaced here.
                parameters.Add(
                    owner,
                    executionOptions,
                    "lv_overall_view_name_postfix",
                    "string",
                    logicalOverallViewPostfix);

                // Adds output parameters for the entity fields to the same list, passing its own
                // message code through.
                AddEntityFieldsAsOutputParameters(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingProvider,
                    entityFields,
                    parameters,
                    "itgendch753");

                // Adds input and output parameters for the entity fields to the list that already
                // holds the new postfix value.
                AddEntityFieldsAsInputAndOutputParameters(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingProvider,
                    entityFields,
                    parameters,
                    true);

                // A null result set is passed to Update. Only the count from the returned tuple is
                // used afterwards.
                ResultSet resultUpdated = null;

                // Update returns a tuple, and only its second item is read, as the number of rows
                // changed. The first item is ignored by this method.
                long nrUpdated =
                    backingProvider
                        .
                        Update(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            entityFields,
                            whereClause,
                            parameters,
                            resultUpdated)
                        .
                        Item2;

                // Any count other than one is treated as failure. For example, 0 when no metadata
                // row carries container.Id, or 2 if the id is not unique. The in-memory postfix
                // set above stays changed when this throws.
                if (nrUpdated != 1)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgendch699", $"Exactly one row should have updated been instead instead of {nrUpdated:N0}.");
                }

                // Adds 1 to the data container change counter for this execution step, only after
                // a successful single-row update.
                AddToQueryMetrics(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    "count-metadata-data-containers-change",
                    1L);

                // Builds the audit entry with a UTC timestamp and a translated message. The
                // container id goes in the first id slot, the new postfix in the text slot, and
                // the container label last. A null postfix is logged as an empty string.
                DcEventLog eventLog =
                    new DcEventLog(
                        owner,
                        executionOptions,
                        "itgendch443",
                        Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch443_user_message"),
                        container.Id,
                        null,
                        null,
                        null,
                        null,
                        DateTime.UtcNow,
                        logicalOverallViewPostfix ?? "",
                        null,
                        null,
                        null,
                        null,
                        container.Label);

                // Stores the event log entity through the provider. This happens only on the
                // persistent path, after the metric is recorded.
                AddEntityToProvider(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    eventLog,
                    false);
            }

            // Returns 1 whether or not persistent was set. The count is not taken from nrUpdated;
            // any failure has already thrown.
            return 1L;
        }

        /// <summary>
        /// Change the index facts table option for a table.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="executionOptions"></param>
        /// <param name="sqlExecutionStep"></param>
        /// <param name="sourceDataContainerId"></param>
        /// <param name="dataSourceProvider"></param>
        /// <param name="objectDefinition"></param>
        /// <param name="indexFactsTableFlag"></param>
        /// <param name="persistent"></param>
        public void ChangeTableOptionIndexFactsTableFlag(
            GlobalState      owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            string           sourceDataContainerId,
            IDataProvider    dataSourceProvider,
            ObjectDefinition objectDefinition,
            bool             indexFactsTableFlag,
            bool             persistent)
        {
            // No license check comes first in this method or the next one. Index flag changes only
            // need the backing database opened.
            EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep, true, true);
            // Finds the data cache table for this container, source provider and object
            // definition. The table's Id later selects the metadata row to update.
            DcTable table =
                GetDataCacheTableBySourceElement(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    sourceDataContainerId,
                    dataSourceProvider,
                    objectDefinition,
                    false);

            // The flag is held as a char. True becomes 'Y' and false becomes 'N', both in memory
            // here and in the stored parameter below.
            table.IndexFactsTableFlag =
                indexFactsTableFlag
                    ? 'Y'
                    : 'N';

            // The backing provider is resolved even when persistent is false, and is used only
            // inside the branch below.
            AnsiSqlProviderBase backingProvider =
                GetAndAssureBackingProvider(owner, executionOptions, sqlExecutionStep);

            // Only this branch writes the flag to the tables metadata, counts the change and logs
            // it.
            if (persistent)
            {
                // Uses the definition of the data cache tables metadata object, not the data
                // containers one used by the container method.
                ObjectDefinition od =
                    GetObjectDataCacheTables(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            backingProvider)
                        .
                        GetObjectDefinition(
                            owner,
                            executionOptions,
                            true);

                // The columns of the tables metadata object. They serve both for building entity
                // fields and for finding the id column.
                DatabaseColumnDefinitionCollection columns =
                    od
                        .
                        GetFields(
                            owner,
                            executionOptions,
                            sqlExecutionStep);

                // Entity fields for all metadata table columns, built with DummyConnection, which
                // Update receives with the filter and parameters.
                EntityFieldCollection entityFields =
                    GetEntityFieldsForColumns(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        od.TableName,
                        columns,
                        DummyConnection);

                // Starts an empty filter that is narrowed to the table's id below.
                QueryObject whereClause =
                    new QueryObject();

                // Finds the id column of the tables metadata. The filter then compares it to
                // table.Id.
                DatabaseColumn databaseColumnId =
                    columns.GetDatabaseColumnDefinitionByColumnNameSafe(owner, executionOptions, "id", true);

                // Limits the update to the metadata row of this one table, keyed by table.Id.
                whereClause.AddFilter(
                    owner,
                    executionOptions,
                    databaseColumnId,
                    CompareOperator.Equal,
                    table.Id);

                // Holds the new flag value followed by the parameters added by the two entity
                // field helpers.
                ParameterList parameters = new ParameterList();

                // The char 'Y' or 'N' is computed again from the bool, so the stored value matches
                // the in-memory one set above.
                parameters.Add(
                    owner,
                    executionOptions,
                    "index_facts_table_flag",
                    "char",
                    indexFactsTableFlag ? 'Y' : 'N');

                // Adds output parameters for the table's entity fields, passing its own message
                // code through.
                AddEntityFieldsAsOutputParameters(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingProvider,
                    entityFields,
                    parameters,
                    "itgendch754");

                // Adds input and output parameters for the entity fields after the flag parameter.
                AddEntityFieldsAsInputAndOutputParameters(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingProvider,
                    entityFields,
                    parameters,
                    true);

                // Passed as a null result set, and never read after the call.
                ResultSet resultUpdated = null;

                // The row count comes from the second item of the tuple returned by Update.
                long nrUpdated =
                    backingProvider
                        .
                        Update(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            entityFields,
                            whereClause,
                            parameters,
                            resultUpdated)
                        .
                        Item2;

                // Anything but exactly one updated row throws, for example 0 when no row has
                // table.Id. The in-memory flag is left changed.
                if (nrUpdated != 1)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgendch700", $"Exactly one row should have updated been instead instead of {nrUpdated:N0}.");
                }

                // All table option changes share the tables change counter, incremented by 1 per
                // persisted change.
                AddToQueryMetrics(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    "count-metadata-tables-change",
                    1L);

                // The table id fills the second id slot, and the container slot stays null. The
                // flag is logged through interpolation, so true is written as "True" while the
                // column receives 'Y'.
                DcEventLog eventLog =
                    new DcEventLog(
                        owner,
                        executionOptions,
                        "itgendch377",
                        Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch377_user_message"),
                        null,
                        table.Id,
                        null,
                        null,
                        null,
                        DateTime.UtcNow,
                        $"{indexFactsTableFlag}",
                        null,
                        null,
                        null,
                        null,
                        null,
                        table.Label);

                // Persists the audit entry, and only after the update and the metric have
                // succeeded.
                AddEntityToProvider(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    eventLog,
                    false);
            }
        }

        /// <summary>
        /// Change the index history table option.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="executionOptions"></param>
        /// <param name="sqlExecutionStep"></param>
        /// <param name="sourceDataContainerId"></param>
        /// <param name="dataSourceProvider"></param>
        /// <param name="objectDefinition"></param>
        /// <param name="indexHistoryTableFlag"></param>
        /// <param name="persistent"></param>
        public void ChangeTableOptionIndexHistoryTableFlag(
            GlobalState      owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            string           sourceDataContainerId,
            IDataProvider    dataSourceProvider,
            ObjectDefinition objectDefinition,
            bool             indexHistoryTableFlag,
            bool             persistent)
        {
            // Same sequence as the index facts method: no license check, then open the backing
            // database before the table lookup.
            EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep, true, true);
            // Resolves the table from the container id, source provider and object definition,
            // with the same arguments as the other table methods.
            DcTable table =
                GetDataCacheTableBySourceElement(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    sourceDataContainerId,
                    dataSourceProvider,
                    objectDefinition,
                    false);

            // True maps to 'Y' and false to 'N' for the history flag, kept in memory even if
            // persistence is skipped or fails.
            table.IndexHistoryTableFlag =
                indexHistoryTableFlag
                    ? 'Y'
                    : 'N';

            // Obtained before the persistent check, as in the other methods.
            AnsiSqlProviderBase backingProvider =
                GetAndAssureBackingProvider(owner, executionOptions, sqlExecutionStep);

            // The history flag is written only when persistent is true. Otherwise only the
            // in-memory table changes.
            if (persistent)
            {
                // Targets the data cache tables metadata object, the same one the index facts
                // change writes to.
                ObjectDefinition od =
                    GetObjectDataCacheTables(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            backingProvider)
                        .
                        GetObjectDefinition(
                            owner,
                            executionOptions,
                            true);

                // Column definitions used both to build fields and to find the id column.
                DatabaseColumnDefinitionCollection columns =
                    od
                        .
                        GetFields(
                            owner,
                            executionOptions,
                            sqlExecutionStep);

                // Entity fields for the update, built from the table name and columns with
                // DummyConnection.
                EntityFieldCollection entityFields =
                    GetEntityFieldsForColumns(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        od.TableName,
                        columns,
                        DummyConnection);

                // Empty until the id filter is added.
                QueryObject whereClause =
                    new QueryObject();

                // The id column of the tables metadata is the key for selecting the row.
                DatabaseColumn databaseColumnId =
                    columns.GetDatabaseColumnDefinitionByColumnNameSafe(owner, executionOptions, "id", true);

                // Selects the single metadata row for table.Id.
                whereClause.AddFilter(
                    owner,
                    executionOptions,
                    databaseColumnId,
                    CompareOperator.Equal,
                    table.Id);

                // The flag parameter goes in first, ahead of the helper-added parameters.
                ParameterList parameters = new ParameterList();

                // Stores 'Y' or 'N' as a char parameter, matching the in-memory flag.
                parameters.Add(
                    owner,
                    executionOptions,
                    "index_history_table_flag",
                    "char",
                    indexHistoryTableFlag ? 'Y' : 'N');

                // Adds output parameters for the entity fields, passing its own message code
                // through.
                AddEntityFieldsAsOutputParameters(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingProvider,
                    entityFields,
                    parameters,
                    "itgendch755");

                // Adds input and output parameters for the same entity fields.
                AddEntityFieldsAsInputAndOutputParameters(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingProvider,
                    entityFields,
                    parameters,
                    true);

                // Unused after the call; only the count is taken from the result.
                ResultSet resultUpdated = null;

                // Item2 of the tuple returned by Update is the number of changed rows.
                long nrUpdated =
                    backingProvider
                        .
                        Update(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            entityFields,
                            whereClause,
                            parameters,
                            resultUpdated)
                        .
                        Item2;

                // The update must touch exactly one row. A count of 0 or more than 1 throws after
                // the in-memory flag has already changed.
                if (nrUpdated != 1)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgendch701", $"Exactly one row should have updated been instead instead of {nrUpdated:N0}.");
                }

                // Shares the tables change counter with the other table option methods.
                AddToQueryMetrics(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    "count-metadata-tables-change",
                    1L);

                // Logs the table id and label. The flag text is "True" or "False" from bool
                // interpolation, not the stored 'Y' or 'N'.
                DcEventLog eventLog =
                    new DcEventLog(
                        owner,
                        executionOptions,
                        "itgendch378",
                        Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch378_user_message"),
                        null,
                        table.Id,
                        null,
                        null,
                        null,
                        DateTime.UtcNow,
                        $"{indexHistoryTableFlag}",
                        null,
                        null,
                        null,
                        null,
                        null,
                        table.Label);

                // Adds the history flag audit entry to the provider.
                AddEntityToProvider(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    eventLog,
                    false);
            }
        }

        /// <summary>
        /// Change the logical overall view name.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="executionOptions"></param>
        /// <param name="sqlExecutionStep"></param>
        /// <param name="sourceDataContainerId"></param>
        /// <param name="dataSourceProvider"></param>
        /// <param name="objectDefinition"></param>
        /// <param name="logicalOverallViewName"></param>
        /// <param name="persistent"></param>
        public void ChangeTableOptionLogicalOverallViewName(
            GlobalState      owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            string           sourceDataContainerId,
            IDataProvider    dataSourceProvider,
            ObjectDefinition objectDefinition,
            string           logicalOverallViewName,
            bool             persistent)
        {
            // Logical view changes on tables require the same logical view license as the
            // container postfix change.
            if (!SoftLicenseValidation.AllowDraritixSqlDCLogicalView)
            {
                // The exception is thrown before any database work, so a refused call has no
                // effect.
                throw new DraritixLicenseException(owner, executionOptions, "itgenlic442", Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic442_user_message"), Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic442_hint"));
            }

            // Opens the backing database ahead of the table lookup and the optional write.
            EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep, true, true);
            // Finds the table whose logical view name is being changed.
            DcTable table =
                GetDataCacheTableBySourceElement(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    sourceDataContainerId,
                    dataSourceProvider,
                    objectDefinition,
                    false);

            // The name is assigned without validation. Null or empty values are kept as given in
            // memory.
            table.LogicalViewOverallViewName = logicalOverallViewName;

            // Resolved regardless of the persistent flag.
            AnsiSqlProviderBase backingProvider =
                GetAndAssureBackingProvider(owner, executionOptions, sqlExecutionStep);

            // Writes the view name to the tables metadata only when persistent is true.
            if (persistent)
            {
                // The tables metadata object definition gives the table name and columns for the
                // update.
                ObjectDefinition od =
                    GetObjectDataCacheTables(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            backingProvider)
                        .
                        GetObjectDefinition(
                            owner,
                            executionOptions,
                            true);

                // Column definitions of the tables metadata.
                DatabaseColumnDefinitionCollection columns =
                    od
                        .
                        GetFields(
                            owner,
                            executionOptions,
                            sqlExecutionStep);

                // Entity fields built from those columns with DummyConnection.
                EntityFieldCollection entityFields =
                    GetEntityFieldsForColumns(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        od.TableName,                        
                        columns,
                        DummyConnection);

                // Starts the filter that is limited to table.Id below.
                QueryObject whereClause =
                    new QueryObject();

                // The id column is the key for choosing the metadata row.
                DatabaseColumn databaseColumnId =
                    columns.GetDatabaseColumnDefinitionByColumnNameSafe(owner, executionOptions, "id", true);

                // Restricts the write to this table's row.
                whereClause.AddFilter(
                    owner,
                    executionOptions,
                    databaseColumnId,
                    CompareOperator.Equal,
                    table.Id);

                // Starts with the view name parameter, followed by the entity field parameters.
                ParameterList parameters =
                    new ParameterList();

                // Passes the name as a string parameter. Null is passed as is here, but becomes an
                // empty string in the event log.
                parameters.Add(
                    owner,
                    executionOptions,
                    "lv_overall_view_name",
                    "string",
                    logicalOverallViewName);

                // Adds output parameters for the entity fields, passing its own message code
                // through.
                AddEntityFieldsAsOutputParameters(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingProvider,
                    entityFields,
                    parameters,
                    "itgendch756");

                // Adds input and output parameters for the entity fields.
                AddEntityFieldsAsInputAndOutputParameters(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingProvider,
                    entityFields,
                    parameters,
                    true);

                // A null result set handed to Update and not used afterwards.
                ResultSet resultUpdated = null;

                // The second tuple item gives the number of rows the update changed.
                long nrUpdated =
                    backingProvider
                        .
                        Update(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            entityFields,
                            whereClause,
                            parameters,
                            resultUpdated)
                        .
                        Item2;

                // Zero or several updated rows raise a system exception. The in-memory view name
                // is not restored.
                if (nrUpdated != 1)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgendch702", $"Exactly one row should have updated been instead instead of {nrUpdated:N0}.");
                }

                // Counts one more table metadata change for this execution step.
                AddToQueryMetrics(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    "count-metadata-tables-change",
                    1L);

                // The audit entry records table id, label and the new name. A null name is logged
                // as an empty string.
                DcEventLog eventLog =
                    new DcEventLog(
                        owner,
                        executionOptions,
                        "itgendch057",
                        Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch057_user_message"),
                        null,
                        table.Id,
                        null,
                        null,
                        null,
                        DateTime.UtcNow,
                        logicalOverallViewName ?? "",
                        null,
                        null,
                        null,
                        null,
                        null,
                        table.Label);

                // Adds the logical view name audit entry to the provider.
                AddEntityToProvider(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    eventLog,
                    false);

            }
        }

        /// <summary>
        /// Change the logical partition view prefix.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="executionOptions"></param>
        /// <param name="sqlExecutionStep"></param>
        /// <param name="sourceDataContainerId"></param>
        /// <param name="dataSourceProvider"></param>
        /// <param name="objectDefinition"></param>
        /// <param name="logicalPartitionViewPrefix"></param>
        /// <param name="persistent"></param>
        public void ChangeTableOptionLogicalPartitionViewPrefix(
            GlobalState      owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            string           sourceDataContainerId,
            IDataProvider    dataSourceProvider,
            ObjectDefinition objectDefinition,
            string           logicalPartitionViewPrefix,
            bool             persistent)
        {
            // The partition view prefix is also gated by the logical view license, checked before
            // anything else.
            if (!SoftLicenseValidation.AllowDraritixSqlDCLogicalView)
            {
                // Throws with translated message and hint keys, so nothing after this point runs.
                throw new DraritixLicenseException(owner, executionOptions, "itgenlic443", Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic443_user_message"), Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic443_hint"));
            }

            // Opens the backing database before finding the table.
            EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep, true, true);
            // Looks up the table to change with the same arguments as the other table option
            // methods.
            DcTable table =
                GetDataCacheTableBySourceElement(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    sourceDataContainerId,
                    dataSourceProvider,
                    objectDefinition,
                    false);

            // The prefix is set in memory first. A null or empty prefix is accepted unchanged.
            table.LogicalViewPartitionViewNamePrefix = logicalPartitionViewPrefix;

            // The backing provider is fetched even when the change is not persisted.
            AnsiSqlProviderBase backingProvider =
                GetAndAssureBackingProvider(owner, executionOptions, sqlExecutionStep);

            // Only the persistent path updates the tables metadata, counts and logs the change.
            if (persistent)
            {
                // Uses the tables metadata object, like the other table option methods.
                ObjectDefinition od =
                    GetObjectDataCacheTables(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            backingProvider)
                        .
                        GetObjectDefinition(
                            owner,
                            executionOptions,
                            true);

                // Columns of the tables metadata.
                DatabaseColumnDefinitionCollection columns =
                    od
                        .
                        GetFields(
                            owner,
                            executionOptions,
                            sqlExecutionStep);

                // Entity fields for the update, built with DummyConnection.
                EntityFieldCollection entityFields =
                    GetEntityFieldsForColumns(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        od.TableName,
                        columns,
                        DummyConnection);

                // Filter that is narrowed to a single table id.
                QueryObject whereClause =
                    new QueryObject();

                // Finds the id column for the equality filter.
                DatabaseColumn databaseColumnId =
                    columns.GetDatabaseColumnDefinitionByColumnNameSafe(owner, executionOptions, "id", true);

                // Selects only the metadata row whose id is table.Id.
                whereClause.AddFilter(
                    owner,
                    executionOptions,
                    databaseColumnId,
                    CompareOperator.Equal,
                    table.Id);

                // The prefix parameter comes first in this list.
                ParameterList parameters =
                    new ParameterList();

                // The prefix is passed as a string, including when it is null.
                parameters.Add(
                    owner,
                    executionOptions,
                    "lv_ptn_view_name_prefix",
                    "string",
                    logicalPartitionViewPrefix);

                // Adds output parameters for the entity fields, passing its own message code
                // through.
                AddEntityFieldsAsOutputParameters(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingProvider,
                    entityFields,
                    parameters,
                    "itgendch757");

                // Adds input and output parameters for the entity fields.
                AddEntityFieldsAsInputAndOutputParameters(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingProvider,
                    entityFields,
                    parameters,
                    true);

                // Null result set, not read afterwards.
                ResultSet resultUpdated = null;

                // The changed row count comes from Item2 of the Update result.
                long nrUpdated =
                    backingProvider
                        .
                        Update(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            entityFields,
                            whereClause,
                            parameters,
                            resultUpdated)
                        .
                        Item2;

                // Requires exactly one changed row. Any other count throws, and the in-memory
                // prefix stays as set.
                if (nrUpdated != 1)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgendch703", $"Exactly one row should have updated been instead instead of {nrUpdated:N0}.");
                }

                // One more change on the tables change counter.
                AddToQueryMetrics(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    "count-metadata-tables-change",
                    1L);

                // Logs the table id, the label and the prefix, with null written as an empty
                // string.
                DcEventLog eventLog =
                    new DcEventLog(
                        owner,
                        executionOptions,
                        "itgendch058",
                        Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch058_user_message"),
                        null,
                        table.Id,
                        null,
                        null,
                        null,
                        DateTime.UtcNow,
                        logicalPartitionViewPrefix ?? "",
                        null,
                        null,
                        null,
                        null,
                        null,
                        table.Label);

                // Adds the prefix change entry to the provider.
                AddEntityToProvider(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    eventLog,
                    false);

            }
        }

        /// <summary>
        /// Change the logical partition view postfix.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="executionOptions"></param>
        /// <param name="sqlExecutionStep"></param>
        /// <param name="sourceDataContainerId"></param>
        /// <param name="dataSourceProvider"></param>
        /// <param name="objectDefinition"></param>
        /// <param name="logicalPartitionViewPostfix"></param>
        /// <param name="persistent"></param>
        public void ChangeTableOptionLogicalPartitionViewPostfix(
            GlobalState      owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            string           sourceDataContainerId,
            IDataProvider    dataSourceProvider,
            ObjectDefinition objectDefinition,
            string           logicalPartitionViewPostfix,
            bool             persistent)
        {
            // The partition view postfix uses the same logical view license check as the prefix
            // and name changes.
            if (!SoftLicenseValidation.AllowDraritixSqlDCLogicalView)
            {
                // A missing license throws before the database is opened.
                throw new DraritixLicenseException(owner, executionOptions, "itgenlic444", Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic444_user_message"), Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic444_hint"));
            }

            // Opens the backing database before the table lookup.
            EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep, true, true);
            // Locates the table whose partition view postfix changes.
            DcTable table =
                GetDataCacheTableBySourceElement(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    sourceDataContainerId,
                    dataSourceProvider,
                    objectDefinition,
                    false);

            // Sets the postfix in memory before the persistent branch, without validation.
            table.LogicalViewPartitionViewNamePostfix = logicalPartitionViewPostfix;

            // Resolved even when persistent is false.
            AnsiSqlProviderBase backingProvider =
                GetAndAssureBackingProvider(owner, executionOptions, sqlExecutionStep);

            // Writes, counts and logs only when persistent is true.
            if (persistent)
            {
                // Tables metadata object definition for the update.
                ObjectDefinition od =
                    GetObjectDataCacheTables(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            backingProvider)
                        .
                        GetObjectDefinition(
                            owner,
                            executionOptions,
                            true);

                // Columns of the tables metadata.
                DatabaseColumnDefinitionCollection columns =
                    od
                        .
                        GetFields(
                            owner,
                            executionOptions,
                            sqlExecutionStep);

                // Entity fields built from those columns with DummyConnection.
                EntityFieldCollection entityFields =
                    GetEntityFieldsForColumns(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        od.TableName,
                        columns,
                        DummyConnection);

                // Filter that is limited to the table's id below.
                QueryObject whereClause =
                    new QueryObject();

                // The id column is used as the key of the filter.
                DatabaseColumn databaseColumnId =
                    columns.GetDatabaseColumnDefinitionByColumnNameSafe(owner, executionOptions, "id", true);

                // Targets the one row for table.Id.
                whereClause.AddFilter(
                    owner,
                    executionOptions,
                    databaseColumnId,
                    CompareOperator.Equal,
                    table.Id);

                // The postfix value goes into this list first.
                ParameterList parameters =
                    new ParameterList();

                // String parameter for the postfix. Null passes through here unchanged.
                parameters.Add(
                    owner,
                    executionOptions,
                    "lv_ptn_view_name_postfix",
                    "string",
                    logicalPartitionViewPostfix);

                // Adds output parameters for the entity fields, passing its own message code
                // through.
                AddEntityFieldsAsOutputParameters(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingProvider,
                    entityFields,
                    parameters,
                    "itgendch758");

                // Adds input and output parameters for the entity fields.
                AddEntityFieldsAsInputAndOutputParameters(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingProvider,
                    entityFields,
                    parameters,
                    true);

                // Passed to Update as null and not read afterwards.
                ResultSet resultUpdated = null;

                // Item2 of the Update result is the number of updated rows.
                long nrUpdated =
                    backingProvider
                        .
                        Update(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            entityFields,
                            whereClause,
                            parameters,
                            resultUpdated)
                        .
                        Item2;

                // Anything other than one updated row throws, leaving the in-memory postfix
                // changed.
                if (nrUpdated != 1)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgendch704", $"Exactly one row should have updated been instead instead of {nrUpdated:N0}.");
                }

                // Counts one table metadata change.
                AddToQueryMetrics(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    "count-metadata-tables-change",
                    1L);

                // Logs table id, label and postfix, with null written as an empty string.
                DcEventLog eventLog =
                    new DcEventLog(
                        owner,
                        executionOptions,
                        "itgendch059",
                        Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch059_user_message"),
                        null,
                        table.Id,
                        null,
                        null,
                        null,
                        DateTime.UtcNow,
                        logicalPartitionViewPostfix ?? "",
                        null,
                        null,
                        null,
                        null,
                        null,
                        table.Label);

                // Adds the postfix change entry to the provider.
                AddEntityToProvider(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    eventLog,
                    false);

            }
        }

        #endregion table row functions

        #region settings row functions

        /// <summary>
        /// Change the number of seconds before cached data is considered obsolete.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="executionOptions"></param>
        /// <param name="sqlExecutionStep"></param>
        /// <param name="seconds"></param>
        /// <param name="persistent"></param>
        public void ChangeSettingsSecondsBeforeObsoleteInDatabase(
            GlobalState      owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            decimal?         seconds,
            bool             persistent)
        {
            // The settings changes are gated by a different license than the logical view methods.
            // The failure message has the provider name inserted into a translated template.
            if (!SoftLicenseValidation.AllowProviderObtaRelCache)
            {
                // FormatSafe fills the translated message template with ProviderName before the
                // license exception is thrown.
                throw new DraritixLicenseException(owner, executionOptions, "itgenlic439", StringifyFormat.FormatSafe(Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic439_user_message_par1"), ProviderName), Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic439_hint"));
            }

            // Opens the backing database before changing the setting.
            EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep, true, true);

            // Sets the property directly, with no lookup step. A null seconds value is accepted
            // and stored as null.
            SettingsSecondsBeforeObsolete = seconds;

            // Resolved whether or not the change is persisted.
            AnsiSqlProviderBase backingProvider =
                GetAndAssureBackingProvider(
                    owner,
                    executionOptions,
                    sqlExecutionStep);

            // Only the persistent path writes the setting to the settings metadata.
            if (persistent)
            {
                // Uses the data cache settings metadata object rather than the tables or
                // containers ones.
                ObjectDefinition od =
                    GetObjectDataCacheSettings(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            backingProvider)
                        .
                        GetObjectDefinition(
                            owner,
                            executionOptions,
                            true);

                // Entity fields for all settings columns. The column list is fetched inline
                // because no id column lookup is needed here.
                EntityFieldCollection entityFields =
                    GetEntityFieldsForColumns(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        od.TableName,
                        od
                            .
                            GetFields(
                                owner,
                                executionOptions,
                                sqlExecutionStep),
                        DummyConnection);

                // No filter is added, unlike the table and container methods, so the update is not
                // narrowed by id. The one-row check below then requires exactly one matching row.
                QueryObject whereClause =
                    new QueryObject();

                // Holds the seconds value and then the entity field parameters.
                ParameterList parameters = new ParameterList();

                // Stores the Defaulted property read after the assignment above, not the raw
                // seconds argument. When seconds is null, the stored value is whatever that
                // property yields.
                parameters.Add(
                    owner,
                    executionOptions,
                    "sec_before_obsolete",
                    "decimal",
                    SettingsSecondsBeforeObsoleteDefaulted);

                // Adds output parameters for the entity fields, passing its own message code
                // through.
                AddEntityFieldsAsOutputParameters(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingProvider,
                    entityFields,
                    parameters,
                    "itgendch759");

                // Adds input and output parameters for the settings entity fields.
                AddEntityFieldsAsInputAndOutputParameters(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingProvider,
                    entityFields,
                    parameters,
                    true);

                // Null result set, and only the count is used afterwards.
                ResultSet resultUpdated = null;

                // The number of changed settings rows comes from Item2 of the Update result.
                long nrUpdated =
                    backingProvider
                        .
                        Update(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            entityFields,
                            whereClause,
                            parameters,
                            resultUpdated)
                        .
                        Item2;

                // Zero or more than one updated row throws, for example with an empty settings
                // table. SettingsSecondsBeforeObsolete stays changed.
                if (nrUpdated != 1)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgendch705", $"Exactly one row should have updated been instead instead of {nrUpdated:N0}.");
                }

                // Uses the settings change counter, separate from the table and container
                // counters.
                AddToQueryMetrics(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    "count-metadata-settings-change",
                    1L);

                // Uses the shorter constructor with no id or label. The raw seconds are logged by
                // interpolation, so null becomes an empty string and 3600 becomes "3600".
                DcEventLog eventLog =
                    new DcEventLog(
                        owner,
                        executionOptions,
                        "itgendch054",
                        Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch054_user_message"),
                        null,
                        null,
                        null,
                        null,
                        null,
                        DateTime.UtcNow,
                        $"{seconds}");

                // Adds the obsolete-seconds audit entry to the provider.
                AddEntityToProvider(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    eventLog,
                    false);

            }
        }

        /// <summary>
        /// Change the number of seconds before cached data may be dropped.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="executionOptions"></param>
        /// <param name="sqlExecutionStep"></param>
        /// <param name="seconds"></param>
        /// <param name="persistent"></param>
        public void ChangeSettingsSecondsBeforeDroppableInDatabase(
            GlobalState      owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            decimal?         seconds,
            bool             persistent)
        {
            // Same license as the obsolete setting, but with its own translation keys for message
            // and hint.
            if (!SoftLicenseValidation.AllowProviderObtaRelCache)
            {
                // Inserts ProviderName into the translated message before throwing.
                throw new DraritixLicenseException(owner, executionOptions, "itgenlic771", StringifyFormat.FormatSafe(Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic771_user_message_par1"), ProviderName), Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic771_hint"));
            }

            // Opens the backing database before the setting changes.
            EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep, true, true);

            // Assigns the droppable seconds directly. Null is allowed.
            SettingsSecondsBeforeDroppable = seconds;

            // Fetched even when the setting is not persisted.
            AnsiSqlProviderBase backingProvider =
                GetAndAssureBackingProvider(
                    owner,
                    executionOptions,
                    sqlExecutionStep);

            // Persists the droppable setting only when persistent is true.
            if (persistent)
            {
                // Settings metadata object definition, shared with the obsolete-seconds change.
                ObjectDefinition od =
                    GetObjectDataCacheSettings(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            backingProvider)
                        .
                        GetObjectDefinition(
                            owner,
                            executionOptions,
                            true);

                // Entity fields for all settings columns, built with DummyConnection.
                EntityFieldCollection entityFields =
                    GetEntityFieldsForColumns(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        od.TableName,
                        od
                            .
                            GetFields(
                                owner,
                                executionOptions,
                                sqlExecutionStep),
                        DummyConnection);

                // Left without any filter, as in the obsolete-seconds method, so the update is not
                // restricted by id.
                QueryObject whereClause =
                    new QueryObject();

                // The droppable seconds parameter comes first, then the helper-added ones.
                ParameterList parameters = new ParameterList();

                // The stored value is read from SecondsBeforeDroppableDefaulted after the
                // assignment above, not from the seconds argument itself.
                parameters.Add(
                    owner,
                    executionOptions,
                    "sec_before_droppable",
                    "decimal",
                    SecondsBeforeDroppableDefaulted);

                // Adds output parameters for the entity fields, passing its own message code
                // through.
                AddEntityFieldsAsOutputParameters(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingProvider,
                    entityFields,
                    parameters,
                    "itgendch760");

                // Adds input and output parameters for the settings entity fields.
                AddEntityFieldsAsInputAndOutputParameters(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    backingProvider,
                    entityFields,
                    parameters,
                    true);

                // Handed to Update as null and not read.
                ResultSet resultUpdated = null;

                // Item2 of the returned tuple is the number of updated settings rows.
                long nrUpdated =
                    backingProvider
                        .
                        Update(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            entityFields,
                            whereClause,
                            parameters,
                            resultUpdated)
                        .
                        Item2;

                // Requires exactly one updated row. Any other count throws, and the in-memory
                // setting is not restored.
                if (nrUpdated != 1)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgendch706", $"Exactly one row should have updated been instead instead of {nrUpdated:N0}.");
                }

                // Counts one settings change, on the same counter as the obsolete-seconds change.
                AddToQueryMetrics(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    "count-metadata-settings-change",
                    1L);

                // Logs the raw seconds with a UTC timestamp and no ids. A null value appears as an
                // empty string.
                DcEventLog eventLog =
                    new DcEventLog(
                        owner,
                        executionOptions,
                        "itgendch053",
                        Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch053_user_message"),
                        null,
                        null,
                        null,
                        null,
                        null,
                        DateTime.UtcNow,
                        $"{seconds}");

                // Adds the droppable-seconds audit entry to the provider, the last step on the
                // persistent path.
                AddEntityToProvider(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    eventLog,
                    false);

            }
        }

        #endregion settings row functions

        #endregion generic provider methods
    }
}
