/*
 * Supplies the query tool's part of UtilityBase as a singleton reached through Current, which
 * creates the instance on first use after registering the user interaction. It holds three
 * connection flags shared by CheckConnection and DisconnectConnection: hasConnectedBefore
 * short-circuits later checks until a disconnect clears it. SetCurrentUser, called at the end of
 * the logon chain, loads the current user and their preferences. The preferences set
 * UserSettings.LastLanguage, which later chooses the help file GetHelpFileLocationProducer
 * searches for. A counter behind SystemCurrentlyWorking lets nested true/false pairs balance out.
 * The remaining overrides return fixed resources, names or null.
 */
using System;
using System.Data.Common;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Draritix.Configuration;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;
using Draritix.Producer.QueryTool.Properties;

using Microsoft.VisualBasic.Devices;
using ValidationException = Draritix.Basics.ValidationException;

namespace Draritix.Producer.QueryTool
{
    /// <summary>
    /// Coordinates sessions and other general functions for the IQ form.
    /// </summary>
    public partial class Utility : UtilityBase
    {
        /// <summary>
        /// While this is true, SetCurrentUser does nothing at all.
        /// </summary>
        bool failedInitialize = false;

        /// <summary>
        /// CheckConnection sets this to true before an automatic attempt and on the path that finds
        /// a connection already made.
        /// </summary>
        bool allowConnect;

        /// <summary>
        /// Source for the singleton.
        /// </summary>
        private Utility()
        {
        }

        /// <summary>
        /// Singleton.
        /// </summary>
        public static new Utility Current
        {
            get
            {
                // Creation happens only on the first read; later reads find UtilityBase.Current
                // set and only cast it. The as cast yields null if a different UtilityBase
                // subclass was registered first.
                if (UtilityBase.Current == null)
                {
                    // UtilityBase takes the user interaction that the program registered before it creates its utility.
                    GenericUIHelper.UserInteraction = new UserInteraction(owner, executionOptions, GetMasterApplication());
                    SetCurrent(owner, executionOptions, new Utility());
                }

                return UtilityBase.Current as Utility;
            }
        }

        /// <summary>
        /// Whether a connection could be made based on the connection settings.
        /// Note that other factors such as authentication could also play a role.
        /// </summary>
        public override bool AllowConnect
        {
            get
            {
                return allowConnect;
            }
            set
            {
                allowConnect = value;
            }
        }

        /// <summary>
        /// CheckConnection stores the result of the base class's four-argument CheckConnection
        /// overload here.
        /// </summary>
        bool isConnected;

        public override bool IsConnected
        {
            get
            {
                return isConnected;
            }
            set
            {
                isConnected = value;
            }
        }

        /// <summary>
        /// CheckConnection sets this to true on every path that returns true, and
        /// DisconnectConnection clears it. While it is true, CheckConnection returns true at once
        /// unless forceReconnect is passed.
        /// </summary>
        bool hasConnectedBefore;

        /// <summary>
        /// Indicator for having an active connection.
        /// This is a minimum criterion for disconnecting.
        /// </summary>
        public override bool HasConnectedBefore
        {
            get
            {
                return hasConnectedBefore;
            }

            set
            {
                hasConnectedBefore = value;
            }
        }

        public override Icon ApplicationIcon
        {
            get
            {
                return Resources.Draritix_Producer_QueryTool;
            }
        }

        public override Bitmap ApplicationLogo
        {
            get
            {
                return Resources.sql_query_32;
            }
        }

        public override Bitmap ApplicationLogoLarge
        {
            get
            {
                return Resources.draritix_querytool;
            }
        }

        public override Bitmap ApplicationFeedbackLogo
        {
            get
            {
                return Resources.feedback_query_tool_413x78;
            }
        }

        string applicationName;

        public override string ApplicationName
        {
            get
            {
                // A null or empty cached name is recomputed on each read. The entry assembly's
                // title is used when present, otherwise the translated product name.
                if (String.IsNullOrEmpty(applicationName))
                {
                    AssemblyInfo assemblyInfo = AssemblyInfo.FromAssembly(Assembly.GetEntryAssembly());

                    if (assemblyInfo != null &&
                        !String.IsNullOrEmpty(assemblyInfo.Title))
                    {
                        applicationName = assemblyInfo.Title;
                    }
                    else
                    {
                        applicationName = DataContext.Current.Translations.fenladex_draritix_query_tool;
                    }
                }

                return applicationName;
            }
        }


        /// <summary>
        /// Checks the license.
        /// </summary>
        public void CheckLicense()
        {
            try
            {
                // Only a ValidationException is caught here; any other exception passes to the
                // caller, which in the logon chain fails the logon. Invalidate runs only after a
                // successful check.
                DataContext.Current.ActionProcedures.CheckLicense(
                    owner, executionOptions, "USE QUERY TOOL",
                    "fenladex_tables_v");

                Current.Invalidate(); // Because of changed options or having become disabled.
            }
            catch (ValidationException)
            {
                MessageBox.Show(
                   String.Format(
                       DataContext.Current.Translations.fenladex_invalid_license,
                       Current.ApplicationSystemName),
                   Current.ApplicationName,                       
                   MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Invalidate the form.
        /// </summary>
        public void Invalidate()
        {
        }

        public override string ApplicationSystemName
        {
            get
            {
                return ApplicationName;
            }
        }

        public override string ApplicationSystemNamePostfix
        {
            get { return ""; }
        }

        public override string ApplicationCopyrightText
        {
            get { return DataContext.Current.CopyrightText; }
        }

        public override string UserFullName
        {
            get 
            {
                // This stays null until SetCurrentUser has loaded a user.
                if (Current.CurrentUser != null)
                {
                    return Current.CurrentUser.usr_name;
                }

                return null; 
            }
        }

        public bool SystemCurrentlyWorking
        {
            // Each true increments the count and each false decrements it, so two sets to true
            // followed by one false still read as true.
            get { return systemCurrentlyWorking > 0; }
            set 
            { 
                if (value)
                {
                    systemCurrentlyWorking++;
                }
                else
                {
                    systemCurrentlyWorking--;
                }
            }
        }

        public override string ServerPrefixUrl
        {
            get 
            {
                return null;
            }
        }

        /// <summary>
        /// Checks the connection to the data source.
        /// </summary>
        public override bool CheckConnection(bool forceReconnect = false, bool silent = false)
        {
            // This fast path skips every check, even the keyboard, once a connection has succeeded
            // and no reconnect is forced.
            if (hasConnectedBefore && !forceReconnect)
            {
                return true;
            }
            else
            {
                Keyboard keyboard = new Keyboard();

                // An automatic attempt happens either when silent is set, or when auto logon is
                // on, Ctrl is not held and no reconnect is forced. It also needs a non-empty user
                // name and connection name, while an empty password is accepted because only null
                // is refused. For example, silent with user "a", password "" and a connection name
                // tries automatically even with Ctrl held.
                if (((UserSettings.GetAutoLogOn(owner, executionOptions) && !keyboard.CtrlKeyDown && !forceReconnect) ||
                    silent) &&
                    !String.IsNullOrEmpty(DataContextProvider.Current.Username) &&
                    DataContextProvider.Current.Password != null &&
                    !String.IsNullOrEmpty(Current.ConnectionName))
                {
                    try
                    {
                        Current.AllowConnect = true;

                        // This calls the base overload that takes the owner and options. Passing
                        // true as its last argument differs from the silent flag of this method.
                        Current.IsConnected = Current.CheckConnection(owner, executionOptions, forceReconnect, true);

                        if (!Current.IsConnected)
                        {
                            // A failed automatic attempt falls back to the connect dialog, and its
                            // result decides the return value.
                            if (ShowConnectDialog())
                            {
                                hasConnectedBefore = true;
                                return true;
                            }
                        }
                        else
                        {
                            hasConnectedBefore = true;
                            return true;
                        }
                    }
                    catch (Exception exception)
                    {
                        // An exception during the automatic attempt is reported, and the dialog is
                        // still offered.
                        Current.HandleUnexpectedException(exception);

                        if (ShowConnectDialog())
                        {
                            hasConnectedBefore = true;
                            return true;
                        }
                    }
                }
                else
                {
                    if (ShowConnectDialog())
                    {
                        hasConnectedBefore = true;
                        return true;
                    }
                    else
                    {
                        // Even when the dialog is cancelled, a connection already recorded in
                        // IsConnected counts as success and also sets AllowConnect.
                        if (Current.IsConnected)
                        {
                            hasConnectedBefore = true;
                            Current.AllowConnect = true;
                            return true;
                        }
                    }
                }
            }

            // Reached when no attempt succeeded, leaving hasConnectedBefore false so the next call
            // tries again.
            return false;
        }

        public override void DisconnectConnection()
        {
            // Clearing the flag first makes the next CheckConnection do a full check instead of
            // returning at once.
            hasConnectedBefore = false;

            Current.Invalidate();

            DataContext.Current.ConnectionManager.Close(owner, executionOptions);
        }


        public override bool ShowConnectDialog()
        {
            if (base.ShowConnectDialog())
            {
                return true;
            }

            return false;
        }

        public void ReInitialize()
        {
        }

        public FenladexUsersVEntity CurrentUser
        {
            get { return currentUser; }
        }

        public FenladexContextSettingsVEntity UserPreferences
        {
            get { return userPreferences; }
        }

        int systemCurrentlyWorking;
        FenladexUsersVEntity currentUser;
        FenladexContextSettingsVEntity userPreferences;

        public void SetCurrentUser()
        {
            if (!failedInitialize)
            {
                // The chained assignment stores the database's current logon code both in
                // DataContextProvider.Username and in userName.
                var userName = DataContextProvider.Current.Username = DataContext.Current.ActionProcedures.GetCurrentUserLogonCode(owner, executionOptions);

                // A null or empty logon code skips loading the user and preferences, yet
                // translations and privileges below are still refreshed.
                if (!String.IsNullOrEmpty(userName))
                {
                    currentUser = DataContext
                                    .Current
                                    .FenladexUsersVFactory
                                    .FetchUsingUkLogonCode(userName);

                    if (currentUser == null)
                    {
                        throw new Exception(String.Format("The user '{0}' could not be found.", userName));
                    }

                    // The preferences are fetched with a new, empty QueryObject, and a null result
                    // throws below.
                    userPreferences = DataContext
                                        .Current
                                        .FenladexContextSettingsVFactory
                                        .FetchSingle(owner, executionOptions, new QueryObject());

                    if (userPreferences == null)
                    {
                        throw new Exception(String.Format("The user preferences for user '{0}' could not be loaded.", userName));
                    }

                    // This language later decides which help file GetHelpFileLocationProducer
                    // searches for.
                    UserSettings.LastLanguage = userPreferences.lge_code;
                }

                // Translations are refreshed after LastLanguage may have changed, and privileges
                // are set last.
                Current.RefreshTranslations(owner, executionOptions);

                Current.SetUserPrivileges(owner, executionOptions);
            }
        }
        public override string VstoApplicationName
        {
            get { return null; }
        }

        /// <summary>
        /// The name of this executable.
        /// </summary>
        public override string InternalName
        {
            get
            {
                return "Draritix.Producer.QueryTool";
            }
        }


        /// <summary>
        /// Gets the help file location of Producer.
        /// </summary>
        /// <returns>Fully qualified path of help file, or null if not found.</returns>
        public override string GetHelpFileLocationProducer()
        {
            // Three folders are searched in order: the application data directory, the
            // executable's folder, and the folder of the application's own configuration file.
            var location = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            var applicationDataDirectory = FileLocations.GetApplicationDataDirectory(owner, executionOptions);

            var localSettingsPath =
                System.IO.Path.GetDirectoryName(
                    System.Configuration
                        .ConfigurationManager
                        .OpenExeConfiguration(
                            System.Configuration.ConfigurationUserLevel.None)
                        .FilePath);

            // LastLanguage "nl" selects the .nl.chm file, and any other value, including null,
            // selects the .en.chm file. The first existing path wins, so a file in the application
            // data directory hides one beside the executable.
            switch (UserSettings.LastLanguage)
            {
                case "nl":
                    {
                        var fileName = "Draritix.Producer.QueryTool.nl.chm";

                        var fullPath = Path.Combine(applicationDataDirectory, fileName);
                        if (File.Exists(fullPath))
                        {
                            return fullPath;
                        }

                        fullPath = Path.Combine(location, fileName);
                        if (File.Exists(fullPath))
                        {
                            return fullPath;
                        }

                        fullPath = Path.Combine(localSettingsPath, fileName);
                        if (File.Exists(fullPath))
                        {
                            return fullPath;
                        }

                        break;
                    }
                default:
                    {
                        var fileName = "Draritix.Producer.QueryTool.en.chm";

                        var fullPath = Path.Combine(applicationDataDirectory, fileName);

                        if (File.Exists(fullPath))
                        {
                            return fullPath;
                        }

                        fullPath = Path.Combine(location, fileName);

                        if (File.Exists(fullPath))
                        {
                            return fullPath;
                        }

                        fullPath = Path.Combine(localSettingsPath, fileName);
                        if (File.Exists(fullPath))
                        {
                            return fullPath;
                        }

                        break;
                    }
            }

            // Reached when the chosen file exists in none of the three folders, since an "nl" miss
            // does not go on to look for the .en.chm file.
            return null;
        }


        public override Draritix.Data.Tree<String, ReportingMenuItem> GetMenusByFunction(string function)
        {
            return null;
        }

        public override void OpenReport(ReportingMenuItem reportingMenuItem, IEntity entity)
        {
            return;
        }

        public override void OpenWebUrl(string url)
        {
            return;
        }

        public override string OpenWebFunction
        {
            get { return null; }
        }
    }
}
