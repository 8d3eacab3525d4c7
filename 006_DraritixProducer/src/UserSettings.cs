/*
 * Gives static access to three persisted settings objects, GlobalUserSettings, ProductUserSettings
 * and ProductInstallationUserSettings, plus some counters that live only in memory and one shared
 * credentials cache. Properties with no owner parameter fetch the current settings object through
 * GetCurrent on every access, using the class's own owner and execution options. Methods that take
 * an owner and options use the caller's values instead. Several setters do more than store a
 * value: the language setter filters codes through the license, the connection counter logs
 * milestones, and the license-key members encrypt keys and track a scheme version. Save writes
 * each changed settings object separately.
 */
using Draritix.Producer.Data;
using System;
using System.Linq;
using System.Xml.Serialization;

#pragma warning disable CS1591

using Draritix.Basics;
using Draritix.Data;
using LicenseUtility = Draritix.Basics.LicenseUtility;
using DataContext = Draritix.Producer.Data.DataContext;

namespace Draritix.Producer
{
    /// <summary>
    /// Application settings. Read or write the local configuration.
    /// </summary>
    public static class UserSettings
    {
        /// <summary>
        /// The GlobalState that every parameterless property passes to GetCurrent and to the trace
        /// calls. It is static readonly, so it is set once during type initialization, before any
        /// member can read it.
        /// </summary>
        private static readonly GlobalState _owner = GlobalState.ForAuto();

        /// <summary>
        /// This is an expression-bodied property, not a field, so GetExecutionOptionsWithoutWaiting
        /// runs again on every access. Each property access therefore pairs _owner with whatever
        /// options that call returns at that moment.
        /// </summary>
        private static ExecutionOptions _executionOptions => ProducerExecutionOptions.GetExecutionOptionsWithoutWaiting(_owner);

        /// <summary>
        /// Holds the cache built most recently by either method below and is null until one of them
        /// runs. It is only assigned while _credentialsCacheLock is held.
        /// </summary>
        private static CredentialsCache _credentialsCache;
        private static readonly object _credentialsCacheLock = new object();

        /// <summary>
        /// These counters exist only in static fields for the life of the loaded type. Unlike the
        /// properties backed by settings objects, Save does not persist them, so they start at zero
        /// again in a new process.
        /// </summary>
        private static int _numberOfRecoverLogOnsMade;
        private static int _numberOfErrorsIgnored;
        private static int _numberOfErrorsDefaulted;
        private static int _numberOfErrorsContinue;
        private static int _numberOfStatementsExecuted;

        /// <summary>
        /// Load the credentials cache.
        /// </summary>
        public static CredentialsCache GetCredentialsCache(
            GlobalState owner,
            ExecutionOptions executionOptions
            )
        {
            // The lock stops two callers from building caches at the same time. A caller that is
            // building one also blocks the locked branch of GetLastLoadedCredentialsCache.
            lock (_credentialsCacheLock)
            {
                // Each call builds a new cache from the current DataContext connection manager and
                // replaces the field. Later GetLastLoadedCredentialsCache calls then return this
                // instance. The assignment expression supplies the return value.
                return _credentialsCache = new CredentialsCache(owner, executionOptions, DataContext.Current.GetConnectionManager(owner, executionOptions));
            }
        }

        /// <summary>
        /// Get the credentials cache which was loaded last.
        /// </summary>
        public static CredentialsCache GetLastLoadedCredentialsCache(
            GlobalState owner,
            ExecutionOptions executionOptions
            )
        {
            // The unlocked read avoids taking the lock once a cache exists. The second check
            // inside the lock stops two threads that both saw null from each building a cache; the
            // later one finds the first one's instance and keeps it.
            if (_credentialsCache == null)
            {
                lock (_credentialsCacheLock)
                {
                    if (_credentialsCache == null)
                    {
                        // A cache is built here only when none exists yet. An existing cache is
                        // returned as it is, even when the owner and options passed now differ
                        // from the ones it was built with.
                        _credentialsCache = new CredentialsCache(owner, executionOptions, DataContext.Current.GetConnectionManager(owner, executionOptions));
                    }
                }
            }

            // This returns the cache from GetCredentialsCache if that method ran first, otherwise
            // the one built lazily above.
            return _credentialsCache;
        }

        #region Application start count and first usage settings

        /// <summary>
        /// The date the global user settings were created.
        /// </summary>
        [XmlElement("DateCreatedUtc")]
        public static DateTime? DateCreatedUtc
        {
            get
            {
                // Reading this property can write to settings. If no creation date is stored, the
                // current UTC time is stored and returned, so the first read fixes the value and
                // later reads return it. For example, a first read at 10:00 stores 10:00, and a
                // read at 11:00 still returns 10:00.
                var dateCreatedUtc = GlobalUserSettings.GetCurrent(_owner, _executionOptions).DateCreatedUtc;

                if (!dateCreatedUtc.HasValue)
                {
                    dateCreatedUtc = DateTime.UtcNow;

                    GlobalUserSettings.GetCurrent(_owner, _executionOptions).DateCreatedUtc = dateCreatedUtc;
                }

                return dateCreatedUtc;
            }
            set
            {
                // Assigning null is treated as "now", so this setter can never leave the stored
                // creation date empty.
                if (!value.HasValue)
                {
                    value = DateTime.UtcNow;
                }

                GlobalUserSettings.GetCurrent(_owner, _executionOptions).DateCreatedUtc = value;
            }
        }

        /// <summary>
        /// The number of times the global user interface was started.
        /// </summary>
        [XmlElement("GlobalNumberOfApplicationStarts")]
        public static int GlobalNumberOfApplicationStarts
        {
            // Values under GlobalUserSettings hold one set of counts, while those under
            // ProductInstallationUserSettings and ProductUserSettings below hold separate counts.
            // For example, GlobalNumberOfApplicationStarts and NumberOfProductStarts are stored
            // independently and do not update each other.
            get => GlobalUserSettings.GetCurrent(_owner, _executionOptions).NumberOfApplicationStarts;
            set => GlobalUserSettings.GetCurrent(_owner, _executionOptions).NumberOfApplicationStarts = value;
        }

        /// <summary>
        /// The number of times the product instance was started.
        /// </summary>
        [XmlElement("NumberOfProductInstallationStarts")]
        public static int NumberOfProductInstallationStarts
        {
            get => ProductInstallationUserSettings.GetCurrent(_owner, _executionOptions).NumberOfProductInstallationStarts;
            set => ProductInstallationUserSettings.GetCurrent(_owner, _executionOptions).NumberOfProductInstallationStarts = value;
        }

        /// <summary>
        /// The number of discoveries.
        /// </summary>
        public static int NumberOfDiscoveries
        {
            get => ProductInstallationUserSettings.GetCurrent(_owner, _executionOptions).NumberOfDiscoveries;
            set => ProductInstallationUserSettings.GetCurrent(_owner, _executionOptions).NumberOfDiscoveries = value;
        }

        /// <summary>
        /// The product instance version starts.
        /// </summary>
        public static int NumberOfProductStarts
        {
            get => ProductUserSettings.GetCurrent(_owner, _executionOptions).NumberOfStarts;
            set => ProductUserSettings.GetCurrent(_owner, _executionOptions).NumberOfStarts = value;
        }

        /// <summary>
        /// The global date and time first used.
        /// </summary>
        public static DateTime? GlobalDateFirstTimeUseUtc
        {
            get => GlobalUserSettings.GetCurrent(_owner, _executionOptions).DateFirstTimeUseUtc;
            set => GlobalUserSettings.GetCurrent(_owner, _executionOptions).DateFirstTimeUseUtc = value;
        }

        /// <summary>
        /// The installation date and time first used.
        /// </summary>
        public static DateTime? ProductInstallationDateFirstTimeUseUtc
        {
            get => ProductInstallationUserSettings.GetCurrent(_owner, _executionOptions).DateFirstTimeUseUtc;
            set => ProductInstallationUserSettings.GetCurrent(_owner, _executionOptions).DateFirstTimeUseUtc = value;
        }

        /// <summary>
        /// The product date and time first used.
        /// </summary>
        public static DateTime? ProductDateFirstTimeUse
        {
            get => ProductUserSettings.GetCurrent(_owner, _executionOptions).DateFirstTimeUse;
            set => ProductUserSettings.GetCurrent(_owner, _executionOptions).DateFirstTimeUse = value;
        }

        /// <summary>
        /// The last determined bandwidth.
        /// </summary>
        public static double LastAvailableBandwidth
        {
            get => GlobalUserSettings.GetCurrent(_owner, _executionOptions).LastAvailableBandwidth;
            set => GlobalUserSettings.GetCurrent(_owner, _executionOptions).LastAvailableBandwidth = value;
        }

        /// <summary>
        /// The last determined latency.
        /// </summary>
        public static double LastAvailableLatency
        {
            get => GlobalUserSettings.GetCurrent(_owner, _executionOptions).LastAvailableLatency;
            set => GlobalUserSettings.GetCurrent(_owner, _executionOptions).LastAvailableLatency = value;
        }

        /// <summary>
        /// The number of recover log ons made.
        /// </summary>
        public static int NumberOfRecoverLogOnsMade
        {
            // Unlike the neighbouring counters, this one uses only the static field. It is not
            // stored in any settings object and is lost when the process ends.
            get => _numberOfRecoverLogOnsMade;
            set => _numberOfRecoverLogOnsMade = value;
        }

        /// <summary>
        /// The number of log ons made.
        /// </summary>
        public static int NumberOfDatabaseConnectionsMade
        {
            // The getter returns the stored count directly. Only the setter adds tracing and
            // milestone handling.
            get => GlobalUserSettings.GetCurrent(_owner, _executionOptions).NumberOfDatabaseConnectionsMade;
            set
            {
                // This trace is written on every assignment, including one that repeats the stored
                // value.
                DraritixTrace.WriteLine(
                    _owner,
                    _executionOptions,
                    $"Set number of log ons made to {value:N0}.",
                    "itgenusg001",
                    LoggingLevel.Debug,
                    null,
                    null,
                    null,
                    value);

                // The settings object is fetched once, so the comparison and the final write at
                // the end use the same instance.
                var current =
                   GlobalUserSettings.GetCurrent(_owner, _executionOptions);

                // Milestone handling runs only when the new value differs from the stored one.
                // Assigning the same value skips straight to the final write.
                if (value != current.NumberOfDatabaseConnectionsMade)
                {
                    // New number of connections...

                    var milestoneReached =
                        value == 1 ||
                        value == 2 ||
                        value == 3 ||
                        value == 10 ||
                        value == 100 ||
                        value == 1000 ||
                        value == 10000
                        ;

                    // Only the counts 1, 2, 3, 10, 100, 1000 and 10000 count as milestones. For
                    // example, raising the count from 9 to 10 enters this branch, while raising it
                    // from 4 to 5 takes the else branch.
                    if (milestoneReached)
                    {
                        // Besides the user description used in the message, this call returns the
                        // natural key through the out parameter, which is attached to the
                        // exception further down.
                        var user =
                            DataContext
                                .Current
                                .GetConnectionManager(_owner, _executionOptions)
                                .GetUserDescription(_owner, _executionOptions, out var naturalKey);

                        // ReSharper disable once ConditionIsAlwaysTrueOrFalse
                        var message =
                           milestoneReached
                               ? $"Milestone reached. Established log on #{value:N0} by {user}."
                               : $"Established log on #{value:N0} by {user}.";

                        // The message ID is chosen from the count: 1 gives itgenuty310, 2 gives
                        // itgenuty550, 3 gives itgenuty551 and 10 gives itgenuty552. The
                        // milestones 100, 1000 and 10000 fall through to itgenuty553.
                        var messageId =
                            value == 1
                            ? "itgenuty310"
                            : (value == 2
                                ? "itgenuty550"
                                : (value == 3
                                    ? "itgenuty551"
                                    : (value == 10
                                        ? "itgenuty552"
                                        : (milestoneReached
                                            ? "itgenuty553"
                                            : "itgenuty052"))))
                            ;

                        DraritixTrace.WriteLine(
                            _owner,
                            _executionOptions,
                            message,
                            "itgenusg030",
                            LoggingLevel.Debug);

                        // The license exception is created but not thrown. It carries the chosen
                        // message ID and the milestone text into the error handler below.
                        Exception licenseException =
                            new DraritixLicenceException(
                                _owner,
                                _executionOptions,
                                messageId,
                                message);

                        // The natural key from GetUserDescription is attached to the exception
                        // before it is handled, so the handled record identifies the connected
                        // user.
                        ValidationException.SetNaturalKey(_owner, _executionOptions, licenseException, naturalKey, true);

                        // The exception goes through the application error handler at Debug level
                        // with a null message ID. The milestone is recorded there, and the setter
                        // still continues to the final write unless this call throws.
                        ApplicationErrorHelper.HandleUnexpectedException(
                            _owner,
                            _executionOptions,
                            null,
                            licenseException,
                            false,
                            null,
                            false,
                            null,
                            LoggingLevel.Debug,
                            null,
                            null
                        );
                    }
                    else
                    {
                        // A changed count that is not a milestone, such as 5, is only traced, with
                        // the value as the trace argument.
                        DraritixTrace.WriteLine(
                            _owner,
                            _executionOptions,
                            $"Established log on #{value:N0}. No major milestone reached.",
                            "itgenusg031",
                            LoggingLevel.Debug,
                            null,
                            null,
                            null,
                            value);
                    }
                }

                // The new count is stored in every case where the code reaches this line,
                // including an unchanged value. If any call above throws, the stored count keeps
                // its old value.
                current.NumberOfDatabaseConnectionsMade = value;
            }
        }

        /// <summary>
        /// The number of product installation logins made.
        /// </summary>
        public static int NumberOfProductInstallationConnectionsMade
        {
            // This count is kept on the installation settings and is separate from
            // NumberOfDatabaseConnectionsMade. Setting it does no tracing or milestone handling.
            get =>
                ProductInstallationUserSettings
                    .GetCurrent(_owner, _executionOptions)
                    .NumberOfProductInstallationDatabaseConnectionsMade;
            set =>
                ProductInstallationUserSettings
                    .GetCurrent(_owner, _executionOptions).NumberOfProductInstallationDatabaseConnectionsMade = value;
        }

        /// <summary>
        /// The number of product logins made.
        /// </summary>
        public static int NumberOfProductConnectionsMade
        {
            // This is the product-level connection count. It is a plain pass-through with no
            // tracing.
            get => ProductUserSettings.GetCurrent(_owner, _executionOptions).NumberOfDatabaseConnectionsMade;
            set => ProductUserSettings.GetCurrent(_owner, _executionOptions).NumberOfDatabaseConnectionsMade = value;
        }
        #endregion Application start count and first usage settings

        /// <summary>
        /// The last SQL statement executed in the Query tool.
        /// </summary>
        public static string ProductQueryToolLastSqlStatement
        {
            // The Query tool values below are stored on the installation settings, so they follow
            // the installation rather than the global settings.
            get => ProductInstallationUserSettings.GetCurrent(_owner, _executionOptions).QueryToolEditorLastContents;
            set => ProductInstallationUserSettings.GetCurrent(_owner, _executionOptions).QueryToolEditorLastContents = value;
        }

        /// <summary>
        /// The Query tool document as JSON.
        /// </summary>
        public static string QueryToolDocumentJson
        {
            get => ProductInstallationUserSettings.GetCurrent(_owner, _executionOptions).QueryToolDocumentJson;
            set => ProductInstallationUserSettings.GetCurrent(_owner, _executionOptions).QueryToolDocumentJson = value;
        }

        /// <summary>
        /// The last opened SQL file location in the Query tool.
        /// </summary>
        public static string ProductQueryToolEditorLastOpenedSqlFileLocation
        {
            get => ProductInstallationUserSettings.GetCurrent(_owner, _executionOptions).QueryToolEditorLastOpenedSqlFileLocation;
            set => ProductInstallationUserSettings.GetCurrent(_owner, _executionOptions).QueryToolEditorLastOpenedSqlFileLocation = value;
        }

        /// <summary>
        /// The last opened log file location in the Query tool.
        /// </summary>
        public static string ProductQueryToolEditorLastOpenedLogFileLocation
        {
            get => ProductInstallationUserSettings.GetCurrent(_owner, _executionOptions).QueryToolEditorLastOpenedLogFileLocation;
            set => ProductInstallationUserSettings.GetCurrent(_owner, _executionOptions).QueryToolEditorLastOpenedLogFileLocation = value;
        }

        /// <summary>
        /// The last used language code of the user.
        /// </summary>
        public static string LastLanguage
        {
            // The getter returns the stored code without the license filtering that the setter
            // applies.
            get => ProductInstallationUserSettings.GetCurrent(_owner, _executionOptions).LastLanguage;
            set
            {
                // This working copy may be replaced by an allowed code, the default code or "en"
                // before anything is stored.
                var languageCode = value;

                // Using only allowed codes.
                //
                var allowedCodes = LicenseUtility.GetAllowedUserInterfaceLanguages(_owner, _executionOptions);

                // A null or empty allowed list means no restriction, and the requested code goes
                // straight to the support check. For example, with allowed codes de and fr, a
                // request for nl enters this branch, but a request for de does not.
                if (allowedCodes != null &&
                    allowedCodes.Any() &&
                    !allowedCodes.Contains(languageCode))
                {
                    // Non-allowed code, check translated codes.
                    //
                    languageCode = allowedCodes.Where(d => LicenseUtility.IsUserInterfaceLanguageCodeSupported(_owner, _executionOptions, d)).FirstOrDefault();

                    // When no allowed code is supported, the default language code is used and a
                    // warning is traced.
                    if (languageCode == null)
                    {
                        // No supported code; reluctantly use English.
                        //
                        languageCode = KnownLanguages.DefaultLanguageCode;

                        DraritixTrace.WriteLine(
                            _owner,
                            _executionOptions,
                            $"Change user interface language to fallback language '{languageCode}' since no supported language available.",
                            "itgenusg016",
                            LoggingLevel.Warning,
                            null,
                            languageCode);
                    }
                    else
                    {
                        // This warning records which allowed code replaced the requested one.
                        DraritixTrace.WriteLine(
                            _owner,
                            _executionOptions,
                            $"Change user interface language to first allowed language '{languageCode}'.",
                            "itgenusg004",
                            LoggingLevel.Warning,
                            null,
                            languageCode);
                    }
                }

                // The code stored below may differ from the value that was assigned. Callers that
                // need the result must read LastLanguage again, as ApplyLanguageOfUser does.
                var settings = ProductInstallationUserSettings.GetCurrent(_owner, _executionOptions);

                // A supported code is stored in settings and also applied to the execution
                // options, so the saved language and the language currently in use agree.
                if (LicenseUtility.IsUserInterfaceLanguageCodeSupported(_owner, _executionOptions, languageCode))
                {
                    settings.LastLanguage = languageCode;
                    ProducerExecutionOptions.SetLanguageCode(_owner, _executionOptions, languageCode);
                }
                else
                {
                    // An unsupported code falls back to the literal "en", which is stored and
                    // applied here, rather than to KnownLanguages.DefaultLanguageCode.
                    var translationCode = "en";

                    settings.LastLanguage = translationCode;
                    ProducerExecutionOptions.SetLanguageCode(_owner, _executionOptions, translationCode);

                    // Only a non-empty requested code leads to the warning and the license
                    // exception. A null or empty code falls back without reporting.
                    if (!string.IsNullOrEmpty(languageCode))
                    {
                        if (string.IsNullOrEmpty(translationCode))
                        {
                            throw new DraritixLicenceException(
                                _owner,
                                _executionOptions,
                                "itgenlic117",
                                DataContext.Current.Translations.fenladex_lic117_user_message);
                        }
                        else
                        {
                            // A new Guid links this trace line to the exception built below
                            // through its uid argument, so both records can be matched.
                            var messageId = Guid.NewGuid();

                            DraritixTrace.WriteLine(
                                _owner,
                                _executionOptions,
                                $"User interface language with code '{languageCode}' is not licensed, message ID '{messageId}'. Falling back to '{translationCode}'.",
                                "itgenusg005",
                                LoggingLevel.Warning,
                                null,
                                languageCode
                            );

                            // The exception message is the translated license text formatted with
                            // the fallback code. It is not thrown but handed to the error handler
                            // at Debug level, so the setter finishes and the fallback stays in
                            // effect.
                            var licenseException =
                                new DraritixLicenceException(
                                    _owner,
                                    _executionOptions,
                                    "itgenlic091",
                                    StringifyFormat
                                        .FormatSafe(
                                            DataContext.Current.Translations
                                                .fenladex_lic091_user_message_par1,
                                            translationCode),
                                    null, null, null, null,
                                    uid: messageId
                                );

                            ApplicationErrorHelper.HandleUnexpectedException(
                                _owner,
                                _executionOptions,
                                null,
                                licenseException,
                                false,
                                null,
                                false,
                                null,
                                LoggingLevel.Debug,
                                null,
                                null
                            );
                        }
                    }

                    settings.LastLanguage = translationCode;
                    ProducerExecutionOptions.SetLanguageCode(_owner, _executionOptions, translationCode);
                }
            }
        }

        #region Language handling
        /// <summary>
        /// This overload connects the general routine to the LastLanguage property, so the setter's
        /// license filtering applies. The task language is set with the owner and options passed
        /// in, and saving is left to the supplied saveSettings action.
        /// </summary>
        public static string ApplyLanguageOfUser(GlobalState owner, ExecutionOptions executionOptions, string languageOfUser, Action saveSettings)
        {
            return
                ApplyLanguageOfUser(languageOfUser,
                    () => LastLanguage,
                    d => LastLanguage = d,
                    d => ProducerExecutionOptions.SetLanguageCode(owner, executionOptions, d),
                    saveSettings
                );
        }

        /// <summary>
        /// The current language is compared with the user's language. Only on a difference does the
        /// routine store the new one, save, read it back and push the result to the task language.
        /// For example, with current de, requested nl and only de allowed, the setter stores de,
        /// the read-back gives de, and de is returned.
        /// </summary>
        internal static string ApplyLanguageOfUser(string languageOfUser, Func<string> getLastLanguage, Action<string> setLastLanguage, Action<string> setTaskLanguage, Action saveSettings)
        {
            // This value is also returned when nothing changes, so an unchanged language causes no
            // save and no task-language call.
            var currentLanguage = getLastLanguage.Invoke();

            if (currentLanguage != languageOfUser)
            {
                // Storing comes before saving so that saveSettings writes the new value.
                setLastLanguage.Invoke(languageOfUser);
                saveSettings.Invoke();

                // The language is read back instead of reusing languageOfUser, because the setter
                // may have stored a different code. A null read-back becomes the default code.
                currentLanguage = getLastLanguage.Invoke() ?? KnownLanguages.DefaultLanguageCode;
                setTaskLanguage.Invoke(currentLanguage);
            }

            // When the languages were equal and both null, the default code is returned without
            // setting the task language.
            return currentLanguage ?? KnownLanguages.DefaultLanguageCode;
        }

        /// <summary>
        /// The last language hash.
        /// </summary>
        public static string LastLanguageHash
        {
            // The hash and the download time below belong to the installation settings and are
            // passed through unchanged.
            get => ProductInstallationUserSettings.GetCurrent(_owner, _executionOptions).LastLanguageHash;
            set => ProductInstallationUserSettings.GetCurrent(_owner, _executionOptions).LastLanguageHash = value;
        }

        /// <summary>
        /// The last refresh on UTC for the language bundle.
        /// </summary>
        public static DateTime? LastLanguageDownloadUtc
        {
            get => ProductInstallationUserSettings.GetCurrent(_owner, _executionOptions).LastLanguageDownloadUtc;
            set => ProductInstallationUserSettings.GetCurrent(_owner, _executionOptions).LastLanguageDownloadUtc = value;
        }
        #endregion Language handling

        #region Last used database tracking

        /// <summary>
        /// Gets the last used database full name for this installation.
        /// </summary>
        public static string GetLastUsedDatabaseFullName(GlobalState owner, ExecutionOptions executionOptions)
        {
            // This only reads the value. It neither changes nor saves settings.
            return ProductInstallationUserSettings.GetCurrent(owner, executionOptions).LastUsedDatabaseFullName;
        }

        /// <summary>
        /// Gets the database ID of the last used database.
        /// </summary>
        public static Guid? GetLastUsedDatabaseId(GlobalState owner, ExecutionOptions executionOptions)
        {
            return ProductInstallationUserSettings.GetCurrent(owner, executionOptions).LastUsedDatabaseId;
        }

        /// <summary>
        /// Records that the given database was used.
        /// </summary>
        public static void RegisterLastUsedDatabase(GlobalState owner, ExecutionOptions executionOptions, string databaseFullName, Guid? databaseId)
        {
            // A null or empty name is ignored, so the previous record stays and nothing is saved.
            if (string.IsNullOrEmpty(databaseFullName))
            {
                return;
            }

            var settings = ProductInstallationUserSettings.GetCurrent(owner, executionOptions);

            // The name comparison is ordinal and case-sensitive, and the nullable IDs compare
            // equal when both are null. For example, a stored name "Db" and a new name "db" count
            // as a change.
            var changed = !string.Equals(settings.LastUsedDatabaseFullName, databaseFullName, StringComparison.Ordinal) ||
                          settings.LastUsedDatabaseId != databaseId;

            // An unchanged name and ID cause no Save call, so repeated registration of the same
            // database writes nothing.
            if (!changed)
            {
                return;
            }

            // Name and ID are replaced together, so a null databaseId clears a stored ID.
            settings.LastUsedDatabaseFullName = databaseFullName;
            settings.LastUsedDatabaseId = databaseId;

            // Save writes every settings object that has changes, not only the installation
            // settings changed here.
            Save(owner, executionOptions);
        }

        /// <summary>
        /// Renames the tracked database if it matches the previous full name.
        /// </summary>
        public static bool RenameLastUsedDatabase(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string previousFullName,
            string currentFullName,
            Guid? databaseId)
        {
            // Unlike RegisterLastUsedDatabase, this method does not reject a null or empty name
            // before comparing.
            var settings = ProductInstallationUserSettings.GetCurrent(owner, executionOptions);

            // This comparison ignores case, unlike the ordinal one in RegisterLastUsedDatabase.
            // Stored "Srv\DbA" matches a previous name of "srv\dba". A null previous name matches
            // only when no name is stored.
            if (!string.Equals(settings.LastUsedDatabaseFullName, previousFullName, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            // The new name is stored as given, even when it is null or empty.
            settings.LastUsedDatabaseFullName = currentFullName;

            // A null or Guid.Empty ID keeps the stored ID, so a rename can update the name alone.
            if (databaseId.HasValue && databaseId != Guid.Empty)
            {
                settings.LastUsedDatabaseId = databaseId;
            }

            // Saving happens only on a match, which is also the only case that returns true.
            Save(owner, executionOptions);

            return true;
        }
        #endregion Last used database tracking

        /// <summary>
        /// Save the settings.
        /// </summary>
        public static void Save(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Saves.

            var global =
                GlobalUserSettings.GetCurrent(owner, executionOptions);

            // Global, product and installation settings are saved in that order, each in its own
            // try block, so a failure in one does not stop the others. Each object is written only
            // when its SettingsChanged is true. The GetCurrent calls for global and installation
            // settings sit outside their try blocks, so exceptions from them propagate.
            try
            {
                if (global.SettingsChanged)
                {
                    global.Save(owner, executionOptions);
                }
            }
            catch (Exception e)
            {
                // The exception's uid is used as the message ID, so the trace line and the handled
                // error carry the same ID.
                Guid messageId = e.GetUid();

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Failed to save global user settings, message ID '{messageId}'. The cause is: {e.Message} Exception: {e}",
                    "itgenusg006",
                    LoggingLevel.Error);

                // Don't throw the exception; otherwise the executable closes unexpectedly. Simple fix for problems with ISDE (for some reason the settings cannot be saved), which has throw away the settings. No other action needed.
                //
                ApplicationErrorHelper.HandleUnexpectedException(
                    owner,
                    executionOptions,
                    messageId,
                    e,
                    false,
                    null,
                    false,
                    null,
                    LoggingLevel.Debug,
                    null,
                    null
                    // Hopeless to report this error, rarely fatal enough.
                );
            }

            // The product settings are fetched inside the try block, so a failure to obtain them
            // is caught and logged like a failure to save them.
            try
            {
                var product =
                    ProductUserSettings.GetCurrent(owner, executionOptions);

                if (product.SettingsChanged)
                {
                    product.Save(owner, executionOptions);
                }
            }
            catch (Exception e)
            {
                Guid messageId = e.GetUid();

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Failed to save product user settings, message ID '{messageId}'. Exception: {e}",
                    "itgenusg007",
                    LoggingLevel.Error);

                // Don't throw the exception; otherwise the executable closes unexpectedly. Simple fix for problems with ISDE (for some reason the settings cannot be saved), which has throw away the settings. No other action needed.
                //
                ApplicationErrorHelper.HandleUnexpectedException(
                    owner,
                    executionOptions,
                    messageId,
                    e,
                    false,
                    null,
                    false,
                    null,
                    LoggingLevel.Debug,
                    null,
                    null
                    // Hopeless to report this error, rarely fatal enough.
                );
            }

            // The installation settings object is fetched before the try block, so only its save
            // is guarded.
            var installation =
                ProductInstallationUserSettings.GetCurrent(owner, executionOptions);

            try
            {
                if (installation.SettingsChanged)
                {
                    installation.Save(owner, executionOptions);
                }
            }
            catch (Exception e)
            {
                Guid messageId = e.GetUid();

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Failed to save product installation settings, message ID '{messageId}'. Exception: {e}",
                    "itgenusg008",
                    LoggingLevel.Error);

                // Don't throw the exception; otherwise the executable closes unexpectedly. Simple fix for problems with ISDE (for some reason the settings cannot be saved), which has throw away the settings. No other action needed.
                //
                ApplicationErrorHelper.HandleUnexpectedException(
                    owner,
                    executionOptions,
                    messageId,
                    e,
                    false,
                    null,
                    false,
                    null,
                    LoggingLevel.Debug,
                    null,
                    null
                    // Hopeless to report this error, rarely fatal enough.
                );
            }

            // This trace is written once all three blocks have run, whether or not any of them
            // logged a failure.
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Core application settings have been saved.",
                "itgenusg009",
                LoggingLevel.Debug);
        }
        #region Auto log on

        /// <summary>
        /// Auto log on for this first configured connection based on the last configuration?
        /// </summary>
        public static bool GetAutoLogOn(GlobalState owner, ExecutionOptions executionOptions)
        {
            // When auto log-on is not available, the stored flag is not read and the result is
            // false, whatever was stored earlier.
            var result = ApplicationHelper.IsAutoLogOnAvailable(owner, executionOptions) &&
                         ProductInstallationUserSettings.GetCurrent(owner, executionOptions).AutoLogOn;

            return result;
        }

        /// <summary>
        /// Auto log on for this first configured connection based on the last configuration?
        /// </summary>
        public static void SetAutoLogOn(GlobalState owner, ExecutionOptions executionOptions, bool value)
        {
            var current =
                ProductInstallationUserSettings.GetCurrent(owner, executionOptions);

            // The flag is written in both branches. The requested value is kept only when auto
            // log-on is available.
            if (ApplicationHelper.IsAutoLogOnAvailable(owner, executionOptions))
            {
                current.AutoLogOn = value;
            }
            else
            {
                // Storing false here means an earlier true does not survive once the feature
                // becomes unavailable.
                current.AutoLogOn = false;
            }
        }
        #endregion Auto log on

        #region Licensing

        /// <summary>
        ///     Encrypted key of the Draritix license assigned to the client.
        ///     <see cref="SetLicenseActivationKey" />
        ///     <see cref="GetLicenseActivationKey" />
        /// </summary>
        public static string GetLicenseActivationKey(GlobalState owner, ExecutionOptions executionOptions)
        {
            var current = ProductInstallationUserSettings.GetCurrent(owner, executionOptions);

            // A null settings object or a missing stored key gives null, and nothing is decrypted.
            if (current == null)
            {
                return null;
            }

            if (current.EncryptedLicenseActivationKey == null)
            {
                return null;
            }

            // The stored value is kept encrypted and is decrypted only on read, so callers of this
            // method receive the plain key.
            return LicenseUtility.DecryptLicenseKey(owner, executionOptions, current.EncryptedLicenseActivationKey, false, null);
        }

        /// <summary>
        ///     The plain text license key must be filled in by the user.
        /// </summary>
        public static void SetLicenseActivationKey(GlobalState owner, ExecutionOptions executionOptions, string value)
        {
            var current = ProductInstallationUserSettings.GetCurrent(owner, executionOptions);
            // A null value clears the stored key. Any other value is encrypted before it is
            // stored, and the getter above reverses this.
            current.EncryptedLicenseActivationKey = value != null ?  LicenseUtility.EncryptLicenseKey(owner, executionOptions, value, true) : null;
        }
        #endregion Licensing

        #region Satellites

        /// <summary>
        /// Host satellite Stdout of the last extension started.
        /// </summary>
        public static string HostLastStdout { get; set; }

        /// <summary>
        /// Host satellite Stderr of the last extension started.
        /// </summary>
        public static string HostLastStderr { get; set; }

        /// <summary>
        /// Host satellite exit code of the last extension started.
        /// </summary>
        public static int? HostLastExitCode { get; set; }

        #endregion Satellites

        #region Ignored errors

        /// <summary>
        /// Property NumberOfErrorsIgnored. See <see cref="ErrorCounters.NumberOfErrorsIgnored"/>.
        /// </summary>
        public static int NumberOfErrorsIgnored
        {
            get => _numberOfErrorsIgnored;
            set
            {
                // Only a changed value is traced and stored. Assigning the current value does
                // nothing. The same pattern is used for the other counters below.
                if (_numberOfErrorsIgnored != value)
                {
                    DraritixTrace.WriteLine(_owner, _executionOptions, $"Change number of ignored errors from {_numberOfErrorsIgnored:N0} to {value:N0}.", "itgenusg010", LoggingLevel.Debug, null, null, null, value);
                    _numberOfErrorsIgnored = value;
                }
            }
        }
        #endregion Ignored errors

        #region Defaulted errors

        /// <summary>
        /// Property NumberOfErrorsDefaulted. See <see cref="ErrorCounters.NumberOfErrorsDefaulted"/>.
        /// </summary>
        public static int NumberOfErrorsDefaulted
        {
            get => _numberOfErrorsDefaulted;
            set
            {
                if (_numberOfErrorsDefaulted != value)
                {
                    DraritixTrace.WriteLine(_owner, _executionOptions, $"Change number of defaulted errors from {_numberOfErrorsDefaulted:N0} to {value:N0}.", "itgenusg011", LoggingLevel.Debug, null, null, null, value);
                    _numberOfErrorsDefaulted = value;
                }
            }
        }
        #endregion Defaulted errors

        #region Continued errors

        /// <summary>
        /// Property NumberOfErrorsContinue. See <see cref="ErrorCounters.NumberOfErrorsContinue"/>.
        /// </summary>
        public static int NumberOfErrorsContinue
        {
            get => _numberOfErrorsContinue;
            set
            {
                if (_numberOfErrorsContinue != value)
                {
                    DraritixTrace.WriteLine(_owner, _executionOptions, $"Change number of continued errors from {_numberOfErrorsContinue:N0} to {value:N0}.", "itgenusg012", LoggingLevel.Debug, null, null, null, value);
                    _numberOfErrorsContinue = value;
                }
            }
        }
        #endregion Continued errors

        #region Other (Breaks etc.)

        /// <summary>
        ///     Property NumberOfStatementsExecuted. See <see cref="ErrorCounters.NumberOfStatementsExecuted" />.
        /// </summary>
        public static int NumberOfStatementsExecuted
        {
            get => _numberOfStatementsExecuted;
            set
            {
                if (_numberOfStatementsExecuted != value)
                {
                    DraritixTrace.WriteLine(_owner, _executionOptions, $"Change number of executed statements from {_numberOfStatementsExecuted:N0} to {value:N0}.", "itgenusg013", LoggingLevel.Debug, null, null, null, value);
                    _numberOfStatementsExecuted = value;
                }
            }
        }
        #endregion

        #region private
 
        /// <summary>
        /// The scheme version written next to a stored crypto-licensing key. SetEncryptedLicenseKey
        /// stamps it, and GetEncryptedLicenseKey refuses a stored key whose version differs.
        /// </summary>
        private const int CurrentVersion = 1;

        /// <summary>
        /// Returns the encrypted key for the active licensing type, after tracing the state of both
        /// stored keys. A stored crypto-licensing key with a different scheme version is cleared.
        /// Depending on the network check, that case then throws or returns null. A licensing type
        /// that matches neither branch raises DraritixSystemException.
        /// </summary>
        public static SerializableByteArray GetEncryptedLicenseKey(GlobalState owner, ExecutionOptions executionOptions)
        {
            var setting =
                ProductInstallationUserSettings.GetCurrent(owner, executionOptions);

            var encryptedLicenseKeyVersion =
                setting.CryptoLicensingLicenseKeyVersion;

            var encryptedLicenseKeyCrypto =
                setting.GetEncryptedCryptoLicensingLicenseKeyInternal(owner, executionOptions);

            // A missing key counts as length 0, so the trace and the empty-key checks below work
            // without null tests.
            var encryptedLicenseKeyCryptoLength =
                encryptedLicenseKeyCrypto?.Length ?? 0;

            var encryptedLicenseKeyDraritixLicenseService =
                setting.GetEncryptedDraritixLicenseServiceLicenseKeyInternal(owner, executionOptions);

            var encryptedLicenseKeyDraritixLicenseServiceLength =
                encryptedLicenseKeyDraritixLicenseService?.Length ?? 0;

            var isCryptoLicensingType =
                LicenseUtility.IsCryptoLicensingType(owner, executionOptions);

            var licensingTypeName =
                LicenseUtility.GetTypeName(owner, executionOptions);

            // This trace records both stored keys at once, whichever type is active, with their
            // lengths, the key version and when each was last stored.
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Using {licensingTypeName} licensing type on settings version {setting.Version}. " +
                $"CryptoLicensing key length {encryptedLicenseKeyCryptoLength:N0} bytes (version {encryptedLicenseKeyVersion}, last stored {setting.DateTimeStorageCryptoLicensingLicenseKey}), " +
                $"Draritix Licence Service key length {encryptedLicenseKeyDraritixLicenseServiceLength:N0} (last stored {setting.DateTimeStorageDraritixLicenseServiceLicenseKey}).",
                "itgenusg023",
                LoggingLevel.Debug,
                null,
                null,
                null,
                null,
                LoggingTags.License);

            // ReSharper disable once SwitchStatementHandlesSomeKnownEnumValuesWithDefault
            switch (isCryptoLicensingType)
            {
                // Switching on the bool sends true to the crypto-licensing handling and false to
                // the default branch.
                case true:
                {
                    // Only a key that exists and carries a different version is treated as
                    // unreadable. A missing key skips this block.
                    if (encryptedLicenseKeyCrypto != null && encryptedLicenseKeyVersion != CurrentVersion)
                    {
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            "The CryptoLicensing license key is saved using an unknown scheme. Falling back to default value.",
                            "itgenusg014",
                            LoggingLevel.Warning,
                            null,
                            null,
                            null,
                            null,
                            LoggingTags.License);

                        // The unreadable key is cleared and PasswordVersion is set to
                        // CurrentVersion before the network check runs.
                        setting.SetEncryptedCryptoLicensingLicenseKeyInternal(owner, executionOptions, true, null);
                        setting.PasswordVersion = CurrentVersion;

                        // The connection manager, the value from GetDraretro and the one from
                        // GetIuid are gathered only to feed IsWithinDraritixNetwork.
                        var connectionManager =
                            DataContext
                                .Current
                                .GetConnectionManager(owner, executionOptions);

                        var draretro =
                            Basics.DraretroUtility.GetDraretro(owner, executionOptions);

                        var iuid =
                            IuidUtility
                                .GetIuid(owner, executionOptions, null, connectionManager, draretro);

                        var licenseValidation =
                            LicenseUtility.IsWithinDraritixNetwork(owner, executionOptions, connectionManager, draretro, iuid, true, true);

                        // If the check returns true, the caller gets a ValidationException with
                        // the translated message. Otherwise null is returned below.
                        if (licenseValidation)
                        {
                            throw new ValidationException(
                                owner,
                                executionOptions,
                                "itgenube147",
                                DataContext.Current.Translations.fenladex_license_key_is_saved_using_an_unknown_scheme_falling_back_to_default_value);
                        }

                        return null;
                    }

                    // An empty key is still wrapped and returned below. The two branches differ
                    // only in the trace they write.
                    if (encryptedLicenseKeyCryptoLength == 0)
                    {
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            "Return empty CryptoLicensing license key.",
                            "itgenusg022",
                            LoggingLevel.Debug,
                            null,
                            null,
                            null,
                            null,
                            LoggingTags.License);
                    }
                    else
                    {
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            "Return CryptoLicensing license key.",
                            "itgenusg018",
                            LoggingLevel.Debug,
                            null,
                            null,
                            null,
                            encryptedLicenseKeyCryptoLength,
                            LoggingTags.License);
                    }

                    // The wrapper is built from the value the getter returned, including when that
                    // value is null or empty.
                    return new SerializableByteArray(encryptedLicenseKeyCrypto);
                }

                default:
                {
                    // Without the crypto-licensing type, only the license-service type is handled.
                    // This branch has no version check.
                    if (LicenseUtility.IsDraritixLicenseServiceType(owner, executionOptions))
                    {
                        if (encryptedLicenseKeyDraritixLicenseServiceLength == 0)
                        {
                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                "Return empty Draritix Licence Service license key.",
                                "itgenusg019",
                                LoggingLevel.Debug,
                                null,
                                null,
                                null,
                                null,
                                LoggingTags.License);
                        }
                        else
                        {
                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                "Return Draritix Licence Service license key.",
                                "itgenusg021",
                                LoggingLevel.Debug,
                                null,
                                null,
                                null,
                                encryptedLicenseKeyDraritixLicenseServiceLength,
                                LoggingTags.License);
                        }

                        // As in the crypto-licensing branch, an empty key is wrapped and returned
                        // rather than refused.
                        return new SerializableByteArray(encryptedLicenseKeyDraritixLicenseService);
                    }

                    // This is reached when neither licensing type applies.
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgenusg017",
                        "The license system is not supported.");
                }
            }
        }

        /// <summary>
        /// Stores the encrypted key in the slot for the active licensing type. It does not call
        /// Save, so writing the change to disk is left to a later Save call.
        /// </summary>
        public static void SetEncryptedLicenseKey(GlobalState owner, ExecutionOptions executionOptions, SerializableByteArray value, string encryptionApproach)
        {
            var setting =
                ProductInstallationUserSettings.GetCurrent(owner, executionOptions);

            // ReSharper disable once SwitchStatementHandlesSomeKnownEnumValuesWithDefault
            switch (LicenseUtility.IsCryptoLicensingType(
                owner,
                executionOptions))
            {
                case true:
                {
                    // The version is stamped before the key is stored, so the pair passes the
                    // version check in GetEncryptedLicenseKey.
                    if (setting.CryptoLicensingLicenseKeyVersion != CurrentVersion)
                    {
                        setting.CryptoLicensingLicenseKeyVersion = CurrentVersion;
                    }

                    // A null wrapper stores null, which clears the key.
                    setting.SetEncryptedCryptoLicensingLicenseKeyInternal(owner, executionOptions, true, value?.Bytes);
                    // The encryption approach is recorded only for the crypto-licensing key.
                    setting.CryptoLicensingLicenseKeyEncryptionApproach = encryptionApproach;
                    break;
                }

                default:
                {
                    // When neither licensing type applies, nothing is stored and the method
                    // returns without error.
                    if (LicenseUtility.IsDraritixLicenseServiceType(owner, executionOptions))
                    {
                        setting.SetEncryptedDraritixLicenseServiceLicenseKeyInternal(owner, executionOptions, true, value?.Bytes);
                    }
                    break;
                }
            }
        }

        #endregion

        /// <summary>
        /// Whether the user logs on automatically, as the add-ins read it.
        /// </summary>
        public static bool AutoLogOn => GetAutoLogOn(_owner, _executionOptions);
    }
}
#pragma warning restore CS1591
