/*
 * Builds the data cache provider's list of configurable attributes by taking the list from the
 * base class and appending one ProviderAttribute per setting. Each entry ties a hyphenated key and
 * a resource-text key to three delegates: one assembles a descriptive name from word parts, one
 * reads the current value through a Get_ method, and one writes a new value through a setter. The
 * generic type argument fixes the value type that the getter and setter exchange. The method keeps
 * no state of its own, and every value lives behind the accessor methods it references.
 */
using Draritix.Basics;

namespace Draritix.Data.Providers.DataCache;

#pragma warning disable CS1591
public partial class DataCacheProvider : GenericServiceDataProvider
{
  /// <summary>
  /// List the attributes of this provider.
  /// </summary>
  /// <param name="owner">Global state administration.</param>
  /// <param name="executionOptions">Statement export value retrieval control.</param>
  /// <param name="sqlExecutionStep">Cost container during retrieval.</param>
  /// <returns>Description container.</returns>
  public override ProviderAttributes GetProviderAttributes(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
  {
    // Starting from the base result keeps the base class's attributes in the list, and this
    // provider's entries are added after them. A freshly built collection would leave out every
    // inherited attribute. The owner, options and execution step pass through to the base call
    // unchanged.
    ProviderAttributes ret = base.GetProviderAttributes(owner, executionOptions, sqlExecutionStep);

    // Every entry below follows this shape. The generic argument gives the value type, and
    // typeof(DataCacheProvider) gives the declaring provider. Then come the key, a null, the
    // description resource key, a null, the name delegate, the getter delegate, the setter
    // delegate and the trailing flags. Add receives only owner and executionOptions, while the
    // execution step goes to the constructor alone. The lambdas run only when invoked, so building
    // them reads or writes nothing.
    ret.Add(owner, executionOptions, new ProviderAttribute<string>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider),           
      "environment-prefix-all",
      null,
      "{res:fenladex_pae_environment_prefix_all_desc}",
      null,
      (oOwner, oExecutionOptions, oSqlExecutionStep) => DraritixDescriptiveName(oOwner, oExecutionOptions, oSqlExecutionStep, null, new string[] {"environment", "prefix", constantProviderAttributeNameEnvironmentPrefixAll}),
      (oOwner, oExecutionOptions, oSqlExecutionStep) => Get_EnvironmentPrefixAll(oOwner, oExecutionOptions, oSqlExecutionStep),
      (oOwner, oExecutionOptions, oSqlExecutionStep, value) => Set_EnvironmentPrefixAll(oOwner, oExecutionOptions, oSqlExecutionStep, value),
      false,

      true,
      false
    ));


    // In the prefix entries the last descriptive-name part is a named constant rather than a
    // literal word. Changing that constant changes the descriptive name but not the hyphenated
    // key, because the key is written out separately as its own string argument.
    ret.Add(owner, executionOptions, new ProviderAttribute<string>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider),           
      "environment-prefix-repository",
      null,
      "{res:fenladex_pae_environment_prefix_repository_desc}",
      null,
      (oOwner, oExecutionOptions, oSqlExecutionStep) => DraritixDescriptiveName(oOwner, oExecutionOptions, oSqlExecutionStep, null, new string[] {"environment", "prefix", constantProviderAttributeNameEnvironmentPrefixRepository}),
      (oOwner, oExecutionOptions, oSqlExecutionStep) => Get_EnvironmentPrefixRepository(oOwner, oExecutionOptions, oSqlExecutionStep),
      (oOwner, oExecutionOptions, oSqlExecutionStep, value) => Set_EnvironmentPrefixRepository(oOwner, oExecutionOptions, oSqlExecutionStep, value),
      false,

      true,
      false
    ));


    // This entry is a string attribute with the trailing flags false, true, false, like its
    // neighbours. The key, resource key, name constant and Get_/Set_ pair are independent
    // arguments, and nothing here checks that they refer to the same setting. A copied entry has
    // to be edited in all of these places.
    ret.Add(owner, executionOptions, new ProviderAttribute<string>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider),           
      "environment-prefix-facts",
      null,
      "{res:fenladex_pae_environment_prefix_facts_desc}",
      null,
      (oOwner, oExecutionOptions, oSqlExecutionStep) => DraritixDescriptiveName(oOwner, oExecutionOptions, oSqlExecutionStep, null, new string[] {"environment", "prefix", constantProviderAttributeNameEnvironmentPrefixFacts}),
      (oOwner, oExecutionOptions, oSqlExecutionStep) => Get_EnvironmentPrefixFacts(oOwner, oExecutionOptions, oSqlExecutionStep),
      (oOwner, oExecutionOptions, oSqlExecutionStep, value) => Set_EnvironmentPrefixFacts(oOwner, oExecutionOptions, oSqlExecutionStep, value),
      false,

      true,
      false
    ));


    // The lambda parameter value is inferred as string from ProviderAttribute<string>, so
    // Set_EnvironmentPrefixHistory must accept a string. If the generic argument changes but the
    // setter does not, the mismatch fails at compile time rather than at run time.
    ret.Add(owner, executionOptions, new ProviderAttribute<string>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider),           
      "environment-prefix-history",
      null,
      "{res:fenladex_pae_environment_prefix_history_desc}",
      null,
      (oOwner, oExecutionOptions, oSqlExecutionStep) => DraritixDescriptiveName(oOwner, oExecutionOptions, oSqlExecutionStep, null, new string[] {"environment", "prefix", constantProviderAttributeNameEnvironmentPrefixHistory}),
      (oOwner, oExecutionOptions, oSqlExecutionStep) => Get_EnvironmentPrefixHistory(oOwner, oExecutionOptions, oSqlExecutionStep),
      (oOwner, oExecutionOptions, oSqlExecutionStep, value) => Set_EnvironmentPrefixHistory(oOwner, oExecutionOptions, oSqlExecutionStep, value),
      false,

      true,
      false
    ));


    // The descriptive name is assembled from the parts environment, prefix and the logical-view
    // constant. The key uses the literal hyphenated words instead, so the two are maintained
    // separately.
    ret.Add(owner, executionOptions, new ProviderAttribute<string>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider),           
      "environment-prefix-logical-view",
      null,
      "{res:fenladex_pae_environment_prefix_logical_view_desc}",
      null,
      (oOwner, oExecutionOptions, oSqlExecutionStep) => DraritixDescriptiveName(oOwner, oExecutionOptions, oSqlExecutionStep, null, new string[] {"environment", "prefix", constantProviderAttributeNameEnvironmentPrefixLogicalView}),
      (oOwner, oExecutionOptions, oSqlExecutionStep) => Get_EnvironmentPrefixLogicalView(oOwner, oExecutionOptions, oSqlExecutionStep),
      (oOwner, oExecutionOptions, oSqlExecutionStep, value) => Set_EnvironmentPrefixLogicalView(oOwner, oExecutionOptions, oSqlExecutionStep, value),
      false,

      true,
      false
    ));


    // The application prefix entries repeat the environment pattern, with "application" as the
    // first name part and a dedicated constant as the last part. They keep the same string type
    // and the same false, true, false flags.
    ret.Add(owner, executionOptions, new ProviderAttribute<string>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider),           
      "application-prefix-repository",
      null,
      "{res:fenladex_pae_application_prefix_repository_desc}",
      null,
      (oOwner, oExecutionOptions, oSqlExecutionStep) => DraritixDescriptiveName(oOwner, oExecutionOptions, oSqlExecutionStep, null, new string[] {"application", "prefix", constantProviderAttributeNameApplicationPrefixRepository}),
      (oOwner, oExecutionOptions, oSqlExecutionStep) => Get_ApplicationPrefixRepository(oOwner, oExecutionOptions, oSqlExecutionStep),
      (oOwner, oExecutionOptions, oSqlExecutionStep, value) => Set_ApplicationPrefixRepository(oOwner, oExecutionOptions, oSqlExecutionStep, value),
      false,

      true,
      false
    ));


    // Each call to this method constructs new attribute objects and new delegates. The values
    // those objects expose still come from the same Get_/Set_ methods, so two lists obtained from
    // separate calls read and write the same settings.
    ret.Add(owner, executionOptions, new ProviderAttribute<string>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider),           
      "application-prefix-facts",
      null,
      "{res:fenladex_pae_application_prefix_facts_desc}",
      null,
      (oOwner, oExecutionOptions, oSqlExecutionStep) => DraritixDescriptiveName(oOwner, oExecutionOptions, oSqlExecutionStep, null, new string[] {"application", "prefix", constantProviderAttributeNameApplicationPrefixFacts}),
      (oOwner, oExecutionOptions, oSqlExecutionStep) => Get_ApplicationPrefixFacts(oOwner, oExecutionOptions, oSqlExecutionStep),
      (oOwner, oExecutionOptions, oSqlExecutionStep, value) => Set_ApplicationPrefixFacts(oOwner, oExecutionOptions, oSqlExecutionStep, value),
      false,

      true,
      false
    ));


    // This is the last of the eight prefix entries: five for the environment and three for the
    // application. All eight are strings and all pass false, true, false as their trailing flags.
    ret.Add(owner, executionOptions, new ProviderAttribute<string>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider),           
      "application-prefix-history",
      null,
      "{res:fenladex_pae_application_prefix_history_desc}",
      null,
      (oOwner, oExecutionOptions, oSqlExecutionStep) => DraritixDescriptiveName(oOwner, oExecutionOptions, oSqlExecutionStep, null, new string[] {"application", "prefix", constantProviderAttributeNameApplicationPrefixHistory}),
      (oOwner, oExecutionOptions, oSqlExecutionStep) => Get_ApplicationPrefixHistory(oOwner, oExecutionOptions, oSqlExecutionStep),
      (oOwner, oExecutionOptions, oSqlExecutionStep, value) => Set_ApplicationPrefixHistory(oOwner, oExecutionOptions, oSqlExecutionStep, value),
      false,

      true,
      false
    ));


    // Development
    ret.Add(owner, executionOptions, new ProviderAttribute<bool>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider),           
      "development-use-http-disk-cache",
      null,
      "{res:fenladex_pae_development_use_http_disk_cache_desc}",
      null,
      (oOwner, oExecutionOptions, oSqlExecutionStep) => DraritixDescriptiveName(oOwner, oExecutionOptions, oSqlExecutionStep, null, new string[] {"development", "use", "http", "disk", "cache"}),
      (oOwner, oExecutionOptions, oSqlExecutionStep) => Get_DevelopmentUseHttpDiskCache(oOwner, oExecutionOptions, oSqlExecutionStep),
      (oOwner, oExecutionOptions, oSqlExecutionStep, value) => DevelopmentUseHttpDiskCache(oOwner, oExecutionOptions, oSqlExecutionStep, value),
      true,

      true,
      false
    ));

    // Upgrade
    ret.Add(owner, executionOptions, new ProviderAttribute<bool>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider),           
      "upgrade-force-execute",
      null,
      "{res:fenladex_pae_upgrade_force_execute_desc}",
      null,
      (oOwner, oExecutionOptions, oSqlExecutionStep) => DraritixDescriptiveName(oOwner, oExecutionOptions, oSqlExecutionStep, null, new string[] {"upgrade", "force", "execute"}),
      (oOwner, oExecutionOptions, oSqlExecutionStep) => Get_UpgradeForceExecute(oOwner, oExecutionOptions, oSqlExecutionStep),
      (oOwner, oExecutionOptions, oSqlExecutionStep, value) => UpgradeForceExecute(oOwner, oExecutionOptions, oSqlExecutionStep, value),
      false,

      true,
      false
    ));

    // This is a nullable int, so the getter may return null and the setter receives an int?, where
    // null is a separate value from zero. Its resource key ends in _hint rather than _desc. The
    // setter is named UpgradeForceRepositoryVersionStart without the Set_ prefix, so each lambda
    // must name the setter exactly as it is declared.
    ret.Add(owner, executionOptions, new ProviderAttribute<int?>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider),           
      "upgrade-force-repository-version-start",
      null,
      "{res:fenladex_pae_upgrade_force_repository_version_start_hint}",
      null,
      (oOwner, oExecutionOptions, oSqlExecutionStep) => DraritixDescriptiveName(oOwner, oExecutionOptions, oSqlExecutionStep, null, new string[] {"upgrade", "force", "repository", "version", "start"}),
      (oOwner, oExecutionOptions, oSqlExecutionStep) => Get_UpgradeForceRepositoryVersionStart(oOwner, oExecutionOptions, oSqlExecutionStep),
      (oOwner, oExecutionOptions, oSqlExecutionStep, value) => UpgradeForceRepositoryVersionStart(oOwner, oExecutionOptions, oSqlExecutionStep, value),
      false,

      true,
      false
    ));

    // This is a string attribute, so null and an empty string reach UpgradeForceSpecials as
    // different values. Whatever is done with the text happens inside that setter; this entry only
    // forwards the value unchanged. It carries the same false, true, false flags as the other
    // upgrade entries.
    ret.Add(owner, executionOptions, new ProviderAttribute<string>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider),           
      "upgrade-force-specials",
      null,
      "{res:fenladex_pae_upgrade_force_specials_desc}",
      null,
      (oOwner, oExecutionOptions, oSqlExecutionStep) => DraritixDescriptiveName(oOwner, oExecutionOptions, oSqlExecutionStep, null, new string[] {"upgrade", "force", "specials"}),
      (oOwner, oExecutionOptions, oSqlExecutionStep) => Get_UpgradeForceSpecials(oOwner, oExecutionOptions, oSqlExecutionStep),
      (oOwner, oExecutionOptions, oSqlExecutionStep, value) => UpgradeForceSpecials(oOwner, oExecutionOptions, oSqlExecutionStep, value),
      false,

      true,
      false
    ));

    // A plain int rather than int? means this attribute has no null state, and every write hands a
    // number to EventLogMemoryCacheSize. Like the prefix and upgrade entries, it passes false,
    // true, false. The setter again has no Set_ prefix.
    ret.Add(owner, executionOptions, new ProviderAttribute<int>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider),           
      "event-log-memory-cache-size",
      null,
      "{res:fenladex_pae_event_log_memory_cache_size_desc}",
      null,
      (oOwner, oExecutionOptions, oSqlExecutionStep) => DraritixDescriptiveName(oOwner, oExecutionOptions, oSqlExecutionStep, null, new string[] {"event", "log", "memory", "cache", "size"}),
      (oOwner, oExecutionOptions, oSqlExecutionStep) => Get_EventLogMemoryCacheSize(oOwner, oExecutionOptions, oSqlExecutionStep),
      (oOwner, oExecutionOptions, oSqlExecutionStep, value) => EventLogMemoryCacheSize(oOwner, oExecutionOptions, oSqlExecutionStep, value),
      false,

      true,
      false
    ));

    // The unit appears only in the key and in the last name part, sec. The int is passed to the
    // setter without conversion, so a value of 30 arrives at EventLogMemoryCacheFlushIntervalSec
    // as 30.
    ret.Add(owner, executionOptions, new ProviderAttribute<int>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider),           
      "event-log-memory-cache-flush-interval-sec",
      null,
      "{res:fenladex_pae_event_log_memory_cache_flush_interval_sec_desc}",
      null,
      (oOwner, oExecutionOptions, oSqlExecutionStep) => DraritixDescriptiveName(oOwner, oExecutionOptions, oSqlExecutionStep, null, new string[] {"event", "log", "memory", "cache", "flush", "interval", "sec"}),
      (oOwner, oExecutionOptions, oSqlExecutionStep) => Get_EventLogMemoryCacheFlushIntervalSec(oOwner, oExecutionOptions, oSqlExecutionStep),
      (oOwner, oExecutionOptions, oSqlExecutionStep, value) => EventLogMemoryCacheFlushIntervalSec(oOwner, oExecutionOptions, oSqlExecutionStep, value),
      false,

      true,
      false
    ));

    // From this entry on, most attributes pass true, true, true where the earlier ones passed
    // false, true, false. The int? type allows null as a value, which the getter may return and
    // the setter may receive.
    ret.Add(owner, executionOptions, new ProviderAttribute<int?>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider),           
      "maximum-length-logical-view-column-name",
      null,
      "{res:fenladex_pae_maximum_length_logical_view_column_name_desc}",
      null,
      (oOwner, oExecutionOptions, oSqlExecutionStep) => DraritixDescriptiveName(oOwner, oExecutionOptions, oSqlExecutionStep, null, new string[] {"maximum", "length", "logical", "view", "column", "name"}),
      (oOwner, oExecutionOptions, oSqlExecutionStep) => Get_MaximumLengthLogicalViewColumnName(oOwner, oExecutionOptions, oSqlExecutionStep),
      (oOwner, oExecutionOptions, oSqlExecutionStep, value) => Set_MaximumLengthLogicalViewColumnName(oOwner, oExecutionOptions, oSqlExecutionStep, value),
      true,

      true,
      true
    ));

    // The casing setting for logical view column names is exposed as a string. The backing
    // identifier casing further down uses the DatabaseIdentifierNameCasing type instead. The text
    // reaches Set_ForcedCasingLogicalViewColumnName as written, with no conversion in this method.
    ret.Add(owner, executionOptions, new ProviderAttribute<string>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider),           
      "forced-casing-logical-view-column-name",
      null,
      "{res:fenladex_pae_forced_casing_logical_view_column_name_desc}",
      null,
      (oOwner, oExecutionOptions, oSqlExecutionStep) => DraritixDescriptiveName(oOwner, oExecutionOptions, oSqlExecutionStep, null, new string[] {"forced", "casing", "logical", "view", "column", "name"}),
      (oOwner, oExecutionOptions, oSqlExecutionStep) => Get_ForcedCasingLogicalViewColumnName(oOwner, oExecutionOptions, oSqlExecutionStep),
      (oOwner, oExecutionOptions, oSqlExecutionStep, value) => Set_ForcedCasingLogicalViewColumnName(oOwner, oExecutionOptions, oSqlExecutionStep, value),
      true,

      true,
      true
    ));

    // This entry has the same shape as the column-name length entry above, applied to view names.
    // It is an int? with true, true, true flags, and its name parts leave out the word column.
    ret.Add(owner, executionOptions, new ProviderAttribute<int?>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider),           
      "maximum-length-logical-view-name",
      null,
      "{res:fenladex_pae_maximum_length_logical_view_name_desc}",
      null,
      (oOwner, oExecutionOptions, oSqlExecutionStep) => DraritixDescriptiveName(oOwner, oExecutionOptions, oSqlExecutionStep, null, new string[] {"maximum", "length", "logical", "view", "name"}),
      (oOwner, oExecutionOptions, oSqlExecutionStep) => Get_MaximumLengthLogicalViewName(oOwner, oExecutionOptions, oSqlExecutionStep),
      (oOwner, oExecutionOptions, oSqlExecutionStep, value) => Set_MaximumLengthLogicalViewName(oOwner, oExecutionOptions, oSqlExecutionStep, value),
      true,

      true,
      true
    ));

    // This is the view-name counterpart of the column-name casing entry, so these four logical
    // view entries form two matching pairs. It is a string with true, true, true flags, and the
    // value goes unchanged to Set_ForcedCasingLogicalViewName.
    ret.Add(owner, executionOptions, new ProviderAttribute<string>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider),           
      "forced-casing-logical-view-name",
      null,
      "{res:fenladex_pae_forced_casing_logical_view_name_desc}",
      null,
      (oOwner, oExecutionOptions, oSqlExecutionStep) => DraritixDescriptiveName(oOwner, oExecutionOptions, oSqlExecutionStep, null, new string[] {"forced", "casing", "logical", "view", "name"}),
      (oOwner, oExecutionOptions, oSqlExecutionStep) => Get_ForcedCasingLogicalViewName(oOwner, oExecutionOptions, oSqlExecutionStep),
      (oOwner, oExecutionOptions, oSqlExecutionStep, value) => Set_ForcedCasingLogicalViewName(oOwner, oExecutionOptions, oSqlExecutionStep, value),
      true,

      true,
      true
    ));

    // Backing storage
    ret.Add(owner, executionOptions, new ProviderAttribute<string>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider),
      "backing-provider",
      null,
      "{res:fenladex_pae_backing_provider_desc}",
      null,
      null,
      (oOwner, oExecutionOptions, oSqlExecutionStep) => Get_BackingStorageProvider(oOwner, oExecutionOptions, oSqlExecutionStep),
      (oOwner, oExecutionOptions, oSqlExecutionStep, value) => BackingStorageProvider(oOwner, oExecutionOptions, oSqlExecutionStep, value),
      false,

      true,
      true,
      false,

      ProviderAttributeValueDisplaySecurityLevel.Unrestricted,
      new string[] {"provider"}
    ));

    // This entry uses the longer constructor form. The name delegate is null, and the flags are
    // followed by a display security level and a string array, here containing connectionstring.
    // It passes Hidden where the backing-provider entry just above passes Unrestricted, so the two
    // backing entries differ only in display level, array, key and accessors.
    ret.Add(owner, executionOptions, new ProviderAttribute<string>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider),
      "backing-connection-string",
      null,
      "{res:fenladex_pae_backing_connection_string_desc}",
      null,
      null,
      (oOwner, oExecutionOptions, oSqlExecutionStep) => Get_BackingStorageConnectionString(oOwner, oExecutionOptions, oSqlExecutionStep),
      (oOwner, oExecutionOptions, oSqlExecutionStep, value) => BackingStorageConnectionString(oOwner, oExecutionOptions, oSqlExecutionStep, value),
      false,

      true,
      true,
      false,

      ProviderAttributeValueDisplaySecurityLevel.Hidden,
      new string[] {"connectionstring"}
    ));

    // The pool limits are nullable ints, so null passes between getter and setter unchanged. The
    // name parts include every word, even "of", so the descriptive name is built from six parts:
    // backing, maximum, number, of, pooled, connections.
    ret.Add(owner, executionOptions, new ProviderAttribute<int?>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider),           
      "backing-maximum-number-of-pooled-connections",
      null,
      "{res:fenladex_pae_backing_maximum_number_of_pooled_connections_desc}",
      null,
      (oOwner, oExecutionOptions, oSqlExecutionStep) => DraritixDescriptiveName(oOwner, oExecutionOptions, oSqlExecutionStep, null, new string[] {"backing", "maximum", "number", "of", "pooled", "connections"}),
      (oOwner, oExecutionOptions, oSqlExecutionStep) => Get_BackingMaximumNumberOfPooledConnections(oOwner, oExecutionOptions, oSqlExecutionStep),
      (oOwner, oExecutionOptions, oSqlExecutionStep, value) => Set_BackingMaximumNumberOfPooledConnections(oOwner, oExecutionOptions, oSqlExecutionStep, value),
      true,

      true,
      true
    ));

    // The preferred pool size is a separate attribute from the maximum above. Nothing in this
    // listing relates the two values, so any check that one stays within the other lies outside
    // this method. It uses the same int? type and true, true, true flags.
    ret.Add(owner, executionOptions, new ProviderAttribute<int?>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider),           
      "backing-preferred-number-of-pooled-connections",
      null,
      "{res:fenladex_pae_backing_preferred_number_of_pooled_connections_desc}",
      null,
      (oOwner, oExecutionOptions, oSqlExecutionStep) => DraritixDescriptiveName(oOwner, oExecutionOptions, oSqlExecutionStep, null, new string[] {"backing", "preferred", "number", "of", "pooled", "connections"}),
      (oOwner, oExecutionOptions, oSqlExecutionStep) => Get_BackingPreferredNumberOfPooledConnections(oOwner, oExecutionOptions, oSqlExecutionStep),
      (oOwner, oExecutionOptions, oSqlExecutionStep, value) => Set_BackingPreferredNumberOfPooledConnections(oOwner, oExecutionOptions, oSqlExecutionStep, value),
      true,

      true,
      true
    ));

    // The timeouts use a non-nullable int, unlike the pool sizes, so this attribute always carries
    // a number. The getter's result must convert to int and the setter receives an int.
    ret.Add(owner, executionOptions, new ProviderAttribute<int>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider),           
      "backing-command-timeout-sec",
      null,
      "{res:fenladex_pae_backing_command_timeout_sec_desc}",
      null,
      (oOwner, oExecutionOptions, oSqlExecutionStep) => DraritixDescriptiveName(oOwner, oExecutionOptions, oSqlExecutionStep, null, new string[] {"backing", "command", "timeout", "sec"}),
      (oOwner, oExecutionOptions, oSqlExecutionStep) => Get_BackingCommandTimeoutSec(oOwner, oExecutionOptions, oSqlExecutionStep),
      (oOwner, oExecutionOptions, oSqlExecutionStep, value) => Set_BackingCommandTimeoutSec(oOwner, oExecutionOptions, oSqlExecutionStep, value),
      true,

      true,
      true
    ));

    // This entry has the same type and flags as the command timeout. Its descriptive name is
    // assembled from backing, minimum, connection, timeout and sec, and writes go to
    // Set_BackingMinimumConnectionTimeoutSec.
    ret.Add(owner, executionOptions, new ProviderAttribute<int>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider),           
      "backing-minimum-connection-timeout-sec",
      null,
      "{res:fenladex_pae_backing_minimum_connection_timeout_sec_desc}",
      null,
      (oOwner, oExecutionOptions, oSqlExecutionStep) => DraritixDescriptiveName(oOwner, oExecutionOptions, oSqlExecutionStep, null, new string[] {"backing", "minimum", "connection", "timeout", "sec"}),
      (oOwner, oExecutionOptions, oSqlExecutionStep) => Get_BackingMinimumConnectionTimeoutSec(oOwner, oExecutionOptions, oSqlExecutionStep),
      (oOwner, oExecutionOptions, oSqlExecutionStep, value) => Set_BackingMinimumConnectionTimeoutSec(oOwner, oExecutionOptions, oSqlExecutionStep, value),
      true,

      true,
      true
    ));

    // The setter here is BackingBulkInsertTimeoutSec, without the Set_ prefix its timeout
    // neighbours use. The lambda has to name the method as it is declared, otherwise the entry
    // does not compile.
    ret.Add(owner, executionOptions, new ProviderAttribute<int>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider),           
      "backing-bulk-insert-timeout-sec",
      null,
      "{res:fenladex_pae_backing_bulk_insert_timeout_sec_desc}",
      null,
      (oOwner, oExecutionOptions, oSqlExecutionStep) => DraritixDescriptiveName(oOwner, oExecutionOptions, oSqlExecutionStep, null, new string[] {"backing", "bulk", "insert", "timeout", "sec"}),
      (oOwner, oExecutionOptions, oSqlExecutionStep) => Get_BackingBulkInsertTimeoutSec(oOwner, oExecutionOptions, oSqlExecutionStep),
      (oOwner, oExecutionOptions, oSqlExecutionStep, value) => BackingBulkInsertTimeoutSec(oOwner, oExecutionOptions, oSqlExecutionStep, value),
      true,

      true,
      true
    ));

    // The bulk insert page size is given in rows here and in bytes in the next entry. Both are
    // int?, so each one can be null independently of the other.
    ret.Add(owner, executionOptions, new ProviderAttribute<int?>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider),           
      "backing-bulk-insert-page-size-rows",
      null,
      "{res:fenladex_pae_backing_bulk_insert_page_size_rows_desc}",
      null,
      (oOwner, oExecutionOptions, oSqlExecutionStep) => DraritixDescriptiveName(oOwner, oExecutionOptions, oSqlExecutionStep, null, new string[] {"backing", "bulk", "insert", "page", "size", "rows"}),
      (oOwner, oExecutionOptions, oSqlExecutionStep) => Get_BackingBulkInsertPageSizeRows(oOwner, oExecutionOptions, oSqlExecutionStep),
      (oOwner, oExecutionOptions, oSqlExecutionStep, value) => Set_BackingBulkInsertPageSizeRows(oOwner, oExecutionOptions, oSqlExecutionStep, value),
      true,

      true,
      true
    ));

    // This is the byte counterpart of the row page size, with the same int? type and flags. The
    // value passes straight to Set_BackingBulkInsertPageSizeBytes, without any conversion between
    // bytes and rows in this method.
    ret.Add(owner, executionOptions, new ProviderAttribute<int?>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider),           
      "backing-bulk-insert-page-size-bytes",
      null,
      "{res:fenladex_pae_backing_bulk_insert_page_size_bytes_desc}",
      null,
      (oOwner, oExecutionOptions, oSqlExecutionStep) => DraritixDescriptiveName(oOwner, oExecutionOptions, oSqlExecutionStep, null, new string[] {"backing", "bulk", "insert", "page", "size", "bytes"}),
      (oOwner, oExecutionOptions, oSqlExecutionStep) => Get_BackingBulkInsertPageSizeBytes(oOwner, oExecutionOptions, oSqlExecutionStep),
      (oOwner, oExecutionOptions, oSqlExecutionStep, value) => Set_BackingBulkInsertPageSizeBytes(oOwner, oExecutionOptions, oSqlExecutionStep, value),
      true,

      true,
      true
    ));

    // Boolean attributes have no null state, so the setter always receives true or false. The
    // descriptive name is assembled from backing, standardize and identifiers.
    ret.Add(owner, executionOptions, new ProviderAttribute<bool>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider),           
      "backing-standardize-identifiers",
      null,
      "{res:fenladex_pae_backing_standardize_identifiers_desc}",
      null,
      (oOwner, oExecutionOptions, oSqlExecutionStep) => DraritixDescriptiveName(oOwner, oExecutionOptions, oSqlExecutionStep, null, new string[] {"backing", "standardize", "identifiers"}),
      (oOwner, oExecutionOptions, oSqlExecutionStep) => Get_BackingStandardizeIdentifiers(oOwner, oExecutionOptions, oSqlExecutionStep),
      (oOwner, oExecutionOptions, oSqlExecutionStep, value) => Set_BackingStandardizeIdentifiers(oOwner, oExecutionOptions, oSqlExecutionStep, value),
      true,

      true,
      true
    ));

    // This casing flag is a separate attribute from the general standardize flag above. Each has
    // its own getter and setter, so setting one does not set the other through this listing.
    ret.Add(owner, executionOptions, new ProviderAttribute<bool>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider),           
      "backing-standardize-identifiers-casing",
      null,
      "{res:fenladex_pae_backing_standardize_identifiers_casing_desc}",
      null,
      (oOwner, oExecutionOptions, oSqlExecutionStep) => DraritixDescriptiveName(oOwner, oExecutionOptions, oSqlExecutionStep, null, new string[] {"backing", "standardize", "identifiers", "casing"}),
      (oOwner, oExecutionOptions, oSqlExecutionStep) => Get_BackingStandardizeIdentifiersCasing(oOwner, oExecutionOptions, oSqlExecutionStep),
      (oOwner, oExecutionOptions, oSqlExecutionStep, value) => Set_BackingStandardizeIdentifiersCasing(oOwner, oExecutionOptions, oSqlExecutionStep, value),
      true,

      true,
      true
    ));

    // The maximum identifier length is a nullable int, following the same pattern as the logical
    // view length limits. Null is a valid value that reaches Set_BackingMaximumLengthIdentifiers
    // unchanged.
    ret.Add(owner, executionOptions, new ProviderAttribute<int?>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider),           
      "backing-maximum-length-identifiers",
      null,
      "{res:fenladex_pae_backing_maximum_length_identifiers_desc}",
      null,
      (oOwner, oExecutionOptions, oSqlExecutionStep) => DraritixDescriptiveName(oOwner, oExecutionOptions, oSqlExecutionStep, null, new string[] {"backing", "maximum", "length", "identifiers"}),
      (oOwner, oExecutionOptions, oSqlExecutionStep) => Get_BackingMaximumLengthIdentifiers(oOwner, oExecutionOptions, oSqlExecutionStep),
      (oOwner, oExecutionOptions, oSqlExecutionStep, value) => Set_BackingMaximumLengthIdentifiers(oOwner, oExecutionOptions, oSqlExecutionStep, value),
      true,

      true,
      true
    ));

    // This is a boolean with true, true, true flags. Its name parts are backing, force, case,
    // sensitive and identifiers, and it is exchanged through
    // Get_/Set_BackingForceCaseSensitiveIdentifiers.
    ret.Add(owner, executionOptions, new ProviderAttribute<bool>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider),           
      "backing-force-case-sensitive-identifiers",
      null,
      "{res:fenladex_pae_backing_force_case_sensitive_identifiers_desc}",
      null,
      (oOwner, oExecutionOptions, oSqlExecutionStep) => DraritixDescriptiveName(oOwner, oExecutionOptions, oSqlExecutionStep, null, new string[] {"backing", "force", "case", "sensitive", "identifiers"}),
      (oOwner, oExecutionOptions, oSqlExecutionStep) => Get_BackingForceCaseSensitiveIdentifiers(oOwner, oExecutionOptions, oSqlExecutionStep),
      (oOwner, oExecutionOptions, oSqlExecutionStep, value) => Set_BackingForceCaseSensitiveIdentifiers(oOwner, oExecutionOptions, oSqlExecutionStep, value),
      true,

      true,
      true
    ));

    // This entry is enum-typed, so the setter BackingForcedCasingIdentifiers receives a
    // DatabaseIdentifierNameCasing member rather than text. The getter must return that enum type.
    // The setter has no Set_ prefix.
    ret.Add(owner, executionOptions, new ProviderAttribute<DatabaseIdentifierNameCasing>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider),           
      "backing-forced-casing-identifiers",
      null,
      "{res:fenladex_pae_backing_forced_casing_identifiers_desc}",
      null,
      (oOwner, oExecutionOptions, oSqlExecutionStep) => DraritixDescriptiveName(oOwner, oExecutionOptions, oSqlExecutionStep, null, new string[] {"backing", "forced", "casing", "identifiers"}),
      (oOwner, oExecutionOptions, oSqlExecutionStep) => Get_BackingForcedCasingIdentifiers(oOwner, oExecutionOptions, oSqlExecutionStep),
      (oOwner, oExecutionOptions, oSqlExecutionStep, value) => BackingForcedCasingIdentifiers(oOwner, oExecutionOptions, oSqlExecutionStep, value),
      true,

      true,
      true
    ));

    // This entry and the next are the only long? attributes. The getter's result must convert
    // implicitly to long?; an int would convert, but a decimal would not compile. The setter,
    // BackingMaximumSleepAcquirePooledConnectionMs, receives a long? that may be null.
    ret.Add(owner, executionOptions, new ProviderAttribute<long?>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider),           
      "backing-maximum-sleep-acquire-pooled-connection-ms",
      null,
      "{res:fenladex_pae_backing_maximum_sleep_acquire_pooled_connection_ms_desc}",
      null,
      (oOwner, oExecutionOptions, oSqlExecutionStep) => DraritixDescriptiveName(oOwner, oExecutionOptions, oSqlExecutionStep, null, new string[] {"backing", "maximum", "sleep", "acquire", "pooled", "connection", "ms"}),
      (oOwner, oExecutionOptions, oSqlExecutionStep) => Get_BackingMaximumSleepAcquirePooledConnectionMs(oOwner, oExecutionOptions, oSqlExecutionStep),
      (oOwner, oExecutionOptions, oSqlExecutionStep, value) => BackingMaximumSleepAcquirePooledConnectionMs(oOwner, oExecutionOptions, oSqlExecutionStep, value),
      true,

      true,
      true
    ));
    
    // This is the unpooled counterpart of the entry above, with the same long? type and flags. Its
    // name parts differ only in the word unpooled, and its setter also lacks the Set_ prefix.
    ret.Add(owner, executionOptions, new ProviderAttribute<long?>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider),           
      "backing-maximum-sleep-acquire-unpooled-connection-ms",
      null,
      "{res:fenladex_pae_backing_maximum_sleep_acquire_unpooled_connection_ms_desc}",
      null,
      (oOwner, oExecutionOptions, oSqlExecutionStep) => DraritixDescriptiveName(oOwner, oExecutionOptions, oSqlExecutionStep, null, new string[] {"backing", "maximum", "sleep", "acquire", "unpooled", "connection", "ms"}),
      (oOwner, oExecutionOptions, oSqlExecutionStep) => Get_BackingMaximumSleepAcquireUnpooledConnectionMs(oOwner, oExecutionOptions, oSqlExecutionStep),
      (oOwner, oExecutionOptions, oSqlExecutionStep, value) => BackingMaximumSleepAcquireUnpooledConnectionMs(oOwner, oExecutionOptions, oSqlExecutionStep, value),
      true,

      true,
      true
    ));

    // The retry count is a non-nullable int passed to BackingSqlServerConnectRetryCount, which has
    // no Set_ prefix. Its name parts spell out sql and server as separate words.
    ret.Add(owner, executionOptions, new ProviderAttribute<int>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider),           
      "backing-sql-server-connect-retry-count",
      null,
      "{res:fenladex_pae_backing_sql_server_connect_retry_count_desc}",
      null,
      (oOwner, oExecutionOptions, oSqlExecutionStep) => DraritixDescriptiveName(oOwner, oExecutionOptions, oSqlExecutionStep, null, new string[] {"backing", "sql", "server", "connect", "retry", "count"}),
      (oOwner, oExecutionOptions, oSqlExecutionStep) => Get_BackingSqlServerConnectRetryCount(oOwner, oExecutionOptions, oSqlExecutionStep),
      (oOwner, oExecutionOptions, oSqlExecutionStep, value) => BackingSqlServerConnectRetryCount(oOwner, oExecutionOptions, oSqlExecutionStep, value),
      true,

      true,
      true
    ));

    // This retry interval pairs with the retry count above, but its setter uses the Set_ prefix.
    // Both are plain ints with true, true, true flags.
    ret.Add(owner, executionOptions, new ProviderAttribute<int>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider),           
      "backing-sql-server-connect-retry-interval-sec",
      null,
      "{res:fenladex_pae_backing_sql_server_connect_retry_interval_sec_desc}",
      null,
      (oOwner, oExecutionOptions, oSqlExecutionStep) => DraritixDescriptiveName(oOwner, oExecutionOptions, oSqlExecutionStep, null, new string[] {"backing", "sql", "server", "connect", "retry", "interval", "sec"}),
      (oOwner, oExecutionOptions, oSqlExecutionStep) => Get_BackingSqlServerConnectRetryIntervalSec(oOwner, oExecutionOptions, oSqlExecutionStep),
      (oOwner, oExecutionOptions, oSqlExecutionStep, value) => Set_BackingSqlServerConnectRetryIntervalSec(oOwner, oExecutionOptions, oSqlExecutionStep, value),
      true,

      true,
      true
    ));

    // Trickle loading
    ret.Add(owner, executionOptions, new ProviderAttribute<decimal>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider),           
      "max-percentage-trickle-loading",
      null,
      "{res:fenladex_pae_max_percentage_trickle_loading_desc}",
      null,
      (oOwner, oExecutionOptions, oSqlExecutionStep) => DraritixDescriptiveName(oOwner, oExecutionOptions, oSqlExecutionStep, null, new string[] {"max", "percentage", "trickle", "loading"}),
      (oOwner, oExecutionOptions, oSqlExecutionStep) => Get_MaxPercentageTrickleLoading(oOwner, oExecutionOptions, oSqlExecutionStep),
      (oOwner, oExecutionOptions, oSqlExecutionStep, value) => Set_MaxPercentageTrickleLoading(oOwner, oExecutionOptions, oSqlExecutionStep, value),
      true,

      true,
      true
    ));

    // Session
    ret.Add(owner, executionOptions, new ProviderAttribute<int>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider),           
      "session-terminated-threshold-hours",
      null,
      "{res:fenladex_pae_session_terminated_threshold_hours_desc}",
      null,
      (oOwner, oExecutionOptions, oSqlExecutionStep) => DraritixDescriptiveName(oOwner, oExecutionOptions, oSqlExecutionStep, null, new string[] {"session", "terminated", "threshold", "hours"}),
      (oOwner, oExecutionOptions, oSqlExecutionStep) => Get_SessionTerminatedThresholdHours(oOwner, oExecutionOptions, oSqlExecutionStep),
      (oOwner, oExecutionOptions, oSqlExecutionStep, value) => SessionTerminatedThresholdHours(oOwner, oExecutionOptions, oSqlExecutionStep, value),
      true,

      true,
      true
    ));

    // Drop
    ret.Add(owner, executionOptions, new ProviderAttribute<int?>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider),           
      "drop-backlog-factor",
      null,
      "{res:fenladex_pae_drop_backlog_factor_desc}",
      null,
      (oOwner, oExecutionOptions, oSqlExecutionStep) => DraritixDescriptiveName(oOwner, oExecutionOptions, oSqlExecutionStep, null, new string[] {"imp", "drop", "backlog", "factor"}),
      (oOwner, oExecutionOptions, oSqlExecutionStep) => Get_DropBacklogFactor(oOwner, oExecutionOptions, oSqlExecutionStep),
      (oOwner, oExecutionOptions, oSqlExecutionStep, value) => Set_DropBacklogFactor(oOwner, oExecutionOptions, oSqlExecutionStep, value),
      true,

      true,
      true));

    // The facts insert page size is an int?, so null is possible. The name-parts array is written
    // with a leading space inside the braces, which has no effect on the five parts it holds.
    ret.Add(owner, executionOptions, new ProviderAttribute<int?>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider),           
      "facts-insert-page-size-rows",
      null,
      "{res:fenladex_pae_facts_insert_page_size_rows_desc}",
      null,
      (oOwner, oExecutionOptions, oSqlExecutionStep) => DraritixDescriptiveName(oOwner, oExecutionOptions, oSqlExecutionStep, null, new string[] { "facts", "insert", "page", "size", "rows"}),
      (oOwner, oExecutionOptions, oSqlExecutionStep) => Get_FactsInsertPageSizeRows(oOwner, oExecutionOptions, oSqlExecutionStep),
      (oOwner, oExecutionOptions, oSqlExecutionStep, value) => Set_FactsInsertPageSizeRows(oOwner, oExecutionOptions, oSqlExecutionStep, value),
      true,

      true,
      true
    ));

    // The delete page size for facts is also int?, mirroring the insert entry above. Writes go to
    // Set_FactsDeletePageSizeRows.
    ret.Add(owner, executionOptions, new ProviderAttribute<int?>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider),           
      "facts-delete-page-size-rows",
      null,
      "{res:fenladex_pae_facts_delete_page_size_rows_desc}",
      null,
      (oOwner, oExecutionOptions, oSqlExecutionStep) => DraritixDescriptiveName(oOwner, oExecutionOptions, oSqlExecutionStep, null, new string[] {"facts", "delete", "page", "size", "rows"}),
      (oOwner, oExecutionOptions, oSqlExecutionStep) => Get_FactsDeletePageSizeRows(oOwner, oExecutionOptions, oSqlExecutionStep),
      (oOwner, oExecutionOptions, oSqlExecutionStep, value) => Set_FactsDeletePageSizeRows(oOwner, oExecutionOptions, oSqlExecutionStep, value),
      true,

      true,
      true
    ));

    // Orphaned facts cleanup.
    ret.Add(owner, executionOptions, new ProviderAttribute<int>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider),           
      "orphaned-facts-delete-page-size-rows",
      null,
      "{res:fenladex_pae_orphaned_facts_delete_page_size_rows_desc}",
      null,
      (oOwner, oExecutionOptions, oSqlExecutionStep) => DraritixDescriptiveName(oOwner, oExecutionOptions, oSqlExecutionStep, null, new string[] {"orphaned", "facts" , "delete","page", "size", "rows"}),
      (oOwner, oExecutionOptions, oSqlExecutionStep) => Get_OrphanedFactsDeletePageSizeRows(oOwner, oExecutionOptions, oSqlExecutionStep),
      (oOwner, oExecutionOptions, oSqlExecutionStep, value) => Set_OrphanedFactsDeletePageSizeRows(oOwner, oExecutionOptions, oSqlExecutionStep, value),
      true,

      true,
      true
    ));

    // Characters in filter.
    ret.Add(owner, executionOptions, new ProviderAttribute<int>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider),           
      "facts-delete-page-size-characters",
      null,
      "{res:fenladex_pae_facts_delete_page_size_characters_desc}",
      null,
      (oOwner, oExecutionOptions, oSqlExecutionStep) => DraritixDescriptiveName(oOwner, oExecutionOptions, oSqlExecutionStep, null, new string[] {"facts", "delete", "page", "size", "characters"}),
      (oOwner, oExecutionOptions, oSqlExecutionStep) => Get_FactsDeletePageSizeCharacters(oOwner, oExecutionOptions, oSqlExecutionStep),
      (oOwner, oExecutionOptions, oSqlExecutionStep, value) => Set_FactsDeletePageSizeCharacters(oOwner, oExecutionOptions, oSqlExecutionStep, value),
      true,

      true,
      true
    ));

    // This page size for deleting forwarded incoming messages is a plain int, unlike the nullable
    // facts page sizes. The setter therefore always receives a number.
    ret.Add(owner, executionOptions, new ProviderAttribute<int>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider),           
      "forwarded-incoming-messages-delete-page-size-rows",
      null,
      "{res:fenladex_pae_forwarded_incoming_messages_delete_page_size_rows_desc}",
      null,
      (oOwner, oExecutionOptions, oSqlExecutionStep) => DraritixDescriptiveName(oOwner, oExecutionOptions, oSqlExecutionStep, null, new string[] {"forwarded", "incoming", "messages", "delete", "page", "size", "rows"}),
      (oOwner, oExecutionOptions, oSqlExecutionStep) => Get_ForwardedIncomingMessagesDeletePageSizeRows(oOwner, oExecutionOptions, oSqlExecutionStep),
      (oOwner, oExecutionOptions, oSqlExecutionStep, value) => Set_ForwardedIncomingMessagesDeletePageSizeRows(oOwner, oExecutionOptions, oSqlExecutionStep, value),
      true,

      true,
      true
    ));

    // This runtime limit pairs with the forwarded-message delete page size above. Both are ints,
    // and the unit sec appears only in the key and the last name part.
    ret.Add(owner, executionOptions, new ProviderAttribute<int>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider),           
      "forwarded-incoming-messages-delete-max-runtime-sec",
      null,
      "{res:fenladex_pae_forwarded_incoming_messages_delete_max_runtime_sec_desc}",
      null,
      (oOwner, oExecutionOptions, oSqlExecutionStep) => DraritixDescriptiveName(oOwner, oExecutionOptions, oSqlExecutionStep, null, new string[] {"forwarded", "incoming", "messages", "delete", "max", "runtime", "sec"}),
      (oOwner, oExecutionOptions, oSqlExecutionStep) => Get_ForwardedIncomingMessagesDeleteMaxRuntimeSec(oOwner, oExecutionOptions, oSqlExecutionStep),
      (oOwner, oExecutionOptions, oSqlExecutionStep, value) => Set_ForwardedIncomingMessagesDeleteMaxRuntimeSec(oOwner, oExecutionOptions, oSqlExecutionStep, value),
      true,

      true,
      true
    ));

    // This garbage collection threshold is a plain int. The descriptive name is assembled from six
    // parts ending in load and threshold, and writes go to
    // Set_GarbageCollectionPhysicalMemoryLoadThreshold.
    ret.Add(owner, executionOptions, new ProviderAttribute<int>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider),           
      "garbage-collection-physical-memory-load-threshold",
      null,
      "{res:fenladex_pae_garbage_collection_physical_memory_load_threshold_desc}",
      null,
      (oOwner, oExecutionOptions, oSqlExecutionStep) => DraritixDescriptiveName(oOwner, oExecutionOptions, oSqlExecutionStep, null, new string[] {"garbage", "collection", "physical", "memory", "load", "threshold"}),
      (oOwner, oExecutionOptions, oSqlExecutionStep) => Get_GarbageCollectionPhysicalMemoryLoadThreshold(oOwner, oExecutionOptions, oSqlExecutionStep),
      (oOwner, oExecutionOptions, oSqlExecutionStep, value) => Set_GarbageCollectionPhysicalMemoryLoadThreshold(oOwner, oExecutionOptions, oSqlExecutionStep, value),
      true,

      true,
      true
    ));


    // This count is exchanged through Get_/Set_GarbageCollectionReplicationMinimumIntervalCount as
    // an int. The name parts include minimum.
    ret.Add(owner, executionOptions, new ProviderAttribute<int>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider),           
      "garbage-collection-replication-interval-count",
      null,
      "{res:fenladex_pae_garbage_collection_replication_minimum_interval_count_desc}",
      null,
      (oOwner, oExecutionOptions, oSqlExecutionStep) => DraritixDescriptiveName(oOwner, oExecutionOptions, oSqlExecutionStep, null, new string[] {"garbage", "collection", "replication", "minimum", "interval", "count"}),
      (oOwner, oExecutionOptions, oSqlExecutionStep) => Get_GarbageCollectionReplicationMinimumIntervalCount(oOwner, oExecutionOptions, oSqlExecutionStep),
      (oOwner, oExecutionOptions, oSqlExecutionStep, value) => Set_GarbageCollectionReplicationMinimumIntervalCount(oOwner, oExecutionOptions, oSqlExecutionStep, value),
      true,

      true,
      true
    ));

    // This is an int with true, true, true flags, exchanged through
    // Get_/Set_GarbageCollectionReplicationMinimumIntervalSec.
    ret.Add(owner, executionOptions, new ProviderAttribute<int>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider),           
      "garbage-collection-replication-minimum-interval-sec",
      null,
      "{res:fenladex_pae_garbage_collection_replication_minimum_interval_sec_desc\r\n}",
      null,
      (oOwner, oExecutionOptions, oSqlExecutionStep) => DraritixDescriptiveName(oOwner, oExecutionOptions, oSqlExecutionStep, null, new string[] {"garbage", "collection", "replication", "minimum", "interval", "sec"}),
      (oOwner, oExecutionOptions, oSqlExecutionStep) => Get_GarbageCollectionReplicationMinimumIntervalSec(oOwner, oExecutionOptions, oSqlExecutionStep),
      (oOwner, oExecutionOptions, oSqlExecutionStep, value) => Set_GarbageCollectionReplicationMinimumIntervalSec(oOwner, oExecutionOptions, oSqlExecutionStep, value),
      true,

      true,
      true
    ));

    // The parallel refresh limit is a plain int, so it has no null state. Writes go to
    // Set_MaxRefreshesParallel.
    ret.Add(owner, executionOptions, new ProviderAttribute<int>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider),           
      "max-refreshes-parallel",
      null,
      "{res:fenladex_pae_max_refreshes_parallel_desc}",
      null,
      (oOwner, oExecutionOptions, oSqlExecutionStep) => DraritixDescriptiveName(oOwner, oExecutionOptions, oSqlExecutionStep, null, new string[] {"max", "refreshes", "parallel"}),
      (oOwner, oExecutionOptions, oSqlExecutionStep) => Get_MaxRefreshesParallel(oOwner, oExecutionOptions, oSqlExecutionStep),
      (oOwner, oExecutionOptions, oSqlExecutionStep, value) => Set_MaxRefreshesParallel(oOwner, oExecutionOptions, oSqlExecutionStep, value),
      true,

      true,
      true
    ));

    // The purge interval is expressed in minutes, and that unit appears only in the key and the
    // last name part. The int reaches Set_PurgeIntervalEventLogEntriesMinutes unconverted.
    ret.Add(owner, executionOptions, new ProviderAttribute<int>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider),           
      "purge-interval-event-log-entries-minutes",
      null,
      "{res:fenladex_pae_purge_interval_event_log_entries_minutes_desc}",
      null,
      (oOwner, oExecutionOptions, oSqlExecutionStep) => DraritixDescriptiveName(oOwner, oExecutionOptions, oSqlExecutionStep, null, new string[] {"purge", "interval", "event", "log", "entries", "minutes"}),
      (oOwner, oExecutionOptions, oSqlExecutionStep) => Get_PurgeIntervalEventLogEntriesMinutes(oOwner, oExecutionOptions, oSqlExecutionStep),
      (oOwner, oExecutionOptions, oSqlExecutionStep, value) => Set_PurgeIntervalEventLogEntriesMinutes(oOwner, oExecutionOptions, oSqlExecutionStep, value),
      true,

      true,
      true
    ));

    // Retention is expressed in days, while the purge interval above is in minutes. Each unit is
    // named only in its own key, and neither value is converted here.
    ret.Add(owner, executionOptions, new ProviderAttribute<int>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider),           
      "retention-event-log-entries-days",
      null,
      "{res:fenladex_pae_retention_event_log_entries_days_desc}",
      null,
      (oOwner, oExecutionOptions, oSqlExecutionStep) => DraritixDescriptiveName(oOwner, oExecutionOptions, oSqlExecutionStep, null, new string[] {"retention", "event", "log", "entries", "days"}),
      (oOwner, oExecutionOptions, oSqlExecutionStep) => Get_RetentionEventLogEntriesDays(oOwner, oExecutionOptions, oSqlExecutionStep),
      (oOwner, oExecutionOptions, oSqlExecutionStep, value) => Set_RetentionEventLogEntriesDays(oOwner, oExecutionOptions, oSqlExecutionStep, value),
      true,

      true,
      true
    ));

    // The delete page size for event log entries is a plain int, unlike the nullable facts page
    // sizes. It is written through Set_EventLogEntriesDeletePageSizeRows.
    ret.Add(owner, executionOptions, new ProviderAttribute<int>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider),           
      "event-log-entries-delete-page-size-rows",
      null,
      "{res:fenladex_pae_event_log_entries_delete_page_size_rows_desc}",
      null,
      (oOwner, oExecutionOptions, oSqlExecutionStep) => DraritixDescriptiveName(oOwner, oExecutionOptions, oSqlExecutionStep, null, new string[] {"event", "log", "entries", "delete", "page", "size", "rows"}),
      (oOwner, oExecutionOptions, oSqlExecutionStep) => Get_EventLogEntriesDeletePageSizeRows(oOwner, oExecutionOptions, oSqlExecutionStep),
      (oOwner, oExecutionOptions, oSqlExecutionStep, value) => Set_EventLogEntriesDeletePageSizeRows(oOwner, oExecutionOptions, oSqlExecutionStep, value),
      true,

      true,
      true
    ));

    // The per-group count for deletes is a plain int, and its descriptive name is built from seven
    // parts. The update entry that follows has the same shape.
    ret.Add(owner, executionOptions, new ProviderAttribute<int>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider),           
      "delete-number-table-partition-versions-per-group",
      null,
      "{res:fenladex_pae_delete_number_table_partition_versions_per_group_desc}",
      null,
      (oOwner, oExecutionOptions, oSqlExecutionStep) => DraritixDescriptiveName(oOwner, oExecutionOptions, oSqlExecutionStep, null, new string[] {"delete", "number", "table", "partition", "versions", "per", "group"}),
      (oOwner, oExecutionOptions, oSqlExecutionStep) => Get_DeleteNumberTablePartitionVersionsPerGroup(oOwner, oExecutionOptions, oSqlExecutionStep),
      (oOwner, oExecutionOptions, oSqlExecutionStep, value) => Set_DeleteNumberTablePartitionVersionsPerGroup(oOwner, oExecutionOptions, oSqlExecutionStep, value),
      true,

      true,
      true
    ));

    // This is the update counterpart of the delete entry above. It is a separate int attribute
    // with its own getter and setter.
    ret.Add(owner, executionOptions, new ProviderAttribute<int>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider),           
      "update-number-table-partition-versions-per-group",
      null,
      "{res:fenladex_pae_update_number_table_partition_versions_per_group_desc}",
      null,
      (oOwner, oExecutionOptions, oSqlExecutionStep) => DraritixDescriptiveName(oOwner, oExecutionOptions, oSqlExecutionStep, null, new string[] {"update", "number", "table", "partition", "versions", "per", "group"}),
      (oOwner, oExecutionOptions, oSqlExecutionStep) => Get_UpdateNumberTablePartitionVersionsPerGroup(oOwner, oExecutionOptions, oSqlExecutionStep),
      (oOwner, oExecutionOptions, oSqlExecutionStep, value) => Set_UpdateNumberTablePartitionVersionsPerGroup(oOwner, oExecutionOptions, oSqlExecutionStep, value),
      true,

      true,
      true
    ));

    // Delete of facts
    ret.Add(owner, executionOptions, new ProviderAttribute<int>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider),           
      "max-delete-facts-parallel",
      null,
      "{res:fenladex_pae_max_delete_facts_parallel_desc}",
      null,
      (oOwner, oExecutionOptions, oSqlExecutionStep) => DraritixDescriptiveName(oOwner, oExecutionOptions, oSqlExecutionStep, null, new string[] {"max", "delete", "facts", "parallel"}),
      (oOwner, oExecutionOptions, oSqlExecutionStep) => Get_MaxDeleteFactsParallel(oOwner, oExecutionOptions, oSqlExecutionStep),
      (oOwner, oExecutionOptions, oSqlExecutionStep, value) => Set_MaxDeleteFactsParallel(oOwner, oExecutionOptions, oSqlExecutionStep, value),
      true,

      true,
      true
    ));

    // Messages.
    ret.Add(owner, executionOptions, new ProviderAttribute<int>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider),           
      "max-messages-per-customer-service-request",
      null,
      "{res:fenladex_pae_max_messages_per_customer_service_request_desc}",
      null,
      (oOwner, oExecutionOptions, oSqlExecutionStep) => DraritixDescriptiveName(oOwner, oExecutionOptions, oSqlExecutionStep, null, new string[] {"maximum", "messages", "customer", "service", "request"}),
      (oOwner, oExecutionOptions, oSqlExecutionStep) => Get_MaxMessagesPerCustomerServiceRequest(oOwner, oExecutionOptions, oSqlExecutionStep),
      (oOwner, oExecutionOptions, oSqlExecutionStep, value) => Set_MaxMessagesPerCustomerServiceRequest(oOwner, oExecutionOptions, oSqlExecutionStep, value),
      true,

      true,
      true
    ));

    // This entry uses the longest constructor form. After the three flags it passes false,
    // Unrestricted, three nulls, then true, false, true. Unlike the backing-provider and
    // backing-connection-string entries, it still supplies a name delegate. The folder text is
    // passed to Set_CacheFolder as written.
    ret.Add(owner, executionOptions, new ProviderAttribute<string>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider),           
      "cache-folder",
      null,
      "{res:fenladex_pae_cache_folder_desc}",
      null,
      (oOwner, oExecutionOptions, oSqlExecutionStep) => DraritixDescriptiveName(oOwner, oExecutionOptions, oSqlExecutionStep, null, new string[] {"cache", "folder"}),
      (oOwner, oExecutionOptions, oSqlExecutionStep) => Get_CacheFolder(oOwner, oExecutionOptions, oSqlExecutionStep),
      (oOwner, oExecutionOptions, oSqlExecutionStep, value) => Set_CacheFolder(oOwner, oExecutionOptions, oSqlExecutionStep, value),
      true,

      true,
      true,
      false,

      ProviderAttributeValueDisplaySecurityLevel.Unrestricted,
      null,
      null,
      null,
      true,
      false,
      true
    ));

    // This is a boolean. Its name parts are default, use and ods, taken as they stand, and writes
    // go to Set_DefaultUseOds.
    ret.Add(owner, executionOptions, new ProviderAttribute<bool>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider),           
      "default-use-ods",
      null,
      "{res:fenladex_pae_default_use_ods_desc}",
      null,
      (oOwner, oExecutionOptions, oSqlExecutionStep) => DraritixDescriptiveName(oOwner, oExecutionOptions, oSqlExecutionStep, null, new string[] {"default", "use", "ods"}),
      (oOwner, oExecutionOptions, oSqlExecutionStep) => Get_DefaultUseOds(oOwner, oExecutionOptions, oSqlExecutionStep),
      (oOwner, oExecutionOptions, oSqlExecutionStep, value) => Set_DefaultUseOds(oOwner, oExecutionOptions, oSqlExecutionStep, value),
      true,

      true,
      true
    ));

    // This is a boolean default whose descriptive name is assembled from default, skip, client,
    // side and cacheable. Its value passes unchanged through
    // Get_/Set_DefaultSkipClientSideCacheable.
    ret.Add(owner, executionOptions, new ProviderAttribute<bool>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider),           
      "default-skip-client-side-cacheable",
      null,
      "{res:fenladex_pae_default_skip_client_side_cacheable_desc}",
      null,
      (oOwner, oExecutionOptions, oSqlExecutionStep) => DraritixDescriptiveName(oOwner, oExecutionOptions, oSqlExecutionStep, null, new string[] {"default", "skip", "client", "side", "cacheable"}),
      (oOwner, oExecutionOptions, oSqlExecutionStep) => Get_DefaultSkipClientSideCacheable(oOwner, oExecutionOptions, oSqlExecutionStep),
      (oOwner, oExecutionOptions, oSqlExecutionStep, value) => Set_DefaultSkipClientSideCacheable(oOwner, oExecutionOptions, oSqlExecutionStep, value),
      true,

      true,
      true
    ));

    // The beta entries use the singular "fact" in their name parts while their keys say "facts".
    // The key and the descriptive name are separate arguments, so this difference only affects the
    // assembled name.
    ret.Add(owner, executionOptions, new ProviderAttribute<bool>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider),           
      "beta-store-facts-in-database",
      null,
      "{res:fenladex_pae_beta_store_facts_in_database_desc}",
      null,
      (oOwner, oExecutionOptions, oSqlExecutionStep) => DraritixDescriptiveName(oOwner, oExecutionOptions, oSqlExecutionStep, null, new string[] {"beta", "store", "fact", "in", "database"}),
      (oOwner, oExecutionOptions, oSqlExecutionStep) => Get_BetaStoreFactsInDatabase(oOwner, oExecutionOptions, oSqlExecutionStep),
      (oOwner, oExecutionOptions, oSqlExecutionStep, value) => Set_BetaStoreFactsInDatabase(oOwner, oExecutionOptions, oSqlExecutionStep, value),
      true,

      true,
      true
    ));

    // This is a boolean with true, true, true flags, exchanged through
    // Get_/Set_BetaStoreFactsOnDisk. It is a separate attribute from the in-database entry above.
    ret.Add(owner, executionOptions, new ProviderAttribute<bool>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider),           
      "beta-store-facts-on-disk",
      null,
      "{res:fenladex_pae_beta_store_facts_on_disk_desc}",
      null,
      (oOwner, oExecutionOptions, oSqlExecutionStep) => DraritixDescriptiveName(oOwner, oExecutionOptions, oSqlExecutionStep, null, new string[] {"beta", "store", "fact", "on", "disk"}),
      (oOwner, oExecutionOptions, oSqlExecutionStep) => Get_BetaStoreFactsOnDisk(oOwner, oExecutionOptions, oSqlExecutionStep),
      (oOwner, oExecutionOptions, oSqlExecutionStep, value) => Set_BetaStoreFactsOnDisk(oOwner, oExecutionOptions, oSqlExecutionStep, value),
      true,

      true,
      true
    ));

    // This on-disk encryption flag is its own boolean attribute. Nothing in this listing ties its
    // value to the on-disk storage flag above.
    ret.Add(owner, executionOptions, new ProviderAttribute<bool>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider),           
      "beta-encrypt-facts-on-disk",
      null,
      "{res:fenladex_pae_beta_encrypt_facts_on_disk_desc}",
      null,
      (oOwner, oExecutionOptions, oSqlExecutionStep) => DraritixDescriptiveName(oOwner, oExecutionOptions, oSqlExecutionStep, null, new string[] {"beta", "encrypt", "fact", "on", "disk"}),
      (oOwner, oExecutionOptions, oSqlExecutionStep) => Get_BetaEncryptFactsOnDisk(oOwner, oExecutionOptions, oSqlExecutionStep),
      (oOwner, oExecutionOptions, oSqlExecutionStep, value) => Set_BetaEncryptFactsOnDisk(oOwner, oExecutionOptions, oSqlExecutionStep, value),
      true,

      true,
      true
    ));

    // This on-disk compression flag follows the same shape as the encryption flag. It is a boolean
    // written through Set_BetaCompressFactsOnDisk.
    ret.Add(owner, executionOptions, new ProviderAttribute<bool>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider),           
      "beta-compress-facts-on-disk",
      null,
      "{res:fenladex_pae_beta_compress_facts_on_disk_desc}",
      null,
      (oOwner, oExecutionOptions, oSqlExecutionStep) => DraritixDescriptiveName(oOwner, oExecutionOptions, oSqlExecutionStep, null, new string[] {"beta", "compress", "fact", "on", "disk"}),
      (oOwner, oExecutionOptions, oSqlExecutionStep) => Get_BetaCompressFactsOnDisk(oOwner, oExecutionOptions, oSqlExecutionStep),
      (oOwner, oExecutionOptions, oSqlExecutionStep, value) => Set_BetaCompressFactsOnDisk(oOwner, oExecutionOptions, oSqlExecutionStep, value),
      true,

      true,
      true
    ));

    // This is a boolean exchanged through Get_/Set_BetaUseFactsOnDisk. Its name parts are beta,
    // use, fact, on and disk.
    ret.Add(owner, executionOptions, new ProviderAttribute<bool>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider),           
      "beta-use-facts-on-disk",
      null,
      "{res:fenladex_pae_beta_use_facts_on_disk_desc}",
      null,
      (oOwner, oExecutionOptions, oSqlExecutionStep) => DraritixDescriptiveName(oOwner, oExecutionOptions, oSqlExecutionStep, null, new string[] {"beta", "use", "fact", "on", "disk"}),
      (oOwner, oExecutionOptions, oSqlExecutionStep) => Get_BetaUseFactsOnDisk(oOwner, oExecutionOptions, oSqlExecutionStep),
      (oOwner, oExecutionOptions, oSqlExecutionStep, value) => Set_BetaUseFactsOnDisk(oOwner, oExecutionOptions, oSqlExecutionStep, value),
      true,

      true,
      true
    ));

    // This is the last entry, the in-database counterpart of the one above. It is a boolean with
    // the same true, true, true flags.
    ret.Add(owner, executionOptions, new ProviderAttribute<bool>(owner, executionOptions, sqlExecutionStep, typeof(DataCacheProvider),           
      "beta-use-facts-in-database",
      null,
      "{res:fenladex_pae_beta_use_facts_in_database_desc}",
      null,
      (oOwner, oExecutionOptions, oSqlExecutionStep) => DraritixDescriptiveName(oOwner, oExecutionOptions, oSqlExecutionStep, null, new string[] {"beta", "use", "fact", "in", "database"}),
      (oOwner, oExecutionOptions, oSqlExecutionStep) => Get_BetaUseFactsInDatabase(oOwner, oExecutionOptions, oSqlExecutionStep),
      (oOwner, oExecutionOptions, oSqlExecutionStep, value) => Set_BetaUseFactsInDatabase(oOwner, oExecutionOptions, oSqlExecutionStep, value),
      true,

      true,
      true
    ));

    // Returns the same collection object the base call produced, now extended with this provider's
    // entries. Callers therefore receive the inherited attributes followed by all the attributes
    // added in this method.
    return ret;
  }
}
#pragma warning restore CS1591
