/*
 * Resolves a table or table-function reference in a SQL statement to one object definition, picks
 * the data container that serves it, and then streams its rows or tries to have the provider
 * compute aggregates. OnPrepare reads the identifier and any rotator directive from the parse
 * tree, then sets the names, DataContainerRotator and ProviderForMetadata. OnExecute looks up the
 * metadata (with in-memory and DataDictionary fallbacks), checks it, binds table-function
 * arguments into NamedParameters, and stores objectDefinition and discretionMask.
 * GetDataEnumerator, GetAggregates and GetGroupedAggregates throw when objectDefinition is still
 * null, so OnPrepare and OnExecute must run before them. All provider choices go through
 * GetNextProvider, which honours the rotator or falls back to the manager's active connection
 * provider.
 */
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Antlr4.Runtime;
using Antlr4.Runtime.Tree;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1
{
    /// <summary>
    /// A data source or function.
    /// </summary>
    class DataSourceOrFunctionWithRotatorTree : QueryTree<DraritixSQL.TableOrFunctionSpecWithRotatorContext>, IDataSourceTree
    {
        /// <summary>
        /// Resolved definition, assigned only in OnExecute after the lookup, the ambiguity check
        /// and the CanSelect check all pass; GetDataEnumerator, GetAggregates and
        /// GetGroupedAggregates throw when it is still null.
        /// </summary>
        private Draritix.Data.ObjectDefinition objectDefinition;
        /// <summary>
        /// Function-call part of the parse tree, set in OnPrepare; it is non-null only when the
        /// reference carries one, which makes IsTableFunction true, and its expression list
        /// supplies the argument values bound in OnExecute.
        /// </summary>
        private DraritixSQL.TableFunctionSpecContext tableFunction;
        /// <summary>
        /// Built in OnExecute from the provider and the column list; GetDataEnumerator has it check
        /// the filters, and when it reports the requested columns as read, both aggregate methods
        /// return null.
        /// </summary>
        private DiscretionMask discretionMask;
        /// <summary>
        /// Lazily built wrapper around the manager's active connection provider, used only when no
        /// rotator is set; it is created on the first GetNextProvider call and reused after that.
        /// </summary>
        private RotatedDataContainer defaultRotatorDataContainer;

        internal ObjectDefinition ObjectDefinition
        {
            get { return objectDefinition; }
        }

        /// <summary>
        /// Gives the definition without running the statement: the cached one if OnExecute already
        /// stored it, null for a table function, otherwise a fresh metadata lookup whose result is
        /// not stored in the field. Anything other than a clean, successful answer with exactly one
        /// match gives null; two matches, for example, give null here where OnExecute would throw
        /// an ambiguity error.
        /// </summary>
        internal ObjectDefinition ResolveObjectDefinitionBeforeExecution(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            // The guard also covers the time before OnPrepare, when ProviderForMetadata and
            // TableName are still null.
            if (objectDefinition != null
                || IsTableFunction
                || ProviderForMetadata == null
                || this.TableName == null)
            {
                // For a table function this returns null even when a definition is cached;
                // otherwise it returns the cached field, which is null when the guard was hit only
                // because the provider or the table name is missing.
                return IsTableFunction ? null : objectDefinition;
            }

            var (actionResultStatus, objectDefinitions, error, errorInfo, _)
                = ProviderForMetadata.GetObjectMetadata(owner, executionOptions, sqlExecutionStep,
                    new ObjectSpecification(this.CatalogName, this.SchemaName, this.TableName), false);

            // Success needs a success status, an empty error and error info, and exactly one
            // entry; the first dictionary value is then that single entry.
            return (actionResultStatus.IsSuccessState() && String.IsNullOrEmpty(error) && String.IsNullOrEmpty(errorInfo)
                    && objectDefinitions != null && objectDefinitions.Count == 1)
                ? objectDefinitions.First().Value
                : null;
        }

        /// <summary>
        /// Filled in OnExecute only for objects whose TableType is a function kind and that declare
        /// a parameter list; it stays as left by an earlier execution, or null, in every other
        /// case.
        /// </summary>
        public Dictionary<String, NamedParameter> NamedParameters { get; private set; }

        /// <summary>
        /// Parse tree of the table in the statement, from which the columns the statement reads of it are found.
        /// </summary>
        private Antlr4.Runtime.Tree.IParseTree FieldsReferenced => Context;

        /// <summary>
        /// CatalogName, SchemaName, TableName and FullTableName are all set in OnPrepare from the
        /// parsed identifier; FullTableName is the text used in every error message and trace.
        /// </summary>
        string CatalogName { get; set; }

        string SchemaName { get; set; }

        string TableName { get; set; }

        private string FullTableName { get; set; }

        /// <summary>
        /// Callers that see this tree as an IDataSourceTree get the full table name as written in
        /// the statement.
        /// </summary>
        string IDataSourceTree.DataSourceName => FullTableName;

        string IDataSourceTree.Alias
        {
            get { return Alias; }
            set { Alias = value; }
        }

        private String Alias { get; set; }

        /// <summary>
        /// Null means the manager's active connection provider serves the table. A
        /// DataContainerRotatorFixed pins one alias. Any other rotator kind may switch containers
        /// between calls, and then aggregates are not pushed and GetSinglyResolvableProvider
        /// returns null.
        /// </summary>
        private DataContainerRotator DataContainerRotator { get; set; }

        public bool IsTableFunction
        {
            // True only when OnPrepare found a function-call part on this reference.
            get { return tableFunction != null; }
        }

        public Boolean ResultCache
        {
            get
            {
                // False until OnExecute has stored a definition.
                return objectDefinition?.ResultCache ?? false;
            }
        }

        /// <summary>
        /// Provider asked for metadata: the first provider from the rotator when one is set, else
        /// the active connection provider, fixed in OnPrepare; OnExecute throws when it is null.
        /// </summary>
        private IDataProvider ProviderForMetadata { get; set; }

        /// <summary>
        /// Hints consulted for HTTP cache setup, low-cost fetch, cache handling and fields-in-use
        /// analysis; starts as an empty collection.
        /// </summary>
        public ExecutionHints ExecutionHints { get; set; } = new ExecutionHints();

        /// <summary>
        /// Installs this tree.
        /// </summary>
        /// <param name="owner">For tracing, telemetry and timing.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="sqlExecutionStep">The SQL sqlExecutionStep performed.</param>
        /// <param name="manager">The provider manager.</param>
        /// <param name="executionEnvironment">The execution environment.</param>
        /// <param name="queryPlanState">State of the query plan.</param>
        public DataSourceOrFunctionWithRotatorTree(GlobalState owner, ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IProviderManager manager,
            ExecutionEnvironment executionEnvironment,
            QueryPlanState queryPlanState)
            : base(owner, executionOptions, sqlExecutionStep, manager, executionEnvironment, queryPlanState)
        {
        }

        /// <summary>
        /// Value of the first LowCostExecutionHint among the hints; false when there is none or
        /// when ExecutionHints is null.
        /// </summary>
        public bool IsLowCostFetch =>
            (this.ExecutionHints?.OfType<LowCostExecutionHint>()
                .FirstOrDefault())?.Value ?? false;

        /// <summary>
        /// Resolves and checks the definition, binds function arguments, builds the discretion mask
        /// and returns a result set that carries the column list and this tree. Every exception
        /// leaving the body gets the provider's properties added before it is rethrown.
        /// </summary>
        protected override FirehoseResultSet OnExecute(
            GlobalState owner, ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            SparseArrayPool sparseArrayPool,
            ParameterList parameters,
            QueryObject additionalFilters,
            ExpressionParser expressionParser,
            IQueryStatePerExecution queryStatePerExecution)
        {
            // The manager is needed later for the DataDictionary fallback, the expression parser
            // and the result set, so its absence is caught first.
            if (this.Manager == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgendid346", @"The connection manager is not yet available. The SQL-statement can not be compiled.");
            }

            // Start moment for the metadata timing trace, which is written only on the path where
            // the first lookup succeeded.
            DateTime startFieldsInUse = DateTime.UtcNow;

            try
            {
                if (ProviderForMetadata == null)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgendid347", "Provider is null");
                }

                // The same specification is reused for the in-memory and DataDictionary fallbacks,
                // so all three lookups ask for the same catalog, schema and name.
                ObjectSpecification objectSpecification = new ObjectSpecification(CatalogName, SchemaName, TableName);

                var (actionResultStatus, objectDefinitions, error, errorInfo, progress)
                    = ProviderForMetadata.GetObjectMetadata(owner, executionOptions, sqlExecutionStep, objectSpecification, false);

                Draritix.Data.ObjectDefinition objectDefinitionToUse;

                // Failure path. The fallbacks are tried in order: a table defined in the current
                // PSqlScope when the provider is named InMemoryStorage, then, only when no rotator
                // is set, the DataDictionary connection; if neither gives a definition, an error
                // is raised.
                if (!actionResultStatus.IsSuccessState() || !String.IsNullOrEmpty(error) || !String.IsNullOrEmpty(errorInfo))
                {
                    // Not found. Possibly and In-Memory Storage metadata object?
                    if (ExecutionEnvironment.PSqlScope != null
                        && ProviderForMetadata.Name=="InMemoryStorage")
                    {
                        // The in-memory definition is used as it is, without the count and
                        // ambiguity checks the provider answers go through.
                        if (ExecutionEnvironment.PSqlScope.TryGetDefinedInMemoryTable(owner, executionOptions,
                                objectSpecification, out var inMemoryDefinition))
                        {
                            objectDefinitionToUse = inMemoryDefinition;
                        }
                        else
                        {
                            objectDefinitionToUse = null;
                        }
                    }
                    else
                    {
                        objectDefinitionToUse = null;
                    }

                    if (objectDefinitionToUse == null)
                    {
                        // With a rotator, whether fixed or not, there is no DataDictionary
                        // fallback and the unknown-table error is raised right away.
                        if (DataContainerRotator == null)
                        {
                            // Looked up by the connection alias "DataDictionary"; a null result
                            // leads to the unknown-table error below.
                            var dataDictionaryDataContainer = this.Manager.GetActiveProviderByConnectionAlias(owner, executionOptions, sqlExecutionStep, "DataDictionary", false);

                            if (dataDictionaryDataContainer != null)
                            {
                                var (statusPlatform, descriptionsPlatform, errorPlatform, errorInfoPlatform, _)
                                    = dataDictionaryDataContainer.GetObjectMetadata(owner, executionOptions, sqlExecutionStep, objectSpecification, false);

                                // The DataDictionary answer replaces the first lookup's results,
                                // so the checks below judge only this second answer.
                                actionResultStatus = statusPlatform;
                                objectDefinitions = descriptionsPlatform;
                                error = errorPlatform;
                                errorInfo = errorInfoPlatform;

                                if (!actionResultStatus.IsSuccessState() || !string.IsNullOrEmpty(error) || !string.IsNullOrEmpty(errorInfo))
                                {
                                    // The provider gets the first chance to raise its own
                                    // unknown-table error; the DraritixSystemException after it is
                                    // thrown if that call returns.
                                    ProviderForMetadata.ThrowErrorForUnknownTable(owner, executionOptions, sqlExecutionStep, this.FullTableName);

                                    throw new DraritixSystemException(owner, executionOptions, "itgendid326",
                                        "Not available.");
                                }
                                else
                                {
                                    // The rotator is pinned to the DataDictionary alias before the
                                    // count checks, so later GetNextProvider calls for fetching
                                    // and aggregates go to the same connection that answered the
                                    // metadata.
                                    DataContainerRotator = new DataContainerRotatorFixed(owner, executionOptions, "DataDictionary");

                                    if (objectDefinitions == null
                                        || objectDefinitions.Count == 0)
                                    {
                                        ProviderForMetadata.ThrowErrorForUnknownTable(owner, executionOptions, sqlExecutionStep, this.FullTableName);

                                        throw new DraritixSystemException(owner, executionOptions, "itgendid327",
                                            "Not available.");
                                    }

                                    // More than one match is an ambiguous identifier; the
                                    // qualified names are sorted so the hint lists them in a
                                    // steady order, e.g. matches "b.t" and "a.t" give "a.t, b.t".
                                    if (objectDefinitions.Count > 1)
                                    {
                                        var names = objectDefinitions.Select(
                                                x => x.Value.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep))
                                            .ToArray();
                                        Array.Sort(names);
                                        var other = StringifyFormat.JoinNull(", ", names);

                                        throw new ValidationException(owner, executionOptions, "itgendid348", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_identifier_ambiguous_par1").FormatSafe(FullTableName), string.IsNullOrEmpty(other) ? string.Empty : ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_identifier_ambiguous_tip_par1").FormatSafe(other), null, FullTableName);
                                    }

                                    // With exactly one entry left, FirstOrDefault gives that
                                    // entry.
                                    objectDefinitionToUse = objectDefinitions.FirstOrDefault().Value;
                                }
                            }
                            else
                            {
                                ProviderForMetadata.ThrowErrorForUnknownTable(owner, executionOptions, sqlExecutionStep, this.FullTableName);

                                throw new DraritixSystemException(owner, executionOptions, "itgendid328", "Not available.");
                            }
                        }
                        else
                        {
                            ProviderForMetadata.ThrowErrorForUnknownTable(owner, executionOptions, sqlExecutionStep, this.FullTableName);

                            throw new DraritixSystemException(owner, executionOptions, "itgendid329",
                                "Not available.");
                        }
                    }
                }
                else
                {
                    if (!actionResultStatus.IsSuccessState())
                    {
                        ProviderForMetadata.ThrowErrorForUnknownTable(owner, executionOptions, sqlExecutionStep, this.FullTableName);

                        throw new DraritixSystemException(owner, executionOptions, "itgendid325", "Not available.");
                    }

                    // Elapsed time since startFieldsInUse, in whole milliseconds with group
                    // separators.
                    DraritixTrace.WriteLine(owner, executionOptions, $"Retrieval of column metadata for {this.FullTableName} took {((DateTime.UtcNow - startFieldsInUse).TotalMilliseconds):N0} ms.", "itgendid349", LoggingLevel.Info);

                    // A successful answer with no entries is still treated as an unknown table.
                    if (objectDefinitions == null
                        || objectDefinitions.Count == 0)
                    {
                        ProviderForMetadata.ThrowErrorForUnknownTable(owner, executionOptions, sqlExecutionStep, this.FullTableName);

                        throw new DraritixSystemException(owner, executionOptions, "itgendid324", "Not available.");
                    }

                    // Same ambiguity handling as in the DataDictionary branch, with its own error
                    // code.
                    if (objectDefinitions.Count > 1)
                    {
                        var names = objectDefinitions.Select(
                            x => x.Value.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)).ToArray();
                        Array.Sort(names);
                        var other = StringifyFormat.JoinNull(", ", names);

                        throw new ValidationException(owner, executionOptions, "itgendid350", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_identifier_ambiguous_par1").FormatSafe(FullTableName), string.IsNullOrEmpty(other) ? string.Empty : ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_identifier_ambiguous_tip_par1").FormatSafe(other), null, FullTableName);
                    }

                    objectDefinitionToUse = objectDefinitions.FirstOrDefault().Value;
                }

                // Reached when the in-memory fallback gave null without any other error having
                // been raised.
                if (objectDefinitionToUse == null)
                {
                    // Null should already been transformed to the error states.
                    throw new DraritixSystemException(owner, executionOptions, "itgendid351", "Could not retrieve object definition from database column metadata.");
                }

                // Objects that cannot be read raise an error whose message lists the operations
                // the object does support.
                if (!objectDefinitionToUse.CanSelect)
                {
                    var operationLabels = objectDefinitionToUse
                        .GetSupportedOperationsLabel(owner, executionOptions);

                    throw new
                        DraritixSqlException(owner, executionOptions, "itgendid352",
                            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did157_user_message_par2")
                                .FormatSafe(FullTableName, operationLabels),
                            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did157_hint"));
                }

                // Stored only once the definition is known to be unique and readable; from here on
                // ResultCache and the fetch and aggregate methods see it.
                objectDefinition = objectDefinitionToUse;

                // Columns of the definition; both null and an empty collection are rejected with
                // their own messages.
                var objectFields = objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep);

                if (objectFields == null)
                {
                    throw new ValidationException(owner, executionOptions, "itgendid353", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did072_user_message_par1").FormatSafe(FullTableName), null, null, this.FullTableName);
                }

                if (objectFields.Count == 0)
                {
                    throw new ValidationException(owner, executionOptions, "itgendid354", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did073_user_message_par1").FormatSafe(FullTableName), null, null, this.FullTableName);
                }

                // Only the first column is checked for a name, a database type and a .NET type;
                // the other columns are not checked here.
                if (objectFields.Count > 0)
                {
                    DatabaseColumnDefinitionCollection objectFields2 = objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep);

                    if (objectFields2.Count == 0)
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgendid355", "There is no single column on '" + objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep) + "'.");
                    }

                    DatabaseColumn firstField = objectFields2[0];

                    if (String.IsNullOrEmpty(firstField.Name))
                    {
                        throw new ValidationException(owner, executionOptions, "itgendid356", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did006_user_message_par1").FormatSafe(this.FullTableName), ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did006_hint"), null, this.FullTableName);
                    }

                    // Qualified name used in the type errors, e.g. full table name "s.t" and
                    // column "c" give "s.t.c".
                    string firstColumn = this.FullTableName + '.' + firstField.Name;

                    if (String.IsNullOrEmpty(firstField.DatabaseDataType))
                    {
                        throw new ValidationException(owner, executionOptions, "itgendid007", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did007_user_message_par1").FormatSafe(firstColumn), ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did007_hint"), null, firstColumn);
                    }

                    if (String.IsNullOrEmpty(firstField.DotnetDataType))
                    {
                        throw new ValidationException(owner, executionOptions, "itgendid008", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did008_user_message_par1").FormatSafe(firstColumn), ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did008_hint"), null, firstColumn);
                    }
                }

                // With no parser supplied, one is built over the empty symbol table, so argument
                // expressions are parsed without any columns in scope.
                if (expressionParser == null)
                {
                    expressionParser = ExpressionParser.CreateExpressionParser(
                        owner, executionOptions, sqlExecutionStep, Manager,
                        ExpressionParser.EmptySymbolTable, parameters,
                        ExecutionEnvironment, QueryPlanState);
                }

                Dictionary<String, ExpressionAndFilter> parameterExpressions;

                // Argument expressions are read only when the call has an argument list; the
                // declared parameters are passed along so positional and named arguments can be
                // matched to them.
                if (tableFunction?.numberedOrNamedExpressionList() != null)
                {
                    List<TableFunctionParameter> functionParameters = objectDefinition.TableFunctionParameters?.ToList();

                    parameterExpressions = expressionParser.Transform.GetNumberedOrNamedExpressions(owner, executionOptions, sqlExecutionStep,
                        tableFunction.numberedOrNamedExpressionList(), expressionParser,
                        this.objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), functionParameters
                    );
                }
                else
                {
                    // Without arguments the dictionary is empty but uses the column-name comparer,
                    // so the ContainsKey and TryGetValue lookups below match names the same way as
                    // with arguments.
                    parameterExpressions = new Dictionary<string, ExpressionAndFilter>(SqlUtility.ColumnNameComparer);
                }

                // Fill default or report error for not supplied, but mandatory column.
                if (objectDefinition.TableType == "function" || objectDefinition.TableType == "tablefunction")
                {
                    if (objectDefinition.TableFunctionParameters != null)
                    {
                        #region reports for unfilled mandatory

                        List<String> unseenMandatory =
                            new List<string>();

                        // A parameter counts as missing only when it is required, has no default,
                        // and no argument with its name was given.
                        foreach (TableFunctionParameter parameter in objectDefinition.TableFunctionParameters)
                        {
                            if (parameter.IsPresenceRequired
                                && parameter.DefaultValue == null
                                && !parameterExpressions.ContainsKey(parameter.Name))
                            {
                                unseenMandatory.Add(parameter.Name);
                            }
                        }

                        // One missing parameter and several missing parameters use different
                        // messages; both hints list the declared parameters.
                        switch (unseenMandatory.Count)
                        {
                            case 0:
                                break;
                            case 1:
                                throw new ValidationException(owner, executionOptions, "itgendid357",
                                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did228_user_message_par2")
                                        .FormatSafe(StringifyFormat.JoinNull(", ", unseenMandatory), objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)),
                                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did228_hint_par1")
                                        .FormatSafe(objectDefinition.TableFunctionParameters?.ToString(", ", default, "(no name)", "(no parameters)"))
                                );
                            default:
                                throw new ValidationException(owner, executionOptions, "itgendid358",
                                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did219_user_message_par2")
                                        .FormatSafe(StringifyFormat.JoinNull(", ", unseenMandatory), objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)),
                                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did219_hint_par1")
                                        .FormatSafe(objectDefinition.TableFunctionParameters?.ToString(", ", default, "(no name)", "(no parameters)")));
                        }

                        #endregion

                        #region Determine function values

                        // A new dictionary on each execution, so values bound in an earlier run do
                        // not linger.
                        NamedParameters = new Dictionary<string, NamedParameter>();

                        foreach (TableFunctionParameter parameter in
                                 objectDefinition.TableFunctionParameters)
                        {
                            try
                            {
                                bool dynamic;
                                object coercedValue;
                                ProjectionMeta projectionMeta;

                                // An argument that was not given takes the declared default, or
                                // null when there is none; it is marked dynamic and has no
                                // projection.
                                if (!parameterExpressions.TryGetValue(parameter.Name, out ExpressionAndFilter parameterValueExpression))
                                {
                                    if (parameter.DefaultValue != null)
                                    {
                                        dynamic = true;
                                        coercedValue = parameter.DefaultValue;
                                    }
                                    else
                                    {
                                        dynamic = true;
                                        coercedValue = null;
                                    }

                                    projectionMeta = null;
                                }
                                else
                                {
                                    // A given argument is compiled into a lambda; the out values
                                    // report whether it must be evaluated and its constant value
                                    // when it need not be.
                                    var parameterValueLambdaExpression =
                                        TransformToExpression.ExpressionToLambda(owner, executionOptions, sqlExecutionStep, Manager,
                                            new ExpressionAndFilter(owner, executionOptions,
                                                parameterValueExpression.Expression, null, true, false, null, null, null, parameterValueExpression.FieldsUsed),
                                            null,
                                            out QueryObject _,
                                            out dynamic,
                                            out object constantValue,
                                            out bool _,
                                            out FieldEqualityComparisons _,
                                            out bool? isNullable,
                                            out bool isDeterministic
                                        );

                                    projectionMeta = new ProjectionMeta(
                                        parameterValueLambdaExpression.Compile(),
                                        parameterValueLambdaExpression,
                                        parameterValueLambdaExpression.Type,
                                        dynamic, constantValue, isNullable, isDeterministic,
                                        parameterValueExpression.FieldsUsed);

                                    // A dynamic argument is evaluated once, here, with no row and
                                    // all other inputs null, so it cannot depend on column values.
                                    if (dynamic)
                                    {
                                        coercedValue = projectionMeta.Projection(owner, executionOptions, sqlExecutionStep, 
                                            sparseArrayPool, null, null, null, null, 
                                            null, null, null, null);
                                    }
                                    else
                                    {
                                        coercedValue = constantValue;
                                    }
                                }

                                // A non-null value is converted to the declared .NET type, which
                                // is made nullable when the parameter is not required; a failed
                                // conversion becomes a ValidationException that names the
                                // parameter, the type and the value.
                                if (coercedValue != null
                                    && !String.IsNullOrEmpty(parameter.DotnetDataType))
                                {
                                    var type = DotnetDataType.GetType(owner, executionOptions, parameter.DotnetDataType,
                                        !parameter.IsPresenceRequired);

                                    try
                                    {
                                        coercedValue = DataUtility.ConvertTo(owner, executionOptions, type, coercedValue);
                                    }
                                    catch (Exception e)
                                    {
                                        throw new ValidationException(owner, executionOptions, "itgendid359",
                                            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did359_msg_par1").FormatSafe(parameter.Name),
                                            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did359_hint_par1").FormatSafe(parameter.DotnetDataType),
                                            null,
                                            $"{coercedValue}", e
                                        );
                                    }
                                }

                                // Marks a value as the default when it is dynamic and compares
                                // equal to the declared default. Example: an argument not given
                                // with default 10 gives dynamic true and value 10, so the flag is
                                // true.
                                bool defaultValue = dynamic && SqlUtility.ValueComparer.Compare(parameter.DefaultValue, coercedValue) == 0;
                                // An entry is left out only when all three hold: the value counts
                                // as default, it is null, and the parameter is optional. An unused
                                // optional parameter with default 10 is still added, flagged as
                                // default.
                                if (!defaultValue || coercedValue != null || parameter.IsPresenceRequired)
                                {
                                    NamedParameters.AddSafe(owner, executionOptions, parameter.Name,
                                        new NamedParameter(
                                            projectionMeta,
                                            coercedValue, parameter.DotnetDataType, parameter.Documentation,
                                            parameter.Tag,
                                            defaultValue));
                                }
                            }
                            catch (Exception e)
                            {
                                // The parameter name and type are attached to whatever failed for
                                // this parameter, and the original exception is rethrown.
                                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-table-function-parameter-name", parameter.Name);
                                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-table-function-parameter-type", parameter.DotnetDataType);

                                throw;
                            }
                        }

                        #endregion
                    }
                    else
                    {
                        // A function with no declared parameters rejects any argument; k is the
                        // number given and j, zero, the number accepted.
                        if (parameterExpressions.Count > 0)
                        {
                            int k = parameterExpressions.Count;
                            int j = 0;
                            throw new ValidationException(owner, executionOptions, "itgendid220",
                                ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did220_user_message_par3")
                                    .FormatSafe(objectDefinition.TableName, k, j),
                                ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did220_hint_par1")
                                    .FormatSafe(objectDefinition.TableName)
                            );
                        }
                    }
                }
                else
                {
                    // Arguments on an object that is not a function are rejected the same way,
                    // with the table name in the message.
                    if (parameterExpressions.Count > 0)
                    {
                        int k = parameterExpressions.Count;
                        int j = 0;
                        throw new ValidationException(owner, executionOptions, "itgendid153",
                            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did153_user_message_par3")
                                .FormatSafe(objectDefinition.TableName, k, j),
                            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did153_hint_par1")
                                .FormatSafe(objectDefinition.TableName)
                        );
                    }
                }

                // Copy of the column list, shared by the discretion mask and the output column
                // collection.
                List<DatabaseColumn> fields = new List<DatabaseColumn>(objectFields);
                // The mask is rebuilt on each execution from the provider, the table name and the
                // columns.
                this.discretionMask = DiscretionMask.Create(owner, executionOptions, ProviderForMetadata, objectDefinition.TableName, fields);

                SqlColumnDefinitionCollection output = new SqlColumnDefinitionCollection(owner, executionOptions, fields);

                // The returned result set describes the columns and carries this tree; no rows are
                // fetched here.
                return new FirehoseResultSet(owner, executionOptions, Manager, Alias, output,
                    this, true, null);
            }
            catch (Exception e)
            {
                // Any exception from the steps above gets the metadata provider's properties added
                // before it is rethrown.
                ProviderForMetadata?.AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, null, e);

                throw;
            }
        }

        /// <summary>
        /// Transforms a full qualified table/function into a sequence of tuples of 'interesting' fields.
        /// </summary>
        /// <returns></returns>
        internal async IAsyncEnumerable<ISparseArray> GetDataEnumerator(GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            SparseArrayPool sparseArrayPool,
            QueryObject queryObject,
            ParameterList parameters,
            long? maximumNumberOfRows = default,
            ChildExistsFilters childExistsFilters = default,
            DateTime? statementMomentUtc = default)
        {
            // With no explicit cap, the row cap comes from the query object; both may be null,
            // meaning no cap.
            if (maximumNumberOfRows == null)
            {
                maximumNumberOfRows = queryObject?.MaximumNumberOfRows;
            }

            // Filter count taken before any stripping or moving of filters, so the row-limit
            // decision below sees what the statement asked for.
            int originalFilterCount = queryObject?.FilterCount ?? 0;

            // While the Draritix Data Cache may act on this result, the row cap is dropped, so the
            // provider returns every row and not just the first N.
            if (maximumNumberOfRows != null
                && OperationalDataStoreExecutionHint.MayActOnResult(owner, executionOptions, sqlExecutionStep, Manager, ExecutionHints))
            {
                // For now also the top limit.
                DraritixTrace.WriteLine(owner, executionOptions,
                    $"Row cap of {maximumNumberOfRows.Value:N0} rows is not pushed: the Draritix Data Cache may act on this result.",
                    "itgendid426", LoggingLevel.Info, null, null, null, maximumNumberOfRows.Value);
                // Dropping the cap lets the provider return every row while the cache may act on
                // this result.
                maximumNumberOfRows = null;
            }

            // For the same reason, child-exists conditions are not sent to the provider while the
            // Draritix Data Cache may act on this result.
            if (childExistsFilters?.Count > 0
                && OperationalDataStoreExecutionHint.MayActOnResult(owner, executionOptions, sqlExecutionStep, Manager, ExecutionHints))
            {
                // For now also the child limit.
                DraritixTrace.WriteLine(owner, executionOptions,
                    "Child-exists condition(s) are not pushed: the Draritix Data Cache may act on this result.",
                    "itgendid443");
                // Dropped child-exists filters are not merged into the query object further down.
                childExistsFilters = null;
            }

            // Holds the filters taken off the query object when they are not forwarded, so the
            // fields-in-use analysis still knows which columns they read.
            FilterGroups shadowList = null;

            // When the provider may answer from its complete set, filters are kept off the
            // provider even if forwarding is enabled.
            bool providerMayAnswerFromCompleteSet = PreemptiveLoadSupersetDecision.MayAnswerFromCompleteSet(
                owner, executionOptions, sqlExecutionStep,
                SqlEngine,
                ProviderForMetadata, ObjectDefinition,
                queryObject);
            // Records demand for this table; the last argument tells whether the session I/O came
            // from a user.
            SqlEngine.PreemptiveLoadDemandLog.Notice(owner, executionOptions,
                objectDefinition?.CatalogName, objectDefinition?.SchemaName, objectDefinition?.TableName, null,
                executionOptions.SessionIOOrigin == SessionIOOrigin.User);

            if (SqlEngine.ForwardFiltersToDataContainers
                && !providerMayAnswerFromCompleteSet)
            {
                // Stripping builds a new query object holding only the filter groups with aliases
                // removed; the row cap, child-exists filters and fields in use are put on it again
                // further down.
                queryObject = StripQueryObjectFromAlienFilters(owner, executionOptions, queryObject);
            }
            else
            {
                DraritixTrace.WriteLine(owner, executionOptions, "Filters are not forwarded to data containers.",
                    "itgendid360");

                // This changes the caller's query object: its filter groups are swapped for an
                // empty collection after being saved in shadowList.
                if (queryObject != null)
                {
                    // Save the filters for client-side processing.
                    shadowList = queryObject.FilterGroups;

                    // Do not apply filters or extensions at the external data provider.
                    queryObject.FilterGroups = new FilterGroups();
                }
            }

            // OnExecute must have stored a definition before rows can be fetched.
            if (objectDefinition == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgendid361", "Object definition is null");
            }

            Draritix.Data.DatabaseColumnDefinitionCollection fields = objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep);

            // Transforms the query object for the provider, given the set of column names matched
            // with the column-name comparer.
            queryObject = QueryObjectTransformationForProvider.Transform(
                owner, executionOptions,
                queryObject,
                new HashSet<String>(fields.Select(f => f.Name), Draritix.Data.SqlUtility.ColumnNameComparer));

            /*
             * Add maximum to avoid looping over all rows as usual with a provider and let the
             * transformation code handle filtering and limits itself.
             */
            maximumNumberOfRows = SelectLimitRowsDecision.NewMaximumNumberOfRows(
                owner, executionOptions, sqlExecutionStep,
                maximumNumberOfRows, originalFilterCount,
                queryObject, ObjectDefinition, this.Alias);

            if (maximumNumberOfRows != null)
            {
                // A query object is created only when there is something to put on it.
                queryObject ??= new QueryObject();
                queryObject.MaximumNumberOfRows = maximumNumberOfRows;
            }

            // Merge child exists.
            if (childExistsFilters?.Count > 0)
            {
                queryObject ??= new QueryObject();
                queryObject.ChildExistsFilters = childExistsFilters;
            }

            DynamicEntityFieldCollection entityFields =
                new DynamicEntityFieldCollection(owner, executionOptions, sqlExecutionStep,
                    objectDefinition);

            // The mask checks the filters only after all transformations, so it sees exactly what
            // goes to the provider.
            discretionMask?.CheckFilters(owner, executionOptions, queryObject);

            // The analysis gets both the forwarded query object and shadowList, so columns needed
            // only by filters applied on the client are still fetched.
            var fieldsInUse = FieldsInUseAnalysis.GetFieldsInUse(owner, executionOptions, sqlExecutionStep,
                Manager,
                this.ExecutionHints,
                this.FieldsReferenced,
                fields,
                entityFields,
                objectDefinition.CompositePrimaryKeyFields,
                queryObject,
                shadowList,
                this.FullTableName,
                SqlEngine.ForwardProjectionsToDataContainers,
                SqlEngine.ForwardProjectionsToSynchronizeTarget);

            if (fieldsInUse != null)
            {
                queryObject ??= new QueryObject();
                queryObject.FieldsInUse = fieldsInUse;
            }

            // Filter values are adjusted to the column types after the transformation and the
            // fields-in-use step.
            SqlUtility.CorrectFilterValueDataTypes(owner, executionOptions, queryObject, objectDefinition, fields);

            // With a non-fixed rotator, each call may return a different data container.
            var provider = GetNextProvider(owner, executionOptions, sqlExecutionStep).Provider;

            YieldedResultSet resultSet;
            DatabaseColumnDefinitionCollection targetFields;
            int mpp;

            try
            {
                // HTTP cache hints change executionOptions by ref, so the provider fetch below and
                // the later steps run with the adjusted local options.
                if (ExecutionHints != null)
                {
                    foreach (ExecutionHint hint in ExecutionHints)
                    {
                        if (hint is HttpDiskCacheExecutionHint httpDiskCacheExecutionHint)
                        {
                            httpDiskCacheExecutionHint.Configure(owner, ref executionOptions);
                        }
                        else if (hint is HttpMemoryCacheExecutionHint httpMemoryCacheExecutionHint)
                        {
                            httpMemoryCacheExecutionHint.Configure(owner, ref executionOptions);
                        }
                    }
                }

                // A null provider makes the manager fetch instead, and the active connection
                // provider is used from then on.
                if (provider != null)
                {
                    ActionResultStatus actionResultStatus;

                    try
                    {
                        // The fetch runs inside a moment scope built from the statement moment,
                        // which may be null.
                        using (var preemptiveLoadResultMoment =
                            PreemptiveLoadResultMoment.Create(statementMomentUtc))
                        {
                            (actionResultStatus, resultSet) = ((Draritix.Data.IDmlProvider)provider).FetchYieldUnfiltered(owner, executionOptions, sqlExecutionStep,
                                entityFields, queryObject, parameters, false, false, 0, false);
                        }

                        // A null result set and a failure status use different error codes but the
                        // same message.
                        if (!actionResultStatus.IsSuccessState() || resultSet == null)
                        {
                            throw new Draritix.Basics.ValidationException(owner, executionOptions, resultSet == null ? "itgendid103" : "itgendid420", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did103_user_message_par3").FormatSafe(provider.Name, actionResultStatus, entityFields.GetFullQualifiedName(owner, executionOptions)));
                        }

                        // Filters are still applied on the client to the returned partitions,
                        // using the query object that was sent.
                        resultSet.Data = SqlUtility.ClientSideFilterResultSet(owner, executionOptions, Manager,
                            resultSet, queryObject);
                    }
                    catch
                        (Exception e)
                    {
                        provider.AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, null, e);

                        throw;
                    }
                }
                else
                {
                    using (var preemptiveLoadResultMoment =
                        PreemptiveLoadResultMoment.Create(statementMomentUtc))
                    {
                        // The manager path gives no status, so only a null result set or null data
                        // counts as failure.
                        resultSet = Manager.FetchYieldUnfiltered(owner, executionOptions, sqlExecutionStep,
                            entityFields, queryObject, parameters, false, false, 0);
                    }

                    if (resultSet == null
                        || resultSet.Data == null)
                    {
                        throw new ValidationException(owner, executionOptions, "itgendid141", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did141_user_message"));
                    }

                    // Set so that the cache handling below gets a provider.
                    provider = Manager.ActiveConnectionProvider;

                    resultSet.Data = SqlUtility.ClientSideFilterResultSet(owner, executionOptions, Manager,
                        resultSet, queryObject);
                }

                // Columns as the provider returned them; the mapping uses them to place values
                // into the declared columns.
                targetFields = resultSet.Fields;

                // Partition count passed to the cache handling; 32 when the result set gives none.
                mpp = resultSet.MaximumNumberOfParallelPartitions ?? 32;

                #region shuffle according to raw data source fetch

                // Engine setting that shuffles rows within each partition, using Random.Shared.
                if (SqlEngine.ShuffleDataContainerFetchResults)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Randomize order of rows fetched from physical data container '{DataContainerRotator?.DataContainerAlias}'.", "itgendid362");

                    foreach (PartitionData col in resultSet.Data)
                    {
                        col.Data = col.Data.ShuffleAsync(Random.Shared);
                    }
                }

                #endregion
            }
            catch (Exception e)
            {
                // Query object, parameters and table name are attached to any fetch failure before
                // it is rethrown.
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-get-data-query-object", queryObject?.ToString());
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-get-data-parameters", parameters?.ToString());
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-get-data-table-name", objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));

                throw;
            }

            // Hands the fetched result to the cache hint handling, with the provider, the query
            // and the partition count; "S" is passed as it stands.
            OperationalDataStoreExecutionHint.Handle(
                owner, executionOptions, sqlExecutionStep, Manager,
                resultSet, this.ExecutionHints,
                provider, objectDefinition, queryObject, parameters, mpp,
                "S"
            );

            // The mapping decides whether provider rows already match the declared columns; the
            // four codes are passed as they stand.
            ProviderRowMapping mapping = ProviderRowMapping.Create(owner, executionOptions, sqlExecutionStep, resultSet, targetFields, entityFields,
                fields, objectDefinition, this.FullTableName, queryObject, parameters,
                "itgendid363","itgendid364","itgendid365","itgendid366");

            // The mask set in OnExecute goes with the mapping that produces the rows.
            mapping.Mask = discretionMask;

            // Simple fetch case.
            //
            // Conditions: mapping allows the use of passthrough rows.
            if (mapping.RowsPassThroughUnchanged)
            {
                // Pass-through rows are yielded after EnsureDeclaredWidth and are not returned to
                // the pool here.
                await foreach (var row in resultSet.SelectManyParallelAsync(owner, executionOptions, sqlExecutionStep, YieldedResultSet.Shuffle, true, executionOptions.CancellationToken, "DataSourceOrFunctionWithRotatorTree").ConfigureAwait(false))
                {
                    yield return mapping.EnsureDeclaredWidth(owner, executionOptions, row, sparseArrayPool);
                }
            }
            else // Complex mapping case.
            {
                await foreach (var row in resultSet.SelectManyParallelAsync(owner, executionOptions, sqlExecutionStep, YieldedResultSet.Shuffle, true, executionOptions.CancellationToken, "DataSourceOrFunctionWithRotatorTree").ConfigureAwait(false))
                {
                    // A widened copy is yielded and the provider row goes back to the pool right
                    // after, so the pool can reuse it.
                    yield return mapping.WidenToDeclaredWidth(owner, executionOptions, row, sparseArrayPool);
                    sparseArrayPool?.Return(owner, executionOptions, row);
                }
            }

            /*
             * Release mapping as it may has been used as a strong reference for a cache.
             * The arrays are no longer needed since we can perform another fetch later.
             */
            mapping = null;
        }

        /// <summary>
        /// Strip transformation for retrieved queryObject for filters to this dataSourceOrFunction. We must not send filters that are alien to this data source/function to the provider.
        /// </summary>
        /// <param name="owner">For tracing, telemetry and timing.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="queryObject"></param>
        /// <returns></returns>
        private QueryObject StripQueryObjectFromAlienFilters(GlobalState owner, ExecutionOptions executionOptions, QueryObject queryObject)
        {
            // Returns a new object in every case; its FilterGroups stays null when the input is
            // null or has no groups, e.g. an input with an empty FilterGroups gives null groups
            // rather than an empty collection.
            QueryObject sanitized = new QueryObject();

            if (queryObject != null
                && queryObject.FilterGroups != null)
            {
                foreach (FilterGroup filterGroup in queryObject.FilterGroups)
                {
                    if (sanitized.FilterGroups == null)
                    {
                        sanitized.FilterGroups = new FilterGroups();
                    }

                    // Each group is taken with table aliases removed from its fields.
                    sanitized.FilterGroups.Add(filterGroup.RemoveAliasFromFields(owner, executionOptions));
                }
            }

            return sanitized;
        }

        /// <summary>
        /// The rotator, when set, picks the container on every call; without one, a single wrapper
        /// around the active connection provider is built once and reused.
        /// </summary>
        private RotatedDataContainer GetNextProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            if (DataContainerRotator != null)
            {
                return DataContainerRotator.GetNext(owner, executionOptions, sqlExecutionStep, this.Manager);
            }

            if (defaultRotatorDataContainer == null)
            {
                IDataProvider activeProvider = this.Manager.ActiveConnectionProvider;

                // With no rotator and no active connection there is nothing to fetch from, so a
                // ValidationException is raised.
                if (activeProvider == null)
                {
                    throw new ValidationException(owner, executionOptions, "itgendid306", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did148_user_message"), ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did148_hint"));
                }

                // The wrapper takes the provider's alias as given by DataContainerAliasNotNull.
                defaultRotatorDataContainer = new RotatedDataContainer(activeProvider.DataContainerAliasNotNull, activeProvider);
            }

            return defaultRotatorDataContainer;
        }

        /// <summary>
        /// For a table or join determine when there is an expression or relation that determines the single possible provider.
        /// </summary>
        /// <param name="owner">For tracing, telemetry and timing.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="sqlExecutionStep"></param>
        /// <returns></returns>
        internal (IDataProvider, string? dataContainerAlias)? GetSinglyResolvableProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            // A rotator that is not fixed may pick different containers, so no single provider can
            // be named.
            if (DataContainerRotator is not null &&
                DataContainerRotator is not DataContainerRotatorFixed)
            {
                // DataContainerAlias: unsolvable. Switch from alias for connection/database to actual physical alias.
                return null;
            }

            // Here the rotator is null or fixed, so GetNextProvider gives the same container every
            // time.
            var provider = GetNextProvider(owner, executionOptions, sqlExecutionStep);

            return new ValueTuple<IDataProvider, string?>(provider.Provider, provider.DataContainerAlias);
        }

        protected override QueryTree<DraritixSQL.TableOrFunctionSpecWithRotatorContext> OnPrepare(GlobalState owner,
            ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DraritixSQL.TableOrFunctionSpecWithRotatorContext context)
        {
            // Without a parse context nothing can be prepared.
            if (context == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgendid308", "No context.");
            }

            (String catalogName, String schemaName, String tableName, String fullTableName, String dataContainerAlias)
                = TransformToExpression.ParseFullTableIdentifier(owner, executionOptions, sqlExecutionStep, Manager,
                    (DraritixSQL.FullTableIdentifierContext)context.fullTableIdentifier(),
                    null);

            CatalogName = catalogName;
            SchemaName = schemaName;
            TableName = tableName;
            FullTableName = fullTableName;

            DraritixSQL.DistributedAliasOrRotatorDirectiveContext distributedAliasOrRotatorDirectiveContext =
                context.distributedAliasOrRotatorDirective();

            // If a rotator expression is explicitly required follow that expression.
            if (distributedAliasOrRotatorDirectiveContext != null)
            {
                DataContainerRotator =
                    TransformToExpression.ParseRotator(owner, executionOptions, sqlExecutionStep,
                        distributedAliasOrRotatorDirectiveContext);
            }
            else
            {
                // When a alias is explicitly specified, use that one.
                if (!String.IsNullOrEmpty(dataContainerAlias))
                {
                    DataContainerRotator = new DataContainerRotatorFixed(owner, executionOptions, dataContainerAlias);
                }
                else
                    // Try callingProvider of the ececutionEnvironment, 
                    // and default to the calling string in the ececutionEnvironment itself.
                {
                    dataContainerAlias =
                        this.ExecutionEnvironment?.CallingProvider?.DataContainerAlias
                        ?? this.ExecutionEnvironment?.ExecutionOptions.CallingProviderAlias;

                    if (!String.IsNullOrEmpty(dataContainerAlias))
                    {
                        DataContainerRotator = new DataContainerRotatorFixed(owner, executionOptions, dataContainerAlias);
                    }
                }
            }

            // Metadata is read from the rotator's first container, or from the active connection
            // when no rotator is set.
            ProviderForMetadata = DataContainerRotator != null
                ? GetNextProvider(owner, executionOptions, sqlExecutionStep).Provider
                : this.Manager.ActiveConnectionProvider;

            // Null when the reference has no function-call part, which makes IsTableFunction
            // false.
            tableFunction = context.tableFunctionSpec();

            RuleContext parentContext = context.parent;

            // A DataSourceContext parent is skipped so the visit starts one level higher.
            if (parentContext is DraritixSQL.DataSourceContext)
            {
                parentContext = parentContext.parent;
            }

            // The visit goes through this class's overrides; VisitJoinConditions returns at once,
            // so join conditions are not walked.
            Visit(parentContext);

            // A distributed database needs a container to be named; the hint lists the active,
            // non-empty aliases in order of preference.
            if (DataContainerRotator == null
                && this.Manager.GetIsDistributedDatabase(owner, executionOptions))
            {
                if (!String.IsNullOrEmpty(FullTableName))
                {
                    throw new ValidationException(owner, executionOptions, "itgendid367", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did177_user_message"), ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did177_hint_par2").FormatSafe(FullTableName, StringifyFormat.JoinNull(", ", this.Manager.GetActiveDataContainersWithAliasSortedByPreference(owner, executionOptions, sqlExecutionStep).Select(x => x.Key).Where(x => !string.IsNullOrEmpty(x)))));
                }
                else
                {
                    throw new ValidationException(owner, executionOptions, "itgendid368", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did368_user_message_par1").FormatSafe(FullTableName), ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did368_hint_par1").FormatSafe(StringifyFormat.JoinNull(", ", this.Manager.GetActiveDataContainersWithAliasSortedByPreference(owner, executionOptions, sqlExecutionStep).Select(x => x.Key).Where(x => !string.IsNullOrEmpty(x)))));
                }
            }

            // The trace tells which container was chosen, or that the primary one is used.
            if (DataContainerRotator != null)
            {
                DraritixTrace.WriteLine(owner, executionOptions, "Retrieve data from a specific data container with alias '" + DataContainerRotator.DataContainerAlias + "'.", "itgendid369");
            }
            else
            {
                DraritixTrace.WriteLine(owner, executionOptions, "Retrieve data from the primary data container.", "itgendid370");
            }

            return this;
        }

        /// <summary>
        /// Retrieve a potentially pre-aggregated aggregate for a number of columns for all filtered rows.
        /// </summary>
        /// <param name="owner">For tracing, telemetry and timing.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="sqlExecutionStep"></param>
        /// <param name="queryObject">The query object with the filters and limitations.</param>
        /// <param name="aggregateRequests">The aggregates to compute.</param>
        /// <returns>
        /// null when aggregation could not be performed.
        /// An enumerable with the aggregated value results.</returns>
        public object[] GetAggregates(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, QueryObject queryObject, AggregateRequest[] aggregateRequests)
        {
            // Same as the overload below with no query parameters.
            return GetAggregates(owner, executionOptions, sqlExecutionStep, queryObject, null, aggregateRequests);
        }

        /// <summary>
        /// Retrieve a potentially pre-aggregated aggregate for a number of columns for all filtered rows.
        /// </summary>
        /// <param name="owner">For tracing, telemetry and timing.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="sqlExecutionStep"></param>
        /// <param name="queryObject">The query object with the filters and limitations.</param>
        /// <param name="parameters">The parameters to a query.</param>
        /// <param name="aggregateRequests">The aggregates to compute.</param>
        /// <returns>
        /// null when aggregation could not be performed.
        /// An enumerable with the aggregated value results.</returns>
        public object[] GetAggregates(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, QueryObject queryObject, ParameterList parameters, AggregateRequest[] aggregateRequests)
        {
            // When the mask reports the requested aggregates as read, none are pushed and null
            // tells the caller to compute them itself.
            if (discretionMask?.IsReadBy(null, aggregateRequests) ?? false)
            {
                return null;
            }

            // Aggregates need the definition stored by OnExecute.
            if (objectDefinition == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgendid394", "Object definition is null");
            }

            DynamicEntityFieldCollection entityFields =
                new DynamicEntityFieldCollection(owner, executionOptions, sqlExecutionStep, objectDefinition);

            try
            {
                // Same HTTP cache hint setup as in GetDataEnumerator, changing the local options
                // by ref.
                if (ExecutionHints != null)
                {
                    foreach (ExecutionHint hint in ExecutionHints)
                    {
                        if (hint is HttpDiskCacheExecutionHint httpDiskCacheExecutionHint)
                        {
                            httpDiskCacheExecutionHint.Configure(owner, ref executionOptions);
                        }
                        else if (hint is HttpMemoryCacheExecutionHint httpMemoryCacheExecutionHint)
                        {
                            httpMemoryCacheExecutionHint.Configure(owner, ref executionOptions);
                        }
                    }
                }

                Draritix.Data.IDataProvider providerOrRotatorDataContainer = null;

                // While the cache may act on this result, no aggregate goes to the provider.
                if (OperationalDataStoreExecutionHint.MayActOnResult(owner, executionOptions, sqlExecutionStep, Manager, ExecutionHints))
                {
                    DraritixTrace.WriteLine(owner, executionOptions,
                        $"No aggregate pushed: the Draritix Data Cache may act on this result.",
                        "itgenagg037");
                    return null;
                }

                int originalFilterCount = queryObject?.FilterCount ?? 0;
                QueryObject queryObjectToUse = queryObject;

                // With forwarding, filters are stripped of aliases; without it, any filter makes
                // the provider's answer cover too many rows, so null is returned.
                if (SqlEngine.ForwardFiltersToDataContainers)
                {
                    queryObjectToUse = StripQueryObjectFromAlienFilters(owner, executionOptions, queryObjectToUse);
                }
                else if (originalFilterCount > 0)
                {
                    // The provider would aggregate over every row the table holds, not over the rows asked for.
                    DraritixTrace.WriteLine(owner, executionOptions,
                        $"No aggregate pushed: filters are not forwarded to data containers.",
                        "itgenagg038");

                    return null;
                }

                DatabaseColumnDefinitionCollection fields = objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep);

                queryObjectToUse = QueryObjectTransformationForProvider.Transform(
                    owner, executionOptions,
                    queryObjectToUse,
                    new HashSet<String>(fields.Select(f => f.Name), Draritix.Data.SqlUtility.ColumnNameComparer));

                // Example: 3 filters asked for and 2 left after the transformation gives a
                // difference of 1, so null is returned and the aggregate is left to the client.
                if ((queryObjectToUse?.FilterCount ?? 0) != originalFilterCount)
                {
                    // A filter or relation was dropped on the way. An aggregate over the remainder would not be the
                    // aggregate over the rows asked for, so the aggregate is left to the client.
                    DraritixTrace.WriteLine(owner, executionOptions,
                        $"No aggregate pushed: {originalFilterCount - (queryObjectToUse?.FilterCount ?? 0):N0} of {originalFilterCount:N0} filter(s) did not survive the strips, so the platform would answer over more rows than were asked for.",
                        "itgenagg053", LoggingLevel.Info, null, null, null, originalFilterCount);

                    return null;
                }

                // Adapt data types only after the strips.
                SqlUtility.CorrectFilterValueDataTypes(owner, executionOptions, queryObjectToUse, objectDefinition, fields);

                // A rotating container set cannot give one total, so aggregates are pushed only
                // with no rotator or a fixed one.
                if (DataContainerRotator != null
                    && DataContainerRotator is not DataContainerRotatorFixed)
                {
                    DraritixTrace.WriteLine(owner, executionOptions,
                        $"No aggregate pushed: the table rotates over several data containers.",
                        "itgenagg039");
                    return null;
                }

                try
                {
                    var provider = GetNextProvider(owner, executionOptions, sqlExecutionStep);

                    providerOrRotatorDataContainer = provider.Provider;

                    // The chosen provider is cast to IDmlProvider to ask for the aggregates with
                    // the transformed query object.
                    var (status, results) = ((Draritix.Data.IDmlProvider)provider.Provider)
                        .FetchAggregates(
                            owner, executionOptions, sqlExecutionStep, entityFields, queryObjectToUse, parameters,
                            aggregateRequests);

                    // The answer is used only on success and with one result per request; any
                    // other answer gives null.
                    if (!status.IsSuccessState() || results == null || results.Length != aggregateRequests.Length)
                    {
                        DraritixTrace.WriteLine(owner, executionOptions,
                            $"No aggregate pushed: provider '{provider.Provider.Name}' answered '{status}'.",
                            "itgenagg040", provider: provider.Provider.Name);

                        return null;
                    }

                    return results;
                }
                catch (Exception e)
                {
                    // Provider properties are attached only when a provider was obtained before
                    // the failure.
                    providerOrRotatorDataContainer?.AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, null, e);

                    throw;
                }
            }
            catch (Exception e)
            {
                // The original query object and the table name are attached to any failure before
                // it is rethrown.
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-get-aggregates-query-object", queryObject?.ToString());
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-get-aggregates-table-name", objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));
                throw;
            }
        }

        /// <summary>
        /// Retrieve a potentially pre-aggregated aggregate for a number of columns for all filtered rows,
        /// one result set per group.
        /// </summary>
        /// <param name="owner">For tracing, telemetry and timing.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="sqlExecutionStep"></param>
        /// <param name="queryObject">The query object with the filters and limitations.</param>
        /// <param name="groupingColumns">The columns to group the result by; order determines group order.</param>
        /// <param name="aggregateRequests">The aggregates to compute.</param>
        /// <returns>
        /// null when aggregation could not be performed.
        /// One object array per group, ordered by <paramref name="groupingColumns"/>.</returns>
        public System.Collections.Generic.IReadOnlyList<object[]> GetGroupedAggregates(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, QueryObject queryObject, DatabaseColumn[] groupingColumns, AggregateRequest[] aggregateRequests)
        {
            // Grouping columns also count when the mask decides whether the request is read.
            if (discretionMask?.IsReadBy(groupingColumns, aggregateRequests) ?? false)
            {
                return null;
            }

            if (objectDefinition == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgendid786", "Object definition is null");
            }

            // The grouped work is handed to a helper with delegates for choosing the provider,
            // stripping and transforming; the provider delegate gives null when the rotator is
            // neither null nor fixed.
            return DataSourceAggregationRecipes.TryGetGroupedAggregates(owner, executionOptions,
                sqlExecutionStep, Manager, objectDefinition, ExecutionHints,
                SqlEngine.ForwardFiltersToDataContainers,
                () => (!(DataContainerRotator == null || DataContainerRotator is DataContainerRotatorFixed))
                    ? null : GetNextProvider(owner, executionOptions, sqlExecutionStep).Provider,
                queryObject,
                qo => StripQueryObjectFromAlienFilters(owner, executionOptions, qo),
                (qo, fields) => QueryObjectTransformationForProvider.Transform(owner, executionOptions, qo, fields),
                groupingColumns, aggregateRequests);
        }

        /// <summary>
        /// Returns this tree at once, so join conditions under the visited parent are not walked.
        /// </summary>
        public override QueryTree VisitJoinConditions(DraritixSQL.JoinConditionsContext context)
        {
            return this;
        }
    }
}
