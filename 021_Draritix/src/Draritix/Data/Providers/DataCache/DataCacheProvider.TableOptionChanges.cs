using Draritix.Basics;

using System;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;


namespace Draritix.Data.Providers.DataCache;

public partial class DataCacheProvider: GenericServiceDataProvider
{
    /// <summary>
    /// Sets the overall-view name postfix on exactly one data container and optionally persists it
    /// to the data containers metadata table. It returns 1 on every path that does not throw,
    /// whether or not persistent is set, so the result cannot tell a persisted change from an
    /// in-memory one. A null postfix is assigned to the object and to the column parameter as it
    /// is; only the event log text turns it into "".
    /// </summary>
    public long
        ChangeDataContainerOptionLogicalOverallViewPostfix(GlobalState                owner
                                                         , ExecutionOptions           executionOptions
                                                         , SqlExecutionStep           sqlExecutionStep
                                                         , String                     sourceDataContainerId
                                                         , String                     logicalOverallViewPostfix
                                                         , Boolean                    persistent
                                                           )
    {
        // The licence check comes first, so an unlicensed call throws before the backing database
        // is opened or any container is touched. The three logical-view table methods below check
        // the same module name, each with its own itgenlic code.
        if (!LicenseUtility.IsModuleLicensed(owner
                                           , executionOptions
                                           , "DraritixSqlDCLogicalView"))
        {
            // Code, translated user message and translated hint make up the licence exception; the
            // codes differ per method so a refusal can be traced to the option that was being
            // changed.
            throw new DraritixLicenceException(owner
                                              , executionOptions
                                              , "itgenlic544"
                                              , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic544_user_message")
                                              , hint:((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic544_hint")
                                               );
        }

        // Runs before the container lookup and before the backing provider is requested; every
        // method in this file keeps this order.
        EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep, true, true);

        // The known data containers are filtered by the given id, and the length of the returned
        // array decides the next step.
        var containers = DataContainersFiltered(owner, executionOptions, sqlExecutionStep, sourceDataContainerId);

        // No match and several matches both end here. For example, an id that matches 2 containers
        // throws with "Found 2 data containers.", and only a length of exactly 1 goes on.
        if (containers.Length != 1)
        {
            throw new DraritixSystemException(owner
                                             , executionOptions
                                             , "itgendch444"
                                             , $"Could not find a unique data container with ID '{sourceDataContainerId}'. Found {containers.Length:N0} data containers."
                                              );
        }

        // The single match is the object that receives the new postfix and whose Id and Label are
        // used for the filter and the event log.
        var found = containers[0];

        // The in-memory container changes before the persistent write. If the update or the
        // row-count check below throws, nothing here restores the old postfix, so object and table
        // can then disagree.
        found.LogicalViewOverallViewsNamePostfix = logicalOverallViewPostfix;

        // Requested outside the persistent branch, so the provider is obtained even for a change
        // that stays in memory only.
        var ansiSqlProvider = RequireBackingProvider(owner, executionOptions, sqlExecutionStep);

        // With persistent false the method ends after the in-memory assignment: no row update, no
        // statistic and no event log.
        if (persistent)
        {
            // Uses the data containers table specification, not the tables specification of the
            // table-option methods, because the postfix is a column of the container row.
            var backingDbDefinition = DC273399_GetDcDataContainersTableSpecification(owner, executionOptions, sqlExecutionStep, ansiSqlProvider).GetObjectDefinition(owner, executionOptions, true);

            // Kept in a variable because it serves twice: to build the field collection and to
            // locate the "id" column for the filter.
            var databaseColumnDefinitionsMetadata = backingDbDefinition.GetFields(owner, executionOptions, sqlExecutionStep);
            // Built with the metadata primary key field name, as in every method here, so the
            // update works on the row set of this metadata table with its key.
            var fieldCollection = CreateEntityFieldCollection(owner, executionOptions, sqlExecutionStep, backingDbDefinition.TableName, databaseColumnDefinitionsMetadata, CC_METADATA_PRIMARY_KEY_FIELD_NAME);

            var queryObject = new QueryObject();

            // The "id" column definition is needed as the left side of the equality filter below.
            var idDatabaseColumn = databaseColumnDefinitionsMetadata.GetDatabaseColumnDefinitionByColumnNameSafe(owner, executionOptions, "id", true);

            // The filter id = found.Id narrows the update to this container's row; together with
            // the unique-lookup check above, one matching row is expected.
            queryObject.AddFilter(owner
                                , executionOptions
                                , idDatabaseColumn
                                , CompareOperator.Equals
                                , found.Id
                                 );

            // Collects the column values the single Update statement sets.
            var valuesForUpdate = new ParameterList();

            // The column "lv_overall_view_name_postfix" of type "string" gets the raw postfix, so
            // a null postfix is passed on as null here.
            valuesForUpdate.Add(owner, executionOptions, "lv_overall_view_name_postfix", "string", logicalOverallViewPostfix, null, false, false);

            // Both helpers get the field collection and the values list before Update runs, so
            // anything they put into the list is written by the same statement. The string helper
            // receives a code that is unique to this method.
            EnsureColumnsAndAddStringParameter(owner, executionOptions, sqlExecutionStep, ansiSqlProvider, fieldCollection, valuesForUpdate, "itgendch753");
            EnsureColumnsAndAddBoolParameter(owner, executionOptions, sqlExecutionStep, ansiSqlProvider, fieldCollection, valuesForUpdate, true);

            // Passed to Update as null, so no result set for change logging is handed in.
            ResultSet? changesToLog = null;
            // Only Item2 of the returned tuple is used, and it serves as the number of changed
            // rows.
            var        lngChanged   = ansiSqlProvider.Update(owner, executionOptions, sqlExecutionStep, fieldCollection, queryObject, valuesForUpdate, changesToLog).Item2;

            // Exactly one changed row is accepted. 0 (row missing) and 2 (duplicate ids) both
            // throw, and in both cases the in-memory change has already been made.
            if (lngChanged != 1)
            {
                // N0 prints the count as a whole number with group separators, e.g. 1234 as
                // "1,234" under an English culture.
                throw new DraritixSystemException(owner
                                                 , executionOptions
                                                 , "itgendch699"
                                                 , $"Exactly one row should have updated been instead instead of {lngChanged:N0}."
                                                  );
            }

            // Raised by one only after the single-row update has succeeded, so failed attempts are
            // not counted.
            IncreaseStatistic(owner, executionOptions, sqlExecutionStep, "count-metadata-data-containers-change", 1);

            // The container id goes in the slot right after the message, whereas the table-option
            // methods put their table id one slot further on. The value text is the new postfix
            // with null shown as "", the time is taken in UTC, and the container label is
            // included.
            var logLine = new DcEventLog(owner
                                       , executionOptions
                                       , "itgendch443"
                                       , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch443_user_message")
                                       , found.Id
                                       , null
                                       , null
                                       , null
                                       , null
                                       , DateTime.UtcNow
                                       , logicalOverallViewPostfix?? ""
                                       , null
                                       , null
                                       , null
                                       , null
                                       , found.Label
                                       , null
                                       , null
                                       , null
                                       , null
                                        );

            // Registered last, so an update that throws leaves no event entry behind.
            RegisterEventLog(owner, executionOptions, sqlExecutionStep, logLine, false);
        }

        // Constant result; it is reached both after the persistent branch and when persistent is
        // false.
        return 1;
    }

    /// <summary>
    /// Sets a cached table's index facts flag in memory and optionally in the tables metadata
    /// table. The Boolean is stored as the character 'Y' or 'N'. Unlike the logical-view methods,
    /// no licence check guards this change.
    /// </summary>
    public void ChangeTableOptionIndexFactsTableFlag(GlobalState       owner
                                                   , ExecutionOptions  executionOptions
                                                   , SqlExecutionStep  sqlExecutionStep
                                                   , String            sourceDataContainerId
                                                   , IDataProvider     dataSourceProvider
                                                   , ObjectDefinition  objectDefinition
                                                   , Boolean           indexFactsTableFlag
                                                   , Boolean           persistent
                                                     )
    {
        // As in every method here, the backing database is opened before the table object is
        // looked up and before the provider is requested.
        EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep, true, true);

        // MaintainTable gets the container id, the source data provider and the object definition,
        // and returns the table object whose flag, Id and Label are used below.
        var found = MaintainTable(owner
                                     , executionOptions
                                     , sqlExecutionStep
                                     , sourceDataContainerId
                                     , dataSourceProvider
                                     , objectDefinition
                                     , false
                                      );

        // true maps to 'Y' and false to 'N'. The update value below repeats the same mapping, so
        // memory and table hold the same character.
        found.IndexFactsTableFlag = indexFactsTableFlag? 'Y' : 'N';

        // Obtained even when persistent is false, as in the other methods.
        var ansiSqlProvider = RequireBackingProvider(owner, executionOptions, sqlExecutionStep);

        // Without persistent, only the in-memory flag changes and no statistic or log entry is
        // made.
        if (persistent)
        {
            // The tables specification is shared by all four table-option methods, so they all
            // update rows of the same metadata table.
            var backingDbDefinition = DC791555_GetDcTablesTableSpecification(owner, executionOptions, sqlExecutionStep, ansiSqlProvider).GetObjectDefinition(owner, executionOptions, true);

            // Used both for the field collection and for finding the "id" column of the filter.
            var databaseColumnDefinitionsMetadata = backingDbDefinition.GetFields(owner, executionOptions, sqlExecutionStep);
            var fieldCollection = CreateEntityFieldCollection(owner, executionOptions, sqlExecutionStep, backingDbDefinition.TableName, databaseColumnDefinitionsMetadata, CC_METADATA_PRIMARY_KEY_FIELD_NAME);

            var queryObject = new QueryObject();

            // The "id" column here belongs to the tables metadata table, so the filter matches a
            // table row rather than a container row.
            var idDatabaseColumn = databaseColumnDefinitionsMetadata.GetDatabaseColumnDefinitionByColumnNameSafe(owner, executionOptions, "id", true);

            // Restricts the update to the row whose id equals the table object's Id.
            queryObject.AddFilter(owner
                                , executionOptions
                                , idDatabaseColumn
                                , CompareOperator.Equals
                                , found.Id
                                 );

            var valuesForUpdate = new ParameterList();

            // Typed "char", so the column receives the single character 'Y' or 'N', not the
            // Boolean.
            valuesForUpdate.Add(owner, executionOptions, "index_facts_table_flag", "char", indexFactsTableFlag? 'Y' : 'N', null, false, false);

            // The helper code is unique to this method, as in the other methods of this file.
            EnsureColumnsAndAddStringParameter(owner, executionOptions, sqlExecutionStep, ansiSqlProvider, fieldCollection, valuesForUpdate, "itgendch754");
            EnsureColumnsAndAddBoolParameter(owner, executionOptions, sqlExecutionStep, ansiSqlProvider, fieldCollection, valuesForUpdate, true);

            ResultSet? changesToLog = null;
            // Only Item2 is read from the tuple, as the count of changed rows.
            var        lngChanged   = ansiSqlProvider.Update(owner, executionOptions, sqlExecutionStep, fieldCollection, queryObject, valuesForUpdate, changesToLog).Item2;

            // Any count other than 1 throws after the in-memory flag was already set; the flag is
            // not reverted.
            if (lngChanged != 1)
            {
                throw new DraritixSystemException(owner
                                                 , executionOptions
                                                 , "itgendch700"
                                                 , $"Exactly one row should have updated been instead instead of {lngChanged:N0}."
                                                  );
            }

            // Shares the "count-metadata-tables-change" counter with the other table-option
            // methods.
            IncreaseStatistic(owner, executionOptions, sqlExecutionStep, "count-metadata-tables-change", 1);

            // The table id sits one slot after the message and the label further on.
            // $"{indexFactsTableFlag}" logs "True" or "False", not the stored character; for
            // example, true logs "True" while the column gets 'Y'.
            var logLine = new DcEventLog(owner
                                       , executionOptions
                                       , "itgendch377"
                                       , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch377_user_message")
                                       , null
                                       , found.Id
                                       , null
                                       , null
                                       , null
                                       , DateTime.UtcNow
                                       , $"{indexFactsTableFlag}"
                                       , null
                                       , null
                                       , null
                                       , null
                                       , null
                                       , found.Label
                                       , null
                                       , null
                                       , null
                                        );

            // Runs only after a successful single-row update.
            RegisterEventLog(owner, executionOptions, sqlExecutionStep, logLine, false);
        }
    }

    /// <summary>
    /// Counterpart of the facts-flag method for the index history flag: same lookup, same 'Y'/'N'
    /// mapping, same tables metadata table, but a different column and different codes. No licence
    /// check guards it.
    /// </summary>
    public void ChangeTableOptionIndexHistoryTableFlag(GlobalState       owner
                                                     , ExecutionOptions  executionOptions
                                                     , SqlExecutionStep  sqlExecutionStep
                                                     , String            sourceDataContainerId
                                                     , IDataProvider     dataSourceProvider
                                                     , ObjectDefinition  objectDefinition
                                                     , Boolean           indexHistoryTableFlag
                                                     , Boolean           persistent
                                                       )
    {
        // Opened before MaintainTable and RequireBackingProvider, keeping the order used
        // throughout this file.
        EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep, true, true);

        // Returns the table object that receives the flag and supplies the Id for the filter and
        // the Label for the log.
        var found = MaintainTable(owner
                                     , executionOptions
                                     , sqlExecutionStep
                                     , sourceDataContainerId
                                     , dataSourceProvider
                                     , objectDefinition
                                     , false
                                      );

        // true becomes 'Y' and false becomes 'N', matching the character written to the column
        // below.
        found.IndexHistoryTableFlag = indexHistoryTableFlag ? 'Y' : 'N';

        var ansiSqlProvider = RequireBackingProvider(owner, executionOptions, sqlExecutionStep);

        // When persistent is false, the method returns after the in-memory change and the provider
        // request.
        if (persistent)
        {
            // Uses the same tables specification as the facts-flag method, so both flags live in
            // one metadata row per table.
            var backingDbDefinition = DC791555_GetDcTablesTableSpecification(owner, executionOptions, sqlExecutionStep, ansiSqlProvider).GetObjectDefinition(owner, executionOptions, true);

            var databaseColumnDefinitionsMetadata = backingDbDefinition.GetFields(owner, executionOptions, sqlExecutionStep);
            var fieldCollection = CreateEntityFieldCollection(owner, executionOptions, sqlExecutionStep, backingDbDefinition.TableName, databaseColumnDefinitionsMetadata, CC_METADATA_PRIMARY_KEY_FIELD_NAME);

            var queryObject = new QueryObject();

            // The "id" column is looked up in the column metadata gathered just above.
            var idDatabaseColumn = databaseColumnDefinitionsMetadata.GetDatabaseColumnDefinitionByColumnNameSafe(owner, executionOptions, "id", true);

            queryObject.AddFilter(owner
                                , executionOptions
                                , idDatabaseColumn
                                , CompareOperator.Equals
                                , found.Id
                                 );

            var valuesForUpdate = new ParameterList();

            // The column "index_history_table_flag" receives the same character that was assigned
            // to the object.
            valuesForUpdate.Add(owner, executionOptions, "index_history_table_flag", "char", indexHistoryTableFlag ? 'Y' : 'N', null, false, false);

            // The values list goes through both helpers before Update, with a method-specific code
            // for the string helper.
            EnsureColumnsAndAddStringParameter(owner, executionOptions, sqlExecutionStep, ansiSqlProvider, fieldCollection, valuesForUpdate, "itgendch755");
            EnsureColumnsAndAddBoolParameter(owner, executionOptions, sqlExecutionStep, ansiSqlProvider, fieldCollection, valuesForUpdate, true);

            ResultSet? changesToLog = null;
            var        lngChanged   = ansiSqlProvider.Update(owner, executionOptions, sqlExecutionStep, fieldCollection, queryObject, valuesForUpdate, changesToLog).Item2;

            // Zero or several changed rows throw; the in-memory flag stays changed.
            if (lngChanged != 1)
            {
                throw new DraritixSystemException(owner
                                                 , executionOptions
                                                 , "itgendch701"
                                                 , $"Exactly one row should have updated been instead instead of {lngChanged:N0}."
                                                  );
            }

            // Counted under the shared tables-change counter.
            IncreaseStatistic(owner, executionOptions, sqlExecutionStep, "count-metadata-tables-change", 1);

            // Logs the Boolean as "True" or "False" together with the table id and label; the time
            // is taken in UTC.
            var logLine = new DcEventLog(owner
                                       , executionOptions
                                       , "itgendch378"
                                       , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch378_user_message")
                                       , null
                                       , found.Id
                                       , null
                                       , null
                                       , null
                                       , DateTime.UtcNow
                                       , $"{indexHistoryTableFlag}"
                                       , null
                                       , null
                                       , null
                                       , null
                                       , null
                                       , found.Label
                                       , null
                                       , null
                                       , null
                                        );

            RegisterEventLog(owner, executionOptions, sqlExecutionStep, logLine, false);
        }
    }

    /// <summary>
    /// Sets a table's logical overall view name in memory and optionally in the tables metadata
    /// table. It requires the logical-view module licence, and a null name is stored as null but
    /// logged as "".
    /// </summary>
    public void
        ChangeTableOptionLogicalOverallViewName(GlobalState       owner
                                              , ExecutionOptions  executionOptions
                                              , SqlExecutionStep  sqlExecutionStep
                                              , String            sourceDataContainerId
                                              , IDataProvider     dataSourceProvider
                                              , ObjectDefinition  objectDefinition
                                              , String            logicalOverallViewName
                                              , Boolean           persistent
                                                )
    {
        // Checked before the database is opened, so a refused call changes nothing.
        if (!LicenseUtility.IsModuleLicensed(owner
                                           , executionOptions
                                           , "DraritixSqlDCLogicalView"))
        {
            throw new DraritixLicenceException(owner
                                              , executionOptions
                                              , "itgenlic442"
                                              , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic442_user_message")
                                              , hint: ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic442_hint")
                                               );
        }

        // Opening precedes the table lookup, as everywhere in this file.
        EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep, true, true);

        // Provides the table object whose view name is replaced and whose Id and Label are used
        // below.
        var found = MaintainTable(owner
                                     , executionOptions
                                     , sqlExecutionStep
                                     , sourceDataContainerId
                                     , dataSourceProvider
                                     , objectDefinition
                                     , false
                                      );

        // The object changes before the persistent branch; a later failure does not restore the
        // previous name.
        found.LogicalViewOverallViewName = logicalOverallViewName;

        var ansiSqlProvider = RequireBackingProvider(owner, executionOptions, sqlExecutionStep);

        if (persistent)
        {
            // The view name belongs to the table row, so the tables specification is used here as
            // well.
            var backingDbDefinition = DC791555_GetDcTablesTableSpecification(owner, executionOptions, sqlExecutionStep, ansiSqlProvider).GetObjectDefinition(owner, executionOptions, true);

            var databaseColumnDefinitionsMetadata = backingDbDefinition.GetFields(owner, executionOptions, sqlExecutionStep);
            var fieldCollection = CreateEntityFieldCollection(owner, executionOptions, sqlExecutionStep, backingDbDefinition.TableName, databaseColumnDefinitionsMetadata, CC_METADATA_PRIMARY_KEY_FIELD_NAME);

            var queryObject = new QueryObject();

            var idDatabaseColumn = databaseColumnDefinitionsMetadata.GetDatabaseColumnDefinitionByColumnNameSafe(owner, executionOptions, "id", true);

            // The equality filter on "id" limits the update to this table's row.
            queryObject.AddFilter(owner
                                , executionOptions
                                , idDatabaseColumn
                                , CompareOperator.Equals
                                , found.Id
                                 );

            var valuesForUpdate = new ParameterList();

            // Column "lv_overall_view_name" of type "string" gets the raw name, so null is passed
            // on as null.
            valuesForUpdate.Add(owner, executionOptions, "lv_overall_view_name", "string", logicalOverallViewName, null, false, false);

            // Both helpers see the values list before Update, so it is written in the same
            // statement.
            EnsureColumnsAndAddStringParameter(owner, executionOptions, sqlExecutionStep, ansiSqlProvider, fieldCollection, valuesForUpdate, "itgendch756");
            EnsureColumnsAndAddBoolParameter(owner, executionOptions, sqlExecutionStep, ansiSqlProvider, fieldCollection, valuesForUpdate, true);

            ResultSet? changesToLog = null;
            var        lngChanged   = ansiSqlProvider.Update(owner, executionOptions, sqlExecutionStep, fieldCollection, queryObject, valuesForUpdate, changesToLog).Item2;

            // Only exactly one changed row passes.
            if (lngChanged != 1)
            {
                throw new DraritixSystemException(owner
                                                 , executionOptions
                                                 , "itgendch702"
                                                 , $"Exactly one row should have updated been instead instead of {lngChanged:N0}."
                                                  );
            }

            // Shares the tables-change counter.
            IncreaseStatistic(owner, executionOptions, sqlExecutionStep, "count-metadata-tables-change", 1);

            // The value text is the new name, with null shown as ""; the table id and label are
            // included.
            var logLine = new DcEventLog(owner
                                       , executionOptions
                                       , "itgendch057"
                                       , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch057_user_message")
                                       , null
                                       , found.Id
                                       , null
                                       , null
                                       , null
                                       , DateTime.UtcNow
                                       , logicalOverallViewName?? ""
                                       , null
                                       , null
                                       , null
                                       , null
                                       , null
                                       , found.Label
                                       , null
                                       , null
                                       , null
                                        );

            // Registered only when the update has affected exactly one row.
            RegisterEventLog(owner, executionOptions, sqlExecutionStep, logLine, false);
        }
    }

    /// <summary>
    /// Sets a table's partition view name prefix in memory and optionally in the tables metadata
    /// table, behind the logical-view module licence. A null prefix is stored as null but logged as
    /// "".
    /// </summary>
    public void
        ChangeTableOptionLogicalPartitionViewPrefix(GlobalState       owner
                                                  , ExecutionOptions  executionOptions
                                                  , SqlExecutionStep  sqlExecutionStep
                                                  , String            sourceDataContainerId
                                                  , IDataProvider     dataSourceProvider
                                                  , ObjectDefinition  objectDefinition
                                                  , String            logicalPartitionViewPrefix
                                                  , Boolean           persistent
                                                    )
    {
        // The licence check comes before any other step, so a refusal leaves the database
        // unopened.
        if (!LicenseUtility.IsModuleLicensed(owner
                                           , executionOptions
                                           , "DraritixSqlDCLogicalView"))
        {
            throw new DraritixLicenceException(owner
                                              , executionOptions
                                              , "itgenlic443"
                                              , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic443_user_message")
                                              , hint:((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic443_hint")
                                               );
        }

        EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep, true, true);

        // Returns the table object that takes the new prefix.
        var found = MaintainTable(owner
                                     , executionOptions
                                     , sqlExecutionStep
                                     , sourceDataContainerId
                                     , dataSourceProvider
                                     , objectDefinition
                                     , false
                                      );

        // Set before the persistent write; if that write fails, the new prefix stays on the
        // object.
        found.LogicalViewPartitionViewNamePrefix = logicalPartitionViewPrefix;

        var ansiSqlProvider = RequireBackingProvider(owner, executionOptions, sqlExecutionStep);

        if (persistent)
        {
            // Same tables specification as the other table-option methods.
            var backingDbDefinition = DC791555_GetDcTablesTableSpecification(owner, executionOptions, sqlExecutionStep, ansiSqlProvider).GetObjectDefinition(owner, executionOptions, true);

            var databaseColumnDefinitionsMetadata = backingDbDefinition.GetFields(owner, executionOptions, sqlExecutionStep);
            var fieldCollection = CreateEntityFieldCollection(owner, executionOptions, sqlExecutionStep, backingDbDefinition.TableName, databaseColumnDefinitionsMetadata, CC_METADATA_PRIMARY_KEY_FIELD_NAME);

            var queryObject = new QueryObject();

            var idDatabaseColumn = databaseColumnDefinitionsMetadata.GetDatabaseColumnDefinitionByColumnNameSafe(owner, executionOptions, "id", true);

            // Filters the update to the row whose id equals the table object's Id.
            queryObject.AddFilter(owner
                                , executionOptions
                                , idDatabaseColumn
                                , CompareOperator.Equals
                                , found.Id
                                 );

            var valuesForUpdate = new ParameterList();

            // The column name abbreviates partition as "ptn"; its value is the raw prefix.
            valuesForUpdate.Add(owner, executionOptions, "lv_ptn_view_name_prefix", "string", logicalPartitionViewPrefix, null, false, false);

            // The string helper receives this method's own code.
            EnsureColumnsAndAddStringParameter(owner, executionOptions, sqlExecutionStep, ansiSqlProvider, fieldCollection, valuesForUpdate, "itgendch757");
            EnsureColumnsAndAddBoolParameter(owner, executionOptions, sqlExecutionStep, ansiSqlProvider, fieldCollection, valuesForUpdate, true);

            ResultSet? changesToLog = null;
            var        lngChanged   = ansiSqlProvider.Update(owner, executionOptions, sqlExecutionStep, fieldCollection, queryObject, valuesForUpdate, changesToLog).Item2;

            // Throws on any count other than 1.
            if (lngChanged != 1)
            {
                throw new DraritixSystemException(owner
                                                 , executionOptions
                                                 , "itgendch703"
                                                 , $"Exactly one row should have updated been instead instead of {lngChanged:N0}."
                                                  );
            }

            // Shares the tables-change counter.
            IncreaseStatistic(owner, executionOptions, sqlExecutionStep, "count-metadata-tables-change", 1);

            // Logs the new prefix, with null shown as "", under this method's own event code.
            var logLine = new DcEventLog(owner
                                       , executionOptions
                                       , "itgendch058"
                                       , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch058_user_message")
                                       , null
                                       , found.Id
                                       , null
                                       , null
                                       , null
                                       , DateTime.UtcNow
                                       , logicalPartitionViewPrefix?? ""
                                       , null
                                       , null
                                       , null
                                       , null
                                       , null
                                       , found.Label
                                       , null
                                       , null
                                       , null
                                        );

            RegisterEventLog(owner, executionOptions, sqlExecutionStep, logLine, false);
        }
    }

    /// <summary>
    /// Sets a table's partition view name postfix in memory and optionally in the tables metadata
    /// table, behind the same logical-view licence. It pairs with the prefix method above and
    /// differs only in column, property and codes.
    /// </summary>
    public void
        ChangeTableOptionLogicalPartitionViewPostfix(GlobalState       owner
                                                   , ExecutionOptions  executionOptions
                                                   , SqlExecutionStep  sqlExecutionStep
                                                   , String            sourceDataContainerId
                                                   , IDataProvider     dataSourceProvider
                                                   , ObjectDefinition  objectDefinition
                                                   , String            logicalPartitionViewPostfix
                                                   , Boolean           persistent
                                                     )
    {
        // Checked first, with its own licence code.
        if (!LicenseUtility.IsModuleLicensed(owner
                                           , executionOptions
                                           , "DraritixSqlDCLogicalView"))
        {
            throw new DraritixLicenceException(owner
                                              , executionOptions
                                              , "itgenlic444"
                                              , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic444_user_message")
                                              , hint: ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic444_hint")
                                               );
        }

        EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep, true, true);

        // Returns the table object whose postfix is replaced.
        var found = MaintainTable(owner
                                     , executionOptions
                                     , sqlExecutionStep
                                     , sourceDataContainerId
                                     , dataSourceProvider
                                     , objectDefinition
                                     , false
                                      );

        // The in-memory change comes first and is not undone if persisting fails.
        found.LogicalViewPartitionViewNamePostfix = logicalPartitionViewPostfix;

        var ansiSqlProvider = RequireBackingProvider(owner, executionOptions, sqlExecutionStep);

        if (persistent)
        {
            // The tables specification is used, as in the prefix method.
            var backingDbDefinition = DC791555_GetDcTablesTableSpecification(owner, executionOptions, sqlExecutionStep, ansiSqlProvider).GetObjectDefinition(owner, executionOptions, true);

            var databaseColumnDefinitionsMetadata = backingDbDefinition.GetFields(owner, executionOptions, sqlExecutionStep);
            var fieldCollection = CreateEntityFieldCollection(owner, executionOptions, sqlExecutionStep, backingDbDefinition.TableName, databaseColumnDefinitionsMetadata, CC_METADATA_PRIMARY_KEY_FIELD_NAME);

            var queryObject = new QueryObject();

            var idDatabaseColumn = databaseColumnDefinitionsMetadata.GetDatabaseColumnDefinitionByColumnNameSafe(owner, executionOptions, "id", true);

            // Limits the update to this table's row by id.
            queryObject.AddFilter(owner
                                , executionOptions
                                , idDatabaseColumn
                                , CompareOperator.Equals
                                , found.Id
                                 );

            var valuesForUpdate = new ParameterList();

            // The column "lv_ptn_view_name_postfix" receives the raw postfix.
            valuesForUpdate.Add(owner, executionOptions, "lv_ptn_view_name_postfix", "string", logicalPartitionViewPostfix, null, false, false);

            EnsureColumnsAndAddStringParameter(owner, executionOptions, sqlExecutionStep, ansiSqlProvider, fieldCollection, valuesForUpdate, "itgendch758");
            EnsureColumnsAndAddBoolParameter(owner, executionOptions, sqlExecutionStep, ansiSqlProvider, fieldCollection, valuesForUpdate, true);

            ResultSet? changesToLog = null;
            var        lngChanged   = ansiSqlProvider.Update(owner, executionOptions, sqlExecutionStep, fieldCollection, queryObject, valuesForUpdate, changesToLog).Item2;

            // Exactly one changed row is required.
            if (lngChanged != 1)
            {
                throw new DraritixSystemException(owner
                                                 , executionOptions
                                                 , "itgendch704"
                                                 , $"Exactly one row should have updated been instead instead of {lngChanged:N0}."
                                                  );
            }

            // Shares the tables-change counter.
            IncreaseStatistic(owner, executionOptions, sqlExecutionStep, "count-metadata-tables-change", 1);

            // Logs the postfix, with null shown as "", together with the table id and label.
            var logLine = new DcEventLog(owner
                                       , executionOptions
                                       , "itgendch059"
                                       , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch059_user_message")
                                       , null
                                       , found.Id
                                       , null
                                       , null
                                       , null
                                       , DateTime.UtcNow
                                       , logicalPartitionViewPostfix?? ""
                                       , null
                                       , null
                                       , null
                                       , null
                                       , null
                                       , found.Label
                                       , null
                                       , null
                                       , null
                                        );

            RegisterEventLog(owner, executionOptions, sqlExecutionStep, logLine, false);
        }
    }

    /// <summary>
    /// Changes the global seconds-before-obsolete setting through its setter and, when persistent,
    /// writes the defaulted setting to the settings metadata table. It requires IsDataCacheAllowed
    /// rather than a module licence.
    /// </summary>
    public void ChangeSettingsSecondsBeforeObsoleteInDatabase(GlobalState       owner
                                                            , ExecutionOptions  executionOptions
                                                            , SqlExecutionStep  sqlExecutionStep
                                                            , decimal?          seconds
                                                            , bool              persistent
                                                             )
    {
        // Evaluated before the database is opened, so a refusal changes neither the setting nor
        // the table.
        if (!IsDataCacheAllowed(owner, executionOptions))
        {
            // FormatSafe fills this provider's name into the translated message.
            throw new DraritixLicenceException(owner
                                              , executionOptions
                                              , "itgenlic439"
                                              , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic439_user_message_par1").FormatSafe(ProviderName)
                                              , hint: ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic439_hint")
                                               );
        }

        // Runs before the local setter, so the database is open by the time the setting changes.
        EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep, true, true);

        // Update the local object.

        SetSettingsSecondsBeforeObsolete(owner, executionOptions, seconds);

        // The setter above has already changed the local setting, so a failure from here on leaves
        // it changed.
        var ansiSqlProvider = RequireBackingProvider(owner, executionOptions, sqlExecutionStep);

        if (persistent)
        {
            // Uses the settings table specification; fields are read inline because no "id" column
            // lookup is needed.
            var backingDbDefinition = DC8E03CF_GetDcSettingsTableSpecification(owner, executionOptions, sqlExecutionStep, ansiSqlProvider).GetObjectDefinition(owner, executionOptions, true);
            var fieldCollection = CreateEntityFieldCollection(owner, executionOptions, sqlExecutionStep, backingDbDefinition.TableName, backingDbDefinition.GetFields(owner, executionOptions, sqlExecutionStep), CC_METADATA_PRIMARY_KEY_FIELD_NAME);

            // No filter is added, unlike the table and container methods, so the update is not
            // narrowed to an id; the row-count check below still demands exactly one changed row.
            var queryObject = new QueryObject();

            var valuesForUpdate = new ParameterList();

            // Writes SettingsSecondsBeforeObsoleteDefaulted, read after the setter ran, not the
            // raw seconds argument. The setter must therefore run first; a null seconds value is
            // persisted as whatever that property yields, while the log records "".
            valuesForUpdate.Add(owner, executionOptions, "sec_before_obsolete", "decimal", SettingsSecondsBeforeObsoleteDefaulted, null, false, false);

            // The values list passes through both helpers with this method's code before Update.
            EnsureColumnsAndAddStringParameter(owner, executionOptions, sqlExecutionStep, ansiSqlProvider, fieldCollection, valuesForUpdate, "itgendch759");
            EnsureColumnsAndAddBoolParameter(owner, executionOptions, sqlExecutionStep, ansiSqlProvider, fieldCollection, valuesForUpdate, true);

            ResultSet? changesToLog = null;
            // Item2 counts every row the unfiltered update changed.
            var        lngChanged   = ansiSqlProvider.Update(owner, executionOptions, sqlExecutionStep, fieldCollection, queryObject, valuesForUpdate, changesToLog).Item2;

            // Passes only if exactly one row was changed.
            if (lngChanged != 1)
            {
                throw new DraritixSystemException(owner
                                                 , executionOptions
                                                 , "itgendch705"
                                                 , $"Exactly one row should have updated been instead instead of {lngChanged:N0}."
                                                  );
            }

            // Counted under "count-metadata-tables-change", not the settings counter that the
            // droppable method uses.
            IncreaseStatistic(owner, executionOptions, sqlExecutionStep, "count-metadata-tables-change", 1);

            // No container or table id and no label, only the raw seconds as text: $"{seconds}"
            // gives "" for null and "30" for 30.
            var logLine = new DcEventLog(owner
                                       , executionOptions
                                       , "itgendch054"
                                       , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch054_user_message")
                                       , null
                                       , null
                                       , null
                                       , null
                                       , null
                                       , DateTime.UtcNow
                                       , $"{seconds}"
                                       , null
                                       , null
                                       , null
                                       , null
                                       , null
                                       , null
                                       , null
                                       , null
                                       , null
                                        );

            RegisterEventLog(owner, executionOptions, sqlExecutionStep, logLine, false);
        }
    }

    /// <summary>
    /// Reports whether the "DataCache" provider is allowed. Both settings methods use it as their
    /// gate before any change.
    /// </summary>
    public bool IsDataCacheAllowed(GlobalState       owner
                                 , ExecutionOptions  executionOptions
                                  )
    {
        // Only an explicit true passes; comparing with true turns any other answer, including null
        // if the lookup can return one, into false.
        return KnownProviders.GetPropertyIsAllowed(owner, executionOptions, "DataCache") == true;
    }

    /// <summary>
    /// Changes the global seconds-before-droppable setting through its setter and, when persistent,
    /// writes the defaulted setting to the settings metadata table. It has the same structure as
    /// the obsolete method.
    /// </summary>
    public void ChangeSettingsSecondsBeforeDroppableInDatabase(GlobalState       owner
                                                             , ExecutionOptions  executionOptions
                                                             , SqlExecutionStep  sqlExecutionStep
                                                             , decimal?          seconds
                                                             , bool              persistent
                                                              )
    {
        // Same gate as the obsolete method, with its own licence code.
        if (!IsDataCacheAllowed(owner, executionOptions))
        {
            // The translated message receives the provider name through FormatSafe.
            throw new DraritixLicenceException(owner
                                              , executionOptions
                                              , "itgenlic771"
                                              , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic771_user_message_par1").FormatSafe(ProviderName)
                                              , hint: ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic771_hint")
                                               );
        }

        // Opened before the local setter, as in the obsolete method.
        EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep, true, true);

        // Update the local object.

        SetSettingsSecondsBeforeDroppable(owner, executionOptions, seconds);

        // By now the local setting has already changed, whatever happens in the persistent branch.
        var ansiSqlProvider = RequireBackingProvider(owner, executionOptions, sqlExecutionStep);

        if (persistent)
        {
            // Uses the settings table specification and reads its fields inline.
            var backingDbDefinition = DC8E03CF_GetDcSettingsTableSpecification(owner, executionOptions, sqlExecutionStep, ansiSqlProvider).GetObjectDefinition(owner, executionOptions, true);
            var fieldCollection = CreateEntityFieldCollection(owner, executionOptions, sqlExecutionStep, backingDbDefinition.TableName, backingDbDefinition.GetFields(owner, executionOptions, sqlExecutionStep), CC_METADATA_PRIMARY_KEY_FIELD_NAME);

            // No filter is set, so the update is not narrowed to an id.
            var queryObject = new QueryObject();

            var valuesForUpdate = new ParameterList();

            // Writes SecondsBeforeDroppableDefaulted, read after the setter ran, so the setter
            // must come first; a null argument is persisted as that property's value.
            valuesForUpdate.Add(owner, executionOptions, "sec_before_droppable", "decimal", SecondsBeforeDroppableDefaulted, null, false, false);

            // The string helper gets this method's code before Update runs.
            EnsureColumnsAndAddStringParameter(owner, executionOptions, sqlExecutionStep, ansiSqlProvider, fieldCollection, valuesForUpdate, "itgendch760");
            EnsureColumnsAndAddBoolParameter(owner, executionOptions, sqlExecutionStep, ansiSqlProvider, fieldCollection, valuesForUpdate, true);

            ResultSet? changesToLog = null;
            var        lngChanged   = ansiSqlProvider.Update(owner, executionOptions, sqlExecutionStep, fieldCollection, queryObject, valuesForUpdate, changesToLog).Item2;

            // Accepts exactly one changed row in the settings table.
            if (lngChanged != 1)
            {
                throw new DraritixSystemException(owner
                                                 , executionOptions
                                                 , "itgendch706"
                                                 , $"Exactly one row should have updated been instead instead of {lngChanged:N0}."
                                                  );
            }

            // Counted under the settings counter "count-metadata-settings-change".
            IncreaseStatistic(owner, executionOptions, sqlExecutionStep, "count-metadata-settings-change", 1);

            // Logs only the raw seconds as text, e.g. "" for null.
            var logLine = new DcEventLog(owner
                                       , executionOptions
                                       , "itgendch053"
                                       , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch053_user_message")
                                       , null
                                       , null
                                       , null
                                       , null
                                       , null
                                       , DateTime.UtcNow
                                       , $"{seconds}"
                                       , null
                                       , null
                                       , null
                                       , null
                                       , null
                                       , null
                                       , null
                                       , null
                                       , null
                                        );

            // Registered only after the single-row check has passed.
            RegisterEventLog(owner, executionOptions, sqlExecutionStep, logLine, false);
        }
    }
}
