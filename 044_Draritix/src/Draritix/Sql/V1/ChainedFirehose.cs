/*
 * Widens each row of a source firehose by appending columns that a subclass computes per row in
 * ProduceRow. Iterator streams the source rows, asks ProduceRow for the extra part of each, and
 * either concatenates both parts or passes one through when the other is empty, recording counts
 * and bytes on a projection execution step. Chain performs the same combination for a single row
 * handed in by the caller. Row limits reach the source only when the firehose preserves row
 * counts. Minimum filters reach it only when they are commutative and every column they read
 * resolves in the source.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1
{
  /// <summary>
  /// Firehose to chain another firehose with its optimized task execution.
  /// </summary>
  public abstract class ChainedFirehose : FirehoseResultSet
  {
    /// <summary>
    /// Backing store for ChainedFirehoseResultSet; only the private setter writes it, and only the
    /// constructor calls that setter.
    /// </summary>
    private FirehoseResultSet chainedFirehoseResultSet;

    /// <summary>
    /// Fixed at construction; IsFilterCommutative returns it, and ExtendMinimumFilterQueryObject
    /// refuses to push filters down when it is false.
    /// </summary>
    private readonly bool isFilterCommutative;

    /// <summary>
    /// Creates a new firehose chaining another firehose with cross higher optimization by allowing minimum filters to broaden their scope.
    /// </summary>
    /// <param name="owner">Accessor to storage and connection-related tasks.</param>
    /// <param name="executionOptions">Options for execution.</param>
    /// <param name="manager">Provider manager.</param>
    /// <param name="sourceFirehoseResultSet">Source firehose.</param>
    /// <param name="sourceFields">Columns of this firehose.</param>
    /// <param name="isFilterCommutative">Whether filters may be passed on to the source.</param>
    public ChainedFirehose(
      GlobalState owner,
      ExecutionOptions executionOptions,
      IProviderManager manager,
      FirehoseResultSet sourceFirehoseResultSet,
      SqlColumnDefinitionCollection sourceFields,
      bool isFilterCommutative)
      : base(
        owner,
        executionOptions,
        manager,
        sourceFirehoseResultSet.Alias,
        sourceFields,
        true,
        null)
    {
      // Both fields are assigned before the filter call below, because that override reads
      // ChainedFirehoseResultSet and IsFilterCommutative; a null source has already thrown in the
      // base call, which reads its Alias.
      ChainedFirehoseResultSet = sourceFirehoseResultSet;
      this.isFilterCommutative = isFilterCommutative;

      // Adopts the source's own minimum filter here; the override then stops because the source
      // already holds that same object, so nothing is offered back down.
      ExtendMinimumFilterQueryObject(owner, executionOptions, sourceFirehoseResultSet.MinimumFilterQueryObject, FilterSource.Where);
    }

    /// <summary>
    /// Source firehose.
    /// </summary>
    protected FirehoseResultSet ChainedFirehoseResultSet
    {
      get => chainedFirehoseResultSet;
      private set => chainedFirehoseResultSet = value;
    }

    /// <summary>
    /// Indicates whether the filter is commutative, which controls minimum filter queryObject extension and query rewriting.
    /// </summary>
    protected override bool IsFilterCommutative
    {
      get { return isFilterCommutative; }
    }

    /// <inheritdoc />
    public override void ExtendMaximumNumberOfRows(
      GlobalState owner, ExecutionOptions executionOptions, long? maximumNumberOfRows)
    {
      base.ExtendMaximumNumberOfRows(owner, executionOptions, maximumNumberOfRows);

      // A row limit on this firehose says how many source rows are needed only when output rows
      // match source rows one to one, so it is forwarded only in that case.
      if (IsRowCountPreserving)
      {
        ChainedFirehoseResultSet?.ExtendMaximumNumberOfRows(owner, executionOptions, maximumNumberOfRows);
      }
    }

    /// <inheritdoc />
    public override void ExtendMinimumFilterQueryObject(GlobalState owner, ExecutionOptions executionOptions, QueryObject queryObject, FilterSource filterSource)
    {
      // Captured before the base call, since that call may change MinimumFilterQueryObject and
      // make a later comparison meaningless.
      bool alreadyApplied =
        queryObject != null
        && MinimumFilterQueryObject == queryObject;

      base.ExtendMinimumFilterQueryObject(owner, executionOptions, queryObject, filterSource);

      FirehoseResultSet source = ChainedFirehoseResultSet;

      // Push-down stops on any of these: no filter groups, the object already applied here, no
      // source, non-commutative filters, the source already holding the object, or the
      // transitivity simplification disabled.
      if (queryObject?.FilterGroups == null
        || alreadyApplied
        || source == null
        || !IsFilterCommutative
        || source.MinimumFilterQueryObject == queryObject
        || !ExpressionSimplificationControl.IsEnabled("transitivity"))
      {
        return;
      }

      // Every filter in every group must be local to the source; a single foreign column keeps the
      // whole query object at this level.
      foreach (var filterGroup in queryObject.FilterGroups)
      {
        foreach (SimpleFilter filter in filterGroup.GetAllFilters())
        {
          // A filter is local when it has no subquery, its field resolves in the source, and Value
          // and Value2 are each either not a column or a column the source resolves. For a.x = b.y
          // where the source knows a.x but not b.y, the check fails and the object stays here.
          if (filter.SubQueryObject == null
              && IsColumnLocal(filter.Field))
          {
            if (!(filter.Value is DatabaseColumn value)
                || IsColumnLocal(value))
            {
              if (!(filter.Value2 is DatabaseColumn value2)
                  || IsColumnLocal(value2))
              {
                continue;
              }
            }
          }

          // Records why the filter was not pushed down before abandoning the attempt.
          DraritixTrace.WriteLine(owner, executionOptions, $"Minimum filter query object '{queryObject}' stays at '{GetType().Name}' with alias '{Alias}': it reads a column that is not one of its source.", "itgenfrt027");
          return;
        }
      }

      DraritixTrace.WriteLine(owner, executionOptions, $"Offer minimum filter query object '{queryObject}' below '{GetType().Name}' with alias '{Alias}' to its source '{source.GetType().Name}' with alias '{source.Alias}'.", "itgenfrt028");

      // Counted only when a push-down actually happens, after all checks passed.
      ExpressionSimplificationControl.CountApplication("transitivity");

      // The source's own override may push the same object further down its chain.
      source.ExtendMinimumFilterQueryObject(owner, executionOptions, queryObject, filterSource);

      // A null column counts as local; otherwise the column must be found in the source's metadata
      // by its source alias and name.
      bool IsColumnLocal(DatabaseColumn column)
      {
        return column == null
          || source.TryGetColumnMetadata(owner, executionOptions, column.SourceAlias, column.Name) != null;
      }
    }

    /// <summary>
    /// Determines whether this resultset has a cheap fetch.
    /// </summary>
    public override bool IsLowCostFetch
    {
      get
      {
        // Without a source the fetch is not treated as low cost.
        return ChainedFirehoseResultSet?.IsLowCostFetch ?? false;
      }
    }

    /// <inheritdoc />
    public override string DisplayName
    {
      get
      {
        // The source's name is preferred, with the base name used when the source returns null or
        // an empty string.
        string result = ChainedFirehoseResultSet.DisplayName;

        if (string.IsNullOrEmpty(result))
        {
          result = base.DisplayName;
        }

        return result;
      }
    }

    /// <summary>
    /// Chains between columns sets.
    /// </summary>
    /// <param name="owner">Storage and connection accessor.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">Step.</param>
    /// <param name="queryStatePerExecution">State per execution.</param>
    /// <param name="sparseArrayPool">The row memory pool/cache.</param>
    /// <param name="leftRow">Left set of columns.</param>
    /// <param name="pSqlVariableRow">Values of SQL variables referenced.</param>
    /// <param name="oldNewTriggerFields">Trigger column set.</param>
    /// <param name="oldTriggerRow">Trigger column values for old values.</param>
    /// <param name="newTriggerRow">Trigger column values for not yet changed values.</param>
    /// <param name="sourceTriggerFields">Trigger column set.</param>
    /// <param name="sourceTriggerRow">Trigger column values for sources.</param>
    internal ISparseArray Chain(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      IQueryStatePerExecution queryStatePerExecution,
      SparseArrayPool sparseArrayPool,
      ISparseArray leftRow,
      ISparseArray pSqlVariableRow,
      SqlColumnDefinitionCollection oldNewTriggerFields,
      ISparseArray oldTriggerRow,
      ISparseArray newTriggerRow,
      SqlColumnDefinitionCollection sourceTriggerFields,
      ISparseArray sourceTriggerRow)
    {
      // The incoming row is passed as the complete row, so ProduceRow can compute the extra
      // columns from it.
      ISparseArray rightRow =
        ProduceRow(
          owner,
          executionOptions,
          sqlExecutionStep,
          queryStatePerExecution,
          sparseArrayPool,
          leftRow,
          pSqlVariableRow,
          oldNewTriggerFields,
          oldTriggerRow,
          newTriggerRow,
          sourceTriggerFields,
          sourceTriggerRow);

      // Null means the subclass adds nothing, so the left row is returned as is and stays owned by
      // the caller.
      if (rightRow == null)
      {
        return leftRow;
      }

      // An empty right part is handed back to the pool and only the left row is returned.
      if (leftRow.Length > 0
          && rightRow.Length == 0)
      {
        sparseArrayPool?.Return(owner, executionOptions, rightRow);
        return leftRow;
      }

      // Symmetric case: the empty left row goes back to the pool and the right row becomes the
      // result.
      if (leftRow.Length == 0
          && rightRow.Length > 0)
      {
        sparseArrayPool?.Return(owner, executionOptions, leftRow);
        return rightRow;
      }

      // Reached when both parts are non-empty or both are empty; both rows are passed to the
      // concatenation.
      ISparseArray result =
        MultiSparseArray.ConcatOwnedRows(
          owner, executionOptions, true,
          leftRow, rightRow);

      return result;
    }

    /// <inheritdoc />
    protected override async IAsyncEnumerable<ISparseArray> Iterator(
      GlobalState owner,
      ExecutionOptions executionOptions,
      IQueryStatePerExecution queryStatePerExecution,
      SparseArrayPool sparseArrayPool,
      SqlExecutionStep parentStep,
      ISparseArray outerRow,
      ISparseArray pSqlVariableRow,
      SqlColumnDefinitionCollection oldNewTriggerFields,
      ISparseArray oldTriggerRow,
      ISparseArray newTriggerRow,
      SqlColumnDefinitionCollection sourceTriggerFields,
      ISparseArray sourceTriggerRow)
    {
      // A new step is created for each enumeration; the finally block ends it even when the
      // consumer stops early, the token cancels, or an exception escapes.
      SqlExecutionStep sqlExecutionStep =
        new SqlExecutionStep(
          owner,
          executionOptions,
          parentStep,
          "Column chaining into wider list",
          null,
          Alias,
          null,
          null,
          DateTime.UtcNow,
          null,
          null,
          null,
          null,
          null,
          SqlExecutionStepKind.Projection);

      CurrentStep = sqlExecutionStep;

      // rowCountLeft counts source rows and rowCountRight counts output rows; both rise once per
      // loop pass, so they always end equal.
      long rowCountLeft = 0;
      long rowCountRight = 0;

      // These track bytes of source rows, of produced parts, and of output rows; End reports the
      // first two summed as input bytes.
      StepByteCounter fetchedRowCount = new StepByteCounter(sqlExecutionStep);
      StepByteCounter followUpRowCount = new StepByteCounter(sqlExecutionStep);
      StepByteCounter rowCount = new StepByteCounter(sqlExecutionStep);

      int maximumUsedFieldCount = 0;
      int maximumUsedRowWidth = 0;

      try
      {
        // Starts from the declared field count; the capacity-based fallback inside the loop only
        // applies when FieldCount is zero.
        maximumUsedFieldCount = FieldCount;
        maximumUsedRowWidth = maximumUsedFieldCount;

        // The source runs as a child of this step and honours the same cancellation token.
        await foreach(ISparseArray leftRow in
          ChainedFirehoseResultSet.GetDataEnumerator(
            owner, executionOptions, queryStatePerExecution, sqlExecutionStep,
            sparseArrayPool,
            outerRow, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow)
                         .WithCancellation(executionOptions.CancellationToken)
                         .ConfigureAwait(false))
        {
          rowCountLeft++;
          fetchedRowCount.Add(owner, executionOptions, leftRow);

          ISparseArray rightRow =
            ProduceRow(
              owner,
              executionOptions,
              sqlExecutionStep,
              queryStatePerExecution,
              sparseArrayPool,
              leftRow,
              pSqlVariableRow,
              oldNewTriggerFields,
              oldTriggerRow,
              newTriggerRow,
              sourceTriggerFields,
              sourceTriggerRow);

          ISparseArray result;

          if (rightRow != null)
          {
            followUpRowCount.Add(owner, executionOptions, rightRow);

            if (maximumUsedFieldCount == 0)
            {
              // Set once from the first non-null pair, e.g. left capacity 3 plus right capacity 2
              // gives 5.
              maximumUsedFieldCount = leftRow.Capacity + rightRow.Capacity;
            }

            if (leftRow.Length > 0
                && rightRow.Length == 0)
            {
              result = leftRow;
              sparseArrayPool?.Return(owner, executionOptions, rightRow);
            }
            else if (leftRow.Length == 0
                     && rightRow.Length > 0)
            {
              result = rightRow;
              sparseArrayPool?.Return(owner, executionOptions, leftRow);
            }
            else
            {
              result =
                MultiSparseArray.ConcatOwnedRows(
                  owner, executionOptions, true,
                  leftRow, rightRow);
            }
          }
          else
          {
            // ProduceRow returned null, so the source row is yielded unchanged.
            result = leftRow;
          }

          rowCountRight++;
          rowCount.Add(owner, executionOptions, result);

          // Overwritten on each row, so it holds the capacity of the most recently yielded row.
          maximumUsedRowWidth = result.Capacity;

          yield return result;
        }

        // Reached only when the source is fully consumed; early exit or an exception skips this
        // trace.
        DraritixTrace.WriteLine(owner, executionOptions, $"Column chaining with alias '{Alias}' returned {rowCountRight:N0} rows from sources by combining the list of columns into a wider column list.", "itgencfe004");
      }
      finally
      {
        // Reports source rows, output rows, field count, row width and byte totals whatever the
        // exit path.
        sqlExecutionStep.End(
          owner, executionOptions,
          rowCountLeft,
          rowCountRight,
          maximumUsedFieldCount,
          maximumUsedRowWidth,
          fetchedRowCount.Bytes + followUpRowCount.Bytes,
          rowCount.Bytes);
      }
    }

    /// <inheritdoc />
    protected override string GetPlanDescription(GlobalState owner, ExecutionOptions executionOptions)
    {
      // Matches the description given to the execution step created in Iterator.
      return "Column chaining into wider list";
    }

    /// <inheritdoc />
    protected override SqlExecutionStepKind GetPlanKind(GlobalState owner, ExecutionOptions executionOptions)
    {
      // Matches the step kind used in Iterator.
      return SqlExecutionStepKind.Projection;
    }

    /// <inheritdoc />
    protected override IEnumerable<FirehoseResultSet> GetPlanSources(GlobalState owner, ExecutionOptions executionOptions)
    {
      // The plan lists the source as the only child, and only when one is set.
      if (ChainedFirehoseResultSet != null)
      {
        yield return
          ChainedFirehoseResultSet;
      }
    }

    /// <summary>
    /// Produce a single row.
    /// </summary>
    /// <param name="owner">Accessor to storage and connection-related tasks.</param>
    /// <param name="executionOptions">Options for execution.</param>
    /// <param name="sqlExecutionStep">Step.</param>
    /// <param name="queryStatePerExecution">Query state per execution.</param>
    /// <param name="sparseArrayPool">The row memory pool/cache.</param>
    /// <param name="originalRow">Complete row.</param>
    /// <param name="pSqlVariableRow">Values of SQL variables referenced.</param>
    /// <param name="oldNewTriggerFields">Trigger column set.</param>
    /// <param name="oldTriggerRow">Trigger column values for old values.</param>
    /// <param name="newTriggerRow">Trigger column values for not yet changed values.</param>
    /// <param name="sourceTriggerFields">Trigger column set.</param>
    /// <param name="sourceTriggerRow">Trigger column values for sources.</param>
    protected abstract ISparseArray ProduceRow(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      IQueryStatePerExecution queryStatePerExecution,
      SparseArrayPool sparseArrayPool,
      ISparseArray originalRow,
      ISparseArray pSqlVariableRow,
      SqlColumnDefinitionCollection oldNewTriggerFields,
      ISparseArray oldTriggerRow,
      ISparseArray newTriggerRow,
      SqlColumnDefinitionCollection sourceTriggerFields,
      ISparseArray sourceTriggerRow);
  }
}
