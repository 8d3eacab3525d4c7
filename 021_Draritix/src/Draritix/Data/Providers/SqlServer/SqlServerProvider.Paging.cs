/*
 * Builds SQL Server SELECT statements that return one page of rows, and escapes LIKE filter values
 * for SQL Server. A first page (StartIndex 0) is limited with "top N" right after the select
 * prefix and hint. Later pages get an ORDER BY ... OFFSET ... FETCH suffix built by
 * BuildOrderOffsetFetchClause. When the where-clause builder returns several clauses, each paired
 * with its own QueryObject, one statement per clause is produced, and its parameters come from
 * that clause's QueryObject.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Sql;


namespace Draritix.Data.Providers.SqlServer;

public partial class SqlServerProvider : AnsiSqlProviderBase, IDmlProvider
{
  /// <summary>
  /// Returns one (sql, parameters) pair per where clause, or a single pair when
  /// GetQueryObjectSqlWhereClauses returns null, in which case the statement has no WHERE part and
  /// the parameters come from queryObject itself.
  /// </summary>
  protected override (string, ParameterList)[] BuildSqlStatementWithPaging(Basics.GlobalState                              owner, Basics.ExecutionOptions executionOptions,
                                                                            Basics.SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields,
                                                                            QueryObject             queryObject,
                                                                            string                  escapedFullTableName, string sortClause, string fieldsPart, bool fetchSingle)
  {
    // Passed as true to both where-clause calls, while this method appends sortClause itself after
    // each where clause.
    bool enHandlesSortingExternally = true;

    // Prefer post select -> place right behind select.
    string stHint =
      GetPostSelectKeywordHint(owner, executionOptions, entityFields, queryObject, fetchSingle);

    StringBuilder sbSql = new StringBuilder(1024);
    sbSql.Append(GetSqlPrefixSelect(owner, executionOptions, queryObject));

    (string, ParameterList)[] result;

    // Offset 0 needs no OFFSET clause, so the page size goes into a TOP prefix instead. For
    // example, NumberOfRows 10 gives "select [hint] top 10 fields from table e".
    if (0 == queryObject.StartIndex)
    {
      if (!string.IsNullOrEmpty(stHint))
      {
        sbSql.Append(' ');
        sbSql.Append(stHint);
      }

      // NumberOfRows is written into TOP without any check, so a value of 0 is emitted as "top 0".
      sbSql.Append(' ');
      sbSql.Append("top ");
      sbSql.Append(queryObject.NumberOfRows);
      sbSql.Append(' ');
      sbSql.Append(fieldsPart);
      sbSql.Append(' ');
      sbSql.Append(SQL_KEYWORD_FROM);
      sbSql.Append(' ');
      sbSql.Append(escapedFullTableName);
      sbSql.Append(" e");

      (string, QueryObject)[] lpWhereWithWorkOrders =
        GetQueryObjectSqlWhereClauses(owner, executionOptions, sqlExecutionStep, queryObject, true, enHandlesSortingExternally);

      if (null != lpWhereWithWorkOrders)
      {
        string stSqlStatementBuilderIntermediateResult = sbSql.ToString();
        StringBuilder sbSqlOverall = new StringBuilder(stSqlStatementBuilderIntermediateResult.Length + 300);

        // The shared sbSqlOverall is cleared and refilled for each clause; ToArray runs the Select
        // at once, so each string is taken before the builder is reused.
        result =
          lpWhereWithWorkOrders.Select(
                                       c =>
                                       {
                                         sbSqlOverall.Clear();
                                         sbSqlOverall.Append(stSqlStatementBuilderIntermediateResult);
                                         sbSqlOverall.Append(" ");
                                         sbSqlOverall.Append(c.Item1);

                                         if (!string.IsNullOrEmpty(sortClause))
                                         {
                                           sbSqlOverall.Append(" ");
                                           sbSqlOverall.Append(sortClause);
                                         }

                                         ParameterList plParameters =
                                           GetQueryObjectSqlParameters(owner, executionOptions, c.Item2);

                                         return (sbSqlOverall.ToString(), plParameters);
                                       }).
              ToArray();
        ;
      }
      else
      {
        if (!string.IsNullOrEmpty(sortClause))
        {
          sbSql.Append(" ");
          sbSql.Append(sortClause);
        }

        // Parameters come from queryObject here, because there are no per-clause work orders.
        ParameterList plParameters = GetQueryObjectSqlParameters(owner, executionOptions, queryObject);

        result = new[] { (sbSql.ToString(), plParameters) };
      }
    }
    else
    {
      // The order is the same as in the TOP branch (prefix, hint, fields, FROM, table alias e),
      // but without TOP. Paging is added as a suffix after the where clause.
      if (!string.IsNullOrEmpty(stHint))
      {
        sbSql.Append(' ');
        sbSql.Append(stHint);
      }

      sbSql.Append(' ');
      sbSql.Append(fieldsPart);
      sbSql.Append(' ');
      sbSql.Append(SQL_KEYWORD_FROM);
      sbSql.Append(' ');
      sbSql.Append(escapedFullTableName);
      sbSql.Append(" e");

      // Built once and appended after every where clause, so all statements share the same sort
      // and page window.
      string          stOrderOffsetAndFetch = BuildOrderOffsetFetchClause(queryObject, sortClause);

      (string, QueryObject)[] lpWhereWithWorkOrders =
        GetQueryObjectSqlWhereClauses(owner, executionOptions, sqlExecutionStep, queryObject, false, enHandlesSortingExternally);

      if (null != lpWhereWithWorkOrders)
      {
        string stSqlStatementBuilderIntermediateResult = sbSql.ToString();

        result =
          lpWhereWithWorkOrders.Select(
                                       c =>
                                       (
                                         stSqlStatementBuilderIntermediateResult + " " + c.Item1 +
                                         stOrderOffsetAndFetch,
                                         GetQueryObjectSqlParameters(owner, executionOptions, c.Item2))).
              ToArray();
        ;
      }
      else
      {
        sbSql.Append(stOrderOffsetAndFetch);
        result = new[] { (sbSql.ToString(), GetQueryObjectSqlParameters(owner, executionOptions, queryObject)) };
      }
    }

    return (result);
  }

  /// <summary>
  /// Example: StartIndex 20, NumberOfRows 10 and an empty sortClause give " order by (select null)
  /// offset 20 rows fetch next 10 rows only". sortClause must already contain its ORDER BY
  /// keywords, because it is inserted verbatim.
  /// </summary>
  private static string BuildOrderOffsetFetchClause(QueryObject queryObject, string sortClause)
  {
    StringBuilder sbOrderOffsetAndFetch = new StringBuilder(96);
    sbOrderOffsetAndFetch.Append(' ');
    // SQL Server needs an ORDER BY before OFFSET, so "(select null)" fills that slot without
    // imposing any real order.
    sbOrderOffsetAndFetch.Append(string.IsNullOrEmpty(sortClause) ? "order by (select null)" : sortClause);
    sbOrderOffsetAndFetch.Append(" offset ");
    sbOrderOffsetAndFetch.Append(queryObject.StartIndex.ToString(CultureInfo.InvariantCulture));
    sbOrderOffsetAndFetch.Append(" rows");

    // NumberOfRows 0 leaves out FETCH, so every row after the offset is returned.
    if (0 != queryObject.NumberOfRows)
    {
      sbOrderOffsetAndFetch.Append(" fetch next ");
      sbOrderOffsetAndFetch.Append(queryObject.NumberOfRows.ToString(CultureInfo.InvariantCulture));
      sbOrderOffsetAndFetch.Append(" rows only");
    }

    return sbOrderOffsetAndFetch.ToString();
  }

  [return: NotNullIfNotNull("value")]
  protected override Object? EscapeSqlFilterValueForLike(Basics.GlobalState    owner, Basics.ExecutionOptions executionOptions,
                                                         [System.Diagnostics.CodeAnalysis.NotNullIfNotNull("value")]
                                                         Object? value)
  {
    // In SQL Server LIKE patterns, '[' opens a character set. Only strings that contain it are
    // changed; all other values, including null, are returned as they are.
    if (value is string stValue && -1 != stValue.IndexOf('['))
    {
      // "[[]" is a one-character set holding '[', so it matches a literal bracket, e.g. "a[b"
      // becomes "a[[]b".
      return stValue.Replace("[", "[[]");
    }

    return value;
  }

  /// <summary>
  /// Always reports Unknown for this provider.
  /// </summary>
  public DmlBatchFailureMode InsertBulkFailureMode => DmlBatchFailureMode.Unknown;
}
