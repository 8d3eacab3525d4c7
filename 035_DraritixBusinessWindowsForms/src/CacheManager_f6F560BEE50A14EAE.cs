/*
 * Keeps per-session values for the Windows Forms client in one lazily created instance: the
 * current user record, the application name, an add-in flag and partition information.
 * SetCurrentUser runs a fixed chain against DataContext.Current. It reads the logon code, fetches
 * the user row, reads the language, saves and applies the language if it changed, then refreshes
 * translations and sets privileges. Each stage first fires a status event and some stages trace
 * their timing. ApplicationName and PartitionInfo fill their fields on first read. Invalidate
 * clears the application name and add-in flag and raises Invalidated. SetActivePartitions clears
 * the partition cache, so the next read fetches it again.
 */
using System;
using System.Linq;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer;
using Draritix.Producer.Windows.Forms;
using Draritix.Producer.Data;
using Draritix.Business.Data;

namespace Draritix.Business.Windows.Forms
{
    /// <summary>
    /// Caches information accessed by the application throughout the session.
    /// </summary>
    public
    class
    CacheManager
    {
        /// <summary>
        /// Owner used where no caller passes one in: the ApplicationName trace and exception, and
        /// the GetPartitions call in PartitionInfo.
        /// </summary>
        private static readonly
        GlobalState
        staticOwner
            = GlobalState.ForAuto("CacheManager", "_owner");
        
        /// <summary>Synchronization for singleton.</summary>
        private static readonly object syncRoot = new object();
        /// <summary>
        /// Invalidate all cached state for the current session.
        /// </summary>
        public event EventHandler Invalidated;

        /// <summary>
        /// Get boolean if the most recent initialize failed.
        /// </summary>
        public bool FailedInitialize
        {
            // Backs FailedInitialize. When it is true, SetCurrentUser does nothing and
            // ApplicationName stops guessing.
            get { return failedInitialize; }
            private set { failedInitialize = value; }
        }

        /// <summary>
        /// Get the current instance, creating it if necessary.
        /// </summary>
        public static
            CacheManager
            Current
        {
            // Uses double-checked locking. The outer test skips the lock once the instance exists.
            // The inner test stops two threads that both passed the outer test from each building
            // an instance.
            get
            {
                if (current == null)
                {
                    lock (syncRoot)
                    {
                        if (current == null)
                        {
                            // The new instance is stored and then initialized while the lock is
                            // still held. Initialize has an empty body, so the constructor call is
                            // all the work done here.
                            current = new CacheManager();

                            // Initialize all static information for this session.
                            current
                                .Initialize();
                        }
                    }
                }
                return current;
            }
        }

        /// <summary>
        /// Default execution option.
        /// </summary>
        private const
        Draritix.Basics.ExecutionOptions
            defaultExecutionOptions = null;

        /// <summary>
        /// Initializes the cache manager.
        /// </summary>
        public
        void
        Initialize()
        {
        }

        /// <summary>
        /// Retourneer het FenladexUsersVEntity entity object wat het record uit de database voorstelt.
        /// </summary>
        public
        FenladexUsersVEntity
        CurrentUser
        {
            // Stays null until SetCurrentUser reaches its fetch. Invalidate does not clear it.
            get
            {
                return currentUser;
            }
        }

        /// <summary>
        /// Set the current user of the middleware provider.
        /// </summary>
        public void SetCurrentUser(
            GlobalState owner
        ,   ExecutionOptions executionOptions
        )
        {
            // With FailedInitialize true the whole body is skipped: no events fire and no fetch
            // runs, so currentUser keeps its old value.
            if (!FailedInitialize)
            {
                // Each stage fires a StatusReport event with a translated action name so listeners
                // can show progress. The codes buscmr003, buscmr006, buscmr005 and buscmr004 mark
                // the four stages.
                EventContext eventContext
                    = new EventContext
                    {
                        ActionName = Business.Data.DataContext.Current.Translations.fenladex_loading_user_info
                    };

                Business.Data.DataContext
                    .Current
                    .ConnectionManager
                    .FireEvent(
                        owner
                    ,   executionOptions
                    ,   "buscmr003"
                    ,   EventType.StatusReport
                    ,   eventContext
                    );

                // Asks the server which logon code the current connection uses. This value is the
                // key for the user lookup below.
                string
                    logonCode
                        = Business.Data.DataContext
                            .Current
                            .ActionProcedures
                            .GetCurrentUserLogonCode(
                                owner
                            ,   executionOptions
                            );

                // A null or empty code throws buscmr001 before any query runs. All later stages
                // are then skipped and currentUser is left unchanged.
                if (string.IsNullOrEmpty(logonCode))
                {
                    throw
                        new DraritixSystemException(
                            owner
                        ,   executionOptions
                        ,   "buscmr001"
                        ,   Business.Data.DataContext
                            .Current
                            .Translations
                            .fenladex_could_not_read_back_username);
                }

                DraritixTrace
                    .WriteLine(
                        owner
                    ,   executionOptions
                    ,   "Determine user belonging to log on code '" + logonCode + "'."
                    ,   "buscmr016"
                    );

                // Acquire most recent user information.

                DatabaseColumnList
                    selectedColumns
                        = new DatabaseColumnList();

                // Only usr_id and usr_name are requested. The filter column usr_logon_code is not
                // in the select list.
                selectedColumns
                    .Add(FenladexUsersVFields.Current.usr_id);

                selectedColumns
                    .Add(FenladexUsersVFields.Current.usr_name);

                // Built with no filter groups or sort expressions; the logon code filter is added
                // on the next statement.
                QueryObject
                    queryObject
                        = new QueryObject(
                            filterGroups: null
                        ,   sortExpressions: null
                        ,   selectEntityFieldList: selectedColumns
                        );

                // Equality match on the logon code, for example usr_logon_code = "jdoe" when the
                // server returned "jdoe".
                queryObject
                    .AddFilter(
                        owner
                    ,   executionOptions
                    ,   FenladexUsersVFields.Current.usr_logon_code
                    ,   CompareOperator.Equals
                    ,   logonCode
                    );

                // currentUser is assigned before the language stage. If a later stage throws,
                // CurrentUser already returns the newly fetched record.
                currentUser
                    = Business.Data.DataContext
                        .Current
                        .FenladexUsersVFactory
                        .FetchSingle(
                            owner
                        ,   executionOptions
                        ,   queryObject
                        );

                // UtcNow is used for the elapsed time so a local clock shift such as daylight
                // saving does not distort the figure.
                DateTime
                    startedGetLanguage
                        = DateTime
                            .UtcNow;

                EventContext eventContext2
                    = new EventContext
                    {
                        ActionName = Business.Data.DataContext.Current.Translations.fenladex_loading_user_preferences
                    };

                Business.Data.DataContext
                    .Current
                    .ConnectionManager
                    .FireEvent(
                        owner
                    ,   executionOptions
                    ,   "buscmr006"
                    ,   EventType.StatusReport
                    ,   eventContext2
                    );

                string
                    languageUser
                        = Business.Data.DataContext
                        .Current
                        .ActionProcedures
                        .GetCurrentUserLanguage(
                            owner
                        ,   executionOptions
                        );

                // {1:N0} rounds the milliseconds to a whole number with group separators. For
                // example, 1234.6 ms is written as "1,235" under an English culture.
                DraritixTrace
                    .WriteLine(
                        owner
                    ,   executionOptions
                    ,   StringifyFormat.FormatSafe(
                            "Action '{0} 'took {1:N0} ms."
                        ,   "Get language"
                        ,   (DateTime.UtcNow - startedGetLanguage).TotalMilliseconds
                        )
                    ,   "buscmr017"
                    );

                // The timer starts before the language comparison. When the language changed, the
                // "Refreshing translations" figure therefore also covers saving the settings and
                // the SetLanguageCode call.
                DateTime
                    startedRefreshTranslations
                        = DateTime
                            .UtcNow;

                // Runs only when the server language differs from the stored one, so an unchanged
                // language causes no settings save and no SetLanguageCode call.
                if (UserSettings.LastLanguage != languageUser)
                {
                    // Assigned before the save so the saved settings hold the new language.
                    // SetLanguageCode below also reads the value back from
                    // UserSettings.LastLanguage.
                    UserSettings.LastLanguage = languageUser;

                    Utility
                        .Current
                        .SaveApplicationSettings(owner, executionOptions, true);

                    // A language configuration change means a different culture might
                    // be used. Some evaluation and comparisons depend on that.

                    Business.Data.DataContext
                        .Current
                        .ConnectionManager
                        .SetLanguageCode(
                            owner
                        ,   executionOptions
                        ,   UserSettings.LastLanguage
                        ,   "SetCurrentUser"
                        );
                }

                EventContext eventContext3
                    = new EventContext
                    {
                        ActionName = Business.Data.DataContext.Current.Translations.fenladex_loading_translations
                    };

                Business.Data.DataContext
                    .Current
                    .ConnectionManager
                    .FireEvent(
                        owner
                    ,   executionOptions
                    ,   "buscmr005"
                    ,   EventType.StatusReport
                    ,   eventContext3
                    );

                // Loads the user's available translations.

                Utility
                    .Current
                    .RefreshTranslations(
                        owner
                    ,   executionOptions
                    );

                DraritixTrace
                    .WriteLine(
                        owner
                    ,   executionOptions
                     ,   StringifyFormat.FormatSafe(
                            "Action '{0}' took {1:N0} ms."
                        ,   "Refreshing translations"
                        ,   (DateTime.UtcNow - startedRefreshTranslations).TotalMilliseconds
                         )
                    ,   "buscmr018"
                    );

                EventContext eventContext4
                    = new EventContext
                    {
                        ActionName = Business.Data.DataContext.Current.Translations.fenladex_loading_privileges
                    };

                Business.Data.DataContext
                    .Current
                    .ConnectionManager
                    .FireEvent(
                        owner
                    ,   executionOptions
                    ,   "buscmr004"
                    ,   EventType.StatusReport
                    ,   eventContext4
                    );

                // Privileges are set last, after the user, the language and the translations.
                Utility
                    .Current
                    .SetUserPrivileges(
                        owner
                    ,   executionOptions
                    );
            }
        }

        /// <summary>
        /// Name of current application.
        /// </summary>
        public string ApplicationName
        {
            // A cached non-empty name is returned at once. Otherwise, when FailedInitialize is
            // false, the name is guessed and an exception is thrown if no guess succeeds. When
            // FailedInitialize is true, the field is returned as it stands, possibly null, without
            // an exception.
            get
            {
                if (!string.IsNullOrEmpty(applicationName))
                {
                    return applicationName;
                }

                if (!FailedInitialize)
                {
                    // Always true at this point, because the earlier return handled the non-empty
                    // case.
                    if (string.IsNullOrEmpty(applicationName))
                    {
                        // Determine by the identity of the deployed application.

                        if (AppDomain.CurrentDomain != null && AppDomain.CurrentDomain.ApplicationIdentity != null)
                        {
                            // Reached only when the current AppDomain has an application identity.
                            // Without one, no guess is made and the exception below follows.
                            string
                                identityName = AppDomain.CurrentDomain.ApplicationIdentity.FullName;

                            DraritixTrace
                                .WriteLine(
                                    staticOwner
                                ,   null
                                ,   StringifyFormat.FormatSafe("Guess application name from application identity '{0}'.", identityName)
                                ,   "buscmr019");

                            // The tests run in a fixed order and the first match wins, ignoring
                            // case. An identity containing both "Business" and "Scheduler"
                            // therefore yields "Draritix Estate".
                            if (identityName.IndexOf("business", StringComparison.OrdinalIgnoreCase) >= 0)
                            {
                                applicationName = "Draritix Estate";
                            }
                            else if (identityName.IndexOf("vision", StringComparison.OrdinalIgnoreCase) >= 0)
                            {
                                applicationName = "Draritix Vision";
                            }
                            else if (identityName.IndexOf("scheduler", StringComparison.OrdinalIgnoreCase) >= 0)
                            {
                                applicationName = "Draritix Scheduler";
                            }
                        }
                    }

                    // Reached when there was no identity or no keyword matched. Nothing is cached
                    // in that case, so every later read guesses again and throws again until a
                    // guess succeeds.
                    if (string.IsNullOrEmpty(applicationName))
                    {
                        throw
                            new DraritixSystemException(
                                staticOwner,
                                null,
                                "buscmr002",
                                "Application name cannot be determined."
                                );
                    }
                }

                return applicationName;
            }
        }

        /// <summary>
        /// Determine if a business license has been activated.
        /// </summary>
        /// <returns>A business license is present.</returns>
        public bool IsLicenseBusiness
        {
            get
            {
                // The value is a constant true; nothing is checked.
                return true;
            }
        }

        /// <summary>
        /// Determine if an extension of summarize-layout should be used.
        /// </summary>
        public bool UseAddIn
        {
            get
            {
                // True only while logged on and while useAddIn holds true. A null or false
                // useAddIn both give false, because the nullable comparison with true is false for
                // null.
                return
                    Business.Data.DataContext
                        .Current
                        .ConnectionManager
                        .IsLoggedOn
                    && useAddIn == true;
            }
        }

        /// <summary>
        /// Purge all objects cached on the client.
        /// </summary>
        public void Invalidate(
            GlobalState owner
        ,   ExecutionOptions executionOptions
        )
        {
            DateTime started
                = DateTime.UtcNow;

            DraritixTrace
                .WriteLine(
                    owner
                ,   executionOptions
                ,   "Purge all cached settings of this Draritix Apps session."
                ,   "buscmr020");

            // Clearing these fields makes ApplicationName guess again on its next read and resets
            // the add-in flag to undecided. currentUser and partitionInfo are left as they are.
            applicationName = null;
            useAddIn = null;

            // The null test avoids invoking an event that has no subscribers.
            if (Invalidated != null)
            {
                Invalidated(this, EventArgs.Empty);
            }

            // Reports elapsed time the same way as SetCurrentUser, with whole milliseconds.
            DraritixTrace
                .WriteLine(
                    owner
                ,   executionOptions
                ,   StringifyFormat.FormatSafe(
                        "All settings of this Draritix Apps session have been purged in {0:N0} ms."
                    ,   (DateTime.UtcNow - started).TotalMilliseconds
                    )
                ,   "buscmr021"
                );
        }

        /// <summary>
        /// Information on the partitions available in the current session. "null" when collected information does not contain partitioning.
        /// </summary>
        public PartitionInfo[] PartitionInfo
        {
            get
            {
                // A null result is not remembered. Each read calls GetPartitions again until it
                // returns a non-null array.
                if (partitionInfo == null)
                {
                    // Fetched with staticOwner and null options because a property getter has no
                    // caller context to pass.
                    partitionInfo = Business.Data.DataContext.Current.ConnectionManager.GetPartitions(staticOwner, null, null);
                }

                return partitionInfo;
            }
        }

        /// <summary>
        /// Determine if multiple dimensions for identity and data are present in the current session. For software development tools.
        /// </summary>
        public bool HasMultiplePartitionsSelected
        {
            get
            {
                // This counts selected partitions across every partition group, so two groups with
                // one selection each give 2 and return true. It returns false when PartitionInfo is null.
                return
                    (PartitionInfo ?? new PartitionInfo[0])
                    .SelectMany(pi => pi.Partitions.SelectedPartitions)
                    .Count()
                    > 1;
            }
        }

        /// <summary>
        /// Set the active collection of partitions used by the current session.
        /// </summary>
        public void SetActivePartitions(
            GlobalState owner
        ,   ExecutionOptions executionOptions
        ,   String[] selectedPartitions
        )
        {
            // An empty array selects SetPartitionMode.Default, and any other length selects
            // SpecificList. The array is passed on in both cases. A null array throws when its
            // Length is read.
            if (selectedPartitions.Length == 0)
            {
                // Obtains the connection manager through GetConnectionManager(owner,
                // executionOptions), the one place in this class that passes the caller's context
                // when getting it.
                Business
                .Data
                .DataContext
                    .Current
                    .GetConnectionManager(owner, executionOptions)
                    .SetSelectedPartitions(
                        owner
                    ,   executionOptions
                    ,   SetPartitionMode.Default
                    ,   null
                    ,   selectedPartitions
                    );
            }
            else
            {
                Business
                .Data
                .DataContext
                    .Current
                    .GetConnectionManager(owner, executionOptions)
                    .SetSelectedPartitions(
                        owner
                    ,   executionOptions
                    ,   SetPartitionMode.SpecificList
                    ,   null
                    ,   selectedPartitions
                    );
            }

            // Cleared only after SetSelectedPartitions returns, so the next PartitionInfo read
            // fetches the new selection. If that call throws, the old cache stays in place.
            partitionInfo = null;
        }

        /// <summary>
        /// Singleton instance. It is assigned only inside the lock in Current.
        /// </summary>
        private static CacheManager current;
        private bool failedInitialize;

        private FenladexUsersVEntity currentUser;
        private string applicationName;
        /// <summary>
        /// null means the add-in choice has not been made. Invalidate returns it to null.
        /// </summary>
        private bool? useAddIn = null;
        /// <summary>
        /// null means partitions have not been fetched, or the last fetch returned null.
        /// </summary>
        private PartitionInfo[] partitionInfo;

        /// <summary>
        /// The constructor is public, so instances other than Current can exist. They share only
        /// the static fields.
        /// </summary>
        public CacheManager()
        {
        }
    }
}
