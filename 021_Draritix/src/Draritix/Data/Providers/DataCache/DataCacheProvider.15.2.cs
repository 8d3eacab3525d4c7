/*
 * Changes settings of the data cache's backing database. Each setter assigns an in-memory property
 * and, when persistent is true, writes the same value into one row addressed by GetSettingsId().
 * Every public method opens the backing database first. The setters other than the data model
 * version and auto-upgrade ones also check a license flag beforehand and throw before touching any
 * state. In the persistent branch a single named parameter goes into a ParameterList, which then
 * passes through EntityUpdate, EntityMatchDataTable and providerLocal.Update in that order.
 * Exactly one changed row is required; after that a change counter and a DcEventLog entry go to
 * PerformanceLog.
 */
using System;
using Draritix.Basics;
using Draritix.Data.Interfaces;
using Draritix.Data.Providers.Event.Dtos.DataCache;

namespace Draritix.Data.Providers.DataCache
{
    /// <summary>
    /// Provides a data cache for Draritix. Data stored in this backing database is also used for metadata functionality.
    /// </summary>
    public partial class DataCacheProvider : GenericServiceDataProvider
    {
        /// <summary>
        /// Change the setting for seconds retention of forwarded incoming messages in the database.
        /// </summary>
        public void ChangeSettingsSecondsRetentionForwardedIncomingMessagesInDatabase(
            GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
            int? seconds, bool persistent
        )
        {
            // The license flag is tested before the database is opened or the property is
            // assigned, so a refused call leaves both the in-memory value and the stored row as
            // they were.
            if (!SoftLicenseValidation.AllowProviderObtaRelCache)
            {
                // The translated user message is formatted with ProviderName through FormatSafe,
                // while the hint is passed as translated.
                throw new DraritixLicenseException(
                    owner, executionOptions, "itgenlic512",
                    StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(
                        owner, executionOptions, "fenladex_sql_lic512_user_message_par1"),
                        ProviderName),
                    Helpers.Translations.GetTranslationOfKey(
                        owner, executionOptions, "fenladex_sql_lic512_hint")
                );
            }

            // Opening happens before the persistent test, so even a memory-only change needs a
            // backing database that can be opened; if opening throws, the property below is never
            // assigned.
            EnsureBackingDatabaseOpened(
                owner, executionOptions, sqlExecutionStep,
                true, true);
            
            // The property is assigned before any database work. With persistent false this
            // assignment is the whole effect. If the update below throws, the property keeps the
            // new value.
            SettingsSecondsRetentionForwardedIncomingMessages = seconds;

            // The provider is fetched on every call but used only inside the persistent branch.
            var providerLocal = GetBackingDatabaseProvider(
                owner, executionOptions, sqlExecutionStep);

            if (persistent)
            {
                // The entity metadata is loaded with autoLoad true; its TableName and field list
                // shape the entity collection built next.
                var entityMetadata = EntityMetadataFor(
                        owner, executionOptions, sqlExecutionStep,
                        providerLocal).GetObjectDefinition(
                    owner, executionOptions,
                    autoLoad: true);

                // GetSettingsId() names the row to change; every setter in this class passes the
                // same id, so they all address one row per entity.
                var myEntity = EntityFieldCollectionFor(
                    owner, executionOptions, sqlExecutionStep, entityMetadata.TableName,
                    entityMetadata.GetFields(
                        owner, executionOptions, sqlExecutionStep),
                    GetSettingsId());

                // The criteria object is created empty and nothing is added to it before it
                // reaches providerLocal.Update.
                var criteriaUpdate = new QueryObject();

                // The list receives exactly one entry below, the column this setter owns.
                var parametersUpdate = new ParameterList();

                // The value is read from the property just assigned, which equals seconds at this
                // point; the declared DbType text is int64 although the argument is an int?.
                parametersUpdate.Add(
                    owner, executionOptions,
                    "sec_retention_fwd_ime",
                    /* DbType */
                    "int64",
                    SettingsSecondsRetentionForwardedIncomingMessages,
                    /* sourceQueryPartId */
                    null,
                    /* sourceIsDefaultValueForSql */
                    false,
                    /* specialProcessingForStringBeforeSetValue */
                    false);

                // The same entity and parameter list flow into EntityUpdate, then
                // EntityMatchDataTable, then providerLocal.Update; the code argument here tags
                // this setter's EntityUpdate call.
                EntityUpdate(owner, executionOptions, sqlExecutionStep, providerLocal,
                    myEntity, parametersUpdate,
                    "itgendch761");

                // The trailing argument, annotated as select, is true in every setter of this
                // class.
                EntityMatchDataTable(
                    owner, executionOptions, sqlExecutionStep, providerLocal, myEntity, parametersUpdate, /* select */
                    true);

                // The cast only gives the var its ResultSet type; the value handed to Update is
                // null.
                var resultSet = (ResultSet)null;

                // The second item of the returned tuple is the row count tested just below.
                var updateCount = providerLocal.Update(owner, executionOptions, sqlExecutionStep,
                    myEntity, criteriaUpdate, parametersUpdate, resultSet);

                // Anything but one is rejected: 0 means no row changed and 2 or more means several
                // did. Either way the in-memory value assigned earlier stays as set.
                if (updateCount.Item2 != 1)
                {
                    // The count is formatted with N0, so a count of 1500 shows with a group
                    // separator, such as 1,500 under an English culture.
                    throw new DraritixSystemException(
                        owner, executionOptions,
                        "itgendch707",
                        $"Exactly one row should have updated been instead instead of {updateCount.Item2:N0}.");
                }

                /*
                 * Notify about change.
                 */
                PerformanceLog(
                    owner, executionOptions,
                    sqlExecutionStep,
                    "count-metadata-settings-change",
                    1);
                // Monitoring holds the interpolated seconds argument: 3600 becomes "3600" and a
                // null argument becomes an empty string. executionStart takes the current UTC
                // time.
                var dataCacheLog = new DcEventLog(
                    owner,
                    executionOptions,
                    "itgendch300",
                    Helpers.Translations.GetTranslationOfKey(
                        owner, executionOptions,
                        "fenladex_sql_dch300_user_message"),
                    executionStart: DateTime.UtcNow,
                    monitoring: $"{seconds}"
                );

                // This entry is written only after the row-count check has passed, so a failed
                // update produces neither the counter nor the event entry.
                PerformanceLog(
                    owner, executionOptions,
                    sqlExecutionStep,
                    dataCacheLog,
                    append: false
                );
            }
        }
        
        /// <summary>
        /// Change the setting for seconds of metadata is considered droppable by overall logical views.
        /// </summary>
        public void ChangeSettingsSecondsMetadataIsDroppableInDatabase(
            GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
            decimal? seconds, bool persistent
        )
        {
            // The same license flag as the retention setter, checked before any state changes.
            if (!SoftLicenseValidation.AllowProviderObtaRelCache)
            {
                throw new DraritixLicenseException(
                    owner, executionOptions, "itgenlic472",
                    StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(
                            owner, executionOptions, "fenladex_sql_lic472_user_message_par1"),
                        ProviderName),
                    Helpers.Translations.GetTranslationOfKey(
                        owner, executionOptions, "fenladex_sql_lic472_hint")
                );
            }

            // The backing database is opened even when persistent is false, the same as in every
            // setter here.
            EnsureBackingDatabaseOpened(
                owner, executionOptions, sqlExecutionStep,
                true, true);
            
            // The in-memory value changes first; a non-persistent call ends after the provider is
            // fetched.
            SettingsSecondsMetadataIsDroppable = seconds;

            // The provider is unused unless persistent is true.
            var providerLocal = GetBackingDatabaseProvider(
                owner, executionOptions, sqlExecutionStep);

            if (persistent)
            {
                // The same settings entity metadata is used as in the retention setter, so both
                // values live in the same row.
                var entityMetadata = EntityMetadataFor(
                        owner, executionOptions, sqlExecutionStep,
                        providerLocal).GetObjectDefinition(
                    owner, executionOptions,
                    autoLoad: true);

                var myEntity = EntityFieldCollectionFor(
                    owner, executionOptions, sqlExecutionStep, entityMetadata.TableName,
                    entityMetadata.GetFields(
                        owner, executionOptions, sqlExecutionStep),
                    GetSettingsId());

                var criteriaUpdate = new QueryObject();

                var parametersUpdate = new ParameterList();

                // The DbType text is decimal to match the decimal? argument, unlike the int64
                // retention value.
                parametersUpdate.Add(
                    owner, executionOptions,
                    "sec_metadata_is_droppable",
                    /* DbType */
                    "decimal",
                    SettingsSecondsMetadataIsDroppable,
                    /* sourceQueryPartId */
                    null,
                    /* sourceIsDefaultValueForSql */
                    false,
                    /* specialProcessingForStringBeforeSetValue */
                    false);

                // The same three-step sequence of EntityUpdate, EntityMatchDataTable and Update
                // follows, with this setter's own code for EntityUpdate.
                EntityUpdate(owner, executionOptions, sqlExecutionStep, providerLocal,
                    myEntity, parametersUpdate,
                    "itgendch762");

                EntityMatchDataTable(
                    owner, executionOptions, sqlExecutionStep, providerLocal, myEntity, parametersUpdate, /* select */
                    true);

                var resultSet = (ResultSet)null;

                var updateCount = providerLocal.Update(owner, executionOptions, sqlExecutionStep,
                    myEntity, criteriaUpdate, parametersUpdate, resultSet);

                // A count other than one throws with code itgendch708, which tells this failure
                // apart from the retention setter's itgendch707.
                if (updateCount.Item2 != 1)
                {
                    throw new DraritixSystemException(
                        owner, executionOptions,
                        "itgendch708",
                        $"Exactly one row should have updated been instead instead of {updateCount.Item2:N0}.");
                }

                /*
                 * Notify about change.
                 */
                PerformanceLog(
                    owner, executionOptions,
                    sqlExecutionStep,
                    "count-metadata-settings-change",
                    1);
                // Interpolating a decimal uses the current culture, so 1.25 may show in monitoring
                // as "1,25"; null yields an empty string.
                var dataCacheLog = new DcEventLog(
                    owner,
                    executionOptions,
                    "itgendch133",
                    Helpers.Translations.GetTranslationOfKey(
                        owner, executionOptions,
                        "fenladex_sql_dch133_user_message"),
                    executionStart: DateTime.UtcNow,
                    monitoring: $"{seconds}"
                );

                // The event entry is written only on the successful persistent path.
                PerformanceLog(
                    owner, executionOptions,
                    sqlExecutionStep,
                    dataCacheLog,
                    append: false
                );
            }
        }


        /// <summary>
        /// Change the access token setting.
        /// </summary>
        public void ChangeSettingsTokenInDatabase(
            GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
            string token, bool persistent
        )
        {
            // Token changes are gated by a different license flag from the seconds settings, and
            // the message key is translated without a provider name.
            if (!SoftLicenseValidation.AllowDraritixSqlDCTrickleLoader)
            {
                throw new DraritixLicenseException(
                    owner, executionOptions, "itgenlic440",
                    Helpers.Translations.GetTranslationOfKey(
                        owner, executionOptions, "fenladex_sql_lic440_user_message"),
                    Helpers.Translations.GetTranslationOfKey(
                        owner, executionOptions, "fenladex_sql_lic440_hint")
                );
            }

            // The database is opened before Token is assigned, so an opening failure leaves the
            // old token in place.
            EnsureBackingDatabaseOpened(
                owner, executionOptions, sqlExecutionStep,
                true, true);

            // The token is stored in memory before persistence, in the same order as the other
            // setters.
            Token = token;

            var providerLocal = GetBackingDatabaseProvider(
                owner, executionOptions, sqlExecutionStep);

            if (persistent)
            {
                var entityMetadata = EntityMetadataFor(
                        owner, executionOptions, sqlExecutionStep,
                        providerLocal).GetObjectDefinition(
                    owner, executionOptions,
                    autoLoad: true);

                // The token goes into the same settings row as the other settings, selected by
                // GetSettingsId().
                var myEntity = EntityFieldCollectionFor(
                    owner, executionOptions, sqlExecutionStep, entityMetadata.TableName,
                    entityMetadata.GetFields(
                        owner, executionOptions, sqlExecutionStep),
                    GetSettingsId());

                var criteriaUpdate = new QueryObject();

                var parametersUpdate = new ParameterList();

                // This is the only parameter in the class added with
                // specialProcessingForStringBeforeSetValue true; the view-name strings pass false.
                parametersUpdate.Add(
                    owner, executionOptions,
                    "token",
                    /* DbType */
                    "string",
                    Token,
                    /* sourceQueryPartId */
                    null,
                    /* sourceIsDefaultValueForSql */
                    false,
                    /* specialProcessingForStringBeforeSetValue */
                    true);

                // The EntityUpdate code itgendch763 belongs to the token path.
                EntityUpdate(owner, executionOptions, sqlExecutionStep, providerLocal,
                    myEntity, parametersUpdate,
                    "itgendch763");

                EntityMatchDataTable(
                    owner, executionOptions, sqlExecutionStep, providerLocal, myEntity, parametersUpdate, /* select */
                    true);

                var resultSet = (ResultSet)null;

                var updateCount = providerLocal.Update(owner, executionOptions, sqlExecutionStep,
                    myEntity, criteriaUpdate, parametersUpdate, resultSet);

                // A count other than one throws itgendch709 after Token has already been replaced
                // in memory.
                if (updateCount.Item2 != 1)
                {
                    throw new DraritixSystemException(
                        owner, executionOptions,
                        "itgendch709",
                        $"Exactly one row should have updated been instead instead of {updateCount.Item2:N0}.");
                }

                /*
                 * Notify about change.
                 */
                PerformanceLog(
                    owner, executionOptions,
                    sqlExecutionStep,
                    "count-metadata-settings-change",
                    1);
                // No start time or monitoring text is given; the five trailing arguments are null.
                // As a result the token value itself does not reach the event entry, unlike the
                // seconds values.
                var dataCacheLog = new DcEventLog(
                    owner,
                    executionOptions,
                    "itgendch064",
                    Helpers.Translations.GetTranslationOfKey(
                        owner, executionOptions,
                        "fenladex_sql_dch064_user_message"),
                    null,
                    null,
                    null,
                    null,
                    null
                );

                // The event entry is written only after a successful single-row update.
                PerformanceLog(
                    owner, executionOptions,
                    sqlExecutionStep,
                    dataCacheLog,
                    append: false
                );
            }
        }

        /// <summary>
        /// Change the setting for prefix for overall views.
        /// </summary>
        public void ChangeSettingsOverallViewNamePrefixInDatabase(
            GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
            string val, bool persistent
        )
        {
            // The four view-name setters share this license flag, each with its own license code
            // and translation keys.
            if (!SoftLicenseValidation.AllowDraritixSqlDCLogicalView)
            {
                throw new DraritixLicenseException(
                    owner, executionOptions, "itgenlic445",
                    Helpers.Translations.GetTranslationOfKey(
                        owner, executionOptions, "fenladex_sql_lic445_user_message"),
                    Helpers.Translations.GetTranslationOfKey(
                        owner, executionOptions, "fenladex_sql_lic445_hint")
                );
            }

            // The database must open even for a non-persistent change.
            EnsureBackingDatabaseOpened(
                owner, executionOptions, sqlExecutionStep,
                true, true);

            // The value is assigned as given; a null or empty prefix is not rejected here.
            DefaultLogicalViewOverallViewNamePrefix = val;

            var providerLocal = GetBackingDatabaseProvider(
                owner, executionOptions, sqlExecutionStep);

            if (persistent)
            {
                // The view-name setters use the same settings entity metadata as the seconds and
                // token setters.
                var entityMetadata = EntityMetadataFor(
                        owner, executionOptions, sqlExecutionStep,
                        providerLocal).GetObjectDefinition(
                    owner, executionOptions,
                    autoLoad: true);

                var myEntity = EntityFieldCollectionFor(
                    owner, executionOptions, sqlExecutionStep, entityMetadata.TableName,
                    entityMetadata.GetFields(
                        owner, executionOptions, sqlExecutionStep),
                    GetSettingsId());

                var criteriaUpdate = new QueryObject();

                var parametersUpdate = new ParameterList();

                // The prefix string is added with special string processing off, in contrast to
                // the token.
                parametersUpdate.Add(
                    owner, executionOptions,
                    "lv_overall_view_name_prefix",
                    /* DbType */
                    "string",
                    DefaultLogicalViewOverallViewNamePrefix,
                    /* sourceQueryPartId */
                    null,
                    /* sourceIsDefaultValueForSql */
                    false,
                    /* specialProcessingForStringBeforeSetValue */
                    false);

                // The EntityUpdate code itgendch764 marks this setter's call.
                EntityUpdate(owner, executionOptions, sqlExecutionStep, providerLocal,
                    myEntity, parametersUpdate,
                    "itgendch764");

                EntityMatchDataTable(
                    owner, executionOptions, sqlExecutionStep, providerLocal, myEntity, parametersUpdate, /* select */
                    true);

                var resultSet = (ResultSet)null;

                var updateCount = providerLocal.Update(owner, executionOptions, sqlExecutionStep,
                    myEntity, criteriaUpdate, parametersUpdate, resultSet);

                // A row-count failure here throws itgendch710; the in-memory prefix stays changed.
                if (updateCount.Item2 != 1)
                {
                    throw new DraritixSystemException(
                        owner, executionOptions,
                        "itgendch710",
                        $"Exactly one row should have updated been instead instead of {updateCount.Item2:N0}.");
                }

                /*
                 * Notify about change.
                 */
                PerformanceLog(
                    owner, executionOptions,
                    sqlExecutionStep,
                    "count-metadata-settings-change",
                    1);
                // The five trailing nulls leave the optional log fields empty, the same as the
                // token entry.
                var dataCacheLog = new DcEventLog(
                    owner,
                    executionOptions,
                    "itgendch087",
                    Helpers.Translations.GetTranslationOfKey(
                        owner, executionOptions,
                        "fenladex_sql_dch087_user_message"), null, null, null, null, null
                );

                // The event entry is written only on the successful persistent path.
                PerformanceLog(
                    owner, executionOptions,
                    sqlExecutionStep,
                    dataCacheLog,
                    append: false
                );
            }
        }

        /// <summary>
        /// Change the setting for postfix for overall views.
        /// </summary>
        public void ChangeSettingsOverallViewNamePostfixInDatabase(
            GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
            string val, bool persistent
        )
        {
            // The same license flag as the overall prefix setter; only the codes and translation
            // keys differ.
            if (!SoftLicenseValidation.AllowDraritixSqlDCLogicalView)
            {
                throw new DraritixLicenseException(
                    owner, executionOptions, "itgenlic446",
                    Helpers.Translations.GetTranslationOfKey(
                        owner, executionOptions, "fenladex_sql_lic446_user_message"),
                    Helpers.Translations.GetTranslationOfKey(
                        owner, executionOptions, "fenladex_sql_lic446_hint")
                );
            }

            // Opening precedes the property assignment, as in the other setters.
            EnsureBackingDatabaseOpened(
                owner, executionOptions, sqlExecutionStep,
                true, true);

            // The value is assigned without validation before the persistent test.
            DefaultLogicalViewOverallViewNamePostfix = val;

            var providerLocal = GetBackingDatabaseProvider(
                owner, executionOptions, sqlExecutionStep);

            if (persistent)
            {
                var entityMetadata = EntityMetadataFor(
                        owner, executionOptions, sqlExecutionStep,
                        providerLocal).GetObjectDefinition(
                    owner, executionOptions,
                    autoLoad: true);

                // The postfix is written to the same settings row as the prefix.
                var myEntity = EntityFieldCollectionFor(
                    owner, executionOptions, sqlExecutionStep, entityMetadata.TableName,
                    entityMetadata.GetFields(
                        owner, executionOptions, sqlExecutionStep),
                    GetSettingsId());

                var criteriaUpdate = new QueryObject();

                var parametersUpdate = new ParameterList();

                // The value comes from the property just assigned and is added with special string
                // processing off.
                parametersUpdate.Add(
                    owner, executionOptions,
                    "lv_overall_view_name_postfix",
                    /* DbType */
                    "string",
                    DefaultLogicalViewOverallViewNamePostfix,
                    /* sourceQueryPartId */
                    null,
                    /* sourceIsDefaultValueForSql */
                    false,
                    /* specialProcessingForStringBeforeSetValue */
                    false);

                // The EntityUpdate code itgendch765 marks this setter's call.
                EntityUpdate(owner, executionOptions, sqlExecutionStep, providerLocal,
                    myEntity, parametersUpdate,
                    "itgendch765");

                EntityMatchDataTable(
                    owner, executionOptions, sqlExecutionStep, providerLocal, myEntity, parametersUpdate, /* select */
                    true);

                var resultSet = (ResultSet)null;

                var updateCount = providerLocal.Update(owner, executionOptions, sqlExecutionStep,
                    myEntity, criteriaUpdate, parametersUpdate, resultSet);

                // A count other than one throws itgendch711.
                if (updateCount.Item2 != 1)
                {
                    throw new DraritixSystemException(
                        owner, executionOptions,
                        "itgendch711",
                        $"Exactly one row should have updated been instead instead of {updateCount.Item2:N0}.");
                }

                /*
                 * Notify about change.
                 */
                PerformanceLog(
                    owner, executionOptions,
                    sqlExecutionStep,
                    "count-metadata-settings-change",
                    1);
                // The five trailing nulls mean neither a start time nor monitoring text is
                // recorded.
                var dataCacheLog = new DcEventLog(
                    owner,
                    executionOptions,
                    "itgendch086",
                    Helpers.Translations.GetTranslationOfKey(
                        owner, executionOptions,
                        "fenladex_sql_dch086_user_message"), null, null, null, null, null
                );

                // The event entry is written only after the update succeeded.
                PerformanceLog(
                    owner, executionOptions,
                    sqlExecutionStep,
                    dataCacheLog,
                    append: false
                );
            }
        }

        /// <summary>
        /// Change the setting for prefix for partition views.
        /// </summary>
        public void ChangeSettingsPartitionViewNamePrefixInDatabase(
            GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
            string val, bool persistent
        )
        {
            // The partition-view setters use the same logical-view license flag as the
            // overall-view ones.
            if (!SoftLicenseValidation.AllowDraritixSqlDCLogicalView)
            {
                throw new DraritixLicenseException(
                    owner, executionOptions, "itgenlic447",
                    Helpers.Translations.GetTranslationOfKey(
                        owner, executionOptions, "fenladex_sql_lic447_user_message"),
                    Helpers.Translations.GetTranslationOfKey(
                        owner, executionOptions, "fenladex_sql_lic447_hint")
                );
            }

            // The database is opened for both persistent and non-persistent calls.
            EnsureBackingDatabaseOpened(
                owner, executionOptions, sqlExecutionStep,
                true, true);

            // The value is assigned before persistence and not validated here.
            DefaultLogicalViewPartitionViewNamePrefix = val;

            var providerLocal = GetBackingDatabaseProvider(
                owner, executionOptions, sqlExecutionStep);

            if (persistent)
            {
                var entityMetadata = EntityMetadataFor(
                        owner, executionOptions, sqlExecutionStep,
                        providerLocal).GetObjectDefinition(
                    owner, executionOptions,
                    autoLoad: true);

                // The settings row is again selected by GetSettingsId().
                var myEntity = EntityFieldCollectionFor(
                    owner, executionOptions, sqlExecutionStep, entityMetadata.TableName,
                    entityMetadata.GetFields(
                        owner, executionOptions, sqlExecutionStep),
                    GetSettingsId());

                var criteriaUpdate = new QueryObject();

                var parametersUpdate = new ParameterList();

                // The column lv_ptn_view_name_prefix receives the property value as a string,
                // without special processing.
                parametersUpdate.Add(
                    owner, executionOptions,
                    "lv_ptn_view_name_prefix",
                    /* DbType */
                    "string",
                    DefaultLogicalViewPartitionViewNamePrefix,
                    /* sourceQueryPartId */
                    null,
                    /* sourceIsDefaultValueForSql */
                    false,
                    /* specialProcessingForStringBeforeSetValue */
                    false);

                // The EntityUpdate code itgendch766 marks this setter's call.
                EntityUpdate(owner, executionOptions, sqlExecutionStep, providerLocal,
                    myEntity, parametersUpdate,
                    "itgendch766");

                EntityMatchDataTable(
                    owner, executionOptions, sqlExecutionStep, providerLocal, myEntity, parametersUpdate, /* select */
                    true);

                var resultSet = (ResultSet)null;

                var updateCount = providerLocal.Update(owner, executionOptions, sqlExecutionStep,
                    myEntity, criteriaUpdate, parametersUpdate, resultSet);

                // A row-count failure throws itgendch712, leaving the in-memory prefix changed.
                if (updateCount.Item2 != 1)
                {
                    throw new DraritixSystemException(
                        owner, executionOptions,
                        "itgendch712",
                        $"Exactly one row should have updated been instead instead of {updateCount.Item2:N0}.");
                }

                /*
                 * Notify about change.
                 */
                PerformanceLog(
                    owner, executionOptions,
                    sqlExecutionStep,
                    "count-metadata-settings-change",
                    1);
                // The entry carries code and translated message only; the five trailing arguments
                // are null.
                var dataCacheLog = new DcEventLog(
                    owner,
                    executionOptions,
                    "itgendch088",
                    Helpers.Translations.GetTranslationOfKey(
                        owner, executionOptions,
                        "fenladex_sql_dch088_user_message"), null, null, null, null, null
                );

                // The event entry is written only on success.
                PerformanceLog(
                    owner, executionOptions,
                    sqlExecutionStep,
                    dataCacheLog,
                    append: false
                );
            }
        }
        
        /// <summary>
        /// Change the setting for postfix for partition views.
        /// </summary>
        public void ChangeSettingsPartitionViewNamePostfixInDatabase(
            GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
            string val, bool persistent
        )
        {
            // The last of the four view-name setters gated by the logical-view license flag.
            if (!SoftLicenseValidation.AllowDraritixSqlDCLogicalView)
            {
                throw new DraritixLicenseException(
                    owner, executionOptions, "itgenlic448",
                    Helpers.Translations.GetTranslationOfKey(
                        owner, executionOptions, "fenladex_sql_lic448_user_message"),
                    Helpers.Translations.GetTranslationOfKey(
                        owner, executionOptions, "fenladex_sql_lic448_hint")
                );
            }

            // Opening precedes assignment, as elsewhere.
            EnsureBackingDatabaseOpened(
                owner, executionOptions, sqlExecutionStep,
                true, true);

            // The postfix is kept in memory regardless of persistent.
            DefaultLogicalViewPartitionViewNamePostfix = val;

            var providerLocal = GetBackingDatabaseProvider(
                owner, executionOptions, sqlExecutionStep);

            if (persistent)
            {
                var entityMetadata = EntityMetadataFor(
                        owner, executionOptions, sqlExecutionStep,
                        providerLocal).GetObjectDefinition(
                    owner, executionOptions,
                    autoLoad: true);

                // The same settings entity and row id are used as for the partition prefix.
                var myEntity = EntityFieldCollectionFor(
                    owner, executionOptions, sqlExecutionStep, entityMetadata.TableName,
                    entityMetadata.GetFields(
                        owner, executionOptions, sqlExecutionStep),
                    GetSettingsId());

                var criteriaUpdate = new QueryObject();

                var parametersUpdate = new ParameterList();

                // The column lv_ptn_view_name_postfix gets the property value with special string
                // processing off.
                parametersUpdate.Add(
                    owner, executionOptions,
                    "lv_ptn_view_name_postfix",
                    /* DbType */
                    "string",
                    DefaultLogicalViewPartitionViewNamePostfix,
                    /* sourceQueryPartId */
                    null,
                    /* sourceIsDefaultValueForSql */
                    false,
                    /* specialProcessingForStringBeforeSetValue */
                    false);

                // EntityUpdate receives code itgendch767 on this path.
                EntityUpdate(owner, executionOptions, sqlExecutionStep, providerLocal,
                    myEntity, parametersUpdate,
                    "itgendch767");

                EntityMatchDataTable(
                    owner, executionOptions, sqlExecutionStep, providerLocal, myEntity, parametersUpdate, /* select */
                    true);

                var resultSet = (ResultSet)null;

                var updateCount = providerLocal.Update(owner, executionOptions, sqlExecutionStep,
                    myEntity, criteriaUpdate, parametersUpdate, resultSet);

                // Any count other than one throws itgendch713.
                if (updateCount.Item2 != 1)
                {
                    throw new DraritixSystemException(
                        owner, executionOptions,
                        "itgendch713",
                        $"Exactly one row should have updated been instead instead of {updateCount.Item2:N0}.");
                }

                /*
                 * Notify about change.
                 */
                PerformanceLog(
                    owner, executionOptions,
                    sqlExecutionStep,
                    "count-metadata-settings-change",
                    1);
                // Only code and message are passed here, where the other view-name setters pass
                // five explicit nulls.
                var dataCacheLog = new DcEventLog(
                    owner,
                    executionOptions,
                    "itgendch089",
                    Helpers.Translations.GetTranslationOfKey(
                        owner, executionOptions,
                        "fenladex_sql_dch089_user_message")
                );

                // The event entry is written only after a successful single-row update.
                PerformanceLog(
                    owner, executionOptions,
                    sqlExecutionStep,
                    dataCacheLog,
                    append: false
                );
            }
        }
        
        /// <summary>
        /// Change the setting about the data model version.
        /// </summary>
        public void ChangeVersionsDataModelVersion(
            GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
            int? dataModelVersion, bool persistent
        )
        {
            // No license flag is checked on this path; the database is opened first and the work
            // is delegated to the private method below.
            EnsureBackingDatabaseOpened(
                owner, executionOptions, sqlExecutionStep,
                true, true);

            /*
             * Do not check data model version, as this we want to fix.
             */
            
            ChangeVersionsDataModelVersionConfiguration(
                owner, executionOptions, 
                sqlExecutionStep,
                dataModelVersion, persistent
            );
        }

        /// <summary>
        /// Turns the requested version into a value of at least 1 and stores it in
        /// DataModelVersionInstalled. When persistent is true it also writes the value through the
        /// versions entity instead of the settings entity.
        /// </summary>
        private void ChangeVersionsDataModelVersionConfiguration(
            GlobalState owner, ExecutionOptions executionOptions, 
            SqlExecutionStep sqlExecutionStep,
            int ? dataModelVersion, bool persistent
        )
        {
            // The null test is needed because the lifted comparison null < 1 is false, so without
            // it null would reach .Value and throw. For example, null, 0 and -3 all become 1,
            // while 4 stays 4.
            if (dataModelVersion == null || dataModelVersion < 1)
            {
                dataModelVersion = 1;
            }

            // The assignment happens before persistence, so a failed update still leaves the
            // normalized version in memory.
            DataModelVersionInstalled = dataModelVersion.Value;

            // The provider is fetched on every call and used only when persistent is true.
            var providerLocal = GetBackingDatabaseProvider(
                owner, executionOptions, sqlExecutionStep);

            if (persistent)
            {
                // VersionsEntityMetadataFor replaces EntityMetadataFor here, so the table name and
                // fields come from the versions entity while the row id is still GetSettingsId().
                var entityMetadata = VersionsEntityMetadataFor(
                        owner, executionOptions, sqlExecutionStep,
                        providerLocal)
                    .GetObjectDefinition(
                        owner, executionOptions,
                        autoLoad: true);

                var myEntity = EntityFieldCollectionFor(
                    owner, executionOptions, sqlExecutionStep, entityMetadata.TableName,
                    entityMetadata.GetFields(
                        owner, executionOptions, sqlExecutionStep),
                    GetSettingsId());

                // The criteria object stays empty, as in the settings setters.
                var criteriaUpdate = new QueryObject();

                var parametersUpdate = new ParameterList();

                // The normalized dataModelVersion is passed with DbType int32, so the stored value
                // is never below 1.
                parametersUpdate.Add(
                    owner, executionOptions,
                    "data_model_version",
                    /* DbType */
                    "int32",
                    dataModelVersion,
                    /* sourceQueryPartId */
                    null,
                    /* sourceIsDefaultValueForSql */
                    false,
                    /* specialProcessingForStringBeforeSetValue */
                    false);

                // The same three calls follow in the same order as for the settings entity.
                EntityUpdate(owner, executionOptions, sqlExecutionStep, providerLocal,
                    myEntity, parametersUpdate,
                    "itgendch767");

                EntityMatchDataTable(
                    owner, executionOptions, sqlExecutionStep, providerLocal, myEntity, parametersUpdate, /* select */
                    true);

                var resultSet = (ResultSet)null;

                var updateCount = providerLocal.Update(owner, executionOptions, sqlExecutionStep,
                    myEntity, criteriaUpdate, parametersUpdate, resultSet);

                // Exactly one versions row must change, otherwise itgendch714 is thrown.
                if (updateCount.Item2 != 1)
                {
                    throw new DraritixSystemException(
                        owner, executionOptions,
                        "itgendch714",
                        $"Exactly one row should have updated been instead instead of {updateCount.Item2:N0}.");
                }

                /*
                 * Notify about change.
                 */
                PerformanceLog(
                    owner, executionOptions,
                    sqlExecutionStep,
                    "count-metadata-versions-change",
                    1);
                // The translated message is formatted with the version number, and the same number
                // goes to monitoring; version 3 gives "3".
                var dataCacheLog = new DcEventLog(
                    owner,
                    executionOptions,
                    "itgendch081",
                    StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(
                            owner, executionOptions,
                            "fenladex_sql_dch081_user_message_par1"),
                        dataModelVersion),
                    executionStart: DateTime.UtcNow,
                    monitoring: $"{dataModelVersion}"
                );

                // The event entry is written after the counter, which uses the versions-change
                // name instead of settings-change.
                PerformanceLog(
                    owner, executionOptions,
                    sqlExecutionStep,
                    dataCacheLog,
                    append: false
                );
            }
        }

        /// <summary>
        /// Change the setting auto upgrade once.
        /// </summary>
        public void ChangeSettingsAllowAutoUpgradeOnce(
            GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
            bool persistent
        )
        {
            // No license check applies, and there is no argument for the flag value; this entry
            // point can only turn the one-time auto-upgrade on.
            EnsureBackingDatabaseOpened(
                owner, executionOptions, sqlExecutionStep,
                true, true);

            ChangeSettingsAllowAutoUpgradeOnceConfiguration(
                owner, executionOptions, sqlExecutionStep,
                persistent);
        }

        /// <summary>
        /// Sets AutoUpgradeOnce to true and, when persistent is true, writes 'Y' into
        /// auto_upgrade_once_flag of the settings row; this method never writes any other value.
        /// </summary>
        private void ChangeSettingsAllowAutoUpgradeOnceConfiguration(
            GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
            bool persistent
        )
        {
            // The trace line is written before the flag changes, whether or not persistent is set.
            DraritixTrace.WriteLine(owner, executionOptions,
                "Enable auto-upgrade repository once.",
                "itgendch993"
            );
            
            // The flag is set in memory before any database work, so it stays true if the update
            // below throws.
            AutoUpgradeOnce = true;

            // The provider is used only in the persistent branch.
            var providerLocal = GetBackingDatabaseProvider(
                owner, executionOptions, sqlExecutionStep);

            if (persistent)
            {
                var entityMetadata = EntityMetadataFor(
                        owner, executionOptions, sqlExecutionStep,
                        providerLocal).GetObjectDefinition(
                    owner, executionOptions,
                    autoLoad: true);

                // The flag is written to the same settings row as the other settings.
                var myEntity = EntityFieldCollectionFor(
                    owner, executionOptions, sqlExecutionStep, entityMetadata.TableName,
                    entityMetadata.GetFields(
                        owner, executionOptions, sqlExecutionStep),
                    GetSettingsId());

                var criteriaUpdate = new QueryObject();

                var parametersUpdate = new ParameterList();

                // The stored value is the constant char 'Y' with DbType char, not read back from
                // AutoUpgradeOnce.
                parametersUpdate.Add(
                    owner, executionOptions,
                    "auto_upgrade_once_flag",
                    /* DbType */
                    "char",
                    'Y',
                    /* sourceQueryPartId */
                    null,
                    /* sourceIsDefaultValueForSql */
                    false,
                    /* specialProcessingForStringBeforeSetValue */
                    false);

                // EntityUpdate receives code itgendch768 for this setter.
                EntityUpdate(owner, executionOptions, sqlExecutionStep, providerLocal,
                    myEntity, parametersUpdate,
                    "itgendch768");

                EntityMatchDataTable(
                    owner, executionOptions, sqlExecutionStep, providerLocal, myEntity, parametersUpdate, /* select */
                    true);

                var resultSet = (ResultSet)null;

                var updateCount = providerLocal.Update(owner, executionOptions, sqlExecutionStep,
                    myEntity, criteriaUpdate, parametersUpdate, resultSet);

                // A count other than one throws itgendch715 while AutoUpgradeOnce is already true.
                if (updateCount.Item2 != 1)
                {
                    throw new DraritixSystemException(
                        owner, executionOptions,
                        "itgendch715",
                        $"Exactly one row should have updated been instead instead of {updateCount.Item2:N0}.");
                }

                /*
                 * Notify about change.
                 */
                PerformanceLog(
                    owner, executionOptions,
                    sqlExecutionStep,
                    "count-metadata-settings-change",
                    1);
                // Only code and message are given, so no start time or monitoring text is recorded
                // for this change.
                var dataCacheLog = new DcEventLog(
                    owner,
                    executionOptions,
                    "itgendch052",
                    Helpers.Translations.GetTranslationOfKey(
                        owner, executionOptions,
                        "fenladex_sql_dch052_user_message")
                );

                // The event entry is written only once the single-row update has succeeded.
                PerformanceLog(
                    owner, executionOptions,
                    sqlExecutionStep,
                    dataCacheLog,
                    append: false
                );
            }
        }
    }
}
