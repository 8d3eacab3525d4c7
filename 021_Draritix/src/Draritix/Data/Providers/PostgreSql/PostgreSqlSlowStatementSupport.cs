using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace Draritix.Data.Providers.PostgreSql;

/// <summary>
/// PostgreSQL support for launching an uncached statement, observing completion,
/// and cancelling by backend identity.
/// </summary>
/// <remarks>
/// The arguments splice into fixed statements; nothing here takes table data.
/// </remarks>
public static class PostgreSqlSlowStatementSupport
{
    /// <summary>The SQLSTATE for missing object right.</summary>
    /// <remarks>
    /// A non-superuser cannot see another backend's query, state or query start time in the
    /// activity statistics.
    /// </remarks>
    private const string MissingRightSqlState = "42501";

    /// <summary>The scrub pattern, compiled once.</summary>
    /// <remarks>
    /// A constant literal of a generated statement may carry a personal datum, so it is
    /// scrubbed. The time-out is generous for a constant literal.
    /// </remarks>
    private static readonly Regex LiteralPattern = new Regex(
        "'(?:[^']|'')*'",
        RegexOptions.Compiled | RegexOptions.CultureInvariant,
        TimeSpan.FromSeconds(1));

    /// <summary>Whether this major release supports the generic plan.</summary>
    /// <param name="release">
    /// The major release.
    /// </param>
    /// <returns>
    /// whether this major release supports the generic plan; otherwise, <c>false</c>.
    /// </returns>
    public static bool SupportsGenericPlan(int release)
        => release >= 16;

    /// <summary>Parses a major release from the server's version number.</summary>
    /// <param name="versionNumber">
    /// The version number.
    /// </param>
    /// <param name="release">
    /// The release.
    /// </param>
    /// <returns>
    /// whether the release was parsed; otherwise, <c>false</c>.
    /// </returns>
    public static bool TryGetRelease(string versionNumber, out int release)
    {
        // release stays 0 whenever false is returned, because int.TryParse also resets it on
        // failure.
        release = 0;
        if (string.IsNullOrEmpty(versionNumber))
        {
            return false;
        }

        int index = 0;
        while (index < versionNumber.Length && versionNumber[index] >= '0' && versionNumber[index] <= '9')
        {
            index++;
        }

        // Only the digits before the first dot count, and a dot must follow. "16.4" gives 16 and
        // "9.6.24" gives 9, while "16" alone or ".4" gives false. A digit run too long for an int
        // also gives false.
        return index > 0 &&
               index < versionNumber.Length &&
               versionNumber[index] == '.' &&
               int.TryParse(
                   versionNumber.Substring(0, index),
                   NumberStyles.None,
                   CultureInfo.InvariantCulture,
                   out release);
    }

    /// <summary>Whether an error is the missing right, and so is tolerated.</summary>
    /// <param name="sqlState">
    /// The SQLSTATE.
    /// </param>
    /// <returns>
    /// whether an error is the missing right, and so is tolerated; otherwise, <c>false</c>.
    /// </returns>
    /// <remarks>
    /// <c>42501</c> is narrow on purpose. Anything else is not the missing right.
    /// </remarks>
    public static bool IsMissingRight(string sqlState)
        => string.Equals(sqlState, MissingRightSqlState, StringComparison.Ordinal);

    /// <summary>Whether a value is a plausible backend identity.</summary>
    /// <param name="backendId">
    /// The backend identity.
    /// </param>
    /// <returns>
    /// whether a value is a plausible backend identity; otherwise, <c>false</c>.
    /// </returns>
    /// <remarks>
    /// A backend identity is spliced into a statement, so it is held to a plain whole number.
    /// </remarks>
    public static bool IsBackendId(string backendId)
    {
        // Ten digits caps the text before it is spliced. Null and empty are rejected here.
        if (string.IsNullOrEmpty(backendId) || backendId.Length > 10)
        {
            return false;
        }

        foreach (char c in backendId)
        {
            if (c < '0' || c > '9')
            {
                return false;
            }
        }

        // Zero names no backend. Leading zeros, as in "007", pass and read as 7 in SQL.
        return backendId != "0";
    }

    /// <summary>The statement whose plan shows the cost to scrub.</summary>
    /// <param name="sql">
    /// The sql.
    /// </param>
    /// <returns>
    /// The statement whose plan shows the cost to scrub.
    /// </returns>
    /// <remarks>
    /// <c>GENERIC_PLAN</c> tolerates the statement's markers the way a prepared statement does,
    /// so the run text is rewritten to positional parameters first.
    /// </remarks>
    public static string BuildGenericPlanStatement(string sql)
        => "EXPLAIN (GENERIC_PLAN, FORMAT JSON) " + RewriteMarkersToPositional(sql);

    /// <summary>The query answering whether a cancelled statement is still running.</summary>
    /// <param name="backendId">
    /// The backend identity.
    /// </param>
    /// <param name="notAfterUtc">
    /// The moment after which nothing counts.
    /// </param>
    /// <returns>
    /// The query answering whether a cancelled statement is still running.
    /// </returns>
    /// <remarks>
    /// <para>
    /// Cancel has no acknowledgement, and a backend identity is reused.
    /// <c>query_start</c> tells the cancelled statement apart from a later statement
    /// on the same backend. Both values are server time, so nothing local decides it.
    /// </para>
    /// <para>Cost: one row from the server's own activity view.</para>
    /// </remarks>
    public static string BuildAfterCancelCheckStatement(string backendId, DateTime notAfterUtc)
    {
        // This check runs before any splicing, so only digits ever reach the statement text.
        if (!IsBackendId(backendId))
        {
            throw new ArgumentException("A backend identity is a positive whole number.", "backendId");
        }

        // With no matching row, max(state) is null, so the query answers 'gone'. It also answers
        // 'gone' when the backend's current statement started after notAfterUtc, which keeps a
        // reused backend identity from passing for the cancelled statement. The Z suffix makes the
        // server read the moment as UTC.
        return FormattableString.Invariant(
            $"select coalesce(max(state), 'gone') from pg_stat_activity where pid = {backendId} and query_start <= '{notAfterUtc.ToUniversalTime():yyyy-MM-ddTHH:mm:ss.fffffffZ}'::timestamptz");
    }

    /// <summary>Replaces every constant literal in a plan with a question mark.</summary>
    /// <param name="plan">
    /// The plan.
    /// </param>
    /// <returns>
    /// The plan with every constant literal replaced with a question mark.
    /// </returns>
    /// <remarks>
    /// <para>
    /// A literal of a generated statement may carry a personal datum, so the scrubbing belongs
    /// here rather than at every caller. The same statement with different literals scrubs
    /// identically, which is what lets it be recognised as one.
    /// </para>
    /// <para>
    /// Literals only, and deliberately: identifiers, costs and row estimates are left standing.
    /// </para>
    /// </remarks>
    public static string ScrubPlan(string plan)
        => LiteralPattern.Replace(plan, "'?'");

    /// <summary>
    /// Rewrites every colon-named and at-named parameter into the positional form
    /// <c>GENERIC_PLAN</c> tolerates.
    /// </summary>
    /// <param name="sql">
    /// The sql.
    /// </param>
    /// <returns>
    /// The sql with every named parameter rewritten into the positional form.
    /// </returns>
    /// <remarks>
    /// <para>
    /// A literal, a quoted identifier, a comment, and the type cast double colon are left exactly
    /// as written, which is why this is a lexical pass rather than a pattern match over the whole
    /// run text. A parameter is a colon, or an at-sign, followed by a letter or an underscore at
    /// an identifier boundary.
    /// </para>
    /// <para>
    /// Each distinct name receives the next positional number, so a name used twice keeps one
    /// slot.
    /// </para>
    /// </remarks>
    public static string RewriteMarkersToPositional(string sql)
    {
        // sql must not be null. The output is about as long as the input, so the input length is
        // the starting capacity.
        StringBuilder result = new StringBuilder(sql.Length);
        // Names match without regard to case, so :Id and @ID share one slot. For example, "a = :id
        // or b = @name or c = :ID" becomes "a = $1 or b = $2 or c = $1".
        Dictionary<string, int> positions = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        int index = 0;
        while (index < sql.Length)
        {
            char c = sql[index];

            # region Literal or identifier: copied as-is.
            // Quotes are checked first, so a colon or at-sign inside a literal or a quoted
            // identifier is never read as a parameter. An unterminated quote copies the rest of
            // the text.
            if (c == '\'' || c == '"')
            {
                int end = SkipQuoted(sql, index, c);
                result.Append(sql, index, end - index);
                index = end;
                continue;
            }
            # endregion

            # region Comment: copied as-is.
            // The newline itself is left for the plain copy below. A comment without a newline
            // runs to the end.
            if (c == '-' && index + 1 < sql.Length && sql[index + 1] == '-')
            {
                int newLineIndex = sql.IndexOf('\n', index);
                newLineIndex = newLineIndex < 0 ? sql.Length : newLineIndex;
                result.Append(sql, index, newLineIndex - index);
                index = newLineIndex;
                continue;
            }

            if (c == '/' && index + 1 < sql.Length && sql[index + 1] == '*')
            {
                int closeIndex = sql.IndexOf("*/", index + 2, StringComparison.Ordinal);
                // An unclosed block comment copies the rest of the text.
                closeIndex = closeIndex < 0 ? sql.Length : closeIndex + 2;
                result.Append(sql, index, closeIndex - index);
                index = closeIndex;
                continue;
            }
            # endregion

            # region Type cast double colon: copied as-is.
            // This must come before the parameter check. The second colon follows a colon, which
            // is not an identifier character, so "x::text" would otherwise become "x:$1".
            if (c == ':' && index + 1 < sql.Length && sql[index + 1] == ':')
            {
                result.Append("::");
                index += 2;
                continue;
            }
            # endregion

            # region Colon or at-named parameter.
            if (c == ':' ||
                c == '@')
            {
                // The boundary test leaves a marker glued to an identifier, such as "a@b", as
                // plain text. ":1", a lone ":" and a lone "@" also fall through unchanged.
                if (index + 1 < sql.Length &&
                    (char.IsLetter(sql[index + 1]) || sql[index + 1] == '_') &&
                    (index == 0 || !IsIdentifierChar(sql[index - 1])))
                {
                    int nameStart = index + 1;
                    int nameEnd = nameStart;
                    while (nameEnd < sql.Length && IsIdentifierChar(sql[nameEnd]))
                    {
                        nameEnd++;
                    }

                    string name = sql.Substring(nameStart, nameEnd - nameStart);
                    int position;
                    if (!positions.TryGetValue(name, out position))
                    {
                        // Numbers follow the order of first appearance and start at 1, matching
                        // $1, $2 and so on in a prepared statement.
                        position = positions.Count + 1;
                        positions[name] = position;
                    }

                    result.Append('$').Append(position.ToString(CultureInfo.InvariantCulture));
                    index = nameEnd;
                    continue;
                }
            }
            # endregion

            result.Append(c);
            index++;
        }

        return result.ToString();
    }

    /// <summary>Whether a character is a PostgreSQL identifier character.</summary>
    /// <returns>
    /// whether a character is a PostgreSQL identifier character.
    /// </returns>
    private static bool IsIdentifierChar(char c)
        => char.IsLetterOrDigit(c) || c == '_' || c == '$';

    /// <summary>Returns the index just past a quoted literal or a quoted identifier.</summary>
    /// <returns>
    /// The index just past a quoted literal or a quoted identifier.
    /// </returns>
    private static int SkipQuoted(string sql, int start, char quote)
    {
        int index = start + 1;
        while (index < sql.Length)
        {
            if (sql[index] == quote)
            {
                // A doubled quote is an embedded quote, not the end.
                if (index + 1 < sql.Length && sql[index + 1] == quote)
                {
                    index += 2;
                    continue;
                }

                // The returned index is past the closing quote, so the copied span includes it.
                return index + 1;
            }

            index++;
        }

        // The quote is unterminated, so the caller copies through to the end of the text.
        return sql.Length;
    }
}
