using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

using Antlr4.Runtime;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

/// <summary>
/// Tree of PSQL code: a PSQL statement, an anonymous block, or the body of a procedure, function
/// or trigger. Its execution compiles the code into a projection, whose evaluation runs the code;
/// the result set of the execution holds the value the code returns.
/// </summary>
internal sealed class PSqlStatementTree : QueryTree<ParserRuleContext>, IPSqlExecutionHost
{
    /// <summary>
    /// .NET data type of the value the code returns.
    /// </summary>
    private readonly string returnDotnetDataType;

    /// <summary>
    /// Compiled code; null until the execution.
    /// </summary>
    private ProjectionMeta projection;

    // The debugger's unit of an anonymous block compiled under the PSQL debugger; null otherwise.
    private Debugging.PSqlDebugUnit debugUnit;

    /// <summary>
    /// Constructs the tree of PSQL code which returns no typed value.
    /// </summary>
    public PSqlStatementTree(
        GlobalState          owner,
        ExecutionOptions     executionOptions,
        SqlExecutionStep     sqlExecutionStep,
        IProviderManager     manager,
        ExecutionEnvironment executionEnvironment,
        QueryPlanState       queryPlanState)
        : this(owner, executionOptions, sqlExecutionStep, manager, "object", executionEnvironment, queryPlanState)
    {
    }

    /// <summary>
    /// Constructs the tree of PSQL code which returns a value of the type, such as the body of a
    /// function.
    /// </summary>
    public PSqlStatementTree(
        GlobalState          owner,
        ExecutionOptions     executionOptions,
        SqlExecutionStep     sqlExecutionStep,
        IProviderManager     manager,
        string               returnDotnetDataType,
        ExecutionEnvironment executionEnvironment,
        QueryPlanState       queryPlanState)
        : base(owner, executionOptions, sqlExecutionStep, manager, executionEnvironment, queryPlanState)
    {
        this.returnDotnetDataType = string.IsNullOrEmpty(returnDotnetDataType) ? "object" : returnDotnetDataType;
    }

    #region IPSqlExecutionHost

    /// <inheritdoc />
    public int VariableIndex { get; set; }

    /// <inheritdoc />
    public PSqlScope ActiveScope { get; set; }

    /// <inheritdoc />
    public IProviderManager ProviderManager => Manager;

    /// <inheritdoc />
    public ParameterList Parameters { get; private set; }

    #endregion

    /// <summary>
    /// Prepares the tree of the code without a step of its own.
    /// </summary>
    public QueryTree<ParserRuleContext> Prepare(GlobalState owner, ExecutionOptions executionOptions, ParserRuleContext input)
        => Prepare(owner, executionOptions, ExecutionEnvironment?.SqlExecutionStep, input);

    /// <inheritdoc />
    protected override QueryTree<ParserRuleContext> OnPrepare(
        GlobalState       owner,
        ExecutionOptions  executionOptions,
        SqlExecutionStep  sqlExecutionStep,
        ParserRuleContext input)
    {
        if (input is not (DraritixSQL.PSqlStatementContext or DraritixSQL.PSqlBlockNoBatchSeparatorContext or DraritixSQL.PSqlBlockOptionalDeclareContext))
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenpse302", $"No PSQL code to prepare but '{input?.GetType().Name ?? "nothing"}'.");
        }

        projection = null;

        return this;
    }

    /// <summary>
    /// Compiled code; null before the execution.
    /// </summary>
    public ProjectionMeta GetProjection(GlobalState owner, ExecutionOptions executionOptions) => projection;

    /// <inheritdoc />
    protected override FirehoseResultSet OnExecute(
        GlobalState             owner,
        ExecutionOptions        executionOptions,
        SqlExecutionStep        sqlExecutionStep,
        SparseArrayPool         sparseArrayPool,
        ParameterList           parameters,
        QueryObject             additionalFilters,
        ExpressionParser        expressionParser,
        IQueryStatePerExecution queryStatePerExecution)
    {
        projection = Compile(owner, executionOptions, sqlExecutionStep, parameters);

        var compiled  = projection;
        var variables = VariableIndex;
        var debugUnit = this.debugUnit;

        var fields = new SqlColumnDefinitionCollection(
            owner,
            executionOptions,
            new[] { new DatabaseColumn(owner, executionOptions, 0, "result", returnDotnetDataType, null) });

        return new FirehoseResultSet(
            owner,
            executionOptions,
            Manager,
            null,
            fields,
            (_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, _queryStatePerExecution, _outerRow, _pSqlVariableRow, _oldNewTriggerFields, _oldTriggerRow, _newTriggerRow, _sourceTriggerFields, _sourceTriggerRow) =>
                Run(_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, _queryStatePerExecution, compiled, variables, debugUnit).ToAsyncEnumerable(),
            "PSQL",
            false,
            null,
            false);
    }

    /// <summary>
    /// Runs the compiled code on a fresh row of variables and yields its value.
    /// </summary>
    private static IEnumerable<ISparseArray> Run(
        GlobalState             owner,
        ExecutionOptions        executionOptions,
        SqlExecutionStep        sqlExecutionStep,
        SparseArrayPool         sparseArrayPool,
        IQueryStatePerExecution queryStatePerExecution,
        ProjectionMeta          compiled,
        int                     variables,
        Debugging.PSqlDebugUnit debugUnit)
    {
        var variableRow = SparseArray.CreateWithPooling(owner, executionOptions, variables, variables, sparseArrayPool);

        // Under the PSQL debugger an anonymous block runs in a frame of its own unit, as a procedure's debug variant does.
        Debugging.PSqlDebugFrame frame = debugUnit == null ? null : Debugging.PSqlDebugRuntime.EnterFrame(owner, executionOptions, debugUnit, variableRow);
        object value;
        try
        {
            value = compiled.Projection(owner, executionOptions, sqlExecutionStep, sparseArrayPool, queryStatePerExecution, null, variableRow, null, null, null, null, null);
        }
        finally
        {
            Debugging.PSqlDebugRuntime.LeaveFrame(owner, frame);
        }

        yield return SparseArray.CreateWithPooling(owner, executionOptions, sparseArrayPool, new[] { value });
    }

    /// <summary>
    /// Compiles the code: in the PSQL scope of the environment when the code is the body of a unit
    /// or trigger, else in a scope of its own with this tree as host.
    /// </summary>
    private ProjectionMeta Compile(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ParameterList parameters)
    {
        Parameters = parameters ?? new ParameterList();

        var context = DataUtility.GetSqlContext(owner, executionOptions, nameof(PSqlStatementTree), null);

        var parentScope = ExecutionEnvironment?.PSqlScope;

        using var scope = parentScope != null
                              ? new PSqlScope(owner, executionOptions, sqlExecutionStep, parentScope, null, null, null, context)
                              : new PSqlScope(owner, executionOptions, sqlExecutionStep, this, null, null, null, context);

        // Under the PSQL debugger, code of its own (an anonymous block) compiles with its step points, as a unit.
        debugUnit = parentScope == null && Debugging.PSqlDebugRuntime.GetDebugContext(executionOptions) != null
            ? new Debugging.PSqlDebugUnit(Debugging.PSqlDebugUnitKind.AnonymousBlock, "anonymous block", executionOptions.GetPSqlStatementSource(), Context.GetOriginalText()) { Manager = Manager }
            : null;
        scope.DebugUnit = debugUnit;

        var body = Context switch
                   {
                       DraritixSQL.PSqlStatementContext statement
                           => PSqlParser.ParsePSqlStatement(owner, executionOptions, sqlExecutionStep, statement, scope, QueryPlanState),
                       DraritixSQL.PSqlBlockNoBatchSeparatorContext block
                           => PSqlParser.ParsePSqlBlock(owner, executionOptions, sqlExecutionStep, block, scope, QueryPlanState),
                       DraritixSQL.PSqlBlockOptionalDeclareContext block
                           => PSqlParser.ParsePSqlBlock(owner, executionOptions, sqlExecutionStep, block.pSqlDeclareSection(), block.pSqlBody().pSqlBodyNoBatchSeparator(), scope, QueryPlanState),
                       _ => throw new DraritixSystemException(owner, executionOptions, "itgenpse303", "The PSQL code is executed before it is prepared.")
                   };

        // The code ends with a typed null unless it returns a value itself, so any code fits the
        // projection; a RETURN jumps to the scope's return label at its end with its value. The
        // lambda declares the parameters of PSQL code which its expressions refer to.
        var bodyType = body.Type == typeof(void) ? typeof(object) : body.Type;

        var lambda = Expression.Lambda<Projection>(
            body.Type == typeof(void)
                ? Expression.Block(typeof(object), body, Expression.Label(scope.ReturnLabelTarget, Expression.Constant(null, typeof(object))))
                : Expression.Label(scope.ReturnLabelTarget, Expression.Convert(body, typeof(object))),
            nameof(PSqlStatementTree),
            [
                TransformToExpression.OwnerParameterExpression,
                TransformToExpression.ExecutionOptionsParameterExpression,
                TransformToExpression.SqlExecutionStepParameterExpression,
                TransformToExpression.SparseArrayPoolParameterExpression,
                TransformToExpression.QueryStateParameterExpression,
                TransformToExpression.RowParameterExpression,
                PSqlRuntimeParameters.SparseArrayParameter,
                PSqlRuntimeParameters.JsonSchemasParameter,
                PSqlRuntimeParameters.ObjectArraysParameter,
                PSqlRuntimeParameters.AwsS3ClientParameter,
                PSqlRuntimeParameters.BufferPoolParameter,
                PSqlRuntimeParameters.CsvShimQueryStateParameter
            ]);

        // Variables of a unit get their slots from the host of the scope around it; the row of
        // variables must hold all slots handed out so far.
        if (parentScope != null)
        {
            VariableIndex = scope.VariableIndexSnapshot;
        }

        return new ProjectionMeta(lambda.Compile(), lambda, bodyType, false, null, true, false, null);
    }
}
