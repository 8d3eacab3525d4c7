/*
 * Turns commands typed into a monitor shell, parsed with the UniversalShell grammar, into text
 * tables built from one server statistics snapshot. Each statement's Visit override builds its own
 * TextTableWriter and fills it with TextTables drawn from the snapshot's connections, databases
 * and configured users, and from the SQL statements and errors recorded per connection.
 * VisitChildren merges the writers returned by child nodes into one, and ShouldVisitNextChild
 * stops visiting as soon as a writer is flagged HasWritten, which the exit statement does. The
 * detail commands take a quoted partial id, unquoted by GetLiteralString, and list every item
 * whose id contains it as a substring. Every label and title is looked up through Translations
 * with the shared state and options.
 */
#nullable enable
namespace AddressBlocking;

using System.Collections.Generic;

using Antlr4.Runtime;
using Antlr4.Runtime.Misc;
using Antlr4.Runtime.Tree;

using Newtonsoft.Json;

using Draritix.Basics;
using Draritix.Data;
using Draritix.UniversalSQL.Server.Models.Configuration;
using Draritix.UniversalSQL.Server.Monitor;
using Draritix.UniversalSQL.Server.Statistics;

using System;
using System.Linq;

using static Draritix.Basics.Helpers;

/// <summary>
/// Every visit returns a TextTableWriter. Statement rules build a fresh one, and parent rules get
/// the merged writer from VisitChildren.
/// </summary>
internal class MonitorShellVisitor
    : UniversalShellBaseVisitor<TextTableWriter>
{
    /// <summary>
    /// Passed to every translation lookup and to every Columns, TextTable and AddTable call, so all
    /// output uses the same global state.
    /// </summary>
    private GlobalState state { get; set; }

    /// <summary>
    /// Passed with state into every translation and table call. It is also the options object
    /// handed to the exceptions raised for bad input.
    /// </summary>
    private ExecutionOptions options { get; set; }

    private readonly SqlExecutionStep sqlExecutionStep;

    /// <summary>
    /// Every command reads this snapshot. The Visit methods take a parse context parameter that is
    /// also named context, so they must write this.context to reach the snapshot. Within this class
    /// it is only assigned by the constructor.
    /// </summary>
    private ServerStatisticsSnapshot context;

    /// <summary>
    /// Creates an instance.
    /// </summary>
    public MonitorShellVisitor(GlobalState state, ExecutionOptions options, ServerStatisticsSnapshot context)
    {
        this.state = state;
        this.options = options;

        this.context = context;
    }

    /// <summary>
    /// Decides whether VisitChildren goes on to the next sibling. It returns false once the merged
    /// result has HasWritten set, so nothing after that point is visited or printed.
    /// </summary>
    protected override bool ShouldVisitNextChild([NotNull] IRuleNode node, TextTableWriter result)
    {
        // The flag is raised by VisitExitStmt and carried upward by VisitChildren. When an exit
        // statement appears, the statements after it are therefore skipped at every level of the
        // tree.
        if (result.HasWritten)
        {
            return false;
        }

        return base.ShouldVisitNextChild(node, result);
    }

    /// <summary>
    /// Replaces the default aggregation for rule nodes without their own override. It starts from
    /// an empty writer and merges each visited child into it, so parent rules return the combined
    /// output of their statements.
    /// </summary>
    public override TextTableWriter VisitChildren([NotNull] IRuleNode node)
    {
        var result = new TextTableWriter();

        var childCount = node.ChildCount;
        // The stop check runs before each child, against the result merged so far. A child that
        // raises HasWritten is still merged, but the child after it is never visited.
        for (int i = 0; i < childCount && ShouldVisitNextChild(node, result); i++)
        {
            var childResult = node.GetChild(i).Accept(this);

            // Terminal nodes go through the base visitor's default result, which can be null.
            // Those null results are skipped.
            if (childResult != null)
            {
                // Only the flag and the Lines of a child writer carry over. Nothing else the child
                // writer holds is copied into the merged result.
                if (childResult.HasWritten)
                {
                    result.HasWritten = true;
                }

                // Lines are appended in child order, so the output of several statements appears
                // in the order they were typed.
                foreach (var s in childResult.Lines)
                {
                    result.Lines.Add(s);
                }
            }
        }

        return result;
    }

    /// <summary>
    /// The statement and description texts are fixed in this table. Adding a new shell command
    /// needs a matching row here for it to show up in help.
    /// </summary>
    public override TextTableWriter VisitHelpStmt([NotNull] UniversalShell.HelpStmtContext context)
    {
        var result = new TextTableWriter();

        var columns = new Columns(state, options);
        columns.Add(new Column { Label = Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_statement}"), Width = 30 });
        columns.Add(new Column { Label = Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_description}"), Width = 70 });

        // The first argument to TextTable is the column set, and the last string is the table
        // title.
        var dbms = new TextTable(state, options, columns, Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_instructions}"));
        dbms.Rows.Add(new TextTableRow("exit", Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_exit_mon_dot}")));
        dbms.Rows.Add(new TextTableRow("help", Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_show_help_dot}")));
        dbms.Rows.Add(new TextTableRow("show active connections", Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_show_act_conn}")));
        dbms.Rows.Add(new TextTableRow("show connections", Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_show_all_conn_dot}")));
        dbms.Rows.Add(new TextTableRow("show connection details id <ID PARTIAL>", Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_show_conn_details_dot}")));
        dbms.Rows.Add(new TextTableRow("show users", Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_show_all_user_dot}")));
        dbms.Rows.Add(new TextTableRow("show user details id <ID PARTIAL>", Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_show_user_details_dot}")));
        dbms.Rows.Add(new TextTableRow("show databases", Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_show_all_db_dot}")));
        dbms.Rows.Add(new TextTableRow("show database details id <ID PARTIAL>", Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_show_db_details_dot}")));
        dbms.Rows.Add(new TextTableRow("show server statistics", Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_show_server_stats_dot}")));
        result.AddTable(state, options, dbms);

        return result;
    }

    /// <summary>
    /// Sums over every connection entry in the snapshot, inactive ones included. If the snapshot or
    /// its ConnectionStatistics is missing, the writer comes back with no lines at all.
    /// </summary>
    public override TextTableWriter VisitShowServerStatisticsStmt([NotNull] UniversalShell.ShowServerStatisticsStmtContext context)
    {
        var result = new TextTableWriter();

        if (this.context?.ConnectionStatistics != null)
        {
            // Puts a blank line before the table to separate it from whatever came before.
            result.AddLine(state, options, string.Empty);

            var connections = this.context?.ConnectionStatistics.List;

            if (connections != null)
            {
                var columns = new Columns(state, options);
                columns.Add(new Column { Label = Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_aspect}"), Width = 30, TruncateOnOverflow = true });
                columns.Add(new Column { Label = Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_value}"), Width = 20, Alignment = ColumnAlignment.Right });

                var dbms = new TextTable(state, options, columns, Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_server_statistics}"));
                // "Handled" is the total number of connection entries. The next row counts only
                // those flagged Active. For example, 5 entries with 2 active give 5 and 2.
                dbms.Rows.Add(new TextTableRow(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_connections_handled}"), connections.Count));
                dbms.Rows.Add(new TextTableRow(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_connections_active}"), connections.Count(u => u.Value.Active)));
                // The totals add up the per-connection counters. For example, connections with 10
                // and 32 statements give 42.
                dbms.Rows.Add(new TextTableRow(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_total_sql_stmt_count}"), connections.Sum(u => u.Value.TotalSqlStatementCount)));
                dbms.Rows.Add(new TextTableRow(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_total_received_b}"), connections.Sum(u => u.Value.TotalReceivedByteCount)));
                dbms.Rows.Add(new TextTableRow(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_total_sent_b}"), connections.Sum(u => u.Value.TotalReturnedByteCount)));
                dbms.Rows.Add(new TextTableRow(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_total_rows_sent}"), connections.Sum(u => u.Value.TotalSqlStatementRowCount)));
                dbms.Rows.Add(new TextTableRow(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_total_error_count}"), connections.Sum(u => u.Value.ReturnedErrorCount)));
                // Shows the latest last-error time across all connections, taken with Max.
                dbms.Rows.Add(new TextTableRow(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_last_error}"), connections.Max(u => u.Value.LastReturnedErrorOccurrenceUtc)));
                result.AddTable(state, options, dbms);
            }
        }

        return result;
    }

    /// <summary>
    /// Unquotes a string literal token from the shell grammar. The first character is taken as the
    /// quote, the first and last characters are dropped, and each doubled quote becomes a single
    /// one. For example, 'ab''c' becomes ab'c. An empty result is returned as null, and callers
    /// treat null as a missing id.
    /// </summary>
    private static string GetLiteralString(GlobalState state, ExecutionOptions options, SqlExecutionStep sqlExecutionStep, UniversalShell.StringConstantContext stringContext)
    {
        string? partialId;

        // Only the STRING_C alternative is accepted. Any other kind of string constant raises a
        // system exception rather than returning a value.
        if (stringContext.STRING_C() != null)
        {
            // GetText returns the raw token text, including the enclosing quotes.
            partialId = stringContext.GetText();
            if (string.IsNullOrEmpty(partialId))
            {
                partialId = null;
            }
            else
            {
                var quoteCharacter = partialId[0];
                // The quote character is read from the token itself, so the same code handles
                // either quote style the grammar allows. Only a doubled copy of that same
                // character is collapsed.
                partialId = partialId.Substring(1, partialId.Length - 2).Replace($"{quoteCharacter}{quoteCharacter}", $"{quoteCharacter}");

                // A literal such as '' has nothing between its quotes. It becomes null here, which
                // makes the calling command raise its missing-id validation error.
                if (string.IsNullOrEmpty(partialId))
                {
                    partialId = null;
                }
                else
                {
                    // Interning makes equal ids share one string instance. A non-empty result is
                    // always returned as the interned copy.
                    partialId = string.Intern(partialId);
                }
            }
        }
        else
        {
            // The error code and translated message identify an unexpected token type, not a user
            // input mistake.
            throw new DraritixSystemException(
                state, options, "itgensmr006",
                Translations.GetTranslation(state, options, "{res:fenladex_uss_unexpected_string_type_dot}"), null, null,
                null, null, false, null, false);
        }

        return partialId;
    }

    /// <summary>
    /// Prints one table per database whose Id, as a string, contains the given fragment. Matches
    /// are ordered by that string. The match is an ordinal, case-sensitive substring test, so an
    /// empty fragment is rejected before any lookup.
    /// </summary>
    public override TextTableWriter VisitShowDatabaseDetailsStmt([NotNull] UniversalShell.ShowDatabaseDetailsStmtContext context)
    {
        var result = new TextTableWriter();
        // The partial id comes from the partialDatabaseId rule, whose string constant is unquoted
        // by GetLiteralString.
        var partialDatabaseId = GetLiteralString(state, options, sqlExecutionStep, context.partialDatabaseId().stringConstant());

        // Empty and null are both rejected. A literal like '' reaches this point as null.
        if (string.IsNullOrEmpty(partialDatabaseId))
        {
            throw new ValidationException(
                state, options, "itgensmr008",
                Translations.GetTranslation(state, options, "{res:fenladex_uss_partial_conn_id_missing_dot}"), null, null,
                null, null, false, null,
                null);
        }

        // Without a database list nothing is printed, not even the header line. The header line
        // repeats the fragment the user searched for.
        if (this.context?.Databases != null)
        {
            result.AddLine(state, options, Draritix.Basics.StringifyFormat.FormatSafe(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_db_part_id_par1}"), partialDatabaseId));

            // Ordering on the Id string, not the Id value, keeps the order the same as the order
            // of the text being matched.
            foreach (var database in this.context.Databases
                .Where(u => u.Id.ToString().Contains(partialDatabaseId))
                .OrderBy(u => u.Id.ToString()))
            {
                // Counts active connections whose DatabaseName matches database.Name, ignoring
                // case. A missing connection list gives 0 through the ?? fallback.
                var activeConnectionCount = this.context?.ConnectionStatistics?.List?.Count(u => u.Value.Active && string.Equals(u.Value.DatabaseName, database.Name, StringComparison.OrdinalIgnoreCase)) ?? 0;
                // Distinct user names among those same active connections. For example, three
                // active connections from users a, a and b give 3 connections and 2 users.
                var activeUserCount = this.context?.ConnectionStatistics?.List?.Where(u => u.Value.Active && string.Equals(u.Value.DatabaseName, database.Name, StringComparison.OrdinalIgnoreCase)).DistinctBy(u => u.Value.UserName).Count() ?? 0;

                var columns = new Columns(state, options);
                columns.Add(new Column {Label = Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_aspect}"), Width = 25});
                columns.Add(new Column {Label = Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_value}"), Width = 60});

                var dbms = new TextTable(state, options, columns, Draritix.Basics.StringifyFormat.FormatSafe(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_db_id_par1}"), database.Id));
                dbms.Rows.Add(new TextTableRow(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_id}"), database.Id));
                // The group column shows the name of the database's Parent and is null when there
                // is no parent.
                dbms.Rows.Add(new TextTableRow(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_group}"), database.Parent?.Name));
                dbms.Rows.Add(new TextTableRow(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_name}"), database.Name));
                dbms.Rows.Add(new TextTableRow(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_data_container_count}"), database.DataContainers.Count));
                dbms.Rows.Add(new TextTableRow(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_active_connections}"), activeConnectionCount));
                dbms.Rows.Add(new TextTableRow(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_active_users}"), activeUserCount));
                // The licence flag is computed for each database with the current state and
                // options.
                dbms.Rows.Add(new TextTableRow(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_is_licensed}"), database.IsUseLicensed(state, options)));
                dbms.Rows.Add(new TextTableRow(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_is_valid}"), database.IsValidIncludingChildren));

                dbms.Rows.Add(new TextTableRow(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_source_file_name_path}"), database.SourceFileNamePath));

                dbms.Rows.Add(new TextTableRow(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_short_description}"), database.ShortDescription));
                dbms.Rows.Add(new TextTableRow(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_description}"), database.Description));
                result.AddTable(state, options, dbms);
            }

            // A trailing blank line is added once after all matching tables, even when nothing
            // matched.
            result.AddLine(state, options, string.Empty);
        }

        return result;
    }
    
    /// <summary>
    /// Lists configured users whose LogOnCode contains the fragment, ordered by LogOnCode. Users
    /// with a null LogOnCode never match.
    /// </summary>
    public override TextTableWriter VisitShowUserDetailsStmt([NotNull] UniversalShell.ShowUserDetailsStmtContext context)
    {
        var result = new TextTableWriter();
        // Unquoted the same way as the other partial ids, so an empty literal is rejected just
        // below.
        var partialUserId = GetLiteralString(state, options, sqlExecutionStep, context.partialUserId().stringConstant());

        if (string.IsNullOrEmpty(partialUserId))
        {
            throw new ValidationException(
                state, options, "itgensmr009",
                Translations.GetTranslation(state, options, "{res:fenladex_uss_partial_user_id_missing_dot}"), null, null,
                null, null, false, null,
                null);
        }

        // Users come from the local configuration in the snapshot, not from the connections. A
        // configured user with no connections still gets a table showing zero counts.
        var users = this.context?.Config?.Local?.TdsUsers?.List;
        if (users != null)
        {
            result.AddLine(state, options, Draritix.Basics.StringifyFormat.FormatSafe(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_user_part_id_par1}"), partialUserId));

            foreach (var user in users
                .Where(u => u.LogOnCode?.Contains(partialUserId) ?? false)
                .OrderBy(u => u.LogOnCode))
            {
                // Counts every connection entry whose UserName exactly equals the LogOnCode,
                // regardless of its Active flag. The comparison is ordinal and case-sensitive.
                var activeConnections = this.context?.ConnectionStatistics?.List?.Count(u => u.Value.UserName == user.LogOnCode) ?? 0;
                // Connected databases is the number of distinct DatabaseServerName values among
                // that user's connections, with no filter on Active.
                var connectedDatabases = this.context?.ConnectionStatistics?.List?.Where(u => u.Value.UserName == user.LogOnCode).DistinctBy(u => u.Value.DatabaseServerName).Count() ?? 0;

                var columns = new Columns(state, options);
                columns.Add(new Column {Label = Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_aspect}"), Width = 30});
                columns.Add(new Column {Label = Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_value}"), Width = 50});

                var dbms = new TextTable(state, options, columns, Draritix.Basics.StringifyFormat.FormatSafe(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_user_id_par1}"), user.LogOnCode));
                dbms.Rows.Add(new TextTableRow(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_active_connections}"), activeConnections));
                dbms.Rows.Add(new TextTableRow(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_connected_databases}"), connectedDatabases));
                result.AddTable(state, options, dbms);
            }

            result.AddLine(state, options, string.Empty);
        }

        return result;
    }

    /// <summary>
    /// Prints details for every connection whose key string contains the fragment, in key string
    /// order. Each match gets three tables: its attributes, its recorded errors, and its recorded
    /// SQL statements.
    /// </summary>
    public override TextTableWriter VisitShowConnectionDetailsStmt([NotNull] UniversalShell.ShowConnectionDetailsStmtContext context)
    {
        var result = new TextTableWriter();
        var partialConnectionId = GetLiteralString(state, options, sqlExecutionStep, context.partialConnectionId().stringConstant());

        if (string.IsNullOrEmpty(partialConnectionId))
        {
            throw new ValidationException(
                state, options, "itgensmr007",
                Translations.GetTranslation(state, options, "{res:fenladex_uss_partial_conn_id_missing_dot}"), null, null,
                null, null, false, null,
                null);
        }

        if (this.context?.ConnectionStatistics?.List != null)
        {
            result.AddLine(state, options, Draritix.Basics.StringifyFormat.FormatSafe(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_conn_part_id_par1}"), partialConnectionId));

            // Captured once so that every age and idle time on this page is measured from the same
            // instant.
            var utcNow = DateTime.UtcNow;

            // The filter and the ordering both use the dictionary key's string form. The title,
            // however, shows details.ConnectionId.
            foreach (var connection in this.context.ConnectionStatistics.List
                .Where(u => u.Key.ToString().Contains(partialConnectionId))
                .OrderBy(u => u.Key.ToString()))
            {
                var details = connection.Value;

                var columns = new Columns(state, options);
                columns.Add(new Column {Label = Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_aspect}"), Width = 30});
                columns.Add(new Column {Label = Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_value}"), Width = 50});

                var dbms = new TextTable(state, options, columns, Draritix.Basics.StringifyFormat.FormatSafe(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_conn_id_par1}"), details.ConnectionId));
                dbms.Rows.Add(new TextTableRow(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_active}"), details.Active));
                dbms.Rows.Add(new TextTableRow(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_user_name}"), details.UserName));
                dbms.Rows.Add(new TextTableRow(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_user_validated}"), details.UserValidated));
                dbms.Rows.Add(new TextTableRow(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_tls_configured}"), details.TlsConfigured));
                dbms.Rows.Add(new TextTableRow(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_database_server_name}"), details.DatabaseServerName));
                dbms.Rows.Add(new TextTableRow(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_database}"), details.DatabaseName));
                dbms.Rows.Add(new TextTableRow(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_server_hostname}"), details.ServerHostName));
                dbms.Rows.Add(new TextTableRow(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_request_id}"), details.RequestId));
                dbms.Rows.Add(new TextTableRow(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_client_trace_connection_id}"), details.ClientTraceConnectionId));
                dbms.Rows.Add(new TextTableRow(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_client_trace_activity_id}"), details.ClientTraceActivityId));
                dbms.Rows.Add(new TextTableRow(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_pool_identity_id}"), details.PoolIdentityId));
                dbms.Rows.Add(new TextTableRow(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_language}"), details.Language));
                dbms.Rows.Add(new TextTableRow(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_application_name}"), details.AppName));
                dbms.Rows.Add(new TextTableRow(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_client_host_name}"), details.ClientHostname));
                dbms.Rows.Add(new TextTableRow(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_tds_version}"), details.TdsVersion));
                dbms.Rows.Add(new TextTableRow(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_message_number}"), details.MessageNumber));
                dbms.Rows.Add(new TextTableRow(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_mode}"), details.Mode));
                dbms.Rows.Add(new TextTableRow(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_phase}"), details.Phase));
                dbms.Rows.Add(new TextTableRow(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_library_name}"), details.LibraryName));
                dbms.Rows.Add(new TextTableRow(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_packet_size}"), details.PacketSize));
                dbms.Rows.Add(new TextTableRow(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_program_name}"), details.ProgName));
                dbms.Rows.Add(new TextTableRow(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_program_version}"), details.ProgVersion));
                dbms.Rows.Add(new TextTableRow(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_local_ip_address}"), details.LocalIPv6Address));
                dbms.Rows.Add(new TextTableRow(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_local_ip_port}"), details.LocalIpPort));
                dbms.Rows.Add(new TextTableRow(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_remote_ip_address}"), details.RemoteIPv6Address));
                dbms.Rows.Add(new TextTableRow(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_remote_ip_port}"), details.RemoteIpPort));
                dbms.Rows.Add(new TextTableRow(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_success}"), details.Success));
                dbms.Rows.Add(new TextTableRow(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_start_utc}"), details.StartUtc));
                dbms.Rows.Add(new TextTableRow(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_end_utc}"), details.EndUtc));
                // Age is measured up to EndUtc for a closed connection and up to now for an open
                // one. For example, a start of 10:00:00 with no end, read at 10:01:30, gives 90
                // seconds.
                dbms.Rows.Add(new TextTableRow(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_age_sec}"), ((details.EndUtc ?? utcNow) - details.StartUtc).TotalSeconds));

                // A row with both cells null acts as a blank separator between groups of rows.
                dbms.Rows.Add(new TextTableRow(null, null));
                dbms.Rows.Add(new TextTableRow(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_current_operation}"), details.CurrentOperation));
                // Serialising with Json.NET wraps the statement in quotes and escapes line breaks,
                // so a multi-line statement fits in one cell. A null statement prints as null.
                dbms.Rows.Add(new TextTableRow(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_last_sql_stmt}"), JsonConvert.SerializeObject(details.LastSqlStatement)));
                dbms.Rows.Add(new TextTableRow(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_last_sql_stmt_row_count}"), details.LastSqlStatementRowCount));
                // Seconds since the last SQL statement, or an empty value if the connection never
                // ran one.
                dbms.Rows.Add(new TextTableRow(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_last_sql_activity_sec}"), details.LastSqlStatementUtc != null ? (utcNow - details.LastSqlStatementUtc)?.TotalSeconds : null));
                dbms.Rows.Add(new TextTableRow(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_last_error_severity}"), details.LastReturnedErrorSeverity));
                dbms.Rows.Add(new TextTableRow(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_last_error_number}"), details.LastReturnedErrorNumber));
                dbms.Rows.Add(new TextTableRow(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_last_error_message}"), details.LastReturnedErrorMessage));
                dbms.Rows.Add(new TextTableRow(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_last_error_line_number}"), details.LastReturnedErrorLineNumber));
                dbms.Rows.Add(new TextTableRow(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_last_error}"), details.LastReturnedErrorOccurrenceUtc));
                dbms.Rows.Add(new TextTableRow(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_last_error_sql_stmt}"), JsonConvert.SerializeObject(details.LastReturnedErrorSqlStatement)));
                dbms.Rows.Add(new TextTableRow(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_unhandled_error_code}"), details.UnhandledErrorCode));
                dbms.Rows.Add(new TextTableRow(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_unhandled_error_message}"), details.UnhandledErrorMessage));
                dbms.Rows.Add(new TextTableRow(null, null));
                dbms.Rows.Add(new TextTableRow(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_total_error_count}"), details.ReturnedErrorCount));
                dbms.Rows.Add(new TextTableRow(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_total_row_count}"), details.TotalSqlStatementRowCount));
                dbms.Rows.Add(new TextTableRow(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_total_received_b}"), details.TotalReceivedByteCount));
                dbms.Rows.Add(new TextTableRow(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_total_sent_b}"), details.TotalReturnedByteCount));
                result.AddTable(state, options, dbms);

                // The second table lists each recorded error of this connection, one row per
                // error, using seven columns of fixed width.
                var columns6 = new Columns(state, options);
                columns6.Add(new Column {Label = Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_id}"), Width = 36});
                columns6.Add(new Column {Label = Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_date_occurred}"), Width = 23, Alignment = ColumnAlignment.Center});
                columns6.Add(new Column {Label = Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_severity}"), Width = 10, Alignment = ColumnAlignment.Center});
                columns6.Add(new Column {Label = Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_number}"), Width = 10, Alignment = ColumnAlignment.Center});
                columns6.Add(new Column {Label = Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_line_number}"), Width = 12, Alignment = ColumnAlignment.Right});
                columns6.Add(new Column {Label = Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_message}"), Width = 30, Alignment = ColumnAlignment.Left});
                columns6.Add(new Column {Label = Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_sql_statement}"), Width = 50, Alignment = ColumnAlignment.Left});

                var table6 =
                    new TextTable(state, options, columns6, Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_errors}"));

                // The errors come from SnapshotErrors on the connection details, and every entry
                // becomes one row.
                var errors = details.SnapshotErrors();

                foreach (var error in errors)
                {
                    var row6 = new TextTableRow(
                        error.Id,
                        error.DateOccurredUtc,
                        error.Severity,
                        error.Number,
                        error.LineNumber,
                        error.Message,
                        JsonConvert.SerializeObject(error.SqlStatement));

                    table6.Rows.Add(
                        row6);
                }

                result.AddTable(state, options, table6);
                
                // The third table lists each recorded SQL statement of this connection by id and
                // time.
                var columns7 = new Columns(state, options);

                columns7.Add(new Column
                {
                    Label = Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_id}"),
                    Width = 36
                });

                columns7.Add(new Column
                {
                    Label = Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_date_occurred}"),
                    Width = 23,
                    Alignment = ColumnAlignment.Center
                });

                columns7.Add(new Column
                {
                    Label = Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_sql_statement}"),
                    Width = 100
                });

                var table7 =
                    new TextTable(state, options, columns7, Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_sql_statements}"));

                // The statements come from SnapshotSqlStatements. The same call feeds
                // VisitShowStatementDetailsStmt, where the ids are searched.
                var sqlStatements = details.SnapshotSqlStatements();

                foreach (var sqlStatement in sqlStatements)
                {
                    var row7 = new TextTableRow(
                        sqlStatement.Id,
                        sqlStatement.DateOccurredUtc,
                        JsonConvert.SerializeObject(sqlStatement.Statement));

                    table7.Rows.Add(
                        row7);
                }

                result.AddTable(state, options, table7);
            }

            // A single blank line closes the whole list, after all matched connections.
            result.AddLine(state, options, string.Empty);
        }

        return result;
    }

    /// <summary>
    /// Searches the recorded SQL statements of every connection for ids containing the fragment.
    /// Connections are visited in key string order, and within each connection the matching
    /// statements are ordered by id string.
    /// </summary>
    public override TextTableWriter VisitShowStatementDetailsStmt([NotNull] UniversalShell.ShowStatementDetailsStmtContext context)
    {
        var result = new TextTableWriter();
        var partialStatementId = GetLiteralString(state, options, sqlExecutionStep, context.partialStatementId().stringConstant());

        if (string.IsNullOrEmpty(partialStatementId))
        {
            throw new ValidationException(
                state, options, "itgensmr010",
                Translations.GetTranslation(state, options, "{res:fenladex_uss_partial_conn_id_missing_dot}"), null, null,
                null, null, false, null,
                null);
        }

        // Without a connection list nothing is printed. With one, the header line is printed even
        // if no statement matches.
        if (this.context?.ConnectionStatistics?.List != null)
        {
            result.AddLine(state, options, Draritix.Basics.StringifyFormat.FormatSafe(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_conn_part_id_par1}"), partialStatementId));

            foreach (var connection in this.context.ConnectionStatistics.List
                .OrderBy(u => u.Key.ToString()))
            {
                // Each connection's statements are filtered on their own. Matches from different
                // connections are therefore grouped by connection, not ordered by id overall.
                foreach (var sqlStatement in connection.Value.SnapshotSqlStatements()
                    .Where(u => u.Id.ToString().Contains(partialStatementId))
                    .OrderBy(u => u.Id.ToString()))
                {
                    var columns = new Columns(state, options);
                    columns.Add(new Column { Label = Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_aspect}"), Width = 30 });
                    columns.Add(new Column { Label = Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_value}"), Width = 50 });

                    var dbms = new TextTable(state, options, columns, Draritix.Basics.StringifyFormat.FormatSafe(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_user_id_par1}"), sqlStatement.Id));
                    dbms.Rows.Add(new TextTableRow(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_id}"), sqlStatement.Id));
                    dbms.Rows.Add(new TextTableRow(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_date_occurred}"), sqlStatement.DateOccurredUtc));
                    dbms.Rows.Add(new TextTableRow(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_row_count}"), sqlStatement.RowCount));
                    // The statement text goes into the cell as it is, not JSON-serialised as in
                    // the connection details view.
                    dbms.Rows.Add(new TextTableRow(Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_statement}"), sqlStatement.Statement));
                    result.AddTable(state, options, dbms);
                }
            }

            result.AddLine(state, options, string.Empty);
        }

        return result;
    }

    /// <summary>
    /// An empty statement yields an empty writer without HasWritten, so the statements after it
    /// still run.
    /// </summary>
    public override TextTableWriter VisitEmptyStmt([NotNull] UniversalShell.EmptyStmtContext context)
    {
        return new TextTableWriter();
    }

    /// <summary>
    /// Returns no lines but sets HasWritten. VisitChildren then stops visiting siblings and carries
    /// the flag up to every ancestor.
    /// </summary>
    public override TextTableWriter VisitExitStmt([NotNull] UniversalShell.ExitStmtContext context)
    {
        return new TextTableWriter { HasWritten = true };
    }

    /// <summary>
    /// true keeps connection entries whose Active flag is false as well.
    /// </summary>
    public override TextTableWriter VisitShowConnectionsStmt([NotNull] UniversalShell.ShowConnectionsStmtContext context)
    {
        return this.CreateServerConnectionList(true);
    }

    /// <summary>
    /// false leaves only the connections flagged Active.
    /// </summary>
    public override TextTableWriter VisitShowActiveConnectionsStmt([NotNull] UniversalShell.ShowActiveConnectionsStmtContext context)
    {
        return this.CreateServerConnectionList(false);
    }

    /// <summary>
    /// One row per database, ordered by the Id value itself rather than its string form. Counts are
    /// worked out as in the database details view.
    /// </summary>
    public override TextTableWriter VisitShowDatabasesStmt([NotNull] UniversalShell.ShowDatabasesStmtContext context)
    {
        var result = new TextTableWriter();

        if (this.context?.Databases != null)
        {
            var columns = new Columns(state, options);
            columns.Add(new Column { Label = Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_id}"), Width = 36 });
            columns.Add(new Column { Label = Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_name}"), Width = 30, TruncateOnOverflow = true });
            columns.Add(new Column { Label = Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_data_container_count}"), Width = 22, Alignment = ColumnAlignment.Right });
            columns.Add(new Column { Label = Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_active_connections}"), Width = 20, Alignment = ColumnAlignment.Right });
            columns.Add(new Column { Label = Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_active_users}"), Width = 20, Alignment = ColumnAlignment.Right });

            var dbms = new TextTable(state, options, columns, Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_database}"));

            foreach (var database in this.context.Databases
                .OrderBy(u => u.Id))
            {
                // Both counts match active connections against the database name, ignoring case,
                // and fall back to 0 when the snapshot has no connection list.
                var activeConnectionCount = this.context?.ConnectionStatistics?.List?.Count(u => u.Value.Active && string.Equals(u.Value.DatabaseName, database.Name, StringComparison.OrdinalIgnoreCase)) ?? 0;
                var activeUserCount = this.context?.ConnectionStatistics?.List?.Where(u => u.Value.Active && string.Equals(u.Value.DatabaseName, database.Name, StringComparison.OrdinalIgnoreCase)).DistinctBy(u => u.Value.UserName).Count() ?? 0;

                var row = new TextTableRow(
                    database.Id,
                    database.Name,
                    database.DataContainers.Count,
                    activeConnectionCount,
                    activeUserCount);

                dbms.Rows.Add(row);
            }

            result.AddTable(state, options, dbms);
        }

        return result;
    }
    
    /// <summary>
    /// One row per configured user, ordered by LogOnCode. The connection and database counts use
    /// the same exact-match rules as the user details view.
    /// </summary>
    public override TextTableWriter VisitShowUsersStmt([NotNull] UniversalShell.ShowUsersStmtContext context)
    {
        var result = new TextTableWriter();

        var users = this.context?.Config?.Local?.TdsUsers?.List;
        if (users != null)
        {
            var columns = new Columns(state, options);
            columns.Add(new Column { Label = Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_log_on_code}"), Width = 30 });
            columns.Add(new Column { Label = Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_active_connections}"), Width = 20, Alignment = ColumnAlignment.Right });
            columns.Add(new Column { Label = Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_connected_databases}"), Width = 20, Alignment = ColumnAlignment.Right });

            var dbms = new TextTable(state, options, columns, Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_users}"));

            foreach (var user in users
                .OrderBy(u => u.LogOnCode))
            {
                // Like the user details view, this counts every connection entry for the user, not
                // only the active ones.
                var activeConnections = this.context?.ConnectionStatistics?.List?.Count(u => u.Value.UserName == user.LogOnCode) ?? 0;
                var connectedDatabases = this.context?.ConnectionStatistics?.List?.Where(u => u.Value.UserName == user.LogOnCode).DistinctBy(u => u.Value.DatabaseServerName).Count() ?? 0;

                var row = new TextTableRow(
                    user.LogOnCode,
                    activeConnections,
                    connectedDatabases);

                dbms.Rows.Add(row);
            }

            result.AddTable(state, options, dbms);
        }

        return result;
    }

    /// <summary>
    /// Builds the shared connection list behind both show connections commands.
    /// includeInactiveConnections decides whether entries with Active false are kept. Rows are
    /// ordered by the key's string form, and the table is printed only when the snapshot has a
    /// connection list.
    /// </summary>
    private TextTableWriter CreateServerConnectionList(bool includeInactiveConnections)
    {
        var result = new TextTableWriter();

        if (this.context?.ConnectionStatistics?.List != null)
        {
            var columns = new Columns(state, options);
            columns.Add(new Column { Label = Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_id}"), Width = 36 });
            columns.Add(new Column { Label = Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_age_sec}"), Width = 9, Alignment = ColumnAlignment.Right });
            columns.Add(new Column { Label = Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_last_sql_activity_sec}"), Width = 9, Alignment = ColumnAlignment.Right });
            columns.Add(new Column { Label = Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_database_server_name}"), Width = 28, TruncateOnOverflow = true });
            columns.Add(new Column { Label = Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_database}"), Width = 22, TruncateOnOverflow = true });
            columns.Add(new Column { Label = Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_user}"), Width = 22, TruncateOnOverflow = true });
            columns.Add(new Column { Label = Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_client}"), Width = 22, TruncateOnOverflow = true });
            columns.Add(new Column { Label = Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_sql_statements}"), Width = 15, Alignment = ColumnAlignment.Right });
            columns.Add(new Column { Label = Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_errors}"), Width = 10, Alignment = ColumnAlignment.Right });
            columns.Add(new Column { Label = Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_rows}"), Width = 10, Alignment = ColumnAlignment.Right });
            columns.Add(new Column { Label = Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_received_b}"), Width = 18, Alignment = ColumnAlignment.Right });
            columns.Add(new Column { Label = Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_sent_b}"), Width = 18, Alignment = ColumnAlignment.Right });

            var connections = new TextTable(state, options, columns, Translations.GetTranslation(state, options, "{res:fenladex_uss_ush_active_connections}"));

            // One reference time for every row, so ages and idle times in the same table can be
            // compared with each other.
            var utcNow = DateTime.UtcNow;

            // With the flag true the filter passes every entry. With false it keeps only entries
            // flagged Active.
            foreach (var connection in this.context.ConnectionStatistics.List
                .Where(v => includeInactiveConnections || v.Value.Active)
                .OrderBy(u => u.Key.ToString()))
            {
                var connectionDetails = connection.Value;

                // The client cell joins the remote address and port with a colon. For example, ::1
                // and 50000 give ::1:50000. A null address leaves just the colon and the port.
                var row = new TextTableRow(
                    connectionDetails.ConnectionId,
                    ((connectionDetails.EndUtc ?? utcNow) - connectionDetails.StartUtc).TotalSeconds,
                    connectionDetails.LastSqlStatementUtc != null ? (utcNow - connectionDetails.LastSqlStatementUtc)?.TotalSeconds : null,
                    connectionDetails.DatabaseServerName,
                    connectionDetails.DatabaseName,
                    connectionDetails.UserName,
                    connectionDetails.RemoteIPv6Address?.ToString() + ":" + connectionDetails.RemoteIpPort,
                    connectionDetails.TotalSqlStatementCount,
                    connectionDetails.ReturnedErrorCount,
                    connectionDetails.TotalSqlStatementRowCount,
                    connectionDetails.TotalReceivedByteCount,
                    connectionDetails.TotalReturnedByteCount);

                    // Rows are added in the sorted order of the loop, and the table is added to
                    // the result once the loop ends.
                    connections.Rows.Add(row);
            }

            result.AddTable(state, options, connections);
        }

        return result;
    }

}
