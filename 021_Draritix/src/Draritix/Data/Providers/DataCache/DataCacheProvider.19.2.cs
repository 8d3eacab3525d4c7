/*
 * Brings the data cache's repository schema in the backing database up to data model version 26,
 * under a lock so that concurrent callers do not run DDL twice. It first decides whether any
 * trigger applies: a forced installation, auto-upgrade settings, a request for initial creation or
 * upgrade, a changed SQL engine version, or ngn not yet being set. It then creates version 1 if
 * asked and applies each numbered EnsureDataModelV step from the installed version up to 26. Every
 * applied step is recorded as a DcEventLog entry in a queue, which is later handed to event
 * registration, view installation and facts DDL. After that it runs any special generators named
 * in ConnectionStringSpecial(), clears the one-time auto-upgrade flag in the control table, and
 * sets ngn so that later calls with no trigger skip the work.
 */
using System;
using System.Collections.Concurrent;
using System.Reflection;

using Draritix.Basics;
using Draritix.Data.Providers;

namespace Draritix.Data.Providers.DataCache;

public partial class DataCacheProvider : GenericServiceDataProvider
{
    #region EnsureSchemaObjectsExist

    /// <summary>
    /// Ensures the schema objects for the data cache exist in the specified database.
    /// </summary>
    /// <param name="owner">Execution state wrapper to abort long-running tasks.</param>
    /// <param name="executionOptions">Options to control the execution of a query, for example for testing.</param>
    /// <param name="sqlExecutionStep">Sql execution step to track progress of SQL queries.</param>
    /// <param name="manager">Provider manager for access to other providers.</param>
    /// <param name="backingDatabaseProvider">Database provider.</param>
    /// <param name="needsInitialCreation">True when the initial data model should be created.</param>
    /// <param name="needsUpgrade">True when an upgrade is needed; overrules <see cref="AllowAutoUpgrade"/>, but not the need for initial creation.</param>
    /// <param name="sqlEngineVersionChanged">True when the version of the SQL engine changed.</param>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    private void EnsureSchemaObjectsExist(
        GlobalState                                                          owner
        , ExecutionOptions                    executionOptions
        , SqlExecutionStep                sqlExecutionStep
        , IProviderManager    manager
        , AnsiSqlProviderBase backingDatabaseProvider
        , bool                needsInitialCreation
        , bool                needsUpgrade
        , Boolean? sqlEngineVersionChanged
    )
    {
        // Writes all trigger inputs to the trace before any decision is made, so the trace shows
        // why a schema pass did or did not run.
        DraritixTrace.WriteLine(owner, executionOptions, $"Check schema objects exist; allow auto-upgrade always: {AllowAutoUpgrade}, allow auto-upgrade once: {AutoUpgradeOnce}, needs initial creation: {needsInitialCreation}, needs upgrade: {needsUpgrade}, SQL engine version changed: {sqlEngineVersionChanged}.", "itgendci011");

        // This is a cheap check done without the lock. The first clause needs at least one reason
        // to touch the schema, and AllowAutoUpgrade counts as one. The second clause lets the pass
        // run only when ngn is still false or an explicit trigger is set. So with only
        // AllowAutoUpgrade true, the pass runs once per instance until ngn becomes true.
        if ((AdServerInstallationForced() || AllowAutoUpgrade || AutoUpgradeOnce || needsInitialCreation || needsUpgrade || (sqlEngineVersionChanged ?? false)) &&
            (AdServerInstallationForced() || AutoUpgradeOnce || !ngn || needsInitialCreation || needsUpgrade || (sqlEngineVersionChanged ?? false)))
        {
            // The lock on ngo makes concurrent callers take turns. The loser of a race
            // re-evaluates the condition inside the lock and sees ngn set by the winner.
            lock (ngo)
            {
                // This repeats the outer check under the lock, without the AllowAutoUpgrade
                // clause. A thread that waited while another thread finished the pass and set ngn
                // to true then falls through without repeating the DDL.
                if (AdServerInstallationForced() ||
                    AutoUpgradeOnce ||
                    !ngn ||
                    needsInitialCreation ||
                    needsUpgrade ||
                    (sqlEngineVersionChanged ?? false))
                {
                    // Each trigger that is set gets its own trace line, so more than one of these
                    // messages can appear for a single pass.
                    if (AdServerInstallationForced())
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, "Forced upgrade from provider attribute value.", "itgendci012");
                    }

                    if (AutoUpgradeOnce)
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, "Forced one-time auto upgrade.", "itgendci013");
                    }

                    if (!ngn)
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

                    if (sqlEngineVersionChanged ?? false)
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, "Version of SQL engine has changed. Ensure that the schema in the backing database is correctly configured. This requires additional DDL privileges on the database.", "itgendci017");
                    }

                    // Captures the initial-creation request once. The V1 call and every later step
                    // receive this same value, so a step can tell a fresh install apart from an
                    // upgrade of an existing repository.
                    var initialDataModelCreated = needsInitialCreation;

                    // On a fresh install, version 1 is created here and the installed version is
                    // set to 1. The loop below then starts at 2. For example, a new repository
                    // runs V1 here and then V2 through V26 in the loop.
                    if (needsInitialCreation)
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, "Create initial repository version.", "itgendci018");

                        EnsureDataModelV1(owner, executionOptions, manager, backingDatabaseProvider, initialDataModelCreated, RegisterCachedEventsWhenCompleted, sqlExecutionStep);

                        DataModelVersionInstalled = 1;
                    }

                    // This runs on every pass through the locked block, after any initial creation
                    // and before the version checks, whether or not an upgrade follows.
                    AddEventSpecificationSpecifications(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

                    // Collects one event entry for the start of the upgrade and one per applied
                    // version. The collected entries are registered together after the loop, and
                    // the queue is also passed to view installation and facts DDL.
                    var upgradeEventLogEntries = new ConcurrentQueue<DcEventLog>();

                    bool upgraded;

                    // A repository newer than version 26 cannot be handled here. The pass stops
                    // with a validation error that reports the installed version and 26, before
                    // any forced version or upgrade step is applied.
                    if (DataModelVersionInstalled > 26)
                    {
                        throw new ValidationException(
                            owner
                            , executionOptions
                            , "itgendch272"
                            , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch272_user_message")
                            , StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch272_hint_par2"), DataModelVersionInstalled, 26)
                        );
                    }

                    // A forced version replaces the installed version only as the starting point
                    // for choosing patches. For example, with version 26 installed and a forced
                    // value of 20, steps V21 through V26 run again.
                    if (ForcedDataModelVersion().HasValue)
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, $"Ignore current repository version model {DataModelVersionInstalled} and use the forced version {ForcedDataModelVersion():N0} to determine what patches to run.", "itgendci019");

                        DataModelVersionInstalled = ForcedDataModelVersion().Value;
                    }

                    // Only a version below 26 enters the upgrade loop. A version equal to 26 takes
                    // the else branch and leaves upgraded false.
                    if (DataModelVersionInstalled < 26)
                    {
                        var upgradeStartEventEntry = new DcEventLog(owner
                        , executionOptions
                        , "itgendch109"
                        , StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch109_user_message_par8")
                            , new object[] { DataModelVersionInstalled, 26, needsInitialCreation, needsUpgrade, sqlEngineVersionChanged, AllowAutoUpgrade, AutoUpgradeOnce, AdServerInstallationForced() })
                        );

                        // The start entry records the source version, the target version 26 and
                        // all trigger flags. It is queued first, so it precedes the per-version
                        // entries.
                        upgradeEventLogEntries.Enqueue(upgradeStartEventEntry);

                        upgraded = true;

                        DraritixTrace.WriteLine(owner, executionOptions, $"Current repository data model version {DataModelVersionInstalled:N0} must be upgraded to version {26:N0}.", "itgendci020");

                        // Applies each version after the installed one, in ascending order, up to
                        // 26. For example, with version 24 installed, the loop runs V25 and then
                        // V26. The installed version advances after each step, so a failure midway
                        // leaves the version at the last completed step.
                        for (int schemaVersionTo = DataModelVersionInstalled + 1; schemaVersionTo <= 26; schemaVersionTo++)
                        {
                            DraritixTrace.WriteLine(owner, executionOptions, $"Run upgrade to version {schemaVersionTo:N0}.", "itgendci021");

                            // Each target version maps to exactly one EnsureDataModelV method, and
                            // all of them receive the same arguments. A new data model version
                            // needs a new case here as well as the bound 26 raised in each check
                            // of this method.
                            switch (schemaVersionTo)
                            {
                                case 1:
                                    EnsureDataModelV1(owner, executionOptions, manager, backingDatabaseProvider, initialDataModelCreated, RegisterCachedEventsWhenCompleted, sqlExecutionStep); break;
                                case 2:
                                    EnsureDataModelV2(owner, executionOptions, manager, backingDatabaseProvider, initialDataModelCreated, RegisterCachedEventsWhenCompleted, sqlExecutionStep); break;
                                case 3:
                                    EnsureDataModelV3(owner, executionOptions, manager, backingDatabaseProvider, initialDataModelCreated, RegisterCachedEventsWhenCompleted, sqlExecutionStep); break;
                                case 4:
                                    EnsureDataModelV4(owner, executionOptions, manager, backingDatabaseProvider, initialDataModelCreated, RegisterCachedEventsWhenCompleted, sqlExecutionStep); break;
                                case 5:
                                    EnsureDataModelV5(owner, executionOptions, manager, backingDatabaseProvider, initialDataModelCreated, RegisterCachedEventsWhenCompleted, sqlExecutionStep); break;
                                case 6:
                                    EnsureDataModelV6(owner, executionOptions, manager, backingDatabaseProvider, initialDataModelCreated, RegisterCachedEventsWhenCompleted, sqlExecutionStep); break;
                                case 7:
                                    EnsureDataModelV7(owner, executionOptions, manager, backingDatabaseProvider, initialDataModelCreated, RegisterCachedEventsWhenCompleted, sqlExecutionStep); break;
                                case 8:
                                    EnsureDataModelV8(owner, executionOptions, manager, backingDatabaseProvider, initialDataModelCreated, RegisterCachedEventsWhenCompleted, sqlExecutionStep); break;
                                case 9:
                                    EnsureDataModelV9(owner, executionOptions, manager, backingDatabaseProvider, initialDataModelCreated, RegisterCachedEventsWhenCompleted, sqlExecutionStep); break;
                                case 10:
                                    EnsureDataModelV10(owner, executionOptions, manager, backingDatabaseProvider, initialDataModelCreated, RegisterCachedEventsWhenCompleted, sqlExecutionStep); break;
                                case 11:
                                    EnsureDataModelV11(owner, executionOptions, manager, backingDatabaseProvider, initialDataModelCreated, RegisterCachedEventsWhenCompleted, sqlExecutionStep); break;
                                case 12:
                                    EnsureDataModelV12(owner, executionOptions, manager, backingDatabaseProvider, initialDataModelCreated, RegisterCachedEventsWhenCompleted, sqlExecutionStep); break;
                                case 13:
                                    EnsureDataModelV13(owner, executionOptions, manager, backingDatabaseProvider, initialDataModelCreated, RegisterCachedEventsWhenCompleted, sqlExecutionStep); break;
                                case 14:
                                    EnsureDataModelV14(owner, executionOptions, manager, backingDatabaseProvider, initialDataModelCreated, RegisterCachedEventsWhenCompleted, sqlExecutionStep); break;
                                case 15:
                                    EnsureDataModelV15(owner, executionOptions, manager, backingDatabaseProvider, initialDataModelCreated, RegisterCachedEventsWhenCompleted, sqlExecutionStep); break;
                                case 16:
                                    EnsureDataModelV16(owner, executionOptions, manager, backingDatabaseProvider, initialDataModelCreated, RegisterCachedEventsWhenCompleted, sqlExecutionStep); break;
                                case 17:
                                    EnsureDataModelV17(owner, executionOptions, manager, backingDatabaseProvider, initialDataModelCreated, RegisterCachedEventsWhenCompleted, sqlExecutionStep); break;
                                case 18:
                                    EnsureDataModelV18(owner, executionOptions, manager, backingDatabaseProvider, initialDataModelCreated, RegisterCachedEventsWhenCompleted, sqlExecutionStep); break;
                                case 19:
                                    EnsureDataModelV19(owner, executionOptions, manager, backingDatabaseProvider, initialDataModelCreated, RegisterCachedEventsWhenCompleted, sqlExecutionStep); break;
                                case 20:
                                    EnsureDataModelV20(owner, executionOptions, manager, backingDatabaseProvider, initialDataModelCreated, RegisterCachedEventsWhenCompleted, sqlExecutionStep); break;
                                case 21:
                                    EnsureDataModelV21(owner, executionOptions, manager, backingDatabaseProvider, initialDataModelCreated, RegisterCachedEventsWhenCompleted, sqlExecutionStep); break;
                                case 22:
                                    EnsureDataModelV22(owner, executionOptions, manager, backingDatabaseProvider, initialDataModelCreated, RegisterCachedEventsWhenCompleted, sqlExecutionStep); break;
                                case 23:
                                    EnsureDataModelV23(owner, executionOptions, manager, backingDatabaseProvider, initialDataModelCreated, RegisterCachedEventsWhenCompleted, sqlExecutionStep); break;
                                case 24:
                                    EnsureDataModelV24(owner, executionOptions, manager, backingDatabaseProvider, initialDataModelCreated, RegisterCachedEventsWhenCompleted, sqlExecutionStep); break;
                                case 25:
                                    EnsureDataModelV25(owner, executionOptions, manager, backingDatabaseProvider, initialDataModelCreated, RegisterCachedEventsWhenCompleted, sqlExecutionStep); break;
                                case 26:
                                    EnsureDataModelV26(owner, executionOptions, manager, backingDatabaseProvider, initialDataModelCreated, RegisterCachedEventsWhenCompleted, sqlExecutionStep); break;
                                // This case is reached only when the target falls outside 1 to 26.
                                // For example, a forced version below zero makes the loop start at
                                // zero or lower, and the step then fails with a system exception
                                // naming the missing path.
                                default:
                                    throw new DraritixSystemException(owner, executionOptions, "itgendch045", $"No upgrade path from repository data model version {schemaVersionTo - 1:N0} to {schemaVersionTo:N0}."
                                    )
;
                            }

                            // The installed version is updated right after its step succeeds. The
                            // invalidation check below and the next iteration both depend on this
                            // current value.
                            DataModelVersionInstalled = schemaVersionTo;

                            // Builds an event entry that records which version was just reached.
                            var upgradeToVersionEventEntry = new DcEventLog(owner
                            , executionOptions
                            , "itgendci242"
                            , StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dci242_user_message_par1"), schemaVersionTo)
                            );

                            // The event context uses the entry's category code as its natural key.
                            var eventContextModelVersionChange = new EventContext
                            {
                              NaturalKey = upgradeToVersionEventEntry.CategoryCode
                            };

                            // Fires the DataCacheEventLogRegistered event immediately for each
                            // version step. The same entry is also queued for the batch
                            // registration done after the loop.
                            Manager.FireEvent(owner, executionOptions, sqlExecutionStep, "itgendch436", EventType.DataCacheEventLogRegistered, eventContextModelVersionChange, upgradeToVersionEventEntry);

                            upgradeEventLogEntries.Enqueue(upgradeToVersionEventEntry);

                            // Intermediate versions invalidate the backing database here. The
                            // final step to 26 is instead invalidated further down, after views
                            // and facts DDL have run.
                            if (DataModelVersionInstalled < 26)
                            {
                                InvalidateBackingDatabase(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, DataModelVersionInstalled);
                            }
                        }

                        // This registers the queued upgrade entries. It requires either a fresh
                        // install or a model at version 4 or higher; after a completed loop the
                        // version is 26, so the queue is registered.
                        if (initialDataModelCreated || DataModelVersionInstalled >= 4)
                        {
                            RegisterEvents(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, upgradeEventLogEntries);
                        }
                    }
                    else
                    {
                        upgraded = false;

                        DraritixTrace.WriteLine(owner, executionOptions, $"Data model version is already at correct version {DataModelVersionInstalled:N0}.", "itgendci022");
                    }

                    // Post-upgrade work runs when the loop ran or when any explicit trigger is
                    // set, even if the version was already 26. It does not run for a pass started
                    // only because ngn was false.
                    if (upgraded ||
                        needsInitialCreation || needsUpgrade || (sqlEngineVersionChanged ?? false) ||
                        AdServerInstallationForced() ||
                        AutoUpgradeOnce)
                    {
                        // Views, facts DDL and the final invalidation are applied only once the
                        // model is at 26. They run in that order, so invalidation comes after the
                        // last DDL change.
                        if (DataModelVersionInstalled == 26)
                        {
                            EnsureViewsInstalled(owner, executionOptions, sqlExecutionStep, upgradeEventLogEntries);

                            ForceFactsDdl(owner, executionOptions, sqlExecutionStep, upgradeEventLogEntries, backingDatabaseProvider);

                            InvalidateBackingDatabase(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, DataModelVersionInstalled);
                        }
                    }

                    // Specials are optional; a null or empty ConnectionStringSpecial() skips this
                    // block. They run on every pass through the locked block, whether or not an
                    // upgrade took place.
                    if (!String.IsNullOrEmpty(ConnectionStringSpecial()))
                    {
                        // The special string is parsed like a connection string. Each attribute
                        // name selects a generator, and each value is passed on as that
                        // generator's input.
                        var specials = ConnectionString.GetConnectionAttributes(owner, executionOptions, ConnectionStringSpecial(), "Upgrade specials");

                        DraritixTrace.WriteLine(owner, executionOptions, $"Execute {specials.Count:N0} specials.", "itgendci023");

                        foreach (ConnectionStringAttribute attr in specials)
                        {
                            var generatorCode = attr.Name;

                            // Attributes with an empty name are skipped rather than passed to
                            // HandleSpecial.
                            if (!String.IsNullOrEmpty(generatorCode))
                            {
                                HandleSpecial(
                                    owner
                                    , executionOptions
                                    , manager
                                    , backingDatabaseProvider
                                    , initialDataModelCreated
                                    , generatorCode
                                    , sqlExecutionStep
                                    , attr.GetValue(), null
                                );
                            }
                        }
                    }

                    // The one-time flag is cleared only after all upgrade steps and specials have
                    // succeeded. An exception earlier in the pass leaves the flag set, so the next
                    // call tries again.
                    if (AutoUpgradeOnce)
                    {
                        // Reset the auto upgrade once switch/flag.
                        //
                        ObjectDefinition autoUpdateObjectDefinition = GetControlTableExtended(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider).
                            GetObjectDefinition(owner, executionOptions, true);

                        EntityFieldCollection entityFields =
                            GetEntityFieldCollection(owner, executionOptions, sqlExecutionStep, autoUpdateObjectDefinition.TableName
                                , autoUpdateObjectDefinition.GetFields(owner, executionOptions, sqlExecutionStep)
                                , CanHandleForeignKeyConstraints());

                        QueryObject query = new QueryObject();

                        ParameterList parameterList = new ParameterList();
                        // Writes 'N' as a char to turn the stored flag off. The calls that follow
                        // add the auto-update and change-set columns to the same parameter list.
                        parameterList.Add(owner, executionOptions, "auto_upgrade_once_flag", "char", 'N');

                        AddAutoUpdateColumns(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, entityFields, parameterList, "itgendch770");

                        AddRepositoryChangeSetColumns(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, entityFields, parameterList, true);

                        var resultSet = (ResultSet) null;
                        // Only Item2 of the result, the affected row count, is used. No result set
                        // is requested.
                        var updatedCount = backingDatabaseProvider.Update(owner, executionOptions, sqlExecutionStep, entityFields, query, parameterList, resultSet).Item2;

                        // The control table update must affect exactly one row. Any other count
                        // throws before the in-memory flag is reset, so AutoUpgradeOnce stays
                        // true.
                        if (updatedCount != 1)
                        {
                            throw new DraritixSystemException(owner, executionOptions, "itgendch717", $"Exactly one row should have updated been instead instead of {updatedCount:N0}.");
                        }

                        // Records a transaction checkpoint for this settings change right after
                        // the update.
                        EnsureTransactionCheckpoint(owner, executionOptions, sqlExecutionStep, "count-metadata-settings-change", 1);

                        // Resets the in-memory flag to match the stored 'N'. Without this, later
                        // calls in this process would keep treating the one-time upgrade as
                        // pending.
                        AutoUpgradeOnce = false;
                    }

                    // Marks the pass as done; this is the last step of the locked block. Once ngn
                    // is true, later calls skip the block unless an explicit trigger such as a
                    // forced installation, AutoUpgradeOnce, a creation or upgrade request, or an
                    // engine version change is present.
                    ngn = true;
                }
            }
        }
    }

    #endregion
}
