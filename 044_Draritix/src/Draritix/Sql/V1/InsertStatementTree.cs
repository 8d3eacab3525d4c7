/*
 * Executes an SQL INSERT over a parse tree. OnPrepare reads the statement once and stores the
 * target table, optional column list, VALUES clause or source SELECT, batch size,
 * continue-on-errors clause, hints and the identified-by and attach-to expressions; it rejects
 * duplicate columns and parse error nodes. OnExecute checks a module licence, then
 * ExecuteAfterLicenceCheck parses the VALUES rows, validates value counts, loads and checks the
 * target's metadata, and returns a one-column result set whose single row is produced lazily by
 * Fetch. Fetch writes either row by row (VALUES, or a non-bulk SELECT) or in batches (bulk
 * SELECT), passes each failure to a budget that decides whether to rethrow, and yields the
 * affected count. GetNextProvider picks the data container for the metadata lookup and again for
 * each row or batch written, from a rotator or a cached default.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

using Antlr4.Runtime;
using Antlr4.Runtime.Tree;

using Draritix.Data;
using Draritix.Basics;
using Draritix.Sql;

using static Draritix.Basics.Helpers;

namespace Draritix.Sql.V1
{
    /// <summary>
    /// An insert statement.
    /// </summary>
    internal class InsertStatementTree : QueryTree<DraritixSQL.InsertStatementContext>
    {
        private static readonly CultureInfo culture = CultureInfo.InvariantCulture;

        /// <summary>
        /// Collects parse error nodes reported through VisitErrorNode while the statement is
        /// prepared. CheckForErrors throws at the end of OnPrepare if any were collected, so a
        /// statement with syntax errors never reaches execution.
        /// </summary>
        private List<IErrorNode> errors = new List<IErrorNode>();

        /// <summary>
        /// Stays null unless the statement has a HINTS clause. OnPrepare fills it, and
        /// ExecuteAfterLicenceCheck applies it to the finished result set only when it is non-null.
        /// </summary>
        private ExecutionHints executionHints = null;
        
        /// <summary>
        /// Explicit target column list from OnPrepare, or null when the statement lists no columns.
        /// Duplicates are rejected during preparation. The non-bulk SELECT path in Fetch assigns
        /// the default list of non-pseudo columns to this field when it is null, and the field
        /// keeps that value for later executions of the same tree.
        /// </summary>
        private AliasedColumn[] insertFieldNames;
        /// <summary>
        /// One list of parsed value expressions per VALUES row, in clause order. It is rebuilt on
        /// each execution and stays null for INSERT ... SELECT; Fetch uses this null test to choose
        /// between the VALUES path and the SELECT paths.
        /// </summary>
        private List<List<ProjectionMeta>> insertValues;
        /// <summary>
        /// Source query of INSERT ... SELECT; OnPrepare sets it only when the statement has no
        /// VALUES clause.
        /// </summary>
        private DraritixSQL.SelectStatementContext selectStatement;
        /// <summary>
        /// VALUES clause kept from preparation, so its expressions can be parsed at execution time
        /// with that execution's expression parser and parameters.
        /// </summary>
        private DraritixSQL.ValuesExpressionContext valuesExpressionContext;
        /// <summary>
        /// Optional identified-by expression. The VALUES path parses it once per execution and
        /// evaluates it for each row; the non-bulk SELECT path appends it to the select under a
        /// reserved alias and reads its value from each source row.
        /// </summary>
        private DraritixSQL.ExpressionContext identifiedByContext;
        /// <summary>
        /// Optional attach-to expression, handled like identified-by; its value goes to the insert
        /// call next to the identified-by value.
        /// </summary>
        private DraritixSQL.ExpressionContext attachToContext;
        
        /// <summary>
        /// Provider set in ExecuteAfterLicenceCheck from the container used for metadata. Fetch
        /// passes it to the write permission check. The failure-log branch of the bulk path
        /// declares a local of the same name, which hides this field inside that block.
        /// </summary>
        private IDataProvider targetProvider = null;

        /// <summary>
        /// Default container built and cached by GetNextProvider on its first call when no rotator
        /// is set. Later calls return this same instance.
        /// </summary>
        private RotatedDataContainer defaultRotatorDataContainer;

        /// <summary>
        /// Indicates that the insert statement is a bulk insert statement which is more efficient sometimes.
        /// </summary>
        public bool IsBulkInsert { get; private set; }
        
        /// <summary>
        /// The maximum batch size rows expression.
        /// </summary>
        DraritixSQL.NumericConstantContext MaxBatchSizeRowsExpression { get; set; }
        
        /// <summary>
        /// Optional continue-on-errors clause. GetContinueOnErrors turns it into the continue flag
        /// and the acceptable-failure limit that configure the budget in Fetch.
        /// </summary>
        DraritixSQL.ContinueOnErrorsClauseContext ContinueOnErrorsClause { get; set; }

        /// <summary>
        /// Name from the first result-set-name execution hint, or null. It is only passed on to the
        /// modification budget.
        /// </summary>
        string ResultSetName { get; set; }

        /// <summary>
        /// The name of the target catalog of the result of the insert.
        /// </summary>
        public string CatalogName {get; private set; }
        
        /// <summary>
        /// The name of the target schema of the result of the insert.
        /// </summary>
        public string SchemaName {get; private set; }
        
        /// <summary>
        /// The name of the target table of the result of the insert.
        /// </summary>
        public string TableName {get; private set; }
        
        /// <summary>
        /// The full-qualifed name of the target table of the result of the insert.
        /// </summary>
        public string FullTableName { get; set; }

        /// <summary>
        /// Rotator parsed from the table specification in OnPrepare. When it is non-null,
        /// GetNextProvider asks it for a container on every call instead of using the cached
        /// default, so successive rows or batches can go to different containers.
        /// </summary>
        private DataContainerRotator DataContainerRotator { get; set; }
        
        /// <summary>
        /// Constructs a new this.
        /// </summary>
        public InsertStatementTree(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IProviderManager manager,
            ExecutionEnvironment executionEnvironment,
            QueryPlanState queryPlanState
            )
            : base(owner, executionOptions, sqlExecutionStep, manager, executionEnvironment, queryPlanState)
        {
        }
        
        /// <summary>
        /// Licence gate in front of the real work. When the insert module is not licensed it throws
        /// a licence exception with a translated message and hint. Otherwise it passes all of its
        /// arguments unchanged to ExecuteAfterLicenceCheck and returns that result.
        /// </summary>
        protected override FirehoseResultSet OnExecute(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, ParameterList parameters, QueryObject additionalFilters, ExpressionParser expressionParser, IQueryStatePerExecution queryStatePerExecution)
        {
            if (!LicenseUtility.IsModuleLicensed(owner, executionOptions, "DraritixSqlInsert"))
            {
                throw new DraritixLicenceException(
                    owner,
                    executionOptions,
                    "itgenlic210",
                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lic210_user_message"),
                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lic210_hint")
                    );
            }

            return ExecuteAfterLicenceCheck(owner, executionOptions, sqlExecutionStep, sparseArrayPool, parameters, additionalFilters, expressionParser, queryStatePerExecution);
        }

        /// <summary>
        /// The steps of the execution after the licence check of <see cref="OnExecute"/>.
        /// </summary>
        internal FirehoseResultSet ExecuteAfterLicenceCheck(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, ParameterList parameters, QueryObject additionalFilters, ExpressionParser expressionParser, IQueryStatePerExecution queryStatePerExecution)
        {
            // A caller may pass no parser. One is then built over an empty symbol table, with the
            // statement's parameters and no additional filters, so VALUES expressions cannot
            // resolve source fields.
            if (expressionParser == null)
            {
                expressionParser = ExpressionParser.CreateExpressionParser
                    (
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        Manager,
                        ExpressionParser.EmptySymbolTable,
                        parameters,
                        ExecutionEnvironment,
                        QueryPlanState,
                        // We do not want to pass any additional filters since only real fields may be used.
                        null,
                        null
                    );
            }

            // VALUES rows are parsed here on each execution, not during preparation, because
            // parsing needs this execution's parser. The rows are collected in a new list that
            // replaces insertValues only after all of them pass the count checks, so an execution
            // that throws here leaves the field as it was.
            if (valuesExpressionContext != null)
            {
                List<List<ProjectionMeta>> newInsertValues = new List<List<ProjectionMeta>>();

                // A single-row clause is exposed through insertValues(); when that is null the
                // rows come from the multi-row form through insertValuesBulk().insertValues().
                if (valuesExpressionContext.insertValues() != null)
                {
                    List<ProjectionMeta> fieldsValues = VisitInsertFieldValues(owner, executionOptions, sqlExecutionStep, valuesExpressionContext.insertValues(), expressionParser);

                    // Counts are compared only when a column list was given. Without one, the
                    // target's columns are not known yet, and Fetch checks each row against the
                    // non-pseudo columns instead. Example: columns (a, b, c) with values (1, 2)
                    // gives 3 > 2, and the hint names the missing column c through Skip(2).
                    if (insertFieldNames != null && insertFieldNames.Length != fieldsValues.Count)
                    {
                        if (insertFieldNames.Length > fieldsValues.Count)
                        {
                            throw new ValidationException(
                                owner,
                                executionOptions,
                                "itgendid111",
                                StringifyFormat.FormatSafe(
                                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did111_user_message_par3"),
                                    fieldsValues.Count,
                                    insertFieldNames.Length,
                                    FullTableName),
                                StringifyFormat.FormatSafe(
                                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did111_hint_par1"),
                                    StringifyFormat.JoinNull(", ",
                                        insertFieldNames
                                            .Skip(fieldsValues.Count)
                                            .Select(x => x.FullName))
                                )
                            );
                        }

                        // Reached when there are more values than listed columns, e.g. (a, b) with
                        // (1, 2, 3). There are no column names to suggest, so the hint is a fixed
                        // translation.
                        throw new ValidationException(
                            owner,
                            executionOptions,
                            "itgendid224",
                            StringifyFormat.FormatSafe(
                                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did224_user_message_par3"),
                                fieldsValues.Count,
                                insertFieldNames.Length,
                                FullTableName),
                            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did224_hint")
                        );
                    }

                    newInsertValues.Add(fieldsValues);
                }
                else
                {
                    // 1-based position of the row in the clause, used in messages. The first row
                    // gets its own error codes, whose messages take three arguments; later rows
                    // pass rowNo as a fourth argument.
                    long rowNo = 1;

                    foreach (DraritixSQL.InsertValuesContext insertValuesContext in valuesExpressionContext.insertValuesBulk().insertValues())
                    {
                        List<ProjectionMeta> fieldsValues = VisitInsertFieldValues(owner, executionOptions, sqlExecutionStep, insertValuesContext, expressionParser);

                        if (insertFieldNames != null && insertFieldNames.Length != fieldsValues.Count)
                        {
                            if (insertFieldNames.Length > fieldsValues.Count)
                            {
                                if (rowNo == 1)
                                {
                                    throw new ValidationException(
                                        owner,
                                        executionOptions,
                                        "itgendid222",
                                        StringifyFormat.FormatSafe(
                                            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did222_user_message_par3"),
                                            fieldsValues.Count,
                                            insertFieldNames.Length,
                                            FullTableName),
                                        StringifyFormat.FormatSafe(
                                            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did222_hint_par1"),
                                            StringifyFormat.JoinNull(", ",
                                                insertFieldNames
                                                    .Skip(fieldsValues.Count)
                                                    .Select(x => x.FullName))
                                        )
                                    );
                                }

                                // Too few values in a row after the first. Example: the third row
                                // holds 2 values for columns (a, b, c), so the message gets 2, 3,
                                // the table name and rowNo 3, and the hint names c.
                                throw new ValidationException(
                                    owner,
                                    executionOptions,
                                    "itgendid223",
                                    StringifyFormat.FormatSafe(
                                        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did223_user_message_par4"),
                                        fieldsValues.Count,
                                        insertFieldNames.Length,
                                        FullTableName,
                                        rowNo),
                                    StringifyFormat.FormatSafe(
                                        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did223_hint_par1"),
                                        StringifyFormat.JoinNull(", ",
                                            insertFieldNames
                                                .Skip(fieldsValues.Count)
                                                .Select(x => x.FullName))
                                    )
                                );
                            }

                            // Too many values: again the first row has its own code, and later
                            // rows add the row number.
                            if (rowNo == 1)
                            {
                                throw new ValidationException(
                                    owner,
                                    executionOptions,
                                    "itgendid221",
                                    StringifyFormat.FormatSafe(
                                        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did221_user_message_par3"),
                                        fieldsValues.Count,
                                        insertFieldNames.Length,
                                        FullTableName),
                                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did221_hint")
                                );
                            }

                            throw new ValidationException(
                                owner,
                                executionOptions,
                                "itgendid181",
                                StringifyFormat.FormatSafe(
                                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did181_user_message_par4"),
                                    fieldsValues.Count,
                                    insertFieldNames.Length,
                                    FullTableName,
                                    rowNo),
                                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did181_hint")
                            );
                        }

                        newInsertValues.Add(fieldsValues);

                        // Incremented only after a row has passed the checks and been added, so
                        // rowNo matches that row's position in the clause when a later row fails.
                        rowNo++;
                    }
                }

                insertValues = newInsertValues;
            }

            // This container serves the metadata lookup and fixes targetProvider for the
            // permission check. The writes in Fetch call GetNextProvider again, and with a rotator
            // that call can return a different container from this one.
            var rotatorDataContainerForMetadata = GetNextProvider(owner, executionOptions, sqlExecutionStep);
            targetProvider = rotatorDataContainerForMetadata.Provider;

            // This branch only chooses the debug trace message; it does not change what is
            // executed.
            if (DataContainerRotator != null)
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"Insert data into '{FullTableName}' from a remote data container with alias '{DataContainerRotator.DataContainerAlias}', instantiate a provider.", "itgendid256", LoggingLevel.Debug);
            } else
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"Insert data into '{FullTableName}' from the primary data container '{rotatorDataContainerForMetadata.Provider.DataContainerId}'.", "itgendid274", LoggingLevel.Debug);
            }

            // Built from the name parts parsed in OnPrepare. Its fully qualified string appears in
            // error messages and becomes the name of the returned result set.
            var entityFullQualifiedName = new ObjectSpecification(CatalogName, SchemaName, TableName);
            var entityFullQualifiedNameAsString = entityFullQualifiedName.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

            DataContainerColumnMetadata allMetadata;
            try
            {
                // Of the tuple returned by GetObjectMetadata, only the action result and the
                // metadata collection are kept.
                var (actionResult, objectMetadata, _, _, _) = rotatorDataContainerForMetadata.Provider.GetObjectMetadata(owner, executionOptions, sqlExecutionStep, entityFullQualifiedName, true);
                allMetadata = objectMetadata;

                // A non-success result becomes a validation exception naming the provider, the
                // result and the table. It is thrown inside the try, so it also passes through the
                // catch below.
                if (!actionResult.IsSuccessState())
                {
                    throw new ValidationException(
                        owner,
                        executionOptions,
                        "itgendid135",
                        StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did135_user_message_par3"), rotatorDataContainerForMetadata.Provider.Name, actionResult, FullTableName));
                }
            }
            catch (Exception e)
            {
                // Any exception from the lookup, including the validation exception above, gets
                // the provider's properties attached and is then rethrown with throw;, which keeps
                // its original stack trace.
                rotatorDataContainerForMetadata.Provider.AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, null, e);

                throw;
            }

            if (allMetadata == null)
            {
                throw new DraritixSqlException(
                    owner,
                    executionOptions,
                    "itgendid107",
                    StringifyFormat.FormatSafe(

                        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did107_user_message_par1")
                        ,
                        entityFullQualifiedNameAsString
                        )
                );
            }

            // Only the first entry of the metadata collection is used. An empty collection yields
            // a default pair whose Value is null, and that case is reported by the exception
            // below.
            var metadata = allMetadata.FirstOrDefault();
            if (metadata.Value == null)
            {
                throw new DraritixSqlException(
                    owner,
                    executionOptions,
                    "itgendid126",
                    StringifyFormat.FormatSafe(
                        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did126_user_message_par1"),
                        entityFullQualifiedNameAsString
                        )
                );
            }

            // A target that does not allow inserts is rejected before any source is read or any
            // row is written. The message includes a label of the operations the target does
            // support.
            if (!metadata.Value.CanInsert)
            {
                string supportedOperationsLabel = metadata.Value.GetSupportedOperationsLabel(owner, executionOptions);

                throw new DraritixSqlException(
                    owner,
                    executionOptions,
                    "itgendid154",
                    StringifyFormat.FormatSafe(
                        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did154_user_message_par2"),
                        entityFullQualifiedNameAsString,
                        supportedOperationsLabel
                        ),
                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did154_hint")
                );
            }

            // Field collection of the target built from its metadata. Fetch uses it to look up
            // columns by name, to pass to every provider or manager insert call, and for the
            // qualified name in messages.
            var entityFields = new DynamicEntityFieldCollection(owner, executionOptions, sqlExecutionStep, metadata.Value);

            // The returned result has exactly one column, which holds the number of rows affected;
            // Fetch fills it with one row at the end.
            var metadataField = SqlEngine.CreateRowsAffectedColumn(owner, executionOptions, "insert");

            var resultSetName = entityFullQualifiedNameAsString;

            // Nothing is written yet. The lambda runs only when the result set is enumerated, so
            // the insert happens when the result is consumed. Each call creates a fresh
            // DmlWriteProgress that Fetch fills with the write step, budget, failure log and
            // running count, and hands it to EndWriteOnFailureAsync with the Fetch enumeration.
            // The lambda captures this execution's parser, metadata, field collection and
            // parameters.
            var results = new FirehoseResultSet
            (
                owner,
                executionOptions,
                Manager,
                resultSetName,
                new SqlColumnDefinitionCollection(owner, executionOptions, new[] { metadataField }),
                (_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, _queryStatePerExecution, _outerRow, _pSqlVariableRow, _oldNewTriggerFields, _oldTriggerRow, _newTriggerRow, _sourceTriggerFields, _sourceTriggerRow) =>
                {
                    var progress = new DmlWriteProgress();

                    return QueryTree.EndWriteOnFailureAsync(
                        _owner, _executionOptions, _queryStatePerExecution, progress,
                        () => Fetch
                        (
                            _owner,
                            _executionOptions,
                            _sqlExecutionStep,
                            _queryStatePerExecution,
                            _sparseArrayPool,
                            expressionParser,
                            objectDefinition: metadata.Value,
                            entityFields,
                            parameters,
                            _pSqlVariableRow,
                            _oldNewTriggerFields,
                            _oldTriggerRow,
                            _newTriggerRow,
                            _sourceTriggerFields,
                            _sourceTriggerRow,
                            progress,
                            rotatorDataContainerForMetadata.Provider.DataContainerAlias
                        )
                    );
                },
                $"Data container insert I/O on '{metadata.Value.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)}' ({rotatorDataContainerForMetadata.Provider.DataContainerAlias})",
                SqlExecutionStepKind.DataContainerRead,
                null,
                false,
                null,
                false);

            // Hints are applied only after construction because the handler works on the built
            // result set.
            if (executionHints != null)
            {
                ResultSetNameExecutionHint.Handle(Manager, executionHints, results);
            }

            return results;
        }

        /// <summary>
        /// Async iterator that performs the write when enumerated. It picks a path: a non-null
        /// insertValues means VALUES, row by row; otherwise a selectStatement with IsBulkInsert
        /// means batched bulk writes from a materialised source, and without it a row-by-row copy
        /// of a streamed source. After the chosen path it makes the final budget check, ends the
        /// write step, records the count on the per-execution state and yields one row with that
        /// count.
        /// </summary>
        private async IAsyncEnumerable<ISparseArray> Fetch(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IQueryStatePerExecution queryStatePerExecution,
            SparseArrayPool sparseArrayPool,
            ExpressionParser expressionParser,
            ObjectDefinition objectDefinition,
            EntityFieldCollection entityFields,
            ParameterList parameters,
            ISparseArray pSqlVariableRow,
            SqlColumnDefinitionCollection oldNewTriggerFields,
            ISparseArray oldTriggerRow,
            ISparseArray newTriggerRow,
            SqlColumnDefinitionCollection sourceTriggerFields,
            ISparseArray sourceTriggerRow,
            DmlWriteProgress progress,
            string dataContainerAlias)
        {
            // Full column metadata of the target. The row checks and the remapping of parameter
            // lists into sparse arrays use it to place values at their column positions.
            DatabaseColumnDefinitionCollection metadataFields = objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep);

            // Write permission check on the columns actually targeted. Without a column list these
            // are all non-pseudo metadata fields; with a list, the metadata fields whose names
            // equal a listed column under the SQL column name comparer. It runs before the write
            // step exists, so if it throws, nothing has been written.
            DiscretionMask.CheckWrite(owner, executionOptions, targetProvider, objectDefinition.TableName, metadataFields.Where(_field => this.insertFieldNames == null ? !_field.IsPseudoColumn : insertFieldNames.Any(_name => SqlUtility.ColumnNameComparer.Equals(_name.Column, _field.Name))));

            string entityFieldsFullQualifiedName = entityFields.GetFullQualifiedName(owner, executionOptions);

            SqlExecutionStep writeSqlExecutionStep;
            // partitionCode and uniqueConstraintName stay null in this method and are passed
            // unchanged to the insert calls and row checks that take them.
            string partitionCode = null;
            string uniqueConstraintName = null;
            // Running total of inserted rows across whichever path runs. It is copied into
            // progress after each successful write call and is both traced and returned at the
            // end.
            long rowsAffected = 0;
            {
                // Child step for the write itself. It starts now with the current UTC time, is
                // labelled bulk insert or insert, and is ended after all rows with rowsAffected as
                // its count.
                writeSqlExecutionStep =
                    new SqlExecutionStep(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        $"Data container write on '{entityFieldsFullQualifiedName}'",
                        IsBulkInsert ? "bulk insert" : "insert",
                        entityFieldsFullQualifiedName,
                        null,
                        null,
                        DateTime.UtcNow,
                        null,
                        null,
                        null,
                        null,
                        null,
                        SqlExecutionStepKind.DataContainerWrite
                    );
                // Stored on progress together with the budget and failure log below, so the state
                // shared with EndWriteOnFailureAsync is in place before any row is written.
                progress.WriteSqlExecutionStep = writeSqlExecutionStep;

                // Continue after non-aborting errors in insert/upsert like 'Row not deletable'.
                (bool continueOnErrors, long? retryMaxBatchAcceptableFailedRows) = QueryTree.GetContinueOnErrors(owner, executionOptions, sqlExecutionStep, Manager, ContinueOnErrorsClause);

                // One budget per execution counts failures across the whole statement. In the
                // catch blocks, a true result from RuleOutBreach leads to a rethrow, and false
                // lets the loop continue. The parameterless call after all paths is its final
                // check.
                var budget = new QueryTree.BulkModificationBudget(
                    continueOnErrors,
                    retryMaxBatchAcceptableFailedRows,
                    executionOptions.SqlExecutionId,
                    ResultSetName,
                    IsBulkInsert ? "bulk insert" : "insert",
                    dataContainerAlias,
                    entityFieldsFullQualifiedName);
                progress.Budget = budget;
                // Failure log from the manager. In the bulk path, a log enabled on the budget
                // switches to row-by-row checking and sending in runs.
                progress.FailureLog = QueryTree.GetDmlRowFailureLog(Manager);

                // Values are part of an insert statement.
                if (insertValues != null)
                {
                    // Parsed once per execution, before the row loop, and evaluated again for each
                    // row; null when the clause is absent.
                    ProjectionMeta identifiedByField =
                        identifiedByContext == null ?
                        null :
                        expressionParser.ParseExpression(owner, executionOptions, sqlExecutionStep, Manager, SqlEngine, identifiedByContext);

                    ProjectionMeta attachToField =
                        attachToContext == null ?
                        null :
                        expressionParser.ParseExpression(owner, executionOptions, sqlExecutionStep, Manager, SqlEngine, attachToContext);

                    // Watcher of the write over the metadata fields. It can be null; when present,
                    // each remapped row is offered to it before the write, and a Stop verdict ends
                    // the loop after that row.
                    DrabeDexExecutionRowTap watcher = QueryTree.GetWatcherOfWrite(owner, executionOptions, writeSqlExecutionStep, metadataFields);

                    // If no fields has been given, use all available.
                    // In that case we can/must do the fields check in the loop.
                    // Otherwise, we could pass a non-available field here.
                    AliasedColumn[] insertFieldInfos = insertFieldNames ?? entityFields.Where(f => !f.Value.IsPseudoColumn).Select(f => new AliasedColumn(f.Value.Name)).ToArray();

                    // Positional ordinals in insert statement for error reporting.
                    long ordinalInInsert = 0;

                    // Rows are processed in clause order, and each row is written by its own
                    // insert call, not in a batch.
                    foreach (var row in insertValues)
                    {
                        // Cancellation is checked before each row, so rows already written stay
                        // written when the token fires.
                        executionOptions.CancellationToken.ThrowIfCancellationRequested();

                        // Deferred count check: without a column list each row must have exactly
                        // as many values as the target has non-pseudo columns. Example: columns
                        // id, name, qty with VALUES (1, 'x') gives 3 > 2, and qty is named in the
                        // hint. This check sits outside the try block, so the continue-on-errors
                        // budget cannot absorb it.
                        if (insertFieldNames == null && row.Count != insertFieldInfos.Length)
                        {
                            if (insertFieldInfos.Length > row.Count)
                            {
                                throw new ValidationException(
                                    owner,
                                    executionOptions,
                                    "itgendid109",
                                    StringifyFormat.FormatSafe(
                                        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did109_user_message_par3"),
                                        row.Count,
                                        insertFieldInfos.Length,
                                        entityFieldsFullQualifiedName),
                                    StringifyFormat.FormatSafe(
                                        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did109_hint_par1"),
                                        StringifyFormat.JoinNull(", ",
                                            insertFieldInfos
                                                .Skip(row.Count)
                                                .Select(x => x.FullName))
                                    )
                                );
                            }

                            throw new ValidationException(
                                owner,
                                executionOptions,
                                "itgendid225",
                                StringifyFormat.FormatSafe(
                                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did225_user_message_par3"),
                                    row.Count,
                                    insertFieldInfos.Length,
                                    entityFieldsFullQualifiedName),
                                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did225_hint")
                            );
                        }

                        // Fresh parameter list for each row, keyed by column name. It is written
                        // to the target and, on failure, serialised for the budget's report.
                        var parameterListOfRow = new Draritix.Data.ParameterList();

                        // Incremented before the try block, so a failing row is reported with its
                        // 1-based position in the VALUES clause.
                        ordinalInInsert++;

                        // Reset for each row. Only a Stop returned by the watcher ends the loop; a
                        // row that fails before reaching the watcher keeps Pass.
                        SqlExecutionRowTapVerdict rowTapVerdict = SqlExecutionRowTapVerdict.Pass;

                        try
                        {
                            // Values are matched to columns by position: value i goes to name i of
                            // the explicit or default column list, which the count checks have
                            // already made equal in length.
                            for (int i = 0; i < insertFieldInfos.Length; i++)
                            {
                                var namePerPosition = insertFieldInfos[i];

                                ProjectionMeta projectionMeta = row[i];

                                // Unknown column name. When similar names exist on the target they
                                // are offered as a hint; otherwise a fixed hint is used. The
                                // message is prefixed with the statement context, and the column
                                // name is attached to the exception.
                                if (!entityFields.TryGetField(owner, executionOptions, namePerPosition.FullName, out DatabaseColumn databaseColumn))
                                {
                                    string[] fieldNames = entityFields.Keys.ToArray();

                                    string message = namePerPosition.FullName.GetSimilarAlternatives(owner, executionOptions, fieldNames);
                                    string hints;

                                    if (!String.IsNullOrEmpty(message))
                                    {
                                        hints = StringifyFormat.FormatSafe(
                                            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did152_hint_par1"),
                                            message
                                        );
                                    }
                                    else
                                    {
                                        hints = Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did152_hint");
                                    }

                                    string message2 = StringifyFormat.FormatSafe(
                                        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did152_user_message_par2"),
                                        namePerPosition?.FullName,
                                        objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));
                                    message2 = ExpressionUtility.PrefixForErrorMessage(owner, executionOptions, Context, message2);

                                    throw new DraritixSqlException(
                                        owner,
                                        executionOptions,
                                        "itgendid152",
                                        message2,
                                        hints,
                                        null,
                                        namePerPosition?.FullName
                                    );
                                }

                                // The value expression is evaluated for this row with no outer
                                // row, but with the variable and trigger rows passed into Fetch,
                                // so the result can change between executions of the same
                                // statement.
                                var valueToSet = projectionMeta.Projection(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    sparseArrayPool,
                                    queryStatePerExecution,
                                    null,
                                    pSqlVariableRow,
                                    oldNewTriggerFields, oldTriggerRow, newTriggerRow,
                                    sourceTriggerFields, sourceTriggerRow
                                    );

                                // Null values are passed on unconverted. Other values are
                                // converted to the column's .NET type, looked up with the nullable
                                // flag set, before being added.
                                if (valueToSet != null)
                                {
                                    var dotnetType =
                                        Data.DotnetDataType.GetType(
                                            owner,
                                            executionOptions,
                                            databaseColumn.DotnetDataType,
                                            true);

                                    valueToSet = Data.DataUtility.ConvertTo(owner, executionOptions, dotnetType, valueToSet);
                                }

                                // Each value is stored under the column name together with the
                                // column's declared .NET type.
                                parameterListOfRow.Add(
                                    owner, executionOptions,
                                    namePerPosition.FullName,
                                    databaseColumn.DotnetDataType,
                                    valueToSet
                                    );
                            }

                            // Evaluated after the column values and passed to the insert call
                            // along with attachTo; both are null when their clause is absent.
                            var identifiedBy =
                                identifiedByField == null ?
                                    null :
                                    identifiedByField.Projection(
                                        owner, executionOptions, sqlExecutionStep, sparseArrayPool, queryStatePerExecution, null, pSqlVariableRow,
                                        oldNewTriggerFields, oldTriggerRow, newTriggerRow,
                                        sourceTriggerFields, sourceTriggerRow
                                        );

                            var attachTo =
                                attachToField == null ?
                                    null :
                                    attachToField.Projection(
                                        owner, executionOptions, sqlExecutionStep, sparseArrayPool, queryStatePerExecution, null, pSqlVariableRow,
                                        oldNewTriggerFields, oldTriggerRow, newTriggerRow,
                                        sourceTriggerFields, sourceTriggerRow
                                        );

                            // The parameter list is remapped into a sparse array in metadata
                            // column order and checked against the object definition before
                            // writing. A failed check throws into the catch below and is handled
                            // like a failed write.
                            SqlUtility.CheckRow(owner, executionOptions, sqlExecutionStep, Manager, (ISparseArray)parameterListOfRow.RemapToSparseArray(owner, executionOptions, sparseArrayPool, metadataFields), objectDefinition, 0, uniqueConstraintName, false, "insert", FullTableName, "itgendid424");

                            // The remap is done again for the watcher instead of reusing the array
                            // given to CheckRow.
                            if (watcher is not null)
                            {
                                var row4Watch = parameterListOfRow.RemapToSparseArray(owner, executionOptions, sparseArrayPool, metadataFields);

                                // Errors on context are also detected in watcher at injection-point.
                                // No need for a double hint and having logic further down.
                                // Near the writing of the row is probably better.
                                rowTapVerdict = await QueryTree.OfferRowToWatcherAsync(owner, executionOptions, watcher, writeSqlExecutionStep, row4Watch).ConfigureAwait(false);
                            }

                            // Resolved for each row, so with a rotator consecutive rows can be
                            // written to different containers. When no container is returned, the
                            // manager performs the insert instead.
                            var provider = GetNextProvider(owner, executionOptions, sqlExecutionStep);
                            if (provider != null)
                            {
                                var (actionResult, insertResponse) = provider.Provider.InsertReturnAffectedCount(owner, executionOptions, writeSqlExecutionStep, entityFields, parameterListOfRow, partitionCode, identifiedBy, attachTo);

                                // A null response counts as zero rows. The count is read before
                                // the success check, but it is added to the total only after the
                                // check passes.
                                long providerAffectedCount = insertResponse?.RowsInserted ?? 0;

                                if (!actionResult.IsSuccessState())
                                {
                                    throw new ValidationException(
                                        owner,
                                        executionOptions,
                                        "itgendid108",
                                        StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did108_user_message_par3"), provider.Provider.Name, actionResult, entityFieldsFullQualifiedName));
                                }

                                rowsAffected += providerAffectedCount;

                                progress.RowsAffected = rowsAffected;
                            }
                            else
                            {
                                // Insert through the manager; its reported count is added
                                // directly.
                                rowsAffected += Manager.InsertQueryWithAffectedCount(owner, executionOptions, writeSqlExecutionStep, entityFields, parameterListOfRow, partitionCode, identifiedBy, attachTo).RowsInserted;

                                progress.RowsAffected = rowsAffected;
                            }
                        }
                        catch (Exception e)
                        {
                            // The budget decides: true rethrows and aborts the statement, false
                            // records the failure and continues with the next row. The row's
                            // values are serialised through a delegate, so JSON is built only when
                            // the budget asks for it.
                            if (budget.RuleOutBreach(owner, executionOptions, e, ordinalInInsert, () => QueryTree.ParameterValuesAsJson(parameterListOfRow), "failed"))
                            {
                                throw;
                            }
                        }

                        // Only 'break;'able.
                        if (rowTapVerdict == SqlExecutionRowTapVerdict.Stop)
                        {
                            // Stop is applied after the current row's write attempt, so that row
                            // is still written.
                            break;
                        }
                    }
                }
                else
                if (selectStatement != null)
                {
                    // Bulk path: the whole source is read first, then written in batches through
                    // InsertBulk.
                    if (IsBulkInsert)
                    {
                        // Bulk of data.
                        var selectStatementTree = new SelectStatementTree(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            Manager,
                            ExecutionEnvironment,
                            QueryPlanState);

                        // The source SELECT is prepared and executed at write time, so it reads
                        // the data as it is when the insert result is enumerated.
                        selectStatementTree.Prepare(owner, executionOptions, sqlExecutionStep, selectStatement);

                        var queryResults = selectStatementTree.Execute(
                            owner, executionOptions, sqlExecutionStep, parameters, null, expressionParser,
                            queryStatePerExecution);

                        // The whole source result is materialised into an array before anything is
                        // written, so memory grows with the source size; batching limits only the
                        // size of each write call.
                        var items = await queryResults.GetDataEnumerator(owner, executionOptions, queryStatePerExecution, sqlExecutionStep, sparseArrayPool, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow)
                            .ToArrayAsync(executionOptions.CancellationToken)
                            .ConfigureAwait(false);

                        // Check result set.
                        if (queryResults != null && queryResults.Fields != null
                            && items != null)
                        {
                            // Copy permission check on the source columns before any row is
                            // written.
                            DiscretionMask.CheckCopy(owner, executionOptions, queryResults.Fields);

                            // Expected source width: the column list length, or otherwise
                            // metadataFields.Count, which counts all metadata fields.
                            int itemValueCount = insertFieldNames?.Length ?? metadataFields.Count;

                            // Example: SELECT a, b into a column list (x, y, z) fails with
                            // expected 3 and got 2.
                            if (queryResults.FieldCount != itemValueCount)
                            {
                                throw new ValidationException(
                                    owner,
                                    executionOptions,
                                    "itgendid196",
                                    StringifyFormat.FormatSafe(
                                        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_did196_msg_par2"),
                                        itemValueCount,
                                        queryResults.FieldCount
                                    )
                                );
                            }

                            SqlColumnDefinitionCollection targetFields;
                            Dictionary<int, Func<object, object>> typeConverter = null;
                            // With an explicit list, each listed target column is cloned with
                            // index i, so source position i is written to the i-th listed column,
                            // and a converter is kept only where GetTypeConverter returns one.
                            // Without a list the source fields are used as the target fields as
                            // they are, and no conversion takes place.
                            if (insertFieldNames != null && insertFieldNames.Length > 0)
                            {
                                targetFields = new Data.SqlColumnDefinitionCollection();
                                typeConverter = new Dictionary<int, Func<object, object>>();

                                int i = 0;
                                foreach (var insertFieldInfo in insertFieldNames)
                                {
                                    // The column is rejected when it is missing or resolves to
                                    // null. The tip with similar names is appended only when any
                                    // are found.
                                    if (!entityFields.TryGetField(owner, executionOptions, insertFieldInfo.FullName, out var targetColumn)
                                        || targetColumn == null)
                                    {
                                        string[] fieldNames = entityFields.Keys.ToArray();
                                        string message = insertFieldInfo.FullName.GetSimilarAlternatives(owner, executionOptions, fieldNames);

                                        throw new ValidationException(
                                            owner,
                                            executionOptions,
                                            "itgenerr122",
                                            StringifyFormat.FormatSafe(
                                                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_column_with_tip_par3"),
                                                insertFieldInfo.FullName,
                                                entityFieldsFullQualifiedName,
                                                string.IsNullOrEmpty(message) ? string.Empty :
                                                    " " +
                                                    StringifyFormat.FormatSafe(
                                                        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_column_tip_par1"),
                                                        message)
                                            )
                                        );
                                    }

                                    targetFields.Add(targetColumn.Clone(owner, executionOptions, i));

                                    var sourceColumn = queryResults.GetFieldByIndex(owner, executionOptions, i);

                                    var sourceDotNetType = DotnetDataType.GetType(
                                        owner,
                                        executionOptions,
                                        sourceColumn.DotnetDataType,
                                        true);

                                    var targetDotNetType = DotnetDataType.GetType(
                                        owner,
                                        executionOptions,
                                        targetColumn.DotnetDataType,
                                        true);

                                    // Called with no column metadata, the target type in the
                                    // second position and the source type in the fourth.
                                    var converter = TypeUtility.GetTypeConverter(owner, executionOptions, null, targetDotNetType, null, sourceDotNetType);

                                    if (converter != null)
                                    {
                                        typeConverter[i] = converter;
                                    }

                                    i++;
                                }
                            }
                            else
                            {
                                // No correction in row necessary.
                                targetFields = queryResults.Fields;
                            }

                            // These retry settings stay at zero and are passed to every InsertBulk
                            // call in this path.
                            int maxBatchRetryCount = 0;
                            int retryBatchIntervalMs = 0;
                            long retryMaxBatchAcceptableFailedRowsBulk = 0;
                            long? maxBatchSizeRows;

                            // Only a numeric constant is accepted here. Values below 1, such as 0
                            // or -5, are rejected; no constant means no limit.
                            if (MaxBatchSizeRowsExpression != null)
                            {
                                maxBatchSizeRows = Coerce.ConvertToInt64(owner, executionOptions, sqlExecutionStep, Manager, MaxBatchSizeRowsExpression);

                                if (maxBatchSizeRows < 1)
                                {
                                    throw new ValidationException(
                                        owner,
                                        executionOptions,
                                        "itgensql865",
                                        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql360_user_message"),
                                        StringifyFormat.FormatSafe(
                                            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql360_hint_par1"),
                                            maxBatchSizeRows
                                        )
                                    );
                                }
                            }
                            else
                            {
                                maxBatchSizeRows = null;
                            }

                            // One flag per source row, set when that row's type correction failed
                            // and the budget allowed the statement to continue. Only the
                            // failure-log branch below reads these flags.
                            bool[] rowCorrectionFailed = new bool[items.Length];

                            // Do row corrections if type differs.
                            if (typeConverter?.Any() == true)
                            {
                                // Conversion replaces values inside the materialised rows. Null
                                // values are left alone, and a value is written back only when the
                                // converter returns a different object reference.
                                for (int rowOrdinal = 0; rowOrdinal < items.Length; rowOrdinal++)
                                {
                                    var row = items[rowOrdinal];

                                    try
                                    {
                                        foreach (var convertPerColumn in typeConverter)
                                        {
                                            var incomingValue = row[convertPerColumn.Key];

                                            var converter = convertPerColumn.Value;

                                            if (incomingValue != null)
                                            {
                                                var correctedValue = converter(incomingValue);

                                                if (incomingValue != correctedValue)
                                                {
                                                    row[convertPerColumn.Key] = correctedValue;
                                                }
                                            }
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                        // rowOrdinal + 1 is the 1-based source row number, e.g.
                                        // the first row is reported as 1. True rethrows; otherwise
                                        // the row is flagged and the loop moves on.
                                        if (budget.RuleOutBreach(owner, executionOptions, e, rowOrdinal + 1, () => QueryTree.BulkModificationBudget.RowValuesAsJson(row, targetFields), "failed"))
                                        {
                                            throw;
                                        }

                                        rowCorrectionFailed[rowOrdinal] = true;
                                    }
                                }
                            }

                            // Union of the used positions over all rows, sorted. Example: rows
                            // using {0, 2} and {1, 2} give [0, 1, 2]. It is attached to each
                            // result set sent to InsertBulk.
                            int[] statementPositionsInUse = items.SelectMany(_row => _row.GetUsedPositions()).Distinct().OrderBy(_position => _position).ToArray();

                            // The configured maximum is used when it is below the row count;
                            // otherwise all rows go in one batch. Math.Max keeps the size at 1 or
                            // more, so an empty source never makes the loop step by zero. Example:
                            // 2,500 rows with a maximum of 1,000 give batches starting at 0, 1,000
                            // and 2,000, the last holding 500 rows.
                            int batchSize = maxBatchSizeRows is not null && maxBatchSizeRows.Value < items.Length ? (int)maxBatchSizeRows.Value : Math.Max(1, items.Length);

                            // Watcher over the target fields; it can be null, in which case whole
                            // batches are written.
                            var watcher = QueryTree.GetWatcherOfWrite(owner, executionOptions, writeSqlExecutionStep, targetFields);

                            // Set by the watcher; when true, the loop ends after the current batch
                            // has been written.
                            bool stop = false;
                            for (int batchStart = 0; batchStart < items.Length; batchStart += batchSize)
                            {
                                executionOptions.CancellationToken.ThrowIfCancellationRequested();

                                // Deferred Skip/Take over the array. It reuses the row objects, so
                                // changes made to them later affect the materialised items.
                                var batch = items
                                    .Skip(batchStart)
                                    .Take(Math.Min(batchSize, items.Length - batchStart));

                                IEnumerable<ISparseArray> batchToWrite = batch;

                                // With a watcher, the batch can be cut down to the rows it lets
                                // through, and the stop flag it returns ends the outer loop after
                                // this batch.
                                if (watcher is not null)
                                {
                                    (List<ISparseArray> batchToWriteContinued, stop) = await QueryTree.OfferRowsToWatcherAsync(owner, executionOptions, watcher, writeSqlExecutionStep, batch).ConfigureAwait(false);

                                    batchToWrite = batchToWriteContinued;
                                }

                                // String values are cleaned for SQL in place before writing.
                                // ToArray takes a snapshot of the positions so that assigning into
                                // the row does not change the sequence being iterated.
                                foreach (var row in batchToWrite)
                                {
                                    foreach (int position in row.GetUsedPositions().ToArray())
                                    {
                                        if (row[position] is string valueString)
                                        {
                                            row[position] = valueString.CleanStringAsSqlValue(owner, executionOptions);
                                        }
                                    }
                                }

                                // Resolved once per batch, so with a rotator different batches can
                                // go to different containers.
                                var provider = GetNextProvider(owner, executionOptions, sqlExecutionStep);

                                // With a failure log, each row is checked on its own and rows are
                                // sent in runs. A row that fails its check is logged individually,
                                // while the good rows before it are still inserted.
                                if (budget.FailureLogEnabled)
                                {
                                    // Explore one by one in case of dumping.

                                    IDataProvider? targetProvider = provider?.Provider;

                                    // Parallel lists holding the pending run of rows and their
                                    // 1-based ordinals in the source.
                                    List<ISparseArray> rowsToSend = new List<ISparseArray>();
                                    List<long> ordinalsToSend = new List<long>();
                                    // Counts rows within this batch. ordinal = batchStart +
                                    // batchRelativeOrdinal indexes rowCorrectionFailed; e.g. the
                                    // third row of the batch starting at 1,000 is index 1,002 and
                                    // is reported as 1,003.
                                    int batchRelativeOrdinal = 0;

                                    // Wraps the given rows in a result set with the shared
                                    // positions and inserts it through the provider, or through
                                    // the manager when there is none. A non-success provider
                                    // result becomes a validation exception instead of a returned
                                    // response.
                                    InsertResponse InsertRows(IReadOnlyList<ISparseArray> rows)
                                    {
                                        var rowsResultSet = new ResultSet(owner, executionOptions, Manager, "itgensql720", QueryTreeType.Insert, new DatabaseColumnDefinitionCollection(owner, executionOptions, targetFields), rows);
                                        rowsResultSet.PositionsInUse = statementPositionsInUse;

                                        if (targetProvider == null)
                                        {
                                            return Manager.InsertBulk(owner, executionOptions, writeSqlExecutionStep, entityFields, rowsResultSet, maxBatchSizeRows, partitionCode, maxBatchRetryCount, retryBatchIntervalMs, retryMaxBatchAcceptableFailedRowsBulk);
                                        }

                                        var (rowsActionResult, rowsResponse) = targetProvider.InsertBulk(owner, executionOptions, writeSqlExecutionStep, entityFields, rowsResultSet, maxBatchSizeRows, partitionCode, maxBatchRetryCount, retryBatchIntervalMs, retryMaxBatchAcceptableFailedRowsBulk);

                                        if (!rowsActionResult.IsSuccessState())
                                        {
                                            throw new ValidationException(
                                                owner,
                                                executionOptions,
                                                "itgendid159",
                                                StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did159_user_message_par3"), targetProvider.Name, rowsActionResult, entityFieldsFullQualifiedName));
                                        }

                                        return rowsResponse;
                                    }

                                    // Flushes the pending run. It returns 0 when nothing is
                                    // pending; otherwise it gives copies of both lists to
                                    // DmlBatchExecutor with the provider's failure mode (the
                                    // default when there is no provider), InsertRows and the
                                    // budget. It then clears the lists so the next run starts
                                    // empty; the copies keep the executor's input intact after the
                                    // clear.
                                    long SendBulkInsertWithBudget()
                                    {
                                        if (rowsToSend.Count == 0)
                                        {
                                            return 0;
                                        }

                                        long sent = DmlBatchExecutor.Execute(
                                            owner,
                                            executionOptions,
                                            rowsToSend.ToList(),
                                            ordinalsToSend.ToList(),
                                            targetProvider?.InsertBulkFailureMode ?? default(DmlBatchFailureMode),
                                            InsertRows,
                                            budget,
                                            _row => QueryTree.BulkModificationBudget.RowValuesAsJson(_row, targetFields));

                                        rowsToSend.Clear();
                                        ordinalsToSend.Clear();

                                        return sent;
                                    }

                                    foreach (var row in batchToWrite)
                                    {
                                        int ordinal = batchStart + batchRelativeOrdinal;
                                        batchRelativeOrdinal++;

                                        // Rows whose type correction failed were already reported
                                        // to the budget and are left out here.
                                        if (!rowCorrectionFailed[ordinal])
                                        {
                                            try
                                            {
                                                // Each row is checked on its own by wrapping it in a
                                                // one-row result set over the target fields.
                                                SqlUtility.CheckRows(owner, executionOptions, sqlExecutionStep, Manager, new ResultSet(owner, executionOptions, Manager, "itgensql720", QueryTreeType.Insert, new DatabaseColumnDefinitionCollection(owner, executionOptions, targetFields), new [] { row }), null, null, false, "fetch", null, "itgensql773");

                                                rowsToSend.Add(row);
                                                // Ordinal stored 1-based across the whole source,
                                                // matching the numbering used for correction
                                                // failures.
                                                ordinalsToSend.Add(ordinal + 1);
                                            }
                                            catch (Exception e)
                                            {
                                                // On a failed check the pending run is flushed
                                                // first, so earlier good rows are inserted before
                                                // this row's failure is recorded. The failing row
                                                // itself is not sent.
                                                rowsAffected += SendBulkInsertWithBudget();
                                                progress.RowsAffected = rowsAffected;

                                                // Unlike RuleOutBreach, this records the failure
                                                // without a rethrow decision at this point.
                                                budget.RecordFailure(owner, executionOptions, e, ordinal + 1, () => QueryTree.BulkModificationBudget.RowValuesAsJson(row, targetFields), "failed");
                                            }
                                        }
                                    }

                                    // Don't leave a row unattended.
                                    rowsAffected += SendBulkInsertWithBudget();
                                    progress.RowsAffected = rowsAffected;
                                }
                                else
                                {
                                    // Without a failure log, the whole batch is checked and sent
                                    // as one result set, and any check or write failure propagates
                                    // out of Fetch.
                                    var resultSet = new ResultSet(owner, executionOptions, Manager, "itgensql720", QueryTreeType.Insert, new DatabaseColumnDefinitionCollection(owner, executionOptions, targetFields), batchToWrite);
                                    resultSet.PositionsInUse = statementPositionsInUse;
                                    SqlUtility.CheckRows(owner, executionOptions, sqlExecutionStep, Manager, resultSet, null, null, false, "fetch", null, "itgensql773");

                                    if (provider != null)
                                    {
                                        var (actionResult, insertResponse) = provider.Provider.InsertBulk(owner, executionOptions, writeSqlExecutionStep, entityFields, resultSet, maxBatchSizeRows, partitionCode, maxBatchRetryCount, retryBatchIntervalMs, retryMaxBatchAcceptableFailedRowsBulk);

                                        var providerAffectedCount = insertResponse.RowsInserted;

                                        if (!actionResult.IsSuccessState())
                                        {
                                            throw new ValidationException(
                                                owner,
                                                executionOptions,
                                                "itgendid159",
                                                StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did159_user_message_par3"), provider.Provider.Name, actionResult, entityFieldsFullQualifiedName));
                                        }

                                        rowsAffected += providerAffectedCount;

                                        progress.RowsAffected = rowsAffected;
                                    }
                                    else
                                    {
                                        rowsAffected += Manager.InsertBulk(owner, executionOptions, writeSqlExecutionStep, entityFields, resultSet, maxBatchSizeRows, partitionCode, maxBatchRetryCount, retryBatchIntervalMs, retryMaxBatchAcceptableFailedRowsBulk).RowsInserted;

                                        progress.RowsAffected = rowsAffected;
                                    }
                                }

                                // Traced after each batch with the running total, not the size of
                                // the batch.
                                DraritixTrace.WriteLine(owner, executionOptions, $"Inserted {rowsAffected:N0} rows in '{entityFieldsFullQualifiedName}'.", "itgendid273", LoggingLevel.Debug, recordsAffected: rowsAffected);

                                // Checked after the write, so the batch cut down by the watcher is
                                // still written before stopping.
                                if (stop)
                                {
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        // One by one transfer of values to transfer locally since 1) other data container and 2) selection may not be available by the source data container.
                        List<AdditionalExpression> additionalExpressions = new List<AdditionalExpression>(2);

                        // Extra select columns are appended after the source columns under
                        // reserved aliases. The row loop recognises them by name and passes their
                        // values to the insert call instead of writing them to a column.
                        if (identifiedByContext is not null)
                        {
                            additionalExpressions.Add(new AdditionalExpression { Expression = identifiedByContext, Alias = "$identified_by" });
                        }

                        if (attachToContext is not null)
                        {
                            additionalExpressions.Add(new AdditionalExpression { Expression = attachToContext, Alias = "$attach_to" });
                        }

                        var selectStatementTree = new SelectStatementTree(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            Manager,
                            ExecutionEnvironment,
                            QueryPlanState);

                        // The select is prepared with the extra expressions, so its result has the
                        // source columns followed by the extras.
                        selectStatementTree.Prepare(owner, executionOptions, sqlExecutionStep, selectStatement, additionalExpressions.ToArray());

                        // Executed at write time like the bulk path, but its rows are streamed
                        // below rather than materialised.
                        var results = selectStatementTree.Execute(
                            owner, executionOptions, sqlExecutionStep, parameters, null, expressionParser,
                            queryStatePerExecution);

                        if (results != null && results.Fields != null)
                        {
                            // Copy permission check on all result fields, including the appended
                            // extras.
                            DiscretionMask.CheckCopy(owner, executionOptions, results.Fields);

                            // Source width without the extras. Example: SELECT a, b with both
                            // clauses gives FieldCount 4 and a width of 2.
                            int resultFieldCount = results.FieldCount - additionalExpressions.Count;

                            if (insertFieldNames == null)
                            {
                                // The default column list is stored in the field, not in a local,
                                // so it stays set for later executions of this tree.
                                insertFieldNames =
                                    entityFields
                                        .Where(f => !f.Value.IsPseudoColumn)
                                        .Select(f => new AliasedColumn(f.Value.Name))
                                        .ToArray();
                            }

                            // Same checks and codes as the VALUES path without a column list: too
                            // few values names the missing columns, too many uses a fixed hint.
                            if (resultFieldCount != insertFieldNames.Length)
                            {
                                if (insertFieldNames.Length > resultFieldCount)
                                {
                                    throw new ValidationException(
                                        owner,
                                        executionOptions,
                                        "itgendid109",
                                        StringifyFormat.FormatSafe(
                                            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did109_user_message_par3"),
                                            resultFieldCount,
                                            insertFieldNames.Length,
                                            entityFieldsFullQualifiedName),
                                        StringifyFormat.FormatSafe(
                                            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did109_hint_par1"),
                                            StringifyFormat.JoinNull(", ",
                                                insertFieldNames
                                                    .Skip(resultFieldCount)
                                                    .Select(x => x.FullName))
                                        )
                                    );
                                }

                                throw new ValidationException(
                                    owner,
                                    executionOptions,
                                    "itgendid225",
                                    StringifyFormat.FormatSafe(
                                        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did225_user_message_par3"),
                                        resultFieldCount,
                                        insertFieldNames.Length,
                                        entityFieldsFullQualifiedName),
                                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did225_hint")
                                );
                            }

                            // Converters keyed by source position; positions without one are
                            // written as they come.
                            Dictionary<int, Func<object, object>> typeConverter = new Dictionary<int, Func<object, object>>();

                            int insertColumnOrdinal = 0;
                            foreach (var insertFieldInfo in insertFieldNames)
                            {
                                // Looked up by Column here, while the bulk path looks up by
                                // FullName. A missing column aborts before any row is read.
                                var intendedColumn = entityFields.GetField(owner, executionOptions, insertFieldInfo.Column);

                                if (intendedColumn == null)
                                {
                                    throw new DraritixSqlException(
                                        owner,
                                        executionOptions,
                                        "itgendid236",
                                        StringifyFormat.FormatSafe(
                                            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did236_par2"),
                                            insertFieldInfo.Column,
                                            objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)
                                        ),
                                        null,
                                        null,
                                        null
                                    );
                                }

                                // sourceDotNetType is derived from the target column and
                                // targetDotNetType from the incoming column, both with nullability
                                // defaulting to true. In the call below they take the same
                                // positions as the bulk path's target and source types.
                                var sourceDotNetType = DotnetDataType.GetType(
                                   owner,
                                   executionOptions,
                                   intendedColumn.DotnetDataType,
                                   intendedColumn.Nullable.GetValueOrDefault(true));

                                // Incoming column at the same ordinal as the listed target column.
                                var incomingColumn = results.GetFieldByIndex(owner, executionOptions, insertColumnOrdinal);

                                var targetDotNetType = DotnetDataType.GetType(
                                   owner,
                                   executionOptions,
                                   incomingColumn.DotnetDataType,
                                   incomingColumn.Nullable.GetValueOrDefault(true));

                                // In case of casting and proper type found.
                                var converter = TypeUtility.GetTypeConverter(owner, executionOptions, intendedColumn, sourceDotNetType, incomingColumn, targetDotNetType);

                                if (converter != null)
                                {
                                    typeConverter.AddSafe(owner, executionOptions, insertColumnOrdinal, converter);
                                }

                                insertColumnOrdinal++;
                            }

                            // Cache from source position to target name, filled on the first row
                            // that uses a position and reused for later rows.
                            Dictionary<int, AliasedColumn> insertFieldPerPosition = new Dictionary<int, AliasedColumn>();

                            // Positional ordinals in insert statement for error reporting.
                            long rowOrdinal = 0;

                            // Watcher over the source result fields, so it sees rows as they come
                            // from the select.
                            DrabeDexExecutionRowTap watcher = QueryTree.GetWatcherOfWrite(owner, executionOptions, writeSqlExecutionStep, results.Fields);

                            // Source rows are streamed, so each row is written before the next one
                            // is read.
                            await foreach (ISparseArray row in results.GetDataEnumerator(owner, executionOptions, queryStatePerExecution, sqlExecutionStep, sparseArrayPool, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow).WithCancellation(executionOptions.CancellationToken).ConfigureAwait(false))
                            {
                                // Cancellation is checked before each source row; rows already
                                // written stay written.
                                executionOptions.CancellationToken.ThrowIfCancellationRequested();

                                // Reset for each row; only a Stop from the watcher ends the loop.
                                SqlExecutionRowTapVerdict rowTapVerdict = SqlExecutionRowTapVerdict.Pass;

                                try
                                {
                                    // Source row checked against the result fields with its
                                    // 0-based ordinal, before the values are mapped.
                                    SqlUtility.CheckRow(owner, executionOptions, sqlExecutionStep, Manager, row, results.Fields, rowOrdinal, objectDefinition, null, false, "insert", FullTableName, "itgendid421");

                                    var parameterListOfRow = new Draritix.Data.ParameterList();

                                    object identifiedBy = null;
                                    object attachToEntityId = null;

                                    // Only positions present in the sparse row are visited, so a
                                    // column missing from the row gets no parameter at all.
                                    foreach (var position in row.GetUsedPositions())
                                    {
                                        if (!insertFieldPerPosition.TryGetValue(position, out AliasedColumn namePerPosition))
                                        {
                                            // Positions inside the column list map to it. Higher
                                            // positions, which hold the appended extras, take the
                                            // name of the source field at that index.
                                            if (insertFieldNames != null && position < insertFieldNames.Length)
                                            {
                                                namePerPosition = insertFieldNames[position];
                                            }
                                            else
                                            {
                                                namePerPosition = new AliasedColumn(results.GetFieldByIndex(owner, executionOptions, (int)position).Name);
                                            }

                                            insertFieldPerPosition[position] = namePerPosition;
                                        }

                                        object valueToSet;

                                        // String values are cleaned for SQL before any other
                                        // handling; other values are taken as they are.
                                        if (row[position] is String valueString)
                                        {
                                            valueToSet = valueString.CleanStringAsSqlValue(owner, executionOptions);
                                        }
                                        else
                                        {
                                            valueToSet = row[position];
                                        }

                                        // Extras are recognised by their reserved names; they are
                                        // neither converted nor added to the parameter list.
                                        if (namePerPosition.FullName == "$attach_to")
                                        {
                                            attachToEntityId = valueToSet;
                                        }
                                        else
                                        if (namePerPosition.FullName == "$identified_by")
                                        {
                                            identifiedBy = valueToSet;
                                        }
                                        else
                                        {
                                            // Conversion is applied only to column values, and a
                                            // null converter is skipped.
                                            if (typeConverter.TryGetValue(position, out var converter)
                                                && converter != null)
                                            {
                                                valueToSet = converter(valueToSet);
                                            }

                                            // Names from the column list were validated above, so
                                            // a null lookup here leaves the value out instead of
                                            // reporting it.
                                            var databaseColumn = entityFields.GetField(owner, executionOptions, namePerPosition.Column);

                                            if (databaseColumn != null)
                                            {
                                                parameterListOfRow.Add(
                                                    owner, executionOptions,
                                                    namePerPosition.FullName,
                                                    databaseColumn.DotnetDataType,
                                                    valueToSet,
                                                    null, false, false);
                                            }
                                        }
                                    }

                                    // The mapped parameter list is remapped in metadata order and
                                    // checked against the object definition, as in the VALUES
                                    // path.
                                    SqlUtility.CheckRow(owner, executionOptions, sqlExecutionStep, Manager, (ISparseArray)parameterListOfRow.RemapToSparseArray(owner, executionOptions, sparseArrayPool, metadataFields), objectDefinition, 0, uniqueConstraintName, false, "insert", FullTableName, "itgendid425");

                                    // Errors on context are also detected in watcher at injection-point.
                                    // No need for a double hint and having logic further down.
                                    // Near the writing of the row is probably better.
                                    rowTapVerdict = await QueryTree.OfferRowToWatcherAsync(owner, executionOptions, watcher, writeSqlExecutionStep, row).ConfigureAwait(false);

                                    // Resolved for each row, so with a rotator rows can go to
                                    // different containers; when none is returned, the manager
                                    // inserts.
                                    var provider = GetNextProvider(owner, executionOptions, sqlExecutionStep);
                                    if (provider != null)
                                    {
                                        var (actionResult, insertResponse) = provider.Provider.InsertReturnAffectedCount(owner, executionOptions, writeSqlExecutionStep, entityFields, parameterListOfRow, partitionCode, identifiedBy, attachToEntityId);

                                        // A null response counts as zero; the count is added only
                                        // after the success check passes.
                                        long providerAffectedCount = insertResponse?.RowsInserted ?? 0;

                                        if (!actionResult.IsSuccessState())
                                        {
                                            throw new ValidationException(
                                                owner,
                                                executionOptions,
                                                "itgendid233",
                                                StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did110_user_message_par3"), provider.Provider.Name, actionResult, entityFieldsFullQualifiedName));
                                        }

                                        rowsAffected += providerAffectedCount;

                                        progress.RowsAffected = rowsAffected;

                                        // Debug trace for each row, carrying the running total.
                                        DraritixTrace.WriteLine(owner, executionOptions, $"Inserted row #{rowsAffected:N0} in '{entityFieldsFullQualifiedName}'.", "itgendid272", LoggingLevel.Debug, recordsAffected: rowsAffected);
                                    }
                                    else
                                    {
                                        rowsAffected += Manager.InsertQueryWithAffectedCount(owner, executionOptions, writeSqlExecutionStep, entityFields, parameterListOfRow, partitionCode, identifiedBy, attachToEntityId).RowsInserted;

                                        progress.RowsAffected = rowsAffected;
                                    }
                                }
                                catch (Exception e)
                                {
                                    // rowOrdinal + 1 is the 1-based source row number; true
                                    // rethrows, and false continues with the next row.
                                    if (budget.RuleOutBreach(owner, executionOptions, e, rowOrdinal + 1, () => QueryTree.BulkModificationBudget.RowValuesAsJson(row, results.Fields), "failed"))
                                    {
                                        throw;
                                    }
                                }

                                // Incremented after the try block, so failed rows also advance it
                                // and reported ordinals stay aligned with the source.
                                rowOrdinal++;

                                // Only 'break;'able.
                                if (rowTapVerdict == SqlExecutionRowTapVerdict.Stop)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }

                // Final budget check once all rows have been attempted, made on every path.
                budget.RuleOutBreach(owner, executionOptions);

                // Ends the write step with the total count, which is passed as both of its count
                // arguments.
                writeSqlExecutionStep.End(owner, executionOptions, rowsAffected, rowsAffected, null, null, null, null);
                // Makes the count available as the last rows affected of this execution.
                queryStatePerExecution.SetLastRowsAffected(owner, executionOptions, rowsAffected);
            }

            // Single output row of width 1 holding the total, taken from the pool.
            yield return SparseArray.CreateWithPooling(owner, executionOptions, 1, sparseArrayPool, rowsAffected);
        }
        
        /// <summary>
        /// The rotator wins when present and is asked on each call. Otherwise the active
        /// connection's provider is adapted for writing to the target through
        /// GetDefaultProviderOfWrite and cached; without an active connection it throws. The cache
        /// is filled once per tree, so a later change of the active connection does not reach this
        /// tree.
        /// </summary>
        private RotatedDataContainer GetNextProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            if (DataContainerRotator != null)
            {
                return DataContainerRotator.GetNext(owner, executionOptions, sqlExecutionStep, Manager);
            }

            if (defaultRotatorDataContainer == null)
            {
                IDataProvider? activeConnectionProvider = Manager.ActiveConnectionProvider;
                if (activeConnectionProvider == null)
                {
                    throw new ValidationException(
                        owner,
                        executionOptions,
                        "itgendid148",
                        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did148_user_message"),
                        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did148_hint")
                    );
                }

                activeConnectionProvider = GetDefaultProviderOfWrite(owner, executionOptions, sqlExecutionStep, activeConnectionProvider, new ObjectSpecification(CatalogName, SchemaName, TableName));

                defaultRotatorDataContainer = new RotatedDataContainer(activeConnectionProvider.DataContainerAliasNotNull, activeConnectionProvider);
            }

            return defaultRotatorDataContainer;
        }

        /// <summary>
        /// Reads the parse tree once and stores everything execution needs. The order matters: the
        /// distributed-database check needs FullTableName and DataContainerRotator, and
        /// CheckForErrors runs last so that error nodes collected by the visits of the field list
        /// and the select are reported.
        /// </summary>
        protected override QueryTree<DraritixSQL.InsertStatementContext> OnPrepare(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DraritixSQL.InsertStatementContext context)
        {
            if (context == null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgensql609",
                    "Context has no value."
                );
            }

            // Bulk mode depends only on the presence of the bulk keyword; Fetch uses it only when
            // the source is a SELECT.
            IsBulkInsert = context.bulk() != null;

            // Kept unevaluated; the bulk path in Fetch converts it to a number and checks its
            // range.
            MaxBatchSizeRowsExpression = context.batchsize;
            ContinueOnErrorsClause = context.continueOnErrorsClause();

            // Hints need their own module licence, checked here during preparation, before any
            // execution.
            if (context.executionHints() is DraritixSQL.ExecutionHintsContext eh)
            {
                if (!LicenseUtility.IsModuleLicensed(owner, executionOptions, "DraritixSqlHints"))
                {
                    throw new DraritixLicenceException(
                        owner,
                        executionOptions,
                        "itgenlic756",
                        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lic756_user_message"));
                }

                this.executionHints = new ExecutionHints();

                // HINTS '<<' exec_hint_list '>>' | HINTS;
                for (int i = 1; i < eh.ChildCount - 1; i++)
                {
                    // Children from index 1 to ChildCount - 2 are parsed as hints, e.g. with 4
                    // children, indexes 1 and 2.
                    this.executionHints.Add(ExpressionUtility.Parse(owner, executionOptions, sqlExecutionStep, Manager, eh.GetChild(i)));
                }

                // Only the first result-set-name hint is used; without one, the name stays null.
                this.ResultSetName = this.executionHints.OfType<ResultSetNameExecutionHint>().FirstOrDefault()?.Name;
            }

            var tableSpec = context.tableSpecWithRotator();

            // A statement without a table specification is rejected here.
            if (tableSpec == null)
            {
                throw new ValidationException(
                    owner,
                    executionOptions,
                    "itgensql034",
                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql034_user_message"),
                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql034_hint")
                );
            }

            (CatalogName, SchemaName, TableName, FullTableName, _) 
                = TransformToExpression.ParseFullTableIdentifier(owner, executionOptions, sqlExecutionStep, Manager, tableSpec.fullTableIdentifier(), null);

            // Parsed from the optional directive; it stays null when the statement names no
            // rotator or alias.
            DataContainerRotator = TransformToExpression.ParseRotator(
                owner,
                executionOptions,
                sqlExecutionStep,
                tableSpec.distributedAliasOrRotatorDirective());

            // In a distributed database, a named table must come with a rotator or alias; the hint
            // lists the table and the active container aliases sorted by preference, leaving out
            // empty ones.
            if (!String.IsNullOrEmpty(FullTableName)
                && DataContainerRotator == null
                && Manager.GetIsDistributedDatabase(owner, executionOptions))
            {
                throw new ValidationException(
                    owner,
                    executionOptions,
                    "itgendid184",
                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did184_user_message"),
                    StringifyFormat.FormatSafe(
                        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did184_hint_par2"),
                        FullTableName,
                        StringifyFormat.JoinNull(", ", Manager
                        .GetActiveDataContainersWithAliasSortedByPreference(owner, executionOptions, sqlExecutionStep)
                        .Select(x => x.Key)
                        .Where(x => !String.IsNullOrEmpty(x)))
                    )
                );
            }

            var fieldListContext = context.insertFieldList();

            // Without a column list, insertFieldNames stays null and the default columns are
            // worked out at execution time.
            if (fieldListContext != null)
            {
                VisitInsertFieldList(fieldListContext);

                insertFieldNames = TransformToExpression.GetColumns(owner, executionOptions, sqlExecutionStep, fieldListContext.columnList()).ToArray();

                // Check for duplicate insert columns
                var seenColumns = new HashSet<string>(SqlUtility.ColumnNameComparer);
                // Collects every repeat. Example: (a, b, a, a) collects a twice, and Distinct
                // reports it once.
                var duplicateColumns = new System.Collections.Generic.List<string>();
                
                foreach (var column in insertFieldNames!)
                {
                    if (seenColumns.Contains(column.FullName))
                    {
                        duplicateColumns.Add(column.FullName);
                    }
                    else
                    {
                        seenColumns.Add(column.FullName);
                    }
                }
                
                if (duplicateColumns.Count > 0)
                {
                    throw new ValidationException(
                        owner,
                        executionOptions,
                        "itgensql147",
                        StringifyFormat.FormatSafe(
                            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql147_user_message_par1"),
                            StringifyFormat.JoinNull(", ", duplicateColumns.Distinct())
                        )
                    );
                }
            }

            // A VALUES clause takes precedence; only without one is the source SELECT read, and a
            // statement with neither is rejected.
            DraritixSQL.ValuesExpressionContext valuesExpressionContext = context.valuesExpression();

            if (valuesExpressionContext != null)
            {
                this.valuesExpressionContext = valuesExpressionContext;
            }
            else
            {
                selectStatement = context.selectStatement();
                if (selectStatement != null)
                {
                    // Visited here so that error nodes inside the select are collected for
                    // CheckForErrors.
                    VisitSelectStatement(selectStatement);
                }
                else
                {
                    throw new ValidationException(
                        owner,
                        executionOptions,
                        "itgensql106",
                        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql106_user_message")
                    );
                }
            }

            // Both clauses are optional; a missing clause leaves its field null.
            this.identifiedByContext = context.identifiedByClause()?.expression();
            this.attachToContext = context.attachToClause()?.expression();

            // Runs after all visits of this method, so error nodes found in any of them are
            // reported together.
            CheckForErrors(owner, executionOptions);

            return this;
        }

        /// <summary>
        /// Joins the text of all collected error nodes into one message, e.g. nodes x and y give
        /// "Errors found in: x y", and throws; with no nodes it does nothing.
        /// </summary>
        private void CheckForErrors(GlobalState owner, ExecutionOptions executionOptions)
        {
            if (errors.Count > 0)
            {
                string message = errors.Aggregate(
                    new StringBuilder("Errors found in:"),
                    (StringBuilder acc, IErrorNode err) => acc.AppendFormat(" {0}", err.ToString()),
                    (StringBuilder acc) => acc.ToString());

                throw new ValidationException(owner, executionOptions, "itgensql075", message);
            }
        }

        /// <inheritdoc />
        public override QueryTree VisitErrorNode(IErrorNode node)
        {
            // Recorded so CheckForErrors can report it after preparation; the base visit still
            // runs.
            errors.Add(node);
            return base.VisitErrorNode(node);
        }

        /// <summary>
        /// Thin adapter from one VALUES row to GetValues.
        /// </summary>
        private List<ProjectionMeta> VisitInsertFieldValues(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DraritixSQL.InsertValuesContext context, ExpressionParser expressionParser)
        {
            return GetValues(owner, executionOptions, sqlExecutionStep, context.insertValuesList(), expressionParser);
        }
        
        /// <summary>
        /// Parses the expressions of one VALUES row in order, so value positions match the column
        /// positions. Each parsed ProjectionMeta is copied into a new one that keeps its
        /// projection, expression, type, nullability and used fields, with false and null in the
        /// two positions between type and nullability.
        /// </summary>
        private List<ProjectionMeta> GetValues(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DraritixSQL.InsertValuesListContext context, ExpressionParser expressionParser)
        {
            var result = new List<ProjectionMeta>();
            
            foreach (DraritixSQL.ExpressionContext value in context.expression())
            {
                ProjectionMeta p = expressionParser.ParseExpression(owner, executionOptions, sqlExecutionStep, Manager, SqlEngine, value);

                result.Add(new ProjectionMeta(p.Projection, p.Expression, p.ExpressionType, false, null, p.IsNullable, p.UsesFields, p.FieldsUsed));
            }
            
            return result;
        }
    }
}
