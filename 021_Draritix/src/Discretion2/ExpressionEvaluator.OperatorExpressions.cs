/*
 * Evaluates the operator nodes of a parsed SQL-style expression tree against an Environment2 and
 * returns boxed results, with null standing for unknown. Each node composes a structural key from
 * its children's keys through BuildKey, reports its sub-expressions through GetChildren, and
 * evaluates children through EvaluateChecked before combining their values. Column references
 * resolve against the environment's resolvers and cache each lookup per environment, walking to
 * parent environments when a name is not bound locally. Aggregates run only when the environment
 * carries row sets: they switch the current row to each tuple in turn and restore the saved row
 * state afterwards. Comparisons go through the shared CompareValues helper, and text output goes
 * through FormatValue.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;
using Draritix.Data.Providers.Dummy;

using JetBrains.Annotations;
namespace Discretion2;

#pragma warning disable CS8632

internal sealed partial class ExpressionEvaluator
{
    /// <summary>
    /// A reference to a column.
    /// </summary>
    private sealed partial class ColumnReference : Expression2
    {
        /// <summary>
        /// Finds the binding of the column in the environment.
        /// </summary>
        internal new ColumnBinding? EvaluateChecked(Environment2 env)
        {
            // The cache also holds null results, so a column that failed to resolve in this
            // environment is not searched again.
            if (env.Bindings.TryGetValue(this, out var cached)) return cached;

            ColumnBinding? binding = null;

            // The loop stops at the first resolver that yields a binding, so if two tables share a
            // column name, the earlier resolver wins.
            for (var index = 0; index < env.Resolvers.Length && binding == null; index++)
            {
                // An unqualified reference tries every resolver; a qualified one only tries
                // resolvers whose table schema equals the alias, ignoring case.
                if (tableAlias == null || string.Equals(tableAlias, env.Resolvers[index].Table.Schema, StringComparison.OrdinalIgnoreCase))
                {
                    var name = env.Resolvers[index].ResolveColumn(ColumnName);

                    if (name != null)
                    {
                        // Index records which resolver matched, and it later selects the row slot
                        // in env.CurrentRow. The MAT_ and CIG_ prefixes mark bindings that fall
                        // back to env.LookupValue when the row value is null.
                        binding = new ColumnBinding
                        {
                            Index = index,
                            Name = name,
                            Position = env.Resolvers[index].FindIndex(name),
                            IsOuter = name.StartsWith("MAT_", StringComparison.OrdinalIgnoreCase),
                            IsKey = name.StartsWith("CIG_", StringComparison.OrdinalIgnoreCase)
                        };
                    }
                }
            }

            // The result is stored even when it is null, which is what makes the negative-cache
            // check above work.
            env.Bindings[this] = binding;

            return binding;
        }

        internal bool HasBinding(Environment2 env) =>
            EvaluateChecked(env) != null;

        /// <summary>
        /// Searches this environment first and then each Parent in turn, and reads the value from
        /// whichever environment bound the column.
        /// </summary>
        internal override object? Evaluate(Environment2 env)
        {
            var outer = false;

            for (var current = env; current != null; current = current.Parent)
            {
                var binding = EvaluateChecked(current);

                if (binding != null)
                {
                    // The Version of the starting environment's Options is incremented only when
                    // the binding came from an enclosing environment, not from the first one
                    // searched.
                    if (outer) env.Options.Version++;

                    return EvaluateBinding(current, binding);
                }

                outer = true;
            }

            // These pseudo-columns apply only when no environment in the chain bound the name and
            // there is no alias.
            if (tableAlias == null)
            {
                // The depth is converted to decimal because decimal is the numeric type the
                // arithmetic and unary operators act on.
                if (string.Equals(ColumnName, "level", StringComparison.OrdinalIgnoreCase) && env.CurrentPath != null)
                    return (decimal)env.CurrentPath.Depth;

                if (string.Equals(ColumnName, "rownum", StringComparison.OrdinalIgnoreCase)) return env.Total;
            }

            // If the alias names a known table with column names but the column itself is missing,
            // the result is null instead of an error.
            if (tableAlias != null && env.Resolvers.Any(MatchesAlias)) return null;

            // Example message for alias t and column x: Column 't.x' is not known.
            throw new EvaluationException("Column '" + (tableAlias == null ? string.Empty : tableAlias + ".") + ColumnName + "' is not known.");
        }

        /// <summary>
        /// Reads the column value from the row slot of the resolver that matched. A null value is
        /// replaced by a lookup only for MAT_ and CIG_ names.
        /// </summary>
        private static object? EvaluateBinding(Environment2 env, ColumnBinding binding)
        {
            var row = env.CurrentRow[binding.Index];

            // A missing row in that slot gives null, without any fallback lookup.
            if (row == null) return null;

            var value = row.GetValueAt(binding.Position, binding.Name);

            if (value != null) return value;

            if (binding.IsOuter)
            {
                // Substring(4) strips the four-character prefix. For MAT_CODE, the suffix is CODE,
                // and the lookup key becomes mat.code.
                var suffix = binding.Name.Substring(4);

                // Only the suffix gbr_naam, in any case, goes to ResolveUserName; every other
                // suffix goes to env.LookupValue.
                if (!suffix.Equals("gbr_naam", StringComparison.OrdinalIgnoreCase))
                    return env.LookupValue("mat." + suffix.ToLowerInvariant());

                return ResolveUserName(env);
            }

            // Same scheme as above with the cig. prefix: CIG_ABC becomes the lookup key cig.abc.
            if (binding.IsKey) return env.LookupValue("cig." + binding.Name.Substring(4).ToLowerInvariant());

            return null;
        }

        /// <summary>
        /// Returns the gbr_naam text of the first bubs_gebruikers_v row whose gbr_id equals the
        /// context's UserId, or null if no row matches.
        /// </summary>
        internal static object? ResolveUserName(Environment2 env) =>
            env.Context.Rows("bubs_gebruikers_v")
                .Where((DummyReplicaRow row) => row.Number("gbr_id") == env.Context.UserId)
                .Select((DummyReplicaRow row) => row.Text("gbr_naam"))
                .FirstOrDefault();

        /// <summary>
        /// Used only for the error path above: a schema match on a definition that has column names
        /// means the table exists.
        /// </summary>
        private bool MatchesAlias(ColumnDefinition definition) =>
            definition.HasColumnNames && string.Equals(definition.Table.Schema, tableAlias, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// A unary operator.
    /// </summary>
    private sealed class UnaryExpression : Expression2
    {
        private readonly string operation;

        private readonly Expression2 argument;

        /// <summary>
        /// For an operation.
        /// </summary>
        internal UnaryExpression(string operation, Expression2 argument)
        {
            this.operation = operation;
            this.argument = argument;
        }

        /// <summary>
        /// The argument.
        /// </summary>
        internal Expression2 Operand =>
            argument;

        /// <summary>
        /// The key wraps the argument's key, so -x gives -(x) and keys built from the same operator
        /// and argument are identical.
        /// </summary>
        protected override string BuildKey() =>
            operation + "(" + argument.Key + ")";

        internal override IEnumerable<Expression2> GetChildren() =>
            new[] { argument };

        /// <summary>
        /// A not or - applied to a value of the wrong type gives null instead of throwing; only an
        /// unknown operator throws.
        /// </summary>
        internal override object? Evaluate(Environment2 env)
        {
            var v = argument.EvaluateChecked(env);

            // isnull and isnotnull always return a bool, even for a null argument, while not and -
            // propagate null.
            return operation switch
            {
                "not" => v is bool ? !(bool)v : null,
                "-"   => v is decimal ? -(decimal)v : null,
                "isnull" => v == null,
                "isnotnull" => v != null,
                _     => throw new EvaluationException(operation)
            };
        }
    }

    /// <summary>
    /// A binary operator.
    /// </summary>
    private sealed class BinaryExpression : Expression2
    {
        private readonly string operatorSymbol;

        private readonly Expression2 left;

        private readonly Expression2 right;

        private readonly string? escapeChar;

        /// <summary>
        /// For the left and right-handside nodes.
        /// </summary>
        internal BinaryExpression(string operation, Expression2 left, Expression2 right, string? escape = null)
        {
            operatorSymbol = operation;
            this.left = left;
            this.right = right;
            escapeChar = escape;
        }

        /// <summary>
        /// Checks the 'and' operation.
        /// </summary>
        internal bool IsAnd =>
            operatorSymbol == "and";

        /// <summary>
        /// Checks the equals operation.
        /// </summary>
        internal bool IsEquals =>
            operatorSymbol == "=";

        /// <summary>
        /// Left.
        /// </summary>
        internal Expression2 Left =>
            left;

        /// <summary>
        /// Right.
        /// </summary>
        internal Expression2 Right =>
            right;

        protected override string BuildKey() =>
            "(" + left.Key + " " + operatorSymbol + " " + right.Key + ")";

        internal override IEnumerable<Expression2> GetChildren() =>
            new[] { left, right };

        /// <summary>
        /// Evaluates the left side first. For and/or the right side is evaluated only when the left
        /// value does not already decide the result.
        /// </summary>
        internal override object? Evaluate(Environment2 env)
        {
            var l = left.EvaluateChecked(env);

            // Three-valued and: false on either side gives false, true on both gives true, and
            // anything else gives null. Example: null and false gives false, while true and null
            // gives null.
            if (operatorSymbol == "and")
            {
                if (l is bool && !(bool)l) return boxedFalse;

                var r = right.EvaluateChecked(env);
                if (r is bool && !(bool)r) return boxedFalse;

                return (l is bool && (bool)l) && (r is bool && (bool)r) ? boxedTrue : null;
            }

            // Three-valued or, mirroring and: true on either side wins, false is returned only
            // when both sides are false, and otherwise the result is null.
            if (operatorSymbol == "or")
            {
                if (l is bool && (bool)l) return boxedTrue;

                var r = right.EvaluateChecked(env);
                if (r is bool && (bool)r) return boxedTrue;

                return (l is bool && !(bool)l) && (r is bool && !(bool)r) ? boxedFalse : null;
            }

            // Every other operator needs both operands, so the right side is always evaluated from
            // here on.
            var r2 = right.EvaluateChecked(env);
            switch (operatorSymbol)
            {
                case "||":
                    // Concatenation formats each side as text through FormatValue.
                    return FormatValue(l) + FormatValue(r2);

                case "+":
                case "-":
                case "*":
                case "/":
                {
                    // Date plus or minus a decimal day count is handled before plain number
                    // arithmetic, and the sign of the days is flipped for minus.
                    if (l is DateTime date && r2 is decimal days && (operatorSymbol == "+" || operatorSymbol == "-"))
                        return AddDaysClamped(date, (double)(operatorSymbol == "+" ? days : -days));

                    // Subtracting two dates gives the difference in days as a decimal. For
                    // example, a gap of 36 hours gives 1.5.
                    if (l is DateTime v3 && r2 is DateTime v4 && operatorSymbol == "-")
                    {
                        var ts = v3 - v4;

                        return (decimal)ts.TotalDays;
                    }

                    if (l is decimal v1 && r2 is decimal v2)
                    {
                        // Division by zero gives null instead of throwing. Any other pairing of
                        // types falls through to the null below.
                        return operatorSymbol switch
                        {
                            "+" => v1 + v2,
                            "-" => v1 - v2,
                            "*" => v1 * v2,
                            _   => v2 != 0m ? v1 / v2 : (object?)null
                        };
                    }

                    return null;
                }

                // This guarded case must come before the plain like case so that a null pattern or
                // a null value gives null.
                case "like" when l == null || r2 == null:
                    return null;

                case "like":
                    return BoxBoolean(LikeMatch(FormatValue(l), FormatValue(r2), escapeChar));

                default:
                {
                    // CompareValues returns a nullable sign. A null result means the values cannot
                    // be compared, and the comparison then gives null.
                    var c = CompareValues(l, r2);

                    if (!c.HasValue) return null;

                    // Both spellings of not-equal are accepted. An operator that reaches this
                    // point without matching any case throws, with the operator as the message.
                    return BoxBoolean(operatorSymbol switch
                    {
                        "="            => c.Value == 0,
                        "<>" or "!="   => c.Value != 0,
                        "<"            => c.Value < 0,
                        ">"            => c.Value > 0,
                        "<="           => c.Value <= 0,
                        ">="           => c.Value >= 0,
                        _              => throw new EvaluationException(operatorSymbol)
                    });
                }
            }
        }
    }

    /// <summary>
    /// An in (a, b, ...) operator.
    /// </summary>
    private sealed class InExpression : Expression2
    {
        private readonly Expression2 operand;

        private readonly List<Expression2> items;

        private readonly bool negated;

        /// <summary>
        /// For the left and right-handside nodes.
        /// </summary>
        internal InExpression(Expression2 main, List<Expression2> items, bool not)
        {
            operand = main;
            this.items = items;
            negated = not;
        }

        /// <summary>
        /// Builds keys such as x in (a,b) or x not in (a,b) from the child keys, in list order.
        /// </summary>
        protected override string BuildKey() =>
            operand.Key + (negated ? " not in (" : " in (") + string.Join(
                ",",
                items.Select(
                        item =>
                            item.Key
                    )
                .ToList()
            ) + ")";

        internal override IEnumerable<Expression2> GetChildren() =>
            new[] { operand }.Concat(items);

        internal override object? Evaluate(Environment2 env)
        {
            var v = operand.EvaluateChecked(env);
            // A null operand gives null before any list item is evaluated.
            if (v == null) return null;

            // Any stops at the first match. A null comparison result is not equal to 0, so an item
            // that cannot be compared never counts as a match.
            var found = items.Any(item => CompareValues(v, item.EvaluateChecked(env)) == 0);

            // Unlike BinaryExpression, this returns a bool directly and does not go through the
            // boxed constants.
            return negated ? !found : found;
        }
    }

    /// <summary>
    /// A between a and b operator.
    /// </summary>
    private sealed class BetweenExpression : Expression2
    {
        private readonly Expression2 operand;

        private readonly Expression2 lower;

        private readonly Expression2 upper;

        /// <summary>
        /// For the left and right-handside nodes.
        /// </summary>
        internal BetweenExpression(Expression2 main, Expression2 left, Expression2 right)
        {
            operand = main;
            lower = left;
            this.upper = right;
        }

        protected override string BuildKey() =>
            operand.Key + " between " + lower.Key + " and " + this.upper.Key;

        internal override IEnumerable<Expression2> GetChildren() =>
            new[] { operand, lower, this.upper };

        /// <summary>
        /// Both bounds are inclusive: with operand 5, lower 1 and upper 5, the comparisons give a
        /// positive value and 0, so the result is true.
        /// </summary>
        internal override object? Evaluate(Environment2 env)
        {
            var m = operand.EvaluateChecked(env);

            var l = CompareValues(m, lower.EvaluateChecked(env));
            var r = CompareValues(m, this.upper.EvaluateChecked(env));

            // If either comparison is null, for example because the operand is null, the result is
            // null and not false.
            if (!l.HasValue || !r.HasValue) return null;

            return l >= 0 && r <= 0;
        }
    }

    /// <summary>
    /// A case expression. With an operand, each when value is compared with it for equality;
    /// without one, each when condition must evaluate to true. The first clause that matches
    /// decides the result.
    /// </summary>
    private sealed class CaseExpression : Expression2
    {
        /// <summary>
        /// Clauses are checked in list order. Each pair holds a when expression c and its result r.
        /// </summary>
        internal readonly List<(Expression2 c, Expression2 r)> whenClauses = new();

        internal Expression2? operand;

        internal Expression2? elseResult;

        protected override string BuildKey() =>
            "case " + operand?.Key + string.Concat(whenClauses.Select(x => " when " + x.c.Key + " then " + x.r.Key)) + " else " +
            elseResult?.Key + " end";

        internal override IEnumerable<Expression2> GetChildren() =>
            new[] { operand, elseResult }.WhereNotNull().Concat(whenClauses.SelectMany(x => new[] { x.c, x.r }));

        internal override object? Evaluate(Environment2 env)
        {
            // The operand is evaluated once, before the clauses, and its value is reused for every
            // comparison.
            var left = operand?.EvaluateChecked(env);

            foreach (var (c, r) in whenClauses)
            {
                var value = c.EvaluateChecked(env);

                // A comparison that gives null, such as one involving a null operand, does not
                // match, so evaluation moves on to the next clause.
                var match = operand != null ? CompareValues(left!, value) == 0 : value is bool && (bool)value;

                if (match) return r.EvaluateChecked(env);
            }

            // With no matching clause and no else branch, the result is null.
            return elseResult?.EvaluateChecked(env);
        }
    }

    /// <summary>
    /// An aggregate operator.
    /// </summary>
    private sealed class AggregateExpression : Expression2
    {
        private readonly string name;

        private readonly Expression2? argument;

        private readonly bool distinct;

        private readonly List<Expression2> extraArguments;

        private readonly List<(Expression2 c, bool d)> orderKeys2;

        /// <summary>
        /// For the aggregate function and its argument.
        /// </summary>
        internal AggregateExpression(string operation, [CanBeNull] Expression2 left, bool distinct, List<Expression2>? extra = null,
            List<(Expression2, bool)>? order = null)
        {
            name = operation;
            argument = left;
            this.distinct = distinct;
            extraArguments = extra ?? new List<Expression2>();
            orderKeys2 = order ?? new List<(Expression2 c, bool d)>();
        }

        internal string Name =>
            name;

        [CanBeNull]
        internal Expression2 Argument =>
            argument;

        internal bool Distinct =>
            distinct;

        internal List<Expression2> ExtraArguments =>
            extraArguments;

        internal List<(Expression2 c, bool d)> OrderKeys =>
            orderKeys2;

        protected override string BuildKey() =>
            name + (distinct ? "(distinct " : "(") + argument?.Key + string.Concat(extraArguments.Select(item => "," + item.Key)) +
            string.Concat(orderKeys2.Select(x => " order " + x.c.Key + x.d)) + ")";

        /// <summary>
        /// Aggregates need the grouped tuples in env.RowSets; outside a group they throw.
        /// </summary>
        internal override object? Evaluate(Environment2 env)
        {
            if (env.RowSets == null) throw new EvaluationException("An aggregate outside a group.");

            return EvaluateGroup(env, env.RowSets);
        }

        /// <summary>
        /// Evaluates the argument once per tuple and then folds the collected values. CurrentRow
        /// and ExcludedKeys are saved first and restored in the finally block, so the caller's row
        /// state survives an exception.
        /// </summary>
        internal object? EvaluateGroup(Environment2 env, List<RowSource[]> tuples)
        {
            var r = env.CurrentRow;
            var d = env.ExcludedKeys;

            var values = new List<(object? v, object?[] order)>(tuples.Count);
            object? separator = null;

            // ExcludedKeys is cleared while the tuples are evaluated and put back afterwards.
            env.ExcludedKeys = null;

            try
            {
                foreach (var tuple in tuples)
                {
                    // SetTuple makes the tuple the current row, so column references in the
                    // argument read that tuple's values.
                    env.SetTuple(tuple);

                    // With no argument, each tuple adds the constant one, so count with no
                    // argument counts every tuple.
                    if (argument == null)
                    {
                        values.Add((boxedOne, Array.Empty<object>()));
                    }
                    else
                    {
                        var v = argument.EvaluateChecked(env);
                        // Null argument values are skipped, so count(x) counts only non-null
                        // values. Order-key values are captured for each kept value.
                        if (v != null) values.Add((v, GetOrderValues(env)));
                    }

                    // The separator comes from the first extra argument. It is re-evaluated on
                    // each tuple only while it is still null.
                    if (separator == null && extraArguments.Count > 0) separator = extraArguments[0].EvaluateChecked(env);
                }
            }
            finally
            {
                env.CurrentRow = r;
                env.ExcludedKeys = d;
            }

            // ComputeAggregate receives only the collected values, so it can run without an
            // environment.
            return ComputeAggregate(values, separator);
        }

        private object?[] GetOrderValues(Environment2 env)
        {
            if (orderKeys2.Count == 0) return Array.Empty<object>();

            var result = new object?[orderKeys2.Count];

            for (var i = 0; i < result.Length; i++) result[i] = orderKeys2[i].c.EvaluateChecked(env);

            return result;
        }

        internal object? ComputeAggregate(List<(object? v, object?[] order)> values, object? separator)
        {
            // Distinct compares values by their FormatValue text using ordinal comparison and
            // keeps the first occurrence, including that occurrence's order keys.
            if (distinct)
                values = values.GroupBy(static x => FormatValue(x.v), StringComparer.Ordinal).Select(static x => x.First())
                    .ToList();

            switch (name)
            {
                // Count is the only aggregate that returns 0 instead of null for an empty input.
                case "count":
                    return (decimal)values.Count;

                case "sum":
                    if (values.Count == 0) return null;

                    // Values that are not decimal add 0 to the sum.
                    return values.Sum(static
                            x => x.v is decimal d ? d : 0m
                    );

                case "avg":
                    if (values.Count == 0) return null;

                    // Values that are not decimal count as 0 but are still included in the
                    // divisor: values 2 and 'x' give an average of 1.
                    return values.Average(static
                            x => x.v is decimal d ? d : 0m
                    );

                case "min":
                    if (values.Count == 0) return null;

                    // Aggregate without a seed starts from the first value. A tie keeps the
                    // earlier value, and because a null comparison is not <= 0, an incomparable
                    // pair takes the later value.
                    return values.Select(static x => x.v).Aggregate(static (current, v) =>
                        CompareValues(current, v) <= 0 ? current : v
                    );

                case "max":
                    if (values.Count == 0) return null;

                    return values.Select(static x => x.v).Aggregate(static (current, v) =>
                        CompareValues(current, v) >= 0 ? current : v
                    );

                // Joins the formatted values, sorted by the order keys when there are any, and
                // otherwise in tuple order.
                case "listagg":
                    if (values.Count == 0) return null;

                    IEnumerable<(object? v, object?[] order)> sorted = values;

                    // Builds an OrderBy or OrderByDescending for the first key and a ThenBy or
                    // ThenByDescending for each later key. A d flag of true means descending.
                    if (orderKeys2.Count > 0)
                    {
                        IOrderedEnumerable<(object? v, object?[] order)>? ordered = null;

                        for (var i = 0; i < orderKeys2.Count; i++)
                        {
                            // Copies the loop variable so that each key selector keeps its own
                            // index and does not read the final value of i when the sort is
                            // enumerated.
                            var index = i;

                            ordered = ordered == null
                                ? orderKeys2[i].d
                                    ? values.OrderByDescending(x => x.order[index], valueComparer)
                                    : values.OrderBy(x => x.order[index], valueComparer)
                                : orderKeys2[i].d
                                    ? ordered.ThenByDescending(x => x.order[index], valueComparer)
                                    : ordered.ThenBy(x => x.order[index], valueComparer);
                        }

                        sorted = ordered ?? sorted;
                    }

                    // A null separator joins the values with nothing between them.
                    return string.Join(separator == null ? string.Empty : FormatValue(separator), sorted.Select(static x => FormatValue(x.v)));

                // An aggregate name not listed above throws, with the name as the message.
                default:
                    throw new EvaluationException(name);
            }
        }
    }

    private sealed partial class FunctionCall : Expression2
    {
        /// <summary>
        /// The set matches names ignoring case. The static constructor adds the emulated catalog's
        /// names after this initializer has run.
        /// </summary>
        internal static readonly HashSet<string> knownFunctions =
            new(StringComparer.OrdinalIgnoreCase)
            {
                "coalesce",
                "nvl",
                "nvl2",
                "upper",
                "lower",
                "trim",
                "ltrim",
                "rtrim",
                "substr",
                "length",
                "to_char",
                "to_number",
                "concat",
                "replace",
                "instr",
                "round",
                "trunc",
                "abs",
                "greatest",
                "least",
                "decode",
                "nullif",
                "sys_context",
                "sysdate",
                "user",
                "lpad",
                "rpad",
                "to_date",
                "add_months",
                "floor",
                "ceil",
                "regexp_like",
                "to_clob",
                "mod",
                "sign",
                "power",
                "urifactory.escapeuri",
                "fenladex_url.escape_cached",
                "bubs#vertalingen.translate_keys",
                "bubs#vertalingen.get_translation",
                "bubs_session.get_session_user_id",
                "bubs_session.get_session_user_login",
                "bubs_session.get_session_user_name",
                "bubs_session.get_session_language",
                "bubs_session.get_point_in_time_not_null",
                "bubs#gebruikers.has_user_function_flag",
                "bubs#profiel_opties_p.get_value_vc",
                "bubs#profiel_opties.get_value",
                "bubs#profiel_opties.get_value_vc",
                "fenladex#translations.translate_keys",
                "extract",
                "last_day",
                "months_between",
                "initcap",
                "chr",
                "translate",
                "regexp_instr",
                "regexp_substr",
                "regexp_replace",
                "dbms_random.value",
                "systimestamp",
                "current_date",
                "current_timestamp"
            };

        private readonly string functionName;

        private readonly List<Expression2> arguments;

        internal FunctionCall(string function, List<Expression2> arguments)
        {
            functionName = function;
            this.arguments = arguments;
        }

        internal List<Expression2> Arguments =>
            arguments;

        /// <summary>
        /// Runs after the field initializer, so the names from EmulatedCatalog are added to the
        /// built-in list.
        /// </summary>
        static FunctionCall()
        {
            knownFunctions.UnionWith(EmulatedCatalog.FunctionNames);
        }

        /// <summary>
        /// Checks the combined set first and then asks EmulatedCatalog directly.
        /// </summary>
        internal static bool IsKnownFunction(string name) =>
            knownFunctions.Contains(name) ||
            EmulatedCatalog.IsKnownFunction(name);

        protected override string BuildKey() =>
            functionName + "(" + string.Join(
                ",",
                arguments.Select(
                        item =>
                            item.Key
                    )
                .ToList()
            ) + ")";

        /// <summary>
        /// The switch matches exact spellings. For sysdate, user and dbms_random.value it reports
        /// no children instead of returning the argument list.
        /// </summary>
        internal override IEnumerable<Expression2>? GetChildren() =>
            functionName switch
            {
                "sysdate"         => null,
                "user"            => null,
                "dbms_random.value"  => null,
                _                 => arguments
            };
    }
}
