/*
 * Holds five row keys and an array of column descriptors as a SQL source node. All of them are
 * assigned once in the constructor and exposed through getter-only properties. Its optimize and
 * column passes return the same instance, so a plan that runs through them keeps this node
 * unchanged.
 */
using System;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Sql.V2;

namespace App.Sql.Firehose
{
    internal sealed class BoundedFirehoseSource : SqlSourceBase
    {
        /// <summary>
        /// Takes each bound in parameter order, with no null or ordering checks. The owner and
        /// execution options go only to the base constructor.
        /// </summary>
        public BoundedFirehoseSource(
            GlobalState owner,
            ExecutionOptions executionOptions,
            RowKey firstBound,
            RowKey secondBound,
            RowKey thirdBound,
            RowKey fourthBound,
            RowKey fifthBound,
            ColumnDescriptor[] columns) : base(owner, executionOptions)
        {
            FirstBound = firstBound;
            SecondBound = secondBound;
            ThirdBound = thirdBound;
            FourthBound = fourthBound;
            FifthBound = fifthBound;
            // Keeps the caller's array reference rather than a copy, so later edits to that array
            // show through ColumnDescriptors.
            ColumnDescriptors = columns;
        }

        public RowKey FirstBound { get; }

        public RowKey SecondBound { get; }

        public RowKey ThirdBound { get; }

        public RowKey FourthBound { get; }

        public RowKey FifthBound { get; }

        public ColumnDescriptor[] ColumnDescriptors { get; }

        public override SqlSourceBase Optimize(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            PlanContext optimizeContext,
            OptimizerMode firehoseMode)
        {
            // Ignores every argument, including the mode, and returns itself, so repeated
            // optimization leaves the node as it is.
            return this;
        }

        public override SqlSourceBase Columns(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            // Returns itself as well, ignoring its arguments and leaving ColumnDescriptors as they
            // are.
            return this;
        }

        /// <summary>
        /// Schema of output columns for this clause.
        /// </summary>
        /// <returns>Schema of output columns for this clause.</returns>
        public override DatabaseColumnDefinitionCollection GetColumnDefinitions(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep)
        {
            throw new NotImplementedException(GetType().FullName);
        }

        public override FirehoseResultSet ApplyResultSet(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            StepContext fillContext,
            FirehoseResultSet fillTarget
            )
        {
            throw new NotImplementedException(GetType().FullName);
        }
    }
}
