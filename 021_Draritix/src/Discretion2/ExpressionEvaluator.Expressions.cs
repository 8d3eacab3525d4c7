/*
 * Supplies the evaluator's hashing keys for evaluated values, pushed column filters and their
 * requests, cache and hierarchy holders, and expression nodes for subqueries, tuples, grouping
 * flags, hierarchy navigation and window functions. Each node computes its value from an
 * Environment2 through Evaluate. The hierarchy nodes point env.CurrentRow at another row for the
 * duration of one operand evaluation and restore it in a finally block. LookupExpression memoizes
 * its subquery rows in env.Options. ListExpression computes every row's window value in one
 * EvaluateWindow pass, and its Evaluate only reads those stored values back from env.CachedValues
 * by env.Depth.
 */
using Draritix.Basics;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;

namespace Discretion2
{
    internal sealed partial class ExpressionEvaluator
    {
        private readonly partial struct ComparableValue : IEquatable<ComparableValue>
        {
            /// <summary>
            /// Values whose kind is not 's' hash by kind and number together. For kind 's' only the
            /// text counts, hashed ordinally and case-sensitively, and a null text hashes like an
            /// empty string.
            /// </summary>
            public override int GetHashCode()
            {
                if (kind != 's')
                {
                    return HashCode.Combine(kind, number);
                }

                return StringComparer.Ordinal.GetHashCode(text ?? string.Empty);
            }
        }

        /// <summary>
        /// Key over the values of one or more expressions.
        /// </summary>
        private readonly struct CompositeValueKey : IEquatable<CompositeValueKey>
        {
            /// <summary>
            /// A key built from exactly one expression keeps its value in singleKey and leaves keys
            /// null. Otherwise keys holds one value per expression, in expression order.
            /// </summary>
            private readonly ComparableValue singleKey;
            private readonly ComparableValue[] keys;

            private CompositeValueKey(ComparableValue singleKey, ComparableValue[] keys)
            {
                this.singleKey = singleKey;
                this.keys = keys;
            }

            /// <summary>
            /// Evaluates each expression through EvaluateChecked in the same env and converts the
            /// result with ComparableValue.TryCreate. The multi-expression path stops at the first
            /// value that cannot be converted, so later expressions are not evaluated. An empty
            /// list yields a key over an empty array and returns true.
            /// </summary>
            internal static bool TryCreate(IReadOnlyList<Expression2> expressions, Environment2 env, out CompositeValueKey key)
            {
                if (expressions.Count == 1)
                {
                    // The key is assigned even when conversion fails, so callers must check the
                    // returned flag before using it.
                    bool created = ComparableValue.TryCreate(expressions[0].EvaluateChecked(env), out var single);
                    key = new CompositeValueKey(single, null);
                    return created;
                }

                var values = new ComparableValue[expressions.Count];

                for (int index = 0; index < values.Length; index++)
                {
                    if (!ComparableValue.TryCreate(expressions[index].EvaluateChecked(env), out values[index]))
                    {
                        key = default;
                        return false;
                    }
                }

                key = new CompositeValueKey(default, values);
                return true;
            }

            /// <summary>
            /// A single-value key never equals a multi-value key. Two keys of the array form are
            /// equal only when their lengths match and every position is equal in order.
            /// </summary>
            public bool Equals(CompositeValueKey other)
            {
                if (keys == null || other.keys == null)
                {
                    return keys == null && other.keys == null && singleKey.Equals(other.singleKey);
                }

                if (keys.Length != other.keys.Length)
                {
                    return false;
                }

                for (int index = 0; index < keys.Length; index++)
                {
                    if (!keys[index].Equals(other.keys[index]))
                    {
                        return false;
                    }
                }

                return true;
            }

            public override bool Equals(object obj)
                => obj is CompositeValueKey other && Equals(other);

            /// <summary>
            /// Follows the same split as Equals. Array keys feed each element's hash in order, so
            /// (a, b) and (b, a) usually hash differently.
            /// </summary>
            public override int GetHashCode()
            {
                if (keys == null)
                {
                    return singleKey.GetHashCode();
                }

                var hash = default(HashCode);

                foreach (var key in keys)
                {
                    hash.Add(key);
                }

                return hash.ToHashCode();
            }
        }

        /// <summary>
        /// Decides whether a value satisfies one pushed comparison on a column.
        /// </summary>
        internal sealed class ColumnFilter
        {
            private readonly string columnName;
            private readonly object value;
            /// <summary>
            /// When conversionName is null, Matches compares the values directly. Otherwise the
            /// candidate is first converted by that name.
            /// </summary>
            private readonly string conversionName;
            private readonly int? conversionScale;

            internal ColumnFilter(string column, object value, string conversionName, int? conversionScale)
            {
                columnName = column;
                this.value = value;
                this.conversionName = conversionName;
                this.conversionScale = conversionScale;
            }

            internal string ColumnName => columnName;

            internal object Value => value;

            internal string ConversionName => conversionName;

            internal int? ConversionScale => conversionScale;

            /// <summary>
            /// Gets whether the value passes.
            /// </summary>
            internal bool Matches(object candidate)
            {
                // A null candidate never passes, whichever mode the filter uses.
                if (candidate == null)
                {
                    return false;
                }

                if (ConversionName == null)
                {
                    // Both sides are normalized first, and the candidate passes only when
                    // CompareValues reports them equal.
                    return CompareValues(NormalizeValue(candidate), NormalizeValue(Value)) == 0;
                }

                // In the conversion path a row is rejected only when conversion succeeds, both
                // values are non-null and ValuesEqual says they differ. A converted null or a null
                // filter value passes. An invalid cast, format, overflow or argument exception
                // during conversion or comparison also passes.
                try
                {
                    var converted = Draritix.Data.Providers.Dummy.DummyProvider.ConvertValue(candidate, ConversionName);

                    return converted == null || Value == null || ValuesEqual(converted, Value);
                }
                catch (Exception cast) when (cast is InvalidCastException or FormatException or OverflowException or ArgumentException)
                {
                    return true;
                }
            }

            /// <summary>
            /// Compares decimals by value, strings ordinally ignoring case, DateTimes by Ticks
            /// alone so Kind plays no part, and bools directly. Any other pair, or a pair whose
            /// right side has a different type than the left, falls through to the final rule.
            /// </summary>
            private static bool ValuesEqual(
                object left,
                object right)
            {
                if (left is decimal leftDecimal)
                {
                    if (right is decimal rightDecimal)
                    {
                        return leftDecimal == rightDecimal;
                    }
                }
                else if (left is string leftString)
                {
                    if (right is string rightString)
                    {
                        return string.Equals(leftString, rightString, StringComparison.OrdinalIgnoreCase);
                    }
                }
                else if (left is DateTime leftDate)
                {
                    if (right is DateTime rightDate)
                    {
                        return leftDate.Ticks == rightDate.Ticks;
                    }
                }
                else if (left is bool leftBool)
                {
                    if (right is bool rightBool)
                    {
                        return leftBool == rightBool;
                    }
                }

                // Values of different runtime types count as equal, so decimal 1 against string
                // "x" returns true. Values of the same type use their own Equals.
                return left.GetType() != right.GetType() || left.Equals(right);
            }
        }

        /// <summary>
        /// Filters, columns and limit requested from a query part.
        /// </summary>
        internal sealed class PartRequest
        {
            private readonly IReadOnlyList<ColumnFilter> filters;
            private readonly HashSet<string> columns;
            private readonly long? limit;

            internal PartRequest(IReadOnlyList<ColumnFilter> filters, HashSet<string> columns, long? limit)
            {
                this.filters = filters;
                this.columns = columns;
                this.limit = limit;
            }

            internal IReadOnlyList<ColumnFilter> Filters => filters;

            internal HashSet<string> Columns => columns;

            internal long? Limit => limit;

            /// <summary>
            /// Filters must be non-null, since IsEmpty reads its Count. A null Columns set means no
            /// column restriction, whereas an empty set still makes the request non-empty.
            /// </summary>
            internal bool IsEmpty => Filters.Count == 0 && Columns == null && !Limit.HasValue;
        }

        /// <summary>
        /// A mutable collector. ColumnNames and RowLimit are plain settable fields, while the
        /// Expressions list is created once and only its contents change.
        /// </summary>
        private sealed class PreparedPart
        {
            internal HashSet<string> ColumnNames;
            internal long? RowLimit;
            internal readonly List<Expression2> Expressions = new List<Expression2>();
        }

        /// <summary>
        /// Wraps a source expression with a ColumnFilter and evaluates to the bool result of
        /// Filter.Matches on the source's checked value.
        /// </summary>
        private sealed class PushedFilter : Expression2
        {
            private readonly Expression2 source2;
            private readonly ColumnFilter filter2;

            internal PushedFilter(Expression2 source, ColumnFilter filter)
            {
                source2 = source;
                filter2 = filter;
            }

            internal Expression2 Source => source2;

            internal ColumnFilter Filter => filter2;

            /// <summary>
            /// The key is built from the source key and the display form of the filter value. The
            /// conversion name and scale are not part of it.
            /// </summary>
            protected override string BuildKey()
                => "pushed(" + Source.Key + "=" + ToDisplayString(Filter.Value) + ")";

            /// <summary>
            /// Only the source is reported as a child, because the filter holds a plain value
            /// rather than an expression.
            /// </summary>
            internal override IEnumerable<Expression2> GetChildren()
                => new Expression2[] { Source };

            internal override object Evaluate(Environment2 env)
                => Filter.Matches(Source.EvaluateChecked(env));
        }

        private sealed class SubQueryCache
        {
            internal int Version;
            /// <summary>
            /// Table entries are looked up by name without regard to case.
            /// </summary>
            internal readonly Dictionary<string, ColumnDefinition> Tables = new Dictionary<string, ColumnDefinition>(StringComparer.OrdinalIgnoreCase);
            /// <summary>
            /// Subquery rows are keyed by the LookupExpression node that produced them.
            /// </summary>
            internal readonly Dictionary<LookupExpression, List<object[]>> SubQueryRows = new Dictionary<LookupExpression, List<object[]>>();
        }

        private sealed class HierarchyState
        {
            internal List<RowSource[]> Paths;
            internal HashSet<string> Visited;
            /// <summary>
            /// CurrentRow starts as an empty array rather than null, while Paths and Visited stay
            /// null until assigned.
            /// </summary>
            internal RowSource[] CurrentRow = Array.Empty<RowSource>();
        }

        /// <summary>
        /// The constructor's path argument is stored as Ancestors. ConnectByRootExpression reads
        /// its first entry as the root, and ConnectByPathExpression walks the whole list in order.
        /// </summary>
        private sealed class HierarchyPath
        {
            internal readonly int Depth;
            internal readonly RowSource[] Row;
            internal readonly List<RowSource[]> Ancestors;

            internal HierarchyPath(int depth, RowSource[] row, List<RowSource[]> path)
            {
                Depth = depth;
                Row = row;
                Ancestors = path;
            }
        }

        /// <summary>
        /// Matches row arrays by identity. RuntimeHelpers.GetHashCode ignores array contents, so
        /// two distinct arrays holding the same RowSources are different keys. The comparer is
        /// stateless and shared through Instance.
        /// </summary>
        private sealed class ReferenceRowComparer : IEqualityComparer<RowSource[]>
        {
            internal static readonly ReferenceRowComparer Instance = new ReferenceRowComparer();

            public bool Equals(RowSource[] x, RowSource[] y)
                => x == y;

            public int GetHashCode(RowSource[] obj)
                => RuntimeHelpers.GetHashCode(obj);
        }

        /// <summary>
        /// Sub query used as scalar, as existence test or as (NOT) IN list.
        /// </summary>
        private sealed class LookupExpression : Expression2
        {
            /// <summary>
            /// With phase Initial the node returns the first value of the first row. With
            /// InitialAlternate it tests for any row. Any other phase makes it an IN test on
            /// leftOperand, and negated applies only there.
            /// </summary>
            private readonly ExecutionPhase phase;
            private readonly QueryDefinition subquery;
            private readonly Expression2 leftOperand;
            private readonly bool negated;

            internal LookupExpression(ExecutionPhase phase, QueryDefinition subquery, Expression2 left, bool negated)
            {
                this.phase = phase;
                this.subquery = subquery;
                leftOperand = left;
                this.negated = negated;
            }

            internal Expression2 LeftOperand => leftOperand;

            internal QueryDefinition Subquery => subquery;

            /// <summary>
            /// The key comes from the node's identity hash, so two nodes with the same subquery
            /// still get different keys.
            /// </summary>
            protected override string BuildKey()
                => "subquery#" + RuntimeHelpers.GetHashCode(this).ToString(CultureInfo.InvariantCulture);

            /// <summary>
            /// Rows are memoized per node in env.Options.SubQueryRows. The subquery runs with the
            /// current context, row number and scopes, and each result's Item1.Values is copied
            /// into an array. The result is stored only if Options.Version did not change during
            /// the run. For example, version 3 before and 4 after returns the rows unstored, and
            /// the next call runs the subquery again.
            /// </summary>
            private List<object[]> GetSubQueryRows(Environment2 env)
            {
                if (env.Options.SubQueryRows.TryGetValue(this, out var cached))
                {
                    return cached;
                }

                int version = env.Options.Version;

                var rows = env.Evaluator
                    .ExecuteQuery(subquery, env.Context, env.RowNumber, env.Scopes, env, env.Options, null)
                    .Select(x => x.Item1.Values.ToArray())
                    .ToList();

                if (env.Options.Version == version)
                {
                    env.Options.SubQueryRows[this] = rows;
                }

                return rows;
            }

            internal override object Evaluate(Environment2 env)
            {
                var rows = GetSubQueryRows(env);

                if (phase == ExecutionPhase.Initial)
                {
                    // Scalar use: the first column of the first row, or null when there are no
                    // rows or the first row has no columns. Any further rows are ignored.
                    return rows.Count != 0 && rows[0].Length != 0 ? rows[0][0] : null;
                }

                if (phase == ExecutionPhase.InitialAlternate)
                {
                    // Existence use is true as soon as the subquery yields at least one row, even
                    // a row of nulls.
                    return rows.Count > 0;
                }

                // The IN form needs a left side, and a missing one raises a system exception
                // instead of returning a value.
                var left = leftOperand ?? throw new DraritixSystemException(
                    env.Context.Replica.Owner,
                    env.Context.Replica.ExecutionOptions,
                    "itgendmy053",
                    "Missing left side of the sub query comparison.");

                object leftValue = left.EvaluateChecked(env);
                // A TupleExpression on the left yields object[] and is compared column by column.
                // A scalar is wrapped as a one-element tuple.
                object[] wanted = leftValue as object[] ?? new object[] { leftValue };

                // Any null on the left makes the result unknown (null), regardless of negated.
                if (wanted.Any(value => value == null))
                {
                    return null;
                }

                // A row matches when it has at least as many columns as the left side and each
                // leading column compares equal. Extra columns are ignored.
                bool found = rows.Any(row =>
                    row.Length >= wanted.Length &&
                    Enumerable.Range(0, wanted.Length).All(index => CompareValues(wanted[index], row[index]) == 0));

                // No match and a row that could still match through a null gives null.
                if (!found && rows.Any(row =>
                    row.Length >= wanted.Length &&
                    Enumerable.Range(0, wanted.Length).Any(index => row[index] == null) &&
                    Enumerable.Range(0, wanted.Length).All(index => row[index] == null || CompareValues(wanted[index], row[index]) == 0)))
                {
                    // Example: left (1,2) with rows {(1,null)} finds no match, but that row could
                    // match through its null, so the result is null even when negated. With rows
                    // {(3,null)} the first column already differs, so the result is false, or true
                    // when negated.
                    return null;
                }

                // Negation flips only a definite result, never the null cases above.
                return negated ? !found : found;
            }
        }

        /// <summary>
        /// Evaluates its elements in order into an object[], which LookupExpression treats as a
        /// multi-column left side.
        /// </summary>
        private sealed class TupleExpression : Expression2
        {
            private readonly List<Expression2> elements;

            internal TupleExpression(List<Expression2> elements)
            {
                this.elements = elements;
            }

            protected override string BuildKey()
                => "tuple(" + string.Join(",", elements.Select(element => element.Key)) + ")";

            internal override object Evaluate(Environment2 env)
                => elements.Select(element => element.EvaluateChecked(env)).ToArray();
        }

        /// <summary>
        /// Returns decimal 1 when the argument's key is in env.ExcludedKeys and 0 otherwise,
        /// including when that set is null. The match is by Key string, so any expression with the
        /// same key counts.
        /// </summary>
        private sealed class GroupingExpression : Expression2
        {
            private readonly Expression2 argument;

            internal GroupingExpression(Expression2 argument)
            {
                this.argument = argument;
            }

            internal Expression2 Argument => argument;

            protected override string BuildKey()
                => "grouping(" + argument.Key + ")";

            internal override object Evaluate(Environment2 env)
                => env.ExcludedKeys != null && env.ExcludedKeys.Contains(argument.Key) ? decimal.One : decimal.Zero;
        }

        private sealed class PriorExpression : Expression2
        {
            private readonly Expression2 operand;

            internal PriorExpression(Expression2 operand)
            {
                this.operand = operand;
            }

            protected override string BuildKey()
                => "prior(" + operand.Key + ")";

            internal override object Evaluate(Environment2 env)
            {
                // env.CurrentTuple takes precedence, and the current path's row is used only when
                // no tuple is set. The result is null when neither is available.
                var prior = env.CurrentTuple ?? env.CurrentPath?.Row;

                if (prior == null)
                {
                    return null;
                }

                // The caller's row is saved and restored in finally, so the enclosing expression
                // keeps its own row even if the operand throws.
                var saved = env.CurrentRow;
                env.CurrentRow = prior;

                try
                {
                    return operand.EvaluateChecked(env);
                }
                finally
                {
                    env.CurrentRow = saved;
                }
            }
        }

        private sealed class ConnectByRootExpression : Expression2
        {
            private readonly Expression2 operand;

            internal ConnectByRootExpression(Expression2 operand)
            {
                this.operand = operand;
            }

            protected override string BuildKey()
                => "connect_by_root(" + operand.Key + ")";

            internal override object Evaluate(Environment2 env)
            {
                // Without a path, or with no ancestors, there is no root and the result is null.
                if (env.CurrentPath == null || env.CurrentPath.Ancestors.Count == 0)
                {
                    return null;
                }

                var saved = env.CurrentRow;
                // The first ancestor is taken as the root row for evaluating the operand.
                env.CurrentRow = env.CurrentPath.Ancestors[0];

                try
                {
                    return operand.EvaluateChecked(env);
                }
                finally
                {
                    env.CurrentRow = saved;
                }
            }
        }

        private sealed class ConnectByPathExpression : Expression2
        {
            private readonly Expression2 column;
            private readonly Expression2 separator;

            internal ConnectByPathExpression(Expression2 column, Expression2 separator)
            {
                this.column = column;
                this.separator = separator;
            }

            protected override string BuildKey()
                => "sys_connect_by_path(" + column.Key + "," + separator.Key + ")";

            internal override object Evaluate(Environment2 env)
            {
                if (env.CurrentPath == null)
                {
                    return null;
                }

                // The separator is evaluated once against the current row, before env.CurrentRow
                // is moved to any ancestor.
                string separatorText = FormatValue(separator.EvaluateChecked(env));
                var saved = env.CurrentRow;
                var path = env.CurrentPath;
                var result = new StringBuilder();

                try
                {
                    // Each ancestor appends separator then value, so the text starts with the
                    // separator. For example, ancestors A and B with "/" give "/A/B". An empty
                    // Ancestors list gives an empty string.
                    foreach (var ancestor in path.Ancestors)
                    {
                        env.CurrentRow = ancestor;
                        result.Append(separatorText).Append(FormatValue(column.EvaluateChecked(env)));
                    }
                }
                finally
                {
                    env.CurrentRow = saved;
                }

                return result.ToString();
            }
        }

        /// <summary>
        /// Analytic (window) function over the rows of the select list.
        /// </summary>
        private sealed class ListExpression : Expression2
        {
            private readonly string functionName;
            private readonly AggregateExpression aggregate;
            private readonly List<Expression2> arguments;
            private readonly List<Expression2> partitionBy;
            /// <summary>
            /// Each ordering entry pairs an expression with a flag. A true flag reverses that key's
            /// comparison, giving descending order.
            /// </summary>
            private readonly List<(Expression2, bool)> orderBy;
            /// <summary>
            /// When set, every row's frame runs to the end of its partition rather than to its last
            /// peer.
            /// </summary>
            private readonly bool unboundedFrame;

            internal ListExpression(string functionName, AggregateExpression aggregate, List<Expression2> arguments, List<Expression2> partitionBy, List<(Expression2, bool)> order, bool unboundedFrame)
            {
                this.functionName = functionName;
                this.aggregate = aggregate;
                this.arguments = arguments;
                this.partitionBy = partitionBy;
                orderBy = order;
                this.unboundedFrame = unboundedFrame;
            }

            internal IEnumerable<Expression2> Operands
            {
                get
                {
                    // Lists the aggregate first when present, then arguments, partition
                    // expressions and ordering expressions.
                    IEnumerable<Expression2> head = aggregate != null
                        ? new Expression2[] { aggregate }
                        : Enumerable.Empty<Expression2>();

                    return head
                        .Concat(arguments)
                        .Concat(partitionBy)
                        .Concat(orderBy.Select(x => x.Item1));
                }
            }

            protected override string BuildKey()
                => "window#" + RuntimeHelpers.GetHashCode(this).ToString(CultureInfo.InvariantCulture);

            internal override object Evaluate(Environment2 env)
            {
                // Only reads values stored for this node, indexed by env.Depth. Without an entry,
                // or with a depth outside the stored array, it throws.
                if (env.CachedValues != null && env.CachedValues.TryGetValue(this, out var values) && env.Depth < values.Length)
                {
                    return values[env.Depth];
                }

                throw new EvaluationException("An analytic function outside the select list.");
            }

            /// <summary>
            /// Works in three passes: bind each row and capture its keys and inputs, group row
            /// indices into partitions in first-seen order, then sort each partition and fill
            /// results. Results are indexed by each row's original position in rows.
            /// </summary>
            internal object[] EvaluateWindow(Environment2 env, List<HierarchyState> rows)
            {
                int count = rows.Count;
                var results = new object[count];
                var partitionKeys = new string[count];
                var orderKeys = new object[count][];
                var argumentValues = new object[count][];
                var extraValues = new object[count];
                var aggregateOrderKeys = new object[count][];

                for (int index = 0; index < count; index++)
                {
                    // Binding makes every expression evaluated for this index read that row.
                    env.Bind(rows[index], index);

                    partitionKeys[index] = string.Join("\u0001", partitionBy.Select(expression => ToDisplayString(expression.EvaluateChecked(env))));
                    orderKeys[index] = orderBy.Select(x => x.Item1.EvaluateChecked(env)).ToArray();

                    if (aggregate != null)
                    {
                        // ExcludedKeys is restored after the aggregate's inputs are evaluated, so
                        // changes those evaluations make do not carry over to the next row.
                        var groupingColumns = env.ExcludedKeys;

                        // An aggregate without an argument contributes 1 per row, so every row
                        // counts as non-null. Only the first extra argument is kept.
                        argumentValues[index] = new object[] { aggregate.Argument == null ? decimal.One : aggregate.Argument.EvaluateChecked(env) };
                        extraValues[index] = aggregate.ExtraArguments.Count > 0 ? aggregate.ExtraArguments[0].EvaluateChecked(env) : null;
                        aggregateOrderKeys[index] = aggregate.OrderKeys.Select(x => x.Item1.EvaluateChecked(env)).ToArray();

                        env.ExcludedKeys = groupingColumns;
                    }
                    else
                    {
                        // Without an aggregate all arguments are kept. Slot 0 is the value, slot 1
                        // the lead/lag offset and slot 2 the lead/lag default, while ntile reads
                        // its bucket count from slot 0.
                        argumentValues[index] = arguments.Select(expression => expression.EvaluateChecked(env)).ToArray();
                    }
                }

                // Compares the ordering keys in turn and negates the result for descending keys.
                // Remaining ties fall back to original row index, which makes the sort result
                // deterministic.
                int CompareRows(int left, int right)
                {
                    for (int key = 0; key < orderBy.Count; key++)
                    {
                        int comparison = valueComparer.Compare(orderKeys[left][key], orderKeys[right][key]);

                        if (comparison != 0)
                        {
                            return orderBy[key].Item2 ? -comparison : comparison;
                        }
                    }

                    return left.CompareTo(right);
                }

                // Rows are peers when every ordering key compares equal. Without ORDER BY, all
                // rows of a partition are peers.
                bool SameOrderKeys(int left, int right)
                {
                    if (orderBy.Count == 0)
                    {
                        return true;
                    }

                    return Enumerable.Range(0, orderBy.Count).All(key => valueComparer.Compare(orderKeys[left][key], orderKeys[right][key]) == 0);
                }

                var partitions = new Dictionary<string, List<int>>(StringComparer.Ordinal);
                var partitionOrder = new List<string>();

                for (int index = 0; index < count; index++)
                {
                    if (!partitions.TryGetValue(partitionKeys[index], out var partition))
                    {
                        partitions[partitionKeys[index]] = partition = new List<int>();
                        partitionOrder.Add(partitionKeys[index]);
                    }

                    partition.Add(index);
                }

                foreach (string partitionKey in partitionOrder)
                {
                    // The partition's index list is copied before sorting, so the grouping
                    // dictionary itself is left unsorted.
                    var members = partitions[partitionKey].ToList();

                    if (orderBy.Count > 0)
                    {
                        members.Sort(CompareRows);
                    }

                    int size = members.Count;
                    var peerEnd = new int[size];

                    // Filled back to front, so each position points at its last peer. Keys [5,5,7]
                    // give peerEnd [1,1,2].
                    for (int position = size - 1; position >= 0; position--)
                    {
                        peerEnd[position] = position + 1 < size && SameOrderKeys(members[position], members[position + 1])
                            ? peerEnd[position + 1]
                            : position;
                    }

                    int rank = 0;
                    int denseRank = 0;

                    for (int position = 0; position < size; position++)
                    {
                        int row = members[position];

                        // Rank jumps to the 1-based position at each new peer group, while
                        // denseRank just increments. Keys 5,5,7 give ranks 1,1,3 and dense ranks
                        // 1,1,2.
                        if (!(position > 0 && SameOrderKeys(members[position - 1], row)))
                        {
                            rank = position + 1;
                            denseRank++;
                        }

                        // The frame is the whole partition when there is no ORDER BY or the frame
                        // is unbounded. Otherwise it runs from the partition start through the
                        // current row's last peer, so for keys 5,5,7 position 0 covers positions 0
                        // and 1.
                        int frameEnd = orderBy.Count == 0 || unboundedFrame ? size - 1 : peerEnd[position];

                        switch (functionName)
                        {
                            case "row_number":
                                // Numbering follows sorted position, so peers still get distinct
                                // numbers ordered by original index.
                                results[row] = (decimal)(position + 1);
                                break;

                            case "rank":
                                results[row] = (decimal)rank;
                                break;

                            case "dense_rank":
                                results[row] = (decimal)denseRank;
                                break;

                            case "ntile":
                                // A non-decimal bucket count means 1, and (int) truncates. With
                                // five rows and two buckets, positions 0..4 compute 0*2/5+1 = 1
                                // through 8/5+1 = 2, giving buckets 1,1,1,2,2.
                                int buckets = argumentValues[row].Length != 0 && argumentValues[row][0] is decimal bucketValue
                                    ? (int)bucketValue
                                    : 1;
                                results[row] = (decimal)(position * buckets / Math.Max(1, size) + 1);
                                break;

                            case "lead":
                            case "lag":
                                int offset = argumentValues[row].Length > 1 && argumentValues[row][1] is decimal offsetValue
                                    ? (int)offsetValue
                                    : 1;
                                // Example: lag with offset 1 at position 0 targets -1, which is
                                // outside the partition, so it yields argument slot 2 if present
                                // and null otherwise.
                                int target = functionName == "lag" ? position - offset : position + offset;
                                results[row] = target >= 0 && target < size
                                    ? argumentValues[members[target]][0]
                                    : argumentValues[row].Length > 2 ? argumentValues[row][2] : null;
                                break;

                            case "first_value":
                                // Always takes the first sorted row of the partition, independent
                                // of the frame end.
                                results[row] = argumentValues[members[0]][0];
                                break;

                            case "last_value":
                                // With ORDER BY and a bounded frame this is the current row's last
                                // peer, not the partition's last row.
                                results[row] = argumentValues[members[frameEnd]][0];
                                break;

                            default:
                                // Collects non-null values from the partition start through
                                // frameEnd, each paired with the aggregate's own ordering keys.
                                // The aggregate then computes the result with this row's extra
                                // argument.
                                var frameValues = new List<(object, object[])>();

                                for (int member = 0; member <= frameEnd; member++)
                                {
                                    object frameValue = argumentValues[members[member]][0];

                                    if (frameValue != null)
                                    {
                                        frameValues.Add((frameValue, aggregateOrderKeys[members[member]]));
                                    }
                                }

                                if (aggregate == null)
                                {
                                    throw new DraritixSystemException(
                                        env.Context.Replica.Owner,
                                        env.Context.Replica.ExecutionOptions,
                                        "itgendmy054",
                                        "Missing aggregate of the window function.");
                                }

                                results[row] = aggregate.ComputeAggregate(frameValues, extraValues[row]);
                                break;
                        }
                    }
                }

                return results;
            }
        }
    }
}
