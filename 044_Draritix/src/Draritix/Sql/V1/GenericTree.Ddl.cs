/*
 * Turns the parse tree of one DDL statement into prepared statement state. OnPrepare tests which
 * statement rule the parser matched, in a fixed order: create table, drop table, create or drop
 * index, alter persistent cache, alter data dictionary, then alter session. The first rule that is
 * present decides the Action, and where there is one, the SubAction. It also copies table
 * identity, option values and still-unevaluated expression nodes onto the tree's own fields and
 * properties. Along the way it raises errors for a missing table name, duplicate index columns, a
 * missing data container alias on a distributed database, an unlicensed feature or an unsupported
 * variant, and it returns the same instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Antlr4.Runtime.Tree;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers;
using Draritix.Data.Providers.DataCache;
using Draritix.Sql;
using Draritix.Sql.V1;

namespace Draritix.Sql.V1
{
    /// <summary>
    /// Abstract syntax tree (AST) element of a Data Definition Language statement.
    /// </summary>
    partial class DdlStatementTree
        : StatementTree<DraritixSQL.DdlStatementContext>
    {
        /// <inheritdoc />
        protected override StatementTree<DraritixSQL.DdlStatementContext> OnPrepare(
            Basics.GlobalState         owner,
            Basics.ExecutionOptions    executionOptions,
            Basics.SqlExecutionStep    sqlExecutionStep,
            DraritixSQL.DdlStatementContext                context)
        {
            // ANTLR generated accessors return null when the child rule was not matched, so a
            // non-null check is how the kind of statement is detected; the order of the tests
            // decides which branch wins.
            if (context.createTableStatement() != null)
            {
                // CREATE TABLE is the only branch that reads a batch size clause; the other table
                // and index branches set MaxBatchSizeRowsExpression to null explicitly.
                Action = DdlActions.CreateTable;

                // The labelled batchsize node is stored as a parse-tree node, not as a number, so
                // evaluation is left for later; an ANTLR label is null when the optional clause
                // was not written.
                MaxBatchSizeRowsExpression = context.createTableStatement().batchsize;

                var createTableStatement = context.createTableStatement();

                // The create-or-replace mode comes from two optional clauses, OR REPLACE and IF
                // NOT EXISTS. Both contexts are handed over as they are, and either may be null
                // when absent, so GetCreateOrReplaceAction alone decides how the combination maps
                // to a CreateOrReplaceAction value.
                CreateOrReplaceAction =
                    TransformToExpression
                        .GetCreateOrReplaceAction(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            createTableStatement.createOrReplace(),
                            createTableStatement.ifNotExists());
                // A temporary table is recognised purely by the presence of the TEMPORARY token;
                // without it the flag is false.
                CreateTableTemporary = createTableStatement.TEMPORARY() != null;

                // The table spec holds both the (possibly qualified) table identifier and the
                // optional distributed alias directive, and both are needed to parse the five
                // identity values in one call.
                var tableSpec = createTableStatement.tableSpec();

                (var catalogName,
                    var schemaName,
                    var tableName,
                    var fullTableName,
                    var dataContainerAlias) =
                        TransformToExpression.ParseFullTableIdentifier(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            Manager,
                            tableSpec.fullTableIdentifier(),
                            tableSpec.distributedAliasDirective());

                // The parsed tuple is copied onto the instance properties before any check,
                // because the checks below read the properties (TableName, DataContainerAlias,
                // FullTableName), not the locals.
                CatalogName = catalogName;
                SchemaName  = schemaName;
                TableName   = tableName;

                FullTableName      = fullTableName;
                DataContainerAlias = dataContainerAlias;

                // IsNullOrEmpty treats a null name and an empty name alike. This is reported as a
                // DraritixSystemException, whereas the alias problem further down is a
                // ValidationException with translated texts.
                if (string.IsNullOrEmpty(TableName))
                {
                    throw new
                        DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgensql112",
                            "Table name is missing.");
                }

                // selectStatement keeps the CREATE TABLE ... AS SELECT node when a query is
                // attached, and is null otherwise. createTableArgumentList likewise keeps the
                // argument list node or null. Neither is evaluated here.
                selectStatement            = createTableStatement.selectStatement();
                createTableArgumentList = createTableStatement.createTableArgumentList();

                // On a distributed database a table must name its data container alias; on a
                // non-distributed database an empty alias is accepted. Because of short-circuit
                // evaluation, GetIsDistributedDatabase is only asked when no alias was given.
                if (string.IsNullOrEmpty(DataContainerAlias) &&
                      Manager.GetIsDistributedDatabase(owner, executionOptions))
                {
                    // The hint lists the aliases the user could have written: the keys of the
                    // active data containers, kept in the preference order the manager returns,
                    // with empty keys removed and the rest joined by a comma and a space. For keys
                    // "eu", "", "us" the text is "eu, us".
                    var availableAliasesSorted =
                        string.Join(", ",
                            Manager
                                .GetActiveDataContainersWithAliasSortedByPreference(owner, executionOptions, sqlExecutionStep)
                                .Select(x => x.Key)
                                .Where(x => !string.IsNullOrEmpty(x)));

                    // The hint template receives two arguments in this order, the full table name
                    // and then the sorted alias list; the user message takes no arguments.
                    throw
                        new ValidationException(
                            owner,
                            executionOptions,
                            "itgendid207",
                            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did207_user_message"),
                            Helpers.Translations
                                .GetTranslationOfKey(
                                    owner,
                                    executionOptions,
                                    "fenladex_sql_did207_hint_par2")
                                .FormatSafe(
                                    FullTableName,
                                    availableAliasesSorted));
                }
            }
            else if (context.dropTableStatement() != null)
            {
                // DROP TABLE has no batch size clause and no create-or-replace choice, so both are
                // set to fixed values; CreateStrict fills the property so it never keeps a value
                // from an earlier use of this instance.
                Action = DdlActions.DropTable;

                MaxBatchSizeRowsExpression = null;

                CreateOrReplaceAction = CreateOrReplaceAction.CreateStrict;

                // The drop statement and its table spec are read once into locals and then parsed
                // with the same ParseFullTableIdentifier call as CREATE TABLE, so both statements
                // resolve table names the same way.
                var dropTableStatement = context.dropTableStatement();
                var tableSpec          = dropTableStatement.tableSpec();

                (var catalogName,
                    var schemaName,
                    var tableName,
                    var fullTableName,
                    var dataContainerAlias) =
                        TransformToExpression.ParseFullTableIdentifier(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            Manager,
                            tableSpec.fullTableIdentifier(),
                            tableSpec.distributedAliasDirective());

                // The identity values go to the properties before the name and alias checks, which
                // read the properties.
                CatalogName = catalogName;
                SchemaName  = schemaName;
                TableName   = tableName;

                FullTableName      = fullTableName;
                DataContainerAlias = dataContainerAlias;

                // IF EXISTS becomes DropOnlyIfExists; the DROP INDEX branch writes the same
                // property, so its meaning depends on Action.
                DropOnlyIfExists = dropTableStatement.ifExists() != null;

                // Same missing-name rule as CREATE TABLE: a null or empty TableName stops
                // preparation before the alias check can run.
                if (string.IsNullOrEmpty(TableName))
                {
                    throw new
                        DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgensql113",
                            "Table name is missing.");
                }

                // A dropped table has no query, so selectStatement is cleared.
                selectStatement = null;

                // Same distributed-database rule as CREATE TABLE: without an alias on a
                // distributed database the statement is rejected with the list of active aliases
                // in the hint.
                if (string.IsNullOrEmpty(DataContainerAlias) &&
                      Manager.GetIsDistributedDatabase(owner, executionOptions))
                {
                    var availableAliasesSorted =
                        string.Join(", ",
                            Manager
                                .GetActiveDataContainersWithAliasSortedByPreference(owner, executionOptions, sqlExecutionStep)
                                .Select(x => x.Key)
                                .Where(x => !string.IsNullOrEmpty(x)));

                    throw
                        new ValidationException(
                            owner,
                            executionOptions,
                            "itgendid208",
                            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did208_user_message"),
                            Helpers.Translations
                                .GetTranslationOfKey(
                                    owner,
                                    executionOptions,
                                    "fenladex_sql_did208_hint_par2")
                                .FormatSafe(
                                    FullTableName,
                                    availableAliasesSorted));
                }
            }
            else if (context.createIndexStatement() != null ||
                     context.dropIndexStatement() != null)
            {
                // Both accessors are read. The branch condition guarantees that at least one is
                // non-null, and the create statement takes precedence whenever it is present.
                var createIndexStatement = context.createIndexStatement();
                var dropIndexStatement   = context.dropIndexStatement();

                // When createIndexStatement is null, the outer condition implies
                // dropIndexStatement is non-null, so DropIndex is a sound choice.
                Action = createIndexStatement != null ? DdlActions.CreateIndex : DdlActions.DropIndex;

                // Index statements use no batch size, no create-or-replace choice and no query, so
                // these three are set to fixed values before any parsing can throw.
                MaxBatchSizeRowsExpression = null;

                CreateOrReplaceAction = CreateOrReplaceAction.CreateStrict;

                selectStatement = null;

                // The table spec comes from whichever index statement is present, using the same
                // non-null reasoning as the Action choice just above.
                var tableSpec = createIndexStatement != null ? createIndexStatement.tableSpec() : dropIndexStatement.tableSpec();

                (var catalogName,
                    var schemaName,
                    var tableName,
                    var fullTableName,
                    var dataContainerAlias) =
                        TransformToExpression.ParseFullTableIdentifier(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            Manager,
                            tableSpec.fullTableIdentifier(),
                            tableSpec.distributedAliasDirective());

                // The five identity values are copied to the properties for the same reason as in
                // the table branches: the checks below read the properties.
                CatalogName = catalogName;
                SchemaName  = schemaName;
                TableName   = tableName;

                FullTableName      = fullTableName;
                DataContainerAlias = dataContainerAlias;

                // An index needs a table name just like the table statements do; the check runs
                // before any index column is looked at.
                if (string.IsNullOrEmpty(TableName))
                {
                    throw new
                        DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgensql113",
                            "Table name is missing.");
                }

                // CREATE INDEX builds a full index specification; DROP INDEX only needs the index
                // name and the IF EXISTS flag.
                if (createIndexStatement != null)
                {
                    // The index name node is resolved to plain text first, because it appears in
                    // the duplicate-column error message and in the specification.
                    var indexName =
                        TransformToExpression
                            .GetNameFromIdentifier(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                createIndexStatement.indexName);

                    // The UNIQUE token alone decides the uniqueness flag that is passed to the
                    // IndexSpecification constructor.
                    var indexToCreate = new IndexSpecification(owner, executionOptions, indexName, createIndexStatement.UNIQUE() != null);

                    // Columns are visited in the order they were written, and that order is kept
                    // in Columns, so (b, a) gives a different specification than (a, b).
                    foreach (var indexColumnContext in createIndexStatement.indexColumnList().indexColumn())
                    {
                        // Each column node is resolved with the same GetNameFromIdentifier helper
                        // as the index name.
                        var columnName =
                            TransformToExpression
                                .GetNameFromIdentifier(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    indexColumnContext.columnName);

                        // Duplicates are detected case-insensitively with ordinal comparison, so
                        // "Id" followed by "ID" throws, naming the column as resolved and the
                        // index. The check runs before the add, so Columns never holds the same
                        // name twice.
                        if (indexToCreate.Columns.Contains(columnName, StringComparer.OrdinalIgnoreCase))
                        {
                            throw
                                new ValidationException(
                                    owner,
                                    executionOptions,
                                    "itgenisr099",
                                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_isr099_user_message_par2")
                                        .FormatSafe(
                                            columnName,
                                            indexName));
                        }

                        // Adding after the duplicate test keeps Columns free of repeats, whatever
                        // the case of the names.
                        indexToCreate.Columns.Add(columnName);

                        // Sort direction is recorded separately: a column with DESC is added to
                        // DescendingColumns as well, and any column missing from that list was
                        // written without DESC. For (a, b DESC) this gives Columns [a, b] and
                        // DescendingColumns [b].
                        if (indexColumnContext.desc() != null)
                        {
                            indexToCreate.DescendingColumns.Add(columnName);
                        }
                    }

                    // The specification is published only after every column passed the duplicate
                    // test, so a thrown duplicate error leaves IndexToCreate untouched by this
                    // call.
                    IndexToCreate             = indexToCreate;
                    // IF NOT EXISTS turns into a flag stored next to the specification.
                    CreateIndexOnlyIfNotExists = createIndexStatement.ifNotExists() != null;
                }
                else
                {
                    // DROP INDEX keeps only the resolved index name; no columns are read.
                    IndexToDrop = 
                        TransformToExpression
                            .GetNameFromIdentifier(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                dropIndexStatement.indexName);

                    // The same DropOnlyIfExists property as DROP TABLE is used, set from the index
                    // statement's IF EXISTS clause.
                    DropOnlyIfExists = dropIndexStatement.ifExists() != null;
                }

                // The alias check runs after the index columns are parsed, so a duplicate-column
                // error is reported before a missing-alias error.
                if (string.IsNullOrEmpty(DataContainerAlias) &&
                      Manager.GetIsDistributedDatabase(owner, executionOptions))
                {
                    var availableAliasesSorted =
                        string.Join(", ",
                            Manager
                                .GetActiveDataContainersWithAliasSortedByPreference(owner, executionOptions, sqlExecutionStep)
                                .Select(x => x.Key)
                                .Where(x => !string.IsNullOrEmpty(x)));

                    throw
                        new ValidationException(
                            owner,
                            executionOptions,
                            "itgendid208",
                            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did208_user_message"),
                            Helpers.Translations
                                .GetTranslationOfKey(
                                    owner,
                                    executionOptions,
                                    "fenladex_sql_did208_hint_par2")
                                .FormatSafe(
                                    FullTableName,
                                    availableAliasesSorted));
                }
            }
            else if (context.alterPersistentCacheStatement() != null)
            {
                // The alter persistent cache statement has many sub-statements (set, refresh,
                // webhooks, load, table refresh, partition refresh, drop, download, purge). Each
                // one chooses a SubAction, and a shared alias check follows after the chain.
                var alterPersistentCache = context.alterPersistentCacheStatement();

                Action = DdlActions.AlterPersistentCache;

                // The batch size and create-or-replace properties get fixed values, since no
                // persistent cache sub-statement reads them.
                MaxBatchSizeRowsExpression = null;

                CreateOrReplaceAction = CreateOrReplaceAction.CreateStrict;

                // The SET form carries exactly the option the grammar matched. The labels and
                // accessors are tested in sequence, and the first one present decides the
                // SubAction and the single field that receives the value.
                if (alterPersistentCache.alterPersistentCacheSetStatement() != null)
                {
                    var alterPersistentCacheSetStatement = alterPersistentCache.alterPersistentCacheSetStatement();

                    // Cache-wide settings have no table, so the table identity is cleared.
                    // FullTableName is then derived from the three null parts via
                    // GetFullTableName, and that result is what the final alias check of this
                    // block reads.
                    if (alterPersistentCacheSetStatement.freshSeconds != null)
                    {
                        CatalogName = null;
                        SchemaName  = null;
                        TableName   = null;
                        FullTableName =
                            TransformToExpression
                                .GetFullTableName(
                                    CatalogName,
                                    SchemaName,
                                    TableName);

                        DataContainerAlias = null;

                        selectStatement = null;

                        SubAction = DdlSubActions.AlterPersistentCacheSetFreshSeconds;

                        // The numeric literal node is converted with the same
                        // Coerce.ConvertToInt32 call, with Manager passed along, that the other
                        // integer settings in this chain use.
                        var numericConstant = alterPersistentCacheSetStatement.freshSeconds;

                        persistentCacheFreshSeconds =
                            Coerce
                                .ConvertToInt32(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    Manager,
                                    numericConstant);
                    }
                    else if (alterPersistentCacheSetStatement.recycleBinSeconds != null)
                    {
                        // Same cache-wide pattern as the freshness setting: the identity is
                        // cleared and FullTableName is derived from the null parts before the
                        // seconds value is converted.
                        CatalogName = null;
                        SchemaName  = null;
                        TableName   = null;
                        FullTableName =
                            TransformToExpression
                                .GetFullTableName(
                                    CatalogName,
                                    SchemaName,
                                    TableName);

                        DataContainerAlias = null;

                        selectStatement = null;

                        SubAction = DdlSubActions.AlterPersistentCacheSetRecycleBinSeconds;

                        var numericConstant = alterPersistentCacheSetStatement.recycleBinSeconds;

                        persistentCacheRecycleBinSeconds =
                            Coerce
                                .ConvertToInt32(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    Manager,
                                    numericConstant);
                    }
                    else if (alterPersistentCacheSetStatement.retentionForwardedIncomingMessagesSeconds != null)
                    {
                        // Here FullTableName is set to null directly instead of being derived. A
                        // null FullTableName makes the final alias check of this block skip,
                        // because it requires a non-empty table name.
                        CatalogName = null;
                        SchemaName  = null;
                        TableName   = null;
                        FullTableName = null;

                        DataContainerAlias = null;

                        selectStatement = null;

                        SubAction = DdlSubActions.AlterPersistentCacheSetRetentionForwardedIncomingMessagesSeconds;

                        var numericConstant = alterPersistentCacheSetStatement.retentionForwardedIncomingMessagesSeconds;

                        // The value is stored as a 32-bit integer; its unit is whatever the
                        // SubAction handler reads it as, and it is only set in this branch.
                        persistentCacheRetentionForwardedIncomingMessagesSeconds =
                            Coerce
                                .ConvertToInt32(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    Manager,
                                    numericConstant);
                    }
                    else if (alterPersistentCacheSetStatement.metadataRecycleBinSeconds != null)
                    {
                        // Cleared identity with a derived FullTableName again, followed by an
                        // Int32 conversion, as in the freshness and recycle bin branches.
                        CatalogName = null;
                        SchemaName  = null;
                        TableName   = null;
                        FullTableName =
                            TransformToExpression
                                .GetFullTableName(
                                    CatalogName,
                                    SchemaName,
                                    TableName);

                        DataContainerAlias = null;

                        selectStatement = null;

                        SubAction = DdlSubActions.AlterPersistentCacheSetMetadataRecycleBinSeconds;

                        var numericConstant = alterPersistentCacheSetStatement.metadataRecycleBinSeconds;

                        persistentCacheMetadataRecycleBinSeconds =
                            Coerce
                                .ConvertToInt32(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    Manager,
                                    numericConstant);
                    }
                    else if (alterPersistentCacheSetStatement.token != null)
                    {
                        // The token setting is converted as a string, not a number, and lands in
                        // the persistentCache field.
                        CatalogName = null;
                        SchemaName  = null;
                        TableName   = null;
                        FullTableName =
                            TransformToExpression
                                .GetFullTableName(
                                    CatalogName,
                                    SchemaName,
                                    TableName);

                        DataContainerAlias = null;

                        selectStatement = null;

                        SubAction = DdlSubActions.AlterPersistentCacheSetToken;

                        var stringConstant = alterPersistentCacheSetStatement.token;

                        persistentCache =
                            Coerce
                                .ConvertToString(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    stringConstant);
                    }
                    else if (alterPersistentCacheSetStatement.dataModelVersion != null)
                    {
                        // From here on, each cache-wide SET branch sets FullTableName to null
                        // directly, which keeps the final alias check from firing for these
                        // settings.
                        CatalogName = null;
                        SchemaName  = null;
                        TableName   = null;
                        FullTableName = null;
                        DataContainerAlias = null;

                        selectStatement = null;

                        SubAction = DdlSubActions.AlterPersistentCacheSetDataModelVersion;

                        var numericConstant = alterPersistentCacheSetStatement.dataModelVersion;

                        // The data model version is an Int32 taken from the numeric constant node.
                        dataModelVersion =
                            Coerce
                                .ConvertToInt32(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    Manager,
                                    numericConstant);
                    }
                    else if (alterPersistentCacheSetStatement.overallViewNamePrefix != null)
                    {
                        // The four view name prefix and postfix settings each convert their string
                        // constant into a dedicated field. The SubAction tells them apart, and so
                        // does the data container options variant further down, which writes to
                        // the same two overall view fields.
                        CatalogName = null;
                        SchemaName  = null;
                        TableName   = null;
                        FullTableName = null;
                        DataContainerAlias = null;

                        selectStatement = null;

                        SubAction = DdlSubActions.AlterPersistentCacheSetOverallViewNamePrefix;

                        overallViewNamePrefix =
                            Coerce
                                .ConvertToString(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    alterPersistentCacheSetStatement.overallViewNamePrefix);
                    }
                    else if (alterPersistentCacheSetStatement.overallViewNamePostfix != null)
                    {
                        // Overall view postfix: cleared identity, then a string conversion into
                        // overallViewNamePostfix.
                        CatalogName = null;
                        SchemaName  = null;
                        TableName   = null;
                        FullTableName = null;
                        DataContainerAlias = null;

                        selectStatement = null;

                        SubAction = DdlSubActions.AlterPersistentCacheSetOverallViewNamePostfix;

                        overallViewNamePostfix =
                            Coerce
                                .ConvertToString(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    alterPersistentCacheSetStatement.overallViewNamePostfix);
                    }
                    else if (alterPersistentCacheSetStatement.partitionViewNamePrefix != null)
                    {
                        // Partition view prefix: cleared identity, then a string conversion into
                        // partitionViewNamePrefix.
                        CatalogName = null;
                        SchemaName  = null;
                        TableName   = null;
                        FullTableName = null;
                        DataContainerAlias = null;

                        selectStatement = null;

                        SubAction = DdlSubActions.AlterPersistentCacheSetPartitionViewNamePrefix;

                        partitionViewNamePrefix =
                            Coerce
                                .ConvertToString(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    alterPersistentCacheSetStatement.partitionViewNamePrefix);
                    }
                    else if (alterPersistentCacheSetStatement.partitionViewNamePostfix != null)
                    {
                        // Partition view postfix: cleared identity, then a string conversion into
                        // partitionViewNamePostfix.
                        CatalogName = null;
                        SchemaName  = null;
                        TableName   = null;
                        FullTableName = null;
                        DataContainerAlias = null;

                        selectStatement = null;

                        SubAction = DdlSubActions.AlterPersistentCacheSetPartitionViewNamePostfix;

                        partitionViewNamePostfix =
                            Coerce
                                .ConvertToString(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    alterPersistentCacheSetStatement.partitionViewNamePostfix);
                    }
                    else if (alterPersistentCacheSetStatement.maintainOverallView != null)
                    {
                        // Boolean cache-wide settings collapse a null conversion result to false
                        // through ?? false, so for example a NULL literal turns the feature off
                        // rather than leaving the field empty.
                        CatalogName = null;
                        SchemaName  = null;
                        TableName   = null;
                        FullTableName = null;
                        DataContainerAlias = null;

                        selectStatement = null;

                        SubAction = DdlSubActions.AlterPersistentCacheSetMaintainOverallView;

                        maintainOverallView =
                            Coerce
                                .ConvertToBoolean(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    alterPersistentCacheSetStatement.maintainOverallView) ?? false;
                    }
                    else if (alterPersistentCacheSetStatement.indexFactsTables != null)
                    {
                        // Same boolean rule for the index setting on facts tables: a missing or
                        // null value becomes false.
                        CatalogName = null;
                        SchemaName  = null;
                        TableName   = null;
                        FullTableName = null;
                        DataContainerAlias = null;

                        selectStatement = null;

                        SubAction = DdlSubActions.AlterPersistentCacheSetIndexFactsTables;

                        indexFactsTables =
                            Coerce
                                .ConvertToBoolean(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    alterPersistentCacheSetStatement.indexFactsTables) ?? false;
                    }
                    else if (alterPersistentCacheSetStatement.indexHistoryTables != null)
                    {
                        // Same boolean rule for the index setting on history tables.
                        CatalogName = null;
                        SchemaName  = null;
                        TableName   = null;
                        FullTableName = null;
                        DataContainerAlias = null;
    
                        selectStatement = null;
    
                        SubAction = DdlSubActions.AlterPersistentCacheSetIndexHistoryTables;
    
                        indexHistoryTables =
                            Coerce
                               .ConvertToBoolean(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    alterPersistentCacheSetStatement.indexHistoryTables) ?? false;
                    }
                    else if (alterPersistentCacheSetStatement.maintainPartitionView != null)
                    {
                        // Same boolean rule for maintaining the partition view.
                        CatalogName = null;
                        SchemaName  = null;
                        TableName   = null;
                        FullTableName = null;
                        DataContainerAlias = null;

                        selectStatement = null;

                        SubAction = DdlSubActions.AlterPersistentCacheSetMaintainPartitionView;

                        maintainPartitionView =
                            Coerce
                                .ConvertToBoolean(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    alterPersistentCacheSetStatement.maintainPartitionView) ?? false;
                    }
                    else if (alterPersistentCacheSetStatement.loadMyMessages != null)
                    {
                        // Same boolean rule for loading own messages: null becomes false.
                        CatalogName = null;
                        SchemaName  = null;
                        TableName   = null;
                        FullTableName = null;
                        DataContainerAlias = null;

                        selectStatement = null;

                        SubAction = DdlSubActions.AlterPersistentCacheSetLoadMyMessages;

                        loadMyMessages =
                            Coerce
                                .ConvertToBoolean(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    alterPersistentCacheSetStatement.loadMyMessages) ?? false;
                    }
                    else if (alterPersistentCacheSetStatement.AUTO() != null)
                    {
                        // The AUTO form has no value to convert; choosing the SubAction is all it
                        // records, after the table identity is cleared.
                        CatalogName = null;
                        SchemaName  = null;
                        TableName   = null;
                        FullTableName = null;
                        DataContainerAlias = null;

                        selectStatement = null;

                        SubAction = DdlSubActions.AlterPersistentCacheSetAutoUpgradeOnce;
                    }
                    else if (alterPersistentCacheSetStatement.alterPersistentCacheSetTableOptions() != null)
                    {
                        // Table-level options target one table, so the identity is parsed straight
                        // into the properties by tuple deconstruction, without locals. The alias
                        // then comes from the table spec and is subject to the final alias check
                        // of this block.
                        var alterPersistentCacheSetTableOptionsStatement = alterPersistentCacheSetStatement.alterPersistentCacheSetTableOptions();

                        var tableSpec = alterPersistentCacheSetTableOptionsStatement.tableSpec();

                        (CatalogName, SchemaName, TableName, FullTableName, DataContainerAlias) =
                            TransformToExpression.ParseFullTableIdentifier(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                Manager,
                                tableSpec.fullTableIdentifier(),
                                tableSpec.distributedAliasDirective());

                        // Unlike the cache-wide booleans, the table-level booleans carry no ??
                        // false, so a null conversion result is stored as it is and can mean "not
                        // set" for that table.
                        if (alterPersistentCacheSetTableOptionsStatement.maintainOverallView != null)
                        {
                            SubAction = DdlSubActions.AlterPersistentCacheSetTableOptionLogicalOverallViewMaintain;

                            alterPersistentCacheSetTableOptionLogicalOverallViewMaintain =
                                Coerce.ConvertToBoolean(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    alterPersistentCacheSetTableOptionsStatement.maintainOverallView);
                        }
                        else if (alterPersistentCacheSetTableOptionsStatement.maintainPartitionView != null)
                        {
                            // Per-table partition view maintenance, with the same pass-through of
                            // a null boolean.
                            SubAction = DdlSubActions.AlterPersistentCacheSetTableOptionLogicalPartitionViewMaintain;

                            alterPersistentCacheSetTableOptionLogicalPartitionViewMaintain =
                                Coerce
                                    .ConvertToBoolean(
                                        owner,
                                        executionOptions,
                                        sqlExecutionStep,
                                        alterPersistentCacheSetTableOptionsStatement.maintainPartitionView);
                        }
                        else if (alterPersistentCacheSetTableOptionsStatement.indexFactsTable != null)
                        {
                            // Per-table index setting for the facts table; the nullable result is
                            // kept.
                            SubAction = DdlSubActions.AlterPersistentCacheSetTableOptionIndexFactsTable;

                            alterPersistentCacheSetTableOptionIndexFactsTable =
                                Coerce.ConvertToBoolean(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    alterPersistentCacheSetTableOptionsStatement.indexFactsTable);
                        }
                        else if (alterPersistentCacheSetTableOptionsStatement.indexHistoryTable != null)
                        {
                            // Per-table index setting for the history table; the nullable result
                            // is kept.
                            SubAction = DdlSubActions.AlterPersistentCacheSetTableOptionIndexHistoryTable;
    
                            alterPersistentCacheSetTableOptionIndexHistoryTable =
                                Coerce.ConvertToBoolean(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    alterPersistentCacheSetTableOptionsStatement.indexHistoryTable);
                        }
                        else if (alterPersistentCacheSetTableOptionsStatement.overallViewName != null)
                        {
                            // The per-table view name and the two partition view affixes are
                            // strings converted from their constant nodes, each into its own
                            // field.
                            SubAction = DdlSubActions.AlterPersistentCacheSetTableOptionLogicalOverallViewName;

                            alterPersistentCacheSetTableOptionLogicalOverallViewName =
                                Coerce
                                    .ConvertToString(
                                        owner,
                                        executionOptions,
                                        sqlExecutionStep,
                                        alterPersistentCacheSetTableOptionsStatement.overallViewName);
                        }
                        else if (alterPersistentCacheSetTableOptionsStatement.partitionViewPrefix != null)
                        {
                            SubAction = DdlSubActions.AlterPersistentCacheSetTableOptionLogicalPartitionViewPrefix;

                            alterPersistentCacheSetTableOptionLogicalPartitionViewPrefix =
                                Coerce.ConvertToString(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    alterPersistentCacheSetTableOptionsStatement.partitionViewPrefix);
                        }
                        else if (alterPersistentCacheSetTableOptionsStatement.partitionViewPostfix != null)
                        {
                            SubAction = DdlSubActions.AlterPersistentCacheSetTableOptionLogicalPartitionViewPostfix;

                            alterPersistentCacheSetTableOptionLogicalPartitionViewPostfix =
                                Coerce
                                    .ConvertToString(
                                        owner,
                                        executionOptions,
                                        sqlExecutionStep,
                                        alterPersistentCacheSetTableOptionsStatement.partitionViewPostfix);
                        }
                        else if (alterPersistentCacheSetTableOptionsStatement.STATE() != null &&
                            alterPersistentCacheSetTableOptionsStatement.OBSOLETE() != null)
                        {
                            SubAction = DdlSubActions.AlterPersistentCacheSetTableOptionStateObsolete;
                        }
                        else if (alterPersistentCacheSetTableOptionsStatement.STATE() != null &&
                                 alterPersistentCacheSetTableOptionsStatement.DROPPED() != null)
                        {
                            SubAction = DdlSubActions.AlterPersistentCacheSetTableOptionStateDropped;
                        }
                        else if (alterPersistentCacheSetTableOptionsStatement.APPROACH() != null)
                        {
                            // A local is used because every supported keyword must set it before
                            // use; an APPROACH without COPY, TRICKLE or SAMPLE throws, and unlike
                            // the refresh statements no DEFAULT choice exists here.
                            DcUpdateStrategy updateStrategy;

                            if (alterPersistentCacheSetTableOptionsStatement.COPY() != null)
                            {
                                updateStrategy = DcUpdateStrategy.Copy;
                            }
                            else if (alterPersistentCacheSetTableOptionsStatement.TRICKLE() != null)
                            {
                                updateStrategy = DcUpdateStrategy.TrickleLoading;
                            }
                            else if (alterPersistentCacheSetTableOptionsStatement.SAMPLE() != null)
                            {
                                updateStrategy = DcUpdateStrategy.SmartSampling;
                            }
                            else
                            {
                                throw
                                    new DraritixSystemException(
                                        owner,
                                        executionOptions,
                                        "itgensql430",
                                        "Unsupported update strategy.");
                            }

                            // The license contract code is converted before the update strategy is
                            // published, from the labelled constant node of the same statement.
                            licenseContractCode =
                                Coerce
                                    .ConvertToString(
                                        owner,
                                        executionOptions,
                                        sqlExecutionStep,
                                        alterPersistentCacheSetTableOptionsStatement.licenseContractCode);

                            // The this. prefix is needed because the local declared above has the
                            // same name as the field.
                            this.updateStrategy = updateStrategy;

                            // Without a partition identifier the table approach variant is chosen.
                            // With one, the mode and code are stored, and any mode other than
                            // SpecificList selects the partition approach variant while
                            // SpecificList selects the table approach variant.
                            if (alterPersistentCacheSetTableOptionsStatement.partitionIdentifier() != null)
                            {
                                TransformToExpression
                                    .VisitPartitionIdentifier(
                                        owner,
                                        executionOptions,
                                        sqlExecutionStep,
                                        alterPersistentCacheSetTableOptionsStatement.partitionIdentifier(),
                                        out SetPartitionMode partitionMode,
                                        out string partitionCode,
                                        out _);

                                PartitionCode = partitionCode;
                                PartitionMode = partitionMode;

                                if (partitionMode != SetPartitionMode.SpecificList)
                                {
                                    SubAction =
                                        DdlSubActions
                                            .AlterPersistentCacheTablePartitionApproachStatement;
                                }
                                else
                                {
                                    SubAction =
                                        DdlSubActions
                                            .AlterPersistentCacheTableApproachStatement;
                                }
                            }
                            else
                            {
                                SubAction =
                                    DdlSubActions
                                        .AlterPersistentCacheTableApproachStatement;
                            }
                        }
                        else
                        {
                            // An option that none of the tests above recognised is reported as
                            // unsupported, so a new grammar option needs its own branch here.
                            throw
                                new Basics.DraritixSystemException(
                                    owner,
                                    executionOptions,
                                    "itgensql097",
                                    "Unsupported table option.");
                        }
                    }
                    else if (alterPersistentCacheSetStatement.alterPersistentCacheSetBackingConnectionString() != null)
                    {
                        // The backing connection string is a cache-wide setting, so the table
                        // identity and alias are cleared first, which also keeps the final alias
                        // check from firing.
                        CatalogName = null;
                        SchemaName  = null;
                        TableName   = null;
                        FullTableName = null;
                        DataContainerAlias = null;

                        selectStatement = null;

                        SubAction = DdlSubActions.AlterPersistentCacheSetBackingConnectionString;

                        var connectionStringToSet = Coerce.ConvertToString(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            alterPersistentCacheSetStatement.alterPersistentCacheSetBackingConnectionString().connectionString);

                        // Decryption happens only when the ENCRYPTED keyword is present and the
                        // value is non-empty. A null or empty string passes through unchanged, and
                        // a value without ENCRYPTED is stored exactly as written.
                        if (alterPersistentCacheSetStatement.alterPersistentCacheSetBackingConnectionString().ENCRYPTED() != null &&
                            !string.IsNullOrEmpty(connectionStringToSet))
                        {
                            var bytes =
                              EncodingUtility.Utf8NoBom.GetBytes(connectionStringToSet);

                            // The text is replaced by whatever
                            // DecryptConnectionStringStrongKeyBase64 returns, and that result is
                            // what reaches the connectionString field.
                            connectionStringToSet =
                                SecurityUtility
                                    .DecryptConnectionStringStrongKeyBase64(
                                        owner,
                                        executionOptions,
                                        connectionStringToSet);
                        }

                        connectionString = connectionStringToSet;
                    }
                    else if (alterPersistentCacheSetStatement.alterPersistentCacheSetDataContainerOptions() != null)
                    {
                        // These data container options write into the same overallViewNamePrefix
                        // and overallViewNamePostfix fields as the cache-wide SET options. Only
                        // the distinct SubAction values tell the two forms apart.
                        var alterPersistentCacheSetDataContainerOptionsStatement = alterPersistentCacheSetStatement.alterPersistentCacheSetDataContainerOptions();

                        CatalogName = null;
                        SchemaName  = null;
                        TableName   = null;
                        FullTableName = null;

                        DataContainerAlias = null;

                        selectStatement = null;

                        // PREFIX is tested before POSTFIX, and a form with neither keyword is
                        // rejected.
                        if (alterPersistentCacheSetDataContainerOptionsStatement.PREFIX() != null)
                        {
                            overallViewNamePrefix =
                                Coerce.ConvertToString(
                                        owner,
                                        executionOptions,
                                        sqlExecutionStep,
                                        alterPersistentCacheSetDataContainerOptionsStatement.overallViewNamePrefix);

                            SubAction = DdlSubActions.AlterPersistentCacheSetDataContainerOptionsLogicalOverallViewNamePrefix;
                        }
                        else if (alterPersistentCacheSetDataContainerOptionsStatement.POSTFIX() != null)
                        {
                            overallViewNamePostfix =
                                Coerce.ConvertToString(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    alterPersistentCacheSetDataContainerOptionsStatement.overallViewNamePostfix);

                            SubAction = DdlSubActions.AlterPersistentCacheSetDataContainerOptionsLogicalOverallViewNamePostfix;
                        }
                        else
                        {
                            throw
                                new DraritixSystemException(
                                    owner,
                                    executionOptions,
                                    "itgensql268",
                                    "Unsupported alter persistent cache set data container options statement.");
                        }
                    }
                    else
                    {
                        // Raised when the SET form matched none of the options listed above.
                        throw
                            new Basics.DraritixSystemException(
                                owner,
                                executionOptions,
                                "itgensql098",
                                "Unsupported alter persistent cache set statement.");
                    }
                }
                else if (alterPersistentCache.alterPersistentCacheRefreshStatement() != null)
                {
                    // The refresh statement is reached through the context again; it names the
                    // same node as alterPersistentCache's child.
                    var alterPersistentCacheRefreshStatement = context.alterPersistentCacheStatement().alterPersistentCacheRefreshStatement();

                    // The alias of the data container to refresh comes from the optional alias
                    // clause; table identity is not touched in this branch.
                    DataContainerAlias =
                        TransformToExpression
                            .ParseDataContainerAlias(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                alterPersistentCacheRefreshStatement
                                    .dataContainerAlias());

                    // Without FORCE the flag is true, so only obsolete table partition versions
                    // are included; writing FORCE sets it to false.
                    IncludeObsoleteTablePartitionVersionsOnly  =
                        alterPersistentCacheRefreshStatement.force == null;

                    // Parallel is assigned only when the clause is present; otherwise the property
                    // keeps its current value.
                    if (alterPersistentCacheRefreshStatement.parallel != null)
                    {
                        Parallel =
                            Coerce
                                .ConvertToInt32(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    Manager,
                                    alterPersistentCacheRefreshStatement.parallel);
                    }

                    // The strategy keywords map to DcUpdateStrategy values. An explicit DEFAULT,
                    // an APPROACH without a recognised keyword and an omitted APPROACH clause all
                    // end up as Default, so this field is always written in this branch.
                    if (alterPersistentCacheRefreshStatement.APPROACH() != null)
                    {
                        if (alterPersistentCacheRefreshStatement.COPY() != null)
                        {
                            updateStrategy = DcUpdateStrategy.Copy;
                        }
                        else if (alterPersistentCacheRefreshStatement.TRICKLE() != null)
                        {
                            updateStrategy = DcUpdateStrategy.TrickleLoading;
                        }
                        else if (alterPersistentCacheRefreshStatement.SAMPLE() != null)
                        {
                            updateStrategy = DcUpdateStrategy.SmartSampling;
                        }
                        else if (alterPersistentCacheRefreshStatement.DEFAULT() != null)
                        {
                            updateStrategy = DcUpdateStrategy.Default;
                        }
                        else
                        {
                            updateStrategy = DcUpdateStrategy.Default;
                        }
                    }
                    else
                    {
                        updateStrategy = DcUpdateStrategy.Default;
                    }

                    // The minimum freshness age is turned into milliseconds by
                    // VisitIntervalInMilliseconds and is only assigned when the clause is present.
                    if (alterPersistentCacheRefreshStatement.minimumFreshnessAge != null)
                    {
                        readyVersionMinimumFreshnessAgeMs =
                            TransformToExpression
                                .VisitIntervalInMilliseconds(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    Manager,
                                    alterPersistentCacheRefreshStatement.minimumFreshnessAge);
                    }

                    SubAction = DdlSubActions.AlterPersistentCacheRefreshStatement;
                }
                else if (alterPersistentCache.alterPersistentCacheConfigureWebhooksStatement() != null)
                {
                    // Webhooks are switched on when ENABLE is present and off otherwise, then tied
                    // to a license contract code, a table and a partition code.
                    var alterPersistentCacheConfigureWebhooksStatement = context.alterPersistentCacheStatement().alterPersistentCacheConfigureWebhooksStatement();

                    enableWebhooks = alterPersistentCacheConfigureWebhooksStatement.ENABLE() != null;
                    licenseContractCode =
                        Coerce
                            .ConvertToString(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                alterPersistentCacheConfigureWebhooksStatement.licenseContractCode);

                    // The table identity is parsed straight into the properties, so the final
                    // alias check of this block applies to webhook configuration too.
                    var tableSpec = alterPersistentCacheConfigureWebhooksStatement.tableSpec();

                    (CatalogName, SchemaName, TableName, FullTableName, DataContainerAlias) =
                        TransformToExpression.ParseFullTableIdentifier(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            Manager,
                            tableSpec.fullTableIdentifier(),
                            tableSpec.distributedAliasDirective());

                    // The partition is a simple identifier here, reduced to its code without a
                    // partition mode.
                    PartitionCode =
                       TransformToExpression
                           .ParsePartitionSimpleIdentifier(
                               owner,
                               executionOptions,
                               sqlExecutionStep,
                               alterPersistentCacheConfigureWebhooksStatement.partitionSimpleIdentifier());

                    SubAction = DdlSubActions.AlterPersistentCacheConfigureWebhooksStatement;
                }
                else if (alterPersistentCache.alterPersistentCacheLoadStatement() != null)
                {
                    // The load statement records only its SubAction; the local is read but nothing
                    // else is taken from it.
                    var alterPersistentCacheRefreshStatement = context.alterPersistentCacheStatement().alterPersistentCacheLoadStatement();

                    SubAction = DdlSubActions.AlterPersistentCacheLoadStatement;
                }
                else if (alterPersistentCache.alterPersistentCacheTableRefreshStatement() != null)
                {
                    // A table refresh can name a data container alias in two places, on the table
                    // and on the partition identifier. Both are gathered before one effective
                    // alias is chosen.
                    var alterPersistentCacheTableRefreshStatement =
                        context.alterPersistentCacheStatement().alterPersistentCacheTableRefreshStatement();

                    var tableSpec = alterPersistentCacheTableRefreshStatement.tableSpec();

                    (var catalogName,
                        var schemaName,
                        var tableName,
                        var fullTableName,
                        var tableSpecDataContainerAlias) =
                            TransformToExpression.ParseFullTableIdentifier(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                Manager,
                                tableSpec.fullTableIdentifier(),
                                tableSpec.distributedAliasDirective());

                    // The identity parts are assigned one by one, and DataContainerAlias is left
                    // for the resolution below.
                    CatalogName   = catalogName;
                    SchemaName    = schemaName;
                    TableName     = tableName;
                    FullTableName = fullTableName;
                    
                    // The list collects every non-empty alias found. Its size then decides the
                    // outcome: zero, one, or an error.
                    var effectiveDataContainerAlias = new List<string>();

                    if (!string.IsNullOrEmpty(tableSpecDataContainerAlias))
                    {
                        effectiveDataContainerAlias.Add(tableSpecDataContainerAlias);
                    }

                    // The null-conditional chain passes null to ParseDataContainerAlias when the
                    // partition clause or its alias directive is absent, so a missing clause never
                    // throws here.
                    var partitionIdentifierDataContainerAlias =
                        TransformToExpression
                            .ParseDataContainerAlias(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                alterPersistentCacheTableRefreshStatement
                                    .partitionIdentifierWithAlias()?
                                    .distributedAliasDirective()?
                                    .dataContainerAlias());

                    if (!string.IsNullOrEmpty(partitionIdentifierDataContainerAlias))
                    {
                        effectiveDataContainerAlias.Add(partitionIdentifierDataContainerAlias);
                    }
                    
                    // Zero aliases leave DataContainerAlias null, one alias is used as it is, and
                    // two are rejected whatever their values, so writing the alias on both the
                    // table and the partition fails even when the two are equal.
                    DataContainerAlias =
                        effectiveDataContainerAlias.Count == 0 ? null
                        : effectiveDataContainerAlias.Count == 1 ? effectiveDataContainerAlias[0]
                        : throw
                            new ValidationException(
                                owner,
                                executionOptions,
                                "itgensql271",
                                Helpers.Translations
                                    .GetTranslationOfKey(
                                        owner,
                                        executionOptions,
                                        "fenladex_sql_sql271_user_message_par1")
                                    .FormatSafe(
                                        ", ".FormatSafe(
                                            effectiveDataContainerAlias)));

                    // The partition code and mode are read only when a partition was given; the
                    // alias output is discarded because it was already handled above.
                    if (alterPersistentCacheTableRefreshStatement.partitionIdentifierWithAlias() != null)
                    {
                        TransformToExpression
                            .VisitPartitionIdentifier(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                alterPersistentCacheTableRefreshStatement
                                   .partitionIdentifierWithAlias(),
                                out SetPartitionMode partitionMode,
                                out string partitionCode,
                                out _,
                                out _);

                        PartitionCode = partitionCode;
                        PartitionMode = partitionMode;
                    }

                    // FORCE, PARALLEL, APPROACH and the freshness age follow the same rules as in
                    // the cache-wide refresh: no FORCE means only obsolete versions are included,
                    // and every approach that is not COPY, TRICKLE or SAMPLE becomes Default.
                    IncludeObsoleteTablePartitionVersionsOnly  =
                        alterPersistentCacheTableRefreshStatement.force == null;

                    // Parallel stays unchanged when the clause is absent.
                    if (alterPersistentCacheTableRefreshStatement.parallel != null)
                    {
                        Parallel =
                            Coerce
                                .ConvertToInt32(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    Manager,
                                    alterPersistentCacheTableRefreshStatement.parallel);
                    }

                    // COPY, TRICKLE and SAMPLE map to their strategies, and all other cases become
                    // Default.
                    if (alterPersistentCacheTableRefreshStatement.APPROACH() != null)
                    {
                        if (alterPersistentCacheTableRefreshStatement.COPY() != null)
                        {
                            updateStrategy = DcUpdateStrategy.Copy;
                        }
                        else if (alterPersistentCacheTableRefreshStatement.TRICKLE() != null)
                        {
                            updateStrategy = DcUpdateStrategy.TrickleLoading;
                        }
                        else if (alterPersistentCacheTableRefreshStatement.SAMPLE() != null)
                        {
                            updateStrategy = DcUpdateStrategy.SmartSampling;
                        }
                        else if (alterPersistentCacheTableRefreshStatement.DEFAULT() != null)
                        {
                            updateStrategy = DcUpdateStrategy.Default;
                        }
                        else
                        {
                            updateStrategy = DcUpdateStrategy.Default;
                        }
                    }
                    else
                    {
                        updateStrategy = DcUpdateStrategy.Default;
                    }

                    // The freshness age is converted to milliseconds and is only assigned when it
                    // is given.
                    if (alterPersistentCacheTableRefreshStatement.minimumFreshnessAge != null)
                    {
                        readyVersionMinimumFreshnessAgeMs =
                            TransformToExpression
                                .VisitIntervalInMilliseconds(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    Manager,
                                    alterPersistentCacheTableRefreshStatement.minimumFreshnessAge);
                    }

                    SubAction = DdlSubActions.AlterPersistentCacheTableRefreshStatement;
                }
                else if (alterPersistentCache.alterPersistentCachePartitionRefreshStatement() != null)
                {
                    // A partition refresh has no table spec; its partition code, mode and alias
                    // all come from the single VisitPartitionIdentifier call.
                    var alterPersistentCachePartitionRefreshStatement =
                        context.alterPersistentCacheStatement().alterPersistentCachePartitionRefreshStatement();

                    TransformToExpression
                        .VisitPartitionIdentifier(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            alterPersistentCachePartitionRefreshStatement
                               .partitionIdentifierWithAlias(),
                            out SetPartitionMode partitionMode,
                            out string partitionCode,
                            out _,
                            out string dataContainerAlias);

                    PartitionCode      = partitionCode;
                    PartitionMode      = partitionMode;
                    DataContainerAlias = dataContainerAlias;

                    // As in the other refresh forms, the flag is true unless FORCE was written.
                    IncludeObsoleteTablePartitionVersionsOnly  =
                        alterPersistentCachePartitionRefreshStatement.force == null;

                    // Parallel is only set when the PARALLEL clause exists.
                    if (alterPersistentCachePartitionRefreshStatement.parallel != null)
                    {
                        Parallel =
                            Coerce
                                .ConvertToInt32(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    Manager,
                                    alterPersistentCachePartitionRefreshStatement.parallel);
                    }

                    // The same mapping of approach keywords as in the other refresh forms, with
                    // Default as the fallback.
                    if (alterPersistentCachePartitionRefreshStatement.APPROACH() != null)
                    {
                        if (alterPersistentCachePartitionRefreshStatement.COPY() != null)
                        {
                            updateStrategy = DcUpdateStrategy.Copy;
                        }
                        else if (alterPersistentCachePartitionRefreshStatement.TRICKLE() != null)
                        {
                            updateStrategy = DcUpdateStrategy.TrickleLoading;
                        }
                        else if (alterPersistentCachePartitionRefreshStatement.SAMPLE() != null)
                        {
                            updateStrategy = DcUpdateStrategy.SmartSampling;
                        }
                        else if (alterPersistentCachePartitionRefreshStatement.DEFAULT() != null)
                        {
                            updateStrategy = DcUpdateStrategy.Default;
                        }
                        else
                        {
                            updateStrategy = DcUpdateStrategy.Default;
                        }
                    }
                    else
                    {
                        updateStrategy = DcUpdateStrategy.Default;
                    }

                    // The freshness age is converted to milliseconds only when it is given.
                    if (alterPersistentCachePartitionRefreshStatement.minimumFreshnessAge != null)
                    {
                        readyVersionMinimumFreshnessAgeMs =
                            TransformToExpression
                                .VisitIntervalInMilliseconds(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    Manager,
                                    alterPersistentCachePartitionRefreshStatement.minimumFreshnessAge);
                    }

                    SubAction = DdlSubActions.AlterPersistentCachePartitionRefreshStatement;
                }
                else if (alterPersistentCache.alterPersistentCacheDropStatement() != null)
                {
                    // The drop sub-statement has three forms, tested in this order: a table with
                    // an optional partition, a data container, and a partition on its own.
                    var alterPersistentCacheDropStatement = context.alterPersistentCacheStatement().alterPersistentCacheDropStatement();

                    if (alterPersistentCacheDropStatement.table != null)
                    {
                        var tableSpec = alterPersistentCacheDropStatement.table;

                        (CatalogName, SchemaName, TableName, FullTableName, DataContainerAlias) =
                            TransformToExpression.ParseFullTableIdentifier(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                Manager,
                                tableSpec.fullTableIdentifier(),
                                tableSpec.distributedAliasDirective());

                        // A partition may be dropped from a named table only when it is given as a
                        // specific list. Any other mode throws before PartitionCode or
                        // PartitionMode are assigned.
                        if (alterPersistentCacheDropStatement.partitionIdentifier() != null)
                        {
                            TransformToExpression
                                .VisitPartitionIdentifier(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    alterPersistentCacheDropStatement.partitionIdentifier(),
                                    out SetPartitionMode partitionMode,
                                    out string partitionCode,
                                    out _);

                            if (partitionMode != SetPartitionMode.SpecificList)
                            {
                                throw new DraritixSystemException(
                                    owner,
                                    executionOptions,
                                    "itgensql149",
                                    "Unsupported partition mode on alter persistent cache drop statement.");
                            }

                            PartitionCode = partitionCode;
                            PartitionMode = partitionMode;

                            SubAction = DdlSubActions.AlterPersistentCacheDropTablePartitionStatement;
                        }
                        else
                        {
                            // Without a partition the whole table is dropped from the persistent
                            // cache.
                            SubAction = DdlSubActions.AlterPersistentCacheDropTableStatement;
                        }
                    }
                    else if (alterPersistentCacheDropStatement.dataContainer != null)
                    {
                        // The data container form converts its string constant into
                        // DataContainerAlias, and the table identity is not touched.
                        DataContainerAlias = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, alterPersistentCacheDropStatement.dataContainer);

                        SubAction = DdlSubActions.AlterPersistentCacheDropDataContainerStatement;
                    }
                    else
                    {
                        // The last form is reached when neither a table nor a data container was
                        // given, so a partition identifier is expected to be present.
                        TransformToExpression
                            .VisitPartitionIdentifier(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                alterPersistentCacheDropStatement.partitionIdentifier(),
                                out SetPartitionMode partitionMode,
                                out string partitionCode,
                                out _);

                        // The same SpecificList rule as for a table partition applies; any other
                        // mode throws.
                        if (partitionMode != SetPartitionMode.SpecificList)
                        {
                            throw new DraritixSystemException(
                                owner,
                                executionOptions,
                                "itgensql150",
                                "Unsupported partition mode on alter persistent cache drop statement.");
                        }

                        PartitionCode = partitionCode;
                        PartitionMode = partitionMode;

                        SubAction = DdlSubActions.AlterPersistentCacheDropPartitionStatement;
                    }
                }
                else if (alterPersistentCache.alterPersistentCacheDownloadStatement() != null)
                {
                    var alterPersistentCacheDownloadStatement = context.alterPersistentCacheStatement().alterPersistentCacheDownloadStatement();

                    // Only the DOWNLOAD form is handled; anything else in this rule is rejected.
                    if (alterPersistentCacheDownloadStatement.DOWNLOAD() != null)
                    {
                        // deleteMessages is only ever set to false here, when the no-delete option
                        // is present; without it the field keeps its current value.
                        if (alterPersistentCacheDownloadStatement.noDelete != null)
                        {
                            deleteMessages = false;
                        }

                        licenseContractCode =
                            Coerce
                                .ConvertToString(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    alterPersistentCacheDownloadStatement.licenseContractCode);

                        downloadMessagesToken =
                            Coerce
                                .ConvertToString(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    alterPersistentCacheDownloadStatement.token);

                        // The limit is converted to a 64-bit integer, unlike the 32-bit values
                        // used for the other numeric settings in this method.
                        limit =
                            Coerce
                                .ConvertToInt64(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    Manager,
                                    alterPersistentCacheDownloadStatement.limit);

                        // The target data container is taken from a string constant into
                        // DataContainerId, not into DataContainerAlias.
                        DataContainerId =
                            Coerce
                                .ConvertToString(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    alterPersistentCacheDownloadStatement.dataContainerAliasConstant);

                        // The partition is a simple identifier reduced to its code, as in the
                        // webhook form.
                        PartitionCode =
                            TransformToExpression
                                .ParsePartitionSimpleIdentifier(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    alterPersistentCacheDownloadStatement.partitionSimpleIdentifier());

                        SubAction = DdlSubActions.AlterPersistentCacheDownloadFeed;
                    }
                    else
                    {
                        throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgensql099",
                            "Unsupported alter persistent cache download statement.");
                    }
                }
                else if (alterPersistentCache.alterPersistentCachePurgeStatement() != null)
                {
                    // A purge names its data container by a string constant stored in
                    // DataContainerId, so DataContainerAlias and FullTableName are not set by this
                    // form.
                    var alterPersistentCachePurgeStatement = context.alterPersistentCacheStatement().alterPersistentCachePurgeStatement();

                    DataContainerId =
                        Coerce
                            .ConvertToString(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                alterPersistentCachePurgeStatement.dataContainerAliasConstant);

                    // The category keywords are tested in this order: UNKNOWN, OBSOLETE, READY,
                    // DROPPABLE, ALL. The first one present picks the SubAction, and a purge
                    // without any of them throws.
                    if (alterPersistentCachePurgeStatement.UNKNOWN() != null)
                    {
                        SubAction = DdlSubActions.AlterPersistentCachePurgeUnknownTables;
                    }
                    else if (alterPersistentCachePurgeStatement.OBSOLETE() != null)
                    {
                        SubAction = DdlSubActions.AlterPersistentCachePurgeObsoleteTables;
                    }
                    else if (alterPersistentCachePurgeStatement.READY() != null)
                    {
                        SubAction = DdlSubActions.AlterPersistentCachePurgeReadyTables;
                    }
                    else if (alterPersistentCachePurgeStatement.DROPPABLE() != null)
                    {
                        SubAction = DdlSubActions.AlterPersistentCachePurgeDroppableTables;
                    }
                    else if (alterPersistentCachePurgeStatement.ALL() != null)
                    {
                        SubAction = DdlSubActions.AlterPersistentCachePurgeAllTables;
                    }
                    else
                    {
                        throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgensql857",
                            "Unsupported alter persistent cache purge statement.");
                    }
                }
                else
                {
                    throw
                        new
                            DraritixSystemException(
                                owner,
                                executionOptions,
                                "itgensql100",
                                "Unsupported alter cache statement.");
                }


                // The closing alias check covers every persistent cache sub-statement and fires
                // only when a table name is known, no alias was given and the database is
                // distributed. For example, a table refresh of "t" without an alias on a
                // distributed database is rejected with the list of active aliases, while a
                // cache-wide SET that left FullTableName null passes.
                if (string.IsNullOrEmpty(DataContainerAlias) &&
                    !string.IsNullOrEmpty(FullTableName) &&
                    Manager.GetIsDistributedDatabase(owner, executionOptions))
                {
                    // The same alias list as in the table branches: active container keys in the
                    // order returned, empty keys dropped, joined with ", ".
                    var availableAliasesSorted =
                        string.Join(", ",
                            Manager
                                .GetActiveDataContainersWithAliasSortedByPreference(owner, executionOptions, sqlExecutionStep)
                                .Select(x => x.Key)
                                .Where(x => !string.IsNullOrEmpty(x)));

                    throw
                        new ValidationException(
                            owner,
                            executionOptions,
                            "itgendid209",
                            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did209_user_message"),
                            Helpers.Translations
                                .GetTranslationOfKey(
                                    owner,
                                    executionOptions,
                                    "fenladex_sql_did209_hint_par2")
                                .FormatSafe(
                                    FullTableName,
                                    availableAliasesSorted));
                }
            }
            else if (context.alterDataDictionaryStatement() != null)
            {
                // Alter data dictionary supports a single SET variant, the backing connection
                // string; every other form throws.
                var alterDataDictionary = context.alterDataDictionaryStatement();

                Action = DdlActions.AlterDataDictionary;

                CreateOrReplaceAction = CreateOrReplaceAction.CreateStrict;

                if (alterDataDictionary.alterDataDictionarySetStatement() != null)
                {
                    var alterDataDictionarySetStatement = alterDataDictionary.alterDataDictionarySetStatement();

                    if (alterDataDictionarySetStatement.alterDataDictionarySetBackingConnectionString() != null)
                    {
                        // The setting is not table-bound, so the table identity, alias and query
                        // are cleared before the value is read.
                        CatalogName   = null;
                        SchemaName    = null;
                        TableName     = null;
                        FullTableName = null;
                        DataContainerAlias = null;

                        selectStatement = null;

                        var connectionStringToSet = Coerce.ConvertToString(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            alterDataDictionarySetStatement.alterDataDictionarySetBackingConnectionString().connectionString);

                        // The same decryption rule as for the persistent cache: only with
                        // ENCRYPTED and a non-empty value, otherwise the string is kept exactly as
                        // given.
                        if (alterDataDictionarySetStatement.alterDataDictionarySetBackingConnectionString().ENCRYPTED() != null &&
                            !string.IsNullOrEmpty(connectionStringToSet))
                        {
                            var bytes =
                              EncodingUtility.Utf8NoBom.GetBytes(connectionStringToSet);

                            connectionStringToSet =
                                SecurityUtility
                                    .DecryptConnectionStringStrongKeyBase64(
                                        owner,
                                        executionOptions,
                                        connectionStringToSet);
                        }

                        connectionString = connectionStringToSet;

                        // The SubAction is assigned after connectionString, but a failing
                        // decryption throws before either member is written.
                        SubAction = DdlSubActions.AlterDataDictionarySetBackingConnectionString;
                    }
                    else
                    {
                        throw
                            new Basics.DraritixSystemException(
                                owner,
                                executionOptions,
                                "itgensql161",
                                "Unsupported alter data dictionary set statement.");
                    }
                }
                else
                {
                    throw
                        new Basics.DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgensql162",
                            "Unsupported alter data dictionary statement.");
                }
            }
            else if (context.alterSessionStatement() != null)
            {
                var alterSessionStatement = context.alterSessionStatement();

                // Alter session supports SET forms for billing id, pool identity id, billing
                // reference, IUID source alias and roles. Each one clears the table identity.
                Action = DdlActions.AlterSession;

                CreateOrReplaceAction = CreateOrReplaceAction.CreateStrict;

                if (alterSessionStatement.alterSessionSetStatement() != null)
                {
                    var alterSessionSetStatement =
                      alterSessionStatement.alterSessionSetStatement();

                    if (alterSessionSetStatement.alterSessionSetBillingId() != null)
                    {
                        CatalogName = null;
                        SchemaName = null;
                        TableName = null;
                        FullTableName = null;
                        DataContainerAlias = null;

                        selectStatement = null;

                        // The billing id is kept as an unevaluated expression node, so its value
                        // is computed later and not during preparation.
                        this.expressionBillingId =
                            alterSessionSetStatement.alterSessionSetBillingId().billingId;

                        SubAction = DdlSubActions.AlterSessionSetBillingId;
                    }
                    else if (alterSessionSetStatement.alterSessionSetPoolIdentityId() != null)
                    {
                        // Setting the pool identity id requires a licence, checked for this
                        // application through the current FunctionLicenseRequirementsBase. An
                        // unlicensed call throws before any member of this branch is changed.
                        if (!
                            FunctionLicenseRequirementsBase
                                .GetCurrent(
                                    owner,
                                    executionOptions)
                                .IsLicensed(
                                    owner,
                                    executionOptions,
                                    Application.GetMyApp(owner, executionOptions),
                                    "fenladex_sql_set_billing_pool_identity_id"))
                        {
                            throw
                                new DraritixLicenceException(
                                    owner,
                                    executionOptions,
                                    "itgenlic848",
                                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic848_user_message"),
                                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic848_hint"));
                        }

                        CatalogName = null;
                        SchemaName = null;
                        TableName = null;
                        FullTableName = null;
                        DataContainerAlias = null;

                        selectStatement = null;

                        // Like the billing id, the pool identity id is stored as an expression
                        // node rather than a value.
                        expressionPoolIdentityId =
                            alterSessionSetStatement.alterSessionSetPoolIdentityId().poolIdentityId;

                        SubAction = DdlSubActions.AlterSessionSetPoolIdentityId;
                    }
                    else if (alterSessionSetStatement.alterSessionSetBillingReference() != null)
                    {
                        CatalogName = null;
                        SchemaName = null;
                        TableName = null;
                        FullTableName = null;
                        DataContainerAlias = null;

                        selectStatement = null;

                        // The billing reference is stored as an expression node, to be evaluated
                        // later.
                        this.expressionBillingReference =
                            alterSessionSetStatement.alterSessionSetBillingReference().billingReference;

                        SubAction = DdlSubActions.AlterSessionSetBillingReference;
                    }
                    else if (alterSessionSetStatement.alterSessionSetIuidSourceAlias() != null)
                    {
                        CatalogName = null;
                        SchemaName = null;
                        TableName = null;
                        FullTableName = null;
                        DataContainerAlias = null;

                        selectStatement = null;

                        // The IUID source alias is stored as an expression node, to be evaluated
                        // later.
                        this.expressionIuidSourceAlias =
                            alterSessionSetStatement.alterSessionSetIuidSourceAlias().iuidSourceAlias;

                        SubAction = DdlSubActions.AlterSessionSetIuidSourceAlias;
                    }
                    else if (alterSessionSetStatement.alterSessionSetRoles() != null)
                    {
                        CatalogName = null;
                        SchemaName = null;
                        TableName = null;
                        FullTableName = null;
                        DataContainerAlias = null;

                        selectStatement = null;

                        var alterSessionSetRoles = alterSessionSetStatement.alterSessionSetRoles();

                        // DEFAULT yields an empty role array. Otherwise the parsed role list is
                        // used, and a null result from ParseRoles throws "Missing roles" before
                        // ToArray runs.
                        string[] combinedRoles = alterSessionSetRoles.DEFAULT() != null
                            ? []
                            : (TransformToExpression
                                .ParseRoles(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    alterSessionSetRoles.roleIdentifier()) ??
                            throw new DraritixSystemException(
                                owner,
                                executionOptions,
                                "itgendid809",
                                "Missing roles.")).ToArray();

                        // The role array is wrapped in an RlsAclRoleEnumerable, so an empty array
                        // from DEFAULT still produces a role object rather than null.
                        rolesToSet =
                            new RlsAclRoleEnumerable(
                                owner: owner,
                                executionOptions,
                                newAclRoles: combinedRoles);

                        SubAction = DdlSubActions.AlterSessionSetRoles;
                    }
                    else
                    {
                        // Raised for any alter session SET form not covered above.
                        throw
                            new Basics.DraritixSystemException(
                                owner,
                                executionOptions,
                                "itgensql211",
                                "Unsupported alter session set statement.");
                    }
                }
                else
                {
                    throw
                        new Basics.DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgensql212",
                            "Unsupported alter session statement.");
                }
            }
            else
            {
                // Raised when the DDL context matched none of the statement rules handled above,
                // so a new DDL rule in the grammar reaches this error until it gets its own
                // branch.
                throw
                    new
                        DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgensql069",
                            "The implementation of your specified DDL statement is missing.",
                            "Please contact Draritix support.");
            }

            // Returning the same instance lets the caller go on with the prepared tree; no copy is
            // made.
            return this;
        }
    }
}
