using System;
using System.Linq;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V2;

/// <summary>
/// Iteratir for the GROUP BY functionality.
/// </summary>
public partial class GroupByIterator : FirehoseResultSet
{
    /// <summary>
    /// Context to calculate the average of a column within a group.
    /// </summary>
    private sealed partial class AverageAggregateContext
    {
        /// <summary>
        /// Computes the average of the column values of the group, converted to long values.
        /// </summary>
        /// <param name="_owner">The owning global state.</param>
        /// <param name="_executionOptions">The execution options.</param>
        /// <param name="_sqlExecutionStep">The SQL execution step.</param>
        /// <param name="sparseArrayPool">The sparse array pool.</param>
        /// <param name="group">The group of rows.</param>
        /// <param name="flag">Not used.</param>
        /// <param name="pSqlVariableRow">The SQL variable row.</param>
        /// <param name="oldNewTriggerFields">The old/new trigger fields.</param>
        /// <param name="oldTriggerRow">The old trigger row.</param>
        /// <param name="newTriggerRow">The new trigger row.</param>
        /// <param name="sourceTriggerFields">The source trigger fields.</param>
        /// <param name="sourceTriggerRow">The source trigger row.</param>
        /// <returns>The average.</returns>
        internal object ComputeAverage(
            GlobalState _owner,
            ExecutionOptions _executionOptions,
            SqlExecutionStep _sqlExecutionStep,
            SparseArrayPool sparseArrayPool,
            IGrouping<object, ISparseArray> group,
            bool flag,
            ISparseArray pSqlVariableRow,
            SqlColumnDefinitionCollection oldNewTriggerFields,
            ISparseArray oldTriggerRow,
            ISparseArray newTriggerRow,
            SqlColumnDefinitionCollection sourceTriggerFields,
            ISparseArray sourceTriggerRow)
        {
            // The selector delegate is created once and cached in AverageLongSelector, so later
            // groups reuse it instead of allocating a new one per call. Enumerable.Average over
            // long? skips null values and returns null when the group has no non-null value, so an
            // empty group yields null rather than throwing.
            return group.Average(AverageLongSelector ??= new Func<ISparseArray, long?>(SelectLongValue));
        }

        /// <summary>
        /// Gets the value of the column in the row as a long.
        /// </summary>
        /// <param name="row">The row.</param>
        /// <returns>The value as long.</returns>
        internal long? SelectLongValue(ISparseArray row)
        {
            // Each row is reduced to the value at index and converted through
            // DataUtility.ConvertToLong; a null result is ignored by the average rather than
            // counted as zero.
            return DataUtility.ConvertToLong(owner, executionOptions, row[index]);
        }
    }

    /// <summary>
    /// Definition of a method to get a representation for a group.
    /// </summary>
    private delegate object GroupAggregator(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        SparseArrayPool sparseArrayPool,
        IGrouping<object, ISparseArray> group,
        bool flag,
        ISparseArray pSqlVariableRow,
        SqlColumnDefinitionCollection oldNewTriggerFields,
        ISparseArray oldTriggerRow,
        ISparseArray newTriggerRow,
        SqlColumnDefinitionCollection sourceTriggerFields,
        ISparseArray sourceTriggerRow);
}
