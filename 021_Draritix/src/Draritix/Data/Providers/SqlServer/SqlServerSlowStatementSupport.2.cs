namespace Draritix.Data.Providers.SqlServer;

using System;
using System.Text.RegularExpressions;

/// <summary>
/// SQL Server rules and regular expressions for slow statement support (plan retrieval, cancellation verification).
/// </summary>
public static class SqlServerSlowStatementSupport
{
    /// <summary>True when error denotes insufficient right to a cancel, a plan, or an activity view.</summary> <param name="number">SQL Server error number.</param> <returns>True or false.</returns> <seealso lang="csharp" cref="SqlServerSlowStatementSupport"/>
    public static bool IsMissingRight(int number) =>
        number switch
        {
            229 or
                262 or
                297 or
                300 => true,

            _       => false
        };

    /// <summary>True when error denotes a timeout.</summary> <param name="number">SQL Server error number.</param> <returns>True or false.</returns> <seealso lang="csharp" cref="SqlServerSlowStatementSupport"/>
    public static bool IsTimeout(int number) => number == -2;

    /// <summary>True when the session identity is a valid backend (positive whole number).</summary> <param name="sessionId">Session identity.</param> <returns>True or false.</returns> <seealso lang="csharp" cref="SqlServerSlowStatementSupport"/>
    public static bool IsBackendId(string? sessionId)
    {
        // Null or empty is rejected, and at most nine digits are allowed, so the largest accepted
        // value, 999999999, still fits in an int.
        if (string.IsNullOrEmpty(sessionId) || sessionId.Length > 9)
        {
            return false;
        }

        foreach (char c in sessionId)
        {
            // Only ASCII '0' to '9' pass, so signs, spaces and other Unicode digits are rejected.
            // The value is later written straight into SQL text.
            if (c is < '0' or > '9')
            {
                return false;
            }
        }

        return sessionId != "0";
    }

    private static void CheckBackendId(string sessionId)
        {
            if (!IsBackendId(sessionId))
            {
                throw new ArgumentException(
                                          "A session identity is a positive whole number.",
                                          nameof(sessionId)
                                  );
            }
        }

    /// <summary>SQL Server statement retrieving the XML execution plan of the current statement of the backend.</summary> <param name="sessionId">Session identity.</param> <returns>Statement.</returns> <seealso lang="csharp" cref="SqlServerSlowStatementSupport"/>
    public static string BuildPlanStatement(string sessionId)
    {
        // Validation must come first because the identity is interpolated into the statement
        // rather than sent as a parameter.
        CheckBackendId(sessionId);

        // When the connection's last handle has several stats rows, the most recently executed one
        // wins. The plan XML comes back as text.
        return string.Create(System.Globalization.CultureInfo.InvariantCulture, 
            $"select top (1) cast(qp.query_plan as nvarchar(max)) " +
            $"from sys.dm_exec_connections c " +
            $"join sys.dm_exec_query_stats qs on qs.sql_handle = c.most_recent_sql_handle " +
            $"cross apply sys.dm_exec_query_plan(qs.plan_handle) qp " +
            $"where c.session_id = {sessionId} " +
            $"order by qs.last_execution_time desc"
        );
    }

    /// <summary>
    /// Statement verifying whether the backend still runs a request: 'active', 'gone', or the other status of the
    /// request.
    /// </summary>
    /// <param name="sessionId">Session identity.</param>
    /// <param name="notAfterUtc">Request must start at or before this instant.</param>
    /// <returns>Statement.</returns>
    /// <seealso lang="csharp" cref="SqlServerSlowStatementSupport"/>
    public static string BuildAfterCancelCheckStatement(string sessionId, DateTime notAfterUtc)
    {
        // ToUniversalTime treats an Unspecified kind as local time. Seven fractional digits match
        // the precision of datetime2.
        CheckBackendId(sessionId);

        // 'gone' covers a dropped connection as well. The UTC bound is shifted by the server's current UTC offset
        // before comparing it with the request start time.
        return string.Create(System.Globalization.CultureInfo.InvariantCulture, 
            $"select coalesce((select top (1) case when r.status in ('running', 'runnable', 'suspended') then 'active' else r.status end " +
            $"from sys.dm_exec_requests r " +
            $"where r.session_id = {sessionId} " +
            $"and r.start_time <= dateadd(minute, datepart(tzoffset, sysdatetimeoffset()), cast('{notAfterUtc.ToUniversalTime():yyyy-MM-ddTHH:mm:ss.fffffff}' as datetime2))), 'gone') " +
            $"where exists (select 1 from sys.dm_os_sys_info)"
        );
    }

    /// <summary>
    /// The leading whitespace is removed with the attribute so no gap remains. A match running past
    /// one second throws a timeout exception.
    /// </summary>
    private static readonly Regex ParameterisedValueRegex = new(
                                                               "\\s+Parameter(?:Compiled|Runtime)Value=\"[^\"]*\"",
                                                               RegexOptions.Compiled | RegexOptions.CultureInvariant,
                                                               TimeSpan.FromSeconds(1)
                                                       );
    /// <summary>
    /// A doubled quote stays inside the literal, so N'O''Brien' is replaced as a whole by '?', and
    /// the N prefix goes with it.
    /// </summary>
    private static readonly Regex AsValueRegex = new(
                                                   @"N?'(?:[^']|'')*'",
                                                   RegexOptions.Compiled | RegexOptions.CultureInvariant,
                                                   TimeSpan.FromSeconds(1)
                                           );
    /// <summary>
    /// XML execution plan with the parameterised values removed and string literals replaced by '?': the values are
    /// the values of the application's running statement, which a fetched plan does not need.
    /// </summary>
    /// <param name="plan">Execution plan.</param>
    /// <returns>Scrubbed execution plan.</returns>
    /// <seealso lang="csharp" cref="SqlServerSlowStatementSupport"/>
    public static string ScrubPlan(string plan) =>
        AsValueRegex.Replace(ParameterisedValueRegex.Replace(plan, string.Empty), "'?'");
}
