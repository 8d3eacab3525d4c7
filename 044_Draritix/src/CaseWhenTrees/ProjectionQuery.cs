/*
 * Holds a projection: the source text, the projected aliased columns, and the schema, table alias,
 * column prefix and column alias strings, all fixed at construction. Both public Optimize
 * overloads return the same instance. The sealed OptimizeCore overrides route calls made through
 * ExpressionBase to those overloads, so optimizing through either the base type or the concrete
 * type yields this same object.
 */
using System;
using CaseWhenParsing;
using Draritix.Basics;
using Draritix.Sql.V2;

namespace CaseWhenTrees
{
    /// <summary>
    /// Projection of columns from a source, with its aliases.
    /// </summary>
    internal sealed class ProjectionQuery:
        ExpressionBase
    {
        public ProjectionQuery(
                GlobalState owner,
                ExecutionOptions executionOptions,
                String originalExpressionText,
                String sourceText,
                AliasedColumn[] columns,
                String schemaName,
                String tableAlias,
                String columnPrefix,
                String columnAlias) :
            base(
                owner,
                executionOptions,
                originalExpressionText)
        {
            SourceText   = sourceText;
            // The array is stored without copying, so later changes the caller makes to its
            // elements show through Columns.
            Columns      = columns;
            SchemaName   = schemaName;
            TableAlias   = tableAlias;
            ColumnPrefix = columnPrefix;
            ColumnAlias  = columnAlias;
        }


        public String SourceText { get; }

        public AliasedColumn[] Columns { get; }

        public String SchemaName { get; }

        public String TableAlias { get; }

        public String ColumnPrefix { get; }

        public String ColumnAlias { get; }


        public ProjectionQuery Optimize(
            GlobalState               owner,
            ExecutionOptions          executionOptions,
            SqlExecutionStep          step,
            EvaluationContext         evaluationContext,
            OptimizerMode             optimizerMode)
        {
            return this;
        }

        /// <summary>
        /// Sealed so that the base-class path lands on the typed overload above, which returns
        /// ProjectionQuery rather than ExpressionBase.
        /// </summary>
        protected sealed override ExpressionBase OptimizeCore(
            GlobalState               owner,
            ExecutionOptions          executionOptions,
            SqlExecutionStep          step,
            EvaluationContext         evaluationContext,
            OptimizerMode             optimizerMode)
        {
            return Optimize(owner, executionOptions, step, evaluationContext, optimizerMode);
        }

        public ProjectionQuery Optimize(GlobalState owner, ExecutionOptions executionOptions)
        {
            return this;
        }

        /// <summary>
        /// Same routing for the overload that takes no step, context or mode.
        /// </summary>
        protected sealed override ExpressionBase OptimizeCore(GlobalState owner, ExecutionOptions executionOptions)
        {
            return Optimize(owner, executionOptions);
        }
    }
}
