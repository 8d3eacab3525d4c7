using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Draritix.Basics;
using Draritix.Sql.V1.Debugging;
namespace Draritix.Data.Debugging
{
    /// <summary>
    /// Steps plain script statements as a flat schedule: the script is one unit with a frame on the chain,
    /// and each statement is a step point the debugger suspends at before it executes.
    /// </summary>
    public sealed class PSqlDebugScriptHost
    {
        /// <summary>
        /// A statement counts as procedural when it begins with declare, begin, or create [or
        /// replace] procedure/function, ignoring case.
        /// </summary>
        static readonly Regex psqlStart = new Regex(@"^\s*(declare|begin|create\s+(or\s+replace\s+)?(procedure|function))\b", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
        private readonly List<(string Text, int Line)> statements;
        private readonly PSqlDebugUnit unit;
        private PSqlDebugFrame frame;
        /// <param name="statements">The statements with the source line each one starts on.</param>
        /// <param name="isLocalStatement">True when a statement is handled locally; unset means all are script statements.</param>
        public PSqlDebugScriptHost(PSqlDebugSession session, string sourceName, IReadOnlyList<(string Text, int Line)> statements, Func<string, bool> isLocalStatement = null)
        {
            Session = session;
            SourceName = sourceName;
            this.statements = new List<(string Text, int Line)>(statements);
            // The script is one unit, and its step points are added in statement order, so index i
            // in BeforeStatement matches StepPoints[i].
            unit = new PSqlDebugUnit(PSqlDebugUnitKind.Script, sourceName, new PSqlStatementSource(sourceName, 1, 1, null, null), null);
            foreach ((string Text, int Line) statement in this.statements)
            {
                // Trailing whitespace is trimmed so a final newline does not push the end line one
                // line too far; for example, a statement starting on line 10 with two inner breaks
                // ends on line 12.
                int endLine = statement.Line + CountLineBreaks(statement.Text.TrimEnd());
                // Classification order is: the local predicate first, then an "@@" file include,
                // then procedural, then plain SQL.
                string kind = isLocalStatement != null && isLocalStatement(statement.Text)
                    ? "local"
                    : statement.Text.TrimStart()
                        .StartsWith("@@", StringComparison.Ordinal)
                        ? "file"
                        : psqlStart.IsMatch(statement.Text) ? "psql" : "sql";
                unit.AddScriptStepPoint(kind, statement.Line, endLine, statement.Text);
            }
        }
        public PSqlDebugSession Session { get; }
        public string SourceName { get; }
        public PSqlDebugUnit Unit => unit;
        public int Count => statements.Count;
        /// <summary>Declares the script as an executable unit and enters the frame the steps run under.</summary>
        public void Begin(GlobalState owner, ExecutionOptions executionOptions)
        {
            Session.EnsureUnitKnown(owner, unit);
            frame = PSqlDebugRuntime.EnterFrame(owner, executionOptions, unit, null);
            // An earlier count that is not zero is kept, so a count the session already holds is
            // not replaced.
            if (Session.StatementCount == 0)
            {
                Session.StatementCount = statements.Count;
            }
        }
        /// <summary>Announces a statement (its own source range) and suspends at its step point.</summary>
        public void BeforeStatement(GlobalState owner, ExecutionOptions executionOptions, int index)
        {
            // An index outside the range is ignored silently, and no suspension happens.
            if (index < 0 || index >= statements.Count)
            {
                return;
            }

            executionOptions.StatementSource = new PSqlStatementSource(SourceName, statements[index].Line, 1, null, null);
            // StatementNumber starts at 1, while the index starts at 0.
            Session.StatementNumber = index + 1;
            PSqlDebugRuntime.OnStep(owner, executionOptions, new SqlExecutionStep(owner, executionOptions), unit.StepPoints[index], null);
        }
        /// <summary>Leaves the script's frame.</summary>
        public void End(GlobalState owner)
        {
            // Begin must have run first, because the frame entered there is the one left here.
            PSqlDebugRuntime.LeaveFrame(owner, frame);
            frame = null;
        }
        static int CountLineBreaks(string text)
        {
            int result = 0;
            foreach (char character in text)
            {
                if (character == '\n')
                {
                    result++;
                }
            }

            return result;
        }
    }
}
