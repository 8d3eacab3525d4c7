/*
 * Changes individual data cache settings and the installed data model version, first on the
 * running provider and then, when asked, in the backing database. Each public method checks a
 * licence where one applies, opens the backing database, and assigns the new value to a provider
 * property or setter. Only when persistent is true does it go on to the settings or versions
 * table. There it builds one update with an empty query, requires exactly one affected row,
 * increases a change counter and registers an event log entry. Because the in-memory value is
 * assigned before the write, a failed write leaves the provider running with the new value.
 */
using Draritix.Basics;

namespace Draritix.Data.Providers.DataCache;

public partial class DataCacheProvider : GenericServiceDataProvider
{
    /// <summary>
    /// Changes the retention, in seconds, of forwarded incoming messages. The new value always
    /// reaches the running provider. It is written to the settings table, checked, counted and
    /// logged only when persistent is true. A null seconds is handed as is to the setter, which
    /// decides what null means.
    /// </summary>
    public void ChangeSettingsSecondsRetentionForwardedIncomingMessagesInDatabase(
        GlobalState                                                                    owner,
        ExecutionOptions                                                             executionOptions,
        SqlExecutionStep                                                             sqlExecutionStep,
        int?                                                                         seconds,
        bool                                                                         persistent
    )
    {
        // The data cache licence gate runs before the database is opened or any value is touched,
        // so an unlicensed call leaves both the in-memory setting and the table as they were.
        if (!IsDataCacheAllowed(owner, executionOptions))
        {
            // The user message is a translated text with the provider name filled into its first
            // placeholder by FormatSafe. The hint is translated without arguments. The licence
            // code is particular to this setting.
            throw new DraritixLicenceException(
                  owner
                , executionOptions
                , "itgenlic512"
                , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic512_user_message_par1").FormatSafe(ProviderName)
                , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic512_hint")
            );
        }

        // Opened before the setter runs, so if opening throws, the in-memory retention still holds
        // its old value.
        EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep, true, true);

        // Assigned ahead of the persistent branch. If any later step throws, the provider keeps
        // the new retention even though the table row was not changed.
        SetSettingsSecondsRetentionForwardedIncomingMessages(owner, executionOptions, seconds);

        // Obtained before the branch. Inside it, this provider supplies the table specification,
        // the column checks and the update call.
        AnsiSqlProviderBase backingDatabaseProvider = RequireBackingProvider(
              owner
            , executionOptions
            , sqlExecutionStep
        );

        // With persistent false the method ends here. No row is written, no counter is increased
        // and no event is registered.
        if (persistent)
        {
            // Persist the change.
            ObjectDefinition metaDataObjectDefinition =
                DC8E03CF_GetDcSettingsTableSpecification(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider)
                   .GetObjectDefinition(owner, executionOptions, true);
            // The update's target is the settings table named by the object definition, with the
            // columns that definition lists and the metadata primary key field name handed in.
            EntityFieldCollection updateFields =
                CreateEntityFieldCollection(
                      owner
                    , executionOptions
                    , sqlExecutionStep
                    , metaDataObjectDefinition.TableName
                    , metaDataObjectDefinition
                        .GetFields(owner, executionOptions, sqlExecutionStep)
                    , CC_METADATA_PRIMARY_KEY_FIELD_NAME
                );

            // The query object gets no conditions here. Together with the one-row check below,
            // this means the update relies on the settings table holding a single row.
            QueryObject updateQuery = new QueryObject();
            // Each parameter name matches a settings column, and the type label beside it tells
            // the provider how to bind the value.
            ParameterList updateParameters = new ParameterList();
            // Binds the property as it stands after the setter ran, not the raw argument, so any
            // adjustment made by the setter is what gets stored. The value is declared as int64.
            updateParameters.Add(
                  owner
                , executionOptions
                , "sec_retention_fwd_ime"
                , "int64"
                , SettingsSecondsRetentionForwardedIncomingMessages
            );

            // Works on the same field collection and parameter list as the main parameter, with a
            // message code of its own, so whatever it adds goes into the same single update.
            EnsureColumnsAndAddStringParameter(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider
                , updateFields
                , updateParameters
                , "itgendch761"
            );

            // Boilerplate.
            EnsureColumnsAndAddBoolParameter(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider
                                , updateFields, updateParameters, persistent
                                );

            // No result buffer is supplied. Only the row count is read back from the update.
            ResultSet updateBuffer               = null;
            // Update returns a tuple, and its second item is the number of rows changed, held as a
            // long.
            long      updatedNodeRecordsForEvent =
                backingDatabaseProvider.Update(
                                               owner
                                             , executionOptions
                                             , sqlExecutionStep
                                             , updateFields
                                             , updateQuery
                                             , updateParameters
                                             , updateBuffer
                                              )
                                       .Item2;

            // Zero rows means no settings row was hit, and two or more means the update reached
            // several rows. Either way the method stops before the counter and the event. For
            // example, a count of 0 throws with 0 in the message.
            if (updatedNodeRecordsForEvent != 1)
            {
                // Thrown after the update has already run, and the in-memory value set earlier
                // stays changed. The message code differs per method, so the failing setting can
                // be told apart.
                throw new DraritixSystemException(
                      owner
                    , executionOptions
                    , "itgendch707"
                    , "Exactly one row should have updated been instead instead of {0:N0}."
                               .FormatSafe(updatedNodeRecordsForEvent)
                );
            }

            // Counted only after a verified single-row update. All settings-table changes in this
            // file share this counter, while the data model version has its own.
            IncreaseStatistic(
                  owner
                , executionOptions
                , sqlExecutionStep
                , "count-metadata-settings-change"
                , 1
            );

            // The event carries the translated message, five empty slots, the current UTC time and
            // the new seconds as text. A null seconds interpolates to an empty string.
            DcEventLog changeEvent = new DcEventLog(
                  owner
                , executionOptions
                , "itgendch300"
                , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch300_user_message")
                , null
                , null
                , null
                , null
                , null
                , DateTime.UtcNow
                , $"{seconds}"
            );

            // Registered last, so an event is only logged for a change whose write was confirmed.
            RegisterEventLog(
                  owner
                , executionOptions
                , sqlExecutionStep
                , changeEvent
                , false
            );
        }
    }

    /// <summary>
    /// Changes how many seconds must pass before metadata may be dropped. It follows the retention
    /// method step by step, but takes a decimal value and uses its own licence codes, message
    /// codes, column and event.
    /// </summary>
    public void ChangeSettingsSecondsMetadataIsDroppableInDatabase(
        GlobalState                                                                    owner,
        ExecutionOptions                                                             executionOptions,
        SqlExecutionStep                                                             sqlExecutionStep,
        decimal?                                                                     seconds,
        bool                                                                         persistent
    )
    {
        // Uses the same data cache licence check as the retention method. Only the codes and
        // translation keys differ.
        if (!IsDataCacheAllowed(owner, executionOptions))
        {
            // As with retention, ProviderName fills the first placeholder of the translated user
            // message.
            throw new DraritixLicenceException(
                  owner
                , executionOptions
                , "itgenlic472"
                , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic472_user_message_par1").FormatSafe(ProviderName)
                , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic472_hint")
            );
        }

        // Opening comes first, so a failure here leaves the droppable interval unchanged in
        // memory.
        EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep, true, true);

        // The setter receives the nullable decimal as given. Its result is what gets persisted
        // below, so the setter is where null or odd values are handled.
        SetSettingsSecondsMetadataIsDroppable(owner, executionOptions, seconds);

        // Only used inside the persistent branch, for the table specification, the column checks
        // and the update.
        AnsiSqlProviderBase backingDatabaseProvider = RequireBackingProvider(
              owner
            , executionOptions
            , sqlExecutionStep
        );

        // A false value keeps the change in memory only, for the life of this provider.
        if (persistent)
        {
            // Persist the change.
            ObjectDefinition metaDataObjectDefinition =
                DC8E03CF_GetDcSettingsTableSpecification(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider)
                   .GetObjectDefinition(owner, executionOptions, true);
            // Same settings table and key field as every settings change in this file. Only the
            // parameter below differs.
            EntityFieldCollection updateFields =
                CreateEntityFieldCollection(
                      owner
                    , executionOptions
                    , sqlExecutionStep
                    , metaDataObjectDefinition.TableName
                    , metaDataObjectDefinition
                        .GetFields(owner, executionOptions, sqlExecutionStep)
                    , CC_METADATA_PRIMARY_KEY_FIELD_NAME
                );

            // No filter is added, so the single-row check below is what confirms the intended row
            // changed.
            QueryObject updateQuery = new QueryObject();
            ParameterList updateParameters = new ParameterList();
            // Bound with type label decimal from the property after the setter ran, so fractions
            // of a second are kept. For example, 2.5 stays 2.5.
            updateParameters.Add(
                  owner
                , executionOptions
                , "sec_metadata_is_droppable"
                , "decimal"
                , SettingsSecondsMetadataIsDroppable
            );

            // Gets the message code for this setting, so its column handling can be traced apart
            // from the others.
            EnsureColumnsAndAddStringParameter(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider
                , updateFields
                , updateParameters
                , "itgendch762"
            );

            // Boilerplate.
            EnsureColumnsAndAddBoolParameter(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider
                                , updateFields, updateParameters, persistent
                                );

            // No buffer is used to collect updated rows.
            ResultSet updateBuffer               = null;
            // Item2 of the returned tuple gives the count of rows the update changed.
            long      updatedNodeRecordsForEvent =
                backingDatabaseProvider.Update(
                                               owner
                                             , executionOptions
                                             , sqlExecutionStep
                                             , updateFields
                                             , updateQuery
                                             , updateParameters
                                             , updateBuffer
                                              )
                                       .Item2;

            // Any count other than one aborts before bookkeeping. For example, 0 rows or 2 rows
            // both throw.
            if (updatedNodeRecordsForEvent != 1)
            {
                // The in-memory droppable interval set earlier is not rolled back by this throw.
                throw new DraritixSystemException(
                      owner
                    , executionOptions
                    , "itgendch708"
                    , "Exactly one row should have updated been instead instead of {0:N0}."
                               .FormatSafe(updatedNodeRecordsForEvent)
                );
            }

            // Shares the settings-change counter with the retention and view name methods.
            IncreaseStatistic(
                  owner
                , executionOptions
                , sqlExecutionStep
                , "count-metadata-settings-change"
                , 1
            );

            // The time slot gets DateTime.UtcNow and the last slot the seconds argument as text.
            // For example, 2.5 gives "2.5" under a culture that uses a point, and null gives an
            // empty string.
            DcEventLog changeEvent = new DcEventLog(
                  owner
                , executionOptions
                , "itgendch133"
                , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch133_user_message")
                , null
                , null
                , null
                , null
                , null
                , DateTime.UtcNow
                , $"{seconds}"
            );

            // The event is only registered once the single-row write is confirmed.
            RegisterEventLog(
                  owner
                , executionOptions
                , sqlExecutionStep
                , changeEvent
                , false
            );
        }
    }

    /// <summary>
    /// Changes the token kept by the provider and, when persistent, stores it in the settings
    /// table. It is gated by the trickle loader module licence rather than the data cache check.
    /// </summary>
    public void ChangeSettingsTokenInDatabase(
        GlobalState                                                                    owner,
        ExecutionOptions                                                             executionOptions,
        SqlExecutionStep                                                             sqlExecutionStep,
        string                                                                       token,
        bool                                                                         persistent
    )
    {
        // A separate module licence is checked, so data cache permission alone does not allow
        // changing the token.
        if (!LicenseUtility.IsModuleLicensed(owner, executionOptions, "DraritixSqlDCTrickleLoader"))
        {
            // The translated user message takes no arguments here, unlike the data cache licence
            // messages.
            throw new DraritixLicenceException(
                  owner
                , executionOptions
                , "itgenlic440"
                , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic440_user_message")
                , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic440_hint")
            );
        }

        // Opened before SetToken, so a failure to open leaves the old token in place.
        EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep, true, true);

        // The token argument goes through SetToken, and the Token property read below is what gets
        // written.
        SetToken(owner, executionOptions, token);

        // Used only inside the persistent branch.
        AnsiSqlProviderBase backingDatabaseProvider = RequireBackingProvider(
              owner
            , executionOptions
            , sqlExecutionStep
        );

        // When false, the new token lives only in this provider.
        if (persistent)
        {
            // Persist the change.
            ObjectDefinition metaDataObjectDefinition =
                DC8E03CF_GetDcSettingsTableSpecification(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider)
                   .GetObjectDefinition(owner, executionOptions, true);
            // Targets the same settings table as the other settings changes.
            EntityFieldCollection updateFields =
                CreateEntityFieldCollection(
                      owner
                    , executionOptions
                    , sqlExecutionStep
                    , metaDataObjectDefinition.TableName
                    , metaDataObjectDefinition
                        .GetFields(owner, executionOptions, sqlExecutionStep)
                    , CC_METADATA_PRIMARY_KEY_FIELD_NAME
                );

            // Left empty, so no condition is added and the exact-one-row check below carries the
            // row selection.
            QueryObject updateQuery = new QueryObject();
            ParameterList updateParameters = new ParameterList();
            // Unlike the other parameters, this one passes three more arguments (null, false,
            // true). Their effect lies in ParameterList.Add and is not repeated here. Type label
            // string.
            updateParameters.Add(
                  owner
                , executionOptions
                , "token"
                , "string"
                , Token
                , null
                , false
                , true
            );

            // The token's own message code is passed on the same field collection and parameters.
            EnsureColumnsAndAddStringParameter(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider
                , updateFields
                , updateParameters
                , "itgendch763"
            );

            // Boilerplate.
            EnsureColumnsAndAddBoolParameter(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider
                                , updateFields, updateParameters, persistent
                                );

            // No buffer is requested.
            ResultSet updateBuffer               = null;
            // The changed-row count is taken from Item2.
            long      updatedNodeRecordsForEvent =
                backingDatabaseProvider.Update(
                                               owner
                                             , executionOptions
                                             , sqlExecutionStep
                                             , updateFields
                                             , updateQuery
                                             , updateParameters
                                             , updateBuffer
                                              )
                                       .Item2;

            // A count other than one throws with this method's own code. The token already set in
            // memory stays set.
            if (updatedNodeRecordsForEvent != 1)
            {
                throw new DraritixSystemException(
                      owner
                    , executionOptions
                    , "itgendch709"
                    , "Exactly one row should have updated been instead instead of {0:N0}."
                               .FormatSafe(updatedNodeRecordsForEvent)
                );
            }

            // Same settings counter as the other settings changes.
            IncreaseStatistic(
                  owner
                , executionOptions
                , sqlExecutionStep
                , "count-metadata-settings-change"
                , 1
            );

            // Every slot after the message is null, including the time and value slots the seconds
            // methods fill. The token text is never written into the event.
            DcEventLog changeEvent = new DcEventLog(
                  owner
                , executionOptions
                , "itgendch064"
                , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch064_user_message")
                , null
                , null
                , null
                , null
                , null
                , null
                , null
            );

            // Logged only after a verified update.
            RegisterEventLog(
                  owner
                , executionOptions
                , sqlExecutionStep
                , changeEvent
                , false
            );
        }
    }

    /// <summary>
    /// Changes the prefix for overall view names, a logical view setting. The string is assigned
    /// directly to the property, so null or empty values are kept as given.
    /// </summary>
    public void ChangeSettingsOverallViewNamePrefixInDatabase(
        GlobalState                                                                    owner,
        ExecutionOptions                                                             executionOptions,
        SqlExecutionStep                                                             sqlExecutionStep,
        string                                                                       val,
        bool                                                                         persistent
    )
    {
        // Gated by the logical view module licence, the same module the other three view name
        // methods check, each with its own code.
        if (!LicenseUtility.IsModuleLicensed(owner, executionOptions, "DraritixSqlDCLogicalView"))
        {
            // Licence code 445 and its own translation keys identify this setting in the failure.
            throw new DraritixLicenceException(
                  owner
                , executionOptions
                , "itgenlic445"
                , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic445_user_message")
                , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic445_hint")
            );
        }

        // The database is opened before the property changes, so an open failure keeps the old
        // prefix.
        EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep, true, true);

        // A plain property assignment, with no setter method in between, so nothing here trims or
        // checks the value.
        DefaultLogicalViewOverallViewNamePrefix = val;

        // Needed only when the change is persisted.
        AnsiSqlProviderBase backingDatabaseProvider = RequireBackingProvider(
              owner
            , executionOptions
            , sqlExecutionStep
        );

        // Without persistence, the new prefix applies to this provider only.
        if (persistent)
        {
            // Persist the change.
            ObjectDefinition metaDataObjectDefinition =
                DC8E03CF_GetDcSettingsTableSpecification(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider)
                   .GetObjectDefinition(owner, executionOptions, true);
            // Same settings table as the other settings changes.
            EntityFieldCollection updateFields =
                CreateEntityFieldCollection(
                      owner
                    , executionOptions
                    , sqlExecutionStep
                    , metaDataObjectDefinition.TableName
                    , metaDataObjectDefinition
                        .GetFields(owner, executionOptions, sqlExecutionStep)
                    , CC_METADATA_PRIMARY_KEY_FIELD_NAME
                );

            // No conditions are added, so the update relies on the single settings row.
            QueryObject updateQuery = new QueryObject();
            ParameterList updateParameters = new ParameterList();
            // The property just assigned is bound as a string to the prefix column.
            updateParameters.Add(
                  owner
                , executionOptions
                , "lv_overall_view_name_prefix"
                , "string"
                , DefaultLogicalViewOverallViewNamePrefix
            );

            // Passes this setting's message code.
            EnsureColumnsAndAddStringParameter(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider
                , updateFields
                , updateParameters
                , "itgendch764"
            );

            // Boilerplate.
            EnsureColumnsAndAddBoolParameter(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider
                                , updateFields, updateParameters, persistent
                                );

            // No rows are buffered back.
            ResultSet updateBuffer               = null;
            // Item2 is the number of rows the update changed.
            long      updatedNodeRecordsForEvent =
                backingDatabaseProvider.Update(
                                               owner
                                             , executionOptions
                                             , sqlExecutionStep
                                             , updateFields
                                             , updateQuery
                                             , updateParameters
                                             , updateBuffer
                                              )
                                       .Item2;

            // Zero or several rows throw before the counter and the event.
            if (updatedNodeRecordsForEvent != 1)
            {
                // The prefix set earlier stays in memory after this throw.
                throw new DraritixSystemException(
                      owner
                    , executionOptions
                    , "itgendch710"
                    , "Exactly one row should have updated been instead instead of {0:N0}."
                               .FormatSafe(updatedNodeRecordsForEvent)
                );
            }

            // Uses the shared settings-change counter.
            IncreaseStatistic(
                  owner
                , executionOptions
                , sqlExecutionStep
                , "count-metadata-settings-change"
                , 1
            );

            // The event records only the translated message. The time and value slots are null, so
            // the prefix itself is not logged.
            DcEventLog changeEvent = new DcEventLog(
                  owner
                , executionOptions
                , "itgendch087"
                , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch087_user_message")
                , null
                , null
                , null
                , null
                , null
                , null
                , null
            );

            // Registered only after the write is confirmed.
            RegisterEventLog(
                  owner
                , executionOptions
                , sqlExecutionStep
                , changeEvent
                , false
            );
        }
    }

    /// <summary>
    /// Changes the postfix for overall view names. It mirrors the prefix method, with its own
    /// column, licence code 446, message code and event code.
    /// </summary>
    public void ChangeSettingsOverallViewNamePostfixInDatabase(
        GlobalState                                                                    owner,
        ExecutionOptions                                                             executionOptions,
        SqlExecutionStep                                                             sqlExecutionStep,
        string                                                                       val,
        bool                                                                         persistent
    )
    {
        // The same logical view module licence as the prefix method.
        if (!LicenseUtility.IsModuleLicensed(owner, executionOptions, "DraritixSqlDCLogicalView"))
        {
            // Licence code 446 identifies the postfix setting.
            throw new DraritixLicenceException(
                  owner
                , executionOptions
                , "itgenlic446"
                , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic446_user_message")
                , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic446_hint")
            );
        }

        // Opening precedes the assignment, so an open failure leaves the old postfix.
        EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep, true, true);

        // Assigned directly, so any string, including null, becomes the new postfix.
        DefaultLogicalViewOverallViewNamePostfix = val;

        // Fetched for use inside the persistent branch.
        AnsiSqlProviderBase backingDatabaseProvider = RequireBackingProvider(
              owner
            , executionOptions
            , sqlExecutionStep
        );

        // A non-persistent call leaves the stored postfix as it was.
        if (persistent)
        {
            // Persist the change.
            ObjectDefinition metaDataObjectDefinition =
                DC8E03CF_GetDcSettingsTableSpecification(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider)
                   .GetObjectDefinition(owner, executionOptions, true);
            // Same settings table and key field as the prefix method.
            EntityFieldCollection updateFields =
                CreateEntityFieldCollection(
                      owner
                    , executionOptions
                    , sqlExecutionStep
                    , metaDataObjectDefinition.TableName
                    , metaDataObjectDefinition
                        .GetFields(owner, executionOptions, sqlExecutionStep)
                    , CC_METADATA_PRIMARY_KEY_FIELD_NAME
                );

            // An empty query, with the single-row check below as the guard.
            QueryObject updateQuery = new QueryObject();
            ParameterList updateParameters = new ParameterList();
            // The property just set is bound as a string to the postfix column.
            updateParameters.Add(
                  owner
                , executionOptions
                , "lv_overall_view_name_postfix"
                , "string"
                , DefaultLogicalViewOverallViewNamePostfix
            );

            // Passes the postfix message code.
            EnsureColumnsAndAddStringParameter(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider
                , updateFields
                , updateParameters
                , "itgendch765"
            );

            // Boilerplate.
            EnsureColumnsAndAddBoolParameter(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider
                                , updateFields, updateParameters, persistent
                                );

            // Nothing is buffered.
            ResultSet updateBuffer               = null;
            // The changed-row count comes from Item2.
            long      updatedNodeRecordsForEvent =
                backingDatabaseProvider.Update(
                                               owner
                                             , executionOptions
                                             , sqlExecutionStep
                                             , updateFields
                                             , updateQuery
                                             , updateParameters
                                             , updateBuffer
                                              )
                                       .Item2;

            // Exactly one row must change, or this method's error code is raised.
            if (updatedNodeRecordsForEvent != 1)
            {
                // The postfix already assigned in memory stays after this throw.
                throw new DraritixSystemException(
                      owner
                    , executionOptions
                    , "itgendch711"
                    , "Exactly one row should have updated been instead instead of {0:N0}."
                               .FormatSafe(updatedNodeRecordsForEvent)
                );
            }

            // Shared settings-change counter.
            IncreaseStatistic(
                  owner
                , executionOptions
                , sqlExecutionStep
                , "count-metadata-settings-change"
                , 1
            );

            // The event holds only the translated message, and the postfix value is not included.
            DcEventLog changeEvent = new DcEventLog(
                  owner
                , executionOptions
                , "itgendch086"
                , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch086_user_message")
                , null
                , null
                , null
                , null
                , null
                , null
                , null
            );

            // Logged after the verified update.
            RegisterEventLog(
                  owner
                , executionOptions
                , sqlExecutionStep
                , changeEvent
                , false
            );
        }
    }

    /// <summary>
    /// Changes the prefix for partition view names. It follows the overall view name methods, with
    /// its own column, licence code 447 and event code.
    /// </summary>
    public void ChangeSettingsPartitionViewNamePrefixInDatabase(
        GlobalState                                                                    owner,
        ExecutionOptions                                                             executionOptions,
        SqlExecutionStep                                                             sqlExecutionStep,
        string                                                                       val,
        bool                                                                         persistent
    )
    {
        // The same logical view module licence check.
        if (!LicenseUtility.IsModuleLicensed(owner, executionOptions, "DraritixSqlDCLogicalView"))
        {
            // Licence code 447 ties the failure to the partition prefix.
            throw new DraritixLicenceException(
                  owner
                , executionOptions
                , "itgenlic447"
                , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic447_user_message")
                , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic447_hint")
            );
        }

        // The database is opened before any in-memory change.
        EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep, true, true);

        // Direct assignment, so the value is taken unchanged.
        DefaultLogicalViewPartitionViewNamePrefix = val;

        // Used only if the change is persisted.
        AnsiSqlProviderBase backingDatabaseProvider = RequireBackingProvider(
              owner
            , executionOptions
            , sqlExecutionStep
        );

        // A false value keeps the partition prefix change in memory only.
        if (persistent)
        {
            // Persist the change.
            ObjectDefinition metaDataObjectDefinition =
                DC8E03CF_GetDcSettingsTableSpecification(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider)
                   .GetObjectDefinition(owner, executionOptions, true);
            // Same settings table as the other view name settings.
            EntityFieldCollection updateFields =
                CreateEntityFieldCollection(
                      owner
                    , executionOptions
                    , sqlExecutionStep
                    , metaDataObjectDefinition.TableName
                    , metaDataObjectDefinition
                        .GetFields(owner, executionOptions, sqlExecutionStep)
                    , CC_METADATA_PRIMARY_KEY_FIELD_NAME
                );

            // No conditions, relying on the single settings row.
            QueryObject updateQuery = new QueryObject();
            ParameterList updateParameters = new ParameterList();
            // Bound as a string to the partition prefix column.
            updateParameters.Add(
                  owner
                , executionOptions
                , "lv_ptn_view_name_prefix"
                , "string"
                , DefaultLogicalViewPartitionViewNamePrefix
            );

            // Passes the partition prefix message code.
            EnsureColumnsAndAddStringParameter(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider
                , updateFields
                , updateParameters
                , "itgendch766"
            );

            // Boilerplate.
            EnsureColumnsAndAddBoolParameter(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider
                                , updateFields, updateParameters, persistent
                                );

            // No buffer is collected.
            ResultSet updateBuffer               = null;
            // Row count from Item2.
            long      updatedNodeRecordsForEvent =
                backingDatabaseProvider.Update(
                                               owner
                                             , executionOptions
                                             , sqlExecutionStep
                                             , updateFields
                                             , updateQuery
                                             , updateParameters
                                             , updateBuffer
                                              )
                                       .Item2;

            // Any count other than one throws before bookkeeping.
            if (updatedNodeRecordsForEvent != 1)
            {
                // The in-memory partition prefix remains as assigned.
                throw new DraritixSystemException(
                      owner
                    , executionOptions
                    , "itgendch712"
                    , "Exactly one row should have updated been instead instead of {0:N0}."
                               .FormatSafe(updatedNodeRecordsForEvent)
                );
            }

            // Shared settings-change counter.
            IncreaseStatistic(
                  owner
                , executionOptions
                , sqlExecutionStep
                , "count-metadata-settings-change"
                , 1
            );

            // Only the translated message is filled, with no time or value.
            DcEventLog changeEvent = new DcEventLog(
                  owner
                , executionOptions
                , "itgendch088"
                , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch088_user_message")
                , null
                , null
                , null
                , null
                , null
                , null
                , null
            );

            // Registered after the confirmed write.
            RegisterEventLog(
                  owner
                , executionOptions
                , sqlExecutionStep
                , changeEvent
                , false
            );
        }
    }

    /// <summary>
    /// Changes the postfix for partition view names. It is the last of the four logical view name
    /// settings, each stored in its own column of the settings table.
    /// </summary>
    public void ChangeSettingsPartitionViewNamePostfixInDatabase(
        GlobalState                                                                    owner,
        ExecutionOptions                                                             executionOptions,
        SqlExecutionStep                                                             sqlExecutionStep,
        string                                                                       val,
        bool                                                                         persistent
    )
    {
        // The same logical view module licence gate, code 448.
        if (!LicenseUtility.IsModuleLicensed(owner, executionOptions, "DraritixSqlDCLogicalView"))
        {
            // Licence code 448 marks the partition postfix.
            throw new DraritixLicenceException(
                  owner
                , executionOptions
                , "itgenlic448"
                , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic448_user_message")
                , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic448_hint")
            );
        }

        // Opened before the assignment.
        EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep, true, true);

        // Direct assignment without any check.
        DefaultLogicalViewPartitionViewNamePostfix = val;

        // Needed inside the persistent branch only.
        AnsiSqlProviderBase backingDatabaseProvider = RequireBackingProvider(
              owner
            , executionOptions
            , sqlExecutionStep
        );

        // Non-persistent calls skip the write, the counter and the event.
        if (persistent)
        {
            // Persist the change.
            ObjectDefinition metaDataObjectDefinition =
                DC8E03CF_GetDcSettingsTableSpecification(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider)
                   .GetObjectDefinition(owner, executionOptions, true);
            // Same settings table as the other view name methods.
            EntityFieldCollection updateFields =
                CreateEntityFieldCollection(
                      owner
                    , executionOptions
                    , sqlExecutionStep
                    , metaDataObjectDefinition.TableName
                    , metaDataObjectDefinition
                        .GetFields(owner, executionOptions, sqlExecutionStep)
                    , CC_METADATA_PRIMARY_KEY_FIELD_NAME
                );

            // An empty query, guarded by the one-row check.
            QueryObject updateQuery = new QueryObject();
            ParameterList updateParameters = new ParameterList();
            // Bound as a string to the partition postfix column.
            updateParameters.Add(
                  owner
                , executionOptions
                , "lv_ptn_view_name_postfix"
                , "string"
                , DefaultLogicalViewPartitionViewNamePostfix
            );

            // Passes the partition postfix message code.
            EnsureColumnsAndAddStringParameter(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider
                , updateFields
                , updateParameters
                , "itgendch767"
            );

            // Boilerplate.
            EnsureColumnsAndAddBoolParameter(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider
                                , updateFields, updateParameters, persistent
                                );

            // No buffer.
            ResultSet updateBuffer               = null;
            // The changed-row count is read from Item2.
            long      updatedNodeRecordsForEvent =
                backingDatabaseProvider.Update(
                                               owner
                                             , executionOptions
                                             , sqlExecutionStep
                                             , updateFields
                                             , updateQuery
                                             , updateParameters
                                             , updateBuffer
                                              )
                                       .Item2;

            // Zero or several rows abort with this method's code.
            if (updatedNodeRecordsForEvent != 1)
            {
                // The new postfix stays in memory after the throw.
                throw new DraritixSystemException(
                      owner
                    , executionOptions
                    , "itgendch713"
                    , "Exactly one row should have updated been instead instead of {0:N0}."
                               .FormatSafe(updatedNodeRecordsForEvent)
                );
            }

            // Shared settings-change counter.
            IncreaseStatistic(
                  owner
                , executionOptions
                , sqlExecutionStep
                , "count-metadata-settings-change"
                , 1
            );

            // The event carries only the translated message.
            DcEventLog changeEvent = new DcEventLog(
                  owner
                , executionOptions
                , "itgendch089"
                , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch089_user_message")
                , null
                , null
                , null
                , null
                , null
                , null
                , null
            );

            // Logged after the verified update.
            RegisterEventLog(
                  owner
                , executionOptions
                , sqlExecutionStep
                , changeEvent
                , false
            );
        }
    }

    /// <summary>
    /// Records the installed data model version. It has no licence check: it opens the backing
    /// database and hands everything to the private persist helper.
    /// </summary>
    public void ChangeVersionsDataModelVersion(
        GlobalState                                                                    owner,
        ExecutionOptions                                                             executionOptions,
        SqlExecutionStep                                                             sqlExecutionStep,
        int?                                                                          dataModelVersion,
        bool                                                                         persistent
    )
    {
        // The opening happens here, so the helper can assume an open backing database, and the
        // auto-upgrade pair uses the same split.
        EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep, true, true);

        PersistDataModelVersion(owner,
                                                     executionOptions, sqlExecutionStep,
                                                     dataModelVersion, persistent);
    }

    /// <summary>
    /// Normalises the version, assigns it to the provider and, when persistent, writes it to the
    /// versions table rather than the settings table. It then counts and logs the change like the
    /// settings methods.
    /// </summary>
    private void PersistDataModelVersion(
        GlobalState                                                                    owner,
        ExecutionOptions                                                             executionOptions,
        SqlExecutionStep                                                             sqlExecutionStep,
        int?                                                                          dataModelVersion,
        bool                                                                         persistent
    )
    {
        // Null and anything below 1 become 1. For example, null gives 1, 0 gives 1 and -5 gives 1,
        // while 3 stays 3.
        if (dataModelVersion is null || dataModelVersion < 1)
        {
            dataModelVersion = 1;
        }

        // The value is non-null after the check above, so reading Value cannot throw here.
        DataModelVersionInstalled = dataModelVersion.Value;

        // Used only for the persistent write below.
        AnsiSqlProviderBase backingDatabaseProvider = RequireBackingProvider(
              owner
            , executionOptions
            , sqlExecutionStep
        );

        // Persists into the table from the versions specification, with the same key field name as
        // the settings table.
        if (persistent)
        {
            // Persist the change.
            ObjectDefinition metaDataObjectDefinition =
                DC4DB61B_GetDcVersionsTableSpecification(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider)
                   .GetObjectDefinition(owner, executionOptions, true);
            EntityFieldCollection updateFields =
                CreateEntityFieldCollection(
                      owner
                    , executionOptions
                    , sqlExecutionStep
                    , metaDataObjectDefinition.TableName
                    , metaDataObjectDefinition
                        .GetFields(owner, executionOptions, sqlExecutionStep)
                    , CC_METADATA_PRIMARY_KEY_FIELD_NAME
                );

            // No conditions, so the versions table is expected to hold one row.
            QueryObject updateQuery = new QueryObject();
            ParameterList updateParameters = new ParameterList();
            // Binds the normalised version, not the caller's raw value, as int32. A call with 0
            // therefore stores 1.
            updateParameters.Add(
                  owner
                , executionOptions
                , "data_model_version"
                , "int32"
                , dataModelVersion
            );

            // Passes this helper's message code on the same field collection and parameters.
            EnsureColumnsAndAddStringParameter(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider
                , updateFields
                , updateParameters
                , "itgendci464"
            );

            // Boilerplate.
            EnsureColumnsAndAddBoolParameter(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider
                                , updateFields, updateParameters, persistent
                                );

            // No buffer.
            ResultSet updateBuffer               = null;
            // Item2 gives the number of rows changed.
            long      updatedNodeRecordsForEvent =
                backingDatabaseProvider.Update(
                                               owner
                                             , executionOptions
                                             , sqlExecutionStep
                                             , updateFields
                                             , updateQuery
                                             , updateParameters
                                             , updateBuffer
                                              )
                                       .Item2;

            // A count other than one throws. DataModelVersionInstalled has already been assigned
            // by then.
            if (updatedNodeRecordsForEvent != 1)
            {
                // Uses its own code, so a version write failure is distinct from the settings
                // failures.
                throw new DraritixSystemException(
                      owner
                    , executionOptions
                    , "itgendch714"
                    , "Exactly one row should have updated been instead instead of {0:N0}."
                               .FormatSafe(updatedNodeRecordsForEvent)
                );
            }

            // Counted under a versions counter, separate from the settings changes.
            IncreaseStatistic(
                  owner
                , executionOptions
                , sqlExecutionStep
                , "count-metadata-versions-change"
                , 1
            );

            // The translated message gets the normalised version in its first placeholder. The
            // event also records UTC time and the version as text. For example, version 3 gives
            // "3".
            DcEventLog changeEvent = new DcEventLog(
                  owner
                , executionOptions
                , "itgendch081"
                , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch081_user_message_par1").FormatSafe(dataModelVersion)
                , null
                , null
                , null
                , null
                , null
                , DateTime.UtcNow
                , $"{dataModelVersion}"
            );

            // Registered after the confirmed write.
            RegisterEventLog(
                  owner
                , executionOptions
                , sqlExecutionStep
                , changeEvent
                , false
            );
        }
    }

    /// <summary>
    /// Turns on a one-time auto-upgrade permission. There is no value argument and no licence
    /// check, and nothing here can switch it off again.
    /// </summary>
    public void ChangeSettingsAllowAutoUpgradeOnce(
        GlobalState                                                                    owner,
        ExecutionOptions                                                             executionOptions,
        SqlExecutionStep                                                             sqlExecutionStep,
        bool                                                                         persistent
    )
    {
        // Opens the backing database before delegating, matching the data model version pair.
        EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep, true, true);

        PersistAutoUpgradeOnce(owner, executionOptions, sqlExecutionStep,
                                                     persistent);
    }

    /// <summary>
    /// Writes a trace line and sets AutoUpgradeOnce to true. When persistent, it also stores the
    /// flag as 'Y' in the settings table and counts and logs the change.
    /// </summary>
    private void PersistAutoUpgradeOnce(
        GlobalState                                                                    owner,
        ExecutionOptions                                                             executionOptions,
        SqlExecutionStep                                                             sqlExecutionStep,
        bool                                                                         persistent
    )
    {
        // Traced before anything else, so the line appears even for non-persistent calls and for
        // calls that later fail.
        DraritixTrace.WriteLine(
              owner
            , executionOptions
            , "Enable auto-upgrade repository once."
            , "itgendch993"
        );

        // Always true here, set before the write, so the provider allows the upgrade even if
        // persisting fails.
        AutoUpgradeOnce = true;

        // Needed only when persistent is true.
        AnsiSqlProviderBase backingDatabaseProvider = RequireBackingProvider(
              owner
            , executionOptions
            , sqlExecutionStep
        );

        // When false, only the in-memory flag is raised.
        if (persistent)
        {
            // Persist the change.
            ObjectDefinition metaDataObjectDefinition =
                DC8E03CF_GetDcSettingsTableSpecification(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider)
                   .GetObjectDefinition(owner, executionOptions, true);
            // Same settings table and key field as the other settings changes.
            EntityFieldCollection updateFields =
                CreateEntityFieldCollection(
                      owner
                    , executionOptions
                    , sqlExecutionStep
                    , metaDataObjectDefinition.TableName
                    , metaDataObjectDefinition
                        .GetFields(owner, executionOptions, sqlExecutionStep)
                    , CC_METADATA_PRIMARY_KEY_FIELD_NAME
                );

            // No conditions, relying on the single settings row.
            QueryObject updateQuery = new QueryObject();
            ParameterList updateParameters = new ParameterList();
            // The flag is stored as the character 'Y' with type label char, not as a boolean,
            // because it is a fixed constant rather than the property.
            updateParameters.Add(
                  owner
                , executionOptions
                , "auto_upgrade_once_flag"
                , "char"
                , 'Y'
            );

            // Passes this setting's message code.
            EnsureColumnsAndAddStringParameter(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider
                , updateFields
                , updateParameters
                , "itgendch768"
            );

            // Boilerplate.
            EnsureColumnsAndAddBoolParameter(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider
                                , updateFields, updateParameters, persistent
                                );

            // No buffer.
            ResultSet updateBuffer               = null;
            // Item2 holds the changed-row count.
            long      updatedNodeRecordsForEvent =
                backingDatabaseProvider.Update(
                                               owner
                                             , executionOptions
                                             , sqlExecutionStep
                                             , updateFields
                                             , updateQuery
                                             , updateParameters
                                             , updateBuffer
                                              )
                                       .Item2;

            // Exactly one row must change, otherwise this method's code is thrown before the
            // counter and the event.
            if (updatedNodeRecordsForEvent != 1)
            {
                // The in-memory flag stays true after this throw.
                throw new DraritixSystemException(
                      owner
                    , executionOptions
                    , "itgendch715"
                    , "Exactly one row should have updated been instead instead of {0:N0}."
                               .FormatSafe(updatedNodeRecordsForEvent)
                );
            }

            // Counted with the other settings changes.
            IncreaseStatistic(
                  owner
                , executionOptions
                , sqlExecutionStep
                , "count-metadata-settings-change"
                , 1
            );

            // Only the translated message is recorded, with the time and value slots left null.
            DcEventLog changeEvent = new DcEventLog(
                  owner
                , executionOptions
                , "itgendch052"
                , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch052_user_message")
                , null
                , null
                , null
                , null
                , null
                , null
                , null
            );

            // The event is registered last, after the one-row check passed.
            RegisterEventLog(
                  owner
                , executionOptions
                , sqlExecutionStep
                , changeEvent
                , false
            );
        }
    }
}
