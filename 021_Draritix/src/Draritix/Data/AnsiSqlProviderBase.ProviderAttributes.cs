/*
 * Builds the list of settings an ANSI SQL provider exposes by taking the attribute collection from
 * the base provider and appending one ProviderAttribute per setting. Each entry ties a string code
 * and a resource-key label to a getter and a setter lambda. The lambdas read and write this
 * provider's own properties or fields, or go through its Set… methods, so a value changed through
 * the collection lands on this provider instance. Order matters: the base collection is fetched
 * first, the entries here are added next, and only then is any existing trace-native-calls
 * attribute looked up and forced on.
 */
using System.Linq;
using Draritix.Basics;

namespace Draritix.Data
{
    /// <summary>
    /// An abstract base class for all implementations of specific ANSI SQL providers.
    /// </summary>
    public abstract partial class AnsiSqlProviderBase
        : GenericConnectionDataProvider, IDdlProvider, IDmlProvider, IDdlLockProvider, IDdlStreamingProvider, ISlowStatementProbes
    {
        /// <summary>
        /// Get the attributes of the provider. This method is virtual and allows for custom implementations in
        ///   inherited classes.
        /// </summary>
        /// <param name="owner">Execution owner.</param>
        /// <param name="executionOptions">Options during execution.</param>
        /// <param name="sqlExecutionStep">Execution step in which this is done.</param>
        /// <returns>Attributes of the provider.</returns>
        public override ProviderAttributes GetProviderAttributes(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            // The base collection comes first so that its attributes sit in the same list as the
            // ones added below. The trace-native-calls lookup at the end depends on this, because
            // no entry added in this method uses that code.
            ProviderAttributes providerAttributes = base.GetProviderAttributes(owner, executionOptions, sqlExecutionStep);

            // Every entry follows one pattern: the type argument fixes the value type, the code
            // string is the key later searched by Code, the braced res text names the label, and a
            // parameterless delegate returns a constant. The last two lambdas ignore their step
            // argument and bind straight to this instance, so the collection never holds its own
            // copy of the value. For this string entry the constant delegate returns "column".
            providerAttributes.Add(
                owner, executionOptions,
                new ProviderAttribute<string>(
                                owner, executionOptions, sqlExecutionStep,
                                typeof(AnsiSqlProviderBase),
                                "prefix-renamed-columns", null,
                                "{res:fenladex_pae_prefix_renamed_columns}", null,
                                delegate
                                { return "column"; },
                                (w, x,  _sqlExecutionStep) => PrefixRenamedColumns,
                                (w, x,  _sqlExecutionStep, v) => PrefixRenamedColumns = v,
                                true,
                                true
                            )
            );

            // Same string pattern as the entry above, bound to PrefixBindVariableNormal with a
            // constant of "w". Getter and setter touch only that property, so reading back right
            // after a set returns the value just written.
            providerAttributes.Add(
                owner, executionOptions,
                new ProviderAttribute<string>(
                                owner, executionOptions, sqlExecutionStep,
                                typeof(AnsiSqlProviderBase),
                                "prefix-bind-variable-normal", null,
                                "{res:fenladex_pae_prefix_bind_variable_normal}", null,
                                delegate
                                { return "w"; },
                                (w, x,  _sqlExecutionStep) => PrefixBindVariableNormal,
                                (w, x,  _sqlExecutionStep, v) => PrefixBindVariableNormal = v,
                                true,
                                true
                            )
            );

            // Companion to the previous entry with its own property, PrefixBindVariableInList, and
            // constant "i". The two prefixes are stored apart, so changing one leaves the other as
            // it was.
            providerAttributes.Add(
                owner, executionOptions,
                new ProviderAttribute<string>(
                                owner, executionOptions, sqlExecutionStep,
                                typeof(AnsiSqlProviderBase),
                                "prefix-bind-variable-in-list", null,
                                "{res:fenladex_pae_prefix_bind_variable_in_list}", null,
                                delegate
                                { return "i"; },
                                (w, x,  _sqlExecutionStep) => PrefixBindVariableInList,
                                (w, x,  _sqlExecutionStep, v) => PrefixBindVariableInList = v,
                                true,
                                true
                            )
            );

            // Unlike the prefix entries, this one does not bind a property directly. The getter
            // calls GetMaximumNumberOfConnections and the setter calls
            // SetMaximumNumberOfConnections, passing the owner and options (w, x) through. The
            // int? type lets null be read or written, and the constant delegate itself returns
            // null. It also passes a display level of Show and a one-element array holding the
            // longer code spelling "maximum-number-of-pooled-connections".
            providerAttributes.Add(
                owner, executionOptions,
                new ProviderAttribute<int?>(
                                owner, executionOptions, sqlExecutionStep,
                                typeof(AnsiSqlProviderBase),
                                "max-number-of-pooled-connections", null,
                                "{res:fenladex_pae_maximum_number_of_pooled_connections}", null,
                                delegate
                                { return null; },
                
                                (w, x,  _sqlExecutionStep) => GetMaximumNumberOfConnections(w, x),
                                (w, x,  _sqlExecutionStep, v) => SetMaximumNumberOfConnections(w, x, v),
                                true,
                                true,
                                true,
                                false,
                                ProviderAttributeValueDisplaySecurityLevel.Show,
                                new string[] { "maximum-number-of-pooled-connections" }
                            )
            );

            // A plain int entry, so null cannot be stored, with a constant of 30000 bound directly
            // to MaximumSleepAcquirePooledConnectionMs. As with the entry above, the trailing
            // array holds the spelled-out form of the code.
            providerAttributes.Add(
                owner, executionOptions,
                new ProviderAttribute<int>(
                                owner, executionOptions, sqlExecutionStep,
                                typeof(AnsiSqlProviderBase),
                                "max-sleep-acquire-pooled-connection-ms", null,
                                "{res:fenladex_pae_maximum_sleep_acquire_pooled_connection_ms}", null,
                                delegate
                                { return  30000; },
                
                                (w, x,  _sqlExecutionStep) => MaximumSleepAcquirePooledConnectionMs,
                                (w, x,  _sqlExecutionStep, v) => MaximumSleepAcquirePooledConnectionMs = v,
                                true,
                                true,
                                true,
                                false,
                                ProviderAttributeValueDisplaySecurityLevel.Show,
                                new string[] { "maximum-sleep-acquire-pooled-connection-ms" }
                            )
            );

            // Mirrors the pooled sleep entry for unpooled connections: same argument layout and
            // display level, but its own property, MaximumSleepAcquireUnpooledConnectionMs, and a
            // constant of 60000, twice the pooled value.
            providerAttributes.Add(
                owner, executionOptions,
                new ProviderAttribute<int>(
                                owner, executionOptions, sqlExecutionStep,
                                typeof(AnsiSqlProviderBase),
                                "max-sleep-acquire-unpooled-connection-ms", null,
                                "{res:fenladex_pae_maximum_sleep_acquire_unpooled_connection_ms}", null,
                                delegate
                                { return  60000; },
                
                                (w, x,  _sqlExecutionStep) => MaximumSleepAcquireUnpooledConnectionMs,
                                (w, x,  _sqlExecutionStep, v) => MaximumSleepAcquireUnpooledConnectionMs = v,
                                true,
                                true,
                                true,
                                false,
                                ProviderAttributeValueDisplaySecurityLevel.Show,
                                new string[] { "maximum-sleep-acquire-unpooled-connection-ms" }
                            )
            );

            // Like the maximum pool size entry, reads and writes go through
            // GetPreferredNumberOfConnections and SetPreferredNumberOfConnections with the owner
            // and options passed along. This entry passes only two trailing flags, with no display
            // level and no alternate code array.
            providerAttributes.Add(
                owner, executionOptions,
                new ProviderAttribute<int?>(
                                owner, executionOptions, sqlExecutionStep,
                                typeof(AnsiSqlProviderBase),
                                "preferred-number-of-pooled-connections", null,
                                "{res:fenladex_pae_preferred_number_of_pooled_connections}", null,
                                delegate
                                { return null; },
                
                                (w, x,  _sqlExecutionStep) => GetPreferredNumberOfConnections(w, x),
                                (w, x,  _sqlExecutionStep, v) => SetPreferredNumberOfConnections(w, x, v),
                                true,
                                true
                            )
            );

            // The read and write sides are asymmetric here. The getter returns the
            // ConfiguredIdleGraceSec property, while the setter goes through SetIdleGraceSec(w, x,
            // v). A value read back is therefore whatever SetIdleGraceSec left in
            // ConfiguredIdleGraceSec, not necessarily the raw v. Only one trailing flag is passed.
            providerAttributes.Add(
                owner, executionOptions,
                new ProviderAttribute<int?>(
                                owner, executionOptions, sqlExecutionStep,
                                typeof(AnsiSqlProviderBase),
                                "idle-grace-period-sec", null,
                                "{res:fenladex_pae_idle_grace_period_sec}", null,
                                delegate
                                { return null; },
                
                                (w, x,  _sqlExecutionStep) => ConfiguredIdleGraceSec,
                                (w, x,  _sqlExecutionStep, v) => SetIdleGraceSec(w, x, v),
                                true
                            )
            );

            // The getter reads CommandTimeoutSec and the setter routes through
            // SetCommandTimeoutSec. The nullable type lets null be written and read back, matching
            // the null constant.
            providerAttributes.Add(
                owner, executionOptions,
                new ProviderAttribute<int?>(
                                owner, executionOptions, sqlExecutionStep,
                                typeof(AnsiSqlProviderBase),
                                "command-timeout-sec", null,
                                "{res:fenladex_pae_command_timeout_sec}", null,
                                delegate
                                { return null; },
                
                                (w, x,  _sqlExecutionStep) => CommandTimeoutSec,
                                (w, x,  _sqlExecutionStep, v) => SetCommandTimeoutSec(w, x, v),
                                true,
                                true
                            )
            );

            // Non-nullable counterpart to the command timeout entry. Its constant delegate returns
            // 300. The setter goes through SetCommandTimeoutSecMinimum, while the getter reads
            // CommandTimeoutSecMinimum directly.
            providerAttributes.Add(
                owner, executionOptions,
                new ProviderAttribute<int>(
                                owner, executionOptions, sqlExecutionStep,
                                typeof(AnsiSqlProviderBase),
                                "minimum-command-timeout-sec", null,
                                "{res:fenladex_pae_minimum_command_timeout_sec}", null,
                                delegate
                                { return  300; },
                
                                (w, x,  _sqlExecutionStep) => CommandTimeoutSecMinimum,
                                (w, x,  _sqlExecutionStep, v) => SetCommandTimeoutSecMinimum(w, x, v),
                                true,
                                true
                            )
            );

            // A nullable int bound straight to MinimumConnectionTimeoutSec, with no setter method
            // in between, so any int or null is stored unchanged. Like the idle grace entry it
            // passes a single trailing flag.
            providerAttributes.Add(
                owner, executionOptions,
                new ProviderAttribute<int?>(
                                owner, executionOptions, sqlExecutionStep,
                                typeof(AnsiSqlProviderBase),
                                "minimum-connection-timeout-sec", null,
                                "{res:fenladex_pae_minimum_connection_timeout_sec}", null,
                                delegate
                                { return null; },
                
                                (w, x,  _sqlExecutionStep) => MinimumConnectionTimeoutSec,
                                (w, x,  _sqlExecutionStep, v) => MinimumConnectionTimeoutSec = v,
                                true
                            )
            );

            // A nullable string bound directly to OnOpenSqlStatement, with a null constant. Unlike
            // the pool and timeout entries, it is registered with a display security level other
            // than Show, the same level used by the three entries that follow.
            providerAttributes.Add(
                owner, executionOptions,
                new ProviderAttribute<string?>(
                                owner, executionOptions, sqlExecutionStep,
                                typeof(AnsiSqlProviderBase),
                                "on-open-sql", null,
                                "{res:fenladex_pae_on_open_sql}", null,
                                delegate
                                { return null; },
                
                                (w, x,  _sqlExecutionStep) => OnOpenSqlStatement,
                                (w, x,  _sqlExecutionStep, v) => OnOpenSqlStatement = v,
                                true,
                                true,
                                true,
                                false,
                                ProviderAttributeValueDisplaySecurityLevel.Obfuscate
                            )
            );

            // Pairs with the on-open SQL entry above. A nullable bool stored in
            // OnOpenSqlStatementIsSecuritySensitive, which is separate from the statement text, so
            // setting one does not change the other. It uses the same display level as the
            // statement it pairs with.
            providerAttributes.Add(
                owner, executionOptions,
                new ProviderAttribute<bool?>(
                                owner, executionOptions, sqlExecutionStep,
                                typeof(AnsiSqlProviderBase),
                                "on-open-sql-security-sensitive", null,
                                "{res:fenladex_pae_on_open_sql_security_sensitive}", null,
                                delegate
                                { return null; },
                
                                (w, x,  _sqlExecutionStep) => OnOpenSqlStatementIsSecuritySensitive,
                                (w, x,  _sqlExecutionStep, v) => OnOpenSqlStatementIsSecuritySensitive = v,
                                true,
                                true,
                                true,
                                false,
                                ProviderAttributeValueDisplaySecurityLevel.Obfuscate
                            )
            );

            // Same shape as the on-open SQL entry, bound to OnCloseSqlStatement. The open and
            // close statements live in separate properties.
            providerAttributes.Add(
                owner, executionOptions,
                new ProviderAttribute<string?>(
                                owner, executionOptions, sqlExecutionStep,
                                typeof(AnsiSqlProviderBase),
                                "on-close-sql", null,
                                "{res:fenladex_pae_on_close_sql}", null,
                                delegate
                                { return null; },
                
                                (w, x,  _sqlExecutionStep) => OnCloseSqlStatement,
                                (w, x,  _sqlExecutionStep, v) => OnCloseSqlStatement = v,
                                true,
                                true,
                                true,
                                false,
                                ProviderAttributeValueDisplaySecurityLevel.Obfuscate
                            )
            );

            // Close-side twin of the on-open flag, stored in
            // OnCloseSqlStatementIsSecuritySensitive with the same display level as the close
            // statement.
            providerAttributes.Add(
                owner, executionOptions,
                new ProviderAttribute<bool?>(
                                owner, executionOptions, sqlExecutionStep,
                                typeof(AnsiSqlProviderBase),
                                "on-close-sql-security-sensitive", null,
                                "{res:fenladex_pae_on_close_sql_security_sensitive}", null,
                                delegate
                                { return null; },
                
                                (w, x,  _sqlExecutionStep) => OnCloseSqlStatementIsSecuritySensitive,
                                (w, x,  _sqlExecutionStep, v) => OnCloseSqlStatementIsSecuritySensitive = v,
                                true,
                                true,
                                true,
                                false,
                                ProviderAttributeValueDisplaySecurityLevel.Obfuscate
                            )
            );

            // The only entry here bound to a field (dataModelInspectOnly) rather than a property.
            // Its constant delegate returns false. It passes the longest positional argument list
            // in the method: after the Show level come three nulls and five more booleans. Their
            // order must match the ProviderAttribute constructor exactly, because they are
            // positional.
            providerAttributes.Add(
                owner, executionOptions,
                new ProviderAttribute<bool>(
                                owner, executionOptions, sqlExecutionStep,
                                 typeof(AnsiSqlProviderBase),
                                 "data-model-inspect-only", null,
                                 "{res:fenladex_pae_data_model_inspect_only}", null,
                                 delegate
                                 { return false; },
                
                                (w, x,  _sqlExecutionStep) => dataModelInspectOnly,
                                (w, x,  _sqlExecutionStep, v) => dataModelInspectOnly = v,
                                true,
                                true,
                                true,
                                false,
                                ProviderAttributeValueDisplaySecurityLevel.Show,
                                null,
                                null,
                                null,
                                true,
                                false,
                                false,
                                false,
                                true
                            )
            );

            // Passes no trailing flags at all, only the constant delegate returning true and a
            // direct getter and setter on IsConnectionPoolMonitoringActive. The code string is
            // followed by null on its own line, in the same slot the other entries use.
            providerAttributes.Add(
                owner, executionOptions,
                new ProviderAttribute<bool>(
                                owner, executionOptions, sqlExecutionStep,
                                typeof(AnsiSqlProviderBase),
                                "pooled-connections-monitoring",
                                null,
                                "{res:fenladex_pae_pooled_connections_monitoring}", null,
                                delegate
                                { return true; },
                
                                (w, x,  _sqlExecutionStep) => IsConnectionPoolMonitoringActive,
                                (w, x,  _sqlExecutionStep, v) => IsConnectionPoolMonitoringActive = v
                            )
            );

            // A plain int bound directly to IntervalBetweenPooledConnectionReleaseSec, with a
            // constant of 60 and no trailing flags. Non-nullable, so null cannot be set.
            providerAttributes.Add(
                owner, executionOptions,
                new ProviderAttribute<int>(
                                owner, executionOptions, sqlExecutionStep,
                                typeof(AnsiSqlProviderBase),
                                "pooled-connection-release-obsolete-interval-sec", null,
                                "{res:fenladex_pae_pooled_connection_release_obsolete_interval_sec}", null,
                                delegate
                                { return  60; },
                
                                (w, x,  _sqlExecutionStep) => IntervalBetweenPooledConnectionReleaseSec,
                                (w, x,  _sqlExecutionStep, v) => IntervalBetweenPooledConnectionReleaseSec = v
                            )
            );

            // Same constant, 60, as the release interval above, but a separate property,
            // IntervalBetweenConnectionPoolMonitoringChecksSec. This entry also passes two
            // trailing flags that the release interval entry does not.
            providerAttributes.Add(
                owner, executionOptions,
                new ProviderAttribute<int>(
                                owner, executionOptions, sqlExecutionStep,
                                typeof(AnsiSqlProviderBase),
                                "pooled-connection-monitor-interval-sec", null,
                                "{res:fenladex_pae_pooled_connection_monitor_interval_sec}", null,
                                delegate
                                { return  60; },
                
                                (w, x,  _sqlExecutionStep) => IntervalBetweenConnectionPoolMonitoringChecksSec,
                                (w, x,  _sqlExecutionStep, v) => IntervalBetweenConnectionPoolMonitoringChecksSec = v,
                                true,
                                true
                            )
            );

            // Stored directly in OpenConnectionMaxRetries with a constant of 3. Nothing here
            // limits the range of v, so zero or negative values pass through unchanged.
            providerAttributes.Add(
                owner, executionOptions,
                new ProviderAttribute<int>(
                                owner, executionOptions, sqlExecutionStep,
                                typeof(AnsiSqlProviderBase),
                                "open-connection-retries", null,
                                "{res:fenladex_pae_open_connection_retries}", null,
                                delegate
                                { return 3; },
                                (w, x,  _sqlExecutionStep) => OpenConnectionMaxRetries,
                                (w, x,  _sqlExecutionStep, v) => OpenConnectionMaxRetries = v
                            )
            );

            // The only entry that converts units. The attribute works in seconds while the
            // property holds milliseconds. For example, an OpenConnectionIntervalMs of 120000
            // reads as 120, and setting 90 stores 90000. Integer division drops the remainder, so
            // 1500 ms reads back as 1. Writes fit in an int only for values up to 2,147,483
            // seconds.
            providerAttributes.Add(
                owner, executionOptions,
                new ProviderAttribute<int>(
                                owner, executionOptions, sqlExecutionStep,
                                typeof(AnsiSqlProviderBase),
                                "open-connection-interval-sec", null,
                                "{res:fenladex_pae_open_connection_interval_sec}", null,
                                delegate
                                { return 120; },
                                (w, x,  _sqlExecutionStep) => OpenConnectionIntervalMs / 1000,
                                (w, x,  _sqlExecutionStep, v) => OpenConnectionIntervalMs = v * 1000
                            )
            );

            // A bool bound directly to LogAcquireConnection with a constant of true. It is the one
            // entry registered with the Hide display level.
            providerAttributes.Add(
                owner, executionOptions,
                new ProviderAttribute<bool>(
                                owner, executionOptions, sqlExecutionStep,
                                typeof(AnsiSqlProviderBase),
                                "log-acquire-connection", null,
                                "{res:fenladex_pae_log_acquire_connection}", null,
                                delegate
                                { return true; },
                                (w, x,  _sqlExecutionStep) => LogAcquireConnection,
                                (w, x,  _sqlExecutionStep, v) => LogAcquireConnection = v,
                                true,
                                true,
                                true,
                                false,
                                ProviderAttributeValueDisplaySecurityLevel.Hide
                            )
            );

            // Searches the finished collection, including the base entries from the first step,
            // for the first attribute whose Code is exactly "trace-native-calls". FirstOrDefault
            // yields null when none exists.
            IProviderAttribute? traceNativeCalls = providerAttributes.FirstOrDefault(w => w.Code == "trace-native-calls");

            // The null-conditional call skips the write when no such attribute was found.
            // Otherwise the value is set to true with origin InternalCode on every call to this
            // method, after all entries above have been added.
            traceNativeCalls?.SetValue(owner, executionOptions, sqlExecutionStep, Manager, true, ProviderAttributeNewValueOrigin.InternalCode);

            // Returns the same collection the base produced, now holding the base entries, the
            // entries added here, and the forced trace setting.
            return providerAttributes;
        }
    }
}
