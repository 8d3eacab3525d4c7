using System;
using System.Text.RegularExpressions;

namespace Draritix.Data.Providers.Oracle
{
    /// <summary>
    /// The small, pure behaviours behind the Oracle provider's slow statement handling: the
    /// backend identity, the ORA-00942 / ORA-01031 / ORA-01013 outcomes, the plan and
    /// after-cancel statements, and the literal scrubbing.
    /// </summary>
    public static class OracleSlowStatementSupport
    {
        /// <summary>
        /// The backend's session id, from the documented USERENV context.
        /// </summary>
        public const string BACKEND_IDENTITY_STATEMENT =
            "select sys_context('USERENV', 'SESSIONID') from dual";

        /// <summary>
        /// The two missing-right outcomes: ORA-00942 (table or view does not exist) and
        /// ORA-01031 (insufficient privileges).
        /// </summary>
        public static bool IsMissingRight(int number) => number is 942 or 1031;

        /// <summary>ORA-01013: user requested cancel of current operation.</summary>
        public static bool IsCancel(int number) => number == 1013;

        /// <summary>
        /// A positive whole number of at most 15 digits. This is checked before the id is
        /// placed in a statement.
        /// </summary>
        public static bool IsBackendId(string sessionId)
            => !string.IsNullOrEmpty(sessionId) && sessionId.Length <= 15
               && System.Linq.Enumerable.All(sessionId, static c => c is >= '0' and <= '9')
               && sessionId != "0";

        /// <summary>
        /// The most recent plan of the given session.
        /// </summary>
        public static string BuildPlanStatement(string sessionId)
        {
            // Must run before the id is interpolated below: the id goes into the SQL unquoted, and
            // this check admits only digits.
            AssertBackend(sessionId);
            // Plan lines are joined with newlines in rownum order; an over-long plan is cut and
            // ended with '...' instead of raising an error.
            return $"select listagg(p.plan_table_output, chr(10) on overflow truncate '...') within group (order by rownum) " +
                   $"from v$session s cross join table(dbms_xplan.display_cursor(s.prev_sql_id, s.prev_child_number, 'TYPICAL')) p " +
                   $"where s.audsid = {sessionId} and s.type = 'USER'";
        }

        /// <summary>
        /// Classifies the backend as "active", "idle" or "gone" -- gone meaning no user
        /// session with that id exists any more.
        /// </summary>
        public static string BuildAfterCancelCheckStatement(string sessionId)
        {
            AssertBackend(sessionId);
            // Max over no rows is null, which coalesce turns into 'gone'; any status other than
            // ACTIVE reads as idle, and if several rows match, max prefers 'idle' over 'active'.
            return $"select coalesce(max(case s.status when 'ACTIVE' then 'active' else 'idle' end), 'gone') " +
                   $"from v$session s where s.audsid = {sessionId} and s.type = 'USER'";
        }

        /// <summary>
        /// Each string literal collapsed to a substitution marker, so that a value does not
        /// reach a log.
        /// </summary>
        public static string ScrubPlan(string plan) => Pattern.Replace(plan, "'?'");

        private static void AssertBackend(string sessionId)
        {
            if (!IsBackendId(sessionId))
            {
                throw new ArgumentException("An audit session id is a positive whole number.", nameof(sessionId));
            }
        }

        /// <summary>
        /// A doubled quote stays inside the literal, so 'it''s' becomes one '?'. A match running
        /// past one second throws out of ScrubPlan.
        /// </summary>
        private static readonly Regex Pattern = new Regex(@"'(?:[^']|'')*'",
            RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant,
            TimeSpan.FromSeconds(1));
    }
}
