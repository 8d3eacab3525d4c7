using System;
using System.Collections.Generic;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Cloud.Shared.Runs
{
    /// <summary>
    /// Splits the text delivered by a module of Draritix Cloud into the statements which run separately.
    /// </summary>
    public static class CloudRunStatementSplitter
    {
        /// <summary>
        /// Number of consecutive line ends which separate two statements of an editor.
        /// </summary>
        public const int STATEMENT_SEPARATOR_LINE_ENDS = 2;

        /// <summary>
        /// Splits the text delivered by a module into its statements with their line numbers: at blank lines when
        /// <paramref name="split"/> is <b>true</b>, or one statement of the entire text when it is <b>false</b>.
        /// </summary>
        /// <param name="owner">Global state of the engine.</param>
        /// <param name="executionOptions">Options for execution of the request.</param>
        /// <param name="text">Text delivered by the module.</param>
        /// <param name="firstLineNumber">Line number in the editor of the first line of text.</param>
        /// <param name="split">Whether the text consists of statements which run separately (true) or is one statement (false).</param>
        /// <returns>The statement with the line number in the editor of its first line and the number of lines it spans.</returns>
        public static IReadOnlyList<(string, int, int)> Split(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string text,
            int firstLineNumber,
            bool split)
        {
            // The list is returned as is, so empty or all-blank text yields no statements rather
            // than one empty statement.
            var statements = new List<(string, int, int)>();

            if (String.IsNullOrWhiteSpace(text))
            {
                return statements;
            }

            // Editor lines count from 1; a zero or negative first line number is raised to 1 so no
            // statement starts before the first line.
            var startLineNumber = Math.Max(1, firstLineNumber);

            if (split)
            {
                foreach (var (statement, offsetLineNumber) in SqlUtility.SplitTextInSqlStatementsWithLineNumbers(text, STATEMENT_SEPARATOR_LINE_ENDS))
                {
                    // The offset from the splitter is added to the first line, so a statement at
                    // offset 4 of text starting on line 10 starts on line 14.
                    statements.Add((statement, startLineNumber + offsetLineNumber, CountLines(statement)));
                }
            }
            else
            {
                // Blank lines before the text are skipped so the start line points at the first
                // line holding text, as the editor shows it.
                var leadingBlankLines = CountLeadingBlankLines(text);

                // Leading and trailing blank lines are left out of the line count, but never below
                // 1; "\n\nselect 1\n" from line 1 starts on line 3 and spans 1 line.
                statements.Add(
                    (text,
                     startLineNumber + leadingBlankLines,
                     Math.Max(1, CountLines(text) - leadingBlankLines - CountTrailingBlankLines(text))));
            }

            return statements;
        }

        /// <summary>
        /// Number of lines a text spans in an editor.
        /// </summary>
        public static int CountLines(
            string text)
        {
            // A text with no line end still spans one line, so the count is the line ends plus 1;
            // "a\r\nb" spans 2.
            return CountLineEnds(text, 0, text.Length) + 1;
        }

        /// <summary>
        /// Number of line ends before the first text of a text.
        /// </summary>
        private static int CountLeadingBlankLines(
            string text)
        {
            // Only the index of the first character that is not white space matters; for an
            // all-white-space text it ends at the length.
            var firstText = 0;

            while (firstText < text.Length && Char.IsWhiteSpace(text[firstText]))
            {
                firstText++;
            }

            // Only line ends within the leading white space count, so spaces or tabs before the
            // text add no lines.
            return CountLineEnds(text, 0, firstText);
        }

        /// <summary>
        /// Number of line ends after the last text of a text.
        /// </summary>
        private static int CountTrailingBlankLines(
            string text)
        {
            // Starts at the last character and walks back; for an all-white-space text it ends at
            // -1, so every line end then counts as trailing.
            var lastText = text.Length - 1;

            while (lastText >= 0 && Char.IsWhiteSpace(text[lastText]))
            {
                lastText--;
            }

            // Counts from just after the last character that is not white space up to the end of
            // the text.
            return CountLineEnds(text, lastText + 1, text.Length);
        }

        private static int CountLineEnds(
            string text,
            int from,
            int to)
        {
            var lineEnds = 0;

            // The range is half-open: from is included and to is not.
            for (var index = from; index < to; index++)
            {
                var character = text[index];

                // A lone line feed, a lone carriage return and a carriage return with line feed
                // each count as exactly one line end.
                if (character == '\n')
                {
                    lineEnds++;
                }
                else if (character == '\r')
                {
                    // A carriage return followed by a line feed is one line end.
                    if (index + 1 >= to || text[index + 1] != '\n')
                    {
                        lineEnds++;
                    }
                }
            }

            return lineEnds;
        }
    }
}
