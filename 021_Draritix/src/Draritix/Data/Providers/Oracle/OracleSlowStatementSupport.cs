namespace Draritix.Data.Providers.Oracle
{
    using System;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Support for the slow-statement feature.
    ///
    /// Helpers for cancelling a long-running statement: the cancel-related Oracle
    /// ORA-codes, the statement that reads the current session's own identifier, and
    /// statements that report on a running session.
    /// </summary>
    public static class OracleSlowStatementSupport
    {
        #region Constants

        /// <summary>
        /// Statement that reads the current session's own audit session identifier.
        /// </summary>
        public const string BACKEND_IDENTITY_STATEMENT =
        "select sys_context('USERENV', 'SESSIONID') from dual";

        #endregion

        #region Semantic analysis

        /// <summary>
        /// Returns whether an Oracle ORA-code means a missing right for the current user.
        ///
        /// ORA-00942 is "table or view does not exist"; ORA-01031 is "insufficient privileges".
        /// </summary>
        public static bool IsMissingRight(
            int number)
        {
            return number == 942 || number == 1031;
        }

        /// <summary>
        /// Returns whether an Oracle ORA-code means the statement was cancelled.
        ///
        /// ORA-01013 is Oracle's server response for a cancel request that
        /// interrupted a user call.
        /// </summary>
        public static bool IsCancel(
            int number)
        {
            return number == 1013;
        }

        /// <summary>
        /// Returns whether a text is a session identifier the statements below accept
        /// as a valid value: a positive whole number of at most 15 digits.
        /// </summary>
        public static bool IsBackendId(
            string? sessionId)
        {
            // The id is spliced into the statement text rather than bound, so only plain digits
            // may pass. At most 15 digits keeps the value below 10^15, within a 64-bit integer.
            if (string.IsNullOrEmpty(sessionId)
              || sessionId.Length > 15)
            {
                return false;
            }

            foreach (var character in sessionId)
            {
                // This is a range check, not char.IsDigit, which also accepts non-ASCII digits
                // that Oracle would not read as a number.
                if (character < '0'
                   || character > '9')
                {
                    return false;
                }
            }

            // Digits alone allow zero, so the single "0" is turned away here.
            return sessionId != "0";
        }

        /// <summary>
        /// Returns a statement that builds the text of the plan of the statement the
        /// supplied session ran most recently, with the plan lines separated by line breaks.
        /// Throws when the supplied session is not an audit session identifier.
        /// </summary>
        public static string BuildPlanStatement(
          string sessionId)
        {
            // Validate before formatting, because the id goes straight into the SQL text.
            EnsureBackendId(sessionId);

            // The on overflow clause cuts an over-long plan and appends '...' instead of failing.
            // Ordering by rownum keeps the lines in display_cursor's output order.
            return FormattableString.Invariant(
              $@"select listagg(p.plan_table_output, chr(10) on overflow truncate '...') within group (order by rownum) from v$session s cross join table(dbms_xplan.display_cursor(s.prev_sql_id, s.prev_child_number, 'TYPICAL')) p where s.audsid = {sessionId} and s.type = 'USER'"
            );
        }

        /// <summary>
        /// Returns a statement that returns the state of a session after a cancel:
        /// 'active' when the session is still active, 'idle' when it exists but is not
        /// active, and 'gone' when no such session exists. Throws when the supplied
        /// session is not an audit session identifier.
        /// </summary>
        public static string BuildAfterCancelCheckStatement(
          string sessionId)
        {
            EnsureBackendId(sessionId);

            // An aggregate without group by always yields one row. With no matching session, max
            // is null and coalesce turns that into 'gone'.
            return FormattableString.Invariant(
              $@"select coalesce(max(case s.status when 'ACTIVE' then 'active' else 'idle' end), 'gone') from v$session s where s.audsid = {sessionId} and s.type = 'USER'"
            );
        }

        private static void EnsureBackendId(
          string sessionId)
        {
            if (!IsBackendId(sessionId))
            {
                throw new ArgumentException(
                  "An audit session id is a positive whole number.", nameof(sessionId));
            }
        }

        #endregion

        #region Plan scrubbing

        /// <summary>
        /// Replaces the literal text values in a plan text by a constant value, so a
        /// persisted report still shows the used access paths while scrubbing
        /// the values the statement itself filtered on. A literal is bounded by quotation
        /// marks; a doubled quotation mark escapes a quotation mark within it.
        /// </summary>
        public static string ScrubPlan(
          string plan)
        {
            // For example, where name = 'O''Brien' becomes where name = '?'. A lone unmatched
            // quote is left as is, along with the text after it.
            return PlanLiteralExpression.Replace(plan, "'?'");
        }

        /// <summary>
        /// The timeout bounds matching on very long plans. Past it, Replace throws
        /// RegexMatchTimeoutException.
        /// </summary>
        private static readonly Regex PlanLiteralExpression = new(
          @"'(?:[^']|'')*'",
          RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant,
          TimeSpan.FromSeconds(1));

        #endregion
    }
}
