using System;
using System.Text.RegularExpressions;

// MySQL and MariaDB diagnostics support for the slow-statement protection.
namespace Draritix.Data.Providers.MySql
{
  public static class MySqlSlowStatementSupport
  {
    public static bool IsMissingRight(int number)
    {
      // ER_DBACCESS_DENIED_ERROR, ER_TABLEACCESS_DENIED_ERROR, ER_COLUMNACCESS_DENIED_ERROR,
      // ER_SPECIFIC_ACCESS_DENIED_ERROR.
      return number is 1044 or 1142 or 1143 or 1227;
    }

    public static bool IsServerTimeout(int number)
    {
      // The server-side statement timeout of MySQL and of MariaDB.
      return number is 3024 or 1969;
    }

    public static bool IsInterrupted(int number)
    {
      // 1317 ER_QUERY_INTERRUPTED.
      return number == 1317;
    }

    public static bool IsBackendId(string threadId)
    {
      // A thread identity is a positive whole number of at most ten digits.
      if (string.IsNullOrEmpty(threadId) || threadId.Length > 10)
      {
        return false;
      }

      foreach (var c in threadId)
      {
        if (c < '0' || c > '9')
        {
          return false;
        }
      }

      return threadId != "0";
    }

    public static string BuildPlanStatement(string sql, StatementTextDialect dialect)
    {
      // The cleaned text is only inspected. The EXPLAIN wraps the original sql. int.MaxValue lets
      // the whole text be examined.
      var clean = SlowStatementTextCleaner.Clean(sql, dialect, int.MaxValue, null).Text.TrimStart();

      // A batch does not get an EXPLAIN.
      if (SlowStatementTextCleaner.HasMultipleStatements(clean))
      {
        return null;
      }

      foreach (var leading in ExplainableLeadingWords)
      {
        // This is a whole-word match: "selection" is not taken as select, while "select(" is.
        if (clean.StartsWith(leading, StringComparison.OrdinalIgnoreCase)
          && (clean.Length == leading.Length || !char.IsLetterOrDigit(clean[leading.Length])))
        {
          return "explain format=json " + sql;
        }
      }

      return null;
    }

    public static string BuildAfterCancelCheckStatement(string threadId)
    {
      if (!IsBackendId(threadId))
      {
        throw new ArgumentException("A thread identity is a positive whole number.", nameof(threadId));
      }

      // The answer is 'unknown' when performance_schema is off, 'idle' for a sleeping thread,
      // 'active' otherwise, and 'gone' when the id is no longer listed.
      return FormattableString.Invariant($"""
select if(@@performance_schema = 0, 'unknown', coalesce((select case when t.processlist_command = 'Sleep' then 'idle' else 'active' end from performance_schema.threads t where t.processlist_id = {threadId}), 'gone'))
""");
    }

    public static string ScrubPlan(string plan)
    {
      // Escaped double-quoted values first, then text literals.
      return SingleQuotedLiteralRegex.Replace(
        DoubleQuotedLiteralRegex.Replace(plan, "'?'"),
        "'?'");
    }

    /// <summary>
    /// Both backslash escapes and doubled quotes stay inside one literal. The one-second timeout
    /// raises RegexMatchTimeoutException on input too costly to scan.
    /// </summary>
    private static readonly Regex SingleQuotedLiteralRegex = new(
        @"'(?:[^'\\]|\\.|'')*'",
        RegexOptions.CultureInvariant | RegexOptions.Compiled | RegexOptions.Singleline,
        TimeSpan.FromSeconds(1));

    /// <summary>
    /// Matches \"...\" as an escaped string appears inside JSON plan text.
    /// </summary>
    private static readonly Regex DoubleQuotedLiteralRegex = new(
        "\\\\\"(?:[^\\\"\\\\]|\\\\.)*\\\\\"",
        RegexOptions.CultureInvariant | RegexOptions.Compiled | RegexOptions.Singleline,
        TimeSpan.FromSeconds(1));

    // Statements that get a plan; all other statements do not.
    private static readonly string[] ExplainableLeadingWords =
    {
      "select", "with", "insert", "update", "delete", "replace"
    };
  }
}
