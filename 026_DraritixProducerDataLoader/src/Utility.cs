using System;
using System.Drawing;
using System.Linq;
using System.Reflection;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer;
using Draritix.Producer.Data;
using Draritix.Producer.DataLoader.Messages;
using Draritix.Producer.Windows.Forms;

namespace Draritix.Producer.DataLoader;

/// <summary>
/// The utility for Microsoft Excel integration with the producer libraries.
/// </summary>
public partial class Utility : UtilityBase
{
    /// <summary>
    /// Is one time initialization done?
    /// </summary>
    private bool initializeOneTimeDone = false;

    /// <summary>
    /// Lock on creation of the utility.
    /// </summary>
    private static readonly object utilityLock = new object();

    /// <summary>
    /// The owner used to access the current utility.
    /// </summary>
    private static readonly GlobalState ownerCurrent = GlobalState.ForAuto();

    /// <summary>
    /// The execution options used to access the current utility.
    /// </summary>
    private static readonly ExecutionOptions executionOptionsCurrent = ProducerExecutionOptions.GetExecutionOptions(owner, null, null, false);

    /// <summary>
    /// The assembly of this tool.
    /// </summary>
    private static Assembly executingAssembly = Assembly.GetExecutingAssembly();

    /// <summary>
    /// The number of current actions.
    /// </summary>
    private int currentActions = 0;

    /// <summary>
    /// The current user retrieved from the database.
    /// </summary>
    public FenladexUsersVEntity CurrentUser { get; private set; }

    /// <summary>
    /// The current set of preferences retrieved from the database.
    /// </summary>
    public FenladexSettingsVEntity Settings { get; private set; }

    /// <summary>
    /// Set the current user.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions"></param>
    public void SetCurrentUser(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // When the one-time flag is set, the whole sign-in sequence is skipped, so user, settings,
        // language, translations and privileges all keep their earlier values.
        if (initializeOneTimeDone)
        {
            return;
        }

        DataContext dc = DataContext.Current;

        ConnectionManager cm = dc.GetConnectionManager(owner, executionOptions);

        string userLogonCode = dc.ActionProcedures.GetCurrentUserLogonCode(owner, executionOptions);

        // With no logon code, the user is looked up without a filter instead of by logon code, and
        // a missing user is not treated as an error on that path.
        if (!String.IsNullOrEmpty(userLogonCode))
        {
            DateTime time0;

            time0 = DateTime.UtcNow;
            cm.FireEvent(owner, executionOptions, "itgenuty627", EventType.StatusReport, null, dc.Translations.fenladex_loading_user_info);

            DraritixTrace.WriteLine(
                owner, executionOptions, $"Get Draritix Producer user with log on code '{userLogonCode}'.", "itgenuty913");

            // Retrieve the current user information to allow for personalized output.
            //
            // Table 'fenladex_users_v'.
            //
            // Retrieve the information of the current user.
            //
            DatabaseColumnList fenladexUsersVroviaColumns =
                new DatabaseColumnList
                {
                    FenladexUsersVFields.Current.usr_code,
                    FenladexUsersVFields.Current.usr_name,
                    FenladexUsersVFields.Current.usr_email_address,
                    FenladexUsersVFields.Current.usr_phone_number,
                    FenladexUsersVFields.Current.usr_ldap_user
                };

            QueryObject fenladexUsersVrqObj = new QueryObject(null, null, fenladexUsersVroviaColumns, true);

            fenladexUsersVrqObj.AddFilter(
                owner,
                executionOptions,
                FenladexUsersVFields.Current.usr_logon_code,
                CompareOperator.Equals,
                userLogonCode);

            // Only usr_code and usr_name are requested, so other fields such as email, phone or
            // LDAP name may not be filled on a user fetched by logon code.
            CurrentUser = DataContext.Current.FenladexUsersVFactory.FetchSingle(
                owner,
                executionOptions,
                fenladexUsersVrqObj);

            // Apparently the account is not yet known in the provider.
            //
            if (CurrentUser == null)
            {
                // A logon code with no matching row stops startup with itgendlr003, and the logon
                // code is shown in the message. Settings, language and privileges are then never
                // loaded.
                throw new ValidationException(
                    owner,
                    executionOptions,
                    MessageCodes.itgendlr003,
                    DataContext.Current.Translations.fenladex_dlr001_user_message_par1.FormatSafe(userLogonCode));
            }

            // The measured time covers the status event, the trace line and the user fetch, so the
            // logged duration is more than the query alone.
            Double elapsed = (DateTime.UtcNow - time0).TotalMilliseconds;

            DraritixTrace.WriteLine(owner, executionOptions, "Action '{0}' took {1:F0} ms.".FormatSafe(
                "Get current user", elapsed), "itgenuty914", null, null, elapsed);
        }
        else
        {
            // With a null query, whichever single row the factory returns becomes the current
            // user. CurrentUser can stay null here, and the user getters then return null.
            CurrentUser = DataContext.Current.FenladexUsersVFactory.FetchSingle(owner, executionOptions, null);
        }

        // Retrieve the settings.
        DatabaseColumnList columnList = new DatabaseColumnList();

        // Only the interaction-registration flag is requested, because it is the only setting read
        // below.
        columnList.Add(FenladexSettingsVFields.Current.stg_register_ian_flag);

        var qo = new QueryObject(null, null, columnList, true);

        Settings = DataContext.Current.FenladexSettingsVFactory.FetchSingle(
            owner, executionOptions, qo);

        // Without a settings row the tool cannot decide on write interactions, so startup fails
        // hard rather than running with defaults.
        if (Settings == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenuty596",
                "Can't fetch the application settings.");
        }

        // A null flag counts as false, so interactions are written only when the setting is
        // explicitly true.
        cm.SetWriteInteractions(owner, executionOptions, Settings.stg_register_ian_flag ?? false);

        // Set the language and user environment.
        //
        DateTime time;

        time = DateTime.UtcNow;
        cm.FireEvent(owner, executionOptions, "itgenuty628", EventType.StatusReport, null, dc.Translations.fenladex_loading_user_preferences);
        string language = DataContext.Current.ActionProcedures.GetCurrentUserLanguage(owner, executionOptions);

        Double elapsedx0 = (DateTime.UtcNow - time).TotalMilliseconds;

        DraritixTrace.WriteLine(
            owner, executionOptions, $"Action '{"Get language"}' took {elapsedx0:F0} ms.", "itgenuty915", elapsedMilliseconds: elapsedx0);

        DateTime time1 = DateTime.UtcNow;

        // Is this different from last time?
        //
        if (UserSettings.LastLanguage != language)
        {
            UserSettings.LastLanguage = language;

            // The new language is stored before SetLanguageCode runs, so the saved settings and
            // the effective language agree.
            SaveApplicationSettings(owner, executionOptions, false);

            // After saving the settings, common services get informed of the effective language which then get's used.
            //
            ProducerExecutionOptions.SetLanguageCode(owner, executionOptions, language);
        }

        cm.FireEvent(owner, executionOptions, "itgenuty631", EventType.StatusReport, null, dc.Translations.fenladex_loading_translations);
        // Translations are refreshed on every call, even when the language is unchanged. This runs
        // after any language switch, so the translations follow the current language.
        RefreshTranslations(owner, executionOptions);

        Double elapsedx1 = (DateTime.UtcNow - time1).TotalMilliseconds;

        DraritixTrace.WriteLine(
            owner, executionOptions, $"Action '{"Refreshing translations"}' took {elapsedx1:F0} ms.", "itgenuty916", elapsedMilliseconds: elapsedx1);

        DateTime time2 = DateTime.UtcNow;
        cm.FireEvent(owner, executionOptions, "itgenuty630", EventType.StatusReport, null, dc.Translations.fenladex_loading_privileges);
        // Privileges are loaded last, after user, settings and translations are in place.
        SetUserPrivileges(owner, executionOptions);

        Double elapsedx2 = (DateTime.UtcNow - time2).TotalMilliseconds;

        DraritixTrace.WriteLine(owner, executionOptions, "Action '{0}' took {1:F0} ms.".FormatSafe(
            "Getting user privileges", elapsedx2), "itgenuty917", null, null, elapsedx2);
    }

    /// <summary>
    /// Increases and decreases the number of current actions.
    /// </summary>
    public bool SystemCurrentlyWorking
    {
        get
        {
            // This is a counter, not a plain flag. It reports working while at least one action is
            // open; for example, two sets to true followed by one set to false still report true.
            return currentActions > 0;
        }
        set
        {
            if (value)
            {
                currentActions++;
            }
            else
            {
                // Each false must pair with an earlier true. An extra false drives the count below
                // zero, and later true sets then fail to report working until the count climbs
                // back above zero.
                currentActions--;
            }
        }
    }

    /// <summary>
    /// Utility_ initializes a new instance.
    /// </summary>
    private Utility(
        GlobalState owner,
        ExecutionOptions executionOptions)
        : base()
    {
    }

    /// <summary>
    /// Gets the current instance of the utility or creates a new one.
    /// </summary>
    /// <param name="owner"></param>
    // [Cause: This method is used by the internal development design time provider.] 
#pragma warning disable S3400
    public static new Utility GetCurrent(GlobalState owner, ExecutionOptions executionOptions)
#pragma warning restore S3400
    {
        try
        {
            // Double-checked locking: the outer test avoids taking the lock on every call, and the
            // inner test stops two threads that both passed the outer test from each building a
            // utility.
            if (!CurrentInitialized)
            {
                lock (utilityLock)
                {
                    if (!CurrentInitialized)
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, "Initialize the utility of Data Loader.", "itgenuty911");
                        // UtilityBase takes the user interaction that the program registered before it creates its utility.
                        GenericUIHelper.UserInteraction = new Draritix.Producer.Windows.Forms.UserInteraction(owner, executionOptions, GetMasterApplication());
                        SetCurrent(owner, executionOptions,
                            new Utility(owner, executionOptions));
                        // The flag is set only after SetCurrent succeeds, so a failed construction
                        // is retried on the next call.
                        CurrentInitialized = true;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // This is a design-time only construct.
            //
            DraritixTrace.WriteLine(
                owner, executionOptions, $"Exception on utility construction: {ex}", "itgenuty912", traceLevel: LoggingLevel.Failure);

            // Any construction failure is rethrown as a system exception with translated text. A
            // ValidationException keeps its own message code; everything else is reported as
            // itgendlr001, and the original exception stays attached as the inner exception.
            throw new DraritixSystemException(
                owner, executionOptions,
                ex is ValidationException validationException ? validationException.MessageCode : MessageCodes.itgendlr001,
                Draritix.Basics.TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_init_error_msg"),
                Draritix.Basics.TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_init_error_hint"),
                innerException: ex);
        }

        // If the shared current utility is not of this class, callers get itgendlr004 instead of a
        // null or a wrong type.
        if (!(UtilityBase.Current is Utility result))
        {
            throw new DraritixSystemException(
                owner, executionOptions, MessageCodes.itgendlr004, "Utility could not be instantiated.");
        }

        return result;
    }

    public static Utility Current
    {
        get
        {
            // This uses the static owner and execution options created with the class, not those
            // of the caller.
            return GetCurrent(ownerCurrent, executionOptionsCurrent);
        }
    }

    /// <summary>
    /// The logo for the application in small size.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions"></param>
    /// <returns></returns>
    public override Bitmap GetApplicationLogoSmall(GlobalState owner, ExecutionOptions executionOptions)
    {
        return WindowsUIHelper.DataLoaderLogoSmall;
    }

    /// <summary>
    /// The logo for the application in small size.
    /// </summary>
    public Bitmap GetApplicationVariantLogoSmall(GlobalState owner, ExecutionOptions executionOptions, string ultimateProvider = null)
    {
        return WindowsUIHelper.GetDataLoaderVariantLogoSmall(owner, executionOptions, ultimateProvider);
    }

    /// <summary>
    /// The logo for the application in medium size.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions"></param>
    /// <returns></returns>
    public override Bitmap GetApplicationLogoMedium(GlobalState owner, ExecutionOptions executionOptions)
    {
        return WindowsUIHelper.DataLoaderLogoMedium;
    }

    /// <summary>
    /// The logo for the application in medium size.
    /// </summary>
    public override Bitmap GetApplicationVariantLogoMedium(GlobalState owner, ExecutionOptions executionOptions, string ultimateProvider = null)
    {
        return WindowsUIHelper.GetDataLoaderVariantLogoMedium(owner, executionOptions, ultimateProvider);
    }

    /// <summary>
    /// The logo for the application in large size.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions"></param>
    /// <returns></returns>
    public override Bitmap GetApplicationLogoLarge(GlobalState owner, ExecutionOptions executionOptions)
    {
        return WindowsUIHelper.DataLoaderLogoLarge;
    }

    /// <summary>
    /// The logo for the application in large size.
    /// </summary>
    public Bitmap GetApplicationVariantLogoLarge(GlobalState owner, ExecutionOptions executionOptions, string ultimateProvider = null)
    {
        return WindowsUIHelper.GetDataLoaderVariantLogoLarge(owner, executionOptions, ultimateProvider);
    }

    /// <summary>
    /// The logo to open the feedback form.
    /// </summary>
    public override Bitmap GetApplicationFeedbackLogo(GlobalState owner, ExecutionOptions executionOptions)
    {
        return Draritix.Producer.Windows.Forms.Properties.Resources.feedback_leeg_413x78;
    }

    /// <summary>
    /// The version of Microsoft Excel, if available.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions"></param>
    /// <returns></returns>
    public override Version GetOfficeVersion(GlobalState owner, ExecutionOptions executionOptions)
    {
        // No Excel here.
        //
        return null;
    }

    /// <summary>
    /// Execute custom actions after install or upgrade.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions"></param>
    public void ExecuteAfterInstallOrUpgradeActionsVsto(GlobalState owner, ExecutionOptions executionOptions)
    {
        // No Excel here.
    }

    public override bool CheckCompatibility(GlobalState owner, ExecutionOptions executionOptions)
    {
        try
        {
            ConnectionManager cm = DataContext.Current.GetConnectionManager(owner, executionOptions);

            string draretro = Draritix.Basics.DraretroUtility.GetDraretro(owner, executionOptions);

            string iuid = IuidUtility.GetIuid(owner, executionOptions, null, cm, draretro);

            // Logon checks run before the base compatibility check. When they throw, the base
            // check is never reached.
            DataContext.Current.ActionProcedures.ExecuteLogonChecks(
                owner, executionOptions,
                "fenladex_data_loader",
                cm.GetDatabaseFullName(owner, executionOptions),
                null,
                null,
                ApplicationHelper.UserLogonCodeWithDomain,
                ApplicationHelper.FullHostName,
                ApplicationHelper.GetApplicationName(owner, executionOptions),
                "Login",
                BaseSystemHelper.GetIpV6AddressDeviceInternal(owner, executionOptions, cm),
                BaseSystemHelper.GetIpV6AddressDeviceExternal(owner, executionOptions, cm, draretro, iuid));
            return base.CheckCompatibility(owner, executionOptions);
        }
        catch (Exception ex)
        {
            // Every failure, including a failed logon check, is handled here and turned into
            // false, so callers see a failed check rather than an exception.
            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            return false;
        }
    }

    /// <summary>
    /// Check the license for this tool.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions"></param>
    public void CheckLicense(GlobalState owner, ExecutionOptions executionOptions)
    {
        try
        {
            DataContext.Current.ActionProcedures.CheckLicense(owner, executionOptions, "USE DATA LOADER", "fenladex_tables_v");
            // The session is invalidated only after the licence check passes without an exception.
            InvalidateSession(owner, executionOptions);
        }
        catch (ValidationException)
        {
            // An invalid licence is reported to the user with itgendlr002 and is not rethrown, so
            // the caller carries on. Exceptions other than ValidationException still propagate.
            GenericUIHelper.ReportMessage(
                owner, executionOptions, null,
                DataContext.Current.Translations.fenladex_invalid_license.FormatSafe(ApplicationHelper.GetApplicationName(owner, executionOptions)),
                null,
                null,
                MessageType.Error,
                MessageCodes.itgendlr002);
        }
    }

    /// <summary>
    /// The full name of the current user.
    /// </summary>
    public override string UserFullName
    {
        get
        {
            // The user getters return null until a current user has been fetched.
            if (CurrentUser != null)
            {
                return CurrentUser.usr_name;
            }
            else
            {
                return null;
            }
        }
    }

    /// <summary>
    /// The email address of the current user.
    /// </summary>
    public override string UserEmailAddress
    {
        get
        {
            if (CurrentUser != null)
            {
                return CurrentUser.usr_email_address;
            }
            else
            {
                return null;
            }
        }
    }

    /// <summary>
    /// The phone number of the current user.
    /// </summary>
    public override string UserPhoneNumber
    {
        get
        {
            if (CurrentUser != null)
            {
                return CurrentUser.usr_phone_number;
            }
            else
            {
                return null;
            }
        }
    }

    /// <summary>
    /// The LDAP user name of the current user.
    /// </summary>
    public override string UserLdapUserName
    {
        get
        {
            if (CurrentUser != null)
            {
                return CurrentUser.usr_ldap_user;
            }
            else
            {
                return null;
            }
        }
    }

    /// <summary>
    /// The base URL of the Draritix Producer OData server.
    /// </summary>
    public override string ServerPrefixUrl
    {
        get
        {
            // There is no OData server prefix for this tool.
            return null;
        }
    }

    /// <summary>
    /// The name of the Visual Studio Tools for Office application.
    /// </summary>
    public override string VstoApplicationName
    {
        get
        {
            // There is no Office add-in name, since this tool does not run inside Excel.
            return null;
        }
    }
    /// <summary>
    /// The name of the application for internal purposes.
    /// </summary>
    public override String InternalName
    {
        get
        {
            // This fixed internal name identifies the tool and does not depend on the language.
            return "Draritix.Producer.DataLoader";
        }
    }

    /// <summary>
    /// The name of the product for the help file.
    /// </summary>
    public String HelpProductName
    {
        get
        {
            return "Draritix Data Loader";
        }
    }

    /// <summary>
    /// Get the help file with topics.
    /// </summary>
    /// <returns></returns>
    public string GetHelpFileLocationProducer(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Only the exact code "nl" selects the Dutch help file; any other value, including a
        // regional variant or null, gets the English file.
        String fileName = "nl".Equals(UserSettings.LastLanguage) ? "draritix-data-loader-nl.chm" : "draritix-data-loader-en.chm";

       // The help file is located through the additional-file search rather than a fixed path.
       return SearchAdditionalFile(owner, executionOptions, fileName);
    }

    /// <summary>
    /// No reports at this moment.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions"></param>
    /// <param name="function"></param>
    /// <returns></returns>
    public override Draritix.Data.Tree<String, ReportingMenuItem> GetMenusByFunction(GlobalState owner, ExecutionOptions executionOptions, String function)
    {
        // A null menu tree means no report menus for any function.
        return null;
    }

    /// <summary>
    /// No reports at this moment.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions"></param>
    /// <param name="reportingMenuItem"></param>
    /// <param name="entity"></param>
    public override void OpenReport(GlobalState owner, ExecutionOptions executionOptions, ReportingMenuItem reportingMenuItem, IEntity entity)
    {
        // No reports.
    }

    public override void OpenWebUrl(GlobalState owner, ExecutionOptions executionOptions, String url)
    {
        // No browser.
    }

    /// <summary>
    /// No WEB function.
    /// </summary>
    public override String OpenWebFunction
    {
        // A null value means no web function is offered.
        get { return null; }
    }
}
