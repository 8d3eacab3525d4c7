using System.Runtime.CompilerServices;
using Antlr4.Runtime;
using Antlr4.Runtime.Tree;
using Draritix.Basics;
using Draritix.Data;
using static Draritix.Sql.DraritixSQL;

namespace Draritix.Sql.V1;

/// <summary>
/// A query plan for a SQL statement reused across all rows of a PSQL driving statement.
/// The plan is built once and is re-executed (reopened) for each row. Only statements without
/// bind variables whose source data do not depend on PSQL variables are eligible: PSQL variables
/// may only be used in the output expressions, which are recalculated per row.
/// </summary>
internal sealed class ReusableEmbeddedStatement
{
    #region Fields

    /// <summary>
    /// The status moves from not built to either reusable or not reusable, and never returns to not
    /// built. Not reusable is final.
    /// </summary>
    private const int STATUS_NOT_BUILT = 0;
    private const int STATUS_REUSABLE = 1;
    private const int STATUS_NOT_REUSABLE = 2;

    /// <summary>
    /// The field is volatile because status is read before the in-use guard is acquired, and it may
    /// be written by another thread that holds the guard.
    /// </summary>
    private volatile int status;

    /// <summary>
    /// This flag is 1 while one thread executes the plan. It is taken with CompareExchange and
    /// released with Volatile.Write.
    /// </summary>
    private int inUse;

    private QueryPlan? plan;
    private SqlColumnDefinitionCollection? fields;
    private QueryStateSnapshot? snapshot;
    private CorrelatedQueryStatePerExecution? state;

    #endregion Fields

    #region Caches

    /// <summary>
    /// Eligibility is computed once per parse tree node and cached. The weak table lets the entry
    /// die together with the statement context.
    /// </summary>
    private static readonly ConditionalWeakTable<SqlStatementContext, StrongBox<bool>> eligibility = new();
    
    /// <summary>
    /// Plans are cached per statement and then per variables-row object, compared by reference. A
    /// driving statement reuses a plan only while it passes the same row instance, and a new row
    /// object gets a new entry.
    /// </summary>
    private static readonly ConditionalWeakTable<SqlStatementContext, ConditionalWeakTable<object, ReusableEmbeddedStatement>> plansPerStatement = new();

    #endregion Caches

    #region Methods

    /// <summary>
    /// Tries to evaluate the given statement making use of a cached query plan.
    /// </summary>
    /// <param name="owner">Context.</param>
    /// <param name="executionOptions">Context.</param>
    /// <param name="sqlExecutionStep">Context.</param>
    /// <param name="queryStatePerExecution">An unbound per execution query state; bound and cached at the first evaluation, rebinded at each next evaluation.</param>
    /// <param name="scope">Variables scope.</param>
    /// <param name="ctx">Statement.</param>
    /// <param name="variablesRow">Current PSQL variables row of the driving statement.</param>
    /// <param name="oldNewTriggerFields">Trigger fields of the driving statement (NEW/OLD), if any.</param>
    /// <param name="oldTriggerRow">Trigger row OLD; <c>null</c> when not applicable.</param>
    /// <param name="newTriggerRow">Trigger row NEW; <c>null</c> when not applicable.</param>
    /// <param name="sourceTriggerFields">Trigger field associated with the source tuple, if any.</param>
    /// <param name="sourceTriggerRow">Trigger row with the source tuple; <c>null</c> when not applicable.</param>
    /// <param name="globalParameters">Global parameters of the PVM.</param>
    /// <param name="queryPlanState">Current query (PVM) state.</param>
    /// <param name="resultFields">Fields of the (reused) result, when applicable.</param>
    /// <param name="data">Result sets of the (reused) execution, when applicable.</param>
    /// <returns><c>true</c> when a reusable plan has evaluated the statement; otherwise <c>false</c> (default evaluation path).</returns>
    internal static bool TryExecute(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IQueryStatePerExecution queryStatePerExecution, PSqlScope scope, SqlStatementContext ctx, ISparseArray? variablesRow, SqlColumnDefinitionCollection? oldNewTriggerFields, ISparseArray? oldTriggerRow, ISparseArray? newTriggerRow, SqlColumnDefinitionCollection? sourceTriggerFields, ISparseArray? sourceTriggerRow, ParameterList? globalParameters, QueryPlanState? queryPlanState, out SqlColumnDefinitionCollection? resultFields, out List<ISparseArray>? data)
    {
        resultFields = null;
        data = null;

        if (PlanReuseControl.DisableEmbeddedStatementReuse)
        {
            return
                false;
        }
        
        if (!IsEligible(owner, executionOptions, sqlExecutionStep, scope, ctx))
        {
            return
                false;
        }
        
        var plansPerValues
            = plansPerStatement.GetValue(
                ctx,
                _ => new ConditionalWeakTable<object, ReusableEmbeddedStatement>());

        // The null-forgiving operator is used here, but the weak table throws on a null key, so a
        // null variables row would fail at this call.
        var reusable
            = plansPerValues.GetValue(
                variablesRow!,
                _ => new ReusableEmbeddedStatement());

        if (reusable.status == STATUS_NOT_REUSABLE)
        {
            return
                false;
        }

        // Concurrent or reentrant evaluation of the same entry does not wait. The caller returns
        // false and falls back to normal execution.
        if (Interlocked.CompareExchange(ref reusable.inUse, 1, 0) != 0)
        {
            // Reuse only supported in serial operation; fall back to per evaluation execution.
            return
                false;
        }

        try
        {
            // The first call builds and fetches; later calls rebind the per-execution state and
            // reopen the snapshot before fetching again. Rebinding must happen before reopening so
            // that the reopened scan sees the current state.
            if (reusable.status == STATUS_NOT_REUSABLE)
            {
                return
                    false;
            }

            if (reusable.status == STATUS_NOT_BUILT)
            {
                if (!reusable.TryBuild(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        queryStatePerExecution,
                        scope,
                        ctx,
                        globalParameters,
                        queryPlanState))
                {
                    // A failed build has already marked the entry not reusable, so later calls
                    // return false early.
                    return
                        false;
                }
            }
            else
            {
                reusable.state!.Rebind(
                    owner,
                    executionOptions,
                    queryStatePerExecution,
                    queryStatePerExecution,
                    newRow: null);

                reusable.snapshot!.Reopen();

                PlanReuseControl.CountEmbeddedStatementReopened();
            }

            resultFields
                = reusable.fields;

            // Each fetch passes the current variables and trigger rows, so the output expressions
            // are recalculated per row over the reused source data.
            data
                = reusable.plan!
                    .Fetch(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        variablesRow,
                        oldNewTriggerFields,
                        oldTriggerRow,
                        newTriggerRow,
                        sourceTriggerFields,
                        sourceTriggerRow)
                    .ToList();

            // The returned list is materialised for the caller.
            return
                true;
        }
        catch (Exception)
        {
            // Never silently alter behaviour: raise the user error and refuse reuse henceforth.
            reusable.status
                = STATUS_NOT_REUSABLE;

            throw;
        }
        finally
        {
            Volatile.Write(ref reusable.inUse, 0);
        }
    }

    /// <summary>
    /// Builds the query plan, using a copy of the given global parameters and the query (PVM) state.
    /// </summary>
    private bool TryBuild(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IQueryStatePerExecution queryStatePerExecution, PSqlScope scope, SqlStatementContext ctx, ParameterList? globalParameters, QueryPlanState? queryPlanState)
    {
        // The plan becomes reopenable only if neither the build nor operation sharing issued a
        // consumer.
        var consumerIssued
            = false;

        // The parameters are cloned so that the cached plan does not share its parameter list with
        // the caller. An absent list becomes an empty one.
        var parameters
            = globalParameters is { }
                ? globalParameters.Clone(owner, executionOptions)
                : new ParameterList();

        var state
            = CorrelatedQueryStatePerExecution.ForReopenablePSqlStatement(queryStatePerExecution);

        FirehoseResultSet result;

        // Operation sharing is suppressed during the build, and any request made for it is
        // recorded. The suppression must be disposed in the finally block so that it is never
        // leaked on failure.
        var sharingSuppression
            = OperationSharingControl.Suppress();

        state.BeginBuild();

        try
        {
            var queryTree
                = QueryTree.CreateFrom(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    scope.Manager,
                    ctx,
                    new ExecutionEnvironment(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        QueryMode.PSQL,
                        scope,
                        null,
                        state),
                    queryPlanState,
                    null);

            var reusablePlan
                = QueryPlan.CreateFrom(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    queryTree,
                    scope.Manager,
                    parameters,
                    null,
                    queryPlanState,
                    state);

            // This fetch result serves only to create the snapshot, so the first execution opens
            // the plan exactly once.
            result
                = reusablePlan.RefreshCurrentFirehose(
                    owner,
                    executionOptions,
                    sqlExecutionStep);

            fields
                = reusablePlan.GetFields(
                    owner,
                    executionOptions,
                    sqlExecutionStep);

            plan
                = reusablePlan;

            this.state
                = state;
        }
        catch (Exception ex)
        {
            // A statement depending upon the variables of the driving statement cannot be planned without
            // their values: fall back to per evaluation execution.
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"The statement inside a PSQL block is built per execution, since its plan could not be built without the values of the variables: {ex.Message}",
                messageId: "itgensql952",
                loggingLevel: LoggingLevel.Debug);
            
            status
                = STATUS_NOT_REUSABLE;

            PlanReuseControl.CountEmbeddedStatementRefused();
            
            return
                false;
        }
        finally
        {
            // The non-short-circuit operator is used on purpose, so that EndBuild always runs even
            // when sharing was requested.
            consumerIssued
                = state.EndBuild()
                  |
                  sharingSuppression.SharingRequested;

            sharingSuppression.Dispose();
        }

        snapshot
            = consumerIssued
                ? null
                : QueryStateSnapshot.Create(
                    owner,
                    executionOptions,
                    result);
        
        // When there is no snapshot, the plan still ran once for this call and the method returns
        // true. Because of this, TryExecute returns results for this call only and declines reuse
        // on later calls.
        if (snapshot is null)
        {
            // This plan cannot be reopened.
            status
                = STATUS_NOT_REUSABLE;
            
            PlanReuseControl.CountEmbeddedStatementRefused();
            
            return
                true;
        }

        status
            = STATUS_REUSABLE;
        
        PlanReuseControl.CountEmbeddedStatementBuilt();
        
        return
            true;
    }
    
    /// <summary>
    /// Checks whether the embedded statement has a read-only result set which does not depend on
    /// data of the driving statement.
    /// </summary>
    private static bool IsEligible(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, PSqlScope scope, SqlStatementContext ctx)
    {
        var box
            = eligibility.GetValue(
                ctx,
                _ => new StrongBox<bool>(
                    Examine(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        scope,
                        ctx)));

        return
            box.Value;
    }

    private static bool Examine(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, PSqlScope scope, SqlStatementContext ctx)
    {
        // Eligible statements are a single select without set operators that has a PSQL variable
        // list. Any other shape is refused.
        var baseSelect
            = ctx.selectStatement();

        var uniqueSelect
            = baseSelect?.uniqueSelectStatement();

        var selectList
            = uniqueSelect?.selectList();
        
        if (baseSelect is null
            ||
            uniqueSelect is null
            ||
            selectList is null
            ||
            baseSelect.setOperatorSelectStatement().Length > 0
            ||
            uniqueSelect.pSqlVariableList() is null)
        {
            return
                false;
        }

        // This is a depth-first walk over the whole statement, including sub statements. An
        // explicit stack is used instead of recursion.
        var pending
            = new Stack<IParseTree>();

        pending.Push(ctx);

        while (pending.Count > 0)
        {
            var node
                = pending.Pop();

            // Any bind variable anywhere in the statement makes it ineligible.
            if (node is BindVariableContext)
            {
                return
                    false;
            }

            if (node is FieldIdentifierContext fieldIdentifier)
            {
                var qualifier
                    = TransformToExpression.GetNameFromIdentifier(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        TransformToExpression.GetQualifierOfFieldIdentifier(fieldIdentifier),
                        true);

                var fieldName
                    = TransformToExpression.GetNameFromIdentifier(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        fieldIdentifier.field,
                        true);

                PSqlVariable? variable;

                // Only identifiers that resolve to PSQL variables in scope are checked. Ordinary
                // column references are allowed anywhere.
                if (fieldName is not null
                    &&
                    scope.TryGetVariable(
                        owner,
                        executionOptions,
                        qualifier,
                        fieldName,
                        out variable))
                {
                    if (!IsInSelectListOnly(fieldIdentifier, selectList, baseSelect))
                    {
                        // The plan ignores PSQL variables and caches data across rows: would return stale values.
                        return
                            false;
                    }
                }
            }

            for (var i = 0; i < node.ChildCount; i++)
            {
                pending.Push(node.GetChild(i));
            }
        }

        return
            true;
    }

    /// <summary>
    /// Only the (recalculated per row) output expressions of the statement may make use of
    /// PSQL variables; the source data itself must be independent; using the PSQL variables
    /// anywhere else would return stale values across rows.
    /// </summary>
    /// <param name="node">Inspected node.</param>
    /// <param name="selectList">Output expression list of the statement itself.</param>
    /// <param name="select">Select node of the statement itself; used to stop at sub statements.</param>
    private static bool IsInSelectListOnly(RuleContext node, SelectListContext selectList, SelectStatementContext select)
    {
        // The walk goes up from the node. Reaching the select list first means the variable is
        // used in an output expression. Reaching a select other than the statement's own one means
        // it is inside a sub statement, which is rejected even within the select list.
        for (var current = node.Parent; current is not null; current = current.Parent)
        {
            if (current == selectList)
            {
                return
                    true;
            }

            if (current is SelectStatementContext && !ReferenceEquals(current, select))
            {
                // Sub statement; not in the output expressions of the statement itself.
                return
                    false;
            }
        }

        // The root was reached without passing through the select list, for example in the source
        // or the filter.
        return
            false;
    }

    #endregion Methods
}

/// <summary>
/// Suppression of the sharing of operations between statements while a reusable plan is built: a
/// plan which an operation asked to share is not reused. The suppression holds for the flow of
/// the build until it is disposed.
/// </summary>
internal sealed class OperationSharingControl : System.IDisposable
{
    private static readonly System.Threading.AsyncLocal<OperationSharingControl> current = new();

    private readonly OperationSharingControl previous;

    private OperationSharingControl(OperationSharingControl previous)
    {
        this.previous = previous;
    }

    /// <summary>
    /// Whether an operation asked to be shared while the suppression held.
    /// </summary>
    public bool SharingRequested { get; private set; }

    /// <summary>
    /// Suppresses sharing until the result is disposed.
    /// </summary>
    public static OperationSharingControl Suppress()
    {
        var suppression = new OperationSharingControl(current.Value);

        current.Value = suppression;

        return suppression;
    }

    /// <inheritdoc />
    public void Dispose()
    {
        current.Value = previous;
    }
}
