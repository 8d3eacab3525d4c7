using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data.Hub;

namespace Draritix.Producer.Data.Hub
{
    /// <summary>
    /// Utility API for Data Hub.
    /// </summary>
    public class Utility: UtilityBaseCore
    {
        private static readonly object syncRoot = new object();

        #region Constructors

        #region Private constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="owner">The global state in which the statement is executed.</param>
        /// <param name="executionOptions">Statement execution options.</param>
        private Utility(GlobalState owner, ExecutionOptions executionOptions)
            : this(
                owner, 
                executionOptions,
                System.Reflection.Assembly.GetExecutingAssembly(), 
                new ConsoleUserInteraction(owner, executionOptions, GetBatchMode())
              )
        {
        }

        /// <summary>
        /// Returns whether the batch mode must be used according to the command line arguments.
        /// </summary>
        /// <returns></returns>
        private static bool GetBatchMode()
        {
            string[] commandLineArgs = System.Environment.GetCommandLineArgs();

            // A missing or empty argument list means interactive mode and does not raise an error.
            if (commandLineArgs == null)
            {
                return false;
            }

            if (commandLineArgs.Length == 0)
            {
                return false;
            }

            // The prefix test is ordinal-sensitive in casing, so "/Interactive:false" is ignored
            // here, while the value check below ignores case. For example, "app /interactive:true
            // /interactive:FALSE" selects the last argument and returns true.
            string lastOrDefault =
                commandLineArgs
                .Where(
                    a => a.IndexOf("/interactive:") == 0
                )
                .LastOrDefault();

            if (string.IsNullOrEmpty(lastOrDefault))
            {
                return false;
            }

            // Only a last "/interactive:" argument that begins with "false" in any letter case
            // turns on batch mode, so "/interactive:true" or any other value keeps the console
            // interactive. Later arguments override earlier ones.
            return lastOrDefault.IndexOf("/interactive:false", StringComparison.OrdinalIgnoreCase) == 0;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="owner">The global state in which the statement is executed.</param>
        /// <param name="executionOptions">Statement execution options.</param>
        /// <param name="applicationAssembly">Assembly of the main application.</param>
        /// <param name="userInteraction">User interaction module.</param>
        protected Utility(
            GlobalState owner,
            ExecutionOptions executionOptions,
            Assembly applicationAssembly, 
            IUserInteraction userInteraction
            )
            : base(owner, executionOptions, applicationAssembly, userInteraction)
        {
        }
        #endregion
        #endregion

        /// <summary>
        /// Gets the current utility.
        /// </summary>
        /// <param name="owner">The global state in which the statement is executed.</param>
        /// <param name="executionOptions">Statement execution options.</param>
        public static Draritix.Producer.Data.Hub.Utility GetCurrent(GlobalState owner, ExecutionOptions executionOptions)
        {
            try
            {
                // Double-checked initialization. The check outside the lock avoids locking once a
                // Data Hub utility is installed. The check inside the lock stops two threads that
                // passed the first check from both constructing one. Current may hold a utility of
                // another type, and that one is replaced.
                if (!(Current is Utility))
                {
                    lock (syncRoot)
                    {
                        if (!(Current is Utility))
                        {
                            DraritixTrace.WriteLine(
                                owner, executionOptions, "Initialize the utility of Data Hub.", "itgenuty897", LoggingLevel.Debug);

                            SetCurrent(owner, executionOptions, new Utility(owner, executionOptions));
                            // This is set only after SetCurrent succeeds, so a failure during
                            // construction leaves the flag unchanged and the exception below is
                            // raised.
                            CurrentInitialized = true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"Exception on utility construction: {e}", "itgenuty898", LoggingLevel.Error);

                // The original exception is passed on as the inner exception so its cause is kept
                // next to the translated message and hint.
                throw new DraritixSystemException(
                    owner, executionOptions, "itgenuty655",
                    TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_init_error_msg"),
                    TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_init_error_hint"),
                    null,
                    null,
                    e
                );
            }

            // Current can still fail to be a Data Hub utility if SetCurrent did not store the new
            // instance, so the cast result is checked instead of assumed.
            Utility result = Current as Draritix.Producer.Data.Hub.Utility;

            if (result != null)
            {
                return result;
            }

            throw new DraritixSystemException(
                owner, executionOptions, "itgenutz205",
                TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_init_error_msg"),
                TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_init_error_hint"),
                null,
                null
            );
        }

        #region AbstractUtility implementation

        /// <summary>
        /// The name of the current user.
        /// </summary>
        public override string UserFullName => CurrentUser?.usr_name;

        /// <summary>
        /// The email address of the current user.
        /// </summary>
        public override string UserEmailAddress => CurrentUser?.usr_email_address;

        /// <summary>
        /// The telephone number of the current user.
        /// </summary>
        public override string UserPhoneNumber => CurrentUser?.usr_phone_number;

        /// <summary>
        /// The LDAP/Active Directory used by the current user.
        /// </summary>
        public override string UserLdapUserName => CurrentUser?.usr_ldap_user;

        #endregion

        #region API

        /// <summary>
        /// Checks if a license is present and provides a message about consequences if not.
        /// </summary>
        public void CheckLicense(GlobalState owner, ExecutionOptions executionOptions)
        {
            try
            {
                // A ValidationException from the licence check does not stop the caller. It
                // becomes a warning, and the session is then not invalidated. Any other exception
                // type propagates.
                DataContext.Current.ActionProcedures.CheckLicense(owner, executionOptions,  "USE PRODUCER DATA HUB", "fenladex_tables_v");
                // This runs only after a successful licence check, so the session is dropped only
                // when a licence is present.
                InvalidateSession(owner, executionOptions);
            }
            catch (ValidationException)
            {
                GenericUIHelper.ReportMessage(
                    owner, executionOptions,
                    null,
                    StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_invalid_license, ApplicationHelper.GetApplicationName(owner, executionOptions)),
                    null,
                    null,
                    MessageType.Warning,
                    "itgenuty649"
                );
            }
        }

        /// <summary>
        /// Gets the current user.
        /// </summary>
        public FenladexUsersVEntity CurrentUser { get; private set; }

        /// <summary>
        /// Sets the current user.
        /// </summary>
        /// <param name="owner">The global state in which the statement is executed.</param>
        /// <param name="executionOptions">Statement execution options.</param>
        public void SetCurrentUser(GlobalState owner, ExecutionOptions executionOptions)
        {
            string logonCode = DataContext.Current.ActionProcedures.GetCurrentUserLogonCode(owner, executionOptions);

            // An empty or null logon code skips the filtered lookup, the progress event and the
            // timing trace, and falls back to an unfiltered single fetch.
            if (!string.IsNullOrEmpty(logonCode))
            {
                // When the key is populated with a specific value, this is used to retrieve the user instead of the default.

                DateTime startDate = DateTime.UtcNow;

                DataContext.Current.GetConnectionManager(owner, executionOptions).FireEvent(owner, executionOptions, "itgenuty650", EventType.StatusReport, null, DataContext.Current.Translations.fenladex_loading_user_info);

                DraritixTrace.WriteLine(
                    owner, executionOptions,
                  StringifyFormat.FormatSafe("Get Draritix Producer user with log on code '{0}'.", logonCode), "itgenuty899", LoggingLevel.Debug
                    );
                
                // The code, name, email, phone and LDAP user columns are requested, so the user
                // properties above are set on the fetched entity.
                DatabaseColumnList databaseColumnList = new DatabaseColumnList() { FenladexUsersVFields.Current.usr_code, FenladexUsersVFields.Current.usr_name, FenladexUsersVFields.Current.usr_email_address, FenladexUsersVFields.Current.usr_phone_number, FenladexUsersVFields.Current.usr_ldap_user };

                QueryObject filters = new QueryObject(null, null, databaseColumnList, true);

                filters.AddFilter(owner, executionOptions, FenladexUsersVFields.Current.usr_logon_code, CompareOperator.Equals, logonCode);

                CurrentUser = DataContext.Current.FenladexUsersVFactory.FetchSingle(owner, executionOptions, filters);

                // With an explicit logon code, a missing user is an error. In the unfiltered
                // branch below, CurrentUser may stay null, which the user properties above allow
                // for through their null-conditional access.
                if (CurrentUser == null)
                {
                    throw new ValidationException(
                        owner, executionOptions, "itgenuty651",
                        StringifyFormat.FormatSafe(
                            DataContext.Current.Translations.fenladex_uty651_user_message_par1,
                            logonCode
                        )
                    );
                }

                // Timing uses UtcNow differences, so a local clock change such as a daylight
                // saving switch cannot skew the figure. For example, a start at 10:00:00.000 and
                // an end at 10:00:01.250 log "took 1,250 ms".
                TimeSpan duration0 = DateTime.UtcNow - startDate;
                double valueMeasurement = duration0.TotalMilliseconds;

                DraritixTrace.WriteLine(
                    owner, executionOptions,
                  StringifyFormat.FormatSafe("Action '{0}' took {1:N0} ms.", "Get current user", valueMeasurement), "itgenuty900", LoggingLevel.Debug, null, null, valueMeasurement
                    );
            }
            else
            {
                CurrentUser =
                    DataContext.Current.FenladexUsersVFactory.FetchSingle(owner, executionOptions, null);
            }

            DateTime languageStart = DateTime.UtcNow;

            DataContext.Current.GetConnectionManager(owner, executionOptions).FireEvent(owner, executionOptions, "itgenuty652", EventType.StatusReport, null, DataContext.Current.Translations.fenladex_loading_user_preferences);

            // Language and privileges load after the user is set and whether or not a logon code
            // was found. Both depend on the user context set up in the steps above.
            DataContext.Current.ActionProcedures.GetCurrentUserLanguage(owner, executionOptions);

            TimeSpan languageDuration = DateTime.UtcNow - languageStart;
            double languageMeasurement = languageDuration.TotalMilliseconds;

            DraritixTrace.WriteLine(
                owner, executionOptions,
              StringifyFormat.FormatSafe("Action '{0}' took {1:N0} ms.", "Get language", languageMeasurement), "itgenuty901", LoggingLevel.Debug, null, null, languageMeasurement
                );

            DateTime privilegeStart = DateTime.UtcNow;

            // Each loading stage fires its own status event before it starts, so the progress text
            // shown matches the stage currently running.
            DataContext.Current.GetConnectionManager(owner, executionOptions).FireEvent(owner, executionOptions, "itgenuty654", EventType.StatusReport, null, DataContext.Current.Translations.fenladex_loading_privileges);

            SetUserPrivileges(owner, executionOptions);

            TimeSpan privilegeDuration = DateTime.UtcNow - privilegeStart;
            var privilegeValueMeasurement = privilegeDuration.TotalMilliseconds;

            DraritixTrace.WriteLine(
                owner, executionOptions,
              StringifyFormat.FormatSafe("Action '{0}' took {1:N0} ms.", "Getting user privileges", privilegeValueMeasurement), "itgenuty902", LoggingLevel.Debug, null, null, privilegeValueMeasurement
                );
        }

        #endregion

        #region Hyperlinks

        public override string GetOsName(GlobalState owner, ExecutionOptions executionOptions)
        {
            // This reports the runtime's own operating system description string rather than a
            // fixed name.
            return System.Runtime.InteropServices.RuntimeInformation.OSDescription;
        }

        /// <summary>
        /// Opening a URL is not available.
        /// </summary>
        public override void OpenUrl(GlobalState owner, ExecutionOptions executionOptions, string url)
        {
            throw new DraritixSystemException(
                owner, executionOptions, "itgenutz195", "Not available."
            );
        }


        #endregion

        #region Debug on path

        /// <summary>
        /// Saves the complete debug view on the given path.
        /// Not available for fenladex.
        /// </summary>
        public override void SaveDebugViewOnPath(GlobalState owner, ExecutionOptions executionOptions, string targetPath)
        { 
            throw new DraritixSystemException(
                owner, executionOptions, "itgenutz197", "Not available."
            );
        }

        #endregion
    }
}
