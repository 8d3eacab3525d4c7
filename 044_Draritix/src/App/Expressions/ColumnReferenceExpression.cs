/*
 * Represents a column reached through its alias, together with the DatabaseColumn metadata that
 * describes it. Optimize can swap in fresh metadata looked up from the ExpressionScope and then
 * returns a new node, while Clone always builds a new node with the same column and metadata.
 * Evaluate checks that the metadata names a usable .NET type. It then emits an indexed property
 * access whose index is the column's Position, wrapped in an ExpressionMeta that carries the
 * metadata object.
 */
using System.Linq.Expressions;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Sql.V2;
using Draritix.Sql.Rewriting;
using Expressions;

using AstExpressionMeta = Draritix.Sql.V2.ExpressionMeta;

#pragma warning disable 1591

namespace App.Expressions
{
#nullable enable

    /// <summary>
    /// Field expression reference by alias.
    /// </summary>
    internal sealed class ColumnReferenceExpression
        : ArithmeticExpression
    {
        private readonly AliasedColumn columnExpression;

        /// <summary>
        /// Metadata for the column: Evaluate reads its Name, DotnetDataType and Position, and
        /// Optimize may replace it in the new node it returns.
        /// </summary>
        private readonly DatabaseColumn columnMetadata;

        public ColumnReferenceExpression(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string raw,
            AliasedColumn columnExpression,
            DatabaseColumn columnMetadata)
            : base(
                owner,
                executionOptions,
                raw)
        {
            this.columnExpression = columnExpression;
            this.columnMetadata = columnMetadata;
        }

        public AliasedColumn Column => columnExpression;

        public DatabaseColumn ColumnMetadata => columnMetadata;

        public override ArithmeticExpression Optimize(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            ExpressionScope compilerState,
            OptimizerMode optimizerMode)
        {
            // The column metadata is resolved again from the scope only when CompleteObjects is
            // fully set in the mode. The lookup through b may give null, and the original metadata
            // is kept in that case.
            if ((optimizerMode & OptimizerMode.CompleteObjects) == OptimizerMode.CompleteObjects)
            {
                var actualFieldMeta =
                    compilerState
                        .b
                        ?.A(
                            owner,
                            executionOptions,
                            compilerState,
                            columnExpression);

                // A new node is returned even when the lookup yields the same metadata; the
                // aliased column and ((NamedElement)this).A are kept as they are.
                return
                    new ColumnReferenceExpression(
                        owner,
                        executionOptions,
                        ((NamedElement)this).A,
                        columnExpression,
                        actualFieldMeta ?? columnMetadata);
            }

            return this;
        }

        public override ArithmeticExpression Clone(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            // The CASE, CAST, concatenation, division and select nodes return themselves, but this
            // Clone builds a fresh node; the column and metadata objects are shared, not copied.
            return
                new ColumnReferenceExpression(
                    owner,
                    executionOptions,
                    ((NamedElement)this).A,
                    columnExpression,
                    columnMetadata);
        }

        public override ExpressionMeta Evaluate(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            CompilerState compilerState)
        {
            var memo = columnMetadata;

            var memoName = memo?.Name;

            // The type name "object" is rejected as undefined with code itgensql377, and this
            // check runs before the null check.
            if (memo?.DotnetDataType == "object")
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgensql377",
                    "Undefined data type for '" + memoName + "'.");
            }

            // This check also catches null metadata, because memo?.DotnetDataType is then null;
            // the message reads "Unknown data type for ''." since concatenating a null name adds
            // nothing.
            if (memo?.DotnetDataType == null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgensql378",
                    "Unknown data type for '" + memoName + "'.");
            }

            // From here on memo is known to be non-null, because the check above covers both a
            // null memo and a null type name.
            var pos = memo.Position;
            // Builds the bmk property of ExpressionBuilder.bmc, indexed by the column Position;
            // for example, Position 3 gives an index argument of the int constant 3.
            Expression expr =
                Expression.Property(
                    ExpressionBuilder.bmc,
                    ExpressionBuilder.bmk,
                    Expression.Constant(pos, typeof(int)));

            // The metadata object itself, boxed, becomes the value carried by the non-constant
            // result.
            var boxedValue = (object?)memo;

            return
                expr is ConstantExpression
                    ? new AstExpressionMeta(
                        owner,
                        executionOptions,
                        expr,
                        ((ConstantExpression)expr).Value,
                        false,
                        true,
                        null)
                    : new AstExpressionMeta(
                        owner,
                        executionOptions,
                        expr,
                        boxedValue,
                        true,
                        true,
                        null);
        }
    }
}
