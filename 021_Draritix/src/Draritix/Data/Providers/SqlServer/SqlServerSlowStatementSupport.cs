using System;
using System.Text.RegularExpressions;

namespace Draritix.Data.Providers.SqlServer;

/// <summary>
/// <para>
/// SQL Server 2005, 2016 SP1+, Azure SQL DB &amp; Azure Synapse
/// </para>
/// <para>
/// Provider specific aspects of cancelling a lingering statement:
/// <see href="https://learn.microsoft.com/en-us/sql/relational-databases/system-dynamic-management-views/sys-dm-exec-requests-transact-sql">sys.dm_exec_requests</see>,
/// <see href="https://learn.microsoft.com/en-us/sql/relational-databases/system-dynamic-management-views/sys-dm-exec-cached-plans-transact-sql">sys.dm_exec_cached_plans</see>
/// </para>
/// </summary>
public static class SqlServerSlowStatementSupport
{
  /// <summary>
  /// <para>
  /// SQL Server 2005, 2016 SP1+, Azure SQL DB &amp; Azure Synapse
  /// </para>
  /// <para>
  /// Error numbers 229, 262, 297 and 300 indicate missing permissions.
  /// </para>
  /// </summary>
  public static bool IsMissingRight(
    int number)
  {
    return
      number is 229 or 262 or 297 or 300;
  }

  /// <summary>
  /// <para>
  /// SQL Server 2005, 2016 SP1+, Azure SQL DB &amp; Azure Synapse
  /// </para>
  /// <para>
  /// -2: timeout expired.
  /// </para>
  /// </summary>
  public static bool IsTimeout(
    int number)
  {
    return
      number == -2;
  }

  /// <summary>
  /// <para>
  /// SQL Server 2005, 2016 SP1+, Azure SQL DB &amp; Azure Synapse
  /// </para>
  /// <para>
  /// Plan of the session's most recent statement, when the plan cache
  /// still holds it.
  /// </para>
  /// </summary>
  public static string BuildPlanStatement(string sessionId)
  {
    // The guard must run before the session id is concatenated into the statement.
    GuardSessionIdentity(sessionId);

    // Several stats rows can share one sql handle; the newest execution wins. When the plan cache
    // no longer holds the plan, no row is returned.
    return
      FormattableString.Invariant(
        $"select top (1) cast(qp.query_plan as nvarchar(max)) from sys.dm_exec_connections c join sys.dm_exec_query_stats qs on qs.sql_handle = c.most_recent_sql_handle cross apply sys.dm_exec_query_plan(qs.plan_handle) qp where c.session_id = {sessionId} order by qs.last_execution_time desc");
  }

  /// <summary>
  /// <para>
  /// SQL Server 2005, 2016 SP1+, Azure SQL DB &amp; Azure Synapse
  /// </para>
  /// <para>
  /// State of the session's own request started no later than the
  /// given moment: 'active' while still running, otherwise its status,
  /// or 'gone' when no such request remains.
  /// </para>
  /// </summary>
  public static string BuildAfterCancelCheckStatement(
    string sessionId,
    DateTime notAfterUtc)
  {
    GuardSessionIdentity(sessionId);

    // start_time is in server local time, so the UTC moment is shifted by the server's current
    // offset. For example, 10:00Z with +120 minutes is compared as 12:00. Seven fraction digits
    // match datetime2's precision.
    return
      FormattableString.Invariant(
        $"select coalesce((select top (1) case when r.status in ('running', 'runnable', 'suspended') then 'active' else r.status end from sys.dm_exec_requests r where r.session_id = {sessionId} and r.start_time <= dateadd(minute, datepart(tzoffset, sysdatetimeoffset()), cast('{notAfterUtc.ToUniversalTime():yyyy-MM-ddTHH:mm:ss.fffffff}' as datetime2))), 'gone') where exists (select 1 from sys.dm_os_sys_info)");
  }

  /// <summary>
  /// Removes parameter values from a plan and masks its string literals.
  /// </summary>
  public static string ScrubPlan(
    string plan)
  {
    // The Parameter…Value attributes are removed first, then every remaining string literal is
    // masked. For example, name = N'Ann' becomes name = '?'.
    return
      ParameterCompiledValueUnquotedPattern.Replace(ParameterRuntimeValueQuotedPattern.Replace(plan, string.Empty), "'?'");
  }

  /// <summary>
  /// A match taking longer than one second throws RegexMatchTimeoutException, and ScrubPlan does
  /// not catch it.
  /// </summary>
  private static readonly Regex ParameterRuntimeValueQuotedPattern =
    new(
      "\\s+Parameter(?:Compiled|Runtime)Value=\"[^\"]*\"",
      RegexOptions.Compiled | RegexOptions.CultureInvariant,
      TimeSpan.FromSeconds(1));

  private static readonly Regex ParameterCompiledValueUnquotedPattern =
    new(
      "N?'(?:[^']|'')*'",
      RegexOptions.Compiled | RegexOptions.CultureInvariant,
      TimeSpan.FromSeconds(1));

  /// <summary>
  /// <para>
  /// SQL Server 2005, 2016 SP1+, Azure SQL DB &amp; Azure Synapse
  /// </para>
  /// <para>
  /// A decimal literal only: the value is concatenated into the statement.
  /// </para>
  /// </summary>
  public static bool IsBackendId(
    string sessionId)
  {
    // At most nine digits, so any accepted value stays below int.MaxValue (2,147,483,647). Only
    // ASCII 0–9 pass, unlike char.IsDigit, which also accepts other Unicode digits.
    if (string.IsNullOrEmpty(sessionId) || sessionId.Length > 9)
    {
      return false;
    }

    foreach (char character in sessionId)
    {
      if (character < '0' || character > '9')
      {
        return false;
      }
    }

    // Only the exact text "0" is rejected here; every other run of one to nine digits is accepted.
    return sessionId != "0";
  }

  private static void GuardSessionIdentity(
    string sessionId)
  {
    // The exception is thrown before any statement text is built, so a rejected id never reaches
    // SQL.
    if (!IsBackendId(sessionId))
    {
      throw new ArgumentException(
        "A session identity is a positive whole number.",
        nameof(sessionId));
    }
  }
}
