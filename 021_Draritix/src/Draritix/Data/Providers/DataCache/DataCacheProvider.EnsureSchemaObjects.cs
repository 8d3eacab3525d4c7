/*
 * Brings the data cache's backing-database schema up to repository data model version 26, the
 * highest version this code accepts. A single method checks the upgrade triggers and serializes
 * the work under upgradeLock. It then creates version 1 if asked and runs EnsureDataModelV2 to V26
 * one step at a time, calling MigrateDataModelVersionPostgreSql between steps. Each step queues an
 * event, and the queue is registered afterwards and passed to the view and facts DDL routines.
 * Last, it applies the upgrade specials, writes the one-time auto-upgrade flag back to the
 * settings table, and sets schemaInitialized so that later calls skip the locked block.
 */
using System;
using System.Collections.Concurrent;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using Draritix.Data.Providers.DataCache;

using Draritix.Basics;
using Draritix.Data;

using Newtonsoft.Json;
using NJsonSchema;
using NJsonSchema.Visitors;

namespace Draritix.Data.Providers.DataCache;

/// <summary>
/// Data cache provider.
/// </summary>
/// <inheritdoc cref="Draritix.Data.GenericServiceDataProvider"/>
public partial class DataCacheProvider
    : GenericServiceDataProvider
{
    /// <summary>
    /// Ensures that the schema objects exist in the backing database.
    /// </summary>
    /// <param name="owner">Statement owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">Execution of these statements for a step.</param>
    /// <param name="manager">Manager in context.</param>
    /// <param name="backingDatabaseProvider">Database to use to store repository data.</param>
    /// <param name="needsInitialCreation">Determines whether the repository needs to be initialized.</param>
    /// <param name="needsUpgrade">Determines whether the repository must be upgraded.</param>
    /// <param name="sqlEngineVersionChanged">
    /// Determines whether the SQL engine version has changed. 
    /// </param>
    [SuppressMessage("ReSharper", "BitwiseOperatorOnEnumWithoutFlags")]
    private
        void
        EnsureSchemaObjectsExist(
            GlobalState                     owner,
            ExecutionOptions                executionOptions,
            SqlExecutionStep?               sqlExecutionStep,
            IProviderManager                manager,
            AnsiSqlProviderBase             backingDatabaseProvider,
            bool                            needsInitialCreation = false,
            bool                            needsUpgrade = false,
            bool?                           sqlEngineVersionChanged = null)
    {
        // The trace lists every trigger value before any check, so a log shows why the schema work
        // ran or was skipped, even when nothing else happens.
        DraritixTrace.WriteLine(owner, executionOptions, $"Check schema objects exist; allow auto-upgrade always: {AllowAutoUpgrade}, allow auto-upgrade once: {AutoUpgradeOnce}, needs initial creation: {needsInitialCreation}, needs upgrade: {needsUpgrade}, SQL engine version changed: {sqlEngineVersionChanged}.", "itgendci011");

        // This cheap pre-check runs without the lock. It is the only one that looks at
        // AllowAutoUpgrade. If AllowAutoUpgrade alone is set and schemaInitialized is already
        // true, the inner check below fails and the call does nothing.
        if (UpgradeForceExecute || AllowAutoUpgrade || AutoUpgradeOnce || needsInitialCreation || needsUpgrade || sqlEngineVersionChanged == true) // Faster check.
        {
            // The inner condition replaces AllowAutoUpgrade with !schemaInitialized, so a standing
            // permission to upgrade leads to schema work at most once per successful
            // initialization.
            if (UpgradeForceExecute || AutoUpgradeOnce  || !schemaInitialized || needsInitialCreation || needsUpgrade || sqlEngineVersionChanged == true)
            {
                // Upgrade steps and DDL must not run concurrently against the same backing
                // database from two threads, so the whole sequence is serialized on upgradeLock.
                lock (upgradeLock)
                {
                    // The same check runs again inside the lock because a thread that waited may
                    // find that another thread has already set schemaInitialized and cleared
                    // AutoUpgradeOnce. The parameter-driven triggers stay true and still force a
                    // rerun.
                    if (UpgradeForceExecute || AutoUpgradeOnce  || !schemaInitialized || needsInitialCreation || needsUpgrade || sqlEngineVersionChanged == true)
                    {
                        // Every active trigger writes its own trace line, so several of these
                        // messages can appear for one call.
                        if (UpgradeForceExecute)
                        {
                            DraritixTrace.WriteLine(owner, executionOptions, "Forced upgrade from provider attribute value.", "itgendci012");
                        }

                        if (AutoUpgradeOnce)
                        {
                            DraritixTrace.WriteLine(owner, executionOptions, "Forced one-time auto upgrade.", "itgendci013");
                        }

                        if (!schemaInitialized)
                        {
                            DraritixTrace.WriteLine(owner, executionOptions, "Ensure that the schema in the backing database is correctly configured. This requires additional DDL privileges on the database.", "itgendci014");
                        }

                        if (needsInitialCreation)
                        {
                            DraritixTrace.WriteLine(owner, executionOptions, "Initial creation of repository data model requested. Ensure that the schema in the backing database is correctly configured. This requires additional DDL privileges on the database.", "itgendci015");
                        }

                        if (needsUpgrade)
                        {
                            DraritixTrace.WriteLine(owner, executionOptions, "Upgrade of repository data model requested. Ensure that the schema in the backing database is correctly configured. This requires additional DDL privileges on the database.", "itgendci016");
                        }

                        if (sqlEngineVersionChanged == true)
                        {
                            DraritixTrace.WriteLine(owner, executionOptions, "Version of SQL engine has changed. Ensure that the schema in the backing database is correctly configured. This requires additional DDL privileges on the database.", "itgendci017");
                        }

                        // Consistency checks are requested from each EnsureDataModelV* step only
                        // when the repository is being created from scratch.
                        var checkConsistency = needsInitialCreation;

                        if (needsInitialCreation)
                        {
                            DraritixTrace.WriteLine(owner, executionOptions, "Create initial repository version.", "itgendci018");
                            // Initial creation runs version 1 here and records version 1. The loop
                            // below then starts at i = 1 and runs V2 through V26, which is 25
                            // steps, without running V1 a second time.
                            EnsureDataModelV1(owner, executionOptions, manager, backingDatabaseProvider, checkConsistency, mustUseTransaction, sqlExecutionStep);
                            DataModelVersionInstalled = 1;
                        }

                        // This first call uses the version found before any step runs. Later calls
                        // inside the loop cover each intermediate version.
                        MigrateDataModelVersionPostgreSql(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, DataModelVersionInstalled);

                        // Events collected here are the "must upgrade" notice plus one entry per
                        // completed step. The queue is later handed to RegisterEvents,
                        // EnsureViewsInstalled and ForceFactsDdl, and it stays empty when no
                        // upgrade ran.
                        var events = new ConcurrentQueue<DcEventLog>();

                        // A repository newer than version 26 is rejected with a translated
                        // validation error that names both the installed version and 26. Nothing
                        // is changed before the throw except what
                        // MigrateDataModelVersionPostgreSql did above.
                        if (DataModelVersionInstalled > 26)
                        {
                            throw new ValidationException
                                (owner, executionOptions, "itgendch272"
                                    , Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch272_user_message")
                                    , StringifyFormat.FormatSafe
                                        (Helpers.Translations.GetTranslationOfKey
                                            (owner, executionOptions, "fenladex_sql_dch272_hint_par2")
                                            , DataModelVersionInstalled, 26
                                        )
                                );
                        }

                        // The forced version replaces the detected one after the upper-bound
                        // check. For example, a forced value of 20 with an installed value of 26
                        // makes the loop rerun steps 21 through 26.
                        if (forcedModelVersion != null)
                        {
                            DraritixTrace.WriteLine(owner, executionOptions, $"Ignore current repository version model {DataModelVersionInstalled} and use the forced version {forcedModelVersion:N0} to determine what patches to run.", "itgendci019");
                            DataModelVersionInstalled = forcedModelVersion.Value;
                        }
                        
                        // Both branches below assign this value. It later decides whether views
                        // and facts DDL are reapplied.
                        bool upgradeRequired;

                        if (DataModelVersionInstalled < 26)
                        {
                            // The translated message receives the installed and target versions
                            // and every trigger flag, so the stored event records why the upgrade
                            // ran.
                            events.Enqueue
                                (new DcEventLog(owner, executionOptions, "itgendci449",
                                                StringifyFormat.FormatSafe(
                                                    Helpers.Translations.GetTranslationOfKey
                                                        (owner, executionOptions, "fenladex_sql_dch109_user_message_par8"),
                                                    DataModelVersionInstalled, 26, needsInitialCreation, needsUpgrade, sqlEngineVersionChanged, AllowAutoUpgrade, AutoUpgradeOnce, UpgradeForceExecute), null));

                            upgradeRequired = true;
                            
                            DraritixTrace.WriteLine
                                (owner, executionOptions, $"Current repository data model version {DataModelVersionInstalled:N0} must be upgraded to version {26:N0}."
                                , "itgendci020");

                            // This snapshot fixes the loop start, because
                            // DataModelVersionInstalled is rewritten after each step while i
                            // advances on its own.
                            var currentDataModelVersion = DataModelVersionInstalled;

                            // The loop runs one step per version, each from i to i + 1. For
                            // example, an installed version of 24 runs V25 and then V26.
                            for (var i = currentDataModelVersion; i < 26; i++)
                            {
                                var toVersion = i + 1;

                                DraritixTrace.WriteLine(owner, executionOptions, $"Run upgrade to version {toVersion:N0}.", "itgendci021");

                                // Every target from 1 through 26 maps to exactly one
                                // EnsureDataModelV* call. Any other target, such as one from a
                                // negative starting version, reaches the default branch and
                                // throws.
                                switch (toVersion)
                                {
                                    // This case is reached only when the starting version is 0,
                                    // because the initial-creation path has already recorded
                                    // version 1.
                                    case 1:
                                        // Could be used as minimal installation. Just add version check.
                                        EnsureDataModelV1(owner, executionOptions, manager, backingDatabaseProvider, checkConsistency, mustUseTransaction, sqlExecutionStep);

                                        break;
                                    case 2:
                                        EnsureDataModelV2(owner, executionOptions, manager, backingDatabaseProvider, checkConsistency, mustUseTransaction, sqlExecutionStep);

                                        break;
                                    case 3:
                                        EnsureDataModelV3(owner, executionOptions, manager, backingDatabaseProvider, checkConsistency, mustUseTransaction, sqlExecutionStep);

                                        break;
                                    case 4:
                                        EnsureDataModelV4(owner, executionOptions, sqlExecutionStep, manager, backingDatabaseProvider, checkConsistency, mustUseTransaction);

                                        break;
                                    case 5:
                                        EnsureDataModelV5(owner, executionOptions, sqlExecutionStep, manager, backingDatabaseProvider, checkConsistency, mustUseTransaction);

                                        break;
                                    case 6:
                                        EnsureDataModelV6(owner, executionOptions, sqlExecutionStep, manager, backingDatabaseProvider, checkConsistency, mustUseTransaction);

                                        break;
                                    case 7:
                                        EnsureDataModelV7(owner, executionOptions, sqlExecutionStep, manager, backingDatabaseProvider, checkConsistency, mustUseTransaction);

                                        break;
                                    case 8:
                                        EnsureDataModelV8(owner, executionOptions, sqlExecutionStep, manager, backingDatabaseProvider, checkConsistency, mustUseTransaction);

                                        break;
                                    case 9:
                                        EnsureDataModelV9(owner, executionOptions, sqlExecutionStep, manager, backingDatabaseProvider, checkConsistency, mustUseTransaction);

                                        break;
                                    case 10:
                                        EnsureDataModelV10(owner, executionOptions, sqlExecutionStep, manager, backingDatabaseProvider, checkConsistency, mustUseTransaction);

                                        break;
                                    case 11:
                                        EnsureDataModelV11(owner, executionOptions, sqlExecutionStep, manager, backingDatabaseProvider, checkConsistency, mustUseTransaction);

                                        break;
                                    case 12:
                                        EnsureDataModelV12(owner, executionOptions, sqlExecutionStep, manager, backingDatabaseProvider, checkConsistency, mustUseTransaction);

                                        break;
                                    case 13:
                                        EnsureDataModelV13(owner, executionOptions, sqlExecutionStep, manager, backingDatabaseProvider, checkConsistency, mustUseTransaction);

                                        break;
                                    case 14:
                                        EnsureDataModelV14(owner, executionOptions, manager, backingDatabaseProvider, checkConsistency, mustUseTransaction, sqlExecutionStep);

                                        break;
                                    case 15:
                                        EnsureDataModelV15(owner, executionOptions, manager, backingDatabaseProvider, checkConsistency, mustUseTransaction, sqlExecutionStep);

                                        break;
                                    case 16:
                                        EnsureDataModelV16(owner, executionOptions, manager, backingDatabaseProvider, checkConsistency, mustUseTransaction, sqlExecutionStep);

                                        break;
                                    case 17:
                                        EnsureDataModelV17(owner, executionOptions, sqlExecutionStep, manager, backingDatabaseProvider, checkConsistency, mustUseTransaction);

                                        break;
                                    case 18:
                                        EnsureDataModelV18(owner, executionOptions, manager, backingDatabaseProvider, checkConsistency, mustUseTransaction, sqlExecutionStep);

                                        break;
                                    case 19:
                                        EnsureDataModelV19(owner, executionOptions, manager, backingDatabaseProvider, checkConsistency, mustUseTransaction, sqlExecutionStep);

                                        break;
                                    case 20:
                                        EnsureDataModelV20(owner, executionOptions, manager, backingDatabaseProvider, checkConsistency, mustUseTransaction, sqlExecutionStep);

                                        break;
                                    case 21:
                                        EnsureDataModelV21(owner, executionOptions, manager, backingDatabaseProvider, checkConsistency, mustUseTransaction, sqlExecutionStep);

                                        break;
                                    case 22:
                                        EnsureDataModelV22(owner, executionOptions, manager, backingDatabaseProvider, checkConsistency, mustUseTransaction, sqlExecutionStep);

                                        break;
                                    case 23:
                                        EnsureDataModelV23(owner, executionOptions, manager, backingDatabaseProvider, checkConsistency, mustUseTransaction, sqlExecutionStep);

                                        break;
                                    case 24:
                                        EnsureDataModelV24(owner, executionOptions, manager, backingDatabaseProvider, checkConsistency, mustUseTransaction, sqlExecutionStep);

                                        break;
                                    case 25:
                                        EnsureDataModelV25(owner, executionOptions, manager, backingDatabaseProvider, checkConsistency, mustUseTransaction, sqlExecutionStep);

                                        break;
                                    case 26:
                                        EnsureDataModelV26(owner, executionOptions, manager, backingDatabaseProvider, checkConsistency, mustUseTransaction, sqlExecutionStep);

                                        break;
                                    // The exception stops the loop. DataModelVersionInstalled
                                    // keeps the last completed version and schemaInitialized stays
                                    // false, so a later call enters the locked block again.
                                    default:
                                        throw new DraritixSystemException
                                        (owner, executionOptions, "itgendch045"
                                                , $"No upgrade path from repository data model version {i:N0} to {toVersion:N0}.");
                                }

                                // The version advances only after its step returns. A failing step
                                // therefore never records its own version as installed.
                                DataModelVersionInstalled = toVersion;

                                // Every completed step produces one log entry whose translated
                                // text contains the version just reached.
                                var log = 
                                    new DcEventLog
                                    (owner, executionOptions, "itgendci242"
                                    ,   StringifyFormat.FormatSafe
                                        (Helpers.Translations.GetTranslationOfKey
                                            (owner, executionOptions, "fenladex_sql_dci242_user_message_par1")
                                            , toVersion
                                        )
                                    );

                                // The event's natural key is taken from the log's category code,
                                // so listeners can correlate the fired event with the log entry.
                                var eventContext =
                                    new EventContext()
                                    {
                                        NaturalKey = log.CategoryCode
                                    };

                                // The event goes to Manager right away for each step, but the same
                                // log is only queued for database registration after the loop.
                                Manager.FireEvent
                                    (owner, executionOptions, sqlExecutionStep, "itgendch436"
                                    , EventType.DataCacheEventLogRegistered
                                    , eventContext
                                    , log);
                                
                                // The entry is queued so that RegisterEvents can write it together
                                // with the others once all steps have finished.
                                events.Enqueue(log);

                                // Intermediate versions are migrated here before the next step.
                                // Version 26 is left to the follow-up block below, which runs
                                // because upgradeRequired is true.
                                if (DataModelVersionInstalled < 26)
                                {
                                    MigrateDataModelVersionPostgreSql(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, DataModelVersionInstalled);
                                }
                            }

                            // When the loop finishes, the installed version is 26, so every queued
                            // event, including the initial notice, is registered in the backing
                            // database.
                            if (checkConsistency || DataModelVersionInstalled >= 4)
                            {
                                RegisterEvents
                                    (owner, executionOptions, sqlExecutionStep, backingDatabaseProvider
                                    , events);
                            }
                        }
                        else
                        {
                            // No steps ran, so the follow-up below depends only on the trigger
                            // flags.
                            upgradeRequired = false;

                            DraritixTrace.WriteLine(owner, executionOptions, $"Data model version is already at correct version {DataModelVersionInstalled:N0}.", "itgendci022");
                        }

                        // Views, facts DDL and the final migration are reapplied after an upgrade
                        // or when any trigger asks for it. A plain first initialization with no
                        // triggers skips them.
                        if (upgradeRequired || UpgradeForceExecute || AutoUpgradeOnce || needsInitialCreation || needsUpgrade || sqlEngineVersionChanged  == true)
                        {
                            // This follow-up work runs only at exactly version 26. A forced
                            // version above 26 passes through without views or facts DDL being
                            // reinstalled.
                            if (DataModelVersionInstalled == 26)
                            {
                                EnsureViewsInstalled
                                    (owner, executionOptions, sqlExecutionStep, events);

                                ForceFactsDdl
                                    (owner, executionOptions, sqlExecutionStep, events, backingDatabaseProvider);

                                MigrateDataModelVersionPostgreSql
                                    (owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, DataModelVersionInstalled);
                            }
                        }

                        // upgradeSpecials is parsed with the connection-string attribute syntax,
                        // and each named attribute is applied as a provider setting with the
                        // connection string recorded as its origin.
                        if (!string.IsNullOrEmpty(upgradeSpecials))
                        {
                            var cas = ConnectionString
                                .GetConnectionAttributes
                                (owner, executionOptions, Name, DataContainerId, upgradeSpecials, "Upgrade specials");

                            DraritixTrace.WriteLine(owner, executionOptions, $"Execute {cas.Count:N0} specials.", "itgendci023", count: cas.Count);

                            foreach (var ca in cas)
                            {
                                var value = ca.Name;

                                // Attributes with an empty name are skipped, so stray separators
                                // in the specials string do not produce settings.
                                if (!string.IsNullOrEmpty(value))
                                {
                                    var stripAttributeName = value;

                                    ProviderAttributes.SetOneSetting
                                        (owner, executionOptions, sqlExecutionStep, manager, stripAttributeName
                                        , ca.GetValue(), ProviderAttributeNewValueOrigin.ConnectionString, true);
                                }
                            }
                        }

                        // After a one-time upgrade, the flag is written back as 'N' in the
                        // settings table so that the next start does not repeat it.
                        if (AutoUpgradeOnce)
                        {
                            // The settings table specification supplies the table name and field
                            // list that build the entity field collection for the update.
                            var od = DC8E03CF_GetDcSettingsTableSpecification(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
                            var objectDefinition = od.GetObjectDefinition(owner, executionOptions, true);

                            var entityFieldCollection = CreateEntityFieldCollection
                                (owner, executionOptions, sqlExecutionStep, objectDefinition.TableName
                                , objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep)
                                , CC_METADATA_PRIMARY_KEY_FIELD_NAME);

                            var queryObject = new QueryObject();

                            var parameterList = new ParameterList();
                            // The char value 'N' is the persisted "off" state of the one-time
                            // upgrade flag.
                            parameterList.Add(owner, executionOptions, "auto_upgrade_once_flag", "char", 'N');

                            EnsureColumnsAndAddStringParameter
                                (owner, executionOptions, sqlExecutionStep
                                , backingDatabaseProvider, entityFieldCollection
                                , parameterList, "itgendch770");

                            EnsureColumnsAndAddBoolParameter
                                (owner, executionOptions, sqlExecutionStep
                                , backingDatabaseProvider, entityFieldCollection
                                , parameterList, true);

                            ResultSet resultSet = null;

                            // Item2 of the Update result is the affected row count, which is
                            // checked just below.
                            var rowCount =
                                backingDatabaseProvider
                                    .Update(owner, executionOptions, sqlExecutionStep
                                    , entityFieldCollection
                                    , queryObject
                                    , parameterList
                                    , resultSet
                                    ).Item2;

                            // The settings table must yield exactly one updated row. Zero or
                            // several rows throw, and then AutoUpgradeOnce stays set in memory so
                            // that the next call tries again.
                            if (rowCount != 1)
                            {
                                throw new DraritixSystemException
                                    (owner, executionOptions, "itgendch717", $"Exactly one row should have updated been instead instead of {rowCount:N0}.");
                            }

                            // The settings change is counted in the provider statistics only after
                            // the row count check has passed.
                            IncreaseStatistic(owner, executionOptions, sqlExecutionStep, "count-metadata-settings-change", 1);
                            
                            // The in-memory flag is cleared only after the database update has
                            // succeeded, which keeps memory and the stored setting in step.
                            AutoUpgradeOnce = false;
                        }

                        // This is set last, so any exception thrown earlier leaves the schema
                        // marked uninitialized and the next call runs the locked block again.
                        schemaInitialized = true;
                    }
                }
            }
        }
    }
}
