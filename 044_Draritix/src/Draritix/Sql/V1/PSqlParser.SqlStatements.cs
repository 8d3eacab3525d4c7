/*
 * Compiles parsed PSQL statement nodes into LINQ expression trees that a compiled procedural block
 * runs later. It handles ordinary SQL statements, IF/ELSIF/ELSE chains, EXECUTE IMMEDIATE, native
 * SQL passthrough and assignments to variables or trigger record fields. Each method resolves what
 * it can at compile time against the shared PSqlScope: INTO and USING names, assignment targets,
 * providers and in-memory table definitions. A name that does not resolve raises an exception, so
 * nothing is emitted for that statement. Work at run time is left to methods reached through
 * PSqlMethodInfos, with compile-time objects embedded as constants. Variables named as INTO
 * targets, OUT bind variables or assignment targets are reported to the scope through
 * RegisterParallelWrite as they are resolved.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;

using Draritix.Basics;
using Draritix.Data;

using static Draritix.Basics.Helpers;

namespace Draritix.Sql.V1
{
    /// <summary>
    /// Parser for PSQL statements.
    /// </summary>
    internal static partial class PSqlParser
    {
        /// <summary>
        /// Turns one SQL statement inside a procedural block into a call expression. A synchronize
        /// statement is built into its own tree here and gets its own executor. Every other
        /// statement reaches the generic executor as the raw parse node ctx, together with the INTO
        /// placeholders resolved here. For an in-memory create-table, a compile-time table
        /// definition is registered in the scope first. The returned expression does nothing until
        /// the compiled block is invoked.
        /// </summary>
        internal static Expression ParseSqlStatement(
            GlobalState                             owner,
            ExecutionOptions                        executionOptions,
            SqlExecutionStep                        sqlExecutionStep,
            DraritixSQL.SqlStatementContext        ctx,
            PSqlScope                               scope,
            QueryPlanState                          queryPlanState)
        {
            // A null result means the statement is not a synchronize statement. The value is read
            // before the worker check but is only used after it.
            DraritixSQL.SynchronizeStatementContext synchronizeStatementContext =
                ctx.synchronizeStatement();

            // Inside a parallel worker some statement kinds are rejected at parse time, before any
            // tree is built, so no part of the forbidden statement is compiled or registered in
            // the scope.
            if (scope.IsInsideParallelWorkerParse)
            {
                // The check treats a null result as allowed. A non-null result is the statement
                // kind's display text, which goes into the error message.
                string? forbiddenKind = GetForbiddenWorkerStatementKind(ctx);

                if (forbiddenKind != null)
                {
                    // The message comes from a translated template with two arguments: the
                    // location prefix taken from ctx, then the forbidden kind. A separate
                    // translated hint goes with it.
                    throw new
                        ValidationException(
                            owner,
                            executionOptions,
                            "itgenpsp003",
                            Draritix.Basics.StringifyFormat.FormatSafe(
                                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psp003_msg_par2"),
                                ExpressionUtility.GetPrefixForErrorMessage(owner, executionOptions, ctx),
                                forbiddenKind),
                            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psp003_hint"),
                            null,
                            null,
                            null,
                            false,
                            null,
                            null,
                            null,
                            null,
                            null,
                            null,
                            null,
                            null,
                            null,
                            null,
                            null,
                            null,
                            null);
                }
            }

            // A synchronize statement is compiled to its own tree and returns early; the SELECT
            // INTO and create-table handling below never applies to it.
            if (synchronizeStatementContext != null)
            {
                // The cast assumes that CreateFrom returns a SynchronizeStatementTree for a
                // synchronize context; any other tree type would fail the cast here at compile
                // time. The environment is built in PSQL mode on the current scope.
                SynchronizeStatementTree synchronizeStatementTree =
                    (SynchronizeStatementTree)
                    QueryTree.CreateFrom(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        scope.Manager,
                        synchronizeStatementContext,
                        new ExecutionEnvironment(owner, executionOptions, sqlExecutionStep, QueryMode.PSQL, scope),
                        queryPlanState,
                        null);

                // The tree and the scope's parameter list are embedded as constants, so every run
                // of the compiled block reuses the same tree object. Each call gets a new query
                // state wrapping the incoming one and labelled with this method's name. Runtime
                // resources are passed through the shared PSqlRuntimeParameters.
                return
                    Expression.Call(
                        PSqlMethodInfos.executeSynchronizeStatementTreeMethodInfo,
                        TransformToExpression.OwnerParameterExpression,
                        TransformToExpression.ExecutionOptionsParameterExpression,
                        TransformToExpression.SqlExecutionStepParameterExpression,
                        TransformToExpression.SparseArrayPoolParameterExpression,
                        Expression.Constant(synchronizeStatementTree),
                        Expression.Constant(scope.Parameters),
                        Expression.New(
                            PSqlMethodInfos.queryStateConstructorInfo,
                            TransformToExpression.OwnerParameterExpression,
                            TransformToExpression.ExecutionOptionsParameterExpression,
                            TransformToExpression.QueryStateParameterExpression,
                            Expression.Constant("ParseSqlStatement")),
                        PSqlRuntimeParameters.SparseArrayParameter,
                        PSqlRuntimeParameters.JsonSchemasParameter,
                        PSqlRuntimeParameters.ObjectArraysParameter,
                        PSqlRuntimeParameters.AwsS3ClientParameter,
                        PSqlRuntimeParameters.BufferPoolParameter,
                        PSqlRuntimeParameters.CsvShimQueryStateParameter);
            }

            // Only a unique select statement is inspected for INTO targets here; other statement
            // kinds leave the placeholder definitions null.
            DraritixSQL.UniqueSelectStatementContext                             selectContext =
                ctx.selectStatement()?.uniqueSelectStatement();

            // Stays null for any statement that is not a unique select. That null goes to the
            // generic executor as its INTO placeholder argument.
            DatabaseColumn[]? placeholderDefinitions;

            // A unique select in procedural code must name INTO targets; a missing variable list
            // is rejected, and every listed name must resolve to a variable in scope.
            if (selectContext != null)
            {
                // A null result is treated as a missing INTO list and is rejected in the else
                // branch below. A non-null array keeps the names in source order.
                string[]? namesToAssignto =
                    TransformToExpression.ParseVariableList(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        selectContext.intoVariableList);

                // Example: SELECT a, b INTO x, y fills this list as [definition of x, definition
                // of y]. A name listed twice adds its definition twice.
                List<DatabaseColumn> placeholderDefinitionsList = [];

                if (namesToAssignto != null)
                {
                    foreach (string nameToAssignTo in namesToAssignto)
                    {
                        // The lookup passes the name exactly as it was parsed. The first name that
                        // does not resolve stops compilation with a DraritixSqlException naming
                        // that variable, and later names are not checked.
                        if (!scope.TryGetVariable(
                                owner,
                                executionOptions,
                                null,
                                nameToAssignTo,
                                out PSqlVariable psqlVariable))
                        {
                            throw
                                new DraritixSqlException(
                                    owner,
                                    executionOptions,
                                    "itgenpse017",
                                    Draritix.Basics.StringifyFormat.FormatSafe(
                                        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse017_user_message_par2"),
                                        ExpressionUtility.GetPrefixForErrorMessage(owner, executionOptions, ctx),
                                        nameToAssignTo),
                                    null,
                                    null,
                                    null,
                                    null,
                                    false,
                                    null);
                        }

                        // The order of placeholder definitions follows the order of the INTO list,
                        // which is how selected columns are matched to variables at run time.
                        placeholderDefinitionsList.Add(psqlVariable.FieldDefinition);

                        // Writing a variable is registered with the scope so parallel writes to it
                        // can be tracked.
                        scope.RegisterParallelWrite(psqlVariable);
                    }
                }
                else
                {
                    // Reached when a unique select has a null INTO list. The statement is refused
                    // at compile time with a translated message and hint, instead of being
                    // executed without targets.
                    throw
                        new ValidationException(
                                owner,
                                executionOptions,
                                "itgenpse062",
                                Draritix.Basics.StringifyFormat.FormatSafe(
                                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse062_user_message_par1"),
                                    ExpressionUtility.GetPrefixForErrorMessage(owner, executionOptions, ctx)),
                                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse062_hint"));
                }

                // When the INTO list parses to an empty array, the result is an empty placeholder
                // array, not null.
                placeholderDefinitions = placeholderDefinitionsList.ToArray();
            }
            else
            {
                placeholderDefinitions = null;
            }

            // Null unless the statement is a DDL create-table. Other DDL statements skip the block
            // below and go straight to the generic executor.
            DraritixSQL.CreateTableStatementContext createTableStatementContext =
                ctx.ddlStatement()?.createTableStatement();

            // Only a create-table that names a table and targets the InMemoryStorage provider is
            // registered at compile time; any other create-table still falls through to the
            // generic execution below without a compile-time definition.
            if (createTableStatementContext != null)
            {
                // The table spec supplies both the dotted identifier and the optional distributed
                // alias directive that names the provider.
                DraritixSQL.TableSpecContext tableSpecContext = createTableStatementContext.tableSpec();

                (string? firstPart,
                 string? secondPart,
                 string? namePart,
                 string? asteriskPart,
                 string? distributedProvider) =
                    TransformToExpression.ParseFullTableIdentifier(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        scope.Manager,
                        tableSpecContext.fullTableIdentifier(),
                        tableSpecContext.distributedAliasDirective());

                // The provider name is compared with the column name comparer, so that comparer's
                // case rules apply. Example: name part "orders" with provider "InMemoryStorage" is
                // registered. A missing provider or an empty name part skips registration
                // entirely.
                if (!String.IsNullOrEmpty(namePart) &&
                    !String.IsNullOrEmpty(distributedProvider) &&
                    SqlUtility.ColumnNameComparer.Equals(distributedProvider, "InMemoryStorage"))
                {
                    // Exactly one of the two branches below assigns this.
                    SqlColumnDefinitionCollection fields;

                    DraritixSQL.SelectStatementContext selectStatementContext =
                        createTableStatementContext.selectStatement();

                    // With a SELECT source the columns come from planning that query now;
                    // otherwise they come from the explicit column argument list.
                    if (selectStatementContext != null)
                    {
                        // The SELECT source is built into a query tree in a PSQL execution
                        // environment on the current scope. This happens now, during compilation
                        // of the enclosing statement.
                        QueryTree queryTree =
                            QueryTree.CreateFrom(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                scope.Manager,
                                selectStatementContext,
                                new ExecutionEnvironment(owner, executionOptions, sqlExecutionStep, QueryMode.PSQL, scope),
                                queryPlanState,
                                null);

                        // This per-execution query state exists only to plan the source query
                        // here. It is labelled with this method's name.
                        QueryStatePerExecution queryStatePerExecution =
                            new(
                                owner,
                                executionOptions,
                                scope.Manager,
                                "ParseSqlStatement");

                        // A complete plan is built only to learn the output columns. The plan is
                        // not stored, so its only lasting effect is the field list taken from it
                        // below.
                        QueryPlan queryPlan =
                            QueryPlan.CreateHopefullyOptimalPlan(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                queryTree,
                                scope.Manager,
                                scope.Parameters,
                                null,
                                queryPlanState,
                                queryStatePerExecution);

                        // The columns and their order come from the planned SELECT output. This
                        // field list becomes the compile-time table's shape.
                        fields = queryPlan.GetFields(owner, executionOptions, sqlExecutionStep);
                    }
                    else
                    {
                        // With no SELECT source, the column definitions come from the explicit
                        // argument list of the create-table statement.
                        IEnumerable<DatabaseColumn> columns =
                            DdlStatementTree.GetFieldsForCreateTableArguments(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                scope.Manager,
                                createTableStatementContext.createTableArgumentList());

                        // The raw columns are wrapped in a SqlColumnDefinitionCollection so that
                        // both branches give the same type for SetFields below.
                        fields =
                            new(
                                owner,
                                executionOptions,
                                columns);
                    }

                    // The table definition exists only to let later statements in the same block
                    // resolve the new table's columns during compilation; unnamed schema parts
                    // default to "DEFAULT".
                    ObjectDefinition? databaseObject =
                    new(
                        owner,
                        executionOptions,
                        firstPart ?? "DEFAULT",
                        secondPart ?? "DEFAULT",
                        namePart,
                        "table",
                        null,
                        namePart,
                        null,
                        "This is an auto-generated compile time table to help SQL evaluation.",
                        namePart,
                        namePart,
                        null,
                        null,
                        null,
                        null,
                        true,
                        true,
                        true,
                        true,
                        null,
                        null,
                        true,
                        false,
                        null,
                        GenericProvider.STATIC_AVG_LATENCY_MS,
                        GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
                        GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
                        GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                        null,
                        null,
                        null,
                        true,
                        null,
                        null,
                        null,
                        null,
                        null);

                    // The fields are attached after construction. The collection is rewrapped as a
                    // DatabaseColumnDefinitionCollection, the form SetFields takes.
                    databaseObject.SetFields(
                        owner,
                        executionOptions,
                        new DatabaseColumnDefinitionCollection(owner, executionOptions, fields));

                    // The table is registered on the parent scope when one exists, so it stays
                    // visible after the current scope ends; at the top level the current scope is
                    // used.
                    PSqlScope childScope = scope;

                    // Only one level is climbed. A create-table nested two scopes deep registers
                    // on its immediate parent, not on the outermost scope.
                    if (scope.Parent != null)
                    {
                        childScope = scope.Parent;
                    }

                    // The CREATE OR REPLACE and IF NOT EXISTS options decide how an existing
                    // compile-time table of the same name is treated.
                    CreateOrReplaceAction action =
                        TransformToExpression.GetCreateOrReplaceAction(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                createTableStatementContext.createOrReplace(),
                                createTableStatementContext.ifNotExists());

                    // Registration affects only compile-time name resolution in that scope; no
                    // table is created here. The actual creation happens when the generic executor
                    // runs the statement. The action decides what happens when that scope already
                    // defines a table of the same name.
                    childScope.AddOrReplaceDefinedInMemoryTable(
                        owner,
                        executionOptions,
                        namePart,
                        databaseObject,
                        action);
                }
            }

            // Every non-synchronize statement, including a create-table already registered above,
            // runs through the generic query executor; the statement context, scope, INTO
            // placeholders, parameters and plan state are passed as constants for run time.
            return
                Expression.Call(
                    PSqlMethodInfos.executeQueryTreeMethodInfo,
                    TransformToExpression.OwnerParameterExpression,
                    TransformToExpression.ExecutionOptionsParameterExpression,
                    TransformToExpression.SqlExecutionStepParameterExpression,
                    Expression.New(
                        PSqlMethodInfos.queryStateConstructorInfo,
                        TransformToExpression.OwnerParameterExpression,
                        TransformToExpression.ExecutionOptionsParameterExpression,
                        TransformToExpression.QueryStateParameterExpression,
                        Expression.Constant("ParseSqlStatement")),
                    Expression.Constant(scope),
                    Expression.Constant(ctx),
                    PSqlRuntimeParameters.SparseArrayParameter,
                    PSqlRuntimeParameters.JsonSchemasParameter,
                    PSqlRuntimeParameters.ObjectArraysParameter,
                    PSqlRuntimeParameters.AwsS3ClientParameter,
                    PSqlRuntimeParameters.BufferPoolParameter,
                    PSqlRuntimeParameters.CsvShimQueryStateParameter,
                    Expression.Constant(placeholderDefinitions, typeof(DatabaseColumn[])),
                    Expression.Constant(scope.Parameters, typeof(ParameterList)),
                    Expression.Constant(queryPlanState, typeof(QueryPlanState)));
        }

        /// <summary>
        /// Compiles IF/ELSIF/ELSE into nested void IfThenElse expressions, built from the inside
        /// out. The ELSE part comes first, then each ELSIF from last to first, then the IF. Every
        /// condition is converted to bool? and coalesced with false, so a condition that evaluates
        /// to null falls through to the next branch. Each branch body is compiled by
        /// ParsePSqlBlockOrStatements using the same scope and plan state.
        /// </summary>
        internal static Expression ParseIf(
            GlobalState                             owner,
            ExecutionOptions                        executionOptions,
            SqlExecutionStep                        sqlExecutionStep,
            DraritixSQL.PSqlIfStatementContext     ctx,
            PSqlScope                               scope,
            QueryPlanState                          queryPlanState)
        {
            // The ELSE part is compiled first because it is the innermost expression of the nested
            // chain; when no ELSE exists an empty expression stands in so a false condition does
            // nothing.
            Expression elseExpression =
                ctx.elseStatement != null
                 ? ParsePSqlBlockOrStatements(
                       owner,
                       executionOptions,
                       sqlExecutionStep,
                       ctx.elseStatement,
                       scope,
                       queryPlanState)
                 : Expression.Empty();

            // A missing ELSIF list is allowed. IF c THEN s END IF then compiles to a single
            // IfThenElse whose else part is the empty expression.
            if (ctx.pSqlElsIfExpression() != null)
            {
                // Reverse walks the ELSIF contexts from last to first. Each iteration replaces
                // elseExpression with a new IfThenElse that wraps the previous one.
                foreach (DraritixSQL.PSqlElsIfExpressionContext elseIfCtx in ctx.pSqlElsIfExpression().Reverse())
                {
                    // Because of the reversed loop, the last ELSIF condition is compiled before
                    // the earlier ones, and all of them are compiled before the IF condition. This
                    // matters if compiling an expression changes state in the scope.
                    Expression elseIfConditionExpression =
                        scope.ExpressionParser.Transform.VisitExpression(elseIfCtx.elsIfCondition)
                             .Expression;

                    // Despite its name, this holds the ELSIF's THEN body. It is used as the true
                    // branch of the IfThenElse below.
                    Expression elseIfElseExpression =
                        ParsePSqlBlockOrStatements(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            elseIfCtx.elseIfStatement,
                            scope,
                            queryPlanState);

                    // ELSIF branches are folded from last to first, so each new IfThenElse wraps
                    // the chain built so far as its else part; the final chain tests branches in
                    // source order. Example: with ELSIF a and ELSIF b, b is wrapped first as "if b
                    // then B else E", then a as "if a then A else (if b ...)".
                    elseExpression =
                        Expression.IfThenElse(
                            Expression.Coalesce(
                                Coerce.Convert(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    scope.Manager,
                                    elseIfConditionExpression,
                                    typeof(bool?)),
                                Expression.Constant(false)),
                            elseIfElseExpression,
                            elseExpression);
                }
            }

            // The IF condition is compiled after every ELSE and ELSIF part. Its result is
            // converted and coalesced below, in the same way as the ELSIF conditions.
            var ifConditionExpression =
                scope.ExpressionParser.Transform.VisitExpression(ctx.ifCondition)
                     .Expression;

            // Despite its name, this is the THEN body of the IF. It runs when the coalesced
            // condition is true.
            Expression ifElseExpression =
                ParsePSqlBlockOrStatements(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    ctx.ifStatement,
                    scope,
                    queryPlanState);

            // The IF condition is wrapped last so it becomes the outermost test; like the ELSIF
            // conditions, a null result counts as false.
            return
                Expression.IfThenElse(
                    Expression.Coalesce(
                        Coerce.Convert(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            scope.Manager,
                            ifConditionExpression,
                            typeof(bool?)),
                        Expression.Constant(false)),
                    ifElseExpression,
                    elseExpression);
        }

        /// <summary>
        /// Compiles EXECUTE IMMEDIATE: the statement text is an expression evaluated at run time,
        /// so its SQL is not parsed here; only INTO targets and USING bind variables are resolved
        /// now.
        /// </summary>
        internal static Expression ParseExecuteImmediate(
            GlobalState                                 owner,
            ExecutionOptions                            executionOptions,
            SqlExecutionStep                            sqlExecutionStep,
            DraritixSQL.PSqlExecuteImmediateStatementNSContext    ctx,
            PSqlScope                                   scope,
            QueryPlanState                              queryPlanState)
        {
            // The statement text is compiled like any other expression in the current scope, so it
            // can be built from variables, literals or concatenations.
            Expression dynamicStatementExpression =
                scope.ExpressionParser.Transform.VisitExpression(ctx.dynamicSqlStatement)
                     .Expression;

            // The dynamic statement may be any expression type; it is coerced to string before
            // being handed to the runtime call.
            dynamicStatementExpression =
                Coerce.Convert(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    scope.Manager,
                    dynamicStatementExpression,
                    typeof(string));

            // This stays null both when there is no INTO clause and when the INTO list parses to
            // null. The runtime call receives that null unchanged.
            DatabaseColumn[]? intoVariableFieldDefinitions;

            // No INTO clause, or a variable list that parses to null, both leave the INTO
            // definitions null rather than empty.
            if (ctx.intoVariables != null)
            {
                // The names keep the order of the INTO list. That order is the order of the field
                // definitions collected below.
                string[]? namesToAssignto =
                    TransformToExpression.ParseVariableList(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        ctx.intoVariables);

                if (namesToAssignto != null)
                {
                    // This list is created only when names exist. An empty name array yields an
                    // empty, non-null definition array.
                    List<DatabaseColumn> intoVariableFieldDefinitionsList = [];

                    foreach (string nameToAssignTo in namesToAssignto)
                    {
                        // An unknown INTO name throws a ValidationException naming the variable.
                        // No expression is emitted for the statement.
                        if (!scope.TryGetVariable(
                                owner,
                                executionOptions,
                                null,
                                nameToAssignTo,
                                out PSqlVariable psqlVariable))
                        {
                            throw
                                new ValidationException(
                                    owner,
                                    executionOptions,
                                    "itgenpse032",
                                    Draritix.Basics.StringifyFormat.FormatSafe(
                                        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse032_user_message_par2"),
                                        ExpressionUtility.GetPrefixForErrorMessage(owner, executionOptions, ctx),
                                        nameToAssignTo),
                                    null);
                        }

                        // The definition is added in INTO-list order. A variable named twice
                        // appears twice.
                        intoVariableFieldDefinitionsList.Add(psqlVariable.FieldDefinition);

                        // Each INTO target is registered as a write, because the dynamic statement
                        // assigns it when it runs.
                        scope.RegisterParallelWrite(psqlVariable);
                    }

                    // The result is fixed here. Later scope changes do not alter the array
                    // embedded in the call.
                    intoVariableFieldDefinitions = intoVariableFieldDefinitionsList.ToArray();
                }
                else
                {
                    // The INTO clause exists but its list parsed to null. This is treated like
                    // having no INTO clause at all.
                    intoVariableFieldDefinitions = null;
                }
            }
            else
            {
                // No INTO clause, so the runtime call receives a null definition array.
                intoVariableFieldDefinitions = null;
            }

            (string Name, PSqlBindVariableDirection Direction)[]? bindVariables =
                ParseExecuteImmediateUsingClause(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    ctx.pSqlExecuteImmediateUsingClause()?.pSqlExecuteImmediateUsingItem());

            // Stays null when there is no USING clause, and is an empty array when that clause has
            // no items.
            PSqlBindVariableDeclaration[]? parsedBindVariables;

            // Each USING name must resolve to a variable in scope; its declared direction travels
            // with its field definition to the runtime call.
            if (bindVariables != null)
            {
                // The declarations keep USING-clause order, because bind variables are matched by
                // position in the passed array.
                var list = new List<PSqlBindVariableDeclaration>();

                // A variable listed twice produces two declarations. An OUT variable listed twice
                // is also registered twice as a write.
                foreach ((string name, PSqlBindVariableDirection direction) in bindVariables)
                {
                    // An unknown bind variable throws a ValidationException that names it, before
                    // any later USING items are checked.
                    if (!scope.TryGetVariable(owner, executionOptions, null, name, out PSqlVariable psqlVariable))
                    {
                        throw
                            new ValidationException(
                                owner,
                                executionOptions,
                                "itgenpse133",
                                Draritix.Basics.StringifyFormat.FormatSafe(
                                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_pse133_msg_par2"),
                                    ExpressionUtility.GetPrefixForErrorMessage(owner, executionOptions, ctx),
                                    name),
                                null,
                                null,
                                null,
                                null,
                                false,
                                null);
                    }

                    // Each declaration pairs the variable's field definition with its direction.
                    // Example: USING IN OUT total produces (definition of total, InOut).
                    list.Add(new PSqlBindVariableDeclaration(psqlVariable.FieldDefinition, direction));

                    // Only OUT and IN OUT bind variables can be written by the dynamic statement,
                    // so only those are registered as parallel writes; IN variables are read only.
                    if (direction != PSqlBindVariableDirection.In)
                    {
                        // Out and InOut variables are registered here, so a variable bound as OUT
                        // is tracked like an INTO target.
                        scope.RegisterParallelWrite(psqlVariable);
                    }
                }

                // The array is embedded as a constant below, so every run of the compiled block
                // uses the same declarations.
                parsedBindVariables = list.ToArray();
            }
            else
            {
                // bindVariables is null only when the USING item array was null. The
                // NotNullIfNotNull attribute on the helper tells the compiler the same thing.
                parsedBindVariables = null;
            }

            // The runtime call receives the scope manager as a constant, the text coerced to
            // string, the sparse array, the INTO definitions and the bind declarations. Unlike
            // ParseSqlStatement, neither a query state nor the plan state is passed.
            return
                Expression.Call(
                    PSqlMethodInfos.passthroughSqlActionTableMethodInfo,
                    TransformToExpression.OwnerParameterExpression,
                    TransformToExpression.ExecutionOptionsParameterExpression,
                    TransformToExpression.SqlExecutionStepParameterExpression,
                    Expression.Constant(scope.Manager),
                    dynamicStatementExpression,
                    PSqlRuntimeParameters.SparseArrayParameter,
                    Expression.Constant(intoVariableFieldDefinitions, typeof(DatabaseColumn[])),
                    Expression.Constant(parsedBindVariables, typeof(PSqlBindVariableDeclaration[])));
        }

        /// <summary>
        /// Parses the USING clause of an EXECUTE IMMEDIATE statement.
        /// </summary>
        /// <param name="owner">For which owner to parse.</param>
        /// <param name="executionOptions">For which execution options to parse.</param>
        /// <param name="sqlExecutionStep">For possible errors.</param>
        /// <param name="ctx">What to parse.</param>
        [return: NotNullIfNotNull(nameof(ctx))]
        private static (string Name, PSqlBindVariableDirection Direction)[]? ParseExecuteImmediateUsingClause(
            GlobalState                                          owner,
            ExecutionOptions                                     executionOptions,
            SqlExecutionStep                                     sqlExecutionStep,
            DraritixSQL.PSqlExecuteImmediateUsingItemContext [] ctx)
        {
            // A null item array means there is no USING clause. An empty array goes through the
            // loop zero times and returns an empty array.
            if (ctx == null)
            {
                return null;
            }

            // The named tuple lets the caller deconstruct name and direction directly in its
            // foreach.
            var result = new List<(string Name, PSqlBindVariableDirection Direction)>();

            foreach (DraritixSQL.PSqlExecuteImmediateUsingItemContext item in ctx)
            {
                // Only the variable name is parsed here. Whether it exists is checked by the
                // caller against the scope.
                string name =
                    TransformToExpression.ParseVariableName(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        item.pSqlVariableName());

                // Assigned by exactly one of the three branches below, which test the keyword
                // tokens on the item.
                PSqlBindVariableDirection direction;

                // IN together with OUT gives InOut, OUT alone gives Out, and anything else,
                // including no keyword, defaults to In.
                if (item.IN() != null && item.OUT() != null)
                {
                    // Example: USING IN OUT x gives InOut, OUT x gives Out, and IN x or a bare x
                    // both give In.
                    direction = PSqlBindVariableDirection.InOut;
                }
                else if (item.OUT() != null)
                {
                    direction = PSqlBindVariableDirection.Out;
                }
                else
                {
                    direction = PSqlBindVariableDirection.In;
                }

                // Items are appended in source order, and the caller keeps that order.
                result.Add((name, direction));
            }

            // The list is copied to an array to match the nullable array return type.
            return result.ToArray();
        }

        /// <summary>
        /// Compiles native SQL sent unchanged to the provider found by connection alias; that
        /// provider is resolved and checked at compile time, not per run.
        /// </summary>
        internal static Expression ParseExecuteNative(
            GlobalState                                 owner,
            ExecutionOptions                            executionOptions,
            SqlExecutionStep                            sqlExecutionStep,
            DraritixSQL.PSqlExecuteNativeStatementNSContext    ctx,
            PSqlScope                                   scope,
            QueryPlanState                              queryPlanState)
        {
            // The native statement text is compiled in the current scope, so it can be assembled
            // from variables at run time. It is then coerced to string.
            Expression nativeStatementExpression =
                scope.ExpressionParser.Transform.VisitExpression(ctx.nativeSqlStatement)
                     .Expression;

            nativeStatementExpression =
                Coerce.Convert(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    scope.Manager,
                    nativeStatementExpression,
                    typeof(string));

            // The alias comes from a constant in the grammar and is converted once at compile
            // time. The target provider therefore cannot change between runs.
            string connectionAlias =
                Coerce.ConvertToString(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    ctx.dataContainerAliasConstant);

            // Every variable in scope is passed as a placeholder, so the native statement can
            // refer to any of them.
            DatabaseColumn[] placeholderDefinitions =
                scope.VariablesInScope.Select(v => v.FieldDefinition).ToArray();

            // Stays null when there is no INTO clause. A present clause yields an array, even when
            // it is empty.
            DatabaseColumn[]? intoVariableFieldDefinitions;

            if (ctx.intoVariables != null)
            {
                // The names keep INTO-list order. That order gives the order of the INTO
                // definitions embedded in the call.
                string[]? namesToAssignto =
                    TransformToExpression.ParseVariableList(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        ctx.intoVariables);

                // Unlike EXECUTE IMMEDIATE, an INTO clause whose list parses to null yields an
                // empty array here, not null.
                var intoVariableFieldDefinitionsList = new List<DatabaseColumn>();

                // A null name list skips the loop, so the array built below is empty.
                if (namesToAssignto != null)
                {
                    foreach (string nameToAssignTo in namesToAssignto)
                    {
                        // An unknown INTO name throws a ValidationException naming it, before the
                        // provider is resolved and checked.
                        if (!scope.TryGetVariable(owner, executionOptions, null, nameToAssignTo, out PSqlVariable psqlVariable))
                        {
                            throw
                                new ValidationException(
                                    owner,
                                    executionOptions,
                                    "itgenpse040",
                                    Draritix.Basics.StringifyFormat.FormatSafe(
                                        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse040_user_message_par2"),
                                        ExpressionUtility.GetPrefixForErrorMessage(owner, executionOptions, ctx),
                                        nameToAssignTo),
                                    null,
                                    null,
                                    null,
                                    null,
                                    false,
                                    null);
                        }

                        // INTO targets of native SQL are registered as parallel writes, like
                        // the other INTO forms in this file.
                        intoVariableFieldDefinitionsList.Add(psqlVariable.FieldDefinition);

                        // Registered for each resolved name. A duplicate name is registered again.
                        scope.RegisterParallelWrite(psqlVariable);
                    }
                }

                // This is built whether or not any names were found, which is why it is never null
                // inside this branch.
                intoVariableFieldDefinitions = intoVariableFieldDefinitionsList.ToArray();
            }
            else
            {
                // No INTO clause: the runtime call gets a null array, as with EXECUTE IMMEDIATE.
                intoVariableFieldDefinitions = null;
            }

            // The provider is looked up by alias once, during compilation. The provider object is
            // then embedded as a constant in the call.
            IDataProvider nativeProvider =
                scope.Manager.GetActiveProviderByConnectionAlias(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    connectionAlias,
                    true);

            // The provider must pass the native SQL check before the call is built; a failure
            // stops compilation of the statement.
            DiscretionGuard.CheckNativeSql(owner, executionOptions, nativeProvider);

            // A null ParameterList is passed, unlike the generic executor path. The current query
            // state parameter is passed directly rather than wrapped in a new query state. The
            // placeholders include every variable in scope, whether or not the native text uses
            // them.
            return
                Expression.Call(
                    PSqlMethodInfos.passthroughSqlActionTableNativeMethodInfo,
                    TransformToExpression.OwnerParameterExpression,
                    TransformToExpression.ExecutionOptionsParameterExpression,
                    TransformToExpression.SqlExecutionStepParameterExpression,
                    Expression.Constant(scope.Manager),
                    nativeStatementExpression,
                    Expression.Constant(nativeProvider, typeof(IDataProvider)),
                    Expression.Constant(null, typeof(ParameterList)),
                    PSqlRuntimeParameters.SparseArrayParameter,
                    Expression.Constant(placeholderDefinitions, typeof(DatabaseColumn[])),
                    Expression.Constant(intoVariableFieldDefinitions, typeof(DatabaseColumn[])),
                    TransformToExpression.QueryStateParameterExpression);
        }

        /// <summary>
        /// Compiles an assignment either to a plain variable or to a field of a trigger record;
        /// exactly one target form is expected, otherwise a system exception is thrown.
        /// </summary>
        internal static Expression ParseAssignment(
            GlobalState                                 owner,
            ExecutionOptions                            executionOptions,
            SqlExecutionStep                            sqlExecutionStep,
            DraritixSQL.PSqlAssignmentStatementContext ctx,
            PSqlScope                                   scope,
            QueryPlanState                              queryPlanState)
        {
            // Plain variable target: the right side is compiled first and the target is looked up
            // afterwards. Then the assignment expression is produced by the variable itself.
            if (ctx.variableName != null)
            {
                // Only the name is parsed here. Resolution against the scope happens in
                // GetVariable further down.
                string variableName =
                    TransformToExpression.ParseVariableName(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        ctx.variableName);

                // Every branch below assigns both this and recordSetFields, or throws.
                Expression assignValue;
                SqlColumnDefinitionCollection recordSetFields;

                // The expression node is checked for a nested package procedure before it is
                // treated as a plain expression. Such a call is therefore compiled as a procedure,
                // and its record-set fields are kept.
                DraritixSQL.PSqlPackageProcedureStatementNSContext pSqlPackageProcedureStatementNSContext =
                    ctx.expression()?.pSqlPackageProcedureStatementNS();

                // A package procedure used as a value must return something; a void result cannot
                // be assigned and is rejected. Record-set fields are kept only for procedure
                // results, and a plain expression clears them.
                if (pSqlPackageProcedureStatementNSContext != null)
                {
                    (assignValue, recordSetFields) =
                        ParsePackageProcedureNS(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            pSqlPackageProcedureStatementNSContext,
                            scope,
                            queryPlanState,
                            true);

                    // A void-typed result means the procedure returns no value, so there is
                    // nothing to assign. Compilation stops with a validation error.
                    if (assignValue.Type == typeof(void))
                    {
                        throw
                            new ValidationException(
                                owner,
                                executionOptions,
                                "itgenpse273",
                                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse071_user_message"),
                                null,
                                null,
                                null,
                                null,
                                false,
                                null);
                    }
                }
                else if (ctx.expression() != null)
                {
                    // An ordinary expression is compiled in the current scope. Its type is left
                    // for SetExpression to handle.
                    assignValue =
                        scope.ExpressionParser.Transform.VisitExpression(ctx.expression())
                             .Expression;

                    // A plain expression carries no record-set shape. Clearing the fields here
                    // means an earlier procedure result's shape does not survive a later scalar
                    // assignment.
                    recordSetFields = null;
                }
                else
                {
                    (assignValue, recordSetFields) =
                        ParsePackageProcedure(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            ctx.pSqlPackageProcedureStatement(),
                            scope,
                            queryPlanState,
                            true);

                    // This branch is used when there is no expression node at all. Its void check
                    // mirrors the nested-procedure branch but uses its own error code.
                    if (assignValue.Type == typeof(void))
                    {
                        throw
                            new ValidationException(
                                owner,
                                executionOptions,
                                "itgenpse071",
                                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse071_user_message"),
                                null,
                                null,
                                null,
                                null,
                                false,
                                null);
                    }
                }

                // The target is resolved only after the right side has compiled. A failure on the
                // right side is reported before an unknown target name.
                PSqlVariable psqlVariable =
                    GetVariable(
                        owner,
                        executionOptions,
                        ctx,
                        scope,
                        null,
                        variableName);

                // The record-set fields are stored on the variable at compile time, so later
                // statements see the shape of the last assignment compiled.
                psqlVariable.RecordSetFields = recordSetFields;

                // The variable is registered as written so the scope can track parallel writes to
                // it.
                scope.RegisterParallelWrite(psqlVariable);

                // SetExpression produces the expression that stores the compiled value into the
                // variable. That expression is what the block runs.
                return
                    psqlVariable.SetExpression(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        assignValue);
            }

            // Trigger record target, such as a field of the NEW record. This branch is used only
            // when no plain variable name was given.
            if (ctx.triggerVariableName != null)
            {
                // Trigger records cannot be assigned inside a parallel worker; this is checked
                // before anything about the target is parsed.
                if (scope.IsInsideParallelWorkerParse)
                {
                    throw
                        new ValidationException(
                            owner,
                            executionOptions,
                            "itgenpsp027",
                            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psp003_msg"),
                            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psp003_hint_2"));
                }

                // The trigger record context holds both the record name (NEW, OLD or SOURCE) and
                // the field identifier.
                DraritixSQL.TriggerRecordVariableExpressionContext triggerVariableNameContext =
                    ctx.triggerVariableName;

                // The field name becomes the key for looking up the trigger variable further down.
                string? key =
                    TransformToExpression.GetNameFromIdentifier(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        triggerVariableNameContext.identifier(),
                        true);

                Expression assignValue;
                SqlColumnDefinitionCollection recordSetFields;

                // Here the expression node is not checked for a nested package procedure, unlike
                // the plain variable branch.
                if (ctx.expression() != null)
                {
                    assignValue =
                        scope.ExpressionParser.Transform.VisitExpression(ctx.expression())
                             .Expression;

                    // A plain expression carries no record-set shape. The fields stored on the
                    // trigger variable are therefore cleared.
                    recordSetFields = null;
                }
                else
                {
                    (assignValue, recordSetFields) =
                        ParsePackageProcedure(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            ctx.pSqlPackageProcedureStatement(),
                            scope,
                            queryPlanState,
                            false);

                    // The procedure was parsed with false as its last argument, unlike the
                    // variable branch. A void result is still rejected.
                    if (assignValue.Type == typeof(void))
                    {
                        throw
                            new ValidationException(
                                owner,
                                executionOptions,
                                "itgenpse185",
                                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse071_user_message"),
                                null,
                                null,
                                null,
                                null,
                                false,
                                null);
                    }
                }

                // The record name decides which trigger record the key is looked up in.
                DraritixSQL.TriggerRecordNameExpressionContext triggerRecordNameExpressionContext =
                    triggerVariableNameContext.triggerRecordNameExpression();

                // Assigned in one of the three branches below; any other record name throws.
                TriggerVariableType triggerValueType;

                // Translate to specific types.
                if (triggerRecordNameExpressionContext.NEW() != null)
                {
                    triggerValueType = TriggerVariableType.New;
                }
                else if (triggerRecordNameExpressionContext.OLD() != null)
                {
                    triggerValueType = TriggerVariableType.Old;
                }
                else if (triggerRecordNameExpressionContext.SOURCE() != null)
                {
                    triggerValueType = TriggerVariableType.Source;
                }
                else
                {
                    // Reached only if the record name matched none of NEW, OLD or SOURCE. This is
                    // raised as a system exception rather than a validation error.
                    throw
                        new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgenpse201",
                            "Unknown trigger variable mode.",
                            null);
                }

                // Only the NEW trigger record is writable; OLD and SOURCE are recognised but
                // rejected.
                if (triggerValueType != TriggerVariableType.New)
                {
                    // OLD and SOURCE targets fail here, after their value has already been
                    // compiled.
                    throw
                        new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgenpse202",
                            "Only the new trigger record can be set.",
                            null);
                }

                // The trigger field must exist in the scope for the NEW record, otherwise
                // assignment fails validation.
                if (!scope.TryGetTriggerVariable(
                         owner,
                         executionOptions,
                         sqlExecutionStep,
                         key,
                         triggerValueType,
                         out PSqlTriggerVariable psqlTriggerVariable))
                {
                    // An unknown field of the NEW record is rejected with a validation error.
                    throw
                        new ValidationException(
                            owner,
                            executionOptions,
                            "itgenpse186",
                            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse071_user_message"));
                }

                // Stores the procedure's record-set shape, or null for a plain expression, on the
                // trigger variable. This follows the same rule as plain variables.
                psqlTriggerVariable.RecordSetFields = recordSetFields;

                // Unlike a plain variable assignment, the trigger field is not registered as a
                // parallel write. Such assignments are already refused inside parallel workers.
                return
                    psqlTriggerVariable.SetExpression(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            assignValue);
            }

            // Reached when the assignment has neither a variable name nor a trigger target. This
            // is reported as a system exception.
            throw
                new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenpse187",
                    "Unknown PSQL assignment type.",
                    null);
        }
    }
}
