/*
 * Runs the start-up path of logging on and lets the user save and restore partition selections per
 * database. ShowLogOnDialog first checks that the user holds the requested function code. It then
 * locates the settings files and reads them into the shared connection manager, running
 * auto-discovery when no files exist or when OpenAutoDiscoveryDialogWhenNecessary asks for it, and
 * reads again afterwards. It warns about a license that expires soon and finally hands control to
 * the UI log-on dialog, whose answer it returns. SaveSelectedPartitions and
 * LoadSavedSelectedPartitions both work through DataContext.Current's connection manager and the
 * current ProductUserSettings, keyed by the manager's active database.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Linq;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using DataContext = Draritix.Producer.Data.DataContext;

namespace Draritix.Producer
{
    /// <summary>
    /// Utility class with general and platform-specific application code.
    /// </summary>
    public abstract partial class UtilityBaseCore
    {
        /// <summary>
        /// Displays the log-on dialog allowing the user to specify data to access with which credentials.
        /// </summary>
        /// <param name="owner">
        /// Global state object instance to prevent GlobalState.Current calls.
        /// </param>
        /// <param name="executionOptions">
        /// Execution options that prevents repeated calls for ExecutionOptions.Current.
        /// </param>
        /// <param name="databaseFullName">
        /// Name to create or reuse.
        /// </param>
        /// <param name="credentialsContainer">
        /// Container with credentials information to set in the log-on dialog.
        /// </param>
        /// <param name="functionCode">
        /// Function code to check authorization for before executing this.
        /// </param>
        public bool ShowLogOnDialog(
            GlobalState       owner
          , ExecutionOptions executionOptions
          , string           databaseFullName
          , CredentialsContainer     credentialsContainer
          , string           functionCode = "fenladex_connect"
        )
        {
            // The outer try exists only to tag any escaping exception with the function code.
            // Failures while reading settings are handled by the inner catch and do not reach it
            // unless they are rethrown from there.
            try
            {
                // One start time and one elapsed value are reused for every timed step below. The
                // start time must be reset before each step, or the logged durations would include
                // the earlier steps.
                DateTime  dtbFrom;                
                double     itlElapsedMilliseconds;

                                
                // Each step is timed with UtcNow and the difference is logged in milliseconds with
                // N0. For example, 1234.6 ms prints as "1,235" in an English culture.
                dtbFrom = DateTime.UtcNow;
                // An empty or null function code skips the authorization check entirely. Otherwise
                // a missing privilege throws before any settings file is touched, and the outer
                // catch tags that exception as well.
                if (!String.IsNullOrEmpty(functionCode) && !IsUserPrivileged(owner, executionOptions, functionCode))
                {
                    throw new ValidationException(
                        owner, executionOptions
                        , "itgenube091"
                        , Draritix.Producer.Data.DataContext.Current.Translations.fenladex_connect_autorisation_missing_par1.FormatSafe(
                            functionCode
                          )
                      , Draritix.Producer.Data.DataContext.Current.Translations.fenladex_pls_contact_app_administrator
                      );
                }

                itlElapsedMilliseconds = (DateTime.UtcNow - dtbFrom).TotalMilliseconds;
                DraritixTrace.WriteLine(
                    owner
                  , executionOptions
                  , $"Checking authorization for the log-on dialog took {itlElapsedMilliseconds:N0} ms."
                  , "itgenube389"
                  , LoggingLevel.Debug
                  , elapsedMilliseconds: itlElapsedMilliseconds
                );

                // Everything that searches, reads or discovers connection settings sits in this
                // try. Any failure here is treated as a damaged settings file and handled by the
                // repair path in the catch below.
                try
                {
                    SettingsFilesConfiguration settingsFilesConfiguration;

                    dtbFrom = DateTime.UtcNow;
                    settingsFilesConfiguration = SerializableDefinedDatabases.SearchSettingsFiles(owner, executionOptions);
                    itlElapsedMilliseconds = (DateTime.UtcNow - dtbFrom).TotalMilliseconds;

                    DraritixTrace.WriteLine(
                        owner
                      , executionOptions
                      , $"First search for settings files took {itlElapsedMilliseconds:N0} ms, found {settingsFilesConfiguration.SettingsFilesCount} file(s)."
                      , "itgenube390"
                      , LoggingLevel.Debug
                      , elapsedMilliseconds: itlElapsedMilliseconds
                    );

                    // Decides whether the settings files must be searched and read a second time,
                    // after discovery may have changed them.
                    bool logon = false;

                    // When files exist they are read once, and
                    // OpenAutoDiscoveryDialogWhenNecessary decides whether a second pass is
                    // needed.
                    if (settingsFilesConfiguration.SettingsFilesCount != 0)
                    {
                        dtbFrom = DateTime.UtcNow;
                        DataContext.Current.GetConnectionManager(owner, executionOptions).ReadSettingsFromFiles(owner, executionOptions, settingsFilesConfiguration, false, true, false, false);
                        itlElapsedMilliseconds = (DateTime.UtcNow - dtbFrom).TotalMilliseconds;
                        DraritixTrace.WriteLine(
                            owner
                          , executionOptions
                          , $"First read of settings files took {itlElapsedMilliseconds:N0} ms."
                          , "itgenube391"
                          , LoggingLevel.Debug
                          , elapsedMilliseconds: itlElapsedMilliseconds
                        );

                        dtbFrom = DateTime.UtcNow;
                        logon = OpenAutoDiscoveryDialogWhenNecessary(owner, executionOptions);
                        itlElapsedMilliseconds = (DateTime.UtcNow - dtbFrom).TotalMilliseconds;
                        DraritixTrace.WriteLine(
                            owner
                          , executionOptions
                          , $"OpenAutoDiscoveryDialogWhenNecessary took {itlElapsedMilliseconds:N0} ms."
                          , "itgenube392"
                          , LoggingLevel.Debug
                          , elapsedMilliseconds: itlElapsedMilliseconds
                        );
                    }
                    else 
                    { 
                        // No settings files were found, so discovery runs silently and without an
                        // auto-update check. The second search is then forced, because discovery
                        // may have produced files to read.
                        bool silent = true;
                        bool checkAutoUpdate = false;

                        dtbFrom = DateTime.UtcNow;
                        OpenAutoDiscoveryDialog(owner, executionOptions, silent, checkAutoUpdate);
                        itlElapsedMilliseconds = (DateTime.UtcNow - dtbFrom).TotalMilliseconds;
                        DraritixTrace.WriteLine(
                            owner
                          , executionOptions
                          , $"OpenAutoDiscoveryDialog took {itlElapsedMilliseconds:N0} ms."
                          , "itgenube421"
                          , LoggingLevel.Debug
                          , elapsedMilliseconds: itlElapsedMilliseconds
                        );

                        // This is set unconditionally, so the re-search below always runs in the
                        // no-files case, whatever OpenAutoDiscoveryDialog returned.
                        logon = true;
                    }

                    if (logon)
                    {
                        dtbFrom = DateTime.UtcNow;
                        // The search is repeated rather than reusing the first result, so that
                        // files written during discovery are found.
                        settingsFilesConfiguration = SerializableDefinedDatabases.SearchSettingsFiles(owner, executionOptions);
                        itlElapsedMilliseconds = (DateTime.UtcNow - dtbFrom).TotalMilliseconds;

                        DraritixTrace.WriteLine(
                            owner
                          , executionOptions
                          , $"Second search for settings files took {itlElapsedMilliseconds:N0} ms, found {settingsFilesConfiguration.SettingsFilesCount} file(s)."
                          , "itgenube393"
                          , LoggingLevel.Debug
                          , elapsedMilliseconds: itlElapsedMilliseconds
                        );

                        // If discovery still produced no files, nothing is read and the method
                        // goes on to the license check without an error.
                        if (settingsFilesConfiguration.SettingsFilesCount != 0)
                        {
                            dtbFrom = DateTime.UtcNow;

                            DataContext.Current.GetConnectionManager(owner, executionOptions).ReadSettingsFromFiles(
                                  owner
                                , executionOptions
                                , settingsFilesConfiguration
                                , false
                                , true
                                , false // Why false? -> schema discovery will needed to be done afterwards
                                , true // show UI automatically for discovery
                            );

                            itlElapsedMilliseconds = (DateTime.UtcNow - dtbFrom).TotalMilliseconds;
                            DraritixTrace.WriteLine(
                                owner
                              , executionOptions
                              , $"Second read of settings files took {itlElapsedMilliseconds:N0} ms."
                              , "itgenube394"
                              , LoggingLevel.Debug
                              , elapsedMilliseconds: itlElapsedMilliseconds
                            );
                        }
                    }
                }
                catch (Exception exception)
                {
                    // The original failure is kept as the inner exception. The user-facing text
                    // says that discovery will repair the connections file.
                    ValidationException validationException = new ValidationException(
                        owner
                      , executionOptions
                      , "itgenube145"
                      , Draritix.Producer.Data.DataContext.Current.Translations.fenladex_file_with_database_connections_has_an_invalid_format_discovery_will_be_started_to_repair_it
                      , innerException: exception
                    );

                    // This is logged at warning level with no error id. Processing continues
                    // instead of aborting the log-on.
                    ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, validationException, level: LoggingLevel.Warning);

                    // Repair by discovery requires its own privilege, separate from the function
                    // code checked at the start.
                    if (IsUserPrivileged(owner, executionOptions, "fenladex_discover_connections"))
                    {
                        // No auto-update due to severe error.
                        bool silent = true;
                        bool checkAutoUpdate = false;

                        // If discovery reports no saved log-on, the method returns false without
                        // showing the log-on dialog or the license warning.
                        if (!OpenAutoDiscoveryDialog(owner, executionOptions, silent, checkAutoUpdate))
                        {
                            // No (saved) log-on.
                            return false;
                        }
                    }
                    else
                    {
                        // Without the privilege only a warning is traced. The re-read below is
                        // still attempted.
                        DraritixTrace.WriteLine(
                            owner
                          , executionOptions
                          , "Repairing settings.xml through discovery is not possible due to missing authorizations."
                          , "itgenube287"
                          , LoggingLevel.Warning
                        );
                    }

                    // After the repair attempt the settings files are searched and read once more
                    // from scratch. Unlike the normal path, the UI is not shown automatically
                    // here.
                    try
                    {
                        DataContext.Current.GetConnectionManager(owner, executionOptions).ReadSettingsFromFiles(
                            owner
                          , executionOptions
                          , SerializableDefinedDatabases.SearchSettingsFiles(owner, executionOptions)
                          , false
                          , true
                          , false // why false? -> schema discovery will need to be done separately
                          , false // do not show UI automatically for discovery; it is going to be responded in next action queue item
                        );
                    }
                    catch (Exception readException)
                    {
                        // A fresh id is passed for this error, unlike the warning above. A second
                        // consecutive read failure ends the log-on attempt with false.
                        Guid errorId = Guid.NewGuid();

                        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, errorId, readException);

                        return false;
                    }
                }

                // Display license status.
                dtbFrom = DateTime.UtcNow;
                // The license check runs after the settings have been loaded, whether that
                // happened on the normal path or through the repair path.
                bool isCurrentLicenseExpiringSoon = Basics.LicenseUtility.GetIsCurrentLicenseExpiringSoon(owner, executionOptions);
                itlElapsedMilliseconds = (DateTime.UtcNow - dtbFrom).TotalMilliseconds;
                DraritixTrace.WriteLine(
                    owner
                  , executionOptions
                  , $"GetIsCurrentLicenseExpiringSoon took {itlElapsedMilliseconds:N0} ms."
                  , "itgenube395"
                  , LoggingLevel.Debug
                  , elapsedMilliseconds: itlElapsedMilliseconds
                );

                // A warning message is shown only when the license expires soon. Otherwise the
                // method goes straight to the dialog.
                if (isCurrentLicenseExpiringSoon)
                {
                    // Supplies the date the license was accepted, which goes into the status text
                    // together with the decrypted key.
                    var userSettings = ProductInstallationUserSettings.GetCurrent(owner, executionOptions);

                    // The stored encrypted key is decrypted on the spot. If no key object is
                    // stored, the null-conditional access passes null bytes on to
                    // DecryptLicenseKey.
                    GenericUIHelper.ReportMessage(
                        owner
                      , executionOptions
                      , null
                      , Data.LicenseUtility.GetLicenseStatusText(
                            owner
                            , executionOptions
                          , Basics.LicenseUtility.DecryptLicenseKey(
                                owner
                              , executionOptions
                              , UserSettings.GetEncryptedLicenseKey(owner, executionOptions)?.Bytes
                              , true
                              , null
                            )
                          , userSettings.DateTimeLicenseAcceptedUtc
                        )
                      , messageType: MessageType.Warning
                      , messageCode: "itgenlom004"
                    );
                }

                // The method's result is whatever the UI dialog returns for the database name,
                // credentials and function code.
                return GenericUIHelper.UserInteraction.ShowLogOnDialog(owner, executionOptions, databaseFullName, credentialsContainer, functionCode);
            }
            catch (Exception exception)
            {
                // The function code is attached to the exception data, and the bare throw rethrows
                // the exception with its original stack trace.
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-gui-module", functionCode);
                throw;
            }
        }



        /// <summary>
        /// Saves the selected partitions of the current database in the user settings.
        /// </summary>
        /// <param name="owner">
        /// Global state object instance to prevent GlobalState.Current calls.
        /// </param>
        /// <param name="executionOptions">
        /// Execution options that prevents repeated calls for ExecutionOptions.Current.
        /// </param>
        public void SaveSelectedPartitions(
            GlobalState       owner
          , ExecutionOptions executionOptions
        )
        {
            // These partitions are stored under the active database. Loading them later therefore
            // depends on the same database being active.
            ConnectionManager manager;
            PartitionInfo[]                           partitions;
            ProductUserSettings                       userSettings;

            manager    = DataContext.Current.GetConnectionManager(owner, executionOptions);
            // The partitions come from the connection manager, so this must run after a database
            // is connected.
            partitions = manager.GetPartitions(owner, executionOptions, "itgenube361");
            userSettings = ProductUserSettings.GetCurrent(owner, executionOptions);
            // Replaces the stored selection for the active database with the manager's current
            // partitions.
            userSettings.PartitionSelections.Set(owner, executionOptions, manager.GetActiveDatabase(owner, executionOptions), partitions);
            // Without this call the change stays only in the in-memory settings object. No
            // exception is caught here, so a failed save reaches the caller.
            userSettings.Save(owner, executionOptions);
        }

        /// <summary>
        /// Selects the partitions saved in the user settings in the current database.
        /// </summary>
        /// <param name="owner">
        /// Global state object instance to prevent GlobalState.Current calls.
        /// </param>
        /// <param name="executionOptions">
        /// Execution options that prevents repeated calls for ExecutionOptions.Current.
        /// </param>
        public void LoadSavedSelectedPartitions(
            GlobalState       owner
          , ExecutionOptions executionOptions
        )
        {
            // Declared outside the try so that it is in scope for the projection and the loop.
            ConnectionManager manager = null;
            string[] selectedPartitions = null;

            try
            {
                manager = DataContext.Current.GetConnectionManager(owner, executionOptions);

                ProductUserSettings userSettings = ProductUserSettings.GetCurrent(owner, executionOptions);
                // The saved selections are looked up for the database that is active now. A
                // database with no stored entry yields null or an empty array, and nothing is
                // changed.
                PartitionSelection[] partitionSelections = userSettings.PartitionSelections.Get(owner, executionOptions, manager.GetActiveDatabase(owner, executionOptions));
                if (partitionSelections is not null && partitionSelections.Length != 0)
                {
                    // Each selection is paired with the provider found by its data container id.
                    // ToArray resolves every provider before any partition is set, instead of
                    // lazily during the loop.
                    var partitionSelectionWithProviders = partitionSelections.Select(
                        (partitionSelection) =>
                            (
                                 selectedPartitions : partitionSelection.Partitions,
                                 provider           : manager.GetProviderByDataContainerId(owner, executionOptions, partitionSelection.DataContainerId),
                                 partitionSelection : partitionSelection
                            )
                    ).ToArray();

                    foreach (var item in partitionSelectionWithProviders)
                    {
                        var (partitionNames, provider, partitionSelection) = item;

                        // A selection whose data container no longer has a provider is skipped
                        // with a warning. The remaining selections are still applied.
                        if (provider is null)
                        {
                            DraritixTrace.WriteLine(
                                owner
                              , executionOptions
                              , $"Could not find provider with data container ID '{partitionSelection.DataContainerId}' (alias '{partitionSelection.DataContainerAlias}', database ID {partitionSelection.DatabaseId}, data container ID {partitionSelection.DataContainerId})."
                              , "itgenube347"
                              , LoggingLevel.Warning
                            );
                        }
                        else if (partitionNames is null || partitionNames.Length == 0)
                        {
                            // An empty or null partition list is only traced at debug level. The
                            // provider keeps its current selection rather than being cleared.
                            DraritixTrace.WriteLine(
                                owner
                              , executionOptions
                              , $"No partitions to select for provider with data container ID '{partitionSelection.DataContainerId}' (alias '{partitionSelection.DataContainerAlias}', database ID {partitionSelection.DatabaseId}, data container ID {partitionSelection.DataContainerId})."
                              , "itgenube348"
                              , LoggingLevel.Debug
                            );
                        }
                        else
                        {
                            try
                            {
                                // SpecificList asks the provider to select exactly the stored
                                // partition names.
                                provider.SetSelectedPartitions(
                                    owner
                                  , executionOptions
                                  , null
                                  , SetPartitionMode.SpecificList
                                  , partitionNames
                                );
                            }
                            catch (ValidationException validationException)
                                when (validationException.MessageCode == "itgengpr011"
                                    || validationException.MessageCode == "itgengpr012")
                            {
                                // The two listed validation codes are ignored only for service
                                // providers. For any other provider the exception is rethrown to
                                // the outer catch.
                                if (!provider.IsServiceProvider)
                                {
                                    throw;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // Any failure stops the loop, so selections after the failing one are not applied.
                // The exception is tagged before it is logged.
                exception.Data.AddOrKeepUntyped(
                    owner
                  , executionOptions
                  , "draritix-producer-loadselectedpartitions-selectedparitions"
                  , StringifyFormat.JoinNull(",", selectedPartitions)
                );

                // The exception is handled and then reported, not rethrown, so callers always
                // continue with the partitions as they are.
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception);

                // Tells the user that the previous partitions could not be restored and that the
                // default is used.
                string message = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_could_not_set_previous_partitions_using_default_message;
                GenericUIHelper.ReportMessage(
                    owner
                  , executionOptions
                  , null
                  , message
                  , messageCode: "itgenube204"
                );
            }
        }
    }
}
