/*
 * Filters the rows of one source result set through a delegate and yields only the rows it
 * accepts, or every row when no delegate is given. The constructor records the filter's query
 * object as a minimum filter on the source and on this set. When the source already has a minimum
 * filter, the old and new conditions are combined first. A row cap offered to this set passes
 * below the filter only when the source provably applies every condition group; otherwise the base
 * class handles it. The iterator records row, byte and field counts in an execution step and a
 * profiler span, and closes both in a finally block.
 */
using Draritix.Basics;
using Draritix.Data;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Draritix.Sql.V1
{
  public class FilterIterator : FirehoseResultSet
  {
    /// <summary>
    /// Called once per source row with the execution context, the row, the variable row and the
    /// trigger rows; returning true keeps the row.
    /// </summary>
    public delegate bool FilterFunction(
      GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, IQueryStatePerExecution queryStatePerExecution, ISparseArray row, ISparseArray pSqlVariableRow, SqlColumnDefinitionCollection oldNewTriggerFields, ISparseArray oldTriggerRow, ISparseArray newTriggerRow, SqlColumnDefinitionCollection sourceTriggerFields, ISparseArray sourceTriggerRow
      );

    /// <summary>
    /// May be null; the iterator then passes every row, and SourceAppliesAllConditions declines any
    /// row cap.
    /// </summary>
    private FilterFunction filterFunction;
    /// <summary>
    /// Serves both as the plan parameters and as the execution step description.
    /// </summary>
    private string filterDescription;
    /// <summary>
    /// The same source that is handed to the base constructor, so plan sources, estimates and input
    /// rows all come from it.
    /// </summary>
    private FirehoseResultSet layoutResultSet;

    protected override string GetPlanDescription(GlobalState owner, ExecutionOptions executionOptions)
    {
      return "Filter";
    }

    protected override SqlExecutionStepKind GetPlanKind(GlobalState owner, ExecutionOptions executionOptions)
    {
      return SqlExecutionStepKind.Filter;
    }

    protected override string GetPlanParameters(GlobalState owner, ExecutionOptions executionOptions)
    {
      return filterDescription;
    }

    protected override IEnumerable<FirehoseResultSet> GetPlanSources(GlobalState owner, ExecutionOptions executionOptions)
    {
      // The type test only guards against null, since the field is declared as FirehoseResultSet.
      if (layoutResultSet is FirehoseResultSet)
      {
        yield return layoutResultSet;
      }
    }

    /// <summary>
    /// Returns the layout result set which is to provide the input rows to be filtered.
    /// </summary>
    internal FirehoseResultSet LayoutResultSet
    {
      get
      {
        return layoutResultSet;
      }
    }

    private readonly QueryObject queryObject;
    /// <summary>
    /// Read by SourceAppliesAllConditions; it defaults to false, so a cap is pushed below the
    /// filter only after a caller sets it.
    /// </summary>
    bool rowCapBelowFilterAllowed;
    internal bool RowCapBelowFilterAllowed
    {
      get
      {
        return rowCapBelowFilterAllowed;
      }

      set
      {
        rowCapBelowFilterAllowed = value;
      }
    }

    QueryObject attachedQueryObject;
    internal QueryObject AttachedQueryObject
    {
      get
      {
        return attachedQueryObject;
      }

      set
      {
        attachedQueryObject = value;
      }
    }

    bool rowCapAboveFilterGuarded;
    internal bool RowCapAboveFilterGuarded
    {
      get
      {
        return rowCapAboveFilterGuarded;
      }

      set
      {
        rowCapAboveFilterGuarded = value;
      }
    }

    public FilterIterator(
      GlobalState owner, ExecutionOptions executionOptions, Data.IProviderManager manager, FirehoseResultSet sourceResultSet, FilterFunction filterFunction, string filterDescription, QueryObject queryObject
      ) : base(owner, executionOptions, manager, sourceResultSet.Alias, sourceResultSet, false)
    {
      this.filterFunction = filterFunction;
      this.filterDescription = filterDescription;
      this.layoutResultSet = sourceResultSet;
      this.queryObject = queryObject;

      // A null source is rejected with a system exception rather than left to fail later during
      // iteration.
      if (layoutResultSet is FirehoseResultSet)
      {
        // With no existing minimum filter on the source, the query object is passed to it
        // directly, without cloning.
        if (null == layoutResultSet.MinimumFilterQueryObject)
        {
          layoutResultSet.ExtendMinimumFilterQueryObject(owner, executionOptions, queryObject, FilterSource.Where);
        }
        else if (queryObject is not null)
        {
          // Ensure argument of where clauses is evaluated with minimum filter
          // as is not guaranteed by query execution plan optimizer when the minimum filter is > 1 layer
          QueryObject enlargedQueryObject = new();
          // Each side gets its own outer group holding clones, so both condition sets stay
          // separate groups. For example, source groups A and B plus query group C become two
          // groups: one holding copies of A and B, one holding a copy of C.
          enlargedQueryObject.FilterGroups = new FilterGroups();
          FilterGroup outerFilterGroup;

          if (null != layoutResultSet.MinimumFilterQueryObject.FilterGroups)
          {
            outerFilterGroup = new FilterGroup(owner, executionOptions);

            foreach (FilterGroup filterGroup in layoutResultSet.MinimumFilterQueryObject.FilterGroups)
            {
              outerFilterGroup.FilterGroups.Add(filterGroup.Clone(owner, executionOptions));
            }

            enlargedQueryObject.FilterGroups.Add(outerFilterGroup);
          }

          if (null != queryObject.FilterGroups)
          {
            outerFilterGroup = new FilterGroup(owner, executionOptions);

            foreach (FilterGroup filterGroup in queryObject.FilterGroups)
            {
              outerFilterGroup.FilterGroups.Add(filterGroup.Clone(owner, executionOptions));
            }

            enlargedQueryObject.FilterGroups.Add(outerFilterGroup);
          }

          // If both sides lack FilterGroups, the enlarged object still goes to the source, with an
          // empty group list.
          layoutResultSet.ExtendMinimumFilterQueryObject(owner, executionOptions, enlargedQueryObject, FilterSource.Where);
        }
      }
      else
      {
        throw new DraritixSystemException(
          owner, executionOptions, "itgenfio001",
          "Unable to get results when Result Set is null.",
          "Please contact Draritix Support."
          );
      }

      // Runs in every branch, so this filter's own minimum filter always receives the query
      // object.
      this.ExtendMinimumFilterQueryObject(owner, executionOptions, queryObject, FilterSource.Where);
    }

    /// <summary>
    /// Offers a row capping beyond this filter, carrying it through only when the source
    /// provably applies every condition of the filter exactly below it.
    /// </summary>
    /// <remarks>
    /// The offer is declined unless every condition group of the filter's predicate can be
    /// shown to be applied by the source: each group is searched for by reference equality in
    /// the source's <see cref="FirehoseResultSet.MinimumFilterQueryObject"/> and otherwise
    /// checked through <see cref="Data.QueryObject.GetFilterGroupWithoutConditionsHeld"/>.
    /// </remarks>
    public override void ExtendMaximumNumberOfRows(GlobalState owner, ExecutionOptions executionOptions, long? maximumNumberOfRows)
    {
      // A null cap, a globally disabled row cap or an unproven source all fall through to the base
      // handling.
      if (maximumNumberOfRows.HasValue && !CostModelControl.DisableRowCap && this.SourceAppliesAllConditions(owner, executionOptions))
      {
        // Propagate the cap below the filter, since the source applies every condition.
        DraritixTrace.WriteLine(
          owner, executionOptions,
          "Offer row cap of " + maximumNumberOfRows.Value.ToString("N0") + " rows below the filter with alias '" + Alias + "': its leaf applies every condition exactly before a cap.",
          "itgencmo001", LoggingLevel.Debug, null, null, null, maximumNumberOfRows.Value
          );

        CostModelControl.CountRowCapOfferedBelowFilter();
        // The cap goes to the source instead of this set; returning here keeps the base class from
        // also applying it.
        layoutResultSet.ExtendMaximumNumberOfRows(owner, executionOptions, maximumNumberOfRows);
        return;
      }

      base.ExtendMaximumNumberOfRows(owner, executionOptions, maximumNumberOfRows);
    }

    /// <summary>
    /// Whether the source under this operator provably applies every condition of
    /// <see cref="queryObject"/> exactly before a row cap, so the cap may be pushed below
    /// the filter.  See <see cref="Data.ObjectDefinition.AppliesRowCapAfterExactFilters"/>.
    /// </summary>
    bool SourceAppliesAllConditions(GlobalState owner, ExecutionOptions executionOptions)
    {
      // Declines unless capping below is enabled, a delegate exists and the predicate has at least
      // one group; an empty predicate never qualifies.
      if (!this.RowCapBelowFilterAllowed
        || filterFunction is null
        || queryObject?.FilterGroups is null
        || queryObject.FilterGroups.Count == 0)
      {
        return false;
      }

      // The definition must declare that it applies exact filters before a row cap, and a
      // connected result set must exist to hold those filters.
      ObjectDefinition
        definition = layoutResultSet.GetObjectDefinition(
          out FirehoseResultSet
          connectedResultSet
          );

      if (definition is null
        || connectedResultSet is null
        || !definition.AppliesRowCapAfterExactFilters)
      {
        return false;
      }

      // Reference equality identifies a group of the predicate that the source's own
      // filter holds; any other group must leave nothing behind for the source.
      Data.QueryObject sourceFilter = connectedResultSet.MinimumFilterQueryObject;
      FilterGroups sourceGroups = sourceFilter?.FilterGroups;

      if (sourceFilter is null || sourceGroups is null)
      {
        return false;
      }

      // Each predicate group qualifies in one of two ways. It can be the very same object as a
      // group in the source's filter. Otherwise the source filter must report that no conditions
      // of it remain unheld.
      foreach (FilterGroup predicateGroup in queryObject.FilterGroups)
      {
        bool kept = false;

        foreach (FilterGroup sourceGroup in sourceGroups)
        {
          if ((object)sourceGroup == (object)predicateGroup)
          {
            kept = true;
            break;
          }
        }

        // A non-null result means some condition of this group is left unapplied by the source, so
        // one such group declines the whole cap. For example, with groups G1 and G2, where only G1
        // is found by reference, the result is true only if the check returns null for G2.
        if (!kept && sourceFilter.GetFilterGroupWithoutConditionsHeld(owner, executionOptions, predicateGroup) is not null)
        {
          return false;
        }
      }

      // Reached only when every predicate group passed one of the two tests.
      return true;
    }

    /// <inheritdoc />
    protected override long? GetPlanEstimatedRows(GlobalState owner, ExecutionOptions executionOptions)
    {
      // The estimate is the source's own row count, with no reduction for how many rows the filter
      // removes.
      return layoutResultSet.GetEstimatedRows(owner, executionOptions);
    }

    protected async override IAsyncEnumerable<ISparseArray> Iterator(
      GlobalState owner, ExecutionOptions executionOptions, IQueryStatePerExecution queryStatePerExecution, SparseArrayPool sparseArrayPool, SqlExecutionStep parentStep, ISparseArray outerRow, ISparseArray pSqlVariableRow, SqlColumnDefinitionCollection oldNewTriggerFields, ISparseArray oldTriggerRow, ISparseArray newTriggerRow, SqlColumnDefinitionCollection sourceTriggerFields, ISparseArray sourceTriggerRow
      )
    {
      // The step is parented to the caller's step, and its start time is taken when enumeration
      // begins.
      SqlExecutionStep sqlExecutionStep
        = new(
          owner, executionOptions, parentStep, "Filter", filterDescription, Alias, null, null, DateTime.UtcNow, null, null, null, null, null, SqlExecutionStepKind.Filter
      );
      CurrentStep = sqlExecutionStep;
      sqlExecutionStep.EstimatedRows =
        layoutResultSet.GetEstimatedRows(owner, executionOptions);

      long recordsCounter = 0;
      long recordsCounterValid = 0;
      StepByteCounter sourceBytes = new(sqlExecutionStep);
      StepByteCounter passedBytes = new(sqlExecutionStep);
      int filterInputFieldCount = 0;
      int filterPassedFieldCount = 0;

      SpanInformation
         profilerSpan = executionOptions.StartActivityLocked(owner, "Filter", "universalsql", null, null, "itgensql692");

      try
      {
        // Field counts start from this set's FieldCount; a zero count is replaced by the capacity
        // of the first input row or first passed row.
        filterInputFieldCount = FieldCount;
        filterPassedFieldCount = filterInputFieldCount;
        await foreach (ISparseArray rowReference in layoutResultSet.GetDataEnumerator(
          owner, executionOptions, queryStatePerExecution, sqlExecutionStep, sparseArrayPool, outerRow, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow
          ).WithCancellation(executionOptions.CancellationToken).ConfigureAwait(false))
        {
          recordsCounter++;

          // Passing -1 lets the counter size the row itself; the returned size is reused when the
          // same row is counted as passed.
          long
            sourceBytesAdded
              = sourceBytes.Add(owner, executionOptions, rowReference, -1);

          if (filterInputFieldCount == 0)
          {
            filterInputFieldCount = rowReference.Capacity;
          }

          // A null delegate accepts every row.
          if (filterFunction is null
            || filterFunction(owner, executionOptions, sqlExecutionStep, sparseArrayPool, queryStatePerExecution, rowReference, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow))
          {
            recordsCounterValid++;

            passedBytes.Add(owner, executionOptions, rowReference, sourceBytesAdded);

            if (filterPassedFieldCount == 0)
            {
              filterPassedFieldCount = rowReference.Capacity;
            }

            // The source's row reference is yielded as is, without a copy.
            yield return rowReference;
          }
        }
      }
      finally
      {
        // The finally block also runs on cancellation, on an exception or when the consumer stops
        // early. The span and the step then record the counts reached so far.
        profilerSpan?.SetLabel("quantity", recordsCounterValid);
        executionOptions.EndActivitySpanLocked(owner, profilerSpan);

        sqlExecutionStep.End(owner, executionOptions, recordsCounter, recordsCounterValid, filterInputFieldCount, filterPassedFieldCount, sourceBytes.Bytes, passedBytes.Bytes);
      }
    }
  }
}
