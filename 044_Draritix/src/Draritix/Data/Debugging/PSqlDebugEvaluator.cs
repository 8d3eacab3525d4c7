using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

using Draritix.Basics;
using Draritix.Sql;
using Draritix.Sql.V1;
using Draritix.Sql.V1.Debugging;

namespace Draritix.Data.Debugging
{
    /// <summary>
    /// Evaluates a PSQL expression within a <see cref="PSqlDebugFrame"/>, with the variables of
    /// the step point in scope.
    /// </summary>
    /// <remarks>
    /// An expression is performed as a <b>SELECT</b> with the variables of the step point bound
    /// from the row buffer of the frame, grouped per alias into inline tables.
    /// </remarks>
    internal static class PSqlDebugEvaluator
    {
        private const string LocalsAlias = "dbg_locals";

        /// <summary>
        /// Names matching this pattern go into the SQL bare; all others are quoted by
        /// QuoteIdentifier.
        /// </summary>
        private static readonly Regex simpleIdentifier
            = new Regex(@"^[A-Za-z_][A-Za-z0-9_$#]*$", RegexOptions.Compiled | RegexOptions.CultureInvariant);

        /// <summary>
        /// Performs the <paramref name="expression"/> in the scope of the
        /// <paramref name="stepPoint"/> in the <paramref name="frame"/>, with the row buffer of the
        /// frame.
        /// </summary>
        internal static object Evaluate(
            GlobalState      owner,
            PSqlDebugFrame   frame,
            PSqlStepPoint    stepPoint,
            SqlExecutionStep sqlExecutionStep,
            string           expression)
        {
            // The expression is wrapped in brackets so that an operator in it cannot bind to the
            // alias "value" or to text around it.
            ResultSet result = Run(owner, frame, stepPoint, sqlExecutionStep, "(" + expression + ") value");

            // Anything other than exactly one row, including no result, gives null rather than an
            // error.
            return result == null || result.Data.Count != 1 ? null : result.Data[0][0];
        }

        /// <summary>
        /// Performs the <paramref name="condition"/> in the scope of the
        /// <paramref name="stepPoint"/> in the <paramref name="frame"/>, with the row buffer of the
        /// frame, as a true or false condition.
        /// </summary>
        internal static bool EvaluateCondition(
            GlobalState      owner,
            PSqlDebugFrame   frame,
            PSqlStepPoint    stepPoint,
            SqlExecutionStep sqlExecutionStep,
            string           condition)
        {
            // The condition is turned into 1 or 0 in SQL, so a condition that is NULL counts as
            // false.
            ResultSet result = Run(owner, frame, stepPoint, sqlExecutionStep, "case when (" + condition + ") then 1 else 0 end value");

            return result != null
                && result.Data.Count == 1
                && Convert.ToInt32(result.Data[0][0], CultureInfo.InvariantCulture) == 1;
        }

        /// <summary>
        /// Expands the <paramref name="message"/>: every expression within braces is replaced by
        /// its value, in the scope of the <paramref name="stepPoint"/> in the
        /// <paramref name="frame"/> with the row buffer of the frame. A defective expression leaves
        /// its error behind instead of breaking the run.
        /// </summary>
        internal static string FormatMessage(
            GlobalState      owner,
            PSqlDebugFrame   frame,
            PSqlStepPoint    stepPoint,
            SqlExecutionStep sqlExecutionStep,
            string           message)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder(message.Length + 32);

            int position = 0;

            while (position < message.Length)
            {
                // Placeholders do not nest: the first closing brace after an opening one ends it,
                // so "{a{b}" evaluates "a{b".
                int opening = message.IndexOf('{', position);

                if (opening < 0)
                {
                    sb.Append(message, position, message.Length - position);
                    break;
                }

                int closing = message.IndexOf('}', opening + 1);

                // An opening brace without a closing one is copied as it stands, together with the
                // rest of the message.
                if (closing < 0)
                {
                    sb.Append(message, position, message.Length - position);
                    break;
                }

                sb.Append(message, position, opening - position);

                string expression = message.Substring(opening + 1, closing - opening - 1);

                try
                {
                    sb.Append(PSqlDebugValueFormatter.FormatPlain(
                                  Evaluate(owner, frame, stepPoint, sqlExecutionStep, expression)));
                }
                catch (Exception exception)
                {
                    // A failing placeholder is kept in braces with its error, so one bad
                    // expression does not spoil the rest of the message.
                    sb.Append('{').Append(expression).Append(": ").Append(exception.Message).Append('}');
                }

                position = closing + 1;
            }

            return sb.ToString();
        }

        /// <summary>
        /// Performs the <paramref name="statement"/> as it is on the provider manager of the unit
        /// of the <paramref name="stepPoint"/>, without binding the variables of the frame.
        /// </summary>
        internal static ResultSet RunStatement(GlobalState owner, PSqlDebugFrame frame, PSqlStepPoint stepPoint, SqlExecutionStep sqlExecutionStep, string statement)
        {
            IProviderManager manager = stepPoint.Unit.Manager;

            if (manager == null)
            {
                throw new DraritixSystemException(owner, frame.ExecutionOptions, "itgendbg002",
                    $"The unit '{stepPoint.Unit.Name}' has no provider manager to evaluate with.");
            }

            // The options are cloned and the debug context cleared so that the evaluation does not
            // itself stop at breakpoints of the frame being inspected.
            ExecutionOptions executionOptions = frame.ExecutionOptions.Clone(owner, frame.ExecutionOptions, nameof(RunStatement));

            executionOptions.PSqlDebugContext = null;
            executionOptions.StatementSource  = null;

            return PSqlParser.PassthroughSqlActionTable(
                owner,
                executionOptions,
                sqlExecutionStep,
                manager,
                statement,
                SparseArray.CreateWithPooling(owner, executionOptions, 0, null),
                null,
                null);
        }

        /// <summary>
        /// Quotes inside a quoted name are doubled: my"x becomes "my""x".
        /// </summary>
        private static string QuoteIdentifier(string name)
            => simpleIdentifier.IsMatch(name) ? name : "\"" + name.Replace("\"", "\"\"") + "\"";

        private static ResultSet Run(
            GlobalState      owner,
            PSqlDebugFrame   frame,
            PSqlStepPoint    stepPoint,
            SqlExecutionStep sqlExecutionStep,
            string           selectList)
        {
            IProviderManager manager = stepPoint.Unit.Manager;
            ISparseArray     row     = frame.Row;

            if (manager == null)
            {
                throw new DraritixSystemException(owner, frame.ExecutionOptions, "itgendbg002",
                    $"The unit '{stepPoint.Unit.Name}' has no provider manager to evaluate with.");
            }

            List<PSqlVariable> bindable = new List<PSqlVariable>();
            HashSet<string>    names    = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            if (row != null)
            {
                foreach (PSqlVariable variable in stepPoint.Variables)
                {
                    // Only the first variable of each qualified name is bound, compared without
                    // case, and only when its index lies within the row buffer.
                    if (names.Add(variable.QualifiedName) && variable.Index < row.Length)
                    {
                        bindable.Add(variable);
                    }
                }
            }

            System.Text.StringBuilder sql = new System.Text.StringBuilder("select ");
            sql.Append(selectList);

            List<PSqlBindVariableDeclaration> bindings = new List<PSqlBindVariableDeclaration>();

            if (bindable.Count > 0)
            {
                sql.Append(" from ");

                bool first = true;

                // One inline table per alias, joined on 1 = 1; variables without an alias go into
                // the locals table.
                foreach (IGrouping<string, PSqlVariable> ownership
                    in bindable.GroupBy((v) => v.Alias ?? string.Empty, StringComparer.OrdinalIgnoreCase))
                {
                    if (!first)
                    {
                        sql.Append(" join ");
                    }

                    sql.Append("( select ");

                    bool firstColumn = true;

                    foreach (PSqlVariable variable in ownership)
                    {
                        // Bind variables are numbered in the order they are added, from 1, so :N
                        // here must match entry N of bindings.
                        bindings.Add(new PSqlBindVariableDeclaration(variable.FieldDefinition, PSqlBindVariableDirection.In));

                        if (!firstColumn) sql.Append(", ");

                        firstColumn = false;

                        sql.Append(':').Append(bindings.Count).Append(' ').Append(QuoteIdentifier(variable.Name));
                    }

                    // Variables without an alias are gathered under dbg_locals, whose name must
                    // not clash with an alias of the unit.
                    sql.Append(" ) ")
                       .Append(ownership.Key.Length == 0 ? LocalsAlias : QuoteIdentifier(ownership.Key));

                    if (!first)
                    {
                        // The joined tables hold one row each, so joining on 1 = 1 still gives one
                        // row for the outer select.
                        sql.Append(" on 1 = 1");
                    }

                    first = false;
                }
            }

            ExecutionOptions executionOptions = frame.ExecutionOptions.Clone(owner, frame.ExecutionOptions, nameof(Run));

            executionOptions.PSqlDebugContext = null;
            executionOptions.StatementSource  = null;

            // With no variables a pooled empty row is passed, and no binding array at all rather
            // than an empty one.
            return PSqlParser.PassthroughSqlActionTable(
                owner,
                executionOptions,
                sqlExecutionStep,
                manager,
                sql.ToString(),
                row ?? SparseArray.CreateWithPooling(owner, executionOptions, 0, null),
                null,
                bindings.Count == 0 ? null : bindings.ToArray());
        }
    }
}
