/*
 * Runtime helpers for a procedural SQL layer. They declare and look up variables in a PSqlScope
 * and run embedded queries and passthrough statements against a variables row, an ISparseArray in
 * which each variable owns one slot. For embedded queries, every variable not marked PSQL-only
 * becomes a named parameter, layered over a clone of any global parameters, and a query tree and
 * plan are built in PSQL mode and fetched with the variables row and trigger rows. Statements with
 * INTO targets must yield exactly one row, whose columns are copied by position into the variables
 * row, so that row is mutated in place and shared with the caller. Small wrappers for enumeration,
 * cancellation, disposal and argument-count checks complete the set.
 */
using Antlr4.Runtime;
using Draritix.Basics;
using Draritix.Data;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

using static Draritix.Sql.DraritixSQL;
using System.Threading;
using Draritix.Data.Providers;


namespace Draritix.Sql.V1
{
    internal static partial class PSqlParser
    {
        /// <summary>
        ///     Add a variable to current scope.
        /// </summary>
        /// <param name="owner">       Ontology. </param>
        /// <param name="executionOptions">             Execution options. </param>
        /// <param name="sqlExecutionStep">        Execution step. </param>
        /// <param name="ctx">         Parser rule context. </param>
        /// <param name="scope">       Variable scope. </param>
        /// <param name="alias">       Optional alias of the variable. </param>
        /// <param name="name">        Variable name. </param>
        /// <param name="dotnetDataType">Data type of the value in .NET notation. </param>
        /// <param name="databaseDataType">Data type in database. </param>
        /// <param name="type">        The .NET variable type. </param>
        /// <returns>   The added variable. </returns>
        internal static PSqlVariable AddVariable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ParserRuleContext ctx, PSqlScope scope, string alias, string name, string dotnetDataType, string databaseDataType, Type type)
        {
            // Declared outside the try because TryGetVariable assigns it through its out parameter
            // and the scope's AddVariable assigns it again before the return.
            PSqlVariable result;

            try
            {
                // A null name is rejected before any scope lookup, so the scope never sees a null
                // key; GetVariable uses the same message key under a different code.
                if (name == null)
                {
                    throw new ValidationException(owner, executionOptions, "itgenpse099",
                        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse099_user_message"));
                }

                // A name that already resolves for this alias and name is a redeclaration and
                // fails with itgenpse031, with the location prefix taken from ctx. The variable
                // found by the lookup is discarded.
                if (scope.TryGetVariable(owner, executionOptions, alias, name, out result))
                {
                    throw new DraritixSqlException(owner, executionOptions, "itgenpse031",
                        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse031_user_message_par2").
                            FormatSafe(
                                ExpressionUtility.GetPrefixForErrorMessage(owner, executionOptions, ctx),
                                name
                            ));
                }

                // Only reached when the lookup failed, so the scope's own AddVariable registers a
                // name that was not visible here.
                result = scope.AddVariable(owner, executionOptions, sqlExecutionStep, alias, name, dotnetDataType, databaseDataType, type);
            }
            catch (Exception e)
            {
                // Every failure, including the two validation errors above, is tagged with the
                // variable's name and types in the exception's Data before it propagates.
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-psql-parse-add-var-name", name);

                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-psql-parse-add-var-net-data-type", dotnetDataType);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-psql-parse-add-var-data-type", databaseDataType);
                // The type may be null, so its readable name is only computed when it is present;
                // otherwise null is recorded.
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-psql-parse-add-var-type-name", type?.GetReadableName());

                // A bare throw keeps the original exception object and its stack trace, so the
                // Data entries added above travel with it.
                throw;
            }

            return result;
        }

        /// <summary>
        ///     Get a variable.
        /// </summary>
        /// <param name="owner">   Ontology. </param>
        /// <param name="executionOptions">         Execution options. </param>
        /// <param name="ctx">     Parser rule context. </param>
        /// <param name="scope">   Variable scope. </param>
        /// <param name="alias">   Optional alias of the variable. </param>
        /// <param name="name">    Variable name. </param>
        /// <returns>   The requested variable. </returns>
        internal static PSqlVariable GetVariable(GlobalState owner, ExecutionOptions executionOptions, ParserRuleContext ctx, PSqlScope scope, string alias, string name)
        {
            // Same pattern as AddVariable: validate, look up, and tag any failure with the
            // requested name.
            try
            {
                if (name == null)
                {
                    throw new ValidationException(owner, executionOptions, "itgenpse338",
                        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse099_user_message"));
                }


                // The lookup is the only success path; any variable that does not resolve in this
                // scope falls through to the not-found error.
                if (scope.TryGetVariable(owner, executionOptions, alias, name, out PSqlVariable v))
                {
                    return v;
                }

                // Undeclared variable: itgenpse004, with the location prefix from ctx and the name
                // formatted into the translated message.
                throw new DraritixSqlException(owner, executionOptions, "itgenpse004",
                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse004_user_message_par2").
                        FormatSafe(
                            ExpressionUtility.GetPrefixForErrorMessage(owner, executionOptions, ctx),
                            name
                        ));
            }
            catch (Exception e)
            {
                // Only the name is attached here, because a lookup has no types to report.
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-psql-parse-get-var-name", name);
                throw;
            }
        }

        /// <summary>
        /// A pattern match on a null object fails, so null and non-disposable values are both
        /// ignored without error.
        /// </summary>
        public static void DisposeWhenDisposable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, object ojt)
        {
            if (ojt is IDisposable d)
            {
                d.Dispose();
            }
        }

        /// <summary>
        /// CancellationToken.ThrowIfCancellationRequested throws OperationCanceledException once
        /// cancellation is requested and returns immediately otherwise.
        /// </summary>
        public static void CheckCancellation(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            executionOptions.CancellationToken.ThrowIfCancellationRequested();
        }

        /// <summary>
        /// Advances the enumerator and copies selected columns of the new record into variable
        /// slots. Each dictionary key is a column index in the record, and the value is the
        /// variable whose slot receives it. For example, the entry {2 → variable with Index 7}
        /// writes record[2] into variablesRow[7]. A false MoveNext returns null, so callers treat
        /// null as the end of the data.
        /// </summary>
        public static ISparseArray MoveNextAndFillVariables(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IEnumerator<ISparseArray> recordSet, ISparseArray variablesRow, Dictionary<int, PSqlVariable> fieldsToVariables)
        {
            if (!recordSet.MoveNext())
            {
                return null;
            }

            // A null current record is returned as it is, and no variable is changed.
            ISparseArray record = recordSet.Current;

            // Change value of the variables
            if (record != null)
            {
                foreach (KeyValuePair<int, PSqlVariable> kvp in fieldsToVariables)
                {
                    int index = kvp.Key;
                    PSqlVariable pSqlVariableToChange = kvp.Value;
                    object value = record[index];

                    // The value is stored through SetVariableValue with the variable's declared
                    // Type and slot Index, not by writing the row directly.
                    PSqlVariable.SetVariableValue(owner
                                                , executionOptions
                                                , variablesRow
                                                , pSqlVariableToChange.Type
                                                , pSqlVariableToChange.Index
                                                , value
                                                );
                }
            }

            return record;
        }

        /// <summary>
        /// Thin adapters that turn a result set, or any sequence of rows, into an enumerator for
        /// MoveNextAndFillVariables.
        /// </summary>
        public static IEnumerator<ISparseArray> ResultSetToEnumerator(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ResultSet resultSet)
        {
            return resultSet.Data.GetEnumerator();
        }

        public static IEnumerator<ISparseArray> SparseArrayEnumerableToEnumerator(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IEnumerable<ISparseArray> resultSet)
        {
            return resultSet.GetEnumerator();
        }

        /// <summary>
        /// Enumerates the whole sequence only to count it, which forces a lazy sequence to run to
        /// completion; an empty sequence returns 0.
        /// </summary>
        public static long ConsumeSparseArrayEnumerable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IEnumerable<ISparseArray> resultSet)
        {
            long result = 0;

            foreach (ISparseArray sa
                in resultSet)
            {
                result++;
            }

            return result;
        }

        public static Exception CreateValidationException(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string messageCode, string text, string kindRequest, string naturalKey)
        {
            // A null or empty message code falls back to itgenpse026, so the exception always
            // carries a code.
            string messageCodeConsumed = !string.IsNullOrEmpty(messageCode) ? messageCode : "itgenpse026";

            return new ValidationException(owner, executionOptions
                                         , messageCodeConsumed
                                         , text
                                         , kindRequest
                                         , null
                                         , naturalKey
                                         );
        }

        /// <summary>
        /// Streaming counterpart of ExecuteQueryTree. It builds the same parameters, tree and plan
        /// but returns the enumerator over Fetch directly, without materializing the rows or
        /// checking INTO targets.
        /// </summary>
        public static IEnumerator<ISparseArray> ExecuteQueryTreeAsEnumerator(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep
            , IQueryStatePerExecution queryStatePerExecution
            , PSqlScope scope
            , SelectStatementContext ctx
            , ISparseArray variablesRow
            , SqlColumnDefinitionCollection oldNewTriggerFields
            , ISparseArray oldTriggerRow
            , ISparseArray newTriggerRow
            , SqlColumnDefinitionCollection sourceTriggerFields
            , ISparseArray sourceTriggerRow
            , ParameterList globalParameters
            , QueryPlanState queryPlanState
            )
        {
            // Variables are added to a clone of the global parameters, or to a fresh list, and
            // never to globalParameters itself.
            ParameterList parameters;

            if (globalParameters != null)
            {
                parameters = globalParameters.Clone(owner, executionOptions);
            }
            else
            {
                parameters = new ParameterList();
            }

            // Only variables that are not PSQL-only become query parameters. Each one is named by
            // its QualifiedName and takes its current value from its slot in variablesRow.
            foreach (PSqlVariable v in scope.VariablesInScope.Where(v => !v.IsPSqlOnly))
            {
                // The check sits inside the loop, so a null variables row is accepted when the
                // scope has no exportable variables and fails only when one must be read.
                if (variablesRow == null)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenpse563", "Missing variables row.");
                }

                Parameter pNew = new Parameter(
                                               owner
                                             , executionOptions
                                             , v.QualifiedName
                                             , v.FieldDefinition.DotnetDataType
                                             , variablesRow[v.Index]
                                             );

                // A variable whose qualified name also exists among the global parameters replaces
                // that entry in the clone, so the local value shadows the global one. Other names
                // are appended.
                if (globalParameters != null && globalParameters.ContainsKey(owner, executionOptions, v.QualifiedName))
                {              
                    parameters[v.QualifiedName] = pNew;
                    continue;
                }

                parameters.Add(owner, executionOptions, pNew);
            }

            // The subtree is built in PSQL mode with this scope in its execution environment,
            // which lets the query resolve against the procedural context.
            QueryTree subtree = QueryTree.CreateFrom(
                                                     owner
                                                   , executionOptions
                                                   , sqlExecutionStep
                                                   , scope.Manager
                                                   , ctx
                                                   , new ExecutionEnvironment(
                                                                              owner
                                                                            , executionOptions
                                                                            , sqlExecutionStep
                                                                            , QueryMode.PSQL
                                                                            , scope
                                                                            , null
                                                                            , queryStatePerExecution
                                                                            )
                                                       , queryPlanState);

            // The plan receives the merged parameters, and Fetch also receives the variables row
            // and the old, new and source trigger rows with their field definitions.
            return QueryPlan.CreateFrom(owner
                                     , executionOptions
                                     , sqlExecutionStep
                                     , subtree
                                     , scope.Manager
                                     , parameters
                                     , null
                                     , queryPlanState
                                     , queryStatePerExecution
                                     )
                            .Fetch(
                                   owner
                                 , executionOptions
                                 , sqlExecutionStep
                                 , variablesRow
                                 , oldNewTriggerFields
                                 , oldTriggerRow
                                 , newTriggerRow
                                 , sourceTriggerFields
                                 , sourceTriggerRow
                                 )
                            .GetEnumerator();
        }

        /// <summary>
        /// Runs an embedded statement and returns all its rows. When INTO targets are given,
        /// exactly one row is required and its columns are written into the variables row. The
        /// reusable embedded statement path is tried first, and a full tree and plan are built only
        /// when it does not apply.
        /// </summary>
        public static ResultSet ExecuteQueryTree(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep
            , IQueryStatePerExecution queryStatePerExecution
            , PSqlScope scope
            , SqlStatementContext ctx
            , ISparseArray variablesRow
            , SqlColumnDefinitionCollection oldNewTriggerFields
            , ISparseArray oldTriggerRow
            , ISparseArray newTriggerRow
            , SqlColumnDefinitionCollection sourceTriggerFields
            , ISparseArray sourceTriggerRow
            , DatabaseColumn[] intoVariables
            , ParameterList globalParameters
            , QueryPlanState queryPlanState)
        {
            SqlColumnDefinitionCollection fields;
            List<ISparseArray> list;

            // Because && short-circuits, TryExecute is attempted only when there are INTO targets.
            // If it returns true, fields and list come from its out parameters and the
            // plan-building branch is skipped.
            if (intoVariables != null
                && intoVariables.Length > 0
                && ReusableEmbeddedStatement.TryExecute(
                                                        owner
                                                      , executionOptions
                                                      , sqlExecutionStep
                                                      , queryStatePerExecution
                                                      , scope
                                                      , ctx
                                                      , variablesRow
                                                      , oldNewTriggerFields
                                                      , oldTriggerRow
                                                      , newTriggerRow
                                                      , sourceTriggerFields
                                                      , sourceTriggerRow
                                                      , globalParameters
                                                      , queryPlanState
                                                      , out fields
                                                      , out list
                                                      )
                )
            {
                // On the reusable path the column count is checked after execution. A mismatch
                // such as 3 columns for 2 targets fails with itgenpsr141.
                if (intoVariables.Length != fields.Count)
                {
                    throw CreateIntoVariableCountException(owner, executionOptions, fields.Count, intoVariables.Length);
                }
            }
            else
            {
                // Fallback path: same parameter merge as ExecuteQueryTreeAsEnumerator, followed by
                // building the plan.
                ParameterList parameters;

                if (globalParameters != null)
                {
                    parameters = globalParameters.Clone(owner, executionOptions);
                }
                else
                {
                    parameters = new ParameterList();
                }

                // Local variables shadow global parameters of the same qualified name and are
                // appended otherwise, exactly as in the streaming variant.
                foreach (PSqlVariable v in scope.VariablesInScope.Where(v => !v.IsPSqlOnly))
                {
                    try
                    {
                        Parameter pNew = new Parameter(owner
                                                     , executionOptions
                                                     , v.QualifiedName
                                                     , v.FieldDefinition.DotnetDataType
                                                     , variablesRow[v.Index]
                                                     );

                        if (globalParameters != null && globalParameters.ContainsKey(owner, executionOptions, v.QualifiedName))
                        {
                            parameters[v.QualifiedName] = pNew;
                            continue;
                        }

                        parameters.Add(owner, executionOptions, pNew);
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                }

                QueryTree subtree = QueryTree.CreateFrom(owner
                                                       , executionOptions
                                                       , sqlExecutionStep
                                                       , scope.Manager
                                                       , ctx
                                                       , new ExecutionEnvironment(
                                                                          owner
                                                                       , executionOptions
                                                                       , sqlExecutionStep
                                                                       , QueryMode.PSQL
                                                                       , scope
                                                                       , null
                                                                       , queryStatePerExecution
                                                                       )
                                                       , queryPlanState);

                QueryPlan queryPlanSubtree
                    = QueryPlan.CreateFrom(owner
                                  , executionOptions
                                  , sqlExecutionStep
                                  , subtree
                                  , scope.Manager
                                  , parameters
                                  , null
                                  , queryPlanState
                                  , queryStatePerExecution);

                // Fields are read from the plan before fetching, so a column-count mismatch is
                // reported before any row is produced.
                fields = queryPlanSubtree.GetFields(owner, executionOptions, sqlExecutionStep);

                // Without INTO targets any column count is accepted and the rows are simply
                // returned.
                if (intoVariables != null && intoVariables.Length > 0 && intoVariables.Length != fields.Count)
                {
                    throw CreateIntoVariableCountException(owner, executionOptions, fields.Count, intoVariables.Length);
                }

                // Rows are materialized into a list because the INTO handling below needs the
                // exact row count.
                list = queryPlanSubtree.Fetch(
                                              owner
                                            , executionOptions
                                            , sqlExecutionStep
                                            , variablesRow
                                            , oldNewTriggerFields
                                            , oldTriggerRow
                                            , newTriggerRow
                                            , sourceTriggerFields
                                            , sourceTriggerRow)
                            .ToList();
            }

            // Obtain results
            if (intoVariables != null && intoVariables.Length > 0)
            {
                // Single-row rule: one row is mapped into the variables, zero rows raise the
                // no-data-found error, and two or more raise itgenpse009 with the row count in the
                // hint.
                int resultCount = list.Count;

                if (resultCount == 1)
                {
                    ISparseArray resultRow = list[0];
                    int position = 0;

                    // Map result to variable row
                    foreach (DatabaseColumn target in intoVariables)
                    {
                        // Mapping is positional: result column i goes to intoVariables[i], is
                        // converted to that target's .NET type, and is stored at the target's
                        // Position. For example, targets (Position 5, int) and (Position 2,
                        // string) with row (42, "x") set variablesRow[5] = 42 and variablesRow[2]
                        // = "x".
                        object value = resultRow[position];
                        Type type = DotnetDataType.GetType(owner, executionOptions, target.DotnetDataType, true);
                        value = DataUtility.ConvertTo(owner, executionOptions, type, value);

                        variablesRow[target.Position] = value;

                        position++;
                    }
                }
                else if (resultCount == 0)
                {
                    throw GetNoDataFoundException(owner, executionOptions, scope.Manager);
                }
                else
                {
                    // The location prefix from ctx is combined with the translated message, and
                    // the actual row count goes into the hint.
                    string prefixText = ExpressionUtility.PrefixForErrorMessage(owner, executionOptions, ctx,
                            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse009_user_message"));

                    throw new ValidationException(owner, executionOptions, "itgenpse009", prefixText,
                        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse009_hint_par1") 
                            .FormatSafe(resultCount)
                        );
                }
            }

            // The rows are returned as a result set even after they have been copied into
            // variables, with the fields wrapped as a database column collection.
            return new ResultSet(owner
                               , executionOptions
                               , scope.Manager
                               , "itgenpse274"
                               , QueryTreeType.Psql
                               , new DatabaseColumnDefinitionCollection(owner, executionOptions, fields)
                               , list
                               , null
                               );
        }

        /// <summary>
        /// The formatted message receives the query's field count first and the number of INTO
        /// variables second.
        /// </summary>
        private static Exception CreateIntoVariableCountException(GlobalState owner, ExecutionOptions executionOptions, int fieldCount, int variableCount)
        {
            return new DraritixSqlException(owner, executionOptions
                                           , "itgenpsr141"
                                           , Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psr141_msg_par2").FormatSafe(fieldCount, variableCount)
                                           );
        }

        /// <summary>
        /// ToArray runs the whole synchronization before returning, unlike ExecuteSync, whose rows
        /// are produced only as the caller enumerates.
        /// </summary>
        internal static IEnumerable<ISparseArray> ExecuteSyncMaterialized(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep
            , SparseArrayPool sparseArrayPool, SynchronizeStatementTree dataSource, ParameterList parameters
            , IQueryStatePerExecution queryStatePerExecution
            , ISparseArray pSqlVariableRow
            , SqlColumnDefinitionCollection oldNewTriggerFields
            , ISparseArray oldTriggerRow
            , ISparseArray newTriggerRow
            , SqlColumnDefinitionCollection sourceTriggerFields
            , ISparseArray sourceTriggerRow
            )
        {
            return ExecuteSync(owner, executionOptions, sqlExecutionStep, sparseArrayPool, dataSource, parameters, queryStatePerExecution
                      , pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow)
                .ToArray();
        }

        internal static IEnumerable<ISparseArray> ExecuteSync(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep
            , SparseArrayPool sparseArrayPool, SynchronizeStatementTree dataSource, ParameterList parameters
            , IQueryStatePerExecution queryStatePerExecution
            , ISparseArray pSqlVariableRow
            , SqlColumnDefinitionCollection oldNewTriggerFields
            , ISparseArray oldTriggerRow
            , ISparseArray newTriggerRow
            , SqlColumnDefinitionCollection sourceTriggerFields
            , ISparseArray sourceTriggerRow)
        {
            // The statement tree is executed with the given parameters, and its data enumerator
            // receives the pool, the variables row and the trigger rows. ToEnumerable is bound to
            // the execution's cancellation token.
            return dataSource
                   .Execute(owner, executionOptions, sqlExecutionStep, parameters, null, null, queryStatePerExecution)
                  .GetDataEnumerator(owner, executionOptions, queryStatePerExecution, sqlExecutionStep, sparseArrayPool
                                                  , pSqlVariableRow
                                                  , oldNewTriggerFields
                                                  , oldTriggerRow
                                                  , newTriggerRow
                                                  , sourceTriggerFields
                                                  , sourceTriggerRow)
                  .ToEnumerable(executionOptions.CancellationToken);
        }

        private static Exception GetNoDataFoundException(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager)
        {
            // Shared error for INTO statements that return no rows. It uses the
            // NoDataFoundExceptionMessageCode constant and has both a message and a hint.
            return new ValidationException(owner, executionOptions, NoDataFoundExceptionMessageCode,
                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse008_user_message"),
                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse008_hint"));
        }

        /// <summary>
        /// Runs a SQL text through the engine hosted by the manager, with bind variables passed by
        /// position, and applies the single-row INTO rule. The manager must be a ConnectionManager
        /// whose SqlEngine is set.
        /// </summary>
        public static ResultSet PassthroughSqlActionTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep
            , IProviderManager manager
            , string sqlStatement
            , ISparseArray variablesRow
            , DatabaseColumn[] intoVariables
            , PSqlBindVariableDeclaration[] bindVariables)
        {
            // The property pattern fails both when the cast yields null and when SqlEngine is
            // null, so both cases raise itgenpse134.
            if ((manager as ConnectionManager)?.SqlEngine is not { } instance)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenpse134", "Manager is not a SQL engine host.");
            }

            // The statement is guarded before parameters are built or anything is parsed.
            PSqlParallel.GuardWorkerStatement(owner, executionOptions, instance, sqlStatement);

            // Parameters.
            ParameterList parameters;
            // Bind variables become positional parameters named "1", "2", … in declaration order.
            // Each value is read from the variables row at the bind's field position without
            // conversion.
            if (bindVariables != null)
            {
                parameters = new ParameterList(bindVariables.Length);

                int ordinal = 1;
                // Conversions should already be done at build. Request is just plain passthrough.
                foreach (PSqlBindVariableDeclaration bind in bindVariables)
                {
                    object value
                        = variablesRow[bind.FieldDefinition.Position];

                    parameters.Add(owner, executionOptions, Convert.ToString(ordinal), bind.FieldDefinition.DotnetDataType, value);

                    ordinal++;
                }
            }
            else
            {
                // Without bind declarations no parameter list is passed at all, rather than an
                // empty one.
                parameters = null;
            }

            QueryObject qo = null;

            // The text is parsed into query plans in PSQL mode with a fresh QueryPlanState, and
            // the setter then executes those plans with the same parameters.
            QueryPlan[] subtrees = instance.Parse(owner, executionOptions, sqlExecutionStep, manager, sqlStatement, parameters, qo, true, new ExecutionEnvironment(owner, executionOptions, sqlExecutionStep, QueryMode.PSQL), new QueryPlanState());

            ResultSet result
                = instance.ExecuteSetterNoDisposeFromQueryPlans(owner, executionOptions, sqlExecutionStep, subtrees, sqlStatement, parameters);

            // Same positional INTO mapping as ExecuteQueryTree, but the error for more than one
            // row is itgenpse034 and carries no row count.
            if (intoVariables != null && intoVariables.Length > 0)
            {
                if (result.Data.Count == 1)
                {
                    ISparseArray resultRow = result.Data[0];
                    int position = 0;

                    // Map result to variable row
                    foreach (DatabaseColumn target in intoVariables)
                    {
                        object value = resultRow[position];
                        Type type = DotnetDataType.GetType(owner, executionOptions, target.DotnetDataType, true);
                        value = DataUtility.ConvertTo(owner, executionOptions, type, value);

                        variablesRow[target.Position] = value;

                        position++;
                    }
                }
                else if (result.Data.Count == 0)
                {
                    throw GetNoDataFoundException(owner, executionOptions, manager);
                }
                else
                {
                    throw new ValidationException(owner, executionOptions, "itgenpse034",
                        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse034_user_message"));
                }
            }

            return result;
        }

        /// <summary>
        /// Sends a statement straight to a data provider with parameters the caller has already
        /// built, records the rows affected, and applies the single-row INTO rule.
        /// </summary>
        public static ResultSet PassthroughSqlActionTableNative(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep
            , IProviderManager manager
            , string sqlStatement
            , IDataProvider provider
            , ParameterList parameters
            , ISparseArray variablesRow
            , DatabaseColumn[] variablesInScope
            , DatabaseColumn[] intoVariables
            , IQueryStatePerExecution queryStatePerExecution)
        {
            PSqlParallel.GuardWorkerNativeStatement(owner, executionOptions, sqlStatement);

            // The provider returns a pair: Item1 is the action status and Item2 is the result set.
            var resultStatus = provider.PassthroughSqlActionTable(owner, executionOptions, sqlExecutionStep
                                                                , sqlStatement
                                                                , parameters
                                                                , null
                                                                , "PassthroughSqlActionTableNative"
                                                                , null
                                                                );

            ActionResultStatus actionResultStatus = resultStatus.Item1;
            ResultSet result = resultStatus.Item2;

            // Incapable is reported separately, naming the provider's data container alias and the
            // statement, because the provider cannot run the statement at all.
            if (actionResultStatus == ActionResultStatus.Incapable)
            {
                throw new ValidationException(owner, executionOptions, "itgenpse063",
                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse063_user_message_par2")
                    .FormatSafe(provider.DataContainerAlias, sqlStatement)
                    );
            }
            else
            {
                // Any other non-success status, or a success without a result set, fails with
                // itgenpse044. This guarantees that result is non-null below.
                if (!actionResultStatus.IsSuccessState()
                    || result == null)
                {
                    throw new ValidationException(owner, executionOptions, "itgenpse044",
                        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse044_user_message_par2")
                        .FormatSafe(sqlStatement, provider.DataContainerAlias)
                        );
                }
            }

            // The rows-affected count reported by the provider wins. When it is null, the number
            // of returned rows is used, so RowsAffected null with 3 rows records 3.
            queryStatePerExecution.SetLastRowsAffected(owner, executionOptions, result.RowsAffected ?? result.Data.Count);

            // Positional INTO mapping again; here more than one row fails with itgenpse042.
            if (intoVariables != null && intoVariables.Length > 0)
            {
                if (result.Data.Count == 1)
                {
                    ISparseArray resultRow = result.Data[0];
                    int position = 0;

                    // Map result to variable row
                    foreach (DatabaseColumn target in intoVariables)
                    {
                        object value = resultRow[position];
                        Type type = DotnetDataType.GetType(owner, executionOptions, target.DotnetDataType, true);
                        value = DataUtility.ConvertTo(owner, executionOptions, type, value);

                        variablesRow[target.Position] = value;

                        position++;
                    }
                }
                else if (result.Data.Count == 0)
                {
                    throw GetNoDataFoundException(owner, executionOptions, manager);
                }
                else
                {
                    throw new ValidationException(owner, executionOptions, "itgenpse042",
                        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse042_user_message"));
                }
            }

            return result;
        }

        internal static void CheckParametersMin(GlobalState owner, ExecutionOptions executionOptions, PSqlScope scope, string messageCode,
            Expression[] expressions, int minParameters, string sqlFunction)
        {
            // Fails when fewer expressions than required are given. For minParameters 2 and 1
            // expression, the message shows the function name, 2 and 1.
            if (expressions.Length < minParameters)
            {
                throw new ValidationException(owner, executionOptions, messageCode,
                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_the_function_has_at_least_min_par3")
                            .FormatSafe(
                                sqlFunction, minParameters, expressions.Length
                                ),
                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_raise_incorrect_parameter_exception"));
            }
        }

        internal static void CheckParametersMinMax(GlobalState owner, ExecutionOptions executionOptions, PSqlScope scope, string messageCode,
            Expression[] expressions, int minParameters, int maxParameters, string sqlFunction)
        {
            // Both bounds are inclusive. With min 1 and max 3, lengths 1 to 3 pass, while 0 or 4
            // throw with the name, both bounds and the actual count.
            if (expressions.Length < minParameters
                || expressions.Length > maxParameters
                )
            {
                throw new ValidationException(owner, executionOptions, messageCode,
                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_the_function_has_at_least__minmax_par4")
                            .FormatSafe(
                                sqlFunction, minParameters, maxParameters, expressions.Length
                                ),
                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_raise_incorrect_parameter_exception"));
            }
        }

        internal static IEnumerable<PSqlArgumentContext> GetSqlArguments(PSqlArgumentListContext arguments)
        {
            // The argument list is right-nested: each node holds one argument and an optional tail
            // list. The loop yields the arguments in source order and stops when the tail is null,
            // so a null list gives an empty sequence. As an iterator it runs lazily.
            while (arguments != null)
            {
                yield return arguments.pSqlArgument();

                arguments = arguments.pSqlArgumentList();
            }
        }
    }
}
