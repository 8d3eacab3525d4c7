/*
 * Compiles parsed PSQL procedure and function definitions into specs, and turns block and
 * statement parse trees into LINQ expression trees. ParseCreateUnit builds a separate unit parse
 * tree and scope, then calls ParseFunctionSpec or ParseProcedureSpec. Once that returns, it
 * records the number of variable slots the unit handed out and persists the spec through the data
 * dictionary provider. Each spec parser opens a child scope and registers the arguments as
 * variables in declaration order. It then prepares and executes a statement tree over the body to
 * obtain its projection metadata. When the parent scope carries no debug unit, it also attaches a
 * deferred debug variant, which reparses the same definition under CompileDebugVariant and passes
 * the result through CheckDebugVariant.
 */
#pragma warning disable CS1591

using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using Antlr4.Runtime;
using Antlr4.Runtime.Misc;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Sql.V1.Debugging;

using DraritixSQL = Draritix.Sql.DraritixSQL;

using Expression = System.Linq.Expressions.Expression;

namespace Draritix.Sql.V1
{
  internal static partial class PSqlParser
    {
        private const int MaxCallStackFrameStatementLength = 120;
        private const int MaxCallStackLength = 20000;

        /// <summary>
        /// Missing data has a specific message code to enable users to test.
        /// </summary>
        /// <remarks>
        /// It is important the NDF behaviour of these statements is cached at least while the prepare/execute statement cycle takes place.
        /// </remarks>
        private const string NoDataFoundExceptionMessageCode = "itgenpse008";

        /// <summary>
        /// Parses a procedure spec which contains a few logical parts:
        /// - the procedure name;
        /// - the argument list if present;
        /// - the body.
        /// </summary>
        /// <param name="owner">Owner of the execution.</param>
        /// <param name="executionOptions"></param>
        /// <param name="sqlExecutionStep"></param>
        /// <param name="manager">Manager, e.g., to access a provider.</param>
        /// <param name="procedureSpec">Input to parse.</param>
        /// <param name="parentScope">Parent scope.</param>
        /// <param name="spec">Specification to store the results in.</param>
        /// <param name="queryPlanState"></param>
        /// <param name="action"></param>
        /// <exception cref="DraritixSqlException">Problem during parsing.</exception>
        internal static void ParseProcedureSpec(
            GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
            IProviderManager manager, DraritixSQL.PSqlProcedureSpecContext procedureSpec, PSqlScope parentScope,
            [System.Diagnostics.CodeAnalysis.NotNull] ref PSqlProcedureSpec spec, CreateOrReplaceAction action, QueryPlanState queryPlanState)
        {
            // The context label combines the step name with the raw procedure name text and is
            // handed to the procedure scope, so anything reported from within that scope carries
            // this procedure's name.
            string context = DataUtility.GetSqlContext(owner, executionOptions, "ParseProcedure", procedureSpec.procedureName.GetText());

            // The procedure scope is a child of parentScope and is disposed when this block ends.
            // The spec and the debug delegate built inside it are kept by the caller after
            // disposal.
            using (PSqlScope procedureScope = new PSqlScope(
                owner, executionOptions, sqlExecutionStep, parentScope,
                null, null, null, context, false, null, null, nameof(ParseProcedureSpec)))
            {
                // The unit name goes through the same name parser used for variables, and the
                // scope records it as its UnitName.
                string name = TransformToExpression.ParseVariableName(owner, executionOptions, sqlExecutionStep,  procedureSpec.procedureName);
                procedureScope.UnitName = name;

                // The list starts empty and is handed to the spec before the argument loop below
                // fills it.
                List<PSqlVariable> inputParameters = new List<PSqlVariable>();

                // A null spec is the usual case, as in ParseCreateUnit and in the debug delegate.
                // An existing spec keeps its name and action and gets only new parameters and
                // source text.
                if (spec == null)
                {
                    spec = new PSqlProcedureSpec(
                        name, action, inputParameters, null, procedureSpec.GetOriginalText());
                }
                else
                {
                    spec.InputParameters = inputParameters;
                    spec.PublicSourceDefinition = procedureSpec.GetOriginalText();
                }

                #region Arguments
                // The argument list is optional; without it the procedure is compiled with no
                // input parameters.
                if (procedureSpec.pSqlArgumentList() != null)
                {
                    // Each argument's database type text is mapped first to a .NET type name and
                    // then to a System.Type, and both forms are stored on the variable.
                    foreach (DraritixSQL.PSqlArgumentContext argument in GetSqlArguments(procedureSpec.pSqlArgumentList()))
                    {
                        string dataType = argument.pSqlDataType().GetText();
                        string dotnetDataType = DotnetDataType.DatabaseDataTypeToDotnetDataType(owner, executionOptions, dataType, null, false);
                        System.Type systemType = DotnetDataType.GetType(owner, executionOptions, dotnetDataType, true);
                        string parameterName = TransformToExpression.ParseVariableName(owner, executionOptions, sqlExecutionStep, argument.variableName);

                        // Adding the argument to the procedure scope lets the body refer to it by
                        // name. Adding it to inputParameters as well keeps the spec's parameter
                        // order equal to the declaration order.
                        PSqlVariable variable =
                            procedureScope.AddVariable(
                                owner, executionOptions, sqlExecutionStep, null, parameterName, dotnetDataType, dataType, systemType);

                        inputParameters.Add(variable);
                    }
                }

                #endregion

                #region Body
                DraritixSQL.PSqlBlockOptionalDeclareContext body = procedureSpec.body;

                // Procedures are compiled with a statement tree typed "object", whereas functions
                // use the .NET type of their declared return type.
                PSqlStatementTree subtree = new PSqlStatementTree(
                    owner, executionOptions, sqlExecutionStep, manager,
                    "object",
                    new ExecutionEnvironment(owner, executionOptions, sqlExecutionStep, QueryMode.PSQL, procedureScope), queryPlanState);

                // Fresh per-execution state is created for this compile-time run, so it shares
                // nothing with any other execution.
                QueryStatePerExecution queryStatePerExecution = new QueryStatePerExecution(owner, executionOptions, procedureScope.Manager, "ParseProcedureSpec");

                // Prepare receives the body first; Execute and then GetProjection work on the
                // prepared tree, in that order.
                subtree.Prepare(owner, executionOptions, body);

                // The body runs against the procedure scope's parameters, which include the
                // argument variables added above; the two null arguments are passed as-is.
                subtree.Execute(
                    owner, executionOptions, sqlExecutionStep,
                    procedureScope.Parameters,
                    null, null, queryStatePerExecution);

                // The projection metadata describes the body's result and is stored on the spec
                // for callers of the procedure.
                ProjectionMeta projectionMeta = subtree.GetProjection(owner, executionOptions);

                spec.ProjectionMeta = projectionMeta;

                // A non-null DebugUnit means this call is the debug recompile made by
                // CompileDebugVariant, because debugScope is passed in as parentScope. Skipping
                // this branch in that case stops a debug variant from getting a debug variant of
                // its own.
                if (parentScope.DebugUnit == null)
                {
                    // A ref parameter cannot be captured by a lambda, so the spec is copied to a
                    // local. The parameters and statement source are captured now, at compile
                    // time, rather than when the debug variant is built.
                    PSqlProcedureSpec normalSpec = spec;
                    ParameterList parameters = parentScope.Parameters;
                    PSqlStatementSource source = executionOptions.GetPSqlStatementSource();

                    // The delegate runs only when the debug variant is requested. It reparses this
                    // definition into a separate spec and returns the checked projection metadata
                    // together with the debug unit; the compile time is stored alongside.
                    spec.DebugVariant = new PSqlDebugVariant(
                        (GlobalState debugOwner, ExecutionOptions debugExecutionOptions, SqlExecutionStep sqlExecutionStep) =>
                        {
                            PSqlDebugUnit debugUnit =
                                new PSqlDebugUnit(PSqlDebugUnitKind.Procedure, name, source, procedureSpec.GetOriginalText());

                            PSqlProcedureSpec variant = null;

                            // normalSpec.VariableIndex is read only when the delegate runs.
                            // ParseCreateUnit sets it after this method returns, so a delegate
                            // that runs after that compares against the persisted slot count.
                            int debugVariableIndex = CompileDebugVariant(
                                debugOwner, debugExecutionOptions, sqlExecutionStep, manager, parameters, queryPlanState, debugUnit,
                                scope => ParseProcedureSpec(debugOwner, debugExecutionOptions, sqlExecutionStep, manager, procedureSpec,
                                    scope, ref variant, action, queryPlanState));

                            // CheckDebugVariant throws if the reparse produced no projection or a
                            // different slot count, so a debug variant is returned only when it
                            // lines up slot for slot with the regular unit.
                            return (CheckDebugVariant(
                                        debugOwner, debugExecutionOptions, name, variant?.ProjectionMeta,
                                        debugVariableIndex, normalSpec.VariableIndex),
                                    debugUnit);
                        },
                        source, System.DateTime.UtcNow);
                }
                #endregion
            }
        }

        /// <summary>
        /// CREATE FUNCTION and CREATE PROCEDURE in a block: the unit is compiled on a parse tree of its own and kept in the
        /// data dictionary when the block compiles, so that the statements after it call it; the statement itself does
        /// nothing when the block runs.
        /// </summary>
        internal static Expression ParseCreateUnit(
            GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
            DraritixSQL.PSqlCreateFunctionContext createFunction, DraritixSQL.PSqlCreateProcedureContext createProcedure,
            PSqlScope scope, QueryPlanState queryPlanState)
        {
            // Exactly one of the two contexts is expected to be non-null. The function's
            // createOrReplace is used when a function context is present, otherwise the
            // procedure's.
            CreateOrReplaceAction action = TransformToExpression.GetCreateOrReplaceAction(
                owner, executionOptions, sqlExecutionStep, createFunction?.createOrReplace() ?? createProcedure.createOrReplace(), null);
            // A missing data dictionary provider raises itgenpse054 before any parsing starts, so
            // nothing is compiled without a place to persist it.
            DataDictionaryProvider dataDictionaryProvider = scope.Manager.GetActiveDataProviderByType<DataDictionaryProvider>(owner, executionOptions, sqlExecutionStep)
                ?? throw new DraritixSystemException(owner, executionOptions, "itgenpse054", "No data dictionary provider found.");
            // The unit parse tree counts the variable slots handed out while the unit compiles.
            // Its VariableIndex is read after the scope below is disposed.
            var unitParseTree = new PSqlUnitParseTree(scope.Manager, scope.Parameters, queryPlanState);
            PSqlFunctionSpec functionSpec = null;
            PSqlProcedureSpec procedureSpec = null;

            // The unit's scope is built on its own parse tree rather than as a child of the
            // enclosing block's scope.
            using (PSqlScope unitScope = new PSqlScope(owner, executionOptions, sqlExecutionStep, unitParseTree, null, null, null,
                       DataUtility.GetSqlContext(owner, executionOptions, nameof(ParseCreateUnit), null)))
            {
                if (createFunction != null)
                {
                    // The spec is passed by ref as null, so ParseFunctionSpec creates it and hands
                    // it back through functionSpec.
                    ParseFunctionSpec(owner, executionOptions, sqlExecutionStep, scope.Manager, createFunction.pSqlFunctionSpec(), unitScope, action, ref functionSpec, queryPlanState);
                }
                else
                {
                    // Likewise, ParseProcedureSpec creates the procedure spec and returns it
                    // through procedureSpec.
                    ParseProcedureSpec(owner, executionOptions, sqlExecutionStep, scope.Manager, createProcedure.pSqlProcedureSpec(), unitScope, ref procedureSpec, action, queryPlanState);
                }
            }

            // The row of variables of a call holds every slot the unit handed out.
            if (functionSpec != null)
            {
                // The count is read only after the unit scope is gone, so it includes slots from
                // every nested scope of the body. For example, two arguments plus three declared
                // locals give a VariableIndex that covers all five.
                functionSpec.VariableIndex = unitParseTree.VariableIndex;
                dataDictionaryProvider.PersistFunction(owner, executionOptions, sqlExecutionStep, functionSpec);
            }
            else
            {
                procedureSpec.VariableIndex = unitParseTree.VariableIndex;
                dataDictionaryProvider.PersistProcedure(owner, executionOptions, sqlExecutionStep, procedureSpec);
            }

            // Expression.Empty is a void no-op, so the CREATE statement fits into a block like any
            // other statement while its work has already happened at compile time.
            return Expression.Empty();
        }

        /// <summary>
        /// Reparses a procedure or function unit on a parallel edition of the owning scope.
        /// </summary>
        private static int CompileDebugVariant(
            GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
            IProviderManager manager, ParameterList parameters, QueryPlanState queryPlanState, PSqlDebugUnit unit,
            System.Action<PSqlScope> compile)
        {
            // The debug parse tree takes the same manager, parameters and plan state as the
            // regular compile, so the two differ only in the debug unit set on the scope.
            PSqlDebugParseTree debugParseTree = new PSqlDebugParseTree(manager, parameters, queryPlanState);
            // The manager is set on the unit before compiling, so it is already in place when the
            // compile delegate runs.
            unit.Manager = manager;

            string context = DataUtility.GetSqlContext(owner, executionOptions, nameof(PSqlDebugVariant), unit.Name);

            // debugScope is a root scope on the debug tree and is passed to the compile delegate
            // as parentScope.
            using (PSqlScope debugScope = new PSqlScope(owner, executionOptions, sqlExecutionStep, debugParseTree, null, null, null, context,
                       nameof(CompileDebugVariant)))
            {
                // DebugUnit must be set before compile runs; the spec parsers check it to decide
                // whether to attach another debug variant.
                debugScope.DebugUnit = unit;

                compile(debugScope);
            }

            // The slot count is read after debugScope is disposed, so it covers the whole reparsed
            // unit. It is compared against the regular unit's count in CheckDebugVariant.
            return debugParseTree.VariableIndex;
        }

        /// <summary>
        /// Checks that a debug variant uses exactly the variable slots of the regular unit.
        /// </summary>
        private static ProjectionMeta CheckDebugVariant(
            GlobalState owner, ExecutionOptions executionOptions, string name, ProjectionMeta projectionMeta,
            int debugVariableIndex, int normalVariableIndex)
        {
            // Both counts must match exactly. For example, a regular unit with 5 slots and a debug
            // reparse with 6 throws itgendbg001 naming the unit; 5 and 5 passes. A null projection
            // also throws, with the same message.
            if (projectionMeta == null || debugVariableIndex != normalVariableIndex)
            {
                // The N0 format prints the counts with group separators, and the unit name is
                // attached as the natural key of the exception.
                throw new DraritixSystemException(
                    owner, executionOptions, "itgendbg001",
                    $"The debug variant of '{name}' uses {debugVariableIndex:N0} variable slots where the unit uses {normalVariableIndex:N0}.",
                    naturalKey: name);
            }

            return projectionMeta;
        }

        /// <summary>
        /// Parses a function spec which contains a few logical parts:
        /// - the function name;
        /// - the argument list if present;
        /// - the return type;
        /// - the body.
        /// </summary>
        /// <param name="owner">Owner of the execution.</param>
        /// <param name="executionOptions"></param>
        /// <param name="sqlExecutionStep"></param>
        /// <param name="manager">Manager, e.g., to access a provider.</param>
        /// <param name="functionSpec">Input to parse.</param>
        /// <param name="parentScope">Parent scope.</param>
        /// <param name="spec">Specification to store the results in.</param>
        /// <exception cref="DraritixSqlException">Problem during parsing.</exception>
        internal static void ParseFunctionSpec(
            GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
            IProviderManager manager, DraritixSQL.PSqlFunctionSpecContext functionSpec, PSqlScope parentScope, CreateOrReplaceAction action,
            [System.Diagnostics.CodeAnalysis.NotNull] ref PSqlFunctionSpec spec, QueryPlanState queryPlanState)
        {
            // The null-conditional operator lets the context be built even without a function
            // name; that case is rejected just below with itgenpse556.
            string context = DataUtility.GetSqlContext(owner, executionOptions, nameof(PSqlFunctionSpec), functionSpec.functionName?.GetText());

            using (PSqlScope functionScope = new PSqlScope(
                owner, executionOptions, sqlExecutionStep, parentScope,
                null, null, null, context, false, null, null, nameof(ParseFunctionSpec)))
            {
                string name = TransformToExpression.ParseVariableName(owner, executionOptions, sqlExecutionStep, functionSpec.functionName);

                if (name == null)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenpse556", "Missing function name.");
                }

                // Can't be null but code analyzer is complaining.
                string nameLocal = name;

                functionScope.UnitName = nameLocal;

                // The return type text is mapped with the same converter used for argument types.
                // The resulting .NET type name types both the spec and the statement tree.
                string returning = functionSpec.returnType.GetText();
                string returningDotnetDataType = DotnetDataType.DatabaseDataTypeToDotnetDataType(owner, executionOptions, returning, null, false);

                List<PSqlVariable> inputParameters = new List<PSqlVariable>();

                // As for procedures, a null spec is the usual case: the spec is created here with
                // the name, action, parameter list, return type and original source text.
                if (spec == null)
                {
                    spec = new PSqlFunctionSpec(
                        nameLocal, action, inputParameters, returningDotnetDataType, null, functionSpec.GetOriginalText());
                }
                else
                {
                    // As for procedures, an existing function spec takes the parameters, return
                    // type and source text of this definition.
                    spec.InputParameters = inputParameters;
                    spec.ReturnDotnetDataType = returningDotnetDataType;
                    spec.PublicSourceDefinition = functionSpec.GetOriginalText();
                }

                #region Arguments
                // Arguments are optional. Each one becomes a variable in the function scope and an
                // entry in inputParameters, in declaration order.
                if (functionSpec.pSqlArgumentList() != null)
                {
                    foreach (DraritixSQL.PSqlArgumentContext argument in GetSqlArguments(functionSpec.pSqlArgumentList()))
                    {
                        string dataType = argument.pSqlDataType().GetText();
                        string dotnetDataType = DotnetDataType.DatabaseDataTypeToDotnetDataType(owner, executionOptions, dataType, null, false);
                        System.Type systemType = DotnetDataType.GetType(owner, executionOptions, dotnetDataType, true);
                        string parameterName = TransformToExpression.ParseVariableName(owner, executionOptions, sqlExecutionStep, argument.variableName);

                        PSqlVariable variable =
                            functionScope.AddVariable(
                                owner, executionOptions, sqlExecutionStep, null, parameterName, dotnetDataType, dataType, systemType);

                        inputParameters.Add(variable);
                    }
                }

                #endregion

                #region Body
                DraritixSQL.PSqlBlockOptionalDeclareContext body = functionSpec.body;

                // The tree is typed with the return type parsed from this definition.
                PSqlStatementTree subtree = new PSqlStatementTree(
                    owner, executionOptions, sqlExecutionStep, manager, returningDotnetDataType,
                    new ExecutionEnvironment(owner, executionOptions, sqlExecutionStep, QueryMode.PSQL, functionScope), queryPlanState);

                // Fresh per-execution state keeps this compile-time run of the body apart from any
                // other execution.
                QueryStatePerExecution queryStatePerExecution = new QueryStatePerExecution(owner, executionOptions, functionScope.Manager, "ParseFunctionSpec");

                // The body is prepared and executed here so that the projection read afterwards
                // reflects it.
                subtree.Prepare(owner, executionOptions, body);

                subtree.Execute(
                    owner, executionOptions, sqlExecutionStep,
                    functionScope.Parameters,
                    null, null, queryStatePerExecution);
                #endregion

                // Projection and version are set after the body runs. Each compile, including a
                // debug reparse, gets a new version from NewVersion.
                spec.ProjectionMeta = subtree.GetProjection(owner, executionOptions);
                spec.Version = PSqlFunctionSpec.NewVersion();
                // The analyzer reports whether the body itself is pure and collects the names of
                // the functions it calls. Calls can only lower that result in the check below.
                bool pureBody = PSqlPurityAnalyzer.IsPure(body, out HashSet<string> functionsUsed);

                // A function stays pure only if every called function is found, is itself pure and
                // does not return a table. For example, a body calling one pure scalar function
                // and one table function ends up impure. With no calls, the analyzer's result
                // stands.
                if (pureBody && functionsUsed.Count > 0)
                {
                    DataDictionaryProvider dataDictionaryProvider = manager.GetActiveDataProviderByType<DataDictionaryProvider>(owner, executionOptions, sqlExecutionStep);

                    // Without a data dictionary provider the called functions cannot be looked up,
                    // so the body is marked impure.
                    pureBody = dataDictionaryProvider != null
                               && functionsUsed.All(
                                   c =>
                                   {
                                       PSqlFunctionSpec udf = dataDictionaryProvider.GetFunction(owner, executionOptions, sqlExecutionStep, c);

                                       return udf != null && udf.IsPureBody && !udf.IsReturningTable;
                                   });
                }

                spec.IsPureBody = pureBody;

                // As for procedures, the debug variant is attached only during the regular
                // compile, never while compiling a debug reparse.
                if (parentScope.DebugUnit == null)
                {
                    PSqlFunctionSpec normalSpec = spec;
                    ParameterList parameters = parentScope.Parameters;
                    PSqlStatementSource source = executionOptions.GetPSqlStatementSource();
                    // The name is copied to a local so the delegate captures it along with the
                    // parameters, source and regular spec.
                    string unitName = nameLocal;

                    spec.DebugVariant = new PSqlDebugVariant(
                        (GlobalState debugOwner, ExecutionOptions debugExecutionOptions, SqlExecutionStep sqlExecutionStep) =>
                        {
                            PSqlDebugUnit debugUnit =
                                new PSqlDebugUnit(PSqlDebugUnitKind.Function, unitName, source, functionSpec.GetOriginalText());

                            PSqlFunctionSpec variant = null;

                            // The reparse starts from a null spec and runs on a debug scope, so
                            // the regular spec is not touched.
                            int debugVariableIndex = CompileDebugVariant(
                                debugOwner, debugExecutionOptions, sqlExecutionStep, manager, parameters, queryPlanState, debugUnit,
                                scope => ParseFunctionSpec(debugOwner, debugExecutionOptions, sqlExecutionStep, manager, functionSpec,
                                    scope, action, ref variant, queryPlanState));

                            // The variant's slot count is compared with the regular spec's
                            // VariableIndex, which ParseCreateUnit sets after this method returns.
                            return (CheckDebugVariant(
                                        debugOwner, debugExecutionOptions, unitName, variant?.ProjectionMeta,
                                        debugVariableIndex, normalSpec.VariableIndex),
                                    debugUnit);
                        },
                        source, System.DateTime.UtcNow);
                }
            }
        }

        /// <summary>
        /// Parses the provided <see cref="DraritixSQL.PSqlBlockOrStatementsContext"/>.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="executionOptions"></param>
        /// <param name="sqlExecutionStep"></param>
        /// <param name="input"></param>
        /// <param name="parentScope"></param>
        /// <param name="queryPlanState"></param>
        /// <returns></returns>
        /// <exception cref="DraritixSqlException">Parsing problem.</exception>
        internal static Expression ParsePSqlBlockOrStatements(
            GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DraritixSQL.PSqlBlockOrStatementsContext input,
            PSqlScope parentScope, QueryPlanState queryPlanState)
        {
            // A single block or statement is parsed straight into parentScope's child scope
            // without an extra wrapper. Two or more share one nested scope created below.
            DraritixSQL.PSqlBlockOrStatementContext[] blockOrStatements = input.pSqlBlockOrStatement();

            if (blockOrStatements.Length == 1)
            {
                return ParsePSqlBlockOrStatement(owner, executionOptions, sqlExecutionStep, blockOrStatements[0], parentScope, queryPlanState);
            }

            List<Expression> expressions = new List<Expression>();

            // The shared scope gets a fixed context label, since a list of statements has no name
            // of its own.
            string context = DataUtility.GetSqlContext(owner, executionOptions, "PSqlBlockOrStatements", null);

            using (PSqlScope nestedScope = new PSqlScope(
                owner, executionOptions, sqlExecutionStep, parentScope,
                null, null, null, context, false, null, null, nameof(ParsePSqlBlockOrStatements)))
            {
                // Statements are parsed in source order, so a unit created by an earlier CREATE
                // statement is already persisted when a later statement is parsed.
                foreach (DraritixSQL.PSqlBlockOrStatementContext blockOrStatement in blockOrStatements)
                {
                    expressions.Add(ParsePSqlBlockOrStatement(owner, executionOptions, sqlExecutionStep, blockOrStatement, nestedScope, queryPlanState));
                }
            }

            // The block's value and type are those of its last expression, as Expression.Block
            // defines them.
            return Expression.Block(expressions);
        }

        /// <summary>
        /// Parses the provided <see cref="DraritixSQL.PSqlBlockOrStatementContext"/>.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="executionOptions"></param>
        /// <param name="sqlExecutionStep"></param>
        /// <param name="input"></param>
        /// <param name="parentScope"></param>
        /// <param name="queryPlanState"></param>
        /// <returns></returns>
        /// <exception cref="DraritixSqlException">Parsing problem.</exception>
        internal static Expression ParsePSqlBlockOrStatement(
            GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DraritixSQL.PSqlBlockOrStatementContext input,
            PSqlScope parentScope, QueryPlanState queryPlanState)
        {
            string context = DataUtility.GetSqlContext(owner, executionOptions, "PSqlBlockOrStatement", null);

            // Each block or statement gets its own nested scope, so declarations made while
            // parsing it are disposed with that scope when the call returns.
            using (PSqlScope nestedScope = new PSqlScope(
                owner, executionOptions, sqlExecutionStep, parentScope,
                null, null, null, context, false, null, null, nameof(ParsePSqlBlockOrStatement)))
            {
                // A block takes precedence over a statement. Its declare section and body without
                // batch separator are passed to the overload that takes them separately.
                if (input.pSqlBlock() != null)
                {
                    return ParsePSqlBlock(owner, executionOptions, sqlExecutionStep, input.pSqlBlock().pSqlDeclareSection(), input.pSqlBlock().pSqlBody().pSqlBodyNoBatchSeparator(), nestedScope, queryPlanState);
                }

                if (input.pSqlStatement() != null)
                {
                    return ParsePSqlStatement(owner, executionOptions, sqlExecutionStep, input.pSqlStatement(), nestedScope, queryPlanState);
                }

                // When the context holds neither a block nor a statement, itgenpse005 is raised
                // with a translated message formatted with the error-location prefix taken from
                // the input.
                throw new DraritixSqlException(owner, executionOptions, "itgenpse005",
                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions,
                                  "fenladex_sql_pse005_user_message_par1")
                              .FormatSafe(ExpressionUtility
                                              .GetPrefixForErrorMessage(
                                                  owner, executionOptions,
                                                  input)));
            }
        }

        /// <summary>
        /// Parses the provided PSQL block.
        /// </summary>
        /// <param name="input"></param>
        /// <param name="owner"></param>
        /// <param name="executionOptions"></param>
        /// <param name="sqlExecutionStep"></param>
        /// <param name="parentScope"></param>
        /// <param name="queryPlanState"></param>
        /// <returns></returns>
        /// <exception cref="DraritixSqlException">Parsing problem.</exception>
        internal static Expression ParsePSqlBlock(
            GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DraritixSQL.PSqlBlockNoBatchSeparatorContext input, PSqlScope parentScope,
            QueryPlanState queryPlanState)
        {
            // The batch-separator-free block is unpacked into the same declare-section and body
            // overload, so both grammar forms compile alike. Unlike ParsePSqlBlockOrStatement, no
            // extra scope is added here; parentScope is passed on directly.
            return ParsePSqlBlock(owner, executionOptions, sqlExecutionStep,
                input.pSqlDeclareSection(), input.pSqlBodyNoBatchSeparator(), parentScope, queryPlanState);
        }
    }
}
