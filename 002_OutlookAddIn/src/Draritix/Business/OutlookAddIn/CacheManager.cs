/*
 * Keeps a process-wide cache of the signed-in user, the partition info and the license for the
 * add-in. SetCurrentUser resolves the user from the logon code returned by the database's action
 * procedures, raises status events through the connection manager while it loads, and finally has
 * ApplicationUtility load the user's privileges. GetCurrentLicense validates the license through
 * CheckLicense before it fetches the license row, and it makes a bounded number of attempts.
 * UserFullName in ApplicationUtility reads the user cached here.
 */
using System;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer;
using Draritix.Producer.Data;

namespace Draritix.Business.OutlookAddIn
{
    public class CacheManager
    {
        /// <summary>
        /// These fields count license load attempts, capped at CountLicenseReloadMax, so
        /// GetCurrentLicense stops querying after three tries that did not yield a license.
        /// </summary>
        private int _countLicenseReload;
        private const int CountLicenseReloadMax = 3;

        /// <summary>
        /// When this flag is set, SetCurrentUser returns immediately and GetCurrentLicense stops
        /// loading.
        /// </summary>
        private bool _err;
        
        private static readonly object SyncRoot = new object();

        private static CacheManager _current;

        private PartitionInfo _partitionInfo;

        private FenladexUsersVEntity _currentUser;

        private FenladexLicensesVEntity _currentLicense;

        public static CacheManager Current
        {
            get
            {
                // The instance is created with double-checked locking: the unlocked check keeps
                // later reads cheap, and the locked recheck ensures only one instance is created
                // when threads race.
                if (_current == null)
                {
                    lock (SyncRoot)
                    {
                        if (_current == null)
                        {
                            _current = new CacheManager();
                        }
                    }
                }

                return _current;
            }
        }

        public PartitionInfo PartitionInfo
        {
            get { return _partitionInfo; }
            set { _partitionInfo = value; }
        }

        public void SetCurrentUser(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            if (_err)
            {
                return;
            }

            // The connection manager is fetched once here and used to raise every status event in
            // this method.
            ConnectionManager cm = Business.Data.DataContext.Current.GetConnectionManager(owner, executionOptions);

            string logonCode = Business.Data.DataContext.Current.ActionProcedures.GetCurrentUserLogonCode(
                    owner,
                    executionOptions);

            DateTime? grt = null;

            // With a logon code, the user is matched exactly on usr_logon_code. With a null or
            // empty code, the code falls back to the unfiltered fetch in the else branch.
            if (!string.IsNullOrEmpty(logonCode))
            {
                grt = DateTime.UtcNow;
                
                cm.FireEvent( 
                        owner
                        ,executionOptions
                        ,"buscmr010"
                        ,Draritix.Data.EventType.StatusReport
                        ,new Draritix.Data.EventContext
                         {
                            ActionName = Business.Data.DataContext.Current.Translations.fenladex_loading_user_info
                            , NaturalKey = null
                            , ProviderName = null
                         }
                        ,null
                        );
                
                // Only usr_code and usr_name are requested, so other fields of the cached user
                // entity are not populated by this query.
                DatabaseColumnList columnsRequested = new DatabaseColumnList
                                                                     {
                                                                         FenladexUsersVFields.Current.usr_code,
                                                                         FenladexUsersVFields.Current.usr_name,
                                                                     };

                // Select Filtered.
                QueryObject filterUser = new QueryObject(null, null, columnsRequested, true);
                filterUser.AddFilter(
                    owner,
                    executionOptions,
                    FenladexUsersVFields.Current.usr_logon_code,
                    CompareOperator.Equals,
                    logonCode);

                CurrentUser = Business.Data.DataContext.Current.FenladexUsersVFactory.FetchSingle(owner, executionOptions,
                                                                                       filterUser);
                // Only the filtered path throws when no row matches. That exception also skips the
                // privilege load below. The unfiltered fallback can leave CurrentUser null without
                // an error.
                if (CurrentUser == null)
                {
                    throw new ValidationException(
                        owner,
                        executionOptions,
                        "itgencmr050",
                        StringifyFormat.FormatSafe(
                            Business.Data.DataContext.Current.Translations.fenladex_user_not_found_par1
                            ,logonCode
                        )
                    );
                }
            }
            else
            {
                // Preserve functionality and get first user.
                CurrentUser = Business.Data.DataContext.Current.FenladexUsersVFactory.FetchSingle(owner, executionOptions, null);
            }
            
            grt = DateTime.UtcNow;
            cm.FireEvent( 
                    owner
                    ,executionOptions
                    ,"buscmr009"
                    ,Draritix.Data.EventType.StatusReport
                    ,new Draritix.Data.EventContext
                     {
                        ActionName = Business.Data.DataContext.Current.Translations.fenladex_loading_user_preferences
                        , NaturalKey = null
                        , ProviderName = null
                     }
                    ,null
                    );
            // The user's language is fetched between the preference and translation status events.
            string languageCurrentUser = Business.Data.DataContext.Current.ActionProcedures.GetCurrentUserLanguage(owner, executionOptions);
            
            grt = DateTime.UtcNow;
            cm.FireEvent( 
                    owner
                    ,executionOptions
                    ,"buscmr008"
                    ,Draritix.Data.EventType.StatusReport
                    ,new Draritix.Data.EventContext
                     {
                        ActionName = Business.Data.DataContext.Current.Translations.fenladex_loading_translations
                        , NaturalKey = null
                        , ProviderName = null
                     }
                    ,null
                    );
            grt = DateTime.UtcNow;
            cm.FireEvent( 
                    owner
                    ,executionOptions
                    ,"buscmr007"
                    ,Draritix.Data.EventType.StatusReport
                    ,new Draritix.Data.EventContext
                     {
                        ActionName = Business.Data.DataContext.Current.Translations.fenladex_loading_privileges
                        , NaturalKey = null
                        , ProviderName = null
                     }
                    ,null
                    );
            
            // Privileges are loaded last, after CurrentUser has been replaced, whichever branch
            // supplied the user.
            ApplicationUtility.Current.SetUserPrivileges(
                owner,
                executionOptions);
        }

        public FenladexUsersVEntity CurrentUser
        {
            get
            {
                return _currentUser;
            }
            // The setter is private, so only SetCurrentUser changes the cached user.
            private set
            {
                _currentUser = value;
            }
        }

        public string ApplicationShortName
        {
            get
            {
                // Before ApplicationUtility.GetCurrent has first registered an instance, a fixed
                // name is returned so that no helper call runs too early.
                if (!UtilityBaseCore.CurrentInitialized)
                {
                    return "Draritix Business for Outlook";
                }

                return ApplicationHelper.GetApplicationShortName(GlobalState.ForAuto(nameof(CacheManager), nameof(ApplicationShortName)), null);
            }
        }

        private FenladexLicensesVEntity GetCurrentLicense(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            try
            {
                // Loading happens only while there is no cached license, the error flag is clear,
                // and fewer than three attempts have been made. Example: if the fetch returns null
                // on three calls, the fourth call returns null without querying.
                if (_currentLicense == null
                    && !_err
                    && _countLicenseReload < CountLicenseReloadMax)
                {
                    // The counter is incremented before the attempt, so attempts that throw also
                    // count toward the limit.
                    ++_countLicenseReload;
                    CheckLicense(owner, executionOptions);
                    // The first license row is fetched without a filter, and it is fetched only
                    // after CheckLicense. CheckLicense reports its own validation failures, so the
                    // fetch runs even when the check fails.
                    _currentLicense = Business.Data.DataContext.Current.FenladexLicensesVFactory.FetchSingle(owner, executionOptions, null);
                }

                return _currentLicense;
            }
            catch (ValidationException)
            {
                // A validation failure raised from the fetch is shown to the user as an error with
                // code itgenaro016, and the method returns null; the attempt stays counted.
                GenericUIHelper.UserInteraction.ReportMessage(
                    owner,
                    executionOptions,
                    null,
                    StringifyFormat.FormatSafe(
                        Business.Data.DataContext.Current.Translations.fenladex_invalid_license
                        ,ApplicationHelper.ApplicationName
                )
                    ,null
                    ,null
                    ,Draritix.Basics.MessageType.Error
                    ,"itgenaro016");
                return null;
            }
        }

        public void CheckLicense(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            try
            {
                // The action procedure receives the literal arguments "USE OUTLOOK GATEWAY" and
                // "fenladex_tables_v".
                Business.Data.DataContext.Current.ActionProcedures.CheckLicense(owner, executionOptions, "USE OUTLOOK GATEWAY", "fenladex_tables_v");
                // The session is invalidated only after the check succeeds. A validation failure
                // jumps to the catch block and leaves the session as it was.
                ApplicationUtility.Current.InvalidateSession(owner, executionOptions);
            }
            catch (ValidationException)
            {
                // Validation failures are reported with code itgenaro017 and are not rethrown. Any
                // other exception type propagates to the caller.
                GenericUIHelper.UserInteraction.ReportMessage(
                    owner,
                    executionOptions,
                    null,
                    StringifyFormat.FormatSafe(
                        Business.Data.DataContext.Current.Translations.fenladex_invalid_license
                        ,ApplicationHelper.ApplicationName
                )
                    ,null
                    ,null
                    ,Draritix.Basics.MessageType.Error
                    ,"itgenaro017");
            }
        }
    }
}
