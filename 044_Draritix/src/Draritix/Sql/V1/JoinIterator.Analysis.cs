using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

/// <summary>
/// The cross join of the join iterator and the step its figures are reported on.
/// </summary>
internal partial class JoinIterator
{
    /// <summary>
    /// Every row of the left side joined with every row of the right side; the right side is read
    /// once.
    /// </summary>
    private async IAsyncEnumerable<ISparseArray> CrossJoin(
        GlobalState                   owner,
        ExecutionOptions              executionOptions,
        IQueryStatePerExecution       queryStatePerExecution,
        SparseArrayPool               sparseArrayPool,
        SqlExecutionStep              parentStep,
        ISparseArray                  pSqlVariableRow,
        SqlColumnDefinitionCollection oldNewTriggerFields,
        ISparseArray                  oldTriggerRow,
        ISparseArray                  newTriggerRow,
        SqlColumnDefinitionCollection sourceTriggerFields,
        ISparseArray                  sourceTriggerRow)
    {
        var rightRows = await rightFirehoseResultSet
            .GetDataEnumerator(owner, executionOptions, queryStatePerExecution, parentStep, sparseArrayPool, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow)
            .ToListAsync(executionOptions.CancellationToken)
            .ConfigureAwait(false);

        await foreach (var leftRow in leftFirehoseResultSet
                           .GetDataEnumerator(owner, executionOptions, queryStatePerExecution, parentStep, sparseArrayPool, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow)
                           .WithCancellation(executionOptions.CancellationToken)
                           .ConfigureAwait(false))
        {
            foreach (var rightRow in rightRows)
            {
                executionOptions.CancellationToken.ThrowIfCancellationRequested();

                yield return MultiSparseArray.ConcatRows(owner, executionOptions, leftRow, rightRow);
            }
        }
    }

    /// <summary>
    /// The step of the execution plan the figures of this join are reported on: a step of its own
    /// under the step that reads the join.
    /// </summary>
    private Task<SqlExecutionStep?> GetAnalysisStep(
        GlobalState             owner,
        ExecutionOptions        executionOptions,
        IQueryStatePerExecution queryStatePerExecution,
        SqlExecutionStep        parentStep)
    {
        var step = new SqlExecutionStep(
            owner,
            executionOptions,
            parentStep,
            GetPlanDescription(owner, executionOptions),
            join.ToString(),
            Alias,
            null,
            null,
            DateTime.UtcNow,
            null,
            null,
            null,
            null,
            null,
            GetPlanKind(owner, executionOptions));

        return Task.FromResult<SqlExecutionStep?>(step);
    }

    /// <summary>
    /// Why a join on equal columns is not run as a hash join: the right side offers no merge
    /// candidate, as the join reads it in full; the reason given.
    /// </summary>
    private static string GetFieldMatchingReasonHashJoinNotUsed(
        GlobalState      owner,
        ExecutionOptions executionOptions,
        JoinIterator     joinIterator,
        string           reason)
        => reason;

    /// <summary>
    /// The names of the two sides as they appear in messages.
    /// </summary>
    private string GetSourceElementMessageGroupInformation(
        GlobalState      owner,
        ExecutionOptions executionOptions)
        => $"'{leftFirehoseResultSet.DisplayName}' and '{rightFirehoseResultSet.DisplayName}'";
}

/// <summary>
/// Descriptions of joins in the reasons of the execution plan.
/// </summary>
internal static class JoinTerminologyExtensions
{
    /// <summary>
    /// The kind of join with the sides it joins, such as "left outer join of 'a' and 'b'".
    /// </summary>
    internal static string TranslatedJoinTypeDescription(this JoinType joinType, string sources)
    {
        var kind = joinType switch
        {
            JoinType.LeftOuter  => "left outer join",
            JoinType.RightOuter => "right outer join",
            JoinType.FullOuter  => "full outer join",
            JoinType.Cross      => "cross join",
            _                   => "inner join"
        };

        return $"{kind} of {sources}";
    }

    /// <summary>
    /// Why the join is evaluated as it is; empty when no reason was recorded.
    /// </summary>
    internal static string TranslatedJoinReasonDescription(string? reason)
        => string.IsNullOrEmpty(reason) ? string.Empty : reason;
}

/// <summary>
/// A condition of a join that is evaluated through the where clause instead of the on clause,
/// reported on the step of the join once the join has run.
/// </summary>
internal sealed class FilterStructure
{
    private readonly string alias;

    private readonly object condition;

    private string sourceKind;

    internal FilterStructure(GlobalState owner, ExecutionOptions executionOptions, string alias, object condition)
    {
        this.alias     = alias;
        this.condition = condition;
    }

    /// <summary>
    /// Records the kind of result set the condition is evaluated over.
    /// </summary>
    internal void WhenFilterRuntimeInfo(GlobalState owner, ExecutionOptions executionOptions, Type sourceType)
    {
        sourceKind = sourceType?.Name;
    }

    /// <summary>
    /// Reports the condition for the step of the join.
    /// </summary>
    internal void WhenReadyWithExecution(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Join '{alias}' of step '{step?.Description}' evaluated its condition '{(condition as Antlr4.Runtime.ParserRuleContext)?.GetText() ?? condition?.ToString()}' through the where clause over {sourceKind}.",
            "itgenjir298",
            LoggingLevel.Debug);
    }
}
