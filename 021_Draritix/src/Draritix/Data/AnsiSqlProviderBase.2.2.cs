/*
 * Builds this provider's table of configurable settings on top of the base class's table and holds
 * the connection-pool sizing rules plus the bookkeeping fields the rest of the class shares. Most
 * settings read and write a value under a "provider/statement/..." or "provider/connection/..."
 * path of systemDataContainer. The two pooled-connection counts go through
 * GetMaximumNumberOfConnections/SetMaximumNumberOfConnections and
 * GetPreferredNumberOfConnections/SetPreferredNumberOfConnections instead, which force a count of
 * 1 when the "fenladex_connection_pooling" license is missing. The constructor runs the base
 * constructor first and then clears the connection-derived caches and session identity.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;

// ReSharper disable FullStringFormat
// ReSharper disable UnusedVariable
// ReSharper disable PossibleMultipleEnumeration

namespace Draritix.Data;

/// <summary>
/// Generating SQL-92 provider.
/// </summary>
public abstract partial class AnsiSqlProviderBase
  : GenericConnectionDataProvider, IDdlProvider, IDataProvider, DrabeDexProvider, IBasicProviderInfo, IDmlProvider
{
    #region Start of copy provider code.

    /// <summary>
    /// Attributes for this provider.
    /// </summary>
    public override ProviderAttributes GetProviderAttributes(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
      // The base class's attributes are gathered first, so every entry added below comes after
      // them in the returned collection.
      ProviderAttributes providerAttributes = base.GetProviderAttributes(owner, executionOptions, sqlExecutionStep);

      // Each string attribute below pairs a getter and a setter on the same container path, so a
      // value set through the attribute is what the next read returns.
      providerAttributes.Add
      (
        owner, executionOptions,
        new ProviderAttribute<string>
        (
          owner, executionOptions, sqlExecutionStep,
          typeof(AnsiSqlProviderBase),
          usedFor: "prefix-renamed-columns",
          defaultValue: (pOwner, pExecutionOptions, pSqlExecutionStep) => null,
          alias: "{res:fenladex_pae_prefix_renamed_columns}",
          description: null,
          getValue: (pOwner, pExecutionOptions, pSqlExecutionStep) =>
          {
            // The second argument is the implementation default registered for this key under
            // typeof(AnsiSqlProviderBase), turned into a string with AsString.
            return systemDataContainer.
              GetAttributeValuePathAsString
              (
                "provider/statement/prefix-renamed-columns",
                GetImplementationDefault(typeof(AnsiSqlProviderBase), "prefix-renamed-columns").AsString());
          },
          setValue: (pOwner, pExecutionOptions, pSqlExecutionStep, pValue) =>
          {
            // The setter writes pValue as given, with no check, so null or an empty string is
            // stored unchanged.
            systemDataContainer.
              SetAttributeValuePath(
                "provider/statement/prefix-renamed-columns",
                pValue);
          },
          loadFromSystem: true,
          addToConnections: true,
          valueChangesReopenConnections: true
        )
      );

      // Same pattern as the renamed-columns prefix, on its own path and with its own
      // implementation-default key.
      providerAttributes.Add
      (
        owner, executionOptions,
        new ProviderAttribute<string>
        (
          owner, executionOptions, sqlExecutionStep,
          typeof(AnsiSqlProviderBase),
          usedFor: "prefix-bind-variable-normal",
          defaultValue: (pOwner, pExecutionOptions, pSqlExecutionStep) => null,
          alias: "{res:fenladex_pae_prefix_bind_variable_normal}",
          description: null,
          getValue: (pOwner, pExecutionOptions, pSqlExecutionStep) =>
          {
            return systemDataContainer.
              GetAttributeValuePathAsString("provider/statement/prefix-bind-variable-normal",
                GetImplementationDefault(typeof(AnsiSqlProviderBase), "prefix-bind-variable-normal").AsString());
          },
          setValue: (pOwner, pExecutionOptions, pSqlExecutionStep, pValue) =>
          {
            systemDataContainer.
              SetAttributeValuePath(
                "provider/statement/prefix-bind-variable-normal",
                pValue);
          },
          loadFromSystem: true,
          addToConnections: true,
          valueChangesReopenConnections: true
        )
      );

      // Same pattern again, for the prefix used with in-list bind variables.
      providerAttributes.Add
      (
        owner, executionOptions,
        new ProviderAttribute<string>
        (
          owner, executionOptions, sqlExecutionStep,
          typeof(AnsiSqlProviderBase),
          usedFor: "prefix-bind-variable-in-list",
          defaultValue: (pOwner, pExecutionOptions, pSqlExecutionStep) => null,
          alias: "{res:fenladex_pae_prefix_bind_variable_in_list}",
          description: null,
          getValue: (pOwner, pExecutionOptions, pSqlExecutionStep) =>
          {
            return systemDataContainer.
              GetAttributeValuePathAsString("provider/statement/prefix-bind-variable-in-list",
                GetImplementationDefault(typeof(AnsiSqlProviderBase), "prefix-bind-variable-in-list").AsString());
          },
          setValue: (pOwner, pExecutionOptions, pSqlExecutionStep, pValue) =>
          {
            systemDataContainer.
              SetAttributeValuePath(
                "provider/statement/prefix-bind-variable-in-list",
                pValue);
          },
          loadFromSystem: true,
          addToConnections: true,
          valueChangesReopenConnections: true
        )
      );

      // Unlike the other entries, this count is not stored under a container path here. It
      // delegates to GetMaximumNumberOfConnections and SetMaximumNumberOfConnections, so setting
      // it through the attribute gets the same license and range checks. For example, setting 4
      // without the pooling license throws.
      providerAttributes.Add
      (
        owner, executionOptions,
        new ProviderAttribute<int?>
        (
          owner, executionOptions, sqlExecutionStep,
          typeof(AnsiSqlProviderBase),
          usedFor: "maximum-number-of-pooled-connections",
          defaultValue: (pOwner, pExecutionOptions, pSqlExecutionStep) => null,
          alias: "{res:fenladex_pae_maximum_number_of_pooled_connections}",
          description: null,
          getValue: (pOwner, pExecutionOptions, pSqlExecutionStep) =>
          {
            // The getter ignores the step argument; only owner and options reach the license
            // check.
            return this.GetMaximumNumberOfConnections(pOwner, pExecutionOptions);
          },
          setValue: (pOwner, pExecutionOptions, pSqlExecutionStep, pValue) =>
          {
            this.SetMaximumNumberOfConnections(pOwner, pExecutionOptions, pValue);
          },
          loadFromSystem: true,
          addToConnections: true,
          valueChangesReopenConnections: true
        )
      );

      // The attribute's defaultValue lambda yields 0, while the getter passes 30_000 along with
      // the path. The two values are separate, and changing one does not change the other.
      providerAttributes.Add
      (
        owner,
        executionOptions,
        new ProviderAttribute<int>
        (
          owner, executionOptions, sqlExecutionStep,
          typeof(AnsiSqlProviderBase),
          usedFor: "maximum-sleep-acquire-pooled-connection-ms",
          defaultValue: (pOwner, pExecutionOptions, pSqlExecutionStep) => 0,
          alias: "{res:fenladex_pae_maximum_sleep_acquire_pooled_connection_ms}",
          description: null,
          getValue: (pOwner, pExecutionOptions, pSqlExecutionStep) =>
          {
            return systemDataContainer.
              GetAttributeValuePathAsInt("provider/statement/maximum-sleep-acquire-pooled-connection-ms",
                30_000);
          },
          setValue: (pOwner, pExecutionOptions, pSqlExecutionStep, pValue) =>
          {
            // A negative wait is rejected before anything is written. Zero passes. For example, -1
            // throws a BasicException and the stored value stays as it was.
            if (pValue < 0)
            {
              throw new BasicException($"Value '{pValue}' should be 0 or higher.");
            }

            systemDataContainer.
              SetAttributeValuePath(
                "provider/statement/maximum-sleep-acquire-pooled-connection-ms",
                pValue);
          },
          loadFromSystem: true,
          addToConnections: true,
          valueChangesReopenConnections: true
        )
      );

      // Same shape as the pooled wait: defaultValue 0, the getter passes 300, and the setter
      // refuses negatives.
      providerAttributes.Add
      (
        owner,
        executionOptions,
        new ProviderAttribute<int>
        (
          owner, executionOptions, sqlExecutionStep,
          typeof(AnsiSqlProviderBase),
          usedFor: "maximum-sleep-acquire-unpooled-connection-ms",
          defaultValue: (pOwner, pExecutionOptions, pSqlExecutionStep) => 0,
          alias: "{res:fenladex_pae_maximum_sleep_acquire_unpooled_connection_ms}",
          description: null,
          getValue: (pOwner, pExecutionOptions, pSqlExecutionStep) =>
          {
            return systemDataContainer.
              GetAttributeValuePathAsInt("provider/statement/maximum-sleep-acquire-unpooled-connection-ms",
                300);
          },
          setValue: (pOwner, pExecutionOptions, pSqlExecutionStep, pValue) =>
          {
            if (pValue < 0)
            {
              throw new BasicException($"Value '{pValue}' should be 0 or higher.");
            }

            systemDataContainer.
              SetAttributeValuePath(
                "provider/statement/maximum-sleep-acquire-unpooled-connection-ms",
                pValue);
          },
          loadFromSystem: true,
          addToConnections: true,
          valueChangesReopenConnections: true
        )
      );

      // Like the maximum count, this attribute routes through the preferred-count methods, so the
      // license and negative-value checks in SetPreferredNumberOfConnections apply.
      providerAttributes.Add
      (
        owner, executionOptions,
        new ProviderAttribute<int?>
        (
          owner, executionOptions, sqlExecutionStep,
          typeof(AnsiSqlProviderBase),
          usedFor: "preferred-number-of-pooled-connections",
          defaultValue: (pOwner, pExecutionOptions, pSqlExecutionStep) => null,
          alias: "{res:fenladex_pae_preferred_number_of_pooled_connections}",
          description: null,
          getValue: (pOwner, pExecutionOptions, pSqlExecutionStep) =>
          {
            return GetPreferredNumberOfConnections(pOwner, pExecutionOptions);
          },
          setValue: (pOwner, pExecutionOptions, pSqlExecutionStep, pValue) =>
          {
            SetPreferredNumberOfConnections(pOwner, pExecutionOptions, pValue);
          },
          loadFromSystem: true,
          addToConnections: true,
          valueChangesReopenConnections: true
        )
      );

      // Declared as int?, but the getter passes int.MinValue with the path rather than null. The
      // setter writes whatever nullable value it gets.
      providerAttributes.Add
      (
        owner, executionOptions,
        new ProviderAttribute<int?>
        (
          owner, executionOptions, sqlExecutionStep,
          typeof(AnsiSqlProviderBase),
          usedFor: "command-timeout-sec",
          defaultValue: (pOwner, pExecutionOptions, pSqlExecutionStep) => null,
          alias: "{res:fenladex_pae_command_timeout_sec}",
          description: null,
          getValue: (pOwner, pExecutionOptions, pSqlExecutionStep) =>
          {
            return systemDataContainer.
              GetAttributeValuePathAsInt("provider/statement/command-timeout-sec", int.MinValue);
          },
          setValue: (pOwner, pExecutionOptions, pSqlExecutionStep, pValue) =>
          {
            systemDataContainer.
              SetAttributeValuePath(
                "provider/statement/command-timeout-sec",
                pValue);
          },
          loadFromSystem: true,
          addToConnections: true,
          valueChangesReopenConnections: true
        )
      );

      // Here defaultValue and the getter's argument agree on 30.
      providerAttributes.Add
      (
        owner, executionOptions,
        new ProviderAttribute<int>
        (
          owner, executionOptions, sqlExecutionStep,
          typeof(AnsiSqlProviderBase),
          usedFor: "minimum-command-timeout-sec",
          defaultValue: (pOwner, pExecutionOptions, pSqlExecutionStep) => 30,
          alias: "{res:fenladex_pae_minimum_command_timeout_sec}",
          description: null,
          getValue: (pOwner, pExecutionOptions, pSqlExecutionStep) =>
          {
            return systemDataContainer.
              GetAttributeValuePathAsInt("provider/statement/minimum-command-timeout-sec", 30);
          },
          setValue: (pOwner, pExecutionOptions, pSqlExecutionStep, pValue) =>
          {
            systemDataContainer.
              SetAttributeValuePath(
                "provider/statement/minimum-command-timeout-sec",
                pValue);
          },
          loadFromSystem: true,
          addToConnections: true,
          valueChangesReopenConnections: true
        )
      );

      // Same shape as command-timeout-sec: a nullable attribute whose getter passes int.MinValue.
      providerAttributes.Add
      (
        owner, executionOptions,
        new ProviderAttribute<int?>
        (
          owner, executionOptions, sqlExecutionStep,
          typeof(AnsiSqlProviderBase),
          usedFor: "minimum-connection-timeout-sec",
          defaultValue: (pOwner, pExecutionOptions, pSqlExecutionStep) => null,
          alias: "{res:fenladex_pae_minimum_connection_timeout_sec}",
          description: null,
          getValue: (pOwner, pExecutionOptions, pSqlExecutionStep) =>
          {
            return systemDataContainer.
              GetAttributeValuePathAsInt("provider/statement/minimum-connection-timeout-sec", int.MinValue);
          },
          setValue: (pOwner, pExecutionOptions, pSqlExecutionStep, pValue) =>
          {
            systemDataContainer.
              SetAttributeValuePath(
                "provider/statement/minimum-connection-timeout-sec",
                pValue);
          },
          loadFromSystem: true,
          addToConnections: true,
          valueChangesReopenConnections: true
        )
      );

      // The connection-hook SQL and its sensitivity flag live under "provider/connection". Their
      // display level is OnlyCurrentApplication, unlike most entries here, which set no display
      // level. The getter passes no second argument.
      providerAttributes.Add
      (
        owner, executionOptions,
        new ProviderAttribute<string>
        (
          owner, executionOptions, sqlExecutionStep,
          typeof(AnsiSqlProviderBase),
          usedFor: "on-open-sql",
          defaultValue: (pOwner, pExecutionOptions, pSqlExecutionStep) => null,
          alias: "{res:fenladex_pae_on_open_sql}",
          description: null,
          getValue: (pOwner, pExecutionOptions, pSqlExecutionStep) =>
          {
            return systemDataContainer.
              GetAttributeValuePathAsString("provider/connection/on-open-sql");
          },
          setValue: (pOwner, pExecutionOptions, pSqlExecutionStep, pValue) =>
          {
            systemDataContainer.
              SetAttributeValuePath(
                "provider/connection/on-open-sql",
                pValue);
          },
          loadFromSystem: true,
          addToConnections: true,
          valueChangesReopenConnections: true,
          valueDisplaySecurityLevel: ProviderAttributeValueDisplaySecurityLevel.OnlyCurrentApplication
        )
      );

      // This boolean is nullable and read without a second argument. It is stored separately from
      // the on-open SQL text, so setting one does not change the other.
      providerAttributes.Add
      (
        owner, executionOptions,
        new ProviderAttribute<bool?>
        (
          owner, executionOptions, sqlExecutionStep,
          typeof(AnsiSqlProviderBase),
          usedFor: "on-open-sql-security-sensitive",
          defaultValue: (pOwner, pExecutionOptions, pSqlExecutionStep) => null,
          alias: "{res:fenladex_pae_on_open_sql_security_sensitive}",
          description: null,
          getValue: (pOwner, pExecutionOptions, pSqlExecutionStep) =>
          {
            return systemDataContainer.
              GetAttributeValuePathAsBool("provider/connection/on-open-sql-security-sensitive");
          },
          setValue: (pOwner, pExecutionOptions, pSqlExecutionStep, pValue) =>
          {
            systemDataContainer.
              SetAttributeValuePath(
                "provider/connection/on-open-sql-security-sensitive",
                pValue);
          },
          loadFromSystem: true,
          addToConnections: true,
          valueChangesReopenConnections: true,
          valueDisplaySecurityLevel: ProviderAttributeValueDisplaySecurityLevel.OnlyCurrentApplication
        )
      );

      // Mirrors on-open-sql for the close hook, with the same restricted display level.
      providerAttributes.Add
      (
        owner, executionOptions,
        new ProviderAttribute<string>
        (
          owner, executionOptions, sqlExecutionStep,
          typeof(AnsiSqlProviderBase),
          usedFor: "on-close-sql",
          defaultValue: (pOwner, pExecutionOptions, pSqlExecutionStep) => null,
          alias: "{res:fenladex_pae_on_close_sql}",
          description: null,
          getValue: (pOwner, pExecutionOptions, pSqlExecutionStep) =>
          {
            return systemDataContainer.
              GetAttributeValuePathAsString("provider/connection/on-close-sql");
          },
          setValue: (pOwner, pExecutionOptions, pSqlExecutionStep, pValue) =>
          {
            systemDataContainer.
              SetAttributeValuePath(
                "provider/connection/on-close-sql",
                pValue);
          },
          loadFromSystem: true,
          addToConnections: true,
          valueChangesReopenConnections: true,
          valueDisplaySecurityLevel: ProviderAttributeValueDisplaySecurityLevel.OnlyCurrentApplication
        )
      );

      // Mirrors the on-open sensitivity flag for the close hook.
      providerAttributes.Add
      (
        owner, executionOptions,
        new ProviderAttribute<bool?>
        (
          owner, executionOptions, sqlExecutionStep,
          typeof(AnsiSqlProviderBase),
          usedFor: "on-close-sql-security-sensitive",
          defaultValue: (pOwner, pExecutionOptions, pSqlExecutionStep) => null,
          alias: "{res:fenladex_pae_on_close_sql_security_sensitive}",
          description: null,
          getValue: (pOwner, pExecutionOptions, pSqlExecutionStep) =>
          {
            return systemDataContainer.
              GetAttributeValuePathAsBool("provider/connection/on-close-sql-security-sensitive");
          },
          setValue: (pOwner, pExecutionOptions, pSqlExecutionStep, pValue) =>
          {
            systemDataContainer.
              SetAttributeValuePath(
                "provider/connection/on-close-sql-security-sensitive",
                pValue);
          },
          loadFromSystem: true,
          addToConnections: true,
          valueChangesReopenConnections: true,
          valueDisplaySecurityLevel: ProviderAttributeValueDisplaySecurityLevel.OnlyCurrentApplication
        )
      );

      // defaultValue and the getter's argument agree on false.
      providerAttributes.Add
      (
        owner, executionOptions,
        new ProviderAttribute<bool>
        (
          owner, executionOptions, sqlExecutionStep,
          typeof(AnsiSqlProviderBase),
          usedFor: "pooled-connections-monitoring",
          defaultValue: (pOwner, pExecutionOptions, pSqlExecutionStep) => false,
          alias: "{res:fenladex_pae_pooled_connections_monitoring}",
          description: null,
          getValue: (pOwner, pExecutionOptions, pSqlExecutionStep) =>
          {
            return systemDataContainer.
              GetAttributeValuePathAsBool("provider/connection/pooled-connections-monitoring",
                false);
          },
          setValue: (pOwner, pExecutionOptions, pSqlExecutionStep, pValue) =>
          {
            systemDataContainer.
              SetAttributeValuePath(
                "provider/connection/pooled-connections-monitoring",
                pValue);
          },
          loadFromSystem: true,
          addToConnections: true,
          valueChangesReopenConnections: true
        )
      );

      // defaultValue and the getter's argument agree on 3600 seconds.
      providerAttributes.Add
      (
        owner, executionOptions,
        new ProviderAttribute<int>
        (
          owner, executionOptions, sqlExecutionStep,
          typeof(AnsiSqlProviderBase),
          usedFor: "pooled-connection-release-obsolete-interval-sec",
          defaultValue: (pOwner, pExecutionOptions, pSqlExecutionStep) => 3600,
          alias: "{res:fenladex_pae_pooled_connection_release_obsolete_interval_sec}",
          description: null,
          getValue: (pOwner, pExecutionOptions, pSqlExecutionStep) =>
          {
            return systemDataContainer.
              GetAttributeValuePathAsInt("provider/connection/pooled-connection-release-obsolete-interval-sec",
                3600);
          },
          setValue: (pOwner, pExecutionOptions, pSqlExecutionStep, pValue) =>
          {
            systemDataContainer.
              SetAttributeValuePath(
                "provider/connection/pooled-connection-release-obsolete-interval-sec",
                pValue);
          },
          loadFromSystem: true,
          addToConnections: true,
          valueChangesReopenConnections: true
        )
      );

      // defaultValue gives 300, while the getter passes 60 with the path. The two numbers are
      // independent.
      providerAttributes.Add
      (
        owner, executionOptions,
        new ProviderAttribute<int>
        (
          owner, executionOptions, sqlExecutionStep,
          typeof(AnsiSqlProviderBase),
          usedFor: "pooled-connection-monitor-interval-sec",
          defaultValue: (pOwner, pExecutionOptions, pSqlExecutionStep) => 300,
          alias: "{res:fenladex_pae_pooled_connection_monitor_interval_sec}",
          description: null,
          getValue: (pOwner, pExecutionOptions, pSqlExecutionStep) =>
          {
            return systemDataContainer.
              GetAttributeValuePathAsInt("provider/connection/pooled-connection-monitor-interval-sec",
                60);
          },
          setValue: (pOwner, pExecutionOptions, pSqlExecutionStep, pValue) =>
          {
            systemDataContainer.
              SetAttributeValuePath(
                "provider/connection/pooled-connection-monitor-interval-sec",
                pValue);
          },
          loadFromSystem: true,
          addToConnections: true,
          valueChangesReopenConnections: true
        )
      );

      // defaultValue reads the defaultOpenConnectionRetries field, while the getter passes a
      // literal 2. Changing the field affects only the defaultValue lambda.
      providerAttributes.Add
      (
        owner, executionOptions,
        new ProviderAttribute<int>
        (
          owner, executionOptions, sqlExecutionStep,
          typeof(AnsiSqlProviderBase),
          usedFor: "open-connection-retries",
          defaultValue: (pOwner, pExecutionOptions, pSqlExecutionStep) => defaultOpenConnectionRetries,
          alias: "{res:fenladex_pae_open_connection_retries}",
          description: null,
          getValue: (pOwner, pExecutionOptions, pSqlExecutionStep) =>
          {
            return systemDataContainer.
              GetAttributeValuePathAsInt("provider/connection/open-connection-retries",
                2);
          },
          setValue: (pOwner, pExecutionOptions, pSqlExecutionStep, pValue) =>
          {
            systemDataContainer.
              SetAttributeValuePath(
                "provider/connection/open-connection-retries",
                pValue);
          },
          loadFromSystem: true,
          addToConnections: true,
          valueChangesReopenConnections: true
        )
      );

      // Same split as the retries entry: the defaultValue lambda uses
      // defaultOpenConnectionIntervalSec, and the getter passes a literal 60.
      providerAttributes.Add
      (
        owner, executionOptions,
        new ProviderAttribute<int>
        (
          owner, executionOptions, sqlExecutionStep,
          typeof(AnsiSqlProviderBase),
          usedFor: "open-connection-interval-sec",
          defaultValue: (pOwner, pExecutionOptions, pSqlExecutionStep) => defaultOpenConnectionIntervalSec,
          alias: "{res:fenladex_pae_open_connection_interval_sec}",
          description: null,
          getValue: (pOwner, pExecutionOptions, pSqlExecutionStep) =>
          {
            return systemDataContainer.
              GetAttributeValuePathAsInt("provider/connection/open-connection-interval-sec",
                60);
          },
          setValue: (pOwner, pExecutionOptions, pSqlExecutionStep, pValue) =>
          {
            systemDataContainer.
              SetAttributeValuePath(
                "provider/connection/open-connection-interval-sec",
                pValue);
          },
          loadFromSystem: true,
          addToConnections: true,
          valueChangesReopenConnections: true
        )
      );

      // defaultValue comes from defaultLogAcquireConnection, which is true, while the getter
      // passes false. Its display level is OnlyCurrentApplicationIfNotRoot, which differs from the
      // hook SQL entries.
      providerAttributes.Add
      (
        owner, executionOptions,
        new ProviderAttribute<bool>
        (
          owner, executionOptions,
          sqlExecutionStep,
          typeof(AnsiSqlProviderBase),
          usedFor: "log-acquire-connection",
          defaultValue: (pOwner, pExecutionOptions, pSqlExecutionStep) => defaultLogAcquireConnection,
          alias: "{res:fenladex_pae_log_acquire_connection}",
          description: null,
          getValue: (pOwner, pExecutionOptions, pSqlExecutionStep) =>
          {
            return systemDataContainer.
              GetAttributeValuePathAsBool("provider/connection/log-acquire-connection",
                false);
          },
          setValue: (pOwner, pExecutionOptions, pSqlExecutionStep, pValue) =>
          {
            systemDataContainer.
              SetAttributeValuePath(
                "provider/connection/log-acquire-connection",
                pValue);
          },
          loadFromSystem: true,
          addToConnections: true,
          valueChangesReopenConnections: true,
          valueDisplaySecurityLevel: ProviderAttributeValueDisplaySecurityLevel.OnlyCurrentApplicationIfNotRoot
        )
      );

      // The lookup matches on DisplayName, not on the usedFor key given above. If no attribute's
      // DisplayName equals "log-acquire-connection", nothing is changed.
      var logReconnections = providerAttributes.
                               FirstOrDefault(a => a.DisplayName == "log-acquire-connection");

      if (logReconnections != null)
      {
        // The matched attribute is set to true through Manager, with origin Implementation. This
        // happens every time the attribute list is built, after all entries have been added.
        logReconnections.SetValue(
                            owner, executionOptions, sqlExecutionStep,
                            Manager,
                            true,
                            origin: ProviderAttributeNewValueOrigin.Implementation);
      }

      // The returned collection holds the base attributes followed by the ones added here.
      return providerAttributes;
    }

    #endregion End of copy provider code.

    /// <summary>
    /// Object used for locking DDL.
    /// </summary>
    protected object
      ddlLock = new object();

    /// <summary>
    /// defaultOpenConnectionRetries feeds only the defaultValue lambda of
    /// "open-connection-retries". Neither field here is readonly, so either may be reassigned after
    /// construction.
    /// </summary>
    private int
      defaultOpenConnectionRetries = 2,
      sleepIntervalMs = 500;

    /// <summary>
    /// Supplies the defaultValue of "log-acquire-connection". Being readonly, it keeps its initial
    /// true for the life of the instance.
    /// </summary>
    private readonly bool
      defaultLogAcquireConnection = true;

    /// <summary>
    /// ResetCachesWithConnectionData replaces this dictionary with a new one rather than clearing
    /// it. Code still holding the old reference keeps the old entries.
    /// </summary>
    protected Dictionary<string, AdoNetMetadataCollection>
      adoNetMetadataCollections = new Dictionary<string, AdoNetMetadataCollection>();

    protected Dictionary<string,AdoNetDataType>
      adoNetDataTypes = new Dictionary<string, AdoNetDataType>();

    protected List<AdoNetRestriction>
      adoNetRestrictions = new List<AdoNetRestriction>();

    /// <summary>
    /// defaultOpenConnectionIntervalSec feeds the defaultValue lambda of
    /// "open-connection-interval-sec".
    /// </summary>
    private int
      defaultOpenConnectionIntervalSec = 60,
      defaultMonitorIntervalSec = 60;

    /// <summary>
    /// Connections are kept by integer key in a thread-safe map. NumberConnectionsDefined reports
    /// its Count.
    /// </summary>
    private readonly ConcurrentDictionary<int, Connection>
      definedConnections = new ConcurrentDictionary<int, Connection>();

    /// <summary>
    /// ConcurrentBag keeps no order, so a connection taken from it may not be the one most recently
    /// added. NumberConnectionsFree reports its Count.
    /// </summary>
    private readonly ConcurrentBag<Connection>
      freeConnections = new ConcurrentBag<Connection>();

    public string
      AssemblyLoadedFullNameWithVersion
    {
      // The property only wraps anp. Derived classes can set it, and outside code can only read
      // it.
      get => anp;
      protected set => anp = value;
    }

    /// <summary>
    /// Returns whether connections are pooled.
    /// </summary>
    /// <param name="owner">Global state owning the action.</param>
    /// <param name="executionOptions">Options to be used for execution.</param>
    /// <returns>False when connections are not pooled.</returns>
    public bool IsPoolingConnections(GlobalState owner, ExecutionOptions executionOptions)
    {
      // The maximum from GetMaximumNumberOfConnections is never null on the paths shown. For
      // example, without the license it is 1, so this returns false. Licensed with aoc unset, it
      // is 8, so this returns true. Licensed with aoc set to 1, it is false.
      return GetMaximumNumberOfConnections(owner, executionOptions) > 1;
    }

    public int? GetPreferredNumberOfConnections(GlobalState owner, ExecutionOptions executionOptions)
    {
      // Without the pooling license, the preferred count is forced to 1, whatever anz holds.
      if (!Basics.FunctionLicenseRequirementsBase.GetCurrent(alr, als).IsLicensed(alr, als, Application.GetMyApp(owner, executionOptions),
            "fenladex_connection_pooling"))
      {
        return 1;
      }

      // When licensed and anz is null, the preferred count falls back to 2.
      return anz ?? 2;
    }

    public void SetPreferredNumberOfConnections(GlobalState owner, ExecutionOptions executionOptions, int? value)
    {
      // Lifted comparison: a null value makes "value > 1" false, so null skips the license check.
      // Values 0 and 1 also never need the license.
      if (value > 1 && !FunctionLicenseRequirementsBase.GetCurrent(alr, als).
            IsLicensed(alr, als, Application.GetMyApp(owner, executionOptions), "fenladex_connection_pooling"))
      {
        throw new DraritixLicenseException(alr, als, "itgenlic441",
          ((ITranslator)Helpers.Translations).GetTranslationOfKey(alr, als, "fenladex_sql_lic441_user_message"),
          ((ITranslator)Helpers.Translations).GetTranslationOfKey(alr, als, "fenladex_sql_lic441_hint"));
      }

      // Only negatives are refused here. Zero and null pass, and null resets anz so that the
      // getter falls back to 2.
      if (value < 0)
      {
        throw new DraritixLicenseException(alr, als, "itgenase042",
          ((ITranslator)Helpers.Translations).GetTranslationOfKey(alr, als, "fenladex_sql_ase042_user_message"));
      }

      anz = value;
    }

    private int
      numberConnectionsInUseAllTimeHigh = int.MinValue;

    private readonly object
      acquireConnectionLock = new object();

    private readonly object
      releaseConnectionLock = new object();

    public int MaximumSleepAcquirePooledConnectionMs { get => aoa; private set => aoa = value; }

    public int MaximumSleepAcquireUnpooledConnectionMs { get => aob; private set => aob = value; }

    /// <summary>
    /// Two separate conditions can force the count to 1: a missing pooling license, or a
    /// SerializableDataContainer that disallows pooling. Otherwise aoc is returned, or 8 when it is
    /// null.
    /// </summary>
    public int? GetMaximumNumberOfConnections(GlobalState owner, ExecutionOptions executionOptions)
    {
      if (!Basics.FunctionLicenseRequirementsBase.GetCurrent(alr, als).IsLicensed(alr, als, Application.GetMyApp(owner, executionOptions),
            "fenladex_connection_pooling"))
      {
        return 1;
      }

      // The count is forced to 1 only when the data container is a SerializableDataContainer and
      // its AllowConnectionPooling equals false. Any other container type is not checked here.
      if (DataContainer is SerializableDataContainer serializableDataContainer
          && serializableDataContainer.AllowConnectionPooling == false)
      {
        return 1;
      }

      return aoc ?? 8;
    }

    public void SetMaximumNumberOfConnections(GlobalState owner, ExecutionOptions executionOptions, int? value)
    {
      // The license check runs before the range check. So 5 without a license throws the license
      // error, while -1 or 0 skip it (the comparison is false) and fail the range check instead.
      // This check obtains the license requirements with owner and executionOptions, whereas
      // SetPreferredNumberOfConnections uses alr and als.
      if (value > 1 && !Basics.FunctionLicenseRequirementsBase.GetCurrent(owner, executionOptions).IsLicensed(owner, executionOptions, Application.GetMyApp(owner, executionOptions),
            "fenladex_connection_pooling"))
      {
        throw new DraritixLicenseException(alr, als, "itgenlic435",
          ((ITranslator)Helpers.Translations).GetTranslationOfKey(alr, als, "fenladex_sql_lic435_user_message"),
          ((ITranslator)Helpers.Translations).GetTranslationOfKey(alr, als, "fenladex_sql_lic435_hint")
        );
      }

      // Zero is refused here, though the preferred count accepts it. Null gives a false comparison
      // and passes, so the getter then returns 8 when licensed.
      if (value <= 0)
      {
        throw new DraritixLicenseException(owner, executionOptions, "itgenase043",
          ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ase043_user_message")
        );
      }

      // Only values that passed both checks, or null, reach aoc.
      aoc = value;
    }

    private readonly Random
      random = new Random();

    private readonly object
      monitorLock = new object();

    private readonly object
      connectionPoolLock = new object();

    public int NumberConnectionsInUse => anx;

    public int NumberConnectionsInUseAllTimeHigh { get => numberConnectionsInUseAllTimeHigh; private set => numberConnectionsInUseAllTimeHigh = value; }

    /// <summary>
    /// ConcurrentBag.Count is a snapshot that other threads can change immediately, so this is not
    /// a reliable guard for acquiring a connection.
    /// </summary>
    public int NumberConnectionsFree => freeConnections.Count;

    public int NumberConnectionsDefined => definedConnections.Count;

    public int NumberConnectionsDefinedAllTimeHigh { get => aoe; private set => aoe = value; }

    public int NumberConnectionsDefinedAllTimeHighPrevious { get => aof; private set => aof = value; }

    public long AcquireTotalTimeSleptMs { get => aog; private set => aog = value; }

    public int AcquireTotalTimesSleptCnt { get => aoh; private set => aoh = value; }

    private object
      openLock = new object();

    private readonly object
      stateLock = new object();

    private Stack<bool>
      stateStack = new Stack<bool>(1);

    private readonly object
      metadataLock = new object();

    /// <summary>
    /// The constructor calls this virtual method, so an override runs before the derived class's
    /// constructor body. It must not rely on state set in that body.
    /// </summary>
    protected virtual void ResetCachesWithConnectionData(GlobalState owner, ExecutionOptions executionOptions)
    {
      // Partition info is cleared first, through SetPartitionInfo with null.
      ResetPartitionInfo(owner, executionOptions);
      // This is a fresh dictionary with initial capacity 16 rather than a Clear. Anything still
      // holding the old dictionary keeps its entries.
      adoNetMetadataCollections = new Dictionary<string, AdoNetMetadataCollection>(16);

      // The log-on code and password are cleared together with the database and client session
      // identity below. Nothing from the previous connection's identity survives the reset.
      this.SetUserLogOnCode(owner, executionOptions, null);
      this.Password = null;

      DbHostName = null;
      DbUniqueName = null;
      DbSessionId = null;
      DbSessionUser = null;
      DbVolatileSessionId = null;
      ClientIpV6Address = null;
      ClientHostName = null;
      ClientOsUser = null;
    }

    protected void ResetPartitionInfo(GlobalState owner, ExecutionOptions executionOptions)
    {
      // Passing null to SetPartitionInfo is the whole reset; no other partition state is touched
      // here.
      SetPartitionInfo(owner, executionOptions, null);
    }

    protected override void ResetCachesWithSystemData(GlobalState owner, ExecutionOptions executionOptions)
    {
      // The base reset runs before aos and aor are reset here.
      base.ResetCachesWithSystemData(owner, executionOptions);
      aos = false;
      aor = null;
    }

    /// <summary>
    /// Constructor for the generic SQL provider.
    /// </summary>
    public AnsiSqlProviderBase(
      GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
      : base(owner, executionOptions, sqlExecutionStep)
    {
      // Runs after the base constructor has finished. Field initializers have already run, so the
      // metadata dictionary created at its declaration is replaced here.
      ResetCachesWithConnectionData(owner, executionOptions);
    }
  }
