/*
 * Builds the add-in's Office ribbon tab and keeps its buttons in step with the connection state
 * and the user's privileges. The constructor gathers ten custom-button slots. The Load event
 * records the UI thread and starts startup work on a thread-pool task. That work runs the early
 * compatibility and warm-up steps, reports their errors, subscribes a DelayedLogOn handler that
 * runs the staged log-on sequence, and subscribes a StatusChange handler that reloads partitions
 * and re-runs ConfigureRibbon after a successful log-on or a disconnect. ActivateRibbonButton and
 * DeactivateRibbonButton let other code put handlers on the custom slots, with _customButtons
 * recording which key holds which slot.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using Draritix.Basics;
using Draritix.Business.Data;
using Draritix.Business.Windows.Forms;
using Draritix.Data;
using Draritix.Producer;
using Draritix.Producer.Data;
using Draritix.Producer.Office;
using Draritix.Producer.Windows.Forms;
using Microsoft.Office.Tools.Ribbon;
using Application = Microsoft.Office.Interop.Outlook.Application;
using Assembly = System.Reflection.Assembly;
using File = System.IO.File;
using Keys = System.Windows.Forms.Keys;
using Resources = Draritix.Business.Windows.Forms.Properties.Resources;

namespace Draritix.Business.OutlookAddIn
{
    /// <summary>
    /// Toevoegingen aan lint voor Outlook.
    /// </summary>
    public class ActionsRibbon : RibbonBase, IActionRibbon
    {
        #region Private instance fields

        private static readonly GlobalState _owner =
             GlobalState.ForAuto("ActionsRibbon", "_owner");

        /// <summary>
        /// Static, so one source is shared by every instance and exposed through
        /// StartupCancellationToken. Its token is handed to Task.Run in ThisAddIn_Load.
        /// ThisAddIn_StartupAsync never reads the token, so cancelling only keeps the startup task
        /// from starting if it has not begun yet.
        /// </summary>
        private static readonly CancellationTokenSource startupCancellationToken =
             new CancellationTokenSource();

        /// <summary>
        /// Owner context passed by the constructor and by every click handler to the actions they
        /// call and to error reporting.
        /// </summary>
        private static readonly GlobalState GS =
             GlobalState.ForAuto("ActionsRibbon", "owner");

        /// <summary>
        /// Default options built from GS. Error reporting in the click handlers always uses these.
        /// Several handlers pass a fresh default(ExecutionOptions) to the action itself instead.
        /// </summary>
        private static readonly ExecutionOptions _executionOptions =
             ExecutionOptions.GetDefaultExecutionOptions(GS, null, null, false, "executionOptions");

        /// <summary>
        /// Maps a caller's key to the slot button it currently occupies. A slot counts as taken
        /// only while it appears as a value here, which is what ActivateRibbonButton tests.
        /// </summary>
        private Dictionary<string, RibbonButton> _customButtons;
        /// <summary>
        /// Fixed pool of ten slot buttons, filled in the constructor in the order Custom1Button to
        /// Custom10Button. ActivateRibbonButton hands out the first slot in this order that is not
        /// yet taken.
        /// </summary>
        private List<RibbonButton> _additionalCustomButtons;

        private const int commandStatusRestoreInterval = 500; // ms

        /// <summary>
        /// Keeps the early compatibility check and warm-up to one run per instance. It is set only
        /// when ApplicationUtility.GetCurrent succeeded, and it is set even if both steps then
        /// failed.
        /// </summary>
        private bool _initialized;

        #endregion Private instance fields

        #region Public static properties

        /// <summary>
        /// Canceltoken required for startup.
        /// </summary>
        public static CancellationTokenSource StartupCancellationToken
        {
            get
            {
                // Returns the single static source created with the class, so every caller gets
                // the same instance.
                return ActionsRibbon.startupCancellationToken;
            }
        }

        #endregion Public static properties

        #region Private static properties

        /// <summary>
        /// Translations of the current data context.
        /// </summary>
        private static Draritix.Producer.Data.Translations Data
        {
            get
            {
                // Read again on each access, so it follows whatever DataContext.Current is at that
                // moment. The cast throws if the context supplies a Translations object of another
                // type.
                return (Draritix.Producer.Data.Translations)DataContext.Current.Translations;
            }
        }

        #endregion Private static properties

        #region Public construction

        /// <summary>
        /// Constructor.
        /// </summary>
        public ActionsRibbon() :
            base(AddInHost.OfficeFactory.GetRibbonFactory())
        {
            // Sits outside the try block, so an exception thrown here is not caught by this
            // constructor.
            ErrorToTrace.Initialize(GS, _executionOptions, null);

            try
            {
                // Creates every ribbon control through Factory. It must run before the slot list
                // is filled, or the Custom fields added below would still be null.
                InitializeComponent();

                // Capacity 10 matches the ten slot buttons added below.
                _customButtons =
                    new Dictionary<string, RibbonButton>(10);

                _additionalCustomButtons =
                    new List<RibbonButton>(10);

                // The order of these adds sets the fill order. With no keys active, the first
                // ActivateRibbonButton call gets Custom1Button.
                _additionalCustomButtons.Add(
                    Custom1Button);
                _additionalCustomButtons.Add(
                    Custom2Button);
                _additionalCustomButtons.Add(
                    Custom3Button);
                _additionalCustomButtons.Add(
                    Custom4Button);
                _additionalCustomButtons.Add(
                    Custom5Button);
                _additionalCustomButtons.Add(
                    Custom6Button);
                _additionalCustomButtons.Add(
                    Custom7Button);
                _additionalCustomButtons.Add(
                    Custom8Button);
                _additionalCustomButtons.Add(
                    Custom9Button);
                _additionalCustomButtons.Add(
                    Custom10Button);
            }
            catch (Exception e)
            {
                // If InitializeComponent throws, the list and dictionary stay null. A later
                // ActivateRibbonButton or DeactivateRibbonButton call then throws inside its own
                // try and is reported there.
                ApplicationErrorHelper.HandleUnexpectedException(GS, _executionOptions, default, e);
            }
        }

        /// <summary>
        /// Load the add-in.
        /// </summary>
        /// <param name="sender">Requesting sender</param>
        /// <param name="e">Requested events.</param>
        private void ThisAddIn_Load(object sender, RibbonUIEventArgs e)
        {
            // The startup task receives default options, not the static _executionOptions.
            var executionOptions =
                 default(ExecutionOptions);

            try
            {
                // Captured here, on the thread that raises Load. The startup work below runs on a
                // thread-pool thread, where CurrentDispatcher would yield a different thread.
                Draritix.Producer.Windows.Forms.UIHelper.UIThread =
                     System.Windows.Threading.Dispatcher.CurrentDispatcher.Thread;

                // Fire-and-forget: the task is not awaited, so Load returns at once. Exceptions
                // inside ThisAddIn_StartupAsync are caught there and do not come back here.
                Task.Run(() => ThisAddIn_StartupAsync(GS, executionOptions), startupCancellationToken.Token);
            }
            catch (Exception ex)
            {
                // Only failures in recording the UI thread or scheduling the task reach this
                // handler. They are shown to the user against the master application.
                IUserInteraction userInteraction =
                     new Draritix.Producer.Windows.Forms.UserInteraction(GS, executionOptions, UtilityBaseCore.GetMasterApplication());

                UtilityBaseCore.HandleUnexpectedExceptionStatic(GS, executionOptions, default, ex, userInteraction);
            }
        }

        /// <summary>
        /// Start the add-in.
        /// </summary>
        /// <param name="owner">GlobalState context from which this method was called.</param>
        /// <param name="executionOptions">Optional execution options to use.</param>
        private void ThisAddIn_StartupAsync(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Collects failures from the early steps so they can be reported once. The count later
            // picks either a single report or an aggregate.
            var exceptions = new List<Exception>();

            try
            {
                ApplicationUtility utility;

                try
                {
                    // On failure the utility stays null. That skips the compatibility check and
                    // warm-up, but the connection-manager hookup below still runs.
                    utility = ApplicationUtility.GetCurrent(owner, executionOptions);
                }
                catch (Exception ex)
                {
                    utility = default;
                    exceptions.Add(ex);
                }

                // When the utility is null, at most one exception can be collected. So the
                // aggregate branch is reached only when the utility was obtained and both steps
                // below failed.
                if (utility is not null && !_initialized)
                {
                    try
                    {
                        // Each step has its own try, so a failure in the compatibility check does
                        // not prevent the warm-up.
                        utility.CheckEarlyCompatibility(owner, executionOptions);
                    }
                    catch (Exception e)
                    {
                        exceptions.Add(e);
                    }

                    try
                    {
                        GenericUIHelper.WarmUpInBackground(owner, executionOptions);
                    }
                    catch (Exception e)
                    {
                        exceptions.Add(e);
                    }

                    // Set after both attempts whatever their outcome, so a failed step is not
                    // retried by a later run on this instance.
                    _initialized = true;
                }

                // One exception is reported as it is. For example, if the compatibility check and
                // the warm-up both throw, Count is 2 and the else branch wraps both in one
                // AggregateException.
                if (exceptions.Count == 1)
                {
                    IUserInteraction userInteraction =
                        new Draritix.Producer.Windows.Forms.UserInteraction(owner, executionOptions, UtilityBaseCore.GetMasterApplication());

                    UtilityBaseCore.HandleUnexpectedExceptionDuringBoot(owner, executionOptions, default, exceptions[0], false, userInteraction);
                }
                else if (exceptions.Count != 0)
                {
                    // Translations may not be resolved this early in startup. A null helper is
                    // passed then, and the English text given below is supplied as the default.
                    ITranslationsHelper translationsHelper = Helpers.TranslationsIsResolved ? Helpers.Translations : null;

                    string messageErrorsOccurred =
                        DataUtility.GetTranslationWithDefault(owner, executionOptions, translationsHelper, @"fenladex_errors_during_start_up", "Several errors occurred during start up.");

                    IUserInteraction userInteraction =
                        new Draritix.Producer.Windows.Forms.UserInteraction(owner, executionOptions, UtilityBaseCore.GetMasterApplication());

                    UtilityBaseCore.HandleUnexpectedExceptionDuringBoot(owner, executionOptions, default, new AggregateException(messageErrorsOccurred, exceptions), false, userInteraction);
                }

                try
                {
                    // Fetched once and captured by the DelayedLogOn closure, so the handler uses
                    // this connection manager when it runs later.
                    var cm =
                        ((DataContextBase)DataContext.Current).GetConnectionManager(owner, executionOptions);

                    // Passes the add-in's version with the connection manager so Office user
                    // information can be gathered before any log-on.
                    BaseSystemHelper.GetOfficeUserInformation(owner, executionOptions, cm, AddInHost.AddInInstance.VersionInfo.Version);

                    // The handler runs the log-on sequence in stages. Before each stage it fires a
                    // StatusReport event with its own code and translated action name. A failing
                    // stage stops all later ones, because the single catch at the end returns.
                    cm.DelayedLogOn +=
                        delegate(object s, DelayedLogOnEventArgs step)
                        {
                            try
                            {
                                string draretro =
                                    DraretroUtility.GetDraretro(owner, executionOptions);

                                // GetIuid takes the draretro value, so this call depends on the
                                // line above.
                                string iuid =
                                    IuidUtility.GetIuid(owner, executionOptions, null, cm, draretro);

                                // This internal address is sent with the log-on call.
                                // ExecuteLogonChecks looks the internal address up again instead
                                // of reusing this value.
                                var currentInternalIpAddress =
                                    BaseSystemHelper.GetIpV6AddressDeviceInternal(owner, executionOptions, cm);

                                var currentInternalIpAddressText =
                                    currentInternalIpAddress?.GetDatabaseString();

                                var cc =
                                    step.CredentialsContainer;

                                // Only the first credentials entry is used. A null container gives
                                // a null login and password, which are still passed to
                                // RestrictedAccessLogOn.
                                var login =
                                    cc?.FirstOrDefault().Value?.UserLogOnCode;

                                var passw =
                                    cc?.FirstOrDefault().Value?.Password;

                                var database =
                                    cm.GetActiveDatabase(owner, executionOptions);

                                var startDateTimeUtc =
                                     DateTime.UtcNow;

                                // Action name comes from the current translations, so listeners
                                // see a localized stage label.
                                var eventContext =
                                    new EventContext
                                    {
                                        ActionName = Data.fenladex_logging_on,
                                        NaturalKey = null,
                                        ProviderName = null
                                    };

                                // Fired before the log-on call, so listeners see the stage before
                                // its work starts.
                                cm.FireEvent(owner, executionOptions, "bustan001", EventType.StatusReport, eventContext);

                                // Sends the credentials with the host, internal address, session
                                // id, auto-logon setting, application name, version label and
                                // Windows user name. If it throws, none of the later checks, the
                                // license check or the add-in load run.
                                DataContext.Current.ActionProcedures.
                                    RestrictedAccessLogOn(owner, executionOptions, ApplicationHelper.ApplicationName, @"Log on", login, passw, @"Log on", currentInternalIpAddress, ApplicationHelper.FullHostName, null, cm.SessionId, UserSettings.AutoLogOn, default, ApplicationHelper.ApplicationName, ApplicationHelper.CurrentVersionLabel(owner, executionOptions), Environment.UserName);

                                var compatibilityStartDateTimeUtc =
                                     DateTime.UtcNow;

                                var eventContextCompatibility =
                                    new EventContext
                                    {
                                        ActionName = Data.fenladex_checking_compatibility,
                                        NaturalKey = null,
                                        ProviderName = null
                                    };

                                // Announces the log-on checks stage before ExecuteLogonChecks
                                // runs.
                                cm.FireEvent(owner, executionOptions, "bustan002", EventType.StatusReport, eventContextCompatibility);

                                // The external address lookup needs the draretro and iuid computed at
                                // the top of this handler, so those two calls must stay before
                                // this one.
                                DataContext.Current.ActionProcedures.
                                    ExecuteLogonChecks(owner, executionOptions, null, ApplicationHelper.GetConnectionDescriptionLong(owner, executionOptions), null, null, ApplicationHelper.UserLogonCodeWithDomain, ApplicationHelper.FullHostName, ApplicationHelper.ApplicationName, @"Login", BaseSystemHelper.GetIpV6AddressDeviceInternal(owner, executionOptions, cm), BaseSystemHelper.GetIpV6AddressDeviceExternal(owner, executionOptions, cm, draretro, iuid, false));

                                var startDateTimeLicenseUtc =
                                     DateTime.UtcNow;

                                var eventContextLicense =
                                    new EventContext
                                    {
                                        ActionName = Data.fenladex_checking_license,
                                        NaturalKey = null,
                                        ProviderName = null
                                    };

                                // License stage report, fired before CacheManager checks the
                                // license.
                                cm.FireEvent(owner, executionOptions, "bustan003", EventType.StatusReport, eventContextLicense);

                                // Runs after the log-on checks and before the second compatibility
                                // check. Its result reaches this handler only by throwing.
                                CacheManager.Current.CheckLicense(owner, executionOptions);

                                var compatibilityAfterlicensingStartDateTimeUtc =
                                     DateTime.UtcNow;

                                var eventContextLicenseCompatibility =
                                    new EventContext
                                    {
                                        ActionName = Data.fenladex_checking_compatibility,
                                        NaturalKey = null,
                                        ProviderName = null
                                    };

                                // Announces the compatibility check made after licensing.
                                cm.FireEvent(owner, executionOptions, "bustan004", EventType.StatusReport, eventContextLicenseCompatibility);

                                // A false result ends the handler quietly: no error is shown here,
                                // add-ins are not loaded and the current user is not set.
                                if (!ApplicationUtility.Current.CheckCompatibility(owner, executionOptions))
                                    return;

                                var addInStartDateTimeLicenseUtc =
                                     DateTime.UtcNow;

                                var eventContextAddIn =
                                    new EventContext
                                    {
                                        ActionName = Data.fenladex_loading_addins,
                                        NaturalKey = null,
                                        ProviderName = null
                                    };

                                cm.FireEvent(owner, executionOptions, "bustan005", EventType.StatusReport, eventContextAddIn);

                                // Add-ins are loaded only after log-on, checks, license and
                                // compatibility all passed.
                                ApplicationUtility.Current.LoadAddIns(owner, executionOptions);

                                // Current user is set last, after add-ins are loaded.
                                CacheManager.Current.SetCurrentUser(owner, executionOptions);

                                return;
                            }
                            catch (Exception ex)
                            {
                                // Any stage's exception lands here and is shown to the user. The
                                // stages after the failing one are skipped.
                                IUserInteraction userInteraction =
                                    new Draritix.Producer.Windows.Forms.UserInteraction(owner, executionOptions, UtilityBaseCore.GetMasterApplication());

                                UtilityBaseCore.HandleUnexpectedExceptionStatic(owner, executionOptions, default, ex, userInteraction);

                                return;
                            }
                        };
                }
                catch (Exception ex)
                {
                    // Only failures from getting the connection manager, reading user information
                    // or subscribing reach this handler. Errors raised later inside the
                    // DelayedLogOn handler are handled within it.
                    IUserInteraction userInteraction =
                       new Draritix.Producer.Windows.Forms.UserInteraction(owner, executionOptions, UtilityBaseCore.GetMasterApplication());

                    UtilityBaseCore.HandleUnexpectedExceptionStatic(owner, executionOptions, default, ex, userInteraction);
                }

                // When the core is not initialized, no StatusChange handler is attached and
                // ConfigureRibbon is not called. The ribbon then keeps the state
                // InitializeComponent gave it, with the tab hidden.
                if (UtilityBaseCore.CurrentInitialized)
                {
                    ((DataContextBase)DataContext.Current).GetConnectionManager(owner, executionOptions).StatusChange +=
                        delegate(object s, StatusChangeEventArgs step)
                        {
                            try
                            {
                                // After a successful log-on, partitions are reloaded, the ribbon
                                // is reconfigured and the two variant logos are refreshed. A
                                // disconnect does the same without the logos. Every other event
                                // type is ignored.
                                if (step.EventType == EventType.LogOnSucceeded)
                                {
                                    OfficeUtility.LoadPartitions(step.Owner, step.ExecutionOptions, this, PartitionRibbonMenu);
                                    ConfigureRibbon(step.Owner, step.ExecutionOptions);

                                    QueryToolButton.Image =
                                        WindowsUIHelper.GetQueryToolVariantLogoMedium(step.Owner, step.ExecutionOptions, null);

                                    StudioButton.Image =
                                        WindowsUIHelper.GetStudioVariantLogoMedium(step.Owner, step.ExecutionOptions, null);
                                }
                                else if (step.EventType == EventType.Disconnected)
                                {
                                    OfficeUtility.LoadPartitions(step.Owner, step.ExecutionOptions, this, PartitionRibbonMenu);
                                    ConfigureRibbon(step.Owner, step.ExecutionOptions);
                                }
                            }
                            catch (Exception e)
                            {
                                // Errors are reported with the event's own owner and options, not
                                // the ones captured from startup.
                                ApplicationErrorHelper.HandleUnexpectedException(step.Owner, step.ExecutionOptions, default, e);
                            }

                            // Returns true for every event, including the ignored types and those
                            // that failed above.
                            return true;
                        };

                    // Initial population. The handler above only reacts to later state changes, so
                    // without this the partition menu and labels would stay at their designer
                    // defaults until the first event.
                    OfficeUtility.LoadPartitions(owner, executionOptions, this, PartitionRibbonMenu);
                    ConfigureRibbon(owner, executionOptions);
                }
            }
            catch (Exception e)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, default, e);
            }
        }

        #endregion Public construction

        #region Protected instance methods

        /// <summary>
        /// Configure the ribbon according to the connection state and the user's privileges.
        /// </summary>
        /// <param name="owner">GlobalState context from which this method was called.</param>
        /// <param name="executionOptions">Optional execution options to use.</param>
        private void ConfigureRibbon(GlobalState owner, ExecutionOptions executionOptions)
        {
            try
            {
                // Read once. Its IsLoggedOn flag drives both the Disconnect button's state and the
                // connected or disconnected branch further down.
                var cm =
                    ((DataContextBase)DataContext.Current).GetConnectionManager(owner, executionOptions);

                if (ActionsTab is not null)
                {
                    // Falls back to the fixed tab label when no short application name is
                    // available.
                    ActionsTab.Label = ApplicationHelper.GetApplicationShortName(owner, executionOptions) ?? @"Draritix Business";
                }

                if (AboutActionButton != null)
                {
                    // This pattern repeats for most buttons: a translated label, a super tip built
                    // from translated text plus the button's privilege key, and visibility granted
                    // only when the user holds that privilege.
                    OfficeUtility.SetRibbonButtonLabel(owner, executionOptions, AboutActionButton, Data.fenladex_about);
                    AboutActionButton.SuperTip = WindowsUIHelper.AddTipTextWithFunction(owner, executionOptions, Data.fenladex_about_supertip, @"fenladex_about", AboutActionButton);
                    AboutActionButton.Visible = ApplicationUtility.Current.IsUserPrivileged(owner, executionOptions, @"fenladex_about");
                }

                if (ConfigurationActionButton != null)
                {
                    OfficeUtility.SetRibbonButtonLabel(owner, executionOptions, ConfigurationActionButton, Data.fenladex_configuration);
                    ConfigurationActionButton.SuperTip = WindowsUIHelper.AddTipTextWithFunction(owner, executionOptions, Data.fenladex_generic_configuration_supertip, @"fenladex_configuration", ConfigurationActionButton);
                    ConfigurationActionButton.Visible = ApplicationUtility.Current.IsUserPrivileged(owner, executionOptions, @"fenladex_configuration");
                }

                if (PreferencesActionButton != null)
                {
                    OfficeUtility.SetRibbonButtonLabel(owner, executionOptions, PreferencesActionButton, Data.fenladex_preferences);
                    PreferencesActionButton.SuperTip = WindowsUIHelper.AddTipTextWithFunction(owner, executionOptions, Data.fenladex_preferences_supertip, @"fenladex_preferences", PreferencesActionButton);
                    PreferencesActionButton.Visible = ApplicationUtility.Current.IsUserPrivileged(owner, executionOptions, @"fenladex_preferences");
                }

                if (CustomizationsGroup != null)
                {
                    CustomizationsGroup.Label = Data.fenladex_customizations;
                }

                if (ConnectionGroup != null)
                {
                    ConnectionGroup.Label = Data.fenladex_connection;
                }

                if (HelpGroup != null)
                {
                    HelpGroup.Label = Data.fenladex_help;
                }

                if (QuickActionsGroup != null)
                {
                    QuickActionsGroup.Label = Data.fenladex_quick_actions;
                }

                if (LogOnButton != null)
                {
                    LogOnButton.Image = Draritix.Producer.Windows.Forms.Properties.Resources.connect_32;
                    OfficeUtility.SetRibbonButtonLabel(owner, executionOptions, LogOnButton, Data.fenladex_connect);
                    LogOnButton.SuperTip = WindowsUIHelper.AddTipTextWithFunction(owner, executionOptions, Data.fenladex_generic_connect_supertip, @"fenladex_connect", LogOnButton);
                    LogOnButton.Visible = ApplicationUtility.Current.IsUserPrivileged(owner, executionOptions, @"fenladex_connect");
                }

                if (DisconnectButton != null)
                {
                    OfficeUtility.SetRibbonButtonLabel(owner, executionOptions, DisconnectButton, Data.fenladex_disconnect);
                    DisconnectButton.SuperTip = WindowsUIHelper.AddTipTextWithFunction(owner, executionOptions, Data.fenladex_generic_disconnect_supertip, @"fenladex_disconnect", DisconnectButton);
                    DisconnectButton.Visible = ApplicationUtility.Current.IsUserPrivileged(owner, executionOptions, @"fenladex_disconnect");
                    // Enabled follows the logged-on state. The branch further down sets Enabled
                    // again on the same basis.
                    DisconnectButton.Enabled = cm.IsLoggedOn;
                }

                if (LogOnSplitButton != null)
                {
                    // Label and tip set here are overwritten by the connection-dependent block at
                    // the end of the method. That later block is what the user finally sees.
                    OfficeUtility.SetRibbonSplitButtonLabel(owner, executionOptions, LogOnSplitButton, Data.fenladex_connect);
                    // Unlike the other buttons, the second text passed is translated text rather
                    // than a privilege key.
                    LogOnSplitButton.SuperTip = WindowsUIHelper.AddTipTextWithFunction(owner, executionOptions, Data.fenladex_generic_connect_supertip, Data.fenladex_access_is_not_secured, LogOnSplitButton);
                    // The split button's own button part is enabled by privilege. The control
                    // itself is always made visible, so the drop-down stays reachable.
                    OfficeUtility.SetRibbonSplitButtonButtonEnabled(owner, executionOptions, LogOnSplitButton, ApplicationUtility.Current.IsUserPrivileged(owner, executionOptions, @"fenladex_connect"));
                    LogOnSplitButton.Visible = true;
                }

                if (PartitionRibbonMenu != null)
                {
                    PartitionRibbonMenu.SuperTip = WindowsUIHelper.AddTipTextWithFunction(owner, executionOptions, Data.fenladex_partitions_supertip, Data.fenladex_access_is_not_secured, PartitionRibbonMenu);
                }

                if (ConfigurationButton != null)
                {
                    OfficeUtility.SetRibbonButtonLabel(owner, executionOptions, ConfigurationButton, Data.fenladex_configuration);
                    ConfigurationButton.SuperTip = WindowsUIHelper.AddTipTextWithFunction(owner, executionOptions, Data.fenladex_generic_configuration_supertip, @"fenladex_configuration", ConfigurationButton);
                    ConfigurationButton.Visible = ApplicationUtility.Current.IsUserPrivileged(owner, executionOptions, @"fenladex_configuration");
                }

                if (PreferencesButton != null)
                {
                    OfficeUtility.SetRibbonButtonLabel(owner, executionOptions, PreferencesButton, Data.fenladex_preferences);
                    PreferencesButton.SuperTip = WindowsUIHelper.AddTipTextWithFunction(owner, executionOptions, Data.fenladex_preferences_supertip, @"fenladex_preferences", PreferencesButton);
                    PreferencesButton.Visible = ApplicationUtility.Current.IsUserPrivileged(owner, executionOptions, @"fenladex_preferences");
                }

                if (RequestSupportActionButton != null)
                {
                    OfficeUtility.SetRibbonButtonLabel(owner, executionOptions, RequestSupportActionButton, Data.fenladex_online_assistance);
                    RequestSupportActionButton.SuperTip = WindowsUIHelper.AddTipTextWithFunction(owner, executionOptions, Data.fenladex_request_support_tip, @"fenladex_online_assistance_teamviewer", RequestSupportActionButton);
                    // Visibility uses a dedicated privilege check rather than the generic key
                    // lookup, as do Forums and Diagnostics below.
                    RequestSupportActionButton.Visible = ApplicationUtility.Current.IsUserPrivilegedOnlineAssistance(owner, executionOptions);
                }

                if (ForumsButton != null)
                {
                    OfficeUtility.SetRibbonButtonLabel(owner, executionOptions, ForumsButton, Data.fenladex_forums);
                    RequestSupportActionButton.SuperTip = WindowsUIHelper.AddTipTextWithFunction(owner, executionOptions, Data.fenladex_forums_tip, @"fenladex_online_assistance_forums", ForumsButton);
                    ForumsButton.Visible = ApplicationUtility.Current.IsUserPrivilegedVisitForums(owner, executionOptions);
                }

                if (HelpSplitButton != null)
                {
                    OfficeUtility.SetRibbonSplitButtonLabel(owner, executionOptions, HelpSplitButton, Data.fenladex_help);
                    HelpSplitButton.SuperTip = WindowsUIHelper.AddTipTextWithFunction(owner, executionOptions, Data.fenladex_help_supertip, @"fenladex_help", HelpSplitButton);
                    OfficeUtility.SetRibbonSplitButtonButtonEnabled(owner, executionOptions, HelpSplitButton, ApplicationUtility.Current.IsUserPrivileged(owner, executionOptions, @"fenladex_help"));
                }

                if (OpenHelpButton != null)
                {
                    OfficeUtility.SetRibbonButtonLabel(owner, executionOptions, OpenHelpButton, Data.fenladex_help);
                    OpenHelpButton.SuperTip = WindowsUIHelper.AddTipTextWithFunction(owner, executionOptions, Data.fenladex_help_supertip, @"fenladex_help", OpenHelpButton);
                    OpenHelpButton.Visible = ApplicationUtility.Current.IsUserPrivileged(owner, executionOptions, @"fenladex_help");
                }

                if (OpenWebSiteButton != null)
                {
                    OfficeUtility.SetRibbonButtonLabel(owner, executionOptions, OpenWebSiteButton, Data.fenladex_www_draritix_com);
                    OpenWebSiteButton.SuperTip = WindowsUIHelper.AddTipTextWithFunction(owner, executionOptions, Data.fenladex_open_website_supertip, @"fenladex_open_web_site", OpenWebSiteButton);
                    OpenWebSiteButton.Visible = ApplicationUtility.Current.IsUserPrivileged(owner, executionOptions, @"fenladex_open_web_site");
                }

                if (DiagnosticsButton != null)
                {
                    OfficeUtility.SetRibbonButtonLabel(owner, executionOptions, DiagnosticsButton, Data.fenladex_diagnostics_ellipsis);
                    DiagnosticsButton.SuperTip = WindowsUIHelper.AddTipTextWithFunction(owner, executionOptions, Data.fenladex_diagnostics_supertip, @"fenladex_diagnostics", DiagnosticsButton);
                    DiagnosticsButton.Visible = ApplicationUtility.Current.IsUserPrivilegedDiagnostics(owner, executionOptions);
                }

                if (ReleaseNotesButton != null)
                {
                    OfficeUtility.SetRibbonButtonLabel(owner, executionOptions, ReleaseNotesButton, Data.fenladex_release_notes_ellipsis);
                    ReleaseNotesButton.SuperTip = WindowsUIHelper.AddTipTextWithFunction(owner, executionOptions, Data.fenladex_release_notes_supertip, @"fenladex_release_notes", ReleaseNotesButton);
                    ReleaseNotesButton.Image = Draritix.Producer.Windows.Forms.Properties.Resources.release_notes_16;
                    ReleaseNotesButton.Visible = ApplicationUtility.Current.IsUserPrivileged(owner, executionOptions, @"fenladex_release_notes");
                }

                if (FeedbackButton != null)
                {
                    OfficeUtility.SetRibbonButtonLabel(owner, executionOptions, FeedbackButton, Data.fenladex_send_feedback_menu_option);
                    FeedbackButton.SuperTip = WindowsUIHelper.AddTipTextWithFunction(owner, executionOptions, Data.fenladex_feedback_supertip, @"fenladex_feedback", FeedbackButton);
                    FeedbackButton.Visible = ApplicationUtility.Current.IsUserPrivileged(owner, executionOptions, @"fenladex_feedback");
                }

                if (LicenseButton != null)
                {
                    OfficeUtility.SetRibbonButtonLabel(owner, executionOptions, LicenseButton, Data.fenladex_license);
                    LicenseButton.SuperTip = WindowsUIHelper.AddTipTextWithFunction(owner, executionOptions, Data.fenladex_license_supertip, @"fenladex_license", LicenseButton);
                    LicenseButton.Visible = ApplicationUtility.Current.IsUserPrivileged(owner, executionOptions, @"fenladex_license");
                }

                if (AboutButton != null)
                {
                    // Label joins the translated word and the application name with one space, for
                    // example "About" + " " + name.
                    OfficeUtility.SetRibbonButtonLabel(owner, executionOptions, AboutButton, Data.fenladex_about + @" " + ApplicationHelper.ApplicationName);
                    AboutButton.SuperTip = WindowsUIHelper.AddTipTextWithFunction(owner, executionOptions, Data.fenladex_about_supertip, @"fenladex_about", AboutButton);
                    AboutButton.Image = ApplicationUtility.Current.ApplicationLogoMedium;
                    AboutButton.Visible = ApplicationUtility.Current.IsUserPrivileged(owner, executionOptions, @"fenladex_about");
                }

                if (QueryToolButton != null)
                {
                    OfficeUtility.SetRibbonButtonLabel(owner, executionOptions, QueryToolButton, Data.fenladex_query_tool);
                    QueryToolButton.Image = WindowsUIHelper.GetQueryToolVariantLogoMedium(owner, executionOptions, null);
                    QueryToolButton.SuperTip = WindowsUIHelper.AddTipTextWithFunction(owner, executionOptions, Data.fenladex_query_tool_supertip, @"fenladex_querytool", QueryToolButton);
                    // Both the privilege and the license flag must be true. If either is false,
                    // the button is hidden.
                    QueryToolButton.Visible = ApplicationUtility.Current.IsUserPrivileged(owner, executionOptions, @"fenladex_querytool") && SoftLicenseValidation.AllowProdDraritixQueryTool;
                }

                if (StudioButton != null)
                {
                    OfficeUtility.SetRibbonButtonLabel(owner, executionOptions, StudioButton, Data.fenladex_studio);
                    StudioButton.Image = WindowsUIHelper.GetStudioVariantLogoMedium(owner, executionOptions, null);
                    StudioButton.SuperTip = WindowsUIHelper.AddTipTextWithFunction(owner, executionOptions, Data.fenladex_studio_supertip, @"fenladex_studio", StudioButton);
                    // Same two-part rule as the query tool, using the studio license flag.
                    StudioButton.Visible = ApplicationUtility.Current.IsUserPrivileged(owner, executionOptions, @"fenladex_studio") && SoftLicenseValidation.AllowProdDraritixStudio;
                }

                // Chosen by connection state below, then applied to the split button in the final
                // block.
                string disconnectOrConnectLabel;
                Image image;

                // Disconnected: the split button offers connect with the disconnected image,
                // Disconnect is disabled and Preferences is hidden whatever the privilege.
                if (!cm.IsLoggedOn)
                {
                    disconnectOrConnectLabel = Data.fenladex_connect;
                    image = Draritix.Producer.Windows.Forms.Properties.Resources.connect_disconnected_32;

                    DisconnectButton.Enabled = false;

                    PreferencesButton.Visible =
                        false;
                }
                else
                {
                    // Connected: the split button's label becomes the short connection description
                    // instead of a connect prompt.
                    disconnectOrConnectLabel =
                        ApplicationHelper.GetConnectionDescriptionShort30(owner, executionOptions);

                    // Image source order: thumbnail bytes first, then the thumbnail URL, otherwise
                    // none. For example, a true result with null bytes and an empty URL leaves
                    // image null, and the web-service image is used below.
                    if (DataContext.Current.ActionProcedures.GetUserThumbnail(owner, executionOptions, out _, out var currentUserThumbnail, out var userThumbnailUrl))
                    {
                        if (currentUserThumbnail is not null)
                        {
                            image =
                                ImageUtility.GetImageFromBytes(owner, executionOptions, DataContext.Current, currentUserThumbnail, @"user-thumbnail");
                        }
                        else if (!string.IsNullOrEmpty(userThumbnailUrl))
                        {
                            image =
                                ImageUtility.GetImageFromUrl(owner, executionOptions, DataContext.Current, userThumbnailUrl);
                        }
                        else
                        {
                            image = null;
                        }
                    }
                    else
                    {
                        image = null;
                    }

                    // Covers both a false result from GetUserThumbnail and a lookup that produced
                    // no image.
                    if (image is null)
                    {
                        image =
                            Draritix.Producer.Windows.Forms.Properties.Resources.connect_webservice_32;
                    }

                    // Logged on, so Disconnect is enabled and Preferences follows the user's
                    // privilege.
                    DisconnectButton.Enabled =
                        true;

                    PreferencesButton.Visible =
                        ApplicationUtility.Current.IsUserPrivileged(owner, executionOptions, @"fenladex_preferences");
                }

                if (LogOnSplitButton != null)
                {
                    OfficeUtility.SetRibbonSplitButtonLabel(owner, executionOptions, LogOnSplitButton, disconnectOrConnectLabel);
                    // The long connection description is placed into the translated template
                    // through FormatSafe, for both connected and disconnected states.
                    LogOnSplitButton.SuperTip = WindowsUIHelper.AddTipTextWithFunction(owner, executionOptions, StringifyFormat.FormatSafe(Data.fenladex_composition_connect_connected_supertip_par1, ApplicationHelper.GetConnectionDescriptionLong(owner, executionOptions)), Data.fenladex_access_is_not_secured, LogOnSplitButton);
                    LogOnSplitButton.Image = image;
                    OfficeUtility.SetRibbonSplitButtonButtonEnabled(owner, executionOptions, LogOnSplitButton, ApplicationUtility.Current.IsUserPrivileged(owner, executionOptions, @"fenladex_connect"));
                }

                // Passes the connect privilege key, the ribbon's tab collection and the actions
                // tab to OfficeUtility, which decides the tabs' visibility.
                OfficeUtility.MaintainVisibilityRibbonTabs(owner, executionOptions, @"fenladex_connect", Tabs, new RibbonTab[] { ActionsTab });
            }
            catch (Exception e)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, default, e);
            }
        }

        #endregion Protected instance methods

        #region IActionRibbon interface members

        void IActionRibbon.OnAfterPartitionChange(GlobalState owner, ExecutionOptions executionOptions)
        {
        }

        /// <summary>
        /// Exposes the base ribbon factory through the interface.
        /// </summary>
        RibbonFactory IActionRibbon.Factory { get { return Factory; } }

        #endregion IActionRibbon interface members

        #region Private instance methods

        /// <summary>
        /// Show the About dialog.
        /// </summary>
        /// <param name="sender">Requesting sender</param>
        /// <param name="e">Requested events.</param>
        private void AboutButton_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                // Shared by AboutButton and AboutActionButton, as wired in InitializeComponent.
                ApplicationUtility.Current.ShowAboutDialog(GS, _executionOptions);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner: GS, executionOptions: _executionOptions, default, ex);
            }
        }

        /// <summary>
        /// Click on the Log on split button.
        /// </summary>
        /// <param name="sender">Requesting sender</param>
        /// <param name="e">Requested events.</param>
        private void LogOnSplitButton_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                // The bool returned by CheckConnection is ignored here. Any dialog or log-on it
                // triggers happens inside the call.
                var executionOptions = default(ExecutionOptions);
                ApplicationUtility.Current.CheckConnection(owner: GS, executionOptions);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner: GS, executionOptions: _executionOptions, default, ex);
            }
        }

        /// <summary>
        /// Click on Log on.
        /// </summary>
        /// <param name="sender">Requesting sender</param>
        /// <param name="e">Requested events.</param>
        private void LogOnButton_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                var executionOptions = default(ExecutionOptions);
                // Same behaviour as a click on the split button itself.
                ApplicationUtility.Current.CheckConnection(owner: GS, executionOptions);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner: GS, executionOptions: _executionOptions, default, ex);
            }
        }

        /// <summary>
        /// Disconnect click.
        /// </summary>
        /// <param name="sender">Requesting sender</param>
        /// <param name="e">Requested events.</param>
        private void DisconnectButton_Click_1(object sender, RibbonControlEventArgs e)
        {
            try
            {
                var executionOptions = default(ExecutionOptions);
                // Disconnects first, then resets the controls directly without waiting for a
                // StatusChange event. A later Disconnected event runs ConfigureRibbon, which sets
                // them again.
                ApplicationUtility.Current.DisconnectConnection(owner: GS, executionOptions);

                if (LogOnSplitButton is not null)
                {
                    // Same disconnected look as ConfigureRibbon applies when not logged on.
                    LogOnSplitButton.Image = Draritix.Producer.Windows.Forms.Properties.Resources.connect_disconnected_32;
                    OfficeUtility.SetRibbonSplitButtonLabel(owner: GS, executionOptions, LogOnSplitButton, Data.fenladex_connect);
                    LogOnSplitButton.SuperTip = WindowsUIHelper.AddTipTextWithFunction(owner: GS, executionOptions, Data.fenladex_generic_connect_supertip, Data.fenladex_access_is_not_secured, LogOnSplitButton);
                    OfficeUtility.SetRibbonSplitButtonButtonEnabled(owner: GS, executionOptions, LogOnSplitButton, ApplicationUtility.Current.IsUserPrivileged(owner: GS, executionOptions, @"fenladex_connect"));
                    LogOnSplitButton.Visible = true;
                }

                if (DisconnectButton is not null)
                {
                    // Hides rather than disables the Disconnect item, unlike ConfigureRibbon,
                    // which only disables it.
                    DisconnectButton.Visible = false;
                }

                if (LogOnButton is not null)
                {
                    // Log-on item reappears only for users with the connect privilege.
                    LogOnButton.Visible = ApplicationUtility.Current.IsUserPrivileged(owner: GS, executionOptions, @"fenladex_connect");
                }

                if (PreferencesActionButton is not null)
                {
                    PreferencesActionButton.Visible = false;
                }
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner: GS, executionOptions: _executionOptions, default, ex);
            }
        }

        /// <summary>
        /// Click on Configuration.
        /// </summary>
        /// <param name="sender">Requesting sender</param>
        /// <param name="e">Requested events.</param>
        private void ConfigurationButton_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                // Shared by ConfigurationButton and ConfigurationActionButton.
                ApplicationUtility.Current.OpenConfigurationDialog(GS, _executionOptions);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner: GS, executionOptions: _executionOptions, default, ex);
            }
        }

        /// <summary>
        /// Show the Preferences dialog.
        /// </summary>
        /// <param name="sender">Requesting sender</param>
        /// <param name="e">Requested events.</param>
        private void PreferencesActionButton_Click(object sender, RibbonControlEventArgs e)
        {
            var executionOptions = default(ExecutionOptions);

            try
            {
                // Shared by PreferencesButton and PreferencesActionButton. Errors pass the local
                // default options rather than the static ones.
                ApplicationUtility.Current.OpenPreferencesDialog(GS, executionOptions);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner: GS, executionOptions, default, ex);
            }
        }

        /// <summary>
        /// Open an explorer window.
        /// </summary>
        /// <param name="sender">Requesting sender</param>
        /// <param name="e">Requested events.</param>
        private void ExplorerButton_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                // When not logged on, the click does nothing and shows no message.
                if (DataContext.Current.GetConnectionManager(owner: GS, _executionOptions).IsLoggedOn)
                {
                    // Each click opens a new non-modal explorer window.
                    var explorer = new ExplorerForm(parentOwner: GS, _executionOptions);
                    explorer.Show();
                }
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner: GS, executionOptions: _executionOptions, default, ex);
            }
        }

        /// <summary>
        /// Click on Query tool.
        /// </summary>
        /// <param name="sender">Requesting sender</param>
        /// <param name="e">Requested events.</param>
        private void QueryToolButton_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                var executionOptions = default(ExecutionOptions);

                // The query tool opens only when CheckConnection returns true.
                var connectNeeded =
                    ApplicationUtility.Current.CheckConnection(owner: GS, executionOptions);

                if (connectNeeded)
                {
                    var qtf =
                        new QueryToolForm();

                    // Data source is set before the SQL text and event wiring.
                    qtf.SetDataSource();

                    // On close, the form's current text is saved to user settings, so the next
                    // click restores it.
                    FormClosedEventHandler handler =
                        (formSender, args) =>
                        {
                            UserSettings.ProductQueryToolLastSqlStatement =
                                qtf.SourceCode;
                        };

                    // Gives the form both the attach and the detach action for the close handler.
                    qtf.RegisterEventHandler(() => { qtf.FormClosed += handler; }, () => { qtf.FormClosed -= handler; });

                    // Restored before Show. Text typed and left when the form closes is saved by
                    // the handler above, and the next opened form starts with it.
                    qtf.SourceCode =
                        UserSettings.ProductQueryToolLastSqlStatement;

                    qtf.Show();
                }
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner: GS, executionOptions: _executionOptions, default, ex);
            }
        }

        /// <summary>
        /// Click on Studio.
        /// </summary>
        /// <param name="sender">Requesting sender</param>
        /// <param name="e">Requested events.</param>
        private void StudioButton_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                var executionOptions = default(ExecutionOptions);
                // Only makes sure of a connection. The returned bool is not used and no studio
                // window is opened here.
                ApplicationUtility.Current.CheckConnection(owner: GS, executionOptions);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner: GS, executionOptions: _executionOptions, default, ex);
            }
        }

        /// <summary>
        /// Open the help provided with the application from the help split button.
        /// </summary>
        /// <param name="sender">Requesting sender</param>
        /// <param name="e">Requested events.</param>
        private void HelpSplitButton_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                // Clicking the split button's own part does the same as the OpenHelpButton item.
                ApplicationUtility.Current.OpenHelp(GS, _executionOptions);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner: GS, executionOptions: _executionOptions, default, ex);
            }
        }

        /// <summary>
        /// Request online assistance.
        /// </summary>
        /// <param name="sender">Requesting sender</param>
        /// <param name="e">Requested events.</param>
        private void RequestSupportActionButton_Click(object sender, RibbonControlEventArgs e)
        {
            var executionOptions = default(ExecutionOptions);

            try
            {
                ApplicationUtility.Current.RequestOnlineAssistance(owner: GS, executionOptions);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner: GS, executionOptions, default, ex);
            }
        }

        /// <summary>
        /// Open the help provided with the application.
        /// </summary>
        /// <param name="sender">Requesting sender</param>
        /// <param name="e">Requested events.</param>
        private void OpenHelpButton_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                ApplicationUtility.Current.OpenHelp(GS, _executionOptions);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner: GS, executionOptions: _executionOptions, default, ex);
            }
        }

        /// <summary>
        /// Open the web site.
        /// </summary>
        /// <param name="sender">Requesting sender</param>
        /// <param name="e">Requested events.</param>
        private void OpenWebSiteButton_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                ApplicationUtility.Current.OpenDraritixWebsite(GS, _executionOptions);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner: GS, executionOptions: _executionOptions, default, ex);
            }
        }

        /// <summary>
        /// Open the diagnosticss provided with the application.
        /// </summary>
        /// <param name="sender">Requesting sender</param>
        /// <param name="e">Requested events.</param>
        private void DiagnosticsButton_Click(object sender, RibbonControlEventArgs e)
        {
            var executionOptions =
                default(ExecutionOptions);

            try
            {
                // Dialog is shown through the shared user-interaction helper rather than the
                // application utility.
                GenericUIHelper.UserInteraction.ShowDiagnosticsDialog(owner: GS, executionOptions);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner: GS, executionOptions: _executionOptions, default, ex);
            }
        }

        /// <summary>
        /// Open the release notes provided with the application.
        /// </summary>
        /// <param name="sender">Requesting sender</param>
        /// <param name="e">Requested events.</param>
        private void ReleaseNotesButton_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                // Fixed URL path selects which release notes to open.
                UtilityBase.Current.OpenReleaseNotes(owner: GS, _executionOptions, urlPath: @"draritix-business-for-outlook");
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner: GS, executionOptions: _executionOptions, default, ex);
            }
        }

        /// <summary>
        /// Open send feedback.
        /// </summary>
        /// <param name="sender">Requesting sender</param>
        /// <param name="e">Requested events.</param>
        private void FeedbackButton_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                var executionOptions = default(ExecutionOptions);
                GenericUIHelper.UserInteraction.ShowFeedbackDialog(owner: GS, executionOptions);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner: GS, executionOptions: _executionOptions, default, ex);
            }
        }

        /// <summary>
        /// Open the license dialog.
        /// </summary>
        /// <param name="sender">Requesting sender</param>
        /// <param name="e">Requested events.</param>
        private void LicenseButton_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                var executionOptions = default(ExecutionOptions);
                // Both optional arguments are passed as null.
                GenericUIHelper.UserInteraction.ShowLicenseDialog(owner: GS, executionOptions, null, null);

                // Rebuilds the ribbon after the dialog, because query-tool and studio visibility
                // depend on license flags that the dialog may have changed.
                ConfigureRibbon(owner: GS, executionOptions);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner: GS, executionOptions: _executionOptions, default, ex);
            }
        }

        /// <summary>
        /// Open the server license form.
        /// </summary>
        /// <param name="sender">Requesting sender</param>
        /// <param name="e">Requested events.</param>
        private void OpenServerLicenseFormButton_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                ApplicationUtility.Current.ShowServerLicenseForm(GS, _executionOptions);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner: GS, executionOptions: _executionOptions, default, ex);
            }
        }

        /// <summary>
        /// Open the log listener.
        /// </summary>
        /// <param name="sender">Requesting sender</param>
        /// <param name="e">Requested events.</param>
        private void OpenLogListenerButton_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                if (DebugTraceListenerForm.Current is not null)
                {
                    DebugTraceListenerForm.Current.
                        Activate();
                }
                else
                {
                    var form =
                        new DebugTraceListenerForm();

                    form.Show();
                }
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner: GS, executionOptions: _executionOptions, default, ex);
            }
        }

        #endregion Private instance methods

        #region IActionRibbon interface members

        #region Public instance methods

        /// <summary>
        /// Activate button in menu associated with custom events.
        /// </summary>
        /// <param name="key">Unique identifier for this action.</param>
        /// <param name="text">Label to be shown to users.</param>
        /// <param name="image">Optional image to use on button.</param>
        /// <param name="eventHandler">Handler to be fired when action is selected.</param>
        public void ActivateRibbonButton(string key, string text, Image image, CustomButtonClickEventHandler eventHandler)
        {
            try
            {
                // Walks the slots in fill order and stops after the first free one. When all ten
                // are taken, the loop ends and nothing is activated or reported.
                foreach (var button in _additionalCustomButtons)
                {
                    // A slot is free when it is not a value in _customButtons. For example, with
                    // key A in Custom1Button and key B in Custom2Button, activating key C lands on
                    // Custom3Button.
                    if (!_customButtons.ContainsValue(button))
                    {
                        // A key that is already active stops the search, so the existing slot
                        // keeps its label and handler. Activating A again in the example above
                        // changes nothing.
                        if (_customButtons.ContainsKey(key) || button is null)
                            break;

                        OfficeUtility.SetRibbonButtonLabel(GS, _executionOptions, button, text);

                        // A null image is replaced by the default custom button image.
                        OfficeUtility.SetRibbonButtonImage(GS, _executionOptions, button,
                             image ?? Draritix.Producer.Windows.Forms.Properties.Resources.default_custom_button_image_32);

                        // Custom_Click reads the key and handler back from this Tag.
                        button.Tag = new KeyValuePair<string, CustomButtonClickEventHandler>(key, eventHandler);
                        button.Visible = true;

                        // The group becomes visible as soon as any slot is active.
                        CustomizationsGroup.
                            Visible = true;

                        // Recording the key here is what marks the slot as taken for later calls.
                        _customButtons.
                            AddSafe(owner: GS, _executionOptions, key, button);

                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner: GS, executionOptions: _executionOptions, default, ex);
            }
        }

        /// <summary>
        /// Deactivate menu.
        /// </summary>
        /// <param name="key">Identifier of the menu event to deactivate.</param>
        public void DeactivateRibbonButton(string key)
        {
            try
            {
                // An unknown key is ignored.
                if (_customButtons.TryGetValue(key, out var button))
                {
                    // Removing the entry frees the slot. Its Tag stays until a later activation
                    // overwrites it, but the slot is hidden below.
                    _customButtons.
                        Remove(key);

                    button.Visible = false;

                    var hideCustomization =
                        true;

                    // The group stays visible while any item is still visible. The cast holds
                    // because the group contains only the ten slot buttons.
                    foreach (var rc in CustomizationsGroup.Items)
                    {
                        if (((RibbonButton)rc).Visible)
                        {
                            hideCustomization = false;
                            break;
                        }
                    }

                    // For example, deactivating the last active key leaves no visible item, so the
                    // group is hidden again.
                    CustomizationsGroup.
                        Visible = !hideCustomization;
                }
            }
            catch (Exception e)
            {
                ApplicationErrorHelper.HandleUnexpectedException(GS, _executionOptions, default, e);
            }
        }

        /// <summary>
        /// Click on custom button.
        /// </summary>
        /// <param name="sender">Requesting sender</param>
        /// <param name="e">Requested events.</param>
        private void Custom_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                // Buttons whose Tag is not a key and handler pair, such as slots never activated,
                // are ignored.
                if (sender is RibbonButton button &&
                    button.Tag is KeyValuePair<string, CustomButtonClickEventHandler> buttonValue)
                {
                    var key = buttonValue.Key;
                    // The handler receives this ribbon as sender and the slot's key in the event
                    // arguments. Its exceptions are caught below.
                    buttonValue.Value(this, new CustomButtonClickEventArgs(key));
                }
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner: GS, executionOptions: _executionOptions, default, ex);
            }
        }

        #endregion Public instance methods

        #region IDisposable implementation

        /// <summary>
        /// Clear up used resources.
        /// </summary>
        /// <param name="disposing">Whether or not to clear up.</param>
        protected override void Dispose(bool disposing)
        {
            // Components are disposed only on an explicit dispose, not from a finalizer.
            if (disposing && components is not null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion IDisposable implementation

        #endregion IActionRibbon implementation

        //
        // Required by the Visual Studio's Component Designer for Office development.
        //
        private IContainer components;

        /// <summary>
        /// Added to Tabs by InitializeComponent and hidden there.
        /// </summary>
        internal RibbonTab ActionsTab;
        /// <summary>
        /// Placed in the Office menu rather than the tab. It holds the Preferences, Configuration
        /// and About action buttons.
        /// </summary>
        internal RibbonMenu DraritixProducerRibbonMenu;
        internal RibbonButton ConfigurationButton;
        internal RibbonGroup ConnectionGroup;
        internal RibbonButton PreferencesActionButton;
        internal RibbonButton ConfigurationActionButton;
        internal RibbonButton AboutActionButton;
        internal RibbonGroup HelpGroup;
        internal RibbonButton RequestSupportActionButton;
        internal RibbonButton ForumsButton;
        /// <summary>
        /// Holds seven items, from OpenHelpButton through AboutButton, and opens help when its own
        /// part is clicked.
        /// </summary>
        internal RibbonSplitButton HelpSplitButton;
        internal RibbonButton OpenWebSiteButton;
        internal RibbonButton DiagnosticsButton;
        internal RibbonButton ReleaseNotesButton;
        internal RibbonButton FeedbackButton;
        internal RibbonButton LicenseButton;
        internal RibbonButton AboutButton;
        internal RibbonButton PreferencesButton;
        internal RibbonButton QueryToolButton;
        internal RibbonButton StudioButton;
        /// <summary>
        /// Holds the LogOn, Disconnect and Configuration items. Its label and image show the
        /// connection state set by ConfigureRibbon.
        /// </summary>
        internal RibbonSplitButton LogOnSplitButton;
        internal RibbonGroup QuickActionsGroup;
        /// <summary>
        /// Holds the ten slot buttons. InitializeComponent hides it, and it stays hidden until a
        /// slot is activated.
        /// </summary>
        internal RibbonGroup CustomizationsGroup;
        /// <summary>
        /// Slot buttons all share Custom_Click and start hidden.
        /// </summary>
        internal RibbonButton Custom1Button;
        internal RibbonButton Custom2Button;
        internal RibbonButton Custom3Button;
        internal RibbonButton Custom4Button;
        internal RibbonButton Custom5Button;
        internal RibbonButton Custom6Button;
        internal RibbonButton Custom7Button;
        internal RibbonButton Custom8Button;
        internal RibbonButton Custom9Button;
        internal RibbonButton Custom10Button;
        internal RibbonButton DisconnectButton;
        internal RibbonButton LogOnButton;
        /// <summary>
        /// Marked dynamic in InitializeComponent. OfficeUtility.LoadPartitions fills it at startup
        /// and on each log-on or disconnect event.
        /// </summary>
        internal RibbonMenu PartitionRibbonMenu;
        internal RibbonButton ExplorerButton;
        internal RibbonButton OpenHelpButton;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(ActionsRibbon));

            this.ActionsTab = this.Factory.CreateRibbonTab();

            this.CustomizationsGroup = this.Factory.CreateRibbonGroup();
            this.Custom1Button = this.Factory.CreateRibbonButton();
            this.Custom2Button = this.Factory.CreateRibbonButton();
            this.Custom3Button = this.Factory.CreateRibbonButton();
            this.Custom4Button = this.Factory.CreateRibbonButton();
            this.Custom5Button = this.Factory.CreateRibbonButton();

            this.Custom6Button = this.Factory.CreateRibbonButton();
            this.Custom7Button = this.Factory.CreateRibbonButton();
            this.Custom8Button = this.Factory.CreateRibbonButton();
            this.Custom9Button = this.Factory.CreateRibbonButton();
            this.Custom10Button = this.Factory.CreateRibbonButton();

            this.QuickActionsGroup = this.Factory.CreateRibbonGroup();
            this.ExplorerButton = this.Factory.CreateRibbonButton();
            this.QueryToolButton = this.Factory.CreateRibbonButton();
            this.StudioButton = this.Factory.CreateRibbonButton();

            this.ConnectionGroup = this.Factory.CreateRibbonGroup();

            this.LogOnSplitButton = this.Factory.CreateRibbonSplitButton();
            this.LogOnButton = this.Factory.CreateRibbonButton();
            this.DisconnectButton = this.Factory.CreateRibbonButton();
            this.ConfigurationButton = this.Factory.CreateRibbonButton();
            this.PartitionRibbonMenu = this.Factory.CreateRibbonMenu();

            this.PreferencesButton = this.Factory.CreateRibbonButton();

            this.HelpGroup = this.Factory.CreateRibbonGroup();
            this.RequestSupportActionButton = this.Factory.CreateRibbonButton();

            this.HelpSplitButton = this.Factory.CreateRibbonSplitButton();
            this.OpenHelpButton = this.Factory.CreateRibbonButton();
            this.OpenWebSiteButton = this.Factory.CreateRibbonButton();
            this.DiagnosticsButton = this.Factory.CreateRibbonButton();
            this.ReleaseNotesButton = this.Factory.CreateRibbonButton();
            this.FeedbackButton = this.Factory.CreateRibbonButton();
            this.LicenseButton = this.Factory.CreateRibbonButton();
            this.AboutButton = this.Factory.CreateRibbonButton();

            this.DraritixProducerRibbonMenu = this.Factory.CreateRibbonMenu();

            this.PreferencesActionButton = this.Factory.CreateRibbonButton();
            this.ConfigurationActionButton = this.Factory.CreateRibbonButton();
            this.AboutActionButton = this.Factory.CreateRibbonButton();

            this.ActionsTab.SuspendLayout();

            this.CustomizationsGroup.SuspendLayout();
            this.QuickActionsGroup.SuspendLayout();
            this.ConnectionGroup.SuspendLayout();
            this.HelpGroup.SuspendLayout();

            this.SuspendLayout();

            // 
            // actionsTab
            // 
            this.ActionsTab.Groups.Add(this.CustomizationsGroup);
            this.ActionsTab.Groups.Add(this.QuickActionsGroup);
            this.ActionsTab.Groups.Add(this.ConnectionGroup);
            this.ActionsTab.Groups.Add(this.HelpGroup);
            this.ActionsTab.KeyTip = "Z";
            this.ActionsTab.Label = "Draritix Business";
            this.ActionsTab.Name = "actionsTab";
            this.ActionsTab.Visible = false;

            // 
            // customizationsGroup
            // 
            this.CustomizationsGroup.Items.Add(this.Custom1Button);
            this.CustomizationsGroup.Items.Add(this.Custom2Button);
            this.CustomizationsGroup.Items.Add(this.Custom3Button);
            this.CustomizationsGroup.Items.Add(this.Custom4Button);
            this.CustomizationsGroup.Items.Add(this.Custom5Button);

            this.CustomizationsGroup.Items.Add(this.Custom6Button);
            this.CustomizationsGroup.Items.Add(this.Custom7Button);
            this.CustomizationsGroup.Items.Add(this.Custom8Button);
            this.CustomizationsGroup.Items.Add(this.Custom9Button);
            this.CustomizationsGroup.Items.Add(this.Custom10Button);

            this.CustomizationsGroup.KeyTip = "C";
            this.CustomizationsGroup.Label = "Custom";
            this.CustomizationsGroup.Name = "customizationsGroup";
            this.CustomizationsGroup.Visible = false;

            // 
            // custom1Button
            // 
            this.Custom1Button.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.Custom1Button.Label = "Custom 1";
            this.Custom1Button.Name = "custom1Button";
            this.Custom1Button.ShowImage = true;
            this.Custom1Button.Visible = false;
            this.Custom1Button.Click += Custom_Click;

            // 
            // custom2Button
            // 
            this.Custom2Button.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.Custom2Button.Label = "Custom 2";
            this.Custom2Button.Name = "custom2Button";
            this.Custom2Button.ShowImage = true;
            this.Custom2Button.Visible = false;
            this.Custom2Button.Click += Custom_Click;

            // 
            // custom3Button
            // 
            this.Custom3Button.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.Custom3Button.Label = "Custom 3";
            this.Custom3Button.Name = "custom3Button";
            this.Custom3Button.ShowImage = true;
            this.Custom3Button.Visible = false;
            this.Custom3Button.Click += Custom_Click;

            // 
            // custom4Button
            // 
            this.Custom4Button.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.Custom4Button.Label = "Custom 4";
            this.Custom4Button.Name = "custom4Button";
            this.Custom4Button.ShowImage = true;
            this.Custom4Button.Visible = false;
            this.Custom4Button.Click += Custom_Click;

            // 
            // custom5Button
            // 
            this.Custom5Button.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.Custom5Button.Label = "Custom 5";
            this.Custom5Button.Name = "custom5Button";
            this.Custom5Button.ShowImage = true;
            this.Custom5Button.Visible = false;
            this.Custom5Button.Click += Custom_Click;

            // 
            // custom6Button
            // 
            this.Custom6Button.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.Custom6Button.Label = "Custom 6";
            this.Custom6Button.Name = "custom6Button";
            this.Custom6Button.ShowImage = true;
            this.Custom6Button.Visible = false;
            this.Custom6Button.Click += Custom_Click;

            // 
            // custom7Button
            // 
            this.Custom7Button.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.Custom7Button.Label = "Custom 7";
            this.Custom7Button.Name = "custom7Button";
            this.Custom7Button.ShowImage = true;
            this.Custom7Button.Visible = false;
            this.Custom7Button.Click += Custom_Click;

            // 
            // custom8Button
            // 
            this.Custom8Button.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.Custom8Button.Label = "Custom 8";
            this.Custom8Button.Name = "custom8Button";
            this.Custom8Button.ShowImage = true;
            this.Custom8Button.Visible = false;
            this.Custom8Button.Click += Custom_Click;

            // 
            // custom9Button
            // 
            this.Custom9Button.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.Custom9Button.Label = "Custom 9";
            this.Custom9Button.Name = "custom9Button";
            this.Custom9Button.ShowImage = true;
            this.Custom9Button.Visible = false;
            this.Custom9Button.Click += Custom_Click;

            // 
            // custom10Button
            // 
            this.Custom10Button.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.Custom10Button.Label = "Custom 10";
            this.Custom10Button.Name = "custom10Button";
            this.Custom10Button.ShowImage = true;
            this.Custom10Button.Visible = false;
            this.Custom10Button.Click += Custom_Click;

            // 
            // quickActionsGroup
            // 
            this.QuickActionsGroup.Items.Add(this.ExplorerButton);
            this.QuickActionsGroup.Items.Add(this.QueryToolButton);
            this.QuickActionsGroup.Items.Add(this.StudioButton);
            this.QuickActionsGroup.Label = "Quick Actions";
            this.QuickActionsGroup.Name = "quickActionsGroup";

            // 
            // explorerButton
            // 
            this.ExplorerButton.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.ExplorerButton.Image = ((System.Drawing.Image)(resources.GetObject("explorerButton.Image")));
            this.ExplorerButton.KeyTip = "Q";
            this.ExplorerButton.Label = "Explorer";
            this.ExplorerButton.Name = "explorerButton";
            this.ExplorerButton.ShowImage = true;
            this.ExplorerButton.Click += ExplorerButton_Click;

            // 
            // queryToolButton
            // 
            this.QueryToolButton.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.QueryToolButton.Image = ((System.Drawing.Image)(resources.GetObject("queryToolButton.Image")));
            this.QueryToolButton.KeyTip = "Q";
            this.QueryToolButton.Label = "Query tool";
            this.QueryToolButton.Name = "queryToolButton";
            this.QueryToolButton.ShowImage = true;
            this.QueryToolButton.Click += QueryToolButton_Click;

            // 
            // studioButton
            // 
            this.StudioButton.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.StudioButton.Image = ((System.Drawing.Image)(resources.GetObject("studioButton.Image")));
            this.StudioButton.KeyTip = "S";
            this.StudioButton.Label = "Studio";
            this.StudioButton.Name = "studioButton";
            this.StudioButton.ShowImage = true;
            this.StudioButton.Click += StudioButton_Click;

            // 
            // connectionGroup
            // 
            this.ConnectionGroup.Items.Add(this.LogOnSplitButton);
            this.ConnectionGroup.Items.Add(this.PartitionRibbonMenu);
            this.ConnectionGroup.Items.Add(this.PreferencesButton);
            this.ConnectionGroup.KeyTip = "C";
            this.ConnectionGroup.Label = "Connection";
            this.ConnectionGroup.Name = "connectionGroup";

            // 
            // logOnSplitButton
            // 
            this.LogOnSplitButton.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.LogOnSplitButton.Image = ((System.Drawing.Image)(resources.GetObject("logOnSplitButton.Image")));
            this.LogOnSplitButton.Items.Add(this.LogOnButton);
            this.LogOnSplitButton.Items.Add(this.DisconnectButton);
            this.LogOnSplitButton.Items.Add(this.ConfigurationButton);
            this.LogOnSplitButton.ItemSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.LogOnSplitButton.KeyTip = "C";
            this.LogOnSplitButton.Label = "Log On";
            this.LogOnSplitButton.Name = "logOnSplitButton";
            this.LogOnSplitButton.Click += LogOnSplitButton_Click;

            // 
            // logOnButton
            // 
            this.LogOnButton.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.LogOnButton.Label = "<<log on>>";
            this.LogOnButton.Name = "logOnButton";
            this.LogOnButton.ShowImage = true;
            this.LogOnButton.Click += LogOnButton_Click;

            // 
            // disconnectButton
            // 
            this.DisconnectButton.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.DisconnectButton.Image = ((System.Drawing.Image)(resources.GetObject("disconnectButton.Image")));
            this.DisconnectButton.Label = "<<disconnect>>";
            this.DisconnectButton.Name = "disconnectButton";
            this.DisconnectButton.ShowImage = true;
            this.DisconnectButton.Click += DisconnectButton_Click_1;

            // 
            // configurationButton
            // 
            this.ConfigurationButton.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.ConfigurationButton.Image = ((System.Drawing.Image)(resources.GetObject("configurationButton.Image")));
            this.ConfigurationButton.KeyTip = "C";
            this.ConfigurationButton.Label = "Configuration...";
            this.ConfigurationButton.Name = "configurationButton";
            this.ConfigurationButton.ShowImage = true;
            this.ConfigurationButton.Click += ConfigurationButton_Click;

            // 
            // partitionRibbonMenu
            // 
            this.PartitionRibbonMenu.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.PartitionRibbonMenu.Dynamic = true;
            this.PartitionRibbonMenu.Image = ((System.Drawing.Image)(resources.GetObject("partitionRibbonMenu.Image")));
            this.PartitionRibbonMenu.Label = "Partition";
            this.PartitionRibbonMenu.Name = "partitionRibbonMenu";
            this.PartitionRibbonMenu.ShowImage = true;

            // 
            // preferencesButton
            // 
            this.PreferencesButton.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.PreferencesButton.Image = ((System.Drawing.Image)(resources.GetObject("preferencesButton.Image")));
            this.PreferencesButton.Label = "Preferences";
            this.PreferencesButton.Name = "preferencesButton";
            this.PreferencesButton.ShowImage = true;
            this.PreferencesButton.Click += PreferencesActionButton_Click;

            // 
            // helpGroup
            // 
            this.HelpGroup.Items.Add(this.RequestSupportActionButton);
            this.HelpGroup.Items.Add(this.HelpSplitButton);
            this.HelpGroup.Label = "Help";
            this.HelpGroup.Name = "helpGroup";

            // 
            // requestSupportActionButton
            // 
            this.RequestSupportActionButton.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.RequestSupportActionButton.Image = ((System.Drawing.Image)(resources.GetObject("requestSupportActionButton.Image")));
            this.RequestSupportActionButton.Label = "Online Assistance";
            this.RequestSupportActionButton.Name = "requestSupportActionButton";
            this.RequestSupportActionButton.ShowImage = true;
            this.RequestSupportActionButton.Click += RequestSupportActionButton_Click;

            // 
            // helpSplitButton
            // 
            this.HelpSplitButton.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.HelpSplitButton.Image = ((System.Drawing.Image)(resources.GetObject("helpSplitButton.Image")));
            this.HelpSplitButton.Items.Add(this.OpenHelpButton);
            this.HelpSplitButton.Items.Add(this.OpenWebSiteButton);
            this.HelpSplitButton.Items.Add(this.DiagnosticsButton);
            this.HelpSplitButton.Items.Add(this.ReleaseNotesButton);
            this.HelpSplitButton.Items.Add(this.FeedbackButton);
            this.HelpSplitButton.Items.Add(this.LicenseButton);
            this.HelpSplitButton.Items.Add(this.AboutButton);
            this.HelpSplitButton.KeyTip = "H";
            this.HelpSplitButton.Label = "Help";
            this.HelpSplitButton.Name = "helpSplitButton";
            this.HelpSplitButton.Click += HelpSplitButton_Click;

            // 
            // openHelpButton
            // 
            this.OpenHelpButton.Image = ((System.Drawing.Image)(resources.GetObject("openHelpButton.Image")));
            this.OpenHelpButton.KeyTip = "W";
            this.OpenHelpButton.Label = "Help";
            this.OpenHelpButton.Name = "openHelpButton";
            this.OpenHelpButton.ShowImage = true;
            this.OpenHelpButton.Click += OpenHelpButton_Click;

            // 
            // openWebSiteButton
            // 
            this.OpenWebSiteButton.Image = ((System.Drawing.Image)(resources.GetObject("openWebSiteButton.Image")));
            this.OpenWebSiteButton.KeyTip = "W";
            this.OpenWebSiteButton.Label = "Draritix Website";
            this.OpenWebSiteButton.Name = "openWebSiteButton";
            this.OpenWebSiteButton.ShowImage = true;
            this.OpenWebSiteButton.Click += OpenWebSiteButton_Click;

            // 
            // diagnosticsButton
            // 
            this.DiagnosticsButton.Image = ((System.Drawing.Image)(resources.GetObject("diagnosticsButton.Image")));
            this.DiagnosticsButton.KeyTip = "D";
            this.DiagnosticsButton.Label = "Diagnostics...";
            this.DiagnosticsButton.Name = "diagnosticsButton";
            this.DiagnosticsButton.ShowImage = true;
            this.DiagnosticsButton.Click += DiagnosticsButton_Click;

            // 
            // releaseNotesButton
            // 
            this.ReleaseNotesButton.KeyTip = "D";
            this.ReleaseNotesButton.Label = "Release Notes...";
            this.ReleaseNotesButton.Name = "releaseNotesButton";
            this.ReleaseNotesButton.ShowImage = true;
            this.ReleaseNotesButton.Click += ReleaseNotesButton_Click;

            // 
            // feedbackButton
            // 
            this.FeedbackButton.Image = ((System.Drawing.Image)(resources.GetObject("feedbackButton.Image")));
            this.FeedbackButton.KeyTip = "B";
            this.FeedbackButton.Label = "Send Feedback...";
            this.FeedbackButton.Name = "feedbackButton";
            this.FeedbackButton.ShowImage = true;
            this.FeedbackButton.Click += FeedbackButton_Click;

            // 
            // licenseButton
            // 
            this.LicenseButton.Image = ((System.Drawing.Image)(resources.GetObject("licenseButton.Image")));
            this.LicenseButton.KeyTip = "L";
            this.LicenseButton.Label = "License...";
            this.LicenseButton.Name = "licenseButton";
            this.LicenseButton.ShowImage = true;
            this.LicenseButton.Click += LicenseButton_Click;

            // 
            // aboutButton
            // 
            this.AboutButton.Image = ((System.Drawing.Image)(resources.GetObject("aboutButton.Image")));
            this.AboutButton.KeyTip = "A";
            this.AboutButton.Label = "About...";
            this.AboutButton.Name = "aboutButton";
            this.AboutButton.ShowImage = true;
            this.AboutButton.Click += AboutButton_Click;

            // 
            // draritixProducerRibbonMenu
            // 
            this.DraritixProducerRibbonMenu.Image = Resources.business_64;
            this.DraritixProducerRibbonMenu.Items.Add(this.PreferencesActionButton);
            this.DraritixProducerRibbonMenu.Items.Add(this.ConfigurationActionButton);
            this.DraritixProducerRibbonMenu.Items.Add(this.AboutActionButton);
            this.DraritixProducerRibbonMenu.ItemSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.DraritixProducerRibbonMenu.KeyTip = "I";
            this.DraritixProducerRibbonMenu.Label = @"Draritix Business";
            this.DraritixProducerRibbonMenu.Name = "draritixProducerRibbonMenu";
            this.DraritixProducerRibbonMenu.ShowImage = true;
            this.DraritixProducerRibbonMenu.Title = "Change Draritix Business settings";

            // 
            // preferencesActionButton
            // 
            this.PreferencesActionButton.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.PreferencesActionButton.Image = ((System.Drawing.Image)(resources.GetObject("preferencesActionButton.Image")));
            this.PreferencesActionButton.Label = "Preferences";
            this.PreferencesActionButton.Name = "preferencesActionButton";
            this.PreferencesActionButton.ShowImage = true;
            this.PreferencesActionButton.Click += PreferencesActionButton_Click;

            // 
            // configurationActionButton
            // 
            this.ConfigurationActionButton.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.ConfigurationActionButton.Image = ((System.Drawing.Image)(resources.GetObject("configurationActionButton.Image")));
            this.ConfigurationActionButton.KeyTip = "C";
            this.ConfigurationActionButton.Label = "Configuration...";
            this.ConfigurationActionButton.Name = "configurationActionButton";
            this.ConfigurationActionButton.ShowImage = true;
            this.ConfigurationActionButton.Click += ConfigurationButton_Click;

            // 
            // aboutActionButton
            // 
            this.AboutActionButton.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.AboutActionButton.Image = ((System.Drawing.Image)(resources.GetObject("aboutActionButton.Image")));
            this.AboutActionButton.KeyTip = "A";
            this.AboutActionButton.Label = "About...";
            this.AboutActionButton.Name = "aboutActionButton";
            this.AboutActionButton.ShowImage = true;
            this.AboutActionButton.Click += AboutButton_Click;

            // 
            // ActionsRibbon
            // 
            this.Name = "ActionsRibbon";
            this.OfficeMenu.Items.Add(this.DraritixProducerRibbonMenu);
            this.RibbonType = resources.GetString("$this.RibbonType");
            this.Tabs.Add(this.ActionsTab);

            this.Load += ThisAddIn_Load;

            this.ActionsTab.ResumeLayout(false);
            this.ActionsTab.PerformLayout();
            this.CustomizationsGroup.ResumeLayout(false);
            this.CustomizationsGroup.PerformLayout();
            this.QuickActionsGroup.ResumeLayout(false);
            this.QuickActionsGroup.PerformLayout();
            this.ConnectionGroup.ResumeLayout(false);
            this.ConnectionGroup.PerformLayout();
            this.HelpGroup.ResumeLayout(false);
            this.HelpGroup.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
