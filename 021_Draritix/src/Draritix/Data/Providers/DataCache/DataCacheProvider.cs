/*
 * Builds the list of named, typed settings that the data cache provider exposes.
 * GetProviderAttributes starts from the collection its base provider returns and appends one
 * ProviderAttribute per setting. Each entry carries a hyphenated name, a resource key for its
 * description, a delegate yielding a constant, and a getter and setter bound to a property or
 * field of this instance. Because those delegates capture the instance, a value written through a
 * setter is what a later getter returns. The settings cover table prefixes, upgrade overrides,
 * event-log caching and retention, backing database tuning, delete and insert paging, and fact
 * storage switches.
 */
using System;
using Draritix.Basics;
using static Draritix.Basics.Helpers;
using Draritix.Data;

namespace Draritix.Data.Providers.DataCache
{
    public partial class DataCacheProvider : GenericServiceDataProvider
    {
        /// <summary>
        /// The global state, execution options and SQL execution step are forwarded unchanged to
        /// the base call, to every ProviderAttribute constructor and to every Add call, so each
        /// entry is built in the same context as the collection that holds it. The
        /// underscore-prefixed lambda parameters are the delegates' own arguments, supplied
        /// whenever a delegate is invoked. Only the cache-folder constant reads them; every other
        /// delegate here ignores them and reads or writes instance members instead.
        /// </summary>
        public override ProviderAttributes GetProviderAttributes(GlobalState         owner,
                                                                 ExecutionOptions    executionOptions,
                                                                 SqlExecutionStep    sqlExecutionStep)
        {
            // Starting from the base result keeps the settings that GenericServiceDataProvider
            // registers, and this override only adds to them; building a fresh collection here
            // would drop those inherited entries. The same object is filled by every Add below and
            // handed back at the end, so the base entries and these entries travel together to the
            // caller.
            ProviderAttributes result = base.GetProviderAttributes(owner, executionOptions, sqlExecutionStep);

            // Every entry passes the same positional shape: context, the declaring type, the name,
            // a null, a description resource key, a null, and then three delegates that return a
            // constant, read the bound member and assign it. typeof(DataCacheProvider) is fixed at
            // compile time, so a subclass inheriting this method still registers these entries
            // under this class rather than under its own runtime type, which GetType would give.
            // For all five environment prefixes the constant delegate returns null through a block
            // body with an explicit return.
            result.Add(owner, executionOptions, new ProviderAttribute<String>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider), 
                                                                              "environment-prefix-all",
                                                                              null,
                                                                              "{res:fenladex_pae_environment_prefix_all_desc}",
                                                                              null,
                                                                              (_owner, _executionOptions, _sqlExecutionStep) => { return null; },
                                                                              (_owner, _executionOptions, _sqlExecutionStep) => EnvironmentPrefixAll,
                                                                              (_owner, _executionOptions, _sqlExecutionStep, value) => EnvironmentPrefixAll = value));

            // Same shape as environment-prefix-all but bound to EnvironmentPrefixRepository. A
            // lambda reads the property when it is invoked, not when the entry is built here, so
            // the getter reports the property's current value at that moment rather than a copy
            // frozen at registration. The same holds for every getter in this method.
            result.Add(owner, executionOptions, new ProviderAttribute<String>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider), 
                                                                              "environment-prefix-repository",
                                                                              null,
                                                                              "{res:fenladex_pae_environment_prefix_repository_desc}",
                                                                              null,
                                                                              (_owner, _executionOptions, _sqlExecutionStep) => { return null; },
                                                                              (_owner, _executionOptions, _sqlExecutionStep) => EnvironmentPrefixRepository,
                                                                              (_owner, _executionOptions, _sqlExecutionStep, value) => EnvironmentPrefixRepository = value));

            // Bound to EnvironmentPrefixFacts with a null constant. For a String attribute, null
            // is already a valid return value; the Int32? entries further down also return null,
            // but there it is typed through the delegate's nullable return type rather than being
            // a reference.
            result.Add(owner, executionOptions, new ProviderAttribute<String>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider), 
                                                                              "environment-prefix-facts",
                                                                              null,
                                                                              "{res:fenladex_pae_environment_prefix_facts_desc}",
                                                                              null,
                                                                              (_owner, _executionOptions, _sqlExecutionStep) => { return null; },
                                                                              (_owner, _executionOptions, _sqlExecutionStep) => EnvironmentPrefixFacts,
                                                                              (_owner, _executionOptions, _sqlExecutionStep, value) => EnvironmentPrefixFacts = value));

            // Bound to EnvironmentPrefixHistory. Apart from the name, the resource key and the
            // bound property, this entry matches the other environment-prefix entries argument for
            // argument. A new prefix setting can therefore copy this block and change only those
            // three parts, keeping the positional order intact.
            result.Add(owner, executionOptions, new ProviderAttribute<String>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider), 
                                                                              "environment-prefix-history",
                                                                              null,
                                                                              "{res:fenladex_pae_environment_prefix_history_desc}",
                                                                              null,
                                                                              (_owner, _executionOptions, _sqlExecutionStep) => { return null; },
                                                                              (_owner, _executionOptions, _sqlExecutionStep) => EnvironmentPrefixHistory,
                                                                              (_owner, _executionOptions, _sqlExecutionStep, value) => EnvironmentPrefixHistory = value));

            // Bound to EnvironmentPrefixLogicalView, the fifth environment prefix. Unlike the
            // repository, facts and history prefixes, it has no application-prefix counterpart
            // registered in this method, so only the environment variant exists for logical views
            // here.
            result.Add(owner, executionOptions, new ProviderAttribute<String>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider), 
                                                                              "environment-prefix-logical-view",
                                                                              null,
                                                                              "{res:fenladex_pae_environment_prefix_logical_view_desc}",
                                                                              null,
                                                                              (_owner, _executionOptions, _sqlExecutionStep) => { return null; },
                                                                              (_owner, _executionOptions, _sqlExecutionStep) => EnvironmentPrefixLogicalView,
                                                                              (_owner, _executionOptions, _sqlExecutionStep, value) => EnvironmentPrefixLogicalView = value));

            // The application prefixes differ from the environment prefixes in that their constant
            // delegate returns a non-null string. For this entry the constant is "dc_", three
            // characters ending in an underscore, registered against ApplicationPrefixRepository.
            // Like the entries above, it passes no arguments after the setter.
            result.Add(owner, executionOptions, new ProviderAttribute<String>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider), 
                                                                              "application-prefix-repository",
                                                                              null,
                                                                              "{res:fenladex_pae_application_prefix_repository_desc}",
                                                                              null,
                                                                              (_owner, _executionOptions, _sqlExecutionStep) => { return "dc_"; },
                                                                              (_owner, _executionOptions, _sqlExecutionStep) => ApplicationPrefixRepository,
                                                                              (_owner, _executionOptions, _sqlExecutionStep, value) => ApplicationPrefixRepository = value));

            // The constant "dcd_" belongs to ApplicationPrefixFacts. It shares the leading "dc"
            // with the repository and history constants and differs from them only in the letter
            // before the underscore, so the three constants stay distinct strings of three or four
            // characters.
            result.Add(owner, executionOptions, new ProviderAttribute<String>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider), 
                                                                              "application-prefix-facts",
                                                                              null,
                                                                              "{res:fenladex_pae_application_prefix_facts_desc}",
                                                                              null,
                                                                              (_owner, _executionOptions, _sqlExecutionStep) => { return "dcd_"; },
                                                                              (_owner, _executionOptions, _sqlExecutionStep) => ApplicationPrefixFacts,
                                                                              (_owner, _executionOptions, _sqlExecutionStep, value) => ApplicationPrefixFacts = value));

            // The constant "dcs_" belongs to ApplicationPrefixHistory. Together with "dc_" and
            // "dcd_", it completes the three application prefixes, each ending in an underscore
            // and mirroring the repository, facts and history split of the environment prefixes
            // above.
            result.Add(owner, executionOptions, new ProviderAttribute<String>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider), 
                                                                              "application-prefix-history",
                                                                              null,
                                                                              "{res:fenladex_pae_application_prefix_history_desc}",
                                                                              null,
                                                                              (_owner, _executionOptions, _sqlExecutionStep) => { return "dcs_"; },
                                                                              (_owner, _executionOptions, _sqlExecutionStep) => ApplicationPrefixHistory,
                                                                              (_owner, _executionOptions, _sqlExecutionStep, value) => ApplicationPrefixHistory = value));

            // This is the first Boolean entry. Its constant is false and, after the setter, a
            // single extra true is passed, while most later entries pass three trues and the
            // prefix entries above pass none. The trailing arguments are positional, so their
            // count and order must match a constructor form of ProviderAttribute; adding or
            // dropping one changes which parameter each value lands in.
            result.Add(owner, executionOptions, new ProviderAttribute<Boolean>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider), 
                                                                               "development-use-http-disk-cache",
                                                                               null,
                                                                               "{res:fenladex_pae_development_use_http_disk_cache_desc}",
                                                                               null,
                                                                               (_owner, _executionOptions, _sqlExecutionStep) => false, 
                                                                               (_owner, _executionOptions, _sqlExecutionStep) => DevelopmentUseHttpDiskCache,
                                                                               (_owner, _executionOptions, _sqlExecutionStep, value) => DevelopmentUseHttpDiskCache = value,
                                                                               true));

            // Bound to UpgradeForceExecute with a constant of false. Like the other two upgrade
            // entries that follow and the prefix entries above, it passes nothing after the
            // setter, so the call relies on the constructor form that takes only these arguments.
            result.Add(owner, executionOptions, new ProviderAttribute<Boolean>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider), 
                                                                               "upgrade-force-execute",
                                                                               null,
                                                                               "{res:fenladex_pae_upgrade_force_execute_desc}",
                                                                               null,
                                                                               (_owner, _executionOptions, _sqlExecutionStep) => false, 
                                                                               (_owner, _executionOptions, _sqlExecutionStep) => UpgradeForceExecute,
                                                                               (_owner, _executionOptions, _sqlExecutionStep, value) => UpgradeForceExecute = value));

            // This entry is typed Int32?, so null is a legal value distinct from any version
            // number, and the constant delegate returns null. The getter and setter use the field
            // forcedModelVersion directly rather than a property. Its description key ends in
            // "_hint" where the other entries use "_desc", which matters when looking up its text
            // in the resources.
            result.Add(owner, executionOptions, new ProviderAttribute<Int32?>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider), 
                                                                              "upgrade-force-repository-version-start",
                                                                              null,
                                                                              "{res:fenladex_pae_upgrade_force_repository_version_start_hint}",
                                                                              null,
                                                                              (_owner, _executionOptions, _sqlExecutionStep) => null,
                                                                              (_owner, _executionOptions, _sqlExecutionStep) => forcedModelVersion, 
                                                                              (_owner, _executionOptions, _sqlExecutionStep, value) => forcedModelVersion = value));

            // This String entry is bound to the field upgradeSpecials and returns null as its
            // constant. The attribute name ends in "specials" and the field is upgradeSpecials, so
            // either spelling finds its uses when tracing where the value is read.
            result.Add(owner, executionOptions, new ProviderAttribute<String>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider), 
                                                                              "upgrade-force-specials",
                                                                              null,
                                                                              "{res:fenladex_pae_upgrade_force_specials_desc}",
                                                                              null,
                                                                              (_owner, _executionOptions, _sqlExecutionStep) => null, 
                                                                              (_owner, _executionOptions, _sqlExecutionStep) => upgradeSpecials,
                                                                              (_owner, _executionOptions, _sqlExecutionStep, value) => upgradeSpecials = value));

            // This entry is typed Int32 rather than Int32?, so its value cannot be null, and its
            // constant is 100. It is bound to EventLogMemoryCacheSize and sits beside the flush
            // interval registered next; each has its own setter, so changing one leaves the other
            // as it was.
            result.Add(owner, executionOptions, new ProviderAttribute<Int32>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider), 
                                                                             "event-log-memory-cache-size",
                                                                             null,
                                                                             "{res:fenladex_pae_event_log_memory_cache_size_desc}",
                                                                             null,
                                                                             (_owner, _executionOptions, _sqlExecutionStep) => 100,
                                                                             (_owner, _executionOptions, _sqlExecutionStep) => EventLogMemoryCacheSize,
                                                                             (_owner, _executionOptions, _sqlExecutionStep, value) => EventLogMemoryCacheSize = value));

            // The constant is 15 for EventLogMemoryCacheFlushIntervalSec. The "-sec" suffix on the
            // attribute and "Sec" on the property mark the unit, so 15 means fifteen seconds, a
            // quarter of a minute, or four intervals per minute.
            result.Add(owner, executionOptions, new ProviderAttribute<Int32>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider), 
                                                                             "event-log-memory-cache-flush-interval-sec",
                                                                             null,
                                                                             "{res:fenladex_pae_event_log_memory_cache_flush_interval_sec_desc}",
                                                                             null,
                                                                             (_owner, _executionOptions, _sqlExecutionStep) => 15,
                                                                             (_owner, _executionOptions, _sqlExecutionStep) => EventLogMemoryCacheFlushIntervalSec,
                                                                             (_owner, _executionOptions, _sqlExecutionStep, value) => EventLogMemoryCacheFlushIntervalSec = value));

            // This nullable length for logical view column names has a null constant. It passes
            // the longer trailing form: three trues, false,
            // ProviderAttributeValueDisplaySecurityLevel.Show and a one-element array holding
            // "maximum-length-logical-view-column-name", which spells the registered name with
            // "max" written out in full.
            result.Add(owner, executionOptions, new ProviderAttribute<Int32?>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider), 
                                                                              "max-length-logical-view-column-name",
                                                                              null,
                                                                              "{res:fenladex_pae_maximum_length_logical_view_column_name_desc}",
                                                                              null,
                                                                              (_owner, _executionOptions, _sqlExecutionStep) => null,
                                                                              (_owner, _executionOptions, _sqlExecutionStep) => MaximumLengthLogicalViewColumnName,
                                                                              (_owner, _executionOptions, _sqlExecutionStep, value) => MaximumLengthLogicalViewColumnName = value,
                                                                              true,
                                                                              true,
                                                                              true,
                                                                              false,
                                                                              ProviderAttributeValueDisplaySecurityLevel.Show,
                                                                              new string[] { "maximum-length-logical-view-column-name" }));

            // This entry is typed String, not DatabaseIdentifierNameCasing, so its constant takes
            // the Approach member of DatabaseIdentifierNameCasing.Unset. The
            // backing-forced-casing-identifiers entry further down is typed with the casing type
            // itself and returns Unset directly. Changing this attribute's type would mean
            // changing the constant and the type of ForcedCasingLogicalViewColumnName together, or
            // the getter and setter would no longer match.
            result.Add(owner, executionOptions, new ProviderAttribute<String>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider), 
                                                                              "forced-casing-logical-view-column-name",
                                                                              null,
                                                                              "{res:fenladex_pae_forced_casing_logical_view_column_name_desc}",
                                                                              null,
                                                                              (_owner, _executionOptions, _sqlExecutionStep) => DatabaseIdentifierNameCasing.Unset.Approach,
                                                                              (_owner, _executionOptions, _sqlExecutionStep) => ForcedCasingLogicalViewColumnName,
                                                                              (_owner, _executionOptions, _sqlExecutionStep, value) => ForcedCasingLogicalViewColumnName = value,
                                                                              true,
                                                                              true,
                                                                              true));

            // This mirrors the column-name length entry for the view name itself. It uses the same
            // trailing flags, Show as its display level and a one-element array holding
            // "maximum-length-logical-view-name", which again spells out "max". Its type is Int32?
            // and its constant is null.
            result.Add(owner, executionOptions, new ProviderAttribute<Int32?>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider), 
                                                                              "max-length-logical-view-name",
                                                                              null,
                                                                              "{res:fenladex_pae_maximum_length_logical_view_name_desc}",
                                                                              null,
                                                                              (_owner, _executionOptions, _sqlExecutionStep) => null,
                                                                              (_owner, _executionOptions, _sqlExecutionStep) => MaximumLengthLogicalViewName,
                                                                              (_owner, _executionOptions, _sqlExecutionStep, value) => MaximumLengthLogicalViewName = value,
                                                                              true,
                                                                              true,
                                                                              true,
                                                                              false,
                                                                              ProviderAttributeValueDisplaySecurityLevel.Show,
                                                                              new string[] { "maximum-length-logical-view-name" }));

            // This mirrors the column-name casing entry. It is String-typed, has
            // DatabaseIdentifierNameCasing.Unset.Approach as its constant and is bound to
            // ForcedCasingLogicalViewName. It ends with three trues and no array, whereas the
            // length entries beside it carry an extra name array.
            result.Add(owner, executionOptions, new ProviderAttribute<String>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider), 
                                                                              "forced-casing-logical-view-name",
                                                                              null,
                                                                              "{res:fenladex_pae_forced_casing_logical_view_name_desc}",
                                                                              null,
                                                                              (_owner, _executionOptions, _sqlExecutionStep) => DatabaseIdentifierNameCasing.Unset.Approach,
                                                                              (_owner, _executionOptions, _sqlExecutionStep) => ForcedCasingLogicalViewName,
                                                                              (_owner, _executionOptions, _sqlExecutionStep, value) => ForcedCasingLogicalViewName = value,
                                                                              true,
                                                                              true,
                                                                              true));

            // Unlike every entry above, the constant position holds null instead of a delegate, so
            // no fixed value is supplied for BackingProvider. The first trailing flag is false
            // here where most entries pass true. The array carries the shorter name "provider".
            result.Add(owner, executionOptions, new ProviderAttribute<String>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider), 
                                                                              "backing-provider",
                                                                              null,
                                                                              "{res:fenladex_pae_backing_provider_desc}",
                                                                              null,
                                                                              null,
                                                                              (_owner, _executionOptions, _sqlExecutionStep) => BackingProvider,
                                                                              (_owner, _executionOptions, _sqlExecutionStep, value) => BackingProvider = value,
                                                                              false,
                                                                              true,
                                                                              true,
                                                                              false,
                                                                              ProviderAttributeValueDisplaySecurityLevel.Show,
                                                                              new string[] { "provider" }));

            // This entry shares the null constant and false first flag with backing-provider. Its
            // display security level is not Show, unlike every other entry here that states a
            // level, so the connection string is set apart from the other values in how it is
            // displayed. The array holds "connectionstring" written as one word.
            result.Add(owner, executionOptions, new ProviderAttribute<String>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider), 
                                                                              "backing-connection-string",
                                                                              null,
                                                                              "{res:fenladex_pae_backing_connection_string_desc}",
                                                                              null,
                                                                              null,
                                                                              (_owner, _executionOptions, _sqlExecutionStep) => BackingConnectionString,
                                                                              (_owner, _executionOptions, _sqlExecutionStep, value) => BackingConnectionString = value,
                                                                              false,
                                                                              true,
                                                                              true,
                                                                              false,
                                                                              ProviderAttributeValueDisplaySecurityLevel.Obfuscate,
                                                                              new string[] { "connectionstring" }));

            // This Int32? entry has a null constant and is bound to
            // BackingMaximumNumberOfPooledConnections. Because the attribute type is nullable,
            // null is a legal value here and stays distinct from zero, which would be an ordinary
            // number.
            result.Add(owner, executionOptions, new ProviderAttribute<Int32?>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider), 
                                                                              "backing-maximum-number-of-pooled-connections",
                                                                              null,
                                                                              "{res:fenladex_pae_backing_maximum_number_of_pooled_connections_desc}",
                                                                              null,
                                                                              (_owner, _executionOptions, _sqlExecutionStep) => null,
                                                                              (_owner, _executionOptions, _sqlExecutionStep) => BackingMaximumNumberOfPooledConnections,
                                                                              (_owner, _executionOptions, _sqlExecutionStep, value) => BackingMaximumNumberOfPooledConnections = value,
                                                                              true,
                                                                              true,
                                                                              true));

            // This is the preferred count, registered beside the maximum in the previous entry.
            // Both are nullable with a null constant. This method does not relate the two values:
            // each setter writes only its own property, so any ordering between preferred and
            // maximum is left to the code that reads them.
            result.Add(owner, executionOptions, new ProviderAttribute<Int32?>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider), 
                                                                              "backing-preferred-number-of-pooled-connections",
                                                                              null,
                                                                              "{res:fenladex_pae_backing_preferred_number_of_pooled_connections_desc}",
                                                                              null,
                                                                              (_owner, _executionOptions, _sqlExecutionStep) => null,
                                                                              (_owner, _executionOptions, _sqlExecutionStep) => BackingPreferredNumberOfPooledConnections,
                                                                              (_owner, _executionOptions, _sqlExecutionStep, value) => BackingPreferredNumberOfPooledConnections = value,
                                                                              true,
                                                                              true,
                                                                              true));

            // This Int32 entry has a constant of 3600 for BackingCommandTimeoutSec. Read as
            // seconds by its suffix, 3600 is 60 minutes, one hour. Being non-nullable, it always
            // holds a number, unlike the pooled-connection counts just above.
            result.Add(owner, executionOptions, new ProviderAttribute<Int32>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider), 
                                                                             "backing-command-timeout-sec",
                                                                             null,
                                                                             "{res:fenladex_pae_backing_command_timeout_sec_desc}",
                                                                             null,
                                                                             (_owner, _executionOptions, _sqlExecutionStep) => 3600,
                                                                             (_owner, _executionOptions, _sqlExecutionStep) => BackingCommandTimeoutSec,
                                                                             (_owner, _executionOptions, _sqlExecutionStep, value) => BackingCommandTimeoutSec = value,
                                                                             true,
                                                                             true,
                                                                             true));

            // The constant is 300 seconds, five minutes, for BackingMinimumConnectionTimeoutSec.
            // That is a twelfth of the 3600-second command timeout above, since 3600 divided by
            // 300 gives 12.
            result.Add(owner, executionOptions, new ProviderAttribute<Int32>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider), 
                                                                             "backing-minimum-connection-timeout-sec",
                                                                             null,
                                                                             "{res:fenladex_pae_backing_minimum_connection_timeout_sec_desc}",
                                                                             null,
                                                                             (_owner, _executionOptions, _sqlExecutionStep) => 300,
                                                                             (_owner, _executionOptions, _sqlExecutionStep) => BackingMinimumConnectionTimeoutSec,
                                                                             (_owner, _executionOptions, _sqlExecutionStep, value) => BackingMinimumConnectionTimeoutSec = value,
                                                                             true,
                                                                             true,
                                                                             true));

            // The bulk-insert timeout has a constant of 3600 seconds, one hour, matching the
            // command timeout. The two are separate properties with separate setters, so changing
            // one does not change the other.
            result.Add(owner, executionOptions, new ProviderAttribute<Int32>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider), 
                                                                             "backing-bulk-insert-timeout-sec",
                                                                             null,
                                                                             "{res:fenladex_pae_backing_bulk_insert_timeout_sec_desc}",
                                                                             null,
                                                                             (_owner, _executionOptions, _sqlExecutionStep) => 3600,
                                                                             (_owner, _executionOptions, _sqlExecutionStep) => BackingBulkInsertTimeoutSec,
                                                                             (_owner, _executionOptions, _sqlExecutionStep, value) => BackingBulkInsertTimeoutSec = value,
                                                                             true,
                                                                             true,
                                                                             true));

            // The bulk-insert row page size is Int32? with a null constant and is bound to
            // BackingBulkInsertPageSizeRows. The byte-based counterpart follows, and each has its
            // own entry and setter.
            result.Add(owner, executionOptions, new ProviderAttribute<Int32?>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider), 
                                                                              "backing-bulk-insert-page-size-rows",
                                                                              null,
                                                                              "{res:fenladex_pae_backing_bulk_insert_page_size_rows_desc}",
                                                                              null,
                                                                              (_owner, _executionOptions, _sqlExecutionStep) => null,
                                                                              (_owner, _executionOptions, _sqlExecutionStep) => BackingBulkInsertPageSizeRows,
                                                                              (_owner, _executionOptions, _sqlExecutionStep, value) => BackingBulkInsertPageSizeRows = value,
                                                                              true,
                                                                              true,
                                                                              true));

            // This is the byte counterpart of the previous entry, also Int32? with a null
            // constant. As an Int32, the value is capped at 2,147,483,647, one byte short of 2
            // GiB.
            result.Add(owner, executionOptions, new ProviderAttribute<Int32?>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider), 
                                                                              "backing-bulk-insert-page-size-bytes",
                                                                              null,
                                                                              "{res:fenladex_pae_backing_bulk_insert_page_size_bytes_desc}",
                                                                              null,
                                                                              (_owner, _executionOptions, _sqlExecutionStep) => null,
                                                                              (_owner, _executionOptions, _sqlExecutionStep) => BackingBulkInsertPageSizeBytes,
                                                                              (_owner, _executionOptions, _sqlExecutionStep, value) => BackingBulkInsertPageSizeBytes = value,
                                                                              true,
                                                                              true,
                                                                              true));

            // This Boolean entry has a constant of true and is bound to StandardizeIdentifiers.
            // The attribute name carries the "backing-" prefix but the property does not, unlike
            // the Backing-named properties bound above, so search by the property name when
            // tracing its use.
            result.Add(owner, executionOptions, new ProviderAttribute<Boolean>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider), 
                                                                               "backing-standardize-identifiers",
                                                                               null,
                                                                               "{res:fenladex_pae_backing_standardize_identifiers_desc}",
                                                                               null,
                                                                               (_owner, _executionOptions, _sqlExecutionStep) => true,
                                                                               (_owner, _executionOptions, _sqlExecutionStep) => StandardizeIdentifiers,
                                                                               (_owner, _executionOptions, _sqlExecutionStep, value) => StandardizeIdentifiers = value,
                                                                               true,
                                                                               true,
                                                                               true));

            // The constant true belongs to StandardizeIdentifiersCasing, the casing counterpart of
            // the previous entry. Both are written by their own setters, so one can be true while
            // the other is false.
            result.Add(owner, executionOptions, new ProviderAttribute<Boolean>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider), 
                                                                               "backing-standardize-identifiers-casing",
                                                                               null,
                                                                               "{res:fenladex_pae_backing_standardize_identifiers_casing_desc}",
                                                                               null,
                                                                               (_owner, _executionOptions, _sqlExecutionStep) => true,
                                                                               (_owner, _executionOptions, _sqlExecutionStep) => StandardizeIdentifiersCasing,
                                                                               (_owner, _executionOptions, _sqlExecutionStep, value) => StandardizeIdentifiersCasing = value,
                                                                               true,
                                                                               true,
                                                                               true));

            // This Int32? entry has a null constant and is bound to MaximumLengthIdentifiers.
            // Compare the logical-view length entries, which pass false, a display level and a
            // name array after their three trues; this one stops after the three trues.
            result.Add(owner, executionOptions, new ProviderAttribute<Int32?>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider), 
                                                                              "backing-maximum-length-identifiers",
                                                                              null,
                                                                              "{res:fenladex_pae_backing_maximum_length_identifiers_desc}",
                                                                              null,
                                                                              (_owner, _executionOptions, _sqlExecutionStep) => null,
                                                                              (_owner, _executionOptions, _sqlExecutionStep) => MaximumLengthIdentifiers,
                                                                              (_owner, _executionOptions, _sqlExecutionStep, value) => MaximumLengthIdentifiers = value,
                                                                              true,
                                                                              true,
                                                                              true));

            // This Boolean entry has a constant of false for ForceCaseSensitiveIdentifiers. Among
            // the Boolean identifier entries it is the one whose constant is false; the two
            // standardize entries above return true.
            result.Add(owner, executionOptions, new ProviderAttribute<Boolean>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider), 
                                                                               "backing-force-case-sensitive-identifiers",
                                                                               null,
                                                                               "{res:fenladex_pae_backing_force_case_sensitive_identifiers_desc}",
                                                                               null,
                                                                               (_owner, _executionOptions, _sqlExecutionStep) => false, 
                                                                               (_owner, _executionOptions, _sqlExecutionStep) => ForceCaseSensitiveIdentifiers,
                                                                               (_owner, _executionOptions, _sqlExecutionStep, value) => ForceCaseSensitiveIdentifiers = value,
                                                                               true,
                                                                               true,
                                                                               true));

            // This entry is typed with DatabaseIdentifierNameCasing itself, so the constant
            // returns DatabaseIdentifierNameCasing.Unset and the getter and setter pass that type
            // through unchanged. The String-typed logical-view casing entries above instead carry
            // Unset.Approach. The two forms must not be swapped without changing the bound
            // member's type.
            result.Add(owner, executionOptions, new ProviderAttribute<DatabaseIdentifierNameCasing>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider), 
                                                                                                    "backing-forced-casing-identifiers",
                                                                                                    null,
                                                                                                    "{res:fenladex_pae_backing_forced_casing_identifiers_desc}",
                                                                                                    null,
                                                                                                    (_owner, _executionOptions, _sqlExecutionStep) => DatabaseIdentifierNameCasing.Unset, 
                                                                                                    (_owner, _executionOptions, _sqlExecutionStep) => ForcedCasingIdentifiers,
                                                                                                    (_owner, _executionOptions, _sqlExecutionStep, value) => ForcedCasingIdentifiers = value,
                                                                                                    true,
                                                                                                    true,
                                                                                                    true));

            // This Int64? entry has a constant of 300000 in milliseconds: 300000 ms is 300
            // seconds, five minutes. The int literal converts implicitly to the delegate's Int64?
            // return type. The attribute name says "acquire" while the property says Request, so
            // search by both.
            result.Add(owner, executionOptions, new ProviderAttribute<Int64?>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider), 
                                                                              "backing-maximum-sleep-acquire-pooled-connection-ms",
                                                                              null,
                                                                              "{res:fenladex_pae_backing_maximum_sleep_acquire_pooled_connection_ms_desc}",
                                                                              null,
                                                                              (_owner, _executionOptions, _sqlExecutionStep) => 300000,
                                                                              (_owner, _executionOptions, _sqlExecutionStep) => BackingMaximumSleepRequestPooledConnectionMs,
                                                                              (_owner, _executionOptions, _sqlExecutionStep, value) => BackingMaximumSleepRequestPooledConnectionMs = value,
                                                                              true,
                                                                              true,
                                                                              true));

            // This is the unpooled counterpart, with a constant of 600000 ms: 600 seconds, ten
            // minutes, twice the pooled value. It is bound to
            // BackingMaximumSleepRequestUnpooledConnectionMs, which again says Request where the
            // attribute name says "acquire".
            result.Add(owner, executionOptions, new ProviderAttribute<Int64?>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider), 
                                                                              "backing-maximum-sleep-acquire-unpooled-connection-ms",
                                                                              null,
                                                                              "{res:fenladex_pae_backing_maximum_sleep_acquire_unpooled_connection_ms_desc}",
                                                                              null,
                                                                              (_owner, _executionOptions, _sqlExecutionStep) => 600000,
                                                                              (_owner, _executionOptions, _sqlExecutionStep) => BackingMaximumSleepRequestUnpooledConnectionMs,
                                                                              (_owner, _executionOptions, _sqlExecutionStep, value) => BackingMaximumSleepRequestUnpooledConnectionMs = value,
                                                                              true,
                                                                              true,
                                                                              true));

            // This Int32 entry has a constant of 60 and is bound to the field
            // sqlServerConnectRetryCount. Taken with the 15-second interval in the next entry, 60
            // times 15 gives 900 seconds, fifteen minutes.
            result.Add(owner, executionOptions, new ProviderAttribute<Int32>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider), 
                                                                             "backing-sql-server-connect-retry-count",
                                                                             null,
                                                                             "{res:fenladex_pae_backing_sql_server_connect_retry_count_desc}",
                                                                             null,
                                                                             (_owner, _executionOptions, _sqlExecutionStep) => 60, 
                                                                             (_owner, _executionOptions, _sqlExecutionStep) => sqlServerConnectRetryCount,
                                                                             (_owner, _executionOptions, _sqlExecutionStep, value) => sqlServerConnectRetryCount = value,
                                                                             true,
                                                                             true,
                                                                             true));

            // The constant is 15 seconds for the field sqlServerConnectRetryIntervalSec. Like the
            // retry count, its getter and setter use a lower-camel-case field rather than a
            // property.
            result.Add(owner, executionOptions, new ProviderAttribute<Int32>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider), 
                                                                             "backing-sql-server-connect-retry-interval-sec",
                                                                             null,
                                                                             "{res:fenladex_pae_backing_sql_server_connect_retry_interval_sec_desc}",
                                                                             null,
                                                                             (_owner, _executionOptions, _sqlExecutionStep) => 15, 
                                                                             (_owner, _executionOptions, _sqlExecutionStep) => sqlServerConnectRetryIntervalSec,
                                                                             (_owner, _executionOptions, _sqlExecutionStep, value) => sqlServerConnectRetryIntervalSec = value,
                                                                             true,
                                                                             true,
                                                                             true));

            // This is a Decimal entry. The M suffix makes 2.5M a decimal literal; without it, 2.5
            // would be a double, which C# does not convert to Decimal implicitly, so the lambda
            // would not compile. The name says percentage and the property is
            // MaxPctTricklyLoading, so 2.5 reads as two and a half percent, a fraction of 0.025.
            result.Add(owner, executionOptions, new ProviderAttribute<Decimal>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider), 
                                                                               "max-percentage-trickle-loading",
                                                                               null,
                                                                               "{res:fenladex_pae_max_percentage_trickle_loading_desc}",
                                                                               null,
                                                                               (_owner, _executionOptions, _sqlExecutionStep) => 2.5M, 
                                                                               (_owner, _executionOptions, _sqlExecutionStep) => MaxPctTricklyLoading,
                                                                               (_owner, _executionOptions, _sqlExecutionStep, value) => MaxPctTricklyLoading = value,
                                                                               true,
                                                                               true,
                                                                               true));

            // The constant is 168 hours for SessionTerminatedThresholdHours: 168 divided by 24 is
            // 7, one week. It is non-nullable, so a number is always held.
            result.Add(owner, executionOptions, new ProviderAttribute<Int32>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider), 
                                                                          "session-terminated-threshold-hours",
                                                                          null,
                                                                          "{res:fenladex_pae_session_terminated_threshold_hours_desc}",
                                                                          null,
                                                                          (_owner, _executionOptions, _sqlExecutionStep) => 168, 
                                                                          (_owner, _executionOptions, _sqlExecutionStep) => SessionTerminatedThresholdHours,
                                                                          (_owner, _executionOptions, _sqlExecutionStep, value) => SessionTerminatedThresholdHours = value,
                                                                          true,
                                                                          true,
                                                                          true));

            // This Int32? entry has a null constant for DropBacklogFactor. No fixed number is
            // supplied, and null stays distinct from 0 for this nullable type, so an unset factor
            // and a factor of zero remain different values.
            result.Add(owner, executionOptions, new ProviderAttribute<Int32?>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider), 
                                                                              "drop-backlog-factor",
                                                                              null,
                                                                              "{res:fenladex_pae_drop_backlog_factor_desc}",
                                                                              null,
                                                                              (_owner, _executionOptions, _sqlExecutionStep) => null,
                                                                              (_owner, _executionOptions, _sqlExecutionStep) => DropBacklogFactor,
                                                                              (_owner, _executionOptions, _sqlExecutionStep, value) => DropBacklogFactor = value,
                                                                              true,
                                                                              true,
                                                                              true));

            // The row page size for fact inserts is nullable with a null constant. It is separate
            // from the bulk-insert row page size registered earlier under a "backing-" name; each
            // has its own property.
            result.Add(owner, executionOptions, new ProviderAttribute<Int32?>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider), 
                                                                              "facts-insert-page-size-rows",
                                                                              null,
                                                                              "{res:fenladex_pae_facts_insert_page_size_rows_desc}",
                                                                              null,
                                                                              (_owner, _executionOptions, _sqlExecutionStep) => null,
                                                                              (_owner, _executionOptions, _sqlExecutionStep) => FactsInsertPageSizeRows,
                                                                              (_owner, _executionOptions, _sqlExecutionStep, value) => FactsInsertPageSizeRows = value,
                                                                              true,
                                                                              true,
                                                                              true));

            // The row page size for fact deletes is nullable with a null constant. Compare the
            // orphaned-facts entry next, which is a non-nullable Int32 with a constant of 10000.
            result.Add(owner, executionOptions, new ProviderAttribute<Int32?>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider), 
                                                                              "facts-delete-page-size-rows",
                                                                              null,
                                                                              "{res:fenladex_pae_facts_delete_page_size_rows_desc}",
                                                                              null,
                                                                              (_owner, _executionOptions, _sqlExecutionStep) => null,
                                                                              (_owner, _executionOptions, _sqlExecutionStep) => FactsDeletePageSizeRows,
                                                                              (_owner, _executionOptions, _sqlExecutionStep, value) => FactsDeletePageSizeRows = value,
                                                                              true,
                                                                              true,
                                                                              true));

            // This Int32 entry has a constant of 10000 rows for OrphanedFactsDeletePageSizeRows.
            // Unlike the plain fact delete size above, it cannot be null.
            result.Add(owner, executionOptions, new ProviderAttribute<Int32>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider), 
                                                                             "orphaned-facts-delete-page-size-rows",
                                                                             null,
                                                                             "{res:fenladex_pae_orphaned_facts_delete_page_size_rows_desc}",
                                                                             null,
                                                                             (_owner, _executionOptions, _sqlExecutionStep) => 10000, 
                                                                             (_owner, _executionOptions, _sqlExecutionStep) => OrphanedFactsDeletePageSizeRows,
                                                                             (_owner, _executionOptions, _sqlExecutionStep, value) => OrphanedFactsDeletePageSizeRows = value,
                                                                             true,
                                                                             true,
                                                                             true));

            // The constant is 10,000,000 characters for FactsDeletePageSizeCharacters, written in
            // code without digit separators. It sits well inside Int32's maximum of 2,147,483,647,
            // about 214 times smaller.
            result.Add(owner, executionOptions, new ProviderAttribute<Int32>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider), 
                                                                             "facts-delete-page-size-characters",
                                                                             null,
                                                                             "{res:fenladex_pae_facts_delete_page_size_characters_desc}",
                                                                             null,
                                                                             (_owner, _executionOptions, _sqlExecutionStep) => 10000000, 
                                                                             (_owner, _executionOptions, _sqlExecutionStep) => FactsDeletePageSizeCharacters,
                                                                             (_owner, _executionOptions, _sqlExecutionStep, value) => FactsDeletePageSizeCharacters = value,
                                                                             true,
                                                                             true,
                                                                             true));

            // The constant is 10000 rows for ForwardedIncomingMessagesDeletePageSizeRows, the same
            // figure as the orphaned-facts delete page size.
            result.Add(owner, executionOptions, new ProviderAttribute<Int32>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider), 
                                                                             "forwarded-incoming-messages-delete-page-size-rows",
                                                                             null,
                                                                             "{res:fenladex_pae_forwarded_incoming_messages_delete_page_size_rows_desc}",
                                                                             null,
                                                                             (_owner, _executionOptions, _sqlExecutionStep) => 10000, 
                                                                             (_owner, _executionOptions, _sqlExecutionStep) => ForwardedIncomingMessagesDeletePageSizeRows,
                                                                             (_owner, _executionOptions, _sqlExecutionStep, value) => ForwardedIncomingMessagesDeletePageSizeRows = value,
                                                                             true,
                                                                             true,
                                                                             true));

            // The constant is 3600 seconds, one hour. The attribute name uses "messages" in the
            // plural, while the property is ForwardedIncomingMessageDeleteMaximumRuntimeSec,
            // singular and with Maximum spelled out.
            result.Add(owner, executionOptions, new ProviderAttribute<Int32>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider), 
                                                                             "forwarded-incoming-messages-delete-max-runtime-sec",
                                                                             null,
                                                                             "{res:fenladex_pae_forwarded_incoming_messages_delete_max_runtime_sec_desc}",
                                                                             null,
                                                                             (_owner, _executionOptions, _sqlExecutionStep) => 3600, 
                                                                             (_owner, _executionOptions, _sqlExecutionStep) => ForwardedIncomingMessageDeleteMaximumRuntimeSec,
                                                                             (_owner, _executionOptions, _sqlExecutionStep, value) => ForwardedIncomingMessageDeleteMaximumRuntimeSec = value,
                                                                             true,
                                                                             true,
                                                                             true));

            // The constant is 32 for MaximumRefreshCountServingParallel. The attribute name,
            // max-refreshes-parallel, is shorter than the property name and leaves out "serving".
            result.Add(owner, executionOptions, new ProviderAttribute<Int32>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider), 
                                                                             "max-refreshes-parallel",
                                                                             null,
                                                                             "{res:fenladex_pae_max_refreshes_parallel_desc}",
                                                                             null,
                                                                             (_owner, _executionOptions, _sqlExecutionStep) => 32, 
                                                                             (_owner, _executionOptions, _sqlExecutionStep) => MaximumRefreshCountServingParallel,
                                                                             (_owner, _executionOptions, _sqlExecutionStep, value) => MaximumRefreshCountServingParallel = value,
                                                                             true,
                                                                             true,
                                                                             true));

            // The constant is 60 minutes, one hour, for PurgeIntervalEventLogEntriesMinutes. The
            // entry is registered as "-min" and carries an array holding the spelled-out
            // "-minutes" form, with Show as its display level.
            result.Add(owner, executionOptions, new ProviderAttribute<Int32>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider), 
                                                                             "purge-interval-event-log-entries-min",
                                                                             null,
                                                                             "{res:fenladex_pae_purge_interval_event_log_entries_minutes_desc}",
                                                                             null,
                                                                             (_owner, _executionOptions, _sqlExecutionStep) => 60, 
                                                                             (_owner, _executionOptions, _sqlExecutionStep) => PurgeIntervalEventLogEntriesMinutes,
                                                                             (_owner, _executionOptions, _sqlExecutionStep, value) => PurgeIntervalEventLogEntriesMinutes = value,
                                                                             true,
                                                                             true,
                                                                             true,
                                                                             false,
                                                                             ProviderAttributeValueDisplaySecurityLevel.Show,
                                                                             new string[] { "purge-interval-event-log-entries-minutes" }));

            // The constant is 35 days for RetentionEventLogEntriesDays: five weeks, or 35 times 24
            // giving 840 hours. The purge interval above is in minutes and this value is in days,
            // so the two use different units.
            result.Add(owner, executionOptions, new ProviderAttribute<Int32>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider), 
                                                                             "retention-event-log-entries-days",
                                                                             null,
                                                                             "{res:fenladex_pae_retention_event_log_entries_days_desc}",
                                                                             null,
                                                                             (_owner, _executionOptions, _sqlExecutionStep) => 35, 
                                                                             (_owner, _executionOptions, _sqlExecutionStep) => RetentionEventLogEntriesDays,
                                                                             (_owner, _executionOptions, _sqlExecutionStep, value) => RetentionEventLogEntriesDays = value,
                                                                             true,
                                                                             true,
                                                                             true));

            // The constant is 1000 rows for EventLogEntriesDeletePageSizeRows, a tenth of the
            // 10000-row delete sizes used for orphaned facts and forwarded messages.
            result.Add(owner, executionOptions, new ProviderAttribute<Int32>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider), 
                                                                             "event-log-entries-delete-page-size-rows",
                                                                             null,
                                                                             "{res:fenladex_pae_event_log_entries_delete_page_size_rows_desc}",
                                                                             null,
                                                                             (_owner, _executionOptions, _sqlExecutionStep) => 1000, 
                                                                             (_owner, _executionOptions, _sqlExecutionStep) => EventLogEntriesDeletePageSizeRows,
                                                                             (_owner, _executionOptions, _sqlExecutionStep, value) => EventLogEntriesDeletePageSizeRows = value,
                                                                             true,
                                                                             true,
                                                                             true));

            // The constant is 50 for NumberTablePartitionVersionsPerGroupDelete. The update
            // counterpart registered next uses 1000, which is twenty times as many.
            result.Add(owner, executionOptions, new ProviderAttribute<Int32>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider), 
                                                                             "delete-number-table-partition-versions-per-group",
                                                                             null,
                                                                             "{res:fenladex_pae_delete_number_table_partition_versions_per_group_desc}",
                                                                             null,
                                                                             (_owner, _executionOptions, _sqlExecutionStep) => 50, 
                                                                             (_owner, _executionOptions, _sqlExecutionStep) => NumberTablePartitionVersionsPerGroupDelete,
                                                                             (_owner, _executionOptions, _sqlExecutionStep, value) => NumberTablePartitionVersionsPerGroupDelete = value,
                                                                             true,
                                                                             true,
                                                                             true));

            // The constant is 1000 for NumberTablePartitionVersionsPerGroupUpdate; 1000 divided by
            // the delete figure of 50 gives 20.
            result.Add(owner, executionOptions, new ProviderAttribute<Int32>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider), 
                                                                             "update-number-table-partition-versions-per-group",
                                                                             null,
                                                                             "{res:fenladex_pae_update_number_table_partition_versions_per_group_desc}",
                                                                             null,
                                                                             (_owner, _executionOptions, _sqlExecutionStep) => 1000, 
                                                                             (_owner, _executionOptions, _sqlExecutionStep) => NumberTablePartitionVersionsPerGroupUpdate,
                                                                             (_owner, _executionOptions, _sqlExecutionStep, value) => NumberTablePartitionVersionsPerGroupUpdate = value,
                                                                             true,
                                                                             true,
                                                                             true));

            // The constant is 8 for MaximumDeleteCountFactsParallel, a quarter of the 32 used for
            // parallel refreshes above.
            result.Add(owner, executionOptions, new ProviderAttribute<Int32>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider), 
                                                                             "max-delete-facts-parallel",
                                                                             null,
                                                                             "{res:fenladex_pae_max_delete_facts_parallel_desc}",
                                                                             null,
                                                                             (_owner, _executionOptions, _sqlExecutionStep) => 8, 
                                                                             (_owner, _executionOptions, _sqlExecutionStep) => MaximumDeleteCountFactsParallel,
                                                                             (_owner, _executionOptions, _sqlExecutionStep, value) => MaximumDeleteCountFactsParallel = value,
                                                                             true,
                                                                             true,
                                                                             true));

            // The constant is 10000 for MessageCountPerCustomerServiceRequest. The attribute name
            // begins with "max-" while the property name does not.
            result.Add(owner, executionOptions, new ProviderAttribute<Int32>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider), 
                                                                             "max-messages-per-customer-service-request",
                                                                             null,
                                                                             "{res:fenladex_pae_max_messages_per_customer_service_request_desc}",
                                                                             null,
                                                                             (_owner, _executionOptions, _sqlExecutionStep) => 10000, 
                                                                             (_owner, _executionOptions, _sqlExecutionStep) => MessageCountPerCustomerServiceRequest,
                                                                             (_owner, _executionOptions, _sqlExecutionStep, value) => MessageCountPerCustomerServiceRequest = value,
                                                                             true,
                                                                             true,
                                                                             true));

            // This is the only constant delegate that uses its own arguments. It passes _owner and
            // _executionOptions to Draritix.Basics.Helpers.Environment.GetDataCacheCacheFolder, so
            // the folder is worked out each time the delegate runs from the context it receives,
            // rather than being fixed here. The fully qualified name keeps it apart from
            // System.Environment, which using System brings into scope. The long trailing list
            // ends with ProviderAttributeValueKind.Directory, the only entry here that states a
            // value kind.
            result.Add(owner, executionOptions, new ProviderAttribute<String>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider), 
                                                                              "cache-folder",
                                                                              null,
                                                                              "{res:fenladex_pae_cache_folder_desc}",
                                                                              null,
                                                                              (_owner, _executionOptions, _sqlExecutionStep) => Draritix.Basics.Helpers.Environment.GetDataCacheCacheFolder(_owner, _executionOptions), 
                                                                              (_owner, _executionOptions, _sqlExecutionStep) => CacheFolderName,
                                                                              (_owner, _executionOptions, _sqlExecutionStep, value) => CacheFolderName = value,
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
                                                                              true,
                                                                              false,
                                                                              false,
                                                                              ProviderAttributeValueKind.Directory));

            // This Boolean entry has a constant of true for DefaultUseOds. The attribute name and
            // the property keep the abbreviation exactly as written.
            result.Add(owner, executionOptions, new ProviderAttribute<Boolean>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider), 
                                                                               "default-use-ods",
                                                                               null,
                                                                               "{res:fenladex_pae_default_use_ods_desc}",
                                                                               null,
                                                                               (_owner, _executionOptions, _sqlExecutionStep) => true, 
                                                                               (_owner, _executionOptions, _sqlExecutionStep) => DefaultUseOds,
                                                                               (_owner, _executionOptions, _sqlExecutionStep, value) => DefaultUseOds = value,
                                                                               true,
                                                                               true,
                                                                               true));

            // The constant true belongs to DefaultSkipClientSideChacheable. The property's
            // spelling differs from "cacheable" in the attribute name, so search for the property
            // name as written.
            result.Add(owner, executionOptions, new ProviderAttribute<Boolean>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider), 
                                                                               "default-skip-client-side-cacheable",
                                                                               null,
                                                                               "{res:fenladex_pae_default_skip_client_side_cacheable_desc}",
                                                                               null,
                                                                               (_owner, _executionOptions, _sqlExecutionStep) => true, 
                                                                               (_owner, _executionOptions, _sqlExecutionStep) => DefaultSkipClientSideChacheable,
                                                                               (_owner, _executionOptions, _sqlExecutionStep, value) => DefaultSkipClientSideChacheable = value,
                                                                               true,
                                                                               true,
                                                                               true));

            // The constant true belongs to BetaStoreFactsInDatabase. The type argument line is
            // indented less than the arguments after it, which has no effect on the call. Together
            // with the next entry, these constants have storing in the database on and storing on
            // disk off.
            result.Add(owner, executionOptions, new ProviderAttribute<Boolean>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider), 
                                                                           "beta-store-facts-in-database",
                                                                               null,
                                                                               "{res:fenladex_pae_beta_store_facts_in_database_desc}",
                                                                               null,
                                                                               (_owner, _executionOptions, _sqlExecutionStep) => true, 
                                                                               (_owner, _executionOptions, _sqlExecutionStep) => BetaStoreFactsInDatabase,
                                                                               (_owner, _executionOptions, _sqlExecutionStep, value) => BetaStoreFactsInDatabase = value,
                                                                               true,
                                                                               true,
                                                                               true));

            // The constant false belongs to BetaStoreFactsOnDisk, the disk counterpart of the
            // previous entry. The two are independent properties with their own setters, so both
            // can be true or both false at once.
            result.Add(owner, executionOptions, new ProviderAttribute<Boolean>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider), 
                                                                               "beta-store-facts-on-disk",
                                                                               null,
                                                                               "{res:fenladex_pae_beta_store_facts_on_disk_desc}",
                                                                               null,
                                                                               (_owner, _executionOptions, _sqlExecutionStep) => false,
                                                                               (_owner, _executionOptions, _sqlExecutionStep) => BetaStoreFactsOnDisk,
                                                                               (_owner, _executionOptions, _sqlExecutionStep, value) => BetaStoreFactsOnDisk = value,
                                                                               true,
                                                                               true,
                                                                               true));

            // The constant true belongs to BetaEncryptFactsOnDisk, even though storing on disk has
            // false as its constant. This method does not link the two settings.
            result.Add(owner, executionOptions, new ProviderAttribute<Boolean>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider), 
                                                                               "beta-encrypt-facts-on-disk",
                                                                               null,
                                                                               "{res:fenladex_pae_beta_encrypt_facts_on_disk_desc}",
                                                                               null,
                                                                               (_owner, _executionOptions, _sqlExecutionStep) => true, 
                                                                               (_owner, _executionOptions, _sqlExecutionStep) => BetaEncryptFactsOnDisk,
                                                                               (_owner, _executionOptions, _sqlExecutionStep, value) => BetaEncryptFactsOnDisk = value,
                                                                               true,
                                                                               true,
                                                                               true));

            // The constant true belongs to BetaCompressFactsOnDisk. As with encryption, its
            // constant does not depend on the on-disk storage setting; each is set through its own
            // setter.
            result.Add(owner, executionOptions, new ProviderAttribute<Boolean>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider), 
                                                                               "beta-compress-facts-on-disk",
                                                                               null,
                                                                               "{res:fenladex_pae_beta_compress_facts_on_disk_desc}",
                                                                               null,
                                                                               (_owner, _executionOptions, _sqlExecutionStep) => true,
                                                                               (_owner, _executionOptions, _sqlExecutionStep) => BetaCompressFactsOnDisk,
                                                                               (_owner, _executionOptions, _sqlExecutionStep, value) => BetaCompressFactsOnDisk = value,
                                                                               true,
                                                                               true,
                                                                               true));

            // The constant false belongs to BetaUseFactsOnDisk. The "use-" entries pair with the
            // "store-" entries above, with disk false and database true, the same split as for
            // storing.
            result.Add(owner, executionOptions, new ProviderAttribute<Boolean>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider), 
                                                                               "beta-use-facts-on-disk",
                                                                               null,
                                                                               "{res:fenladex_pae_beta_use_facts_on_disk_desc}",
                                                                               null,
                                                                               (_owner, _executionOptions, _sqlExecutionStep) => false,
                                                                               (_owner, _executionOptions, _sqlExecutionStep) => BetaUseFactsOnDisk,
                                                                               (_owner, _executionOptions, _sqlExecutionStep, value) => BetaUseFactsOnDisk = value,
                                                                               true,
                                                                               true,
                                                                               true));

            // The constant true belongs to BetaUseFactsInDatabase, the last entry added here. A
            // new setting appended to this method goes after it and before the return.
            result.Add(owner, executionOptions, new ProviderAttribute<Boolean>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider), 
                                                                               "beta-use-facts-in-database",
                                                                               null,
                                                                               "{res:fenladex_pae_beta_use_facts_in_database_desc}",
                                                                               null,
                                                                               (_owner, _executionOptions, _sqlExecutionStep) => true, 
                                                                               (_owner, _executionOptions, _sqlExecutionStep) => BetaUseFactsInDatabase,
                                                                               (_owner, _executionOptions, _sqlExecutionStep, value) => BetaUseFactsInDatabase = value,
                                                                               true,
                                                                               true,
                                                                               true));
            // This returns the collection obtained from the base call, now holding every entry
            // appended above. Callers read and change settings through the delegates inside it,
            // and those delegates act on this provider instance.
            return result;
        }
    }
}
