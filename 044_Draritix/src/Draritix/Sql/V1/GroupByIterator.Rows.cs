/*
 * Builds the output rows of a group by in two ways. On the buffered path,
 * ParseAndComputeAggregationRow calls each aggregate's projection method over a group's held rows.
 * On the streaming path, AggregateRows keeps one set of calculators per group, made by
 * CreateAggregationCalculator; each row is pushed into its group's calculators and the results are
 * pulled once the input ends. AcquireSource decides whether the streaming path may read from the
 * source beneath a projection, which means every key and input position must be remapped.
 * EnableMultiplePasses clears isMerging when an aggregate has no calculator, and PipeData needs
 * isMerging to take the streaming path. SqlExpressionHelper registers selected aliases in the
 * symbol table and derives group function names for messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using System.Runtime.CompilerServices;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1
{
    /// <summary>
    /// The rows of a group by: the output row of each group, the aggregation that keeps a state per
    /// aggregate per group instead of the rows, and the read through the projection below.
    /// </summary>
    public partial class GroupByIterator
    {
        /// <summary>
        /// Builds the internal name of an aggregate column. Examples: ("sum", "t.amount") gives
        /// "t.$sum_amount"; ("sum", "amount") gives "$sum_amount"; an empty column gives "$sum". A
        /// dot at index 0 is not treated as a prefix separator.
        /// </summary>
        private string AggregateColumnName(
              String pAggregateName
            , String pColumnName
            )
        {
            // Both null and "" take this branch, so the result is "$" followed by the aggregate
            // name and no underscore.
            if (String.IsNullOrEmpty(pColumnName))
            {
                return "$" + pAggregateName;
            }

            // Only the first dot counts. A column name that contains several dots is split once.
            int liDot = pColumnName.IndexOf('.');
            if (liDot > 0)
            {
                string lstrPrefix = pColumnName.Substring(0, liDot);
                // The suffix keeps any later dots. For example, ("sum", "a.b.c") gives prefix "a"
                // and suffix "b.c", and returns "a.$sum_b.c".
                string lstrSuffix = pColumnName.Substring(1 + liDot);

                return $"{lstrPrefix}.${pAggregateName}_{lstrSuffix}";
            }

            return "$"
                   + pAggregateName
                   + "_"
                   + pColumnName
                   ;
        }

        /// <summary>
        /// The Sum overloads below skip null items and return null when all items are null or the
        /// sequence is empty, as SQL SUM does. Addition uses the default unchecked context, so a
        /// result past the type's range wraps around.
        /// </summary>
        private static short? Sum(
            GlobalState     owner,
            ExecutionOptions executionOptions,
            IEnumerable<short?> pItems)
        {
            // The sum starts as null rather than 0, so a sequence with no non-null item returns
            // null and not zero.
            short? sum = null;

            foreach (short? each in pItems)
            {
                // Cancellation is checked for each item, so a long sequence can be stopped partway
                // through.
                executionOptions.CancellationToken.ThrowIfCancellationRequested();

                // Nulls are skipped without touching the sum. For example, [null, 2, null, 3]
                // gives 5, and [null] gives null.
                if (!each.HasValue)
                {
                    continue;
                }

                if (sum.HasValue)
                {
                    // For short, the addition is done in int and then assigned back, which
                    // truncates the result to 16 bits.
                    sum += each.Value;
                }
                else
                {
                    // The first non-null value seeds the sum. Every later value is added to it.
                    sum = each;
                }
            }

            return sum;
        }

        private static ushort? Sum(
            GlobalState     owner,
            ExecutionOptions executionOptions,
            IEnumerable<ushort?> pItems)
        {
            ushort? sum = null;

            foreach (ushort? each in pItems)
            {
                executionOptions.CancellationToken.ThrowIfCancellationRequested();

                if (!each.HasValue)
                {
                    continue;
                }

                if (sum.HasValue)
                {
                    // As with short, ushort is promoted to int for the addition and truncated when
                    // assigned back. For example, 65535 + 1 gives 0.
                    sum += each.Value;
                }
                else
                {
                    sum = each;
                }
            }

            return sum;
        }

        private static int? Sum(
            GlobalState       owner,
            ExecutionOptions  executionOptions,
            IEnumerable<int?> pItems)
        {
            int? sum = null;

            foreach (int? each in pItems)
            {
                executionOptions.CancellationToken.ThrowIfCancellationRequested();

                if (!each.HasValue)
                {
                    continue;
                }

                if (sum.HasValue)
                {
                    // In the default unchecked context, int.MaxValue + 1 gives int.MinValue.
                    sum += each.Value;
                }
                else
                {
                    sum = each;
                }
            }

            return sum;
        }

        private static uint? Sum(
            GlobalState     owner,
            ExecutionOptions executionOptions,
            IEnumerable<uint?> pItems)
        {
            uint? sum = null;

            foreach (uint? each in pItems)
            {
                executionOptions.CancellationToken.ThrowIfCancellationRequested();

                if (!each.HasValue)
                {
                    continue;
                }

                if (sum.HasValue)
                {
                    // Unsigned wrap-around: 4294967295 + 1 gives 0.
                    sum += each.Value;
                }
                else
                {
                    sum = each;
                }
            }

            return sum;
        }

        private static long? Sum(
            GlobalState       owner,
            ExecutionOptions  executionOptions,
            IEnumerable<long?> pItems)
        {
            long? sum = null;

            foreach (long? each in pItems)
            {
                executionOptions.CancellationToken.ThrowIfCancellationRequested();

                if (!each.HasValue)
                {
                    continue;
                }

                if (sum.HasValue)
                {
                    sum += each.Value;
                }
                else
                {
                    sum = each;
                }
            }

            return sum;
        }

        private static ulong? Sum(
            GlobalState     owner,
            ExecutionOptions executionOptions,
            IEnumerable<ulong?> pItems)
        {
            ulong? sum = null;

            foreach (ulong? each in pItems)
            {
                executionOptions.CancellationToken.ThrowIfCancellationRequested();

                if (!each.HasValue)
                {
                    continue;
                }

                if (sum.HasValue)
                {
                    sum += each.Value;
                }
                else
                {
                    sum = each;
                }
            }

            return sum;
        }

        private static decimal? Sum(
            GlobalState       owner,
            ExecutionOptions executionOptions,
            IEnumerable<decimal?> pItems)
        {
            decimal? sum = null;

            foreach (decimal? each in pItems)
            {
                executionOptions.CancellationToken.ThrowIfCancellationRequested();

                if (!each.HasValue)
                {
                    continue;
                }

                if (sum.HasValue)
                {
                    // Decimal addition throws OverflowException when the result is out of range,
                    // in checked and unchecked contexts alike, so this overload throws instead of
                    // wrapping.
                    sum += each.Value;
                }
                else
                {
                    sum = each;
                }
            }

            return sum;
        }

        private static float? Sum(
            GlobalState     owner,
            ExecutionOptions executionOptions,
            IEnumerable<float?> pItems)
        {
            float? sum = null;

            foreach (float? each in pItems)
            {
                executionOptions.CancellationToken.ThrowIfCancellationRequested();

                if (!each.HasValue)
                {
                    continue;
                }

                if (sum.HasValue)
                {
                    // Float addition past the range gives infinity, not a wrapped value. A NaN
                    // item makes the whole sum NaN.
                    sum += each.Value;
                }
                else
                {
                    sum = each;
                }
            }

            return sum;
        }

        private static double? Sum(
            GlobalState     owner,
            ExecutionOptions executionOptions,
            IEnumerable<double?> pItems)
        {
            double? sum = null;

            foreach (double? each in pItems)
            {
                executionOptions.CancellationToken.ThrowIfCancellationRequested();

                if (!each.HasValue)
                {
                    continue;
                }

                if (sum.HasValue)
                {
                    // As with float, overflow gives infinity and a NaN item turns the sum into
                    // NaN.
                    sum += each.Value;
                }
                else
                {
                    sum = each;
                }
            }

            return sum;
        }

        /// <summary>
        /// The column of an aggregate, checked to have a data type.
        /// </summary>
        private static DatabaseColumn GetDataTypeChecked(
            GlobalState owner,
            ExecutionOptions executionOptions,
            DatabaseColumn column)
        {
            // A null column also takes this branch, because the ?. yields null. The message then
            // shows an empty name.
            if (column?.DotnetDataType == null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgensql899",
                    $"Missing data type of the column '{column?.Name}'.");
            }

            return column;
        }

        /// <summary>
        /// The key of the group of a row: the values of the group by columns.
        /// </summary>
        private object GetGroupKey(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SparseArrayPool sparseArrayPool,
            IQueryStatePerExecution queryStatePerExecution,
            ISparseArray row)
            => GroupKey.Create(row, byPositions);

        /// <summary>
        /// The output row of one group: the values of its first row, each aggregate computed over
        /// the group at its position, then the constants, which win on a clash. With
        /// <paramref name="useEmptySet"/> the group holds one empty row and counts as empty.
        /// </summary>
        private ISparseArray ParseAndComputeAggregationRow(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            SparseArrayPool sparseArrayPool,
            IGrouping<object, ISparseArray> group,
            ISparseArray pSqlVariableRow,
            SqlColumnDefinitionCollection oldNewTriggerFields,
            ISparseArray oldTriggerRow,
            ISparseArray newTriggerRow,
            SqlColumnDefinitionCollection sourceTriggerFields,
            ISparseArray sourceTriggerRow,
            Dictionary<int, object> constants,
            bool useEmptySet = false)
        {
            // A copy, as the rows of the source may be reused by its enumerator.
            var result = SparseArray.CreateWithPooling(owner, executionOptions, group.First(), sparseArrayPool);

            // Each aggregate enumerates the whole group itself. A group is therefore read once per
            // aggregate, plus once for First() above, and must support repeated enumeration.
            foreach (var aggregation in aggregationEvaluations)
            {
                result[aggregation.Key]
                    = aggregation.Value.projectionMethod(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        sparseArrayPool,
                        group,
                        useEmptySet,
                        pSqlVariableRow,
                        oldNewTriggerFields,
                        oldTriggerRow,
                        newTriggerRow,
                        sourceTriggerFields,
                        sourceTriggerRow);
            }

            // Constants are written last, so on a clash they overwrite both the copied first-row
            // value and any aggregate result.
            foreach (var constant in constants)
            {
                result[constant.Key] = constant.Value;
            }

            return result;
        }

        /// <summary>
        /// Whether the aggregation may read the source of the projection below instead of the
        /// projection: false, with null out values, when switched off, when the layer below is no
        /// projection whose columns are all fields of its source, or when an aggregate evaluates an
        /// expression or a whole row rather than a column.
        /// </summary>
        private bool AcquireSource(
            out ProjectionIterator projectionIterator,
            out FirehoseResultSet firehoseResultSource,
            out int[] sourcePositions)
        {
            // The out values are cleared first, so every false return leaves all three null.
            projectionIterator   = null;
            firehoseResultSource = null;
            sourcePositions      = null;

            // When this succeeds, positions is indexed by the projection's column and gives the
            // matching column of the layer's source. AggregateRows reads it that way for keys and
            // inputs.
            if (LayerSkipControl.DisableReadThroughProjection
                || sourceFirehoseResultSet is not ProjectionIterator layer
                || !layer.AcquireSource(out var fromLayer, out var positions))
            {
                return false;
            }

            foreach (var aggregation in aggregationEvaluations.Values)
            {
                // This calculator only shows the aggregate's kind and input position. The null
                // state arguments are never used to aggregate here.
                var calculator = CreateAggregationCalculator(null, null, null, aggregation.aggregationMetadata, aggregation.projectionMethod);

                // COUNT(*) reads no column, so it passes. Any other aggregate must read a single
                // column at input, and that column must fall inside positions, because
                // AggregateRows indexes positions with it.
                if (calculator is not CountFromAllAggregationCalculator
                    && !(calculator is { UsesInput: true, ComputeAtInput: true } && calculator.InputPosition < positions.Length))
                {
                    return false;
                }
            }

            // Every group key position must map as well. One position outside the projection's
            // range keeps the normal read.
            if (byPositions.Any(position => position < 0 || position >= positions.Length))
            {
                return false;
            }

            // The out values are set only after every check has passed.
            projectionIterator   = layer;
            firehoseResultSource = fromLayer;
            sourcePositions      = positions;

            return true;
        }

        /// <summary>
        /// Marks the group by as not streamable when the aggregate has no state that takes the rows
        /// one by one: then the rows of each group are held and aggregated in passes over them.
        /// </summary>
        private void EnableMultiplePasses(
            GlobalState owner,
            ExecutionOptions executionOptions,
            IQueryStatePerExecution queryStatePerExecution,
            AggregationMetadata aggregationMetadata,
            SqlGroupFunction groupFunction)
        {
            // If no evaluation exists at this position, TryGetValue leaves the default, and the
            // calculator is built without a projection method.
            aggregationEvaluations.TryGetValue(aggregationMetadata.Position, out var evaluation);

            // A single aggregate without a streaming calculator clears isMerging for the whole
            // group by, so PipeData buffers all rows instead of streaming.
            if (CreateAggregationCalculator(owner, executionOptions, queryStatePerExecution, aggregationMetadata, evaluation.projectionMethod) == null)
            {
                isMerging = false;
            }
        }

        /// <summary>
        /// The state that computes the aggregate from the rows one by one; null when the aggregate
        /// has none.
        /// </summary>
        private AggregationCalculator CreateAggregationCalculator(
            GlobalState owner,
            ExecutionOptions executionOptions,
            IQueryStatePerExecution queryStatePerExecution,
            AggregationMetadata aggregationMetadata,
            ConstantProjectionFunction aggregate)
        {
            var meta     = aggregationMetadata.Meta;
            var position = aggregationMetadata.Position;
            var distinct = meta.IsDistinct;
            // Nullable types are reduced to their underlying type, so int? and int choose the same
            // calculator. A null ExprType leaves type null, and every typed branch below then
            // returns null.
            var type     = meta.ExprType == null ? null : Nullable.GetUnderlyingType(meta.ExprType) ?? meta.ExprType;

            // sbyte and byte count as signed and unsigned here, although the Min/Max switch below
            // has no case for them.
            bool isSigned   = type == typeof(long) || type == typeof(int) || type == typeof(short) || type == typeof(sbyte);
            bool isUnsigned = type == typeof(ulong) || type == typeof(uint) || type == typeof(ushort) || type == typeof(byte);

            switch (meta.Aggregate)
            {
                case SqlGroupFunction.CountAggregateName:
                {
                    // COUNT(*) needs no argument or column, so it is checked before the arguments
                    // are read.
                    if (meta.IsCountAll)
                    {
                        return new CountFromAllAggregationCalculator();
                    }

                    // Null arguments are treated as none, which gives a null column below.
                    var arguments = meta.Arguments ?? [];

                    // Count with more than one argument has no calculator and so falls back to the
                    // buffered passes.
                    if (arguments.Length > 1)
                    {
                        return null;
                    }

                    var column = arguments.Length == 1 ? arguments[0] : null;

                    return distinct
                        ? new CountFromExpressionDistinctAggregationCalculator(position, column, queryStatePerExecution)
                        : new CountFromExpressionAggregationCalculator(position, column, queryStatePerExecution);
                }

                case SqlGroupFunction.SumAggregateName:
                    // Every integer type except ulong is summed by the Int64 calculator. For
                    // example, short? becomes short, which is signed and goes to SumFromInt64.
                    // Decimal's extra flag is true only when the expression is constant and the
                    // "aggregate" switch is on.
                    return isSigned || (isUnsigned && type != typeof(ulong)) ? new SumFromInt64AggregationCalculator(owner, executionOptions, position, distinct)
                        : type == typeof(ulong) ? new SumFromUInt64AggregationCalculator(owner, executionOptions, position, distinct)
                        : type == typeof(decimal) ? new SumFromDecimalAggregationCalculator(owner, executionOptions, position, distinct, meta.IsConstant && ExpressionSimplificationControl.IsEnabled("aggregate"))
                        : type == typeof(double) ? new SumFromDoubleAggregationCalculator(owner, executionOptions, position, distinct)
                        : type == typeof(float) ? new SumFromSingleAggregationCalculator(owner, executionOptions, position, distinct)
                        : null;

                case SqlGroupFunction.AvgAggregateName:
                    // Integers of both signs are averaged with the decimal calculator. Float and
                    // double use the double one.
                    return type == typeof(decimal) || isSigned || isUnsigned ? new AverageFromDecimalAggregationCalculator(owner, executionOptions, position, distinct)
                        : type == typeof(double) || type == typeof(float) ? new AverageFromDoubleAggregationCalculator(owner, executionOptions, position, distinct)
                        : null;

                case SqlGroupFunction.MaxAggregateName:
                case SqlGroupFunction.MinAggregateName:
                {
                    // Max and Min share the Maximum calculators, and this flag sets the direction.
                    // Types not listed, such as byte or bool, get null.
                    var descending = meta.Aggregate == SqlGroupFunction.MaxAggregateName;

                    return type == typeof(double) ? new MaximumFromDoubleAggregationCalculator(owner, executionOptions, position, descending)
                        : type == typeof(float) ? new MaximumFromSingleAggregationCalculator(owner, executionOptions, position, descending)
                        : type == typeof(string) ? new MaximumFromStringAggregationCalculator(owner, executionOptions, position, descending)
                        : type == typeof(byte[]) ? new MaximumFromBinaryAggregationCalculator(owner, executionOptions, position, descending)
                        : type == typeof(decimal) ? new MaximumFromGenericAggregationCalculator<decimal>(position, descending, v => DataUtility.ConvertToDecimal(owner, executionOptions, v))
                        : type == typeof(long) ? new MaximumFromGenericAggregationCalculator<long>(position, descending, v => DataUtility.ConvertToLong(owner, executionOptions, v))
                        : type == typeof(int) ? new MaximumFromGenericAggregationCalculator<int>(position, descending, v => DataUtility.ConvertToInt32(owner, executionOptions, v))
                        : type == typeof(short) ? new MaximumFromGenericAggregationCalculator<short>(position, descending, v => DataUtility.ConvertToShort(owner, executionOptions, v))
                        : type == typeof(DateTime) ? new MaximumFromGenericAggregationCalculator<DateTime>(position, descending, v => DataUtility.ConvertToDateTime(owner, executionOptions, v))
                        : null;
                }

                case SqlGroupFunction.StdDevAggregateName:
                    // All numeric types, floating point included, go to the decimal standard
                    // deviation calculator.
                    return type == typeof(decimal) || type == typeof(double) || type == typeof(float) || isSigned || isUnsigned
                        ? new StandardDeviationFromDecimalAggregationCalculator(owner, executionOptions, position, distinct)
                        : null;

                case SqlGroupFunction.FirstAggregateName:
                case SqlGroupFunction.LastAggregateName:
                    // First and Last wrap the aggregate's own projection method, so without one
                    // they have no calculator. The flag is true for First.
                    return aggregate == null ? null : new AggregationCalculatorGeneric(position, aggregate, meta.Aggregate == SqlGroupFunction.FirstAggregateName);

                default:
                    // A null result is what makes EnableMultiplePasses clear isMerging.
                    return null;
            }
        }

        /// <summary>
        /// Aggregates the rows as they come with a state per aggregate per group, without holding
        /// the rows: each group keeps its first row and its states. The groups come out in the
        /// order of their first row. With <paramref name="readThrough"/> the rows are those of the
        /// source of the projection, read at <paramref name="sourcePositions"/>.
        /// </summary>
        private async IAsyncEnumerable<ISparseArray> AggregateRows(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            SparseArrayPool sparseArrayPool,
            IAsyncEnumerable<ISparseArray> data,
            bool hasGroupByColumns,
            Func<Dictionary<int, object>> computeConstants,
            ISparseArray pSqlVariableRow,
            SqlColumnDefinitionCollection oldNewTriggerFields,
            ISparseArray oldTriggerRow,
            ISparseArray newTriggerRow,
            SqlColumnDefinitionCollection sourceTriggerFields,
            ISparseArray sourceTriggerRow,
            IQueryStatePerExecution queryStatePerExecution,
            Counter input,
            ProjectionIterator readThrough,
            int[] sourcePositions)
        {
            // The context bundles the arguments that do not depend on the row, and it is passed to
            // every Push and Pull.
            var context = new AggregationCalculatorContext(owner, executionOptions, sqlExecutionStep, sparseArrayPool, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow);

            // Aggregates are sorted by position, so calculators[i] matches aggregations[i] in both
            // the push loop and the pull loop.
            var aggregations = aggregationEvaluations.OrderBy(aggregation => aggregation.Key).ToArray();

            // Read through the projection, the key and the inputs are at the positions in the source.
            var keyPositions = readThrough != null && sourcePositions != null
                ? byPositions.Select(position => sourcePositions[position]).ToArray()
                : byPositions;

            // The list keeps groups in order of their first row. The dictionary only finds a group
            // by its key.
            var groups = new List<AggregationCalculatorSet>();
            var lookup = new Dictionary<GroupKey, AggregationCalculatorSet>();
            // Without group by columns every row shares this single set, kept outside the
            // dictionary.
            AggregationCalculatorSet withoutKey = null;

            await foreach (var row in data.WithCancellation(executionOptions.CancellationToken).ConfigureAwait(false))
            {
                executionOptions.CancellationToken.ThrowIfCancellationRequested();

                // Input rows are counted here, which is why PipeData leaves out its recording
                // wrapper on this path.
                input.Add(owner, executionOptions, row);

                var key = hasGroupByColumns ? GroupKey.Create(row, keyPositions) : null;

                // GetValueOrDefault gives null for an unseen key, and that null starts a new group
                // below.
                var set = key == null ? withoutKey : lookup.GetValueOrDefault(key);

                if (set == null)
                {
                    // Each new group gets new calculators, so state is never shared between
                    // groups.
                    var calculators = new AggregationCalculator[aggregations.Length];

                    for (var i = 0; i < aggregations.Length; i++)
                    {
                        // The streaming path expects every aggregate to have a calculator. One
                        // without a calculator throws here instead of falling back to the buffered
                        // passes.
                        calculators[i] = CreateAggregationCalculator(owner, executionOptions, queryStatePerExecution, aggregations[i].Value.aggregationMetadata, aggregations[i].Value.projectionMethod)
                                         ?? throw new DraritixSystemException(owner, executionOptions, "itgensql900", $"No streaming state for the aggregate at position {aggregations[i].Key}.");

                        // An input position is remapped to the source column. For example, with
                        // sourcePositions [3, 0], an input at projection column 1 reads source
                        // column 0.
                        if (readThrough != null && sourcePositions != null && calculators[i].UsesInput)
                        {
                            calculators[i].InputPosition = sourcePositions[calculators[i].InputPosition];
                        }
                    }

                    // Only a group's first row is kept. Read through, it is first projected into
                    // output shape; otherwise it is copied, because the source may reuse its rows.
                    var firstRow = readThrough != null
                        ? readThrough.ProjectRow(owner, executionOptions, sqlExecutionStep, queryStatePerExecution, sparseArrayPool, row, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow)
                        : SparseArray.CreateWithPooling(owner, executionOptions, row, sparseArrayPool);

                    set = new AggregationCalculatorSet(firstRow, calculators);

                    groups.Add(set);

                    if (key == null)
                    {
                        withoutKey = set;
                    }
                    else
                    {
                        lookup.Add(key, set);
                    }
                }

                // Every row, the first included, is pushed into each calculator of its group. The
                // row itself is then not kept.
                foreach (var calculator in set.AggregationCalculators)
                {
                    calculator.Push(context, row);
                }
            }

            // The constants are computed once, after all input, and apply to every group's row.
            var constants = computeConstants();

            // Without group by columns an aggregation gives one row, also over no rows.
            if (groups.Count == 0)
            {
                // With no rows and no group by columns, one row still comes out: a single empty
                // row counts as an empty group. With group by columns, nothing is returned.
                if (!hasGroupByColumns && aggregations.Length > 0)
                {
                    yield return ParseAndComputeAggregationRow(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        sparseArrayPool,
                        new InlineGrouping<object, ISparseArray>([SparseArray.CreateWithPooling(owner, executionOptions, 0, sourceFirehoseResultSet.FieldCount, sparseArrayPool)]),
                        pSqlVariableRow,
                        oldNewTriggerFields,
                        oldTriggerRow,
                        newTriggerRow,
                        sourceTriggerFields,
                        sourceTriggerRow,
                        constants,
                        true);
                }

                yield break;
            }

            foreach (var set in groups)
            {
                executionOptions.CancellationToken.ThrowIfCancellationRequested();

                // Each group's row is filled in place: its aggregates come first, then the
                // constants, which win on a clash.
                var result = set.SharedSparseArray;

                for (var i = 0; i < aggregations.Length; i++)
                {
                    // Pull turns the accumulated state into the aggregate's final value.
                    result[aggregations[i].Key] = set.AggregationCalculators[i].Pull(context);
                }

                foreach (var constant in constants)
                {
                    result[constant.Key] = constant.Value;
                }

                yield return result;
            }
        }

        /// <summary>
        /// A group of one row.
        /// </summary>
        private sealed class SingleRowGrouping(object key, ISparseArray row) : IGrouping<object, ISparseArray>
        {
            /// <summary>
            /// The key is whatever was passed in; PipeData passes null.
            /// </summary>
            public object Key => key;

            /// <summary>
            /// Each enumeration yields the same single row again, so the group can be read once for
            /// each aggregate.
            /// </summary>
            public IEnumerator<ISparseArray> GetEnumerator()
            {
                yield return row;
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
        }

        /// <summary>
        /// A group of the elements given, with the default key.
        /// </summary>
        private sealed class InlineGrouping<TKey, TElement>(IEnumerable<TElement> elements) : IGrouping<TKey, TElement>
        {
            /// <summary>
            /// For a reference key such as object, the default is null, so these groups have no
            /// key.
            /// </summary>
            public TKey Key => default;

            /// <summary>
            /// Enumeration defers to the given elements, so repeated reads depend on them. The
            /// callers pass arrays.
            /// </summary>
            public IEnumerator<TElement> GetEnumerator() => elements.GetEnumerator();

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
        }
    }

    /// <summary>
    /// The symbol table and the names in messages of a group by.
    /// </summary>
    internal static class SqlExpressionHelper
    {
        /// <summary>
        /// The symbol table of the columns of the result set, with each selected item also under
        /// its alias at its position.
        /// </summary>
        internal static SqlSymbolTable ConstructSymbolTable(
            FirehoseResultSet resultSet,
            GlobalState owner,
            ExecutionOptions executionOptions,
            string alias,
            AggregationMetadata[] metadata)
        {
            // The base table holds the result set's own columns under the alias, and the selected
            // aliases are added to it below.
            var symbolTable = SymbolTableFactory.Create(resultSet, owner, executionOptions, alias, null, null, 0);

            foreach (var item in metadata)
            {
                var name = item.Meta?.Alias;

                // Items are skipped when they have no alias or when their position lies outside
                // the result set's fields.
                if (string.IsNullOrEmpty(name) || item.Position < 0 || item.Position >= resultSet.FieldCount)
                {
                    continue;
                }

                var field = resultSet.GetFieldByIndex(owner, executionOptions, item.Position);

                // An alias equal to the field's own name, compared with the column name comparer,
                // is already in the table and is not added again.
                if (SqlUtility.ColumnNameComparer.Equals(field.Name, name))
                {
                    continue;
                }

                // The full name is qualified by the alias when one is given. For example, alias
                // "g" and item alias "total" give "g.total"; without an alias it is just "total".
                symbolTable.Add(
                    owner,
                    executionOptions,
                    alias ?? string.Empty,
                    name,
                    new ColumnInfo(string.IsNullOrEmpty(alias) ? name : alias + "." + name, name, resultSet.Alias, resultSet, name, field, item.Position, true));
            }

            return symbolTable;
        }

        /// <summary>
        /// The name of the group function in messages, such as "sum".
        /// </summary>
        internal static string GetExceptionKey(SqlGroupFunction groupFunction, GlobalState owner, ExecutionOptions executionOptions)
            => groupFunction.ToString().Replace("AggregateName", string.Empty).ToLowerInvariant();
    }
}
