/*
 * Holds four private helpers of DataCacheProvider: two that check a count the caller expects
 * against one computed from a list, and two that declare the standard audit columns on a table.
 * Both checks build distinct keys from the list items, compare the count of those keys with the
 * expected count, and throw DraritixSystemException on a mismatch. Both column helpers first turn
 * the provider's name into SQL expressions for the current time, client host and user. They then
 * call EnsureColumnExists once per audit column. No fields are shared; each method works only on
 * its arguments, locals and inherited helpers.
 */
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;

namespace Draritix.Data.Providers.DataCache
{
    public partial class DataCacheProvider : GenericServiceDataProvider
    {
        /// <summary>
        /// Counts distinct (provider name, data container ID) pairs among the messages and throws
        /// if that count differs from expectedCount; on a mismatch it first traces every pair it
        /// found so the gap can be inspected.
        /// </summary>
        private void VerifyMessageGroupCount(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, List<DataReplicatorMessage> messages, int expectedCount, string context)
        {
            // Groups container IDs per provider name, so a container ID is counted once per
            // provider but separately under each provider that reports it.
            Dictionary<string, HashSet<string>> containerIdsByProvider = new Dictionary<string, HashSet<string>>();
            int actualCount;
            foreach (DataReplicatorMessage message in messages)
            {
                // Both checks run before grouping, so a message lacking either value aborts the
                // whole check rather than being skipped or counted.
                if (string.IsNullOrEmpty(message.ProviderName))
                {
                    throw new DraritixSystemException(globalState, executionOptions, "itgendci417", "Missing provider name.");
                }
                if (string.IsNullOrEmpty(message.DataContainerID))
                {
                    throw new DraritixSystemException(globalState, executionOptions, "itgendci418", "Missing data container ID.");
                }
                HashSet<string> containerIds;
                // The first message for a provider creates its set; later messages for that
                // provider reuse it.
                if (!containerIdsByProvider.TryGetValue(message.ProviderName, out containerIds))
                {
                    containerIds = new HashSet<string>();
                    containerIdsByProvider.AddSafe(globalState, executionOptions, message.ProviderName, containerIds);
                }
                // HashSet.Add ignores an ID already in the set, which collapses repeated messages
                // for the same container.
                containerIds.Add(message.DataContainerID);
            }
            // Example: messages (A,c1), (A,c1), (A,c2), (B,c1) give A = {c1, c2} and B = {c1}, so
            // the count is 2 + 1 = 3. An empty list gives 0 and passes only when 0 is expected.
            actualCount = containerIdsByProvider.Sum((KeyValuePair<string, HashSet<string>> entry) => entry.Value.Count);
            if (actualCount != expectedCount)
            {
                // Tracing happens only on mismatch and before the throw, so the log holds the full
                // grouping the exception refers to.
                foreach (KeyValuePair<string, HashSet<string>> provider in containerIdsByProvider)
                {
                    DraritixTrace.WriteLine(globalState, executionOptions, $"Provider {provider.Key}: {provider.Value.Count} data container IDs.", "itgendci073");
                    // The index restarts at 0 for each provider and is printed with N0, so large
                    // positions get group separators.
                    int index = 0;
                    foreach (string containerId in provider.Value)
                    {
                        DraritixTrace.WriteLine(globalState, executionOptions, $"Data container ID #{index:N0}: {containerId}.", "itgendci074");
                        index++;
                    }
                }
                // The message reports both counts and the number of distinct providers, and the
                // context string is passed both in the text and as the last constructor argument.
                throw new DraritixSystemException(globalState, executionOptions, "itgendch401", $"Obfuscation error in context {context}. Obfuscated code found {expectedCount:N0} message groups, but the actual number should have been {actualCount:N0} (unique providers: {containerIdsByProvider.Count}).", null, null, context);
            }
        }

        /// <summary>
        /// Counts distinct download groups, where a group is the combination of provider, data
        /// container, application partition, action, object entity and sub-object entity, and
        /// throws if that number is not expectedCount.
        /// </summary>
        private void VerifyDownloadGroupCount(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, List<DownloadGroupStatistics> statistics, int expectedCount)
        {
            HashSet<string> uniqueKeys = new HashSet<string>();
            int actualCount;
            foreach (DownloadGroupStatistics statistic in statistics)
            {
                // Each field gets its own marker prefix, so the six values are joined into one key
                // string. Example: two statistics that differ only in Action yield two keys, and
                // two fully equal statistics yield one.
                string key = "!" + statistic.ProviderName + "/@" + statistic.DataContainerID + "/#" + statistic.ApplicationPartition + "/$" + statistic.Action + "/%" + statistic.ObjectEntity + "/^" + statistic.SubObjectEntity;
                uniqueKeys.Add(key);
            }
            // An empty list gives 0, which passes only when 0 is expected.
            actualCount = uniqueKeys.Count;
            if (actualCount != expectedCount)
            {
                throw new DraritixSystemException(globalState, executionOptions, "itgendch402", $"Obfuscation error. Expected download group statistics count: {expectedCount:N0}, actual: {actualCount:N0}.");
            }
        }

        /// <summary>
        /// Declares the full set of fourteen audit columns on the table. These are the sourcing
        /// date and distance, created and modified date/user/host/session/transaction, and the two
        /// original-system references. The current-time, user and host expressions are chosen to
        /// match the provider's SQL dialect.
        /// </summary>
        private void AddStandardAuditColumns(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider, TableSpecification table)
        {
            // Checked first because provider.Name is read right after.
            if (provider == null)
            {
                throw new DraritixSystemException(globalState, executionOptions, "itgendch068", "Missing provider.");
            }
            string localNowExpression;
            string utcNowExpression;
            string hostExpression;
            string userExpression;
            // The string switch matches provider names exactly and is case-sensitive, so any
            // spelling other than these five reaches the default branch.
            switch (provider.Name)
            {
                case "PostgreSql":
                    localNowExpression = "now()";
                    utcNowExpression = "( now() at time zone 'utc' )";
                    hostExpression = "inet_client_addr()";
                    userExpression = "current_user";
                    break;
                case "SqlServer":
                    localNowExpression = "getdate()";
                    utcNowExpression = "getutcdate()";
                    hostExpression = "host_name()";
                    userExpression = "suser_sname()";
                    break;
                case "OracleManaged":
                    localNowExpression = "sysdate";
                    utcNowExpression = "sys_extract_utc(systimestamp)";
                    hostExpression = "sys_context('userenv','host')";
                    userExpression = "sys_context('userenv','os_user')";
                    break;
                // These two providers are accepted without throwing, but every expression stays
                // null. Their columns are still requested, just without the dialect expressions.
                case "IbmDb2Udb":
                case "MySql":
                    localNowExpression = null;
                    utcNowExpression = null;
                    hostExpression = null;
                    userExpression = null;
                    break;
                // Unknown providers stop here, before any column is requested, so the table is not
                // left with only part of the audit columns.
                default:
                    throw new DraritixSystemException(globalState, executionOptions, "itgendch329", "The backing database provider '" + provider.Name + "' is not supported.");
            }
            // Unlike AddAuditColumnsWithSource, this method never takes a source from the caller;
            // every column here gets null.
            string source = null;
            // The two date columns pass the local-time expression and then the UTC expression in
            // consecutive argument slots.
            EnsureColumnExists(globalState, executionOptions, sqlExecutionStep, provider, table, WantedFactSourcingDateColumnName(), "datetime", null, null, null, false, localNowExpression, utcNowExpression, source, null, "Date at which the record was originally copied from the original system (UTC).");
            // The distance column passes no length, 15 and 0 in the two numeric slots, no first
            // expression and the literal "1" as the second.
            EnsureColumnExists(globalState, executionOptions, sqlExecutionStep, provider, table, WantedFactSourcingDistanceColumnName(), "decimal", null, 15, 0, false, null, "1", source, null, "Number of versions the record was copied across since originally copied from the original system (UTC).");
            EnsureColumnExists(globalState, executionOptions, sqlExecutionStep, provider, table, GetDateCreatedColumnName(globalState, executionOptions), "datetime", null, null, null, false, localNowExpression, utcNowExpression, source, null, "Date at which the record was created (UTC).");
            // User and host columns are 60 characters long and pass the same expression in both
            // expression slots.
            EnsureColumnExists(globalState, executionOptions, sqlExecutionStep, provider, table, GetCreatedByColumnName(globalState, executionOptions), "string", 60, null, null, false, userExpression, userExpression, source, null, "Log on code of the user that created the record.");
            EnsureColumnExists(globalState, executionOptions, sqlExecutionStep, provider, table, GetCreatedAtColumnName(globalState, executionOptions), "string", 60, null, null, false, hostExpression, hostExpression, source, null, "Name of the program that created the record.");
            // Session and transaction columns are 240 characters long and use the SQL string
            // literal '-' as the second expression on every provider, including the two whose
            // dialect expressions are null.
            EnsureColumnExists(globalState, executionOptions, sqlExecutionStep, provider, table, GetSessionCreatedColumnName(globalState, executionOptions), "string", 240, null, null, false, null, "'-'", source, null, "Reference to the session that created the record.");
            EnsureColumnExists(globalState, executionOptions, sqlExecutionStep, provider, table, GetTransactionCreatedColumnName(globalState, executionOptions), "string", 240, null, null, false, null, "'-'", source, null, "Unique reference to the transaction that created the record.");
            EnsureColumnExists(globalState, executionOptions, sqlExecutionStep, provider, table, GetDateModifiedColumnName(globalState, executionOptions), "datetime", null, null, null, false, localNowExpression, utcNowExpression, source, null, "Date at which the record was last modified (UTC).");
            EnsureColumnExists(globalState, executionOptions, sqlExecutionStep, provider, table, GetModifiedByColumnName(globalState, executionOptions), "string", 60, null, null, false, userExpression, userExpression, source, null, "Log on code of the user that last modified the record.");
            EnsureColumnExists(globalState, executionOptions, sqlExecutionStep, provider, table, GetModifiedAtColumnName(globalState, executionOptions), "string", 60, null, null, false, hostExpression, hostExpression, source, null, "Name of the program that last modified the record.");
            EnsureColumnExists(globalState, executionOptions, sqlExecutionStep, provider, table, GetSessionModifiedColumnName(globalState, executionOptions), "string", 240, null, null, false, null, "'-'", source, null, "Reference to the session that last modified the record.");
            EnsureColumnExists(globalState, executionOptions, sqlExecutionStep, provider, table, GetTransactionModifiedColumnName(globalState, executionOptions), "string", 240, null, null, false, null, "'-'", source, null, "Unique reference to the transaction that last modified the record.");
            // Only the two original-system columns pass true in that flag slot, and they pass no
            // expressions at all.
            EnsureColumnExists(globalState, executionOptions, sqlExecutionStep, provider, table, GetOrigSystemGroupColumnName(globalState, executionOptions), "string", 240, null, null, true, null, null, source, null, "Non-unique reference to an original system from which this record was copied.");
            EnsureColumnExists(globalState, executionOptions, sqlExecutionStep, provider, table, GetOrigSystemReferenceColumnName(globalState, executionOptions), "string", 240, null, null, true, null, null, source, null, "Unique reference to an original system from which this record was copied.");
        }

        /// <summary>
        /// Declares twelve of the same audit columns, without the sourcing date and distance
        /// columns. It passes the caller's source to each one and uses the UTC expression in both
        /// time slots of the date columns.
        /// </summary>
        private void AddAuditColumnsWithSource(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider, TableSpecification table, string source)
        {
            // Uses its own error code, distinct from the one in AddStandardAuditColumns, so the
            // two callers' failures can be told apart.
            if (provider == null)
            {
                throw new DraritixSystemException(globalState, executionOptions, "itgendch459", "Missing provider.");
            }
            string utcNowExpression;
            string hostExpression;
            string userExpression;
            // Same provider mapping as AddStandardAuditColumns, minus the local-time expression,
            // which this method never uses.
            switch (provider.Name)
            {
                case "PostgreSql":
                    utcNowExpression = "( now() at time zone 'utc' )";
                    hostExpression = "inet_client_addr()";
                    userExpression = "current_user";
                    break;
                case "SqlServer":
                    utcNowExpression = "getutcdate()";
                    hostExpression = "host_name()";
                    userExpression = "suser_sname()";
                    break;
                case "OracleManaged":
                    utcNowExpression = "sys_extract_utc(systimestamp)";
                    hostExpression = "sys_context('userenv','host')";
                    userExpression = "sys_context('userenv','os_user')";
                    break;
                case "IbmDb2Udb":
                case "MySql":
                    utcNowExpression = null;
                    hostExpression = null;
                    userExpression = null;
                    break;
                // An unknown provider throws here before any column is requested.
                default:
                    throw new DraritixSystemException(globalState, executionOptions, "itgendci453", "The backing database provider '" + provider.Name + "' is not supported.");
            }
            // Passing utcNowExpression in both slots means the date columns get the UTC time
            // expression even where the other method would pass local time.
            EnsureColumnExists(globalState, executionOptions, sqlExecutionStep, provider, table, GetDateCreatedColumnName(globalState, executionOptions), "datetime", null, null, null, false, utcNowExpression, utcNowExpression, source, null, "Date at which the record was created (UTC).");
            EnsureColumnExists(globalState, executionOptions, sqlExecutionStep, provider, table, GetCreatedByColumnName(globalState, executionOptions), "string", 60, null, null, false, userExpression, userExpression, source, null, "Log on code of the user that created the record.");
            EnsureColumnExists(globalState, executionOptions, sqlExecutionStep, provider, table, GetCreatedAtColumnName(globalState, executionOptions), "string", 60, null, null, false, hostExpression, hostExpression, source, null, "Name of the program that created the record.");
            EnsureColumnExists(globalState, executionOptions, sqlExecutionStep, provider, table, GetSessionCreatedColumnName(globalState, executionOptions), "string", 240, null, null, false, null, "'-'", source, null, "Reference to the session that created the record.");
            EnsureColumnExists(globalState, executionOptions, sqlExecutionStep, provider, table, GetTransactionCreatedColumnName(globalState, executionOptions), "string", 240, null, null, false, null, "'-'", source, null, "Unique reference to the transaction that created the record.");
            EnsureColumnExists(globalState, executionOptions, sqlExecutionStep, provider, table, GetDateModifiedColumnName(globalState, executionOptions), "datetime", null, null, null, false, utcNowExpression, utcNowExpression, source, null, "Date at which the record was last modified (UTC).");
            EnsureColumnExists(globalState, executionOptions, sqlExecutionStep, provider, table, GetModifiedByColumnName(globalState, executionOptions), "string", 60, null, null, false, userExpression, userExpression, source, null, "Log on code of the user that last modified the record.");
            EnsureColumnExists(globalState, executionOptions, sqlExecutionStep, provider, table, GetModifiedAtColumnName(globalState, executionOptions), "string", 60, null, null, false, hostExpression, hostExpression, source, null, "Name of the program that last modified the record.");
            EnsureColumnExists(globalState, executionOptions, sqlExecutionStep, provider, table, GetSessionModifiedColumnName(globalState, executionOptions), "string", 240, null, null, false, null, "'-'", source, null, "Reference to the session that last modified the record.");
            EnsureColumnExists(globalState, executionOptions, sqlExecutionStep, provider, table, GetTransactionModifiedColumnName(globalState, executionOptions), "string", 240, null, null, false, null, "'-'", source, null, "Unique reference to the transaction that last modified the record.");
            // As in AddStandardAuditColumns, only the original-system columns pass true in that
            // flag slot and no expressions.
            EnsureColumnExists(globalState, executionOptions, sqlExecutionStep, provider, table, GetOrigSystemGroupColumnName(globalState, executionOptions), "string", 240, null, null, true, null, null, source, null, "Non-unique reference to an original system from which this record was copied.");
            EnsureColumnExists(globalState, executionOptions, sqlExecutionStep, provider, table, GetOrigSystemReferenceColumnName(globalState, executionOptions), "string", 240, null, null, true, null, null, source, null, "Unique reference to an original system from which this record was copied.");
        }
    }
}
