/*
 * Holds MySQL helpers of two kinds. The provider method builds a script that adds a column only
 * when information_schema shows it is missing, optionally followed by an update that fills in
 * existing rows. The static class classifies MySQL and MariaDB error numbers, and validates thread
 * ids before they are put into SQL text. It also wraps a single plannable statement in "explain
 * format=json" and masks quoted literals in the plan that comes back.
 */
using System;
#pragma warning disable CS8618

using Draritix.Data.Providers;
using Draritix.Basics;

using System.Collections.Generic;
using Draritix.Data;

using System.Data.Common;
using System.Linq.Expressions;

using System.Runtime.CompilerServices;

using System.Text;
using System.Text.RegularExpressions;


namespace Draritix.Data.Providers.MySql;

/// <summary>
/// A class to implement a provider for MySql.
/// </summary>
public partial class MySqlProvider : AnsiSqlProviderBase
{
    /// <summary>
    /// This is an iterator, so nothing runs until the caller enumerates it, including the argument
    /// checks. It yields the conditional add-column script first, then the fill-in update when a
    /// rule exists. The order matters because the update needs the column to exist. It also writes
    /// into the shared parameters list, adding column_name plus counter for each call.
    /// </summary>
    private IEnumerable<string> EnsureColumnExists2(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string nonStandardizedTableName, ColumnSpecification columnSpecification, int counter, ParameterList parameters)
    {
        if (columnSpecification == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenmsr007", "Column missing.", null);
        }

        if (string.IsNullOrEmpty(nonStandardizedTableName))
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenmsr008", "Table name missing.", null);
        }

        var columnName = columnSpecification.Name;

        // Standardized names are used for the information_schema comparison and the parameters.
        // The escaped forms built next are used only inside the DDL and update text.
        var standardizedTableName = GetStandardizedIdentifier(owner, executionOptions, nonStandardizedTableName, true);
        var standardizedColumnName = GetStandardizedIdentifier(owner, executionOptions, columnName, true);

        var locationName = GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, standardizedTableName, false, false);
        var columnDefinitionName = GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, standardizedColumnName, false, false);

        // Only the first call on a given list adds table_name, so several columns can share one
        // list without a duplicate entry.
        if (!parameters.Contains("table_name"))
        {
            parameters.Add(owner, executionOptions, "table_name", "string", standardizedTableName);
        }

        parameters.Add(owner, executionOptions, $"column_name{counter}", "string", standardizedColumnName);
            
        var columnDataType = ConvertToDatabaseDatatype(owner, executionOptions, nonStandardizedTableName, columnSpecification, true);

        var columnNullClauseAddOn = BuildColumnDefinition(columnSpecification, columnDataType, true);
        // The comment clause is emitted only when Documentation is non-empty, and the text is
        // passed through ValueAsSqlValue.
        var columnCommentClause = string.IsNullOrEmpty(columnSpecification.Documentation) ? string.Empty : " comment " + ValueAsSqlValue(owner, executionOptions, columnSpecification.Documentation, "varchar2");
        var preparedStatementText = $"alter /* itgenmsr038 */ table {locationName} add {columnDefinitionName} {columnNullClauseAddOn}{columnCommentClause}";

        // The alter statement becomes an SQL string literal so that if() can choose it as text for
        // prepare. The next line holds the do-nothing alternative.
        var preparedStatementText2 = ValueAsSqlValue(owner, executionOptions, preparedStatementText, "varchar2");
        var preparedStatementText3 = ValueAsSqlValue(owner, executionOptions, "select 'STOP' /* itgenmsr023, No action required, nor the next step. */", "varchar2");

        // A non-empty MigrationRule takes precedence over DefaultRule.
        var fixDefaultClause = string.IsNullOrEmpty(columnSpecification.MigrationRule)
                                   ? columnSpecification.DefaultRule
                                   : columnSpecification.MigrationRule;

        string fixColumnStatementText;

        if (!string.IsNullOrEmpty(fixDefaultClause))
        {
            // For example, a non-nullable "int" column with rule "1" produces "update … set col =
            // 1 where col = 0;". A nullable column, or any string or char column, gets "… where
            // col is null;" instead.
            if (
                   (!columnSpecification.Nullable)
                && (columnSpecification.DotnetDataType != "string")
                && (columnSpecification.DotnetDataType != "char"))
            {
                fixColumnStatementText = $"update /* itgenmsr021, {columnSpecification.DotnetDataType} */ {locationName} set {columnDefinitionName} = {fixDefaultClause} where {columnDefinitionName} = 0;";
            }
            else
            {
                fixColumnStatementText = $"update /* itgenmsr022, {columnSpecification.DotnetDataType} */ {locationName} set {columnDefinitionName} = {fixDefaultClause} where {columnDefinitionName} is null;";
            }
        }
        else
        {
            fixColumnStatementText = null;
        }

        // The script stores either the stop select or the alter text in @preparedStatement,
        // depending on whether a matching column exists in the current database(). It then
        // prepares and runs that text.
        var preparedStatementCheckSilentDdl = new StringBuilder(512);

        preparedStatementCheckSilentDdl.Append("/* itgenmsr031 Check column ");
        preparedStatementCheckSilentDdl.Append(columnSpecification.ToString());
        preparedStatementCheckSilentDdl.AppendLine(" */");
        preparedStatementCheckSilentDdl.AppendLine("set @preparedStatement = ");
        preparedStatementCheckSilentDdl.AppendLine("(");
        preparedStatementCheckSilentDdl.AppendLine("  select if");
        preparedStatementCheckSilentDdl.AppendLine("         ( ( select count(*)");
        preparedStatementCheckSilentDdl.AppendLine("             from   information_schema.columns cln");
        preparedStatementCheckSilentDdl.AppendLine($"             where  cln.table_name = {AsTextLiteral(standardizedTableName)}");
        preparedStatementCheckSilentDdl.AppendLine("             and    cln.table_schema = database()");
        preparedStatementCheckSilentDdl.AppendLine($"             and    cln.column_name = {AsTextLiteral(standardizedColumnName)}");
        preparedStatementCheckSilentDdl.AppendLine("           ) > 0");
        preparedStatementCheckSilentDdl.AppendLine($"        , {preparedStatementText3}");
        preparedStatementCheckSilentDdl.AppendLine($"        , {preparedStatementText2}");
        preparedStatementCheckSilentDdl.AppendLine("        )");
        preparedStatementCheckSilentDdl.AppendLine(");");
        preparedStatementCheckSilentDdl.AppendLine();
        preparedStatementCheckSilentDdl.AppendLine("prepare bribetra_ensure_column_exists from @preparedStatement;");
        preparedStatementCheckSilentDdl.AppendLine("execute bribetra_ensure_column_exists;");
        // Deallocating frees the fixed statement name so the next script in the same session can
        // prepare it again.
        preparedStatementCheckSilentDdl.AppendLine("deallocate prepare bribetra_ensure_column_exists;");

        string preparedStatementCheckSilentDdlText = preparedStatementCheckSilentDdl.ToString();

        yield return preparedStatementCheckSilentDdlText;

        // The update is yielded whenever a rule is set, whether or not the alter actually ran.
        if (!string.IsNullOrEmpty(fixDefaultClause))
        {
            yield return fixColumnStatementText;
        }
    }
}

/// <summary>
/// Support for the slow statement logger for MySQL, which reports on the performance log of that product.
/// </summary>
/// <remarks>
/// Slow statement reporting for MySQL requires the performance schema which is enabled by default.
/// </remarks>

public static class MySqlSlowStatementSupport
{
    // Backslash-escaped double-quoted literal \"...\".
    private static readonly Regex EscapedQuoteLiteral = new Regex(@"\\""(?:[^""\\]|\\.)*\\""", RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant, TimeSpan.FromSeconds(1));

    // string literal '...'.
    private static readonly Regex QuotedLiteral = new Regex(@"'(?:[^'\\]|\\.|'')*'", RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant, TimeSpan.FromSeconds(1));

    public static bool IsMissingRight(int number)
    {
        return number == 1044                   // Access denied
            || number == 1142                   // table select denied
            || number == 1143                   // column select denied
            || number == 1227;                  // performance_schema not granted
    }

    public static bool IsServerTimeout(int number)
    {
        return number == 3024                   // max_execution_time
            || number == 1969;                  // max_statement_time, MariaDB
    }

    public static bool IsInterrupted(int number)
    {
        return number == 1317;                  // query interrupted
    }

    /// <remarks>
    /// A backend id must be a positive whole number.
    /// </remarks>

    public static bool IsBackendId(string threadId)
    {
        // Anything longer than 10 characters is rejected before the digit scan. For example,
        // "12345678901" returns false.
        if (string.IsNullOrEmpty(threadId) || threadId.Length > 10)
        {
            return false;
        }

        foreach (var c in threadId)
        {
            // Only ASCII '0' to '9' are accepted, unlike char.IsDigit, which also accepts other
            // Unicode digits. A leading '-' fails here, so "-1" returns false.
            if (c < '0' || c > '9')
            {
                return false;
            }
        }

        // Only the exact string "0" is rejected at this point. "42" returns true.
        return threadId != "0";
    }

    public static string BuildPlanStatement(string sql, StatementTextDialect dialect)
    {
        // The cleaned copy is used only for the checks. The returned explain wraps the caller's
        // original sql.
        var cleaned = SlowStatementTextCleaner.Clean(sql, dialect, int.MaxValue, null).Text.TrimStart();

        // Returns null for text holding more than one statement, and also when no head matches.
        if (SlowStatementTextCleaner.HasMultipleStatements(cleaned))
        {
            return null;
        }

        foreach (var head in PlanableHeads)
        {
            if (!cleaned.StartsWith(head, StringComparison.OrdinalIgnoreCase))
            {
                continue;
            }

            // Whole-word head only.
            if (cleaned.Length != head.Length && char.IsLetterOrDigit(cleaned[head.Length]))
            {
                continue;
            }

            return "explain format=json " + sql;
        }

        return null;
    }

    public static string BuildAfterCancelCheckStatement(string threadId)
    {
        // The id is placed into the statement as a bare number, so it must pass IsBackendId first.
        if (!IsBackendId(threadId))
        {
            throw new ArgumentException("A thread identity is a positive whole number.", nameof(threadId));
        }

        // The result is 'unknown' when the performance schema is off, 'idle' for a Sleep command,
        // 'active' for any other command, and 'gone' when no threads row has that processlist_id.
        FormattableString sql = $"select if(@@performance_schema = 0, 'unknown', coalesce((select case when t.processlist_command = 'Sleep' then 'idle' else 'active' end from performance_schema.threads t where t.processlist_id = {threadId}), 'gone'))";
		
        return FormattableString.Invariant(sql);
    }

    public static string ScrubPlan(string plan)
    {
        // Backslash-escaped double-quoted literals are replaced first, then single-quoted ones.
        // For example, \"abc\" and 'x''y' both become '?'. Each regex has a one-second timeout,
        // and a match that runs longer throws RegexMatchTimeoutException.
        return QuotedLiteral.Replace(EscapedQuoteLiteral.Replace(plan, "'?'"), "'?'");
    }

    /// <summary>
    /// The heads are matched case-insensitively and must be followed by a non-alphanumeric
    /// character or the end of the text.
    /// </summary>
    private static readonly string[] PlanableHeads = new[]
    {
        "select",
        "with",
        "insert",
        "update",
        "delete",
        "replace"
    };
}
