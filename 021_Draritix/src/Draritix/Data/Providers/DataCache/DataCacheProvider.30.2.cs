/*
 * Builds the query statistics part of the shared cache: one method adds any missing statistics
 * column definitions to a column collection, and two overloads fill a parameter list with audit
 * values. The first overload writes creation and last-update values, and the second writes start,
 * end and duration values. Both overloads gather the user logon code, host name, session id and a
 * fresh statement id through the small helper methods in this class, and they take one UTC
 * timestamp per call. A separate helper builds short, prefixed identifiers from an MD5 hash. The
 * result is cased the way the current provider requires.
 */
#nullable enable

using Draritix.Basics;
using System;
using System.Data.Odbc;
using System.Net.Http.Headers;
using System.Text.Json;

namespace Draritix.Data.Providers.DataCache
{
    /// <summary>
    /// Implementation of shared cache.
    /// </summary>
    public partial class DataCacheProvider : GenericServiceDataProvider
    {
        /// <summary>
        /// Initialise the column collection for the query statistics table.
        /// </summary>
        private void CreateQueryStatistics(GlobalState gs, ExecutionOptions se, SqlExecutionStep st, EntityFieldCollection ecColumn)
        {
            // New columns are numbered from the current count so they follow the existing ones.
            // For example, with 4 columns present and none of these defined, StartDate gets
            // ordinal 4, Duration gets 5, and so on. The counter only advances when a column is
            // actually added.
            int columnOrdinal = ecColumn.Count;

            // Each column is added only when the collection does not already contain it. This
            // makes the method safe to run again on a collection that is partly or fully set up,
            // with no duplicates and no gaps in the ordinals of the added columns.
            if (!ecColumn.ContainsField(gs, se, GetColumnNameStartDate()))
            {
                ecColumn.Add(
                    gs,
                    se,
                    new DatabaseColumn(
                        gs, se, columnOrdinal++, GetColumnNameStartDate(), "datetime", null, default, false, null, null, null, default, default,
                        null, null, null, null, null, null, false, false, false, false, null, default, default, default));
            }

            // Duration is the only column declared as decimal. It is also the only one that passes
            // 15 and 0 in the two numeric positions where the other columns pass default.
            if (!ecColumn.ContainsField(gs, se, GetColumnNameDuration()))
            {
                ecColumn.Add(
                    gs,
                    se,
                    new DatabaseColumn(
                        gs, se, columnOrdinal++, GetColumnNameDuration(), "decimal", "decimal", default, false, null, null, null, 15, 0,
                        null, null, null, null, null, null, false, false, false, false, null, default, default, default));
            }

            // The UTC start column is declared separately from StartDate, although the
            // value-filling overload below writes the same UTC instant into both.
            if (!ecColumn.ContainsField(gs, se, GetColumnNameStartDateUtc()))
            {
                ecColumn.Add(
                    gs,
                    se,
                    new DatabaseColumn(
                        gs, se, columnOrdinal++, GetColumnNameStartDateUtc(), "datetime", null, default, false, null, null, null, default, default, null,
                        null, null, null, null, null, false, false, false, false, null, default, default, default));
            }

            if (!ecColumn.ContainsField(gs, se, GetColumnNameStartUserLogOnCode()))
            {
                ecColumn.Add(
                    gs,
                    se,
                    new DatabaseColumn(
                        gs, se, columnOrdinal++, GetColumnNameStartUserLogOnCode(), "string", null, default, false, null, null, null, default, default,
                        null, null, null, null, null, null, false, false, false, false, null, default, default, default));
            }

            if (!ecColumn.ContainsField(gs, se, GetColumnNameStartHostName()))
            {
                ecColumn.Add(
                    gs,
                    se,
                    new DatabaseColumn(
                        gs, se, columnOrdinal++, GetColumnNameStartHostName(), "string", null, default, false, null, null, null, default, default, null,
                        null, null, null, null, null, false, false, false, false, null, default, default, default));
            }

            if (!ecColumn.ContainsField(gs, se, GetColumnNameStartSessionId()))
            {
                ecColumn.Add(
                    gs,
                    se,
                    new DatabaseColumn(
                        gs, se, columnOrdinal++, GetColumnNameStartSessionId(), "string", null, default, false, null, null, null, default, default,
                        null, null, null, null, null, null, false, false, false, false, null, default, default, default));
            }

            if (!ecColumn.ContainsField(gs, se, GetColumnNameStartStatementId()))
            {
                ecColumn.Add(
                    gs,
                    se,
                    new DatabaseColumn(
                        gs, se, columnOrdinal++, GetColumnNameStartStatementId(), "string", null, default, false, null, null, null, default, default,
                        null, null, null, null, null, null, false, false, false, false, null, default, default, default));
            }

            // The End columns mirror the Start columns, except that there is no separate UTC end
            // column.
            if (!ecColumn.ContainsField(gs, se, GetColumnNameEndDate()))
            {
                ecColumn.Add(
                    gs,
                    se,
                    new DatabaseColumn(
                        gs, se, columnOrdinal++, GetColumnNameEndDate(), "datetime", null, default, false, null, null, null, default, default,
                        null, null, null, null, null, null, false, false, false, false, null, default, default, default));
            }

            if (!ecColumn.ContainsField(gs, se, GetColumnNameEndUserLogOnCode()))
            {
                ecColumn.Add(
                    gs,
                    se,
                    new DatabaseColumn(
                        gs, se, columnOrdinal++, GetColumnNameEndUserLogOnCode(), "string", null, default, false, null, null, null, default, default,
                        null, null, null, null, null, null, false, false, false, false, null, default, default, default));
            }

            if (!ecColumn.ContainsField(gs, se, GetColumnNameEndHostName()))
            {
                ecColumn.Add(
                    gs,
                    se,
                    new DatabaseColumn(
                        gs, se, columnOrdinal++, GetColumnNameEndHostName(), "string", null, default, false, null, null, null, default, default, null,
                        null, null, null, null, null, false, false, false, false, null, default, default, default));
            }

            if (!ecColumn.ContainsField(gs, se, GetColumnNameEndSessionId()))
            {
                ecColumn.Add(
                    gs,
                    se,
                    new DatabaseColumn(
                        gs, se, columnOrdinal++, GetColumnNameEndSessionId(), "string", null, default, false, null, null, null, default, default,
                        null, null, null, null, null, null, false, false, false, false, null, default, default, default));
            }

            if (!ecColumn.ContainsField(gs, se, GetColumnNameEndStatementId()))
            {
                ecColumn.Add(
                    gs,
                    se,
                    new DatabaseColumn(
                        gs, se, columnOrdinal++, GetColumnNameEndStatementId(), "string", null, default, false, null, null, null, default, default,
                        null, null, null, null, null, null, false, false, false, false, null, default, default, default));
            }
        }

        /// <summary>
        /// Get the user log on code.
        /// </summary>
        private string GetUserLogOnCodeForCacheOrInfraDb(GlobalState gs, ExecutionOptions se, SqlExecutionStep st)
        {
            // The logon code from GetUserLogOnCode is used when present. IfNullOrEmpty supplies
            // the device-derived logon code as the alternative. Because C# evaluates arguments
            // before the call, the device lookup runs every time, even when it is not needed.
            return GetUserLogOnCode(gs, se)
                .IfNullOrEmpty(DeviceInfoUtility.GetUserLogonCodeWithDomainWhenAccessible(gs, se));
        }

        /// <summary>
        /// Get the host name for caching.
        /// </summary>
        private string GetHostNameForCacheAndInfraDb(GlobalState gs, ExecutionOptions se, SqlExecutionStep st)
        {
            // The st parameter is not used here, and the host name depends only on the device
            // lookup.
            return DeviceInfoUtility.GetMachineNameFullWhenAccessible(gs, se);
        }

        /// <summary>
        /// Get the statement identifier for caching.
        /// </summary>
        private string GetStatementIdentifierForCacheAndInfraDb(GlobalState gs, ExecutionOptions se, SqlExecutionStep st)
        {
            // Format "N" gives 32 hex digits with no hyphens. Every call returns a new value, so
            // two calls never share a statement id.
            return Guid.NewGuid().ToString("N");
        }

        /// <summary>
        /// Add the values for the creation and last change columns.
        /// </summary>
        private void AddQueryStatisticsColumns(
            GlobalState gs,
            ExecutionOptions se,
            SqlExecutionStep st,
            AnsiSqlProviderBase p,
            ParameterList pc,
            bool start)
        {
            // A single UTC timestamp is taken so that the creation and last-update date columns
            // written by this call hold exactly the same instant.
            var now = DateTime.UtcNow;

            // Null results are replaced with empty strings so the later Truncate calls always
            // receive a non-null string.
            var userLogOn = GetUserLogOnCodeForCacheOrInfraDb(gs, se, st) ?? string.Empty;
            var host = GetHostNameForCacheAndInfraDb(gs, se, st) ?? string.Empty;
            var sessionIdentifier = Manager.SessionId ?? string.Empty;
            // The statement id is fetched once, so the creation and last-update columns from one
            // call share it. A later call gets a different id.
            var statementIdentifier = GetStatementIdentifierForCacheAndInfraDb(gs, se, st);

            // The creation columns are added only when start is false. When start is true, only
            // the last-update columns below are filled.
            if (!start)
            {
                pc.Add(gs, se, GetColumnNameCreationDate(), "datetime", now);
                pc.Add(gs, se, GetColumnNameCreationUserLogOnCode(), "string", userLogOn.Truncate(60, "..."));
                pc.Add(gs, se, GetColumnNameCreationHostName(), "string", host.Truncate(60, "..."));
                pc.Add(gs, se, GetColumnNameCreationSessionId(), "string", sessionIdentifier.Truncate(240, "..."));
                pc.Add(gs, se, GetColumnNameCreationStatementId(), "string", statementIdentifier);
            }

            // The last-update columns are always added. User and host are limited to 60 through
            // Truncate with "...", and the session id is limited to 240.
            pc.Add(gs, se, GetColumnNameLastUpdateDate(), "datetime", now);
            pc.Add(gs, se, GetColumnNameLastUpdateUserLogOnCode(), "string", userLogOn.Truncate(60, "..."));
            pc.Add(gs, se, GetColumnNameLastUpdateHostName(), "string", host.Truncate(60, "..."));
            pc.Add(gs, se, GetColumnNameLastUpdateSessionId(), "string", sessionIdentifier.Truncate(240, "..."));
            pc.Add(gs, se, GetColumnNameLastUpdateStatementId(), "string", statementIdentifier);
        }

        /// <summary>
        /// Add the values for the statistics.
        /// </summary>
        private void AddQueryStatisticsColumns(
            GlobalState gs,
            ExecutionOptions se,
            SqlExecutionStep st,
            AnsiSqlProviderBase p,
            ParameterList pc,
            bool start,
            decimal? duration)
        {
            // As in the other overload, one timestamp serves every date column written by this
            // call. This keeps the start and end dates equal when both are written here.
            var now = DateTime.UtcNow;

            var userLogOn = GetUserLogOnCodeForCacheOrInfraDb(gs, se, st) ?? string.Empty;
            var host = GetHostNameForCacheAndInfraDb(gs, se, st) ?? string.Empty;
            var sessionIdentifier = Manager.SessionId ?? string.Empty;
            var statementIdentifier = GetStatementIdentifierForCacheAndInfraDb(gs, se, st);

            // The start columns are written only when start is false. The duration and end columns
            // that follow are written in either case.
            if (!start)
            {
                // StartDate and StartDateUtc both receive the same DateTime.UtcNow value.
                pc.Add(gs, se, GetColumnNameStartDate(), "datetime", now);
                pc.Add(gs, se, GetColumnNameStartDateUtc(), "datetime", now);
                pc.Add(gs, se, GetColumnNameStartUserLogOnCode(), "string", userLogOn.Truncate(60, "..."));
                pc.Add(gs, se, GetColumnNameStartHostName(), "string", host.Truncate(60, "..."));
                pc.Add(gs, se, GetColumnNameStartSessionId(), "string", sessionIdentifier.Truncate(240, "..."));
                pc.Add(gs, se, GetColumnNameStartStatementId(), "string", statementIdentifier);
            }
            
            // A duration given as null is replaced by nhg before it is added.
            pc.Add(gs, se, GetColumnNameDuration(), "decimal", duration ?? nhg);
            pc.Add(gs, se, GetColumnNameEndDate(), "datetime", now);
            pc.Add(gs, se, GetColumnNameEndUserLogOnCode(), "string", userLogOn.Truncate(60, "..."));
            pc.Add(gs, se, GetColumnNameEndHostName(), "string", host.Truncate(60, "..."));
            pc.Add(gs, se, GetColumnNameEndSessionId(), "string", sessionIdentifier.Truncate(240, "..."));
            pc.Add(gs, se, GetColumnNameEndStatementId(), "string", statementIdentifier);
        }

        /// <summary>
        /// Get an identifier basedon an MD5 Hash algorithm, with a prefix and custom maximum length.
        /// </summary>
        /// <param name="gs">Global State.</param>
        /// <param name="se">Execution.</param>
        /// <param name="st">Execution step.</param>
        /// <param name="valueToProcess">Value to process.</param>
        /// <param name="maximumLength">Maximum length to end up with. Varying on the database engine, I don't know a good middle ground. Default is 30, which should work.</param>
        /// <param name="prefix">Prefix for the character. Default is d, it must be a character.</param>
        private string GetIdentifierBasedOnMd5Hash(
          GlobalState gs,
          ExecutionOptions se,
          SqlExecutionStep st,
          string valueToProcess,
          int maximumLength = 30,
          string prefix = "d"
          )
        {
            // Lengths below 5 are rejected. For example, 4 throws itgendch111, while 5 is
            // accepted.
            if (maximumLength < 5)
            {
                throw new DraritixSystemException(gs, se, "itgendch111", $"The maximum length of the column name must be at least 5 instead of {maximumLength:N0}.");
            }

            // A null or empty prefix throws itgendch112, which guarantees the identifier starts
            // with the prefix and not with hash characters.
            if (string.IsNullOrEmpty(prefix))
            {
                throw new DraritixSystemException(gs, se, "itgendch112", $"Prefix missing.");
            }

            // The hash is asked for the length that remains after the prefix. With the defaults,
            // maximumLength 30 and prefix "d", GetMd5Hash is called with 29.
            var hash = GetMd5Hash(gs, se, st, valueToProcess, maximumLength - prefix.Length);
            var outcome = prefix + hash;

            // The prefixed hash passes through the current provider's casing rule. The cast
            // requires that provider to be a GenericProvider, or an InvalidCastException is
            // thrown.
            return ((GenericProvider)GetCurrentProvider(gs, se, st)).GetIdentifierWithStandardizedCasing(gs, se, outcome);
        }
    }
}
