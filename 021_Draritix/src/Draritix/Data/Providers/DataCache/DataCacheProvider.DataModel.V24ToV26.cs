/*
 * Builds the V24 and V25 steps, and the start of the V26 step, of the data cache repository's
 * schema upgrade. Each EnsureDataModel method writes a trace, chooses a degree of parallelism and
 * then calls the before hook, the actual upgrade and the after hook, in that order. The hooks
 * choose a list of RepositoryAction from the backing provider's Name, run the actions one after
 * another, and throw for names they do not recognise. Table definitions are built as a chain: each
 * V25 getter extends the V24 result, which is the V23 definition unchanged. The sessions table
 * first appears at V25, and ActualUpgradeV25 creates all twelve V25 tables in parallel.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using Draritix.Basics;

namespace Draritix.Data.Providers.DataCache
{
    public partial class DataCacheProvider : GenericServiceDataProvider
    {
        /// <summary>
        /// Runs the provider-specific actions after the V24 table changes. It picks a list of
        /// RepositoryAction from the provider's Name and executes each against the backing database
        /// with the shared SqlExecutionStep. SqlServer is the only supported name that gets a
        /// non-empty list here. Every other supported name must still match a case, or the method
        /// throws.
        /// </summary>
        [Obfuscation(Feature = "renaming", Exclude = true)]
        private void AfterUpgradeV24(GlobalState owner, ExecutionOptions executionOptions, AnsiSqlProviderBase backingDatabaseProvider, string nonStandardizedPartitionCode, SqlExecutionStep sqlExecutionStep)
        {
            // The trace is written before the provider name is checked, so it appears even when
            // the call then fails on an unsupported provider.
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Run after upgrade. Typically remove data elements superfluous after upgrade.",
                "itgendci314");

            // Left unassigned here. Every switch branch assigns it or throws, which is what
            // definite assignment needs before the loop reads it.
            List<DataCacheProvider.RepositoryAction> settings;
            // The cast throws InvalidCastException for a provider that is not a GenericProvider,
            // before any name matching. The switch compares Name by exact, case-sensitive
            // equality, so a differently cased name such as "sqlserver" reaches the default
            // branch.
            string name = ((GenericProvider) backingDatabaseProvider).Name;
            switch (name)
            {
                // The list is empty, but the case is still needed so that this supported provider
                // is not rejected by the default branch.
                case "PostgreSql":
                    settings = new List<DataCacheProvider.RepositoryAction>();
                    break;
                // The one action is keyed by the string "sqlserverdisablelockescalation", followed
                // by false and six nulls. How these arguments are used is decided inside
                // RepositoryAction.Execute.
                case "SqlServer":
                    settings = new List<DataCacheProvider.RepositoryAction>()
                    {
                        new DataCacheProvider.RepositoryAction("sqlserverdisablelockescalation", false, null, null, null, null, null, null)
                    };
                    break;
                // Both Oracle names fall into one branch, so they always receive the same actions.
                case "Oracle":
                case "OracleManaged":
                    settings = new List<DataCacheProvider.RepositoryAction>();
                    break;
                // The list is empty, but the case keeps MySql from being treated as unsupported.
                case "MySql":
                    settings = new List<DataCacheProvider.RepositoryAction>();
                    break;
                // Any other name throws, including a null Name. A new database type therefore
                // needs a case in every before and after hook, even if its list is empty. The
                // message reports the runtime type's full name, not the Name that failed to match.
                default:
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgendch729",
                        "Provider of type '" + backingDatabaseProvider.GetType().FullName + "' is not supported.");
            }
            // Actions run in list order on the calling thread. If one throws, the remaining
            // actions are skipped and the exception reaches the caller.
            foreach (DataCacheProvider.RepositoryAction setting in settings)
                setting.Execute(owner, executionOptions, backingDatabaseProvider, this, sqlExecutionStep);
        }

        /// <summary>
        /// Uses the same name dispatch as AfterUpgradeV24, but every supported name gets an empty
        /// list. On a supported provider it only writes the trace; on any other provider it throws
        /// with its own message code.
        /// </summary>
        [Obfuscation(Feature = "renaming", Exclude = true)]
        private void BeforeUpgradeV24(GlobalState owner, ExecutionOptions executionOptions, AnsiSqlProviderBase backingDatabaseProvider, string nonStandardizedPartitionCode, SqlExecutionStep sqlExecutionStep)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Run before upgrade. Typically enable changes by removing derived views and indexes. Also corrects data types from definitions used in previous releases where possible.",
                "itgendci315");

            List<DataCacheProvider.RepositoryAction> settings;
            string name = ((GenericProvider) backingDatabaseProvider).Name;
            // This has the same mapping shape as AfterUpgradeV24, except that SqlServer also gets
            // an empty list here.
            switch (name)
            {
                case "PostgreSql":
                    settings = new List<DataCacheProvider.RepositoryAction>();
                    break;
                case "SqlServer":
                    settings = new List<DataCacheProvider.RepositoryAction>();
                    break;
                case "Oracle":
                case "OracleManaged":
                    settings = new List<DataCacheProvider.RepositoryAction>();
                    break;
                case "MySql":
                    settings = new List<DataCacheProvider.RepositoryAction>();
                    break;
                // Unsupported names fail here even though no supported name has any work to do in
                // this hook.
                default:
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgendch728",
                        "Provider of type '" + backingDatabaseProvider.GetType().FullName + "' is not supported.");
            }
            // With every list empty this loop does nothing. It runs whatever actions a case adds
            // to its list.
            foreach (DataCacheProvider.RepositoryAction setting in settings)
                setting.Execute(owner, executionOptions, backingDatabaseProvider, this, sqlExecutionStep);
        }

        /// <summary>
        /// The V24 definition of this table is exactly the V23 one. Because the V25 getter extends
        /// the object returned here, a change to the V23 definition also shows up in V24 and V25.
        /// </summary>
        [Obfuscation(Feature = "renaming", Exclude = true)]
        private TableSpecification GetDcDataContainersTableSpecificationV24(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            return this.GetDcDataContainersTableSpecificationV23(owner, executionOptions, sqlExecutionStep, provider);
        }

        /// <summary>
        /// Returns the V23 event-log definition unchanged. GetDcEventLogTableSpecificationV25 adds
        /// its column to this result.
        /// </summary>
        [Obfuscation(Feature = "renaming", Exclude = true)]
        private TableSpecification GetDcEventLogTableSpecificationV24(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            return this.GetDcEventLogTableSpecificationV23(owner, executionOptions, sqlExecutionStep, provider);
        }

        /// <summary>
        /// Passes straight through to V23. The V25 incoming-messages getter adds its column on top
        /// of this result.
        /// </summary>
        [Obfuscation(Feature = "renaming", Exclude = true)]
        private TableSpecification GetDcIncomingMessagesTableSpecificationV24(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            return this.GetDcIncomingMessagesTableSpecificationV23(owner, executionOptions, sqlExecutionStep, provider);
        }

        /// <summary>
        /// Passes straight through to V23, so the V24 and V23 statistics tables are defined
        /// identically.
        /// </summary>
        [Obfuscation(Feature = "renaming", Exclude = true)]
        private TableSpecification GetDcIncomingMessageStatisticsTableSpecificationV24(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            return this.GetDcIncomingMessageStatisticsTableSpecificationV23(owner, executionOptions, sqlExecutionStep, provider);
        }

        /// <summary>
        /// Passes straight through to V23. Its only caller here is the V25 getter of the same
        /// table.
        /// </summary>
        [Obfuscation(Feature = "renaming", Exclude = true)]
        private TableSpecification GetDcMyIncomingMessagesTableSpecificationV24(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            return this.GetDcMyIncomingMessagesTableSpecificationV23(owner, executionOptions, sqlExecutionStep, provider);
        }

        /// <summary>
        /// Passes straight through to V23, so the partitions definition is unchanged at V24.
        /// </summary>
        [Obfuscation(Feature = "renaming", Exclude = true)]
        private TableSpecification GetDcPartitionsTableSpecificationV24(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            return this.GetDcPartitionsTableSpecificationV23(owner, executionOptions, sqlExecutionStep, provider);
        }

        /// <summary>
        /// Passes straight through to V23. The V25 table-partitions getter extends this result.
        /// </summary>
        [Obfuscation(Feature = "renaming", Exclude = true)]
        private TableSpecification GetDcTablePartitionsTableSpecificationV24(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            return this.GetDcTablePartitionsTableSpecificationV23(owner, executionOptions, sqlExecutionStep, provider);
        }

        /// <summary>
        /// Passes straight through to V23, so the table-partition-versions definition is unchanged
        /// at V24.
        /// </summary>
        [Obfuscation(Feature = "renaming", Exclude = true)]
        private TableSpecification GetDcTablePartitionVersionsTableSpecificationV24(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            return this.GetDcTablePartitionVersionsTableSpecificationV23(owner, executionOptions, sqlExecutionStep, provider);
        }

        /// <summary>
        /// Passes straight through to V23. The V25 tables getter adds event_modified to this
        /// result.
        /// </summary>
        [Obfuscation(Feature = "renaming", Exclude = true)]
        private TableSpecification GetDcTablesTableSpecificationV24(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            return this.GetDcTablesTableSpecificationV23(owner, executionOptions, sqlExecutionStep, provider);
        }

        /// <summary>
        /// Passes straight through to V23, so the settings definition is unchanged at V24.
        /// </summary>
        [Obfuscation(Feature = "renaming", Exclude = true)]
        private TableSpecification GetDcSettingsTableSpecificationV24(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            return this.GetDcSettingsTableSpecificationV23(owner, executionOptions, sqlExecutionStep, provider);
        }

        /// <summary>
        /// Passes straight through to V23. GetDcVersionsTableSpecificationV25 builds on this
        /// result.
        /// </summary>
        [Obfuscation(Feature = "renaming", Exclude = true)]
        private TableSpecification GetDcVersionsTableSpecificationV24(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            return this.GetDcVersionsTableSpecificationV23(owner, executionOptions, sqlExecutionStep, provider);
        }

        /// <summary>
        /// Runs the three V25 phases strictly one after another. An exception in any phase skips
        /// the phases after it, so the after hook runs only when the before hook and the parallel
        /// table work have both completed without error.
        /// </summary>
        [Obfuscation(Feature = "renaming", Exclude = true)]
        private void EnsureDataModelV25(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager, AnsiSqlProviderBase backingDatabaseProvider, bool databaseIsEmpty, string nonStandardizedPartitionCode, SqlExecutionStep sqlExecutionStep)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Ensure data model V25 is installed.",
                "itgendci316");

            // Caps how many table actions run at once. ActualUpgradeV25 submits 12 actions, so an
            // empty database can have all 12 running together, while an existing database runs at
            // most 4 at a time.
            int parallelismDataModel = databaseIsEmpty ? 16 : 4;

            // The before hook must return before any table work starts, because the calls are
            // sequential and the hook has no other synchronisation with the parallel phase.
            this.BeforeUpgradeV25(owner, executionOptions, backingDatabaseProvider, nonStandardizedPartitionCode, sqlExecutionStep);

            this.ActualUpgradeV25(owner, executionOptions, backingDatabaseProvider, parallelismDataModel, nonStandardizedPartitionCode, sqlExecutionStep);

            // The after hook runs only after Parallel.Invoke has returned, which means every table
            // action has finished.
            this.AfterUpgradeV25(owner, executionOptions, backingDatabaseProvider, nonStandardizedPartitionCode, sqlExecutionStep);
        }

        /// <summary>
        /// Builds the V25 specification of each of twelve tables and hands it to EnsureTableExists,
        /// one lambda per table. Parallel.Invoke returns only when every action has ended. If any
        /// action throws, the exceptions are collected into an AggregateException that is thrown
        /// once all actions are done.
        /// </summary>
        private void ActualUpgradeV25(GlobalState owner, ExecutionOptions executionOptions, AnsiSqlProviderBase backingDatabaseProvider, int parallelismDataModel, string nonStandardizedPartitionCode, SqlExecutionStep sqlExecutionStep)
        {
          // Logged at Debug level, unlike the other traces in this file, which use the shorter
          // overload.
          DraritixTrace.WriteLine(owner, executionOptions, "Run actual upgrade.", "itgendci317", LoggingLevel.Debug);

          // Actions may start in any order and overlap. No table created here may depend on
          // another one existing first, and the getters and EnsureTableExists must tolerate
          // concurrent use of the same provider and step objects.
          Parallel.Invoke(
            new ParallelOptions { MaxDegreeOfParallelism = parallelismDataModel },
            () =>
            {
              // The specification is computed inside the lambda, so each table's whole getter
              // chain (V25, then V24, then V23) runs on the worker thread.
              var tableSpecification = GetDcVersionsTableSpecificationV25(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

              // All twelve calls pass the same nonStandardizedPartitionCode and the same trailing
              // 10.
              EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, tableSpecification, 10);
            },
            () =>
            {
              var tableSpecification = GetDcTablesTableSpecificationV25(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

              EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, tableSpecification, 10);
            },
            () =>
            {
              var tableSpecification = GetDcTablePartitionVersionsTableSpecificationV25(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

              EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, tableSpecification, 10);
            },
            () =>
            {
              var tableSpecification = GetDcTablePartitionsTableSpecificationV25(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

              EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, tableSpecification, 10);
            },
            () =>
            {
              var tableSpecification = GetDcSettingsTableSpecificationV25(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

              EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, tableSpecification, 10);
            },
            () =>
            {
              var tableSpecification = GetDcPartitionsTableSpecificationV25(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

              EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, tableSpecification, 10);
            },
            () =>
            {
              var tableSpecification = GetDcMyIncomingMessagesTableSpecificationV25(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

              EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, tableSpecification, 10);
            },
            () =>
            {
              var tableSpecification = GetDcIncomingMessageStatisticsTableSpecificationV25(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

              EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, tableSpecification, 10);
            },
            () =>
            {
              var tableSpecification = GetDcIncomingMessagesTableSpecificationV25(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

              EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, tableSpecification, 10);
            },
            () =>
            {
              var tableSpecification = GetDcEventLogTableSpecificationV25(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

              EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, tableSpecification, 10);
            },
            () =>
            {
              var tableSpecification = GetDcDataContainersTableSpecificationV25(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

              EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, tableSpecification, 10);
            },
            () =>
            {
              // Sessions has no V24 getter. Its definition is built from scratch by
              // GetDcSessionsTableSpecificationV25 rather than extended from an earlier version.
              var tableSpecification = GetDcSessionsTableSpecificationV25(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

              EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, tableSpecification, 10);
            }
          );
        }

        /// <summary>
        /// Every supported name maps to an empty list, so on a supported provider this hook only
        /// traces. Unknown names throw with a message code distinct from the V24 hooks.
        /// </summary>
        [Obfuscation(Feature = "renaming", Exclude = true)]
        private void AfterUpgradeV25(GlobalState owner, ExecutionOptions executionOptions, AnsiSqlProviderBase backingDatabaseProvider, string nonStandardizedPartitionCode, SqlExecutionStep sqlExecutionStep)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Run after upgrade. Typically remove data elements superfluous after upgrade.",
                "itgendci318");

            List<DataCacheProvider.RepositoryAction> settings;
            string name = ((GenericProvider) backingDatabaseProvider).Name;
            // The switch still guards against unsupported providers, even though no branch adds an
            // action.
            switch (name)
            {
                case "PostgreSql":
                    settings = new List<DataCacheProvider.RepositoryAction>();
                    break;
                case "SqlServer":
                    settings = new List<DataCacheProvider.RepositoryAction>();
                    break;
                case "Oracle":
                case "OracleManaged":
                    settings = new List<DataCacheProvider.RepositoryAction>();
                    break;
                case "MySql":
                    settings = new List<DataCacheProvider.RepositoryAction>();
                    break;
                default:
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgendch735",
                        "Provider of type '" + backingDatabaseProvider.GetType().FullName + "' is not supported.");
            }
            foreach (DataCacheProvider.RepositoryAction setting in settings)
                setting.Execute(owner, executionOptions, backingDatabaseProvider, this, sqlExecutionStep);
        }

        /// <summary>
        /// Same dispatch as AfterUpgradeV25: empty lists for all supported names, and a throw with
        /// its own code for any other name.
        /// </summary>
        [Obfuscation(Feature = "renaming", Exclude = true)]
        private void BeforeUpgradeV25(GlobalState owner, ExecutionOptions executionOptions, AnsiSqlProviderBase backingDatabaseProvider, string nonStandardizedPartitionCode, SqlExecutionStep sqlExecutionStep)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Run before upgrade. Typically enable changes by removing derived views and indexes. Also corrects data types from definitions used in previous releases where possible.",
                "itgendci319");

            List<DataCacheProvider.RepositoryAction> settings;
            string name = ((GenericProvider) backingDatabaseProvider).Name;
            // The names matched, and the grouping of the two Oracle names, are identical to the
            // other hooks in this file.
            switch (name)
            {
                case "PostgreSql":
                    settings = new List<DataCacheProvider.RepositoryAction>();
                    break;
                case "SqlServer":
                    settings = new List<DataCacheProvider.RepositoryAction>();
                    break;
                case "Oracle":
                case "OracleManaged":
                    settings = new List<DataCacheProvider.RepositoryAction>();
                    break;
                case "MySql":
                    settings = new List<DataCacheProvider.RepositoryAction>();
                    break;
                default:
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgendch736",
                        "Provider of type '" + backingDatabaseProvider.GetType().FullName + "' is not supported.");
            }
            foreach (DataCacheProvider.RepositoryAction setting in settings)
                setting.Execute(owner, executionOptions, backingDatabaseProvider, this, sqlExecutionStep);
        }

        /// <summary>
        /// Starts from the V24 definition and adds event_modified, a string column of length 30
        /// with the flag set to true. The other ten chained V25 getters and the sessions getter
        /// make the same call, so all twelve V25 tables carry an identical event_modified column.
        /// </summary>
        [Obfuscation(Feature = "renaming", Exclude = true)]
        private TableSpecification GetDcDataContainersTableSpecificationV25(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            // The V24 call returns the V23 definition, so this V25 table is the V23 table plus the
            // one added column.
            var tableSpecification = GetDcDataContainersTableSpecificationV24(owner, executionOptions, sqlExecutionStep, provider);

            this.EnsureColumnExists(owner, executionOptions, sqlExecutionStep, provider, tableSpecification, "event_modified", "string", 30, null, null, true, null, null, bq, null, null, null);

            return tableSpecification;
        }

        /// <summary>
        /// Unlike the other V25 getters, this one extends no earlier version. It creates a new
        /// specification for table "ssn", adds its columns and the audit columns, and then adds
        /// three indexes.
        /// </summary>
        [Obfuscation(Feature = "renaming", Exclude = true)]
        private TableSpecification GetDcSessionsTableSpecificationV25(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            // The schema is the provider's RepositoryName, so the sessions table goes wherever the
            // repository name points.
            var schemaSessions = RepositoryName;
            var tableSessions = "ssn";

            // Both trailing arguments are null, and every column and index below is added to this
            // fresh object.
            var tableSpecification = CreateTableSpecification(owner, executionOptions, sqlExecutionStep, schemaSessions, tableSessions, null, null);

            // The code column is the single column of the first index below, the only one built
            // with its second argument true.
            this.EnsureColumnExists(owner, executionOptions, sqlExecutionStep, provider, tableSpecification, "code", "string", 240, null, null, false, null, null, bq, null, null, null);
            // date_last_heart_beat is passed true in the same position as event_modified, as are
            // date_end and process_arguments; the other session columns pass false there.
            this.EnsureColumnExists(owner, executionOptions, sqlExecutionStep, provider, tableSpecification, "date_last_heart_beat", "datetime", null, null, null, true, null, null, bq, null, "Time at which the session last re-registered itself (UTC).", null);
            // cnt_heart_beat and cpu_time_sec are the two decimal columns. Both get 15 and 0 in
            // the positions where string columns pass null.
            this.EnsureColumnExists(owner, executionOptions, sqlExecutionStep, provider, tableSpecification, "cnt_heart_beat", "decimal", null, 15, 0, false, null, null, bq, null, "Number of heart beats registered.", null);
            this.EnsureColumnExists(owner, executionOptions, sqlExecutionStep, provider, tableSpecification, "process_label", "string", 240, null, null, false, null, null, bq, null, "Operating system specific identification of the session.", null);
            this.EnsureColumnExists(owner, executionOptions, sqlExecutionStep, provider, tableSpecification, "machine_name", "string", 240, null, null, false, null, null, bq, null, "Operating system specific identification of the machine.", null);
            this.EnsureColumnExists(owner, executionOptions, sqlExecutionStep, provider, tableSpecification, "process_owner", "string", 240, null, null, false, null, null, bq, null, "Operating system specific identification of the user owning the process.", null);
            this.EnsureColumnExists(owner, executionOptions, sqlExecutionStep, provider, tableSpecification, "application_name", "string", 240, null, null, false, null, null, bq, null, "Name and version of the application executing the session.", null);
            // date_start passes false in the flag position, while date_end below passes true.
            this.EnsureColumnExists(owner, executionOptions, sqlExecutionStep, provider, tableSpecification, "date_start", "datetime", null, null, null, false, null, null, bq, null, "Time at which the session started (UTC).", null);
            this.EnsureColumnExists(owner, executionOptions, sqlExecutionStep, provider, tableSpecification, "date_end", "datetime", null, null, null, true, null, null, bq, null, "Time at which the session ended (UTC).", null);
            this.EnsureColumnExists(owner, executionOptions, sqlExecutionStep, provider, tableSpecification, "cpu_time_sec", "decimal", null, 15, 0, false, null, null, bq, null, "Number of CPU seconds used.", null);
            // process_arguments has length 2000. The other string columns in this table use 240,
            // except event_modified at 30.
            this.EnsureColumnExists(owner, executionOptions, sqlExecutionStep, provider, tableSpecification, "process_arguments", "string", 2000, null, null, true, null, null, bq, null, "Arguments given on the command-line to the process.", null);
            this.EnsureColumnExists(owner, executionOptions, sqlExecutionStep, provider, tableSpecification, "process_filename", "string", 240, null, null, false, null, null, bq, null, "Name of the process executable.", null);
            this.EnsureColumnExists(owner, executionOptions, sqlExecutionStep, provider, tableSpecification, "working_directory", "string", 240, null, null, false, null, null, bq, null, "Working directory of the process.", null);
            // This is the same event_modified definition that every other V25 getter adds on top
            // of its V24 table.
            this.EnsureColumnExists(owner, executionOptions, sqlExecutionStep, provider, tableSpecification, "event_modified", "string", 30, null, null, true, null, null, bq, null, null, null);

            // Audit columns are added after the session-specific columns and before the indexes,
            // with the same bq argument as every column call.
            this.AddAuditColumnsWithSource(owner, executionOptions, sqlExecutionStep, provider, tableSpecification, bq);

            // Each index name is GetLocalIndexPrefix() followed by a fixed suffix, so the three
            // indexes differ only in that suffix. This index covers code alone and is the only one
            // here built with the second argument true.
            tableSpecification.Indexes.Add(
                new IndexSpecification(
                    owner,
                    executionOptions,
                    this.GetLocalIndexPrefix() + "ssn_nk",
                    true,
                    new[]
                    {
                        "code"
                    }));

            // Indexes date_last_heart_beat alone, with the second argument false.
            tableSpecification.Indexes.Add(
                new IndexSpecification(
                    owner,
                    executionOptions,
                    this.GetLocalIndexPrefix() + "ssn_n1",
                    false,
                    new[]
                    {
                        "date_last_heart_beat"
                    }));

            // Indexes date_end alone, with the second argument false.
            tableSpecification.Indexes.Add(
                new IndexSpecification(
                    owner,
                    executionOptions,
                    this.GetLocalIndexPrefix() + "ssn_n2",
                    false,
                    new[]
                    {
                        "date_end"
                    }));

            // The result is consumed by the last lambda of ActualUpgradeV25, which passes it to
            // EnsureTableExists.
            return tableSpecification;
        }

        /// <summary>
        /// Extends the V24 event-log definition with the shared event_modified column.
        /// </summary>
        [Obfuscation(Feature = "renaming", Exclude = true)]
        private TableSpecification GetDcEventLogTableSpecificationV25(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            var tableSpecification = GetDcEventLogTableSpecificationV24(owner, executionOptions, sqlExecutionStep, provider);

            this.EnsureColumnExists(owner, executionOptions, sqlExecutionStep, provider, tableSpecification, "event_modified", "string", 30, null, null, true, null, null, bq, null, null, null);

            return tableSpecification;
        }

        /// <summary>
        /// Extends the V24 incoming-messages definition with the shared event_modified column.
        /// </summary>
        [Obfuscation(Feature = "renaming", Exclude = true)]
        private TableSpecification GetDcIncomingMessagesTableSpecificationV25(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            var tableSpecification = GetDcIncomingMessagesTableSpecificationV24(owner, executionOptions, sqlExecutionStep, provider);

            this.EnsureColumnExists(owner, executionOptions, sqlExecutionStep, provider, tableSpecification, "event_modified", "string", 30, null, null, true, null, null, bq, null, null, null);

            return tableSpecification;
        }

        /// <summary>
        /// Extends the V24 statistics definition with the shared event_modified column.
        /// </summary>
        [Obfuscation(Feature = "renaming", Exclude = true)]
        private TableSpecification GetDcIncomingMessageStatisticsTableSpecificationV25(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            var tableSpecification = GetDcIncomingMessageStatisticsTableSpecificationV24(owner, executionOptions, sqlExecutionStep, provider);

            this.EnsureColumnExists(owner, executionOptions, sqlExecutionStep, provider, tableSpecification, "event_modified", "string", 30, null, null, true, null, null, bq, null, null, null);

            return tableSpecification;
        }

        /// <summary>
        /// Extends the V24 definition of this table with the shared event_modified column.
        /// </summary>
        [Obfuscation(Feature = "renaming", Exclude = true)]
        private TableSpecification GetDcMyIncomingMessagesTableSpecificationV25(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            var tableSpecification = GetDcMyIncomingMessagesTableSpecificationV24(owner, executionOptions, sqlExecutionStep, provider);

            this.EnsureColumnExists(owner, executionOptions, sqlExecutionStep, provider, tableSpecification, "event_modified", "string", 30, null, null, true, null, null, bq, null, null, null);

            return tableSpecification;
        }

        /// <summary>
        /// Extends the V24 partitions definition with the shared event_modified column.
        /// </summary>
        [Obfuscation(Feature = "renaming", Exclude = true)]
        private TableSpecification GetDcPartitionsTableSpecificationV25(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            var tableSpecification = GetDcPartitionsTableSpecificationV24(owner, executionOptions, sqlExecutionStep, provider);

            this.EnsureColumnExists(owner, executionOptions, sqlExecutionStep, provider, tableSpecification, "event_modified", "string", 30, null, null, true, null, null, bq, null, null, null);

            return tableSpecification;
        }

        /// <summary>
        /// Extends the V24 table-partitions definition with the shared event_modified column.
        /// </summary>
        [Obfuscation(Feature = "renaming", Exclude = true)]
        private TableSpecification GetDcTablePartitionsTableSpecificationV25(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            var tableSpecification = GetDcTablePartitionsTableSpecificationV24(owner, executionOptions, sqlExecutionStep, provider);

            this.EnsureColumnExists(owner, executionOptions, sqlExecutionStep, provider, tableSpecification, "event_modified", "string", 30, null, null, true, null, null, bq, null, null, null);

            return tableSpecification;
        }

        /// <summary>
        /// Extends the V24 table-partition-versions definition with the shared event_modified
        /// column.
        /// </summary>
        [Obfuscation(Feature = "renaming", Exclude = true)]
        private TableSpecification GetDcTablePartitionVersionsTableSpecificationV25(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            var tableSpecification = GetDcTablePartitionVersionsTableSpecificationV24(owner, executionOptions, sqlExecutionStep, provider);

            this.EnsureColumnExists(owner, executionOptions, sqlExecutionStep, provider, tableSpecification, "event_modified", "string", 30, null, null, true, null, null, bq, null, null, null);

            return tableSpecification;
        }

        /// <summary>
        /// Extends the V24 tables definition with the shared event_modified column.
        /// </summary>
        [Obfuscation(Feature = "renaming", Exclude = true)]
        private TableSpecification GetDcTablesTableSpecificationV25(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            var tableSpecification = GetDcTablesTableSpecificationV24(owner, executionOptions, sqlExecutionStep, provider);

            this.EnsureColumnExists(owner, executionOptions, sqlExecutionStep, provider, tableSpecification, "event_modified", "string", 30, null, null, true, null, null, bq, null, null, null);

            return tableSpecification;
        }

        /// <summary>
        /// Extends the V24 settings definition with the shared event_modified column.
        /// </summary>
        [Obfuscation(Feature = "renaming", Exclude = true)]
        private TableSpecification GetDcSettingsTableSpecificationV25(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            var tableSpecification = GetDcSettingsTableSpecificationV24(owner, executionOptions, sqlExecutionStep, provider);

            this.EnsureColumnExists(owner, executionOptions, sqlExecutionStep, provider, tableSpecification, "event_modified", "string", 30, null, null, true, null, null, bq, null, null, null);

            return tableSpecification;
        }

        /// <summary>
        /// Extends the V24 versions definition with the shared event_modified column.
        /// </summary>
        [Obfuscation(Feature = "renaming", Exclude = true)]
        private TableSpecification GetDcVersionsTableSpecificationV25(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase provider)
        {
            var tableSpecification = GetDcVersionsTableSpecificationV24(owner, executionOptions, sqlExecutionStep, provider);

            this.EnsureColumnExists(owner, executionOptions, sqlExecutionStep, provider, tableSpecification, "event_modified", "string", 30, null, null, true, null, null, bq, null, null, null);

            return tableSpecification;
        }

        /// <summary>
        /// Follows the same pattern as EnsureDataModelV25: a trace, a choice of parallelism, then
        /// the before, actual and after V26 phases called in that fixed order. An exception in one
        /// phase stops the phases after it.
        /// </summary>
        [Obfuscation(Feature = "renaming", Exclude = true)]
        private void EnsureDataModelV26(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager, AnsiSqlProviderBase backingDatabaseProvider, bool databaseIsEmpty, string nonStandardizedPartitionCode, SqlExecutionStep sqlExecutionStep)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Ensure data model V26 is installed.",
                "itgendci320");

            // Uses the same rule as V25: 16 for an empty database and 4 otherwise. Only the
            // actual-upgrade phase receives this value.
            int parallelismDataModel = databaseIsEmpty ? 16 : 4;

            // The before hook gets the partition code and step but not the parallelism value.
            this.BeforeUpgradeV26(owner, executionOptions, backingDatabaseProvider, nonStandardizedPartitionCode, sqlExecutionStep);

            this.ActualUpgradeV26(owner, executionOptions, backingDatabaseProvider, parallelismDataModel, nonStandardizedPartitionCode, sqlExecutionStep);

            // The after hook runs last and only if the actual V26 upgrade returned without
            // throwing.
            this.AfterUpgradeV26(owner, executionOptions, backingDatabaseProvider, nonStandardizedPartitionCode, sqlExecutionStep);
        }
    }
}
