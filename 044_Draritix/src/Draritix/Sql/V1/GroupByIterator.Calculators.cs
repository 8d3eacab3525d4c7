/*
 * Holds the per-group aggregate state for GroupByIterator. Each calculator takes the rows of a
 * group one at a time through Push and gives its final value through Pull. An
 * AggregationCalculatorContext carries the execution objects that both calls need. Most
 * calculators read the cell at InputPosition, convert it to a typed value, skip nulls and fold the
 * rest into running state; a DistinctValueChecker can drop repeated values first. Counting
 * calculators may instead evaluate a projection, and the generic calculator keeps one row and runs
 * an aggregate function over it at Pull time. No method resets state, so every row pushed into an
 * instance counts until it is pulled.
 */
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

/// <summary />
public partial class GroupByIterator : FirehoseResultSet
{
    /// <summary>
    /// Counts the rows seen and delegates byte accounting for them to a StepByteCounter built for
    /// the same execution step.
    /// </summary>
    private class Counter(SqlExecutionStep sqlExecutionStep)
    {
        /// <summary>
        /// Each row passed to Add goes to this counter as well, so Bytes and Rows describe the same
        /// set of rows.
        /// </summary>
        private readonly StepByteCounter _inputByteCounter = new(sqlExecutionStep);

        public long Bytes => _inputByteCounter.Bytes;

        /// <summary>
        /// Public mutable field incremented once per Add call; nothing here checks for overflow.
        /// </summary>
        public long Rows = 0;

        public void Add(
            GlobalState owner,
            ExecutionOptions executionOptions,
            ISparseArray array)
        {
            Rows++;

            _inputByteCounter
                .Add(owner, executionOptions, array);
        }
    }

    /// <summary>
    /// Bundles the owner, options, step, pool, the inner and group arrays and the column
    /// definitions, so Push and Pull take a single argument that can also be forwarded whole to
    /// projections and aggregate functions.
    /// </summary>
    private class AggregationCalculatorContext(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        SparseArrayPool sparseArrayPool,
        ISparseArray? innerScopedSparseArray,
        SqlColumnDefinitionCollection inputSqlColumnDefinitions,
        ISparseArray groupInputSparseArray,
        ISparseArray groupScopedSharedArray,
        SqlColumnDefinitionCollection groupNestedSqlColumnDefinitions,
        ISparseArray groupNestedSparseArray)
    {
        public GlobalState Owner => owner;
        public ExecutionOptions ExecutionOptions => executionOptions;
        public SqlExecutionStep SqlExecutionStep => sqlExecutionStep;
        public SparseArrayPool SparseArrayPool => sparseArrayPool;
        public ISparseArray? InnerScopedSparseArray => innerScopedSparseArray;
        public SqlColumnDefinitionCollection InputSqlColumnDefinitions => inputSqlColumnDefinitions;
        public ISparseArray GroupInputSparseArray => groupInputSparseArray;
        public ISparseArray GroupScopedSharedArray => groupScopedSharedArray;
        public SqlColumnDefinitionCollection GroupNestedSqlColumnDefinitions => groupNestedSqlColumnDefinitions;
        public ISparseArray GroupNestedSparseArray => groupNestedSparseArray;
    }

    /// <summary>
    /// Base for a group's aggregate state: Push is called for each input row of the group, then
    /// Pull returns the aggregate value.
    /// </summary>
    private abstract class AggregationCalculator
    {
        /// <summary>
        /// -1 means no input column; the parameterless constructor leaves it there, which makes
        /// UsesInput false.
        /// </summary>
        public int InputPosition = -1;

        protected AggregationCalculator()
        {
        }

        protected AggregationCalculator(int inputPosition)
        {
            InputPosition = inputPosition;
        }

        /// <summary>
        /// Derived from InputPosition by default; counting calculators override it to report false
        /// when they evaluate a projection instead of reading a cell.
        /// </summary>
        public virtual bool UsesInput => InputPosition >= 0;
        /// <summary>
        /// Defaults to true; only the generic calculator returns false, because its real
        /// computation runs in Pull rather than per pushed row.
        /// </summary>
        public virtual bool ComputeAtInput => true;

        public abstract void Push(AggregationCalculatorContext context, ISparseArray inputSparseArray);

        public abstract object? Pull(AggregationCalculatorContext context);
    }

    /// <summary>
    /// Pairs a shared sparse array with the calculators that belong with it.
    /// </summary>
    private class AggregationCalculatorSet(
        ISparseArray sharedSparseArray,
        AggregationCalculator[] aggregationCalculators)
    {
        public ISparseArray SharedSparseArray => sharedSparseArray;
        public AggregationCalculator[] AggregationCalculators => aggregationCalculators;
    }

    /// <summary>
    /// Placeholder that ignores every row and always yields null.
    /// </summary>
    private class AggregationCalculatorNoOps : AggregationCalculator
    {
        public override void Push(AggregationCalculatorContext context, ISparseArray inputSparseArray)
        {
        }

        public override object? Pull(AggregationCalculatorContext context) => null;
    }

    /// <summary>
    /// Counts rows regardless of content, including rows whose cells are all null.
    /// </summary>
    private class CountFromAllAggregationCalculator : AggregationCalculator
    {
        public long Count = 0;

        public override void Push(AggregationCalculatorContext context, ISparseArray inputSparseArray)
        {
            Count++;
        }

        /// <summary>
        /// The count is returned as a boxed long, zero when no row was pushed.
        /// </summary>
        public override object Pull(AggregationCalculatorContext context) => Count;
    }

    /// <summary>
    /// Counts non-null values, taken either from the given projection or, when column is null,
    /// straight from the input cell at position.
    /// </summary>
    private class CountFromExpressionAggregationCalculator(int position, ProjectionMeta? column, IQueryStatePerExecution queryStatePerExecution)
        : AggregationCalculator(position)
    {
        /// <summary>
        /// Reports input use only when the cell is read directly; with a projection the row is
        /// handed to the projection instead.
        /// </summary>
        public override bool UsesInput => column == null && InputPosition >= 0;

        public long Count = 0;

        public override void Push(AggregationCalculatorContext context, ISparseArray inputSparseArray)
        {
            // The projection receives the current row plus every context object, so it can compute
            // any expression over the row and group.
            object? result = column != null
                ? column.Projection.Invoke(
                    context.Owner, context.ExecutionOptions, context.SqlExecutionStep, context.SparseArrayPool, queryStatePerExecution,
                    inputSparseArray, context.InnerScopedSparseArray, context.InputSqlColumnDefinitions,
                    context.GroupInputSparseArray, context.GroupScopedSharedArray, context.GroupNestedSqlColumnDefinitions,
                    context.GroupNestedSparseArray)
                : inputSparseArray[InputPosition];

            // Nulls are skipped, so three rows with values 1, null, 1 give a count of 2.
            if (result != null)
            {
                Count++;
            }
        }

        public override object? Pull(AggregationCalculatorContext context) => Count;
    }

    /// <summary>
    /// Same source selection as the non-distinct counter, but counts distinct non-null values.
    /// </summary>
    private class CountFromExpressionDistinctAggregationCalculator(
        int position,
        ProjectionMeta? column,
        IQueryStatePerExecution queryStatePerExecution)
        : AggregationCalculator(position)
    {
        public override bool UsesInput => column == null && InputPosition >= 0;

        /// <summary>
        /// Uses the default equality of the boxed values, so values of different runtime types are
        /// distinct entries even when they look alike.
        /// </summary>
        private readonly HashSet<object> _distinct = new();

        public override void Push(AggregationCalculatorContext context, ISparseArray inputSparseArray)
        {
            object? result = column != null
                ? column.Projection.Invoke(
                    context.Owner, context.ExecutionOptions, context.SqlExecutionStep, context.SparseArrayPool, queryStatePerExecution,
                    inputSparseArray, context.InnerScopedSparseArray, context.InputSqlColumnDefinitions,
                    context.GroupInputSparseArray, context.GroupScopedSharedArray, context.GroupNestedSqlColumnDefinitions,
                    context.GroupNestedSparseArray)
                : inputSparseArray[InputPosition];

            // Null values are not counted as a distinct value.
            if (result != null)
            {
                _distinct.Add(result);
            }
        }

        /// <summary>
        /// Cast to long so the result type matches the non-distinct counter; for 1, 1, 2, null the
        /// result is 2.
        /// </summary>
        public override object Pull(AggregationCalculatorContext context) => (long)_distinct.Count;
    }

    /// <summary>
    /// Runs an arbitrary aggregate function over a single retained row: the first non-null row when
    /// isFirst is set, otherwise the last non-null one.
    /// </summary>
    private class AggregationCalculatorGeneric(
        int position,
        ConstantProjectionFunction aggregate,
        bool isFirst)
        : AggregationCalculator(position)
    {
        /// <summary>
        /// Pushes only pick a row; the aggregate function itself runs in Pull.
        /// </summary>
        public override bool ComputeAtInput => false;
        /// <summary>
        /// Holds a reference to the chosen row array, not a copy of its values.
        /// </summary>
        private ISparseArray? _input;

        public override void Push(AggregationCalculatorContext context, ISparseArray inputSparseArray)
        {
            if (inputSparseArray[InputPosition] != null)
            {
                // With isFirst the first non-null row stays; without it each later non-null row
                // replaces the kept one, so rows with values a, null, b keep a or b.
                if (!isFirst || _input == null)
                {
                    _input = inputSparseArray;
                }
            }
        }

        public override object? Pull(AggregationCalculatorContext context)
        {
            // When no non-null row was pushed, the aggregate still runs, over an empty grouping,
            // so its own empty-group result is returned.
            IGrouping<object, ISparseArray> group = _input == null
                ? new InlineGrouping<object, ISparseArray>([])
                : new SingleRowGrouping(null, _input);

            // The group is passed with the prepare flag off, and the context objects are forwarded
            // unchanged.
            return aggregate.Invoke(
                context.Owner, context.ExecutionOptions, context.SqlExecutionStep, context.SparseArrayPool,
                group,
                false /* Group has been prepared already */,
                context.InnerScopedSparseArray, context.InputSqlColumnDefinitions,
                context.GroupInputSparseArray, context.GroupScopedSharedArray,
                context.GroupNestedSqlColumnDefinitions, context.GroupNestedSparseArray);
        }
    }

    /// <summary>
    /// Tracks which nullable values have already been seen, so distinct sums and averages can skip
    /// repeats.
    /// </summary>
    private class DistinctValueChecker<T>
        where T : struct
    {
        /// <summary>
        /// A HashSet of the nullable type accepts null, so null counts as a value: the first null
        /// is new and later nulls are repeats.
        /// </summary>
        private readonly HashSet<T?> _values = new();

        public bool Add(T? value) => _values.Add(value);
    }

    /// <summary>
    /// Sums cells converted to long; the result stays null until a non-null value arrives.
    /// </summary>
    private class SumFromInt64AggregationCalculator(
        GlobalState owner,
        ExecutionOptions executionOptions,
        int position,
        bool distinct)
        : AggregationCalculator(position)
    {
        /// <summary>
        /// Created only for DISTINCT sums; without it every non-null value is added.
        /// </summary>
        private readonly DistinctValueChecker<long>? _distinctValueChecker = distinct
            ? new DistinctValueChecker<long>()
            : null;

        private long? _sum = null;

        public override void Push(AggregationCalculatorContext context, ISparseArray inputSparseArray)
        {
            long? cell = DataUtility.ConvertToLong(owner, executionOptions, inputSparseArray[InputPosition]);

            // The distinct check runs before the null check, so a repeated value returns early;
            // for 3, 3, 5 the sum is 8.
            if (_distinctValueChecker != null
                && !_distinctValueChecker.Add(cell))
            {
                return;
            }

            if (cell != null)
            {
                // Starts from the first non-null value rather than from zero, which keeps the
                // result null for an all-null group.
                _sum = _sum == null ? cell : _sum + cell;
            }
        }

        public override object? Pull(AggregationCalculatorContext context) => _sum;
    }

    /// <summary>
    /// Same as the long sum but converting cells to ulong.
    /// </summary>
    private class SumFromUInt64AggregationCalculator(
        GlobalState owner,
        ExecutionOptions executionOptions,
        int position,
        bool distinct)
        : AggregationCalculator(position)
    {
        private readonly DistinctValueChecker<ulong>? _distinctValueChecker = distinct
            ? new DistinctValueChecker<ulong>()
            : null;

        private ulong? _sum = null;

        public override void Push(AggregationCalculatorContext context, ISparseArray inputSparseArray)
        {
            ulong? cell = DataUtility.ConvertToULong(owner, executionOptions, inputSparseArray[InputPosition]);

            if (_distinctValueChecker != null
                && !_distinctValueChecker.Add(cell))
            {
                return;
            }

            if (cell != null)
            {
                _sum = _sum == null ? cell : _sum + cell;
            }
        }

        public override object? Pull(AggregationCalculatorContext context) => _sum;
    }

    /// <summary>
    /// Sums cells converted to decimal, with an extra mode selected by the all flag.
    /// </summary>
    private class SumFromDecimalAggregationCalculator(
        GlobalState owner,
        ExecutionOptions executionOptions,
        int position,
        bool distinct,
        bool all)
        : AggregationCalculator(position)
    {
        private readonly DistinctValueChecker<decimal>? _distinctValueChecker = distinct
            ? new DistinctValueChecker<decimal>()
            : null;

        /// <summary>
        /// All mode is disabled whenever distinct is set, so the distinct path takes precedence.
        /// </summary>
        private readonly bool _all = all && !distinct;

        // If the all-flag has been set, the sum for an individual row is multiplied by the
        // number of rows in the group (which is done at output).
        private decimal? _sumAll = null;

        private decimal? _sum = null;
        private long _numberOfNonNulls = 0;

        public override void Push(AggregationCalculatorContext context, ISparseArray inputSparseArray)
        {
            decimal? current = DataUtility.ConvertToDecimal(owner, executionOptions, inputSparseArray[InputPosition]);

            // In all mode only the first pushed value is kept, and every push, null or not,
            // increments the counter.
            if (_all)
            {
                // The counter is zero only on the first push, so only that row's value is stored,
                // even when it is null.
                if (_numberOfNonNulls == 0)
                {
                    _sumAll = current;
                }

                _numberOfNonNulls++;
            }
            else
            {
                if (_distinctValueChecker != null
                    && !_distinctValueChecker.Add(current))
                {
                    return;
                }

                if (current != null)
                {
                    _sum = _sum == null ? current : _sum + current;
                }
            }
        }

        /// <summary>
        /// In all mode the result is the stored value times the push count, e.g. first value 5 over
        /// 3 rows gives 15; a null first value gives null.
        /// </summary>
        public override object? Pull(AggregationCalculatorContext context)
        {
            if (_all)
            {
                return _sumAll == null
                    ? null
                    : _sumAll * _numberOfNonNulls;
            }

            // Outside all mode this is the plain or distinct sum, null when no non-null value was
            // added.
            return _sum;
        }
    }

    /// <summary>
    /// Averages cells converted to decimal, optionally over distinct values only.
    /// </summary>
    private class AverageFromDecimalAggregationCalculator(
        GlobalState owner,
        ExecutionOptions executionOptions,
        int position,
        bool distinct)
        : AggregationCalculator(position)
    {
        private readonly DistinctValueChecker<decimal>? _distinctValueChecker = distinct
            ? new DistinctValueChecker<decimal>()
            : null;

        /// <summary>
        /// Sum and count are non-nullable; an empty state is recognised by a zero count instead.
        /// </summary>
        private decimal _sum = 0;
        private long _count = 0;

        public override void Push(AggregationCalculatorContext context, ISparseArray inputSparseArray)
        {
            decimal? current = DataUtility.ConvertToDecimal(owner, executionOptions, inputSparseArray[InputPosition]);

            if (_distinctValueChecker != null
                && !_distinctValueChecker.Add(current))
            {
                return;
            }

            if (current != null)
            {
                // The first value replaces the sum instead of being added to it; both give the
                // same result since the sum starts at zero.
                _sum = _count == 0 ? current.Value : _sum + current.Value;
                _count++;
            }
        }

        /// <summary>
        /// Decimal division of sum by count, e.g. 2, 4, null gives 6 / 2 = 3; with no non-null
        /// values the result is null.
        /// </summary>
        public override object? Pull(AggregationCalculatorContext context) => _count == 0 ? null : _sum / _count;
    }

    /// <summary>
    /// Double counterpart of the decimal average, with the same null and distinct handling.
    /// </summary>
    private class AverageFromDoubleAggregationCalculator(
        GlobalState owner,
        ExecutionOptions executionOptions,
        int position,
        bool distinct)
        : AggregationCalculator(position)
    {
        private readonly DistinctValueChecker<double>? _distinctValueChecker = distinct
            ? new DistinctValueChecker<double>()
            : null;

        private double _sum = 0;
        private long _count = 0;

        public override void Push(AggregationCalculatorContext context, ISparseArray inputSparseArray)
        {
            double? current = DataUtility.ConvertToDouble(owner, executionOptions, inputSparseArray[InputPosition]);

            if (_distinctValueChecker != null
                && !_distinctValueChecker.Add(current))
            {
                return;
            }

            if (current != null)
            {
                _sum = _count == 0 ? current.Value : _sum + current.Value;
                _count++;
            }
        }

        /// <summary>
        /// Returns null for an empty group instead of dividing zero by zero, which would give NaN.
        /// </summary>
        public override object? Pull(AggregationCalculatorContext context) => _count == 0 ? null : _sum / _count;
    }

    /// <summary>
    /// Sums cells converted to double, null until the first non-null value.
    /// </summary>
    private class SumFromDoubleAggregationCalculator(
        GlobalState owner,
        ExecutionOptions executionOptions,
        int position,
        bool distinct)
        : AggregationCalculator(position)
    {
        private readonly DistinctValueChecker<double>? _distinctValueChecker = distinct
            ? new DistinctValueChecker<double>()
            : null;

        private double? _sum = null;

        public override void Push(AggregationCalculatorContext context, ISparseArray inputSparseArray)
        {
            double? current = DataUtility.ConvertToDouble(owner, executionOptions, inputSparseArray[InputPosition]);

            if (_distinctValueChecker != null
                && !_distinctValueChecker.Add(current))
            {
                return;
            }

            if (current != null)
            {
                _sum = _sum == null ? current : _sum + current;
            }
        }

        public override object? Pull(AggregationCalculatorContext context) => _sum;
    }

    /// <summary>
    /// Sums cells converted to float, with the same null and distinct handling as the other sums.
    /// </summary>
    private class SumFromSingleAggregationCalculator(
        GlobalState owner,
        ExecutionOptions executionOptions,
        int position,
        bool distinct)
        : AggregationCalculator(position)
    {
        private readonly DistinctValueChecker<float>? _distinctValueChecker = distinct
            ? new DistinctValueChecker<float>()
            : null;

        private float? _sum = null;

        public override void Push(AggregationCalculatorContext context, ISparseArray inputSparseArray)
        {
            float? current = DataUtility.ConvertToFloat(owner, executionOptions, inputSparseArray[InputPosition]);

            if (_distinctValueChecker != null
                && !_distinctValueChecker.Add(current))
            {
                return;
            }

            if (current != null)
            {
                _sum = _sum == null ? current : _sum + current;
            }
        }

        public override object? Pull(AggregationCalculatorContext context) => _sum;
    }

    /// <summary>
    /// Picks the extreme value under Comparer&lt;T&gt;.Default: the largest when descending is set,
    /// otherwise the smallest.
    /// </summary>
    private class MaximumFromGenericAggregationCalculator<T>(
        int position,
        bool descending,
        Func<object, T?> convert)
        : AggregationCalculator(position)
        where T : struct
    {
        /// <summary>
        /// Default comparer for T, so the ordering is the type's own natural ordering.
        /// </summary>
        private readonly Comparer<T> _comparer = Comparer<T>.Default;
        private bool _any;
        /// <summary>
        /// Meaningful only while _any is true; Pull checks the flag instead of the default value of
        /// T.
        /// </summary>
        private T _selected;

        public override void Push(AggregationCalculatorContext context, ISparseArray inputSparseArray)
        {
            T? current = convert(inputSparseArray[InputPosition]);

            if (current == null)
            {
                return;
            }

            // The first non-null value is taken without comparison.
            if (!_any)
            {
                _selected = current.Value;
                _any = true;
                return;
            }

            int comparison = _comparer.Compare(current.Value, _selected);

            // Only a strict improvement replaces the kept value, so among equal values the
            // earliest one stays.
            if (descending ? comparison > 0 : comparison < 0)
            {
                _selected = current.Value;
            }
        }

        public override object? Pull(AggregationCalculatorContext context) => _any ? _selected : null;
    }

    /// <summary>
    /// Double version that gives NaN an explicit place in the ordering, since NaN compares false
    /// with every number.
    /// </summary>
    private class MaximumFromDoubleAggregationCalculator(
        GlobalState owner,
        ExecutionOptions executionOptions,
        int position,
        bool descending)
        : AggregationCalculator(position)
    {
        private bool _any;
        private double _selected;

        public override void Push(AggregationCalculatorContext context, ISparseArray inputSparseArray)
        {
            double? current = DataUtility.ConvertToDouble(owner, executionOptions, inputSparseArray[InputPosition]);

            if (current == null)
            {
                return;
            }

            double value = current.Value;

            if (!_any)
            {
                _selected = value;
                _any = true;
                return;
            }

            // NaN acts as the lowest value: descending replaces a kept NaN with any later value,
            // so NaN then 3 gives 3; ascending keeps a NaN once chosen and picks one when it
            // arrives, so 3 then NaN gives NaN.
            if (descending)
            {
                if (double.IsNaN(_selected) || value > _selected)
                {
                    _selected = value;
                }
            }
            else if (!double.IsNaN(_selected)
                && (value < _selected || double.IsNaN(value)))
            {
                _selected = value;
            }
        }

        public override object? Pull(AggregationCalculatorContext context) => _any ? _selected : null;
    }

    /// <summary>
    /// Float version with the same NaN ordering as the double calculator.
    /// </summary>
    private class MaximumFromSingleAggregationCalculator(
        GlobalState owner,
        ExecutionOptions executionOptions,
        int position,
        bool descending)
        : AggregationCalculator(position)
    {
        private bool _any;
        private float _selected;

        public override void Push(AggregationCalculatorContext context, ISparseArray inputSparseArray)
        {
            float? current = DataUtility.ConvertToFloat(owner, executionOptions, inputSparseArray[InputPosition]);

            if (current == null)
            {
                return;
            }

            float value = current.Value;

            if (!_any)
            {
                _selected = value;
                _any = true;
                return;
            }

            if (descending)
            {
                if (float.IsNaN(_selected) || value > _selected)
                {
                    _selected = value;
                }
            }
            else if (!float.IsNaN(_selected)
                && (value < _selected || float.IsNaN(value)))
            {
                _selected = value;
            }
        }

        public override object? Pull(AggregationCalculatorContext context) => _any ? _selected : null;
    }

    /// <summary>
    /// Keeps the largest or smallest string under SqlTextComparison, according to descending.
    /// </summary>
    private class MaximumFromStringAggregationCalculator(
        GlobalState owner,
        ExecutionOptions executionOptions,
        int position,
        bool descending)
        : AggregationCalculator(position)
    {
        private string? _selected;

        public override void Push(AggregationCalculatorContext context, ISparseArray inputSparseArray)
        {
            string? current = DataBasicUtility.ConvertToString(owner, executionOptions, inputSparseArray[InputPosition]);

            // Null strings are skipped; the first non-null string is taken outright, and only a
            // strict comparison result replaces it, so ties keep the earlier string.
            if (current != null
                && (_selected == null
                    || (descending && SqlTextComparison.Compare(current, _selected) > 0)
                    || (!descending && SqlTextComparison.Compare(current, _selected) < 0)))
            {
                _selected = current;
            }
        }

        public override object? Pull(AggregationCalculatorContext context) => _selected;
    }

    /// <summary>
    /// Keeps the largest or smallest byte array by the Compare extension, according to descending.
    /// </summary>
    private class MaximumFromBinaryAggregationCalculator(
        GlobalState owner,
        ExecutionOptions executionOptions,
        int position,
        bool descending)
        : AggregationCalculator(position)
    {
        private byte[]? _selected;

        public override void Push(AggregationCalculatorContext context, ISparseArray inputSparseArray)
        {
            byte[]? current = DataUtility.ConvertToByteArr(owner, executionOptions, inputSparseArray[InputPosition]);

            // Same rule as the string version: nulls are skipped, the first array is taken, and
            // ties keep the earlier one.
            if (current != null
                && (_selected == null
                    || (descending && current.Compare(_selected) > 0)
                    || (!descending && current.Compare(_selected) < 0)))
            {
                _selected = current;
            }
        }

        public override object? Pull(AggregationCalculatorContext context) => _selected;
    }

    /// <summary>
    /// Collects every non-null decimal value of the group and computes the deviation only at Pull
    /// time.
    /// </summary>
    private class StandardDeviationFromDecimalAggregationCalculator(
        GlobalState owner,
        ExecutionOptions executionOptions,
        int position,
        bool distinct)
        : AggregationCalculator(position)
    {
        /// <summary>
        /// Grows by one entry per non-null row, so memory scales with group size, unlike the
        /// running sums above.
        /// </summary>
        private readonly List<decimal?> _values = [];

        public override void Push(AggregationCalculatorContext context, ISparseArray inputSparseArray)
        {
            decimal? current = DataUtility.ConvertToDecimal(owner, executionOptions, inputSparseArray[InputPosition]);

            if (current != null)
            {
                _values.Add(current);
            }
        }

        /// <summary>
        /// The distinct flag is not applied during Push; it is passed on to the StandardDeviation
        /// extension together with the collected values.
        /// </summary>
        public override object? Pull(AggregationCalculatorContext context) =>
            _values.StandardDeviation(distinct);
    }
}
