/*
 * Runs the add-in's handling of Excel application events. A static constructor builds the shared
 * GlobalState and ExecutionOptions that every handler passes on, and Startup registers the
 * assembly, error tracing and the host UI thread. StartupAddIn checks the environment; once the
 * user holds the control privilege, it subscribes a deferred log-on handler that runs timed
 * connection, licence, compatibility, add-in and user steps. Save, close, open and new-sheet
 * handlers update the model cache, protection, repository and blocks of workbooks that Utility
 * reports as control models. Sheet deletion is detected across two events through the
 * sheetSuspectedToBeDeleted fields: they are set before a delete and resolved at the next sheet
 * activation.
 */
namespace Draritix.Producer.Control
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Security.Permissions;
    using System.Windows.Forms;
    using Draritix.Basics;
    using Draritix.Data;
    using Draritix.Producer;
    using Draritix.Producer.Chart;
    using Draritix.Producer.Data;
    using Draritix.Producer.Office;
    using Draritix.Producer.Trigger;
    using Draritix.Producer.Windows.Forms;
    using Excel = Microsoft.Office.Interop.Excel;

    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    public sealed partial class ThisAddIn : Microsoft.Office.Tools.AddInBase
    {
        /// <summary>
        /// Process-wide state created once, when the type is first used, and passed as the owner
        /// argument to the calls below; StartupAddIn receives its own owner parameter, which hides
        /// this field inside that method.
        /// </summary>
        private static readonly GlobalState owner = GlobalState.ForAuto();
        /// <summary>
        /// Assigned only in the static constructor, after the application assembly has been
        /// registered, and passed on unchanged by every instance handler.
        /// </summary>
        private static readonly ExecutionOptions executionOptions;
        private static readonly object udfHubDoubleCheckedLocker = new object();
        /// <summary>
        /// Type.Missing fills the optional COM arguments of Range.Address in the selection-change
        /// handler, so Excel applies its own defaults to them.
        /// </summary>
        private object missing = Type.Missing;
        /// <summary>
        /// Name of a sheet seen in SheetBeforeDelete, kept until the next sheet activation decides
        /// whether that sheet really went away; null means no deletion is pending.
        /// </summary>
        private string sheetSuspectedToBeDeletedName = null;
        /// <summary>
        /// Index partner of the name above; a sheet counts as still present only when both its name
        /// and its index match these two values.
        /// </summary>
        private int? sheetSuspectedToBeDeletedIndex = null;

        /// <summary>
        /// Runs once, before any handler can use the static fields, and fixes the order: bootstrap
        /// options first, then assembly registration, then the real options, so the assembly is
        /// registered before GetExecutionOptions is called.
        /// </summary>
        static ThisAddIn()
        {
            // Throwaway options exist only to satisfy the registration call below, because the
            // real executionOptions have not been built at this point.
            var emptyOptions = ExecutionOptions.GetEmptyExecutionOptionsForBootstrapping(owner, nameof(ThisAddIn));

            AssemblyInfo.SetApplicationAssembly(owner, emptyOptions, System.Reflection.Assembly.GetExecutingAssembly());

            // The real options; the field is readonly, so this is its only assignment and every
            // later handler shares this one instance.
            executionOptions = ProducerExecutionOptions.GetExecutionOptions(owner, null);
        }
        
        /// <summary>
        /// Subscribed to Startup in InternalStartup. It repeats the assembly registration, this
        /// time with the full options, then initialises error tracing and registers the host UI
        /// thread with OfficeUtility before the first trace line is written.
        /// </summary>
        private void ThisAddIn_Startup(object sender, System.EventArgs e)
        {
            AssemblyInfo.SetApplicationAssembly(owner, executionOptions, System.Reflection.Assembly.GetExecutingAssembly());
            ErrorToTrace.Initialize(owner, executionOptions);
            OfficeUtility.RegisterHostUIThread(owner, executionOptions);

            DraritixTrace.WriteLine(owner, executionOptions, "Execute ThisAddIn_Startup.", "itgentan044");
        }

        /// <summary>
        /// Checks whether the add-in can run and prepares the deferred log-on. Failures of the
        /// first steps are collected rather than thrown, so one failing step does not hide the
        /// others. Afterwards exactly one branch reports or proceeds. The parameters hide the
        /// static fields of the same names, and the log-on lambda below captures these parameters.
        /// </summary>
        internal static void StartupAddIn(GlobalState owner, ExecutionOptions executionOptions)
        {
            DraritixTrace.WriteLine(owner, executionOptions, "Execute StartupAddIn.", "itgentan045");

            // Collects failures from GetCurrent, the background warm-up and the early
            // compatibility check; its count selects the reporting branch further down.
            var exceptions = new List<Exception>();

            Utility utility = null;
            try
            {
                // If this throws, utility stays null and the steps that need it are skipped; if it
                // returns null without throwing, the 'Initialization of software failed' branch
                // reports that instead.
                utility = Utility.GetCurrent(owner, executionOptions);
            }
            catch (Exception x)
            {
                utility = null;
                exceptions.Add(x);
            }

            // The warm-up, the process check and the early compatibility check all need a Utility
            // instance; without one, exceptions holds at most the GetCurrent failure.
            if (utility != null)
            {
                try
                {
                    // A failure here is recorded but does not stop the process check or the
                    // compatibility check that follow.
                    GenericUIHelper.WarmUpInBackground(owner, executionOptions);
                }
                catch (Exception x)
                {
                    exceptions.Add(x);
                }

                DraritixTrace.WriteLine(owner, executionOptions, "Start up Draritix add-in.", "itgentan046");
                // The Process object is disposed when the block ends; it and the parent process
                // are used only to decide which message gets traced.
                using (var currentProcess = System.Diagnostics.Process.GetCurrentProcess())
                {
                    if (currentProcess != null)
                    {
                        // A parent id is turned into a Process; when GetParentProcessId yields no
                        // int, parentProcess is null and the 'no parent process found' message is
                        // traced.
                        var parentProcess = BaseSystemHelper.GetParentProcessId(owner, executionOptions) is int parentProcessId ? System.Diagnostics.Process.GetProcessById(parentProcessId) : null;
                        if (parentProcess != null)
                        {
                            // Embedded means the parent's process name equals "svchost" exactly,
                            // compared case-sensitively by string ==; the result only goes into
                            // the trace.
                            var processRunsEmbedded = "svchost" == parentProcess.ProcessName;
                            DraritixTrace.WriteLine(owner, executionOptions, $"Runs embedded: {processRunsEmbedded}", "itgentan047");
                        }
                        else
                        {
                            DraritixTrace.WriteLine(owner, executionOptions, "Runs embedded: no parent process found.", "itgentan048");
                        }
                    }
                    else
                    {
                        // This is the only start-up trace written at Warning level.
                        DraritixTrace.WriteLine(owner, executionOptions, "Runs embedded: no current process found.", "itgentan049", loggingLevel: LoggingLevel.Warning);
                    }
                }

                try
                {
                    // Last collected step; it runs even when the warm-up has failed, so its
                    // failure can add a second entry to exceptions.
                    utility.CheckEarlyCompatibility(owner, executionOptions);
                }
                catch (Exception x)
                {
                    exceptions.Add(x);
                }
            }

            // The branches are exclusive and tried in order. For example, warm-up and early
            // compatibility both fail → Count 2 → one AggregateException; only GetCurrent fails →
            // Count 1 → that exception unchanged. The privilege check and the log-on setup run
            // only when Count is 0 and utility is set.
            if (exceptions.Count == 1)
            {
                // Each reporting branch wraps the master application in a UserInteraction and
                // passes it to HandleUnexpectedExceptionStatic with false as the last argument.
                var masterApplication = UtilityBaseCore.GetMasterApplication();
                IUserInteraction iUserInteraction = new UserInteraction(owner, executionOptions, masterApplication);
                UtilityBaseCore.HandleUnexpectedExceptionStatic(owner,
                                                                executionOptions,
                                                                null,
                                                                exceptions[0],
                                                                iUserInteraction,
                                                                false);
            }
            else if (exceptions.Count > 1)
            {
                // The aggregate's message is the translated text when
                // Helpers.TranslationsIsResolved is true, otherwise the English default given in
                // this call.
                var translationWithDefault = DataUtility.GetTranslationWithDefault(owner, executionOptions, Helpers.TranslationsIsResolved ? Draritix.Basics.Helpers.Translations : null, "fenladex_errors_during_start_up", "Several errors occurred during start up.");
                var theException = new AggregateException(translationWithDefault, exceptions);
                var masterApplication = UtilityBaseCore.GetMasterApplication();
                IUserInteraction iUserInteraction = new UserInteraction(owner, executionOptions, masterApplication);
                UtilityBaseCore.HandleUnexpectedExceptionStatic(owner,
                                                                executionOptions,
                                                                null,
                                                                theException,
                                                                iUserInteraction,
                                                                false);
            }
            else if (utility == null)
            {
                // Reached only when GetCurrent returned null without throwing, so no collected
                // exception could describe the failure.
                var theException = new DraritixSystemException(owner, executionOptions, "itgentan004", "Initialization of software failed.");
                var masterApplication = UtilityBaseCore.GetMasterApplication();
                IUserInteraction iUserInteraction = new UserInteraction(owner, executionOptions, masterApplication);
                UtilityBaseCore.HandleUnexpectedExceptionStatic(owner,
                                                                executionOptions,
                                                                null,
                                                                theException,
                                                                iUserInteraction,
                                                                false);
            }
            else if (!utility.IsUserPrivileged(owner, executionOptions, "fenladex_control"))
            {
                // Users without the fenladex_control privilege get a licence exception that names
                // the application, and no log-on handler is attached for them.
                var theException = new DraritixLicenceException(owner, executionOptions, "itgenlic090", StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_not_authorized_use_par1, ApplicationHelper.GetApplicationName(owner, executionOptions)));
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, theException);
            }
            else
            {
                // Success path: this connection manager is captured by the lambda below and used
                // for every log-on step it runs.
                var manager = DataContext.Current.GetConnectionManager(owner, executionOptions);

                // Reads Excel's version from Globals.ThisAddIn.Application, so Globals.ThisAddIn
                // must already be set, which the designer's Initialize does, before this method
                // runs.
                BaseSystemHelper.GetOfficeUserInformation(owner, executionOptions, manager, Globals.ThisAddIn.Application.Version);

                // Only the subscription itself is guarded here; exceptions raised later, while the
                // handler runs, are caught inside the lambda.
                try
                {
                    // The handler runs when the manager raises DelayedLogOn, not now. It performs,
                    // in order, restricted log-on, log-on checks, licence check, compatibility
                    // check, add-in loading and user setup. Each step is preceded by a status
                    // event and followed by a timed trace line.
                    DataContext.Current.GetConnectionManager(owner, executionOptions).DelayedLogOn += (s1, e1) =>
                    {
                        try
                        {
                            DraritixTrace.WriteLine(e1.Owner, e1.ExecutionOptions, "Initializing event handler for log on.", "itgentan050");

                            // Computed once for the two trace messages; the RestrictedAccessLogOn
                            // and ExecuteLogonChecks calls fetch the internal address again
                            // themselves.
                            var iPv6AddressDevice = BaseSystemHelper.GetIpV6AddressDeviceInternal(e1.Owner, e1.ExecutionOptions, manager);

                            // Only the first credential is used; a null or empty container leaves
                            // user name and password null, and those nulls are passed on to
                            // RestrictedAccessLogOn.
                            var credentialsContainer = e1.CredentialsContainer;
                            var credential = credentialsContainer?.FirstOrDefault();
                            var connectUsername = credential?.Value?.UserLogOnCode;
                            var connectPassword = credential?.Value?.Password;

                            DraritixTrace.WriteLine(e1.Owner,
                                                     e1.ExecutionOptions,
                                                     StringifyFormat.FormatSafe("Log on using restricted log on as '{0}' from IP {1}.", connectUsername, iPv6AddressDevice),
                                                     "itgentan051");

                            // Called before the first status event; its return value is not kept.
                            manager.GetActiveDatabase(owner, executionOptions);

                            // Each step resets start and computes its own duration; a step that
                            // ends 1.25 s after it began is traced as '1,250 ms' through the N0
                            // format, with the culture's group separator.
                            var start = DateTime.UtcNow;
                            // Status events carry a translated text, and each step uses its own
                            // identifier string.
                            manager.FireEvent(e1.Owner, e1.ExecutionOptions, $"itgentan005", EventType.StatusReport, null, DataContext.Current.Translations.fenladex_connect_dot);

                            DraritixTrace.WriteLine(e1.Owner,
                                                     e1.ExecutionOptions,
                                                     StringifyFormat.FormatSafe("Log on using restricted log on as '{0}' from IP {1}.", connectUsername, iPv6AddressDevice),
                                                     "itgentan052");

                            // The fallback text keeps the value passed to RestrictedAccessLogOn
                            // non-empty when GetCurrentOpenFile returns null or an empty string.
                            var activeSheetOrChartName = Utility.Current.GetCurrentOpenFile(e1.Owner, e1.ExecutionOptions);
                            if (string.IsNullOrEmpty(activeSheetOrChartName))
                            {
                                activeSheetOrChartName = "no open file";
                            }

                            // Sends the application name and version, host name, open file name,
                            // session id, auto log-on setting and the Windows user name from
                            // Environment.UserName, together with the first credential.
                            DataContext.Current.ActionProcedures.RestrictedAccessLogOn(
                                e1.Owner,
                                executionOptions,
                                ApplicationHelper.GetApplicationName(owner, executionOptions),
                                "Log on",
                                connectUsername,
                                connectPassword,
                                "Log on",
                                BaseSystemHelper.GetIpV6AddressDeviceInternal(e1.Owner, e1.ExecutionOptions, manager),
                                ApplicationHelper.FullHostName,
                                activeSheetOrChartName,
                                manager.SessionId,
                                Draritix.Producer.UserSettings.GetAutoLogOn(owner, executionOptions),
                                null,
                                ApplicationHelper.GetApplicationName(owner, executionOptions),
                                Basics.Application.GetApplicationVersion(owner, executionOptions, false),
                                Environment.UserName);

                            var duration1 = DateTime.UtcNow - start;
                            DraritixTrace.WriteLine(e1.Owner,
                                                     e1.ExecutionOptions,
                                                     StringifyFormat.FormatSafe("Action '{0}' took {1:N0} ms.", "Restricted logon", duration1.TotalMilliseconds),
                                                     "itgentan053",
                                                     milliseconds:duration1.TotalMilliseconds);

                            // Both values are used only by GetIpV6AddressDeviceExternal in the
                            // log-on checks below.
                            var draretro = Basics.DraretroUtility.GetDraretro(owner, executionOptions);
                            var iuid = IuidUtility.GetIuid(owner, executionOptions, null, manager, draretro);

                            start = DateTime.UtcNow;
                            manager.FireEvent(e1.Owner, e1.ExecutionOptions, $"itgentan006", EventType.StatusReport, null, DataContext.Current.Translations.fenladex_check_compatibility_dot);

                            // The logon checks send both the internal and the external IPv6 device
                            // address. The external one needs the draretro and iuid fetched just
                            // above.
                            DataContext.Current.ActionProcedures.ExecuteLogonChecks(
                                e1.Owner,
                                executionOptions,
                                "fenladex_control",
                                manager.GetDatabaseFullName(owner, executionOptions),
                                null,
                                null,
                                ApplicationHelper.UserLogonCodeWithDomain,
                                ApplicationHelper.FullHostName,
                                ApplicationHelper.GetApplicationName(owner, executionOptions),
                                "Login",
                                BaseSystemHelper.GetIpV6AddressDeviceInternal(e1.Owner, e1.ExecutionOptions, manager),
                                BaseSystemHelper.GetIpV6AddressDeviceExternal(e1.Owner, e1.ExecutionOptions, manager, draretro, iuid));

                            var duration2 = DateTime.UtcNow - start;
                            DraritixTrace.WriteLine(e1.Owner,
                                                     e1.ExecutionOptions,
                                                     StringifyFormat.FormatSafe("Action '{0}' took {1:N0} ms.", "Executing logon checks", duration2.TotalMilliseconds),
                                                     "itgentan054",
                                                     milliseconds: duration2.TotalMilliseconds);

                            start = DateTime.UtcNow;
                            manager.FireEvent(e1.Owner, e1.ExecutionOptions, $"itgentan007", EventType.StatusReport, null, DataContext.Current.Translations.fenladex_check_license_dot);
                            // If CheckLicense throws, the catch at the end of the lambda handles
                            // it and none of the later steps run.
                            CacheManager.Current.CheckLicense(e1.Owner, e1.ExecutionOptions);

                            var duration3 = DateTime.UtcNow - start;
                            DraritixTrace.WriteLine(e1.Owner,
                                                     e1.ExecutionOptions,
                                                     StringifyFormat.FormatSafe("Action '{0}' took {1:N0} ms.", "Checking license", duration3.TotalMilliseconds),
                                                     "itgentan055",
                                                     milliseconds: duration3.TotalMilliseconds);

                            start = DateTime.UtcNow;
                            manager.FireEvent(e1.Owner, e1.ExecutionOptions, $"itgentan008", EventType.StatusReport, null, DataContext.Current.Translations.fenladex_check_compatibility_dot);
                            // The result decides whether the two remaining steps run.
                            var isCompatible = Utility.Current.CheckCompatibility(e1.Owner, executionOptions);

                            var duration4 = DateTime.UtcNow - start;
                            DraritixTrace.WriteLine(e1.Owner,
                                                     e1.ExecutionOptions,
                                                     StringifyFormat.FormatSafe("Action '{0}' took {1:N0} ms.", "Check compatibility", duration4.TotalMilliseconds),
                                                     "itgentan056",
                                                     milliseconds: duration4.TotalMilliseconds);

                            // When the check fails, the handler returns here, so add-ins are not
                            // loaded and the current user is not configured.
                            if (!isCompatible)
                            {
                                return;
                            }

                            start = DateTime.UtcNow;
                            manager.FireEvent(e1.Owner, e1.ExecutionOptions, $"itgentan009", EventType.StatusReport, null, DataContext.Current.Translations.fenladex_load_addins_dot);
                            // Uses utility, the instance obtained at start-up and captured by the
                            // lambda, while the other steps go through Utility.Current.
                            utility.LoadAddIns(e1.Owner, e1.ExecutionOptions);

                            var duration5 = DateTime.UtcNow - start;
                            DraritixTrace.WriteLine(e1.Owner,
                                                     e1.ExecutionOptions,
                                                     StringifyFormat.FormatSafe("Action '{0}' took {1:N0} ms.", "Load add-ins", duration5.TotalMilliseconds),
                                                     "itgentan057",
                                                     milliseconds: duration5.TotalMilliseconds);

                            start = DateTime.UtcNow;
                            manager.FireEvent(e1.Owner, e1.ExecutionOptions, $"itgentan010", EventType.StatusReport, null, DataContext.Current.Translations.fenladex_configure_user_dot);
                            CacheManager.Current.SetCurrentUser(e1.Owner, executionOptions);

                            var duration6 = DateTime.UtcNow - start;
                            // Builds the text by string interpolation rather than FormatSafe; the
                            // traced line has the same shape as those of the other steps.
                            DraritixTrace.WriteLine(e1.Owner,
                                                     e1.ExecutionOptions,
                                                     $"Action 'Configure user' took {duration6.TotalMilliseconds:N0} ms.",
                                                     "itgentan058",
                                                     milliseconds: duration6.TotalMilliseconds);

                            return;
                        }
                        catch (Exception x)
                        {
                            // Handling the exception here keeps a failure in the log-on sequence
                            // from propagating to the code that raised DelayedLogOn; the steps
                            // after the failing one are skipped.
                            ApplicationErrorHelper.HandleUnexpectedException(e1.Owner, e1.ExecutionOptions, null, x);
                            return;
                        }
                    };
                }
                catch (Exception x)
                {
                    ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, x);
                }
            }
        }

        /// <summary>
        /// This handler and the other protected-view and workbook add-in handlers nearby only write
        /// a trace line; none of them changes its arguments.
        /// </summary>
        private void ThisAddIn_ProtectedViewWindowActivate(Microsoft.Office.Interop.Excel.ProtectedViewWindow protectedViewWindow)
        {
            try
            {
                DraritixTrace.WriteLine(owner, executionOptions, "Protected view window activate.", "itgentan080");
            }
            catch (Exception x)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, x);
            }
        }

        private void ThisAddIn_WorkbookAddinUninstall(Microsoft.Office.Interop.Excel.Workbook workbook)
        {
            try
            {
                DraritixTrace.WriteLine(owner, executionOptions, "Workbook add-in uninstall.", "itgentan081");
            }
            catch (Exception x)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, x);
            }
        }

        private void ThisAddIn_WorkbookAddinInstall(Microsoft.Office.Interop.Excel.Workbook workbook)
        {
            try
            {
                DraritixTrace.WriteLine(owner, executionOptions, "Workbook add-in install.", "itgentan082");
            }
            catch (Exception x)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, x);
            }
        }

        private void ThisAddIn_WindowDeactivate(Microsoft.Office.Interop.Excel.Workbook workbook, Microsoft.Office.Interop.Excel.Window window)
        {
            try
            {
                DraritixTrace.WriteLine(owner, executionOptions, "Window deactivate.", "itgentan083");
            }
            catch (Exception x)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, x);
            }
        }

        private void ThisAddIn_WindowActivate(Microsoft.Office.Interop.Excel.Workbook workbook, Microsoft.Office.Interop.Excel.Window window)
        {
            try
            {
                DraritixTrace.WriteLine(owner, executionOptions, "Window activate.", "itgentan084");
            }
            catch (Exception x)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, x);
            }
        }

        private void ThisAddIn_ProtectedViewWindowOpen(Microsoft.Office.Interop.Excel.ProtectedViewWindow protectedViewWindow)
        {
            try
            {
                DraritixTrace.WriteLine(owner, executionOptions, "Protected view window open.", "itgentan085");
            }
            catch (Exception x)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, x);
            }
        }

        private void ThisAddIn_ProtectedViewWindowDeactivate(Microsoft.Office.Interop.Excel.ProtectedViewWindow protectedViewWindow)
        {
            try
            {
                DraritixTrace.WriteLine(owner, executionOptions, "Protected view window deactivate.", "itgentan086");
            }
            catch (Exception x)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, x);
            }
        }

        /// <summary>
        /// cancel is left as Excel passed it, so editing goes ahead unless something else cancels
        /// it.
        /// </summary>
        private void ThisAddIn_ProtectedViewWindowBeforeEdit(Microsoft.Office.Interop.Excel.ProtectedViewWindow protectedViewWindow, ref bool cancel)
        {
            try
            {
                DraritixTrace.WriteLine(owner, executionOptions, "Protected view window before edit.", "itgentan087");
            }
            catch (Exception x)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, x);
            }
        }

        /// <summary>
        /// For a workbook whose model cache is in edit mode, saving protects the workbook and
        /// leaves edit mode. ProtectWorkbook runs while EditMode is still true; then the flag is
        /// cleared and the ribbon reloads its settings for that workbook. Cancel is not set, so the
        /// save is not stopped here.
        /// </summary>
        private void Application_WorkbookBeforeSave(Microsoft.Office.Interop.Excel.Workbook workbook, bool SaveAsUI, ref bool Cancel)
        {
            try
            {
                if (workbook != null)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, "Event: workbook before save.", "itgentan088");

                    // The working context is disposed when this block ends, after the protection
                    // and the ribbon reload.
                    using (var swc = Utility.Current.CreateSystemWorkingContext(owner, executionOptions, workbook))
                    {
                        var modelCache = Utility.Current.GetModelCache(owner, executionOptions, workbook, swc);
                        if (modelCache != null)
                        {
                            // Outside edit mode the save changes nothing.
                            if (modelCache.EditMode)
                            {
                                Utility.Current.ProtectWorkbook(owner, executionOptions, workbook, modelCache, swc);

                                modelCache.EditMode = false;

                                Globals.Ribbons.ActionsRibbon.LoadWorkbookSettings(owner, executionOptions, workbook);
                            }
                        }
                    }
                }
            }
            catch (Exception x)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, x);
            }
        }

        /// <summary>
        /// Runs the close-time repository and trigger work first, then removes the workbook's
        /// repository settings; cancel is not changed, so the close is not stopped.
        /// </summary>
        private void ThisAddIn_WorkbookBeforeClose(Microsoft.Office.Interop.Excel.Workbook workbook, ref bool cancel)
        {
            try
            {
                OnDocumentClose(owner, executionOptions, workbook);

                DraritixTrace.WriteLine(owner, executionOptions, "Workbook just before closing.", "itgentan089");

                Utility.Current.RemoveRepositorySettings(owner, executionOptions, workbook);
            }
            catch (Exception x)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, x);
            }
        }

        /// <summary>
        /// Handles closing a workbook that Utility recognises as a control model with a loaded
        /// Model. Either the user records a revision through AddRevisionForm, or, when revisions
        /// are off or not permitted, the repository is saved directly. The before-close trigger
        /// then runs with the model's settings. A cancelled dialog, a dialog without a revision, or
        /// a failed repository save returns early, skipping both the trigger and the settings
        /// removal here. The caller ignores the returned value.
        /// </summary>
        private bool OnDocumentClose(GlobalState owner, ExecutionOptions executionOptions, Microsoft.Office.Interop.Excel.Workbook workbook)
        {
            try
            {
                if (workbook != null &&
                    Utility.Current.IsDraritixControlModel(owner, executionOptions, workbook))
                {
                    DraritixTrace.WriteLine(owner, executionOptions, "Event: document close.", "itgentan090");

                    var modelCache = Utility.Current.GetModelCache(owner, executionOptions, workbook, null);

                    // Without a loaded model no save or trigger happens, but the repository
                    // settings are still removed below.
                    if (modelCache?.Model != null)
                    {
                        bool saveSuccess;

                        // Case table: NoRevisions → save the repository; revisions on but user
                        // lacks fenladex_composition_define_revisions → save the repository;
                        // otherwise ask for a revision in the dialog.
                        if (modelCache.Model.mdl_revision_mode == iea_models_vMdl_revision_mode.NoRevisions)
                        {
                            saveSuccess = false;
                        }
                        else if (!Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_composition_define_revisions"))
                        {
                            saveSuccess = false;
                        }
                        else
                        {
                            using (var form = new AddRevisionForm(owner, executionOptions))
                            {
                                form.SetDataSource(owner, executionOptions, workbook, modelCache);

                                // Only OK with a non-null Revision continues; saveSuccess true
                                // then skips the direct repository save below.
                                if (DialogResult.OK == form.ShowDialog())
                                {
                                    if (form.Revision != null)
                                    {
                                        saveSuccess = true;
                                    }
                                    else
                                    {
                                        return false;
                                    }
                                }
                                else
                                {
                                    return false;
                                }
                            }
                        }

                        // saveSuccess false means no revision was recorded, so the repository is
                        // saved directly; a false return from SaveWorkbookRepository leaves before
                        // the trigger runs.
                        if (!saveSuccess)
                        {
                            var repositorySaved = Utility.Current.SaveWorkbookRepository(owner, executionOptions, null, workbook);

                            if (!repositorySaved)
                            {
                                return false;
                            }
                        }

                        // The trigger receives the model settings as parameters plus the model's
                        // mdl_on_before_close_workbook value; the null-conditionals tolerate null
                        // even though Model was checked above.
                        Utility.Current.RunTrigger(owner,
                                                   executionOptions,
                                                   "fenladex_control_model_triggers",
                                                   TriggerType.BeforeCloseWorkbook,
                                                   DataContext.Current.Translations.fenladex_on_before_close_workbook,
                                                   null,
                                                   null,
                                                   ModelRepository.GetParameters(owner, executionOptions, modelCache?.Settings),
                                                   modelCache?.Model?.mdl_on_before_close_workbook);
                    }

                    // Reached for every control model that got this far, including those without a
                    // loaded model.
                    Utility.Current.RemoveRepositorySettings(owner, executionOptions, workbook);
                }
            }
            catch (Exception x)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, x);
            }

            return false;
        }

        private void ThisAddIn_ProtectedViewWindowBeforeClose(Microsoft.Office.Interop.Excel.ProtectedViewWindow protectedView, Microsoft.Office.Interop.Excel.XlProtectedViewCloseReason reason, ref bool cancel)
        {
            try
            {
                DraritixTrace.WriteLine(owner, executionOptions, "Protected view window before close.", "itgentan091");
            }
            catch (Exception x)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, x);
            }
        }

        /// <summary>
        /// Tracing only; cancel is untouched, so printing goes ahead.
        /// </summary>
        private void ThisAddIn_WorkbookBeforePrint(Microsoft.Office.Interop.Excel.Workbook workbook, ref bool cancel)
        {
            try
            {
                DraritixTrace.WriteLine(owner, executionOptions, "Workbook just before printing.", "itgentan092");
            }
            catch (Exception x)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, x);
            }
        }

        /// <summary>
        /// Tracing only; the model work on save happens in Application_WorkbookBeforeSave, and
        /// cancel keeps the value Excel passed.
        /// </summary>
        private void ThisAddIn_WorkbookBeforeSave(Microsoft.Office.Interop.Excel.Workbook workbook, bool saveAsUi, ref bool cancel)
        {
            try
            {
                DraritixTrace.WriteLine(owner, executionOptions, "Workbook just before saving.", "itgentan093");
            }
            catch (Exception x)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, x);
            }
        }

        /// <summary>
        /// While IsSystemCurrentlyWorking is true, the activation is neither traced nor recorded;
        /// otherwise the workbook name becomes the connection manager's LastUsedGuiAction.
        /// </summary>
        private void ThisAddIn_WorkbookActivate(Microsoft.Office.Interop.Excel.Workbook workbook)
        {
            try
            {
                if (!Utility.Current.IsSystemCurrentlyWorking)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Workbook '{workbook.Name}' activate.", "itgentan094");
                    DataContext.Current.GetConnectionManager(owner, executionOptions).LastUsedGuiAction = workbook.Name;
                }
            }
            catch (Exception x)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, x);
            }
        }

        /// <summary>
        /// Clears any pending deletion first, so a before-delete recorded in this workbook is not
        /// checked against another workbook's sheets at the next activation; the reset happens even
        /// if tracing throws.
        /// </summary>
        private void ThisAddIn_WorkbookDeactivate(Microsoft.Office.Interop.Excel.Workbook workbook)
        {
            this.sheetSuspectedToBeDeletedName = null;
            this.sheetSuspectedToBeDeletedIndex = null;

            try
            {
                if (!Utility.Current.IsSystemCurrentlyWorking)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Workbook '{workbook.Name}' deactivate.", "itgentan095");
                }
            }
            catch (Exception x)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, x);
            }
        }

        /// <summary>
        /// success is Excel's report of the save result and is only traced.
        /// </summary>
        private void ThisAddIn_WorkbookAfterSave(Microsoft.Office.Interop.Excel.Workbook workbook, bool success)
        {
            try
            {
                if (!Utility.Current.IsSystemCurrentlyWorking)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Workbook '{workbook.Name}' saved, success: {success}.", "itgentan096");
                }
            }
            catch (Exception x)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, x);
            }
        }

        /// <summary>
        /// Second half of deletion detection. A sheet recorded in SheetBeforeDelete counts as gone
        /// when no sheet of the active workbook has both its name and its index. Example: "Data" at
        /// index 3 is recorded; after a cancelled delete a sheet "Data" still sits at 3, so nothing
        /// happens; after a real delete none matches, so MoveBlocksDeleteSheet gets the old name
        /// and index. The fields are cleared either way. This part runs outside the try, so its
        /// exceptions leave the handler.
        /// </summary>
        private void ThisAddIn_SheetActivate(object o)
        {
            var workbook = Application.ActiveWorkbook;

            if (workbook != null && !string.IsNullOrEmpty(this.sheetSuspectedToBeDeletedName))
            {
                bool sheetSuspectedToBeDeletedNameMoved = true;

                // The loop stops at the first sheet matching both name and index; a sheet with the
                // same name at another index still counts as moved.
                foreach (object item in workbook.Sheets)
                {
                    string itemName = Utility.Current.GetSheetName(item);
                    int? itemIndex = Utility.Current.GetSheetIndex(item);

                    if ((itemName == this.sheetSuspectedToBeDeletedName) &&
                        (itemIndex == this.sheetSuspectedToBeDeletedIndex))
                    {
                        sheetSuspectedToBeDeletedNameMoved = false;
                        break;
                    }
                }

                if (sheetSuspectedToBeDeletedNameMoved)
                {
                    // This call passes two extra true arguments that the other GetModelCache calls
                    // here do not; with no model cache the blocks are left alone.
                    var modelCache = Utility.Current.GetModelCache(owner, executionOptions, workbook, null, true, true);
                    if (modelCache != null)
                    {
                        Utility.Current.MoveBlocksDeleteSheet(owner, executionOptions, workbook, this.sheetSuspectedToBeDeletedName, this.sheetSuspectedToBeDeletedIndex, modelCache);
                    }
                }

                this.sheetSuspectedToBeDeletedName = null;
                this.sheetSuspectedToBeDeletedIndex = null;
            }

            try
            {
                if (!Utility.Current.IsSystemCurrentlyWorking)
                {
                    if (o is Excel.Worksheet worksheet)
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, $"Sheet '{worksheet.Name}' will be activated.", "itgentan097");
                    }
                }
            }
            catch (Exception x)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, x);
            }
        }

        private void ThisAddIn_SheetDeactivate(object o)
        {
            try
            {
                if (!Utility.Current.IsSystemCurrentlyWorking)
                {
                    if (o is Excel.Worksheet worksheet)
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, $"Sheet '{worksheet.Name}' will be deactivated.", "itgentan098");
                    }
                }
            }
            catch (Exception x)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, x);
            }
        }

        /// <summary>
        /// Tells CalculationAbort that Excel has finished calculating; this handler writes no
        /// trace.
        /// </summary>
        private void ThisAddIn_AfterCalculate()
        {
            try
            {
                CalculationAbort.NoticeCalculationFinished(owner, executionOptions);
            }
            catch (Exception x)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, x);
            }
        }

        private void ThisAddIn_SheetCalculate(object o)
        {
            try
            {
                if (!Utility.Current.IsSystemCurrentlyWorking)
                {
                    if (o is Excel.Worksheet worksheet)
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, $"Sheet '{worksheet.Name}' will be calculated.", "itgentan099");
                    }
                }
            }
            catch (Exception x)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, x);
            }
        }

        /// <summary>
        /// Traces the change only while IsSystemCurrentlyWorking is false, and only for Worksheet
        /// objects, not for chart sheets.
        /// </summary>
        private void ThisAddIn_SheetChange(object o, Excel.Range range)
        {
            try
            {
                if (!Utility.Current.IsSystemCurrentlyWorking)
                {
                    if (o is Excel.Worksheet worksheet)
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, $"Navigate to sheet '{worksheet.Name}'.", "itgentan100");
                    }
                }
            }
            catch (Exception x)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, x);
            }

            // Runs on every sheet change, whatever IsSystemCurrentlyWorking says, and outside the
            // try, so its own exceptions are not handled by this method.
            Utility.Current.RegisterCallback(owner, executionOptions, true, false);
        }

        private void ThisAddIn_SheetSelectionChange(object o, Excel.Range range)
        {
            try
            {
                if (!Utility.Current.IsSystemCurrentlyWorking)
                {
                    if (o is Excel.Worksheet worksheet)
                    {
                        // Range.Address with Type.Missing for the absolute-row, absolute-column,
                        // external and relative-to arguments and xlA1 style gives Excel's default
                        // A1 text, for example "$B$2:$C$5".
                        DraritixTrace.WriteLine(owner, executionOptions, $"Selection in sheet '{worksheet.Name}' will be changed to new range '{range.Address[missing, missing, Excel.XlReferenceStyle.xlA1, missing, missing]}'.", "itgentan101");
                    }
                }
            }
            catch (Exception x)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, x);
            }
        }

        /// <summary>
        /// First half of deletion detection: it records the sheet's name and index while the sheet
        /// still exists. Excel raises this event before the deletion, which may still not happen;
        /// the next SheetActivate resolves that. The recording runs whatever
        /// IsSystemCurrentlyWorking says, so deletions made while the system is working are checked
        /// too.
        /// </summary>
        private void ThisAddIn_SheetBeforeDelete(object o)
        {
            // This trace line sits outside the try, unlike the rest of the handler.
            DraritixTrace.WriteLine(owner, executionOptions, $"Execute {nameof(ThisAddIn_SheetBeforeDelete)}.", "itgentan102");

            try
            {
                this.sheetSuspectedToBeDeletedName = Utility.Current.GetSheetName(o);
                this.sheetSuspectedToBeDeletedIndex = Utility.Current.GetSheetIndex(o);

                if (!Utility.Current.IsSystemCurrentlyWorking)
                {
                    if (o is Excel.Worksheet worksheet)
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, $"Sheet '{worksheet.Name}' will possibly be deleted from workbook.", "itgentan103");
                    }
                }
            }
            catch (Exception x)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, x);
            }
        }

        /// <summary>
        /// For a control-model workbook with a loaded Model, MoveBlocksNewSheet adjusts the blocks
        /// for the inserted sheet o; this also runs while IsSystemCurrentlyWorking is true, when
        /// only the trace is suppressed.
        /// </summary>
        private void ThisAddIn_WorkbookNewSheet(Microsoft.Office.Interop.Excel.Workbook workbook, object o)
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"Execute {nameof(ThisAddIn_WorkbookNewSheet)}.", "itgentan104");

            try
            {
                if (workbook != null &&
                    Utility.Current.IsDraritixControlModel(owner, executionOptions, workbook))
                {
                    var modelCache = Utility.Current.GetModelCache(owner, executionOptions, workbook, null);

                    if (modelCache?.Model != null)
                    {
                        Utility.Current.MoveBlocksNewSheet(owner, executionOptions, workbook, o, modelCache);
                    }
                }

                if (!Utility.Current.IsSystemCurrentlyWorking)
                {
                    var sheetName = Utility.Current.GetSheetName(o);
                    DraritixTrace.WriteLine(owner, executionOptions, $"Sheet '{sheetName}' added to workbook '{workbook.Name}'.", "itgentan105");
                }
            }
            catch (Exception x)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, x);
            }
        }

        private void ThisAddIn_WorkbookNewChart(Microsoft.Office.Interop.Excel.Workbook workbook, Microsoft.Office.Interop.Excel.Chart ch)
        {
            try
            {
                if (!Utility.Current.IsSystemCurrentlyWorking)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Chart '{ch.Name}' added to workbook '{workbook.Name}'.", "itgentan106");
                }
            }
            catch (Exception x)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, x);
            }
        }

        /// <summary>
        /// For a control model, and only if CheckConnection succeeds, the user is offered a full
        /// synchronisation when at least one block has blk_active_flag set. Afterwards, if the
        /// workbook is still open, its links are handled and its name is recorded as the last GUI
        /// action.
        /// </summary>
        private void ThisAddIn_WorkbookOpen(Microsoft.Office.Interop.Excel.Workbook workbook)
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"Execute {nameof(ThisAddIn_WorkbookOpen)}.", "itgentan107");

            try
            {
                // && short-circuits, so the connection is not checked for workbooks that are not
                // control models.
                if (Utility.Current.IsDraritixControlModel(owner, executionOptions, workbook) &&
                    Utility.Current.CheckConnection(owner, executionOptions, false, false))
                {
                    var modelCache = Utility.Current.GetModelCache(owner, executionOptions, workbook, null);

                    if (modelCache?.Settings != null)
                    {
                        var blocks = ModelRepository.GetBlocks(owner, executionOptions, modelCache.Settings);
                        // A bool? result: null when GetBlocks returns null, true when any block is
                        // active, false for an empty or all-inactive list; the == true test below
                        // treats null as false.
                        var blocksActiveNoOut = blocks?.Any(b => b.blk_active_flag);

                        if (blocksActiveNoOut == true)
                        {
                            // A yes/no question with Yes as the default; only a Yes answer starts
                            // SyncAll.
                            var question = GenericUIHelper.AskQuestionYesNo(owner, executionOptions, null, DataContext.Current.Translations.fenladex_control_do_you_want_to_sync, null, null, MessageType.Information, QuestionResult.Yes, "itgentan003");
                            if (question == QuestionResult.Yes)
                            {
                                Utility.Current.Synchronize(owner, executionOptions, workbook, SyncDirections.SyncAll);
                            }
                        }
                    }
                }

                // The workbook is used further, for its name and links, only if
                // IsWorkbookStillOpen confirms it after the steps above.
                if (Utility.Current.IsWorkbookStillOpen(owner, executionOptions, workbook))
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Workbook '{workbook.Name}' opened.", "itgentan109");

                    var manager = DataContext.Current.GetConnectionManager(owner, executionOptions);

                    // Only workbooks with links get a working context and
                    // RelocateOurXlamReferences; the others skip straight to recording the name.
                    if (Utility.Current.WorkbookHasLinks(workbook))
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, "Workbook has links.", "itgentan110");

                        // The relocation runs inside a working context that is disposed right
                        // after it.
                        using (var swc = Utility.Current.CreateSystemWorkingContext(owner, executionOptions, workbook))
                        {
                            Utility.Current.RelocateOurXlamReferences(owner, executionOptions, swc, workbook);
                        }
                    }

                    manager.LastUsedGuiAction = workbook.Name;
                }
            }
            catch (Exception x)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, x);
            }
        }

        /// <summary>
        /// Only traces and records the workbook name; unlike WorkbookOpen, links are reported here
        /// but not relocated.
        /// </summary>
        private void ThisAddIn_WorkbookNew(Microsoft.Office.Interop.Excel.Workbook workbook)
        {
            try
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"New workbook '{workbook.Name}' created.", "itgentan111");

                if (Utility.Current.WorkbookHasLinks(workbook))
                {
                    DraritixTrace.WriteLine(owner, executionOptions, "New workbook has links.", "itgentan112");
                }

                DataContext.Current.GetConnectionManager(owner, executionOptions).LastUsedGuiAction = workbook.Name;
            }
            catch (Exception x)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, x);
            }
        }

        /// <summary>
        /// Any exception, even one from tracing, is discarded, so this handler cannot fail during
        /// disposal.
        /// </summary>
        private void ThisAddIn_Disposed(object sender, EventArgs e)
        {
            try
            {
                DraritixTrace.WriteLine(owner, executionOptions, "Disposed add-in.", "itgentan113");
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Cancels ActionsRibbon.StartupCancellationToken first, then saves application settings if
        /// UtilityBaseCore is initialised, then closes the connection manager. Each of the last two
        /// steps has its own catch that logs a warning, so a failed save still lets the connection
        /// close. Anything else, such as GetConnectionManager throwing, reaches the outer handler.
        /// </summary>
        private void ThisAddIn_Shutdown(object sender, System.EventArgs e)
        {
            try
            {
                // Cancelled before the settings are saved and the connection is closed.
                ActionsRibbon.StartupCancellationToken.Cancel();

                DraritixTrace.WriteLine(owner, executionOptions, "Shut down add-in.", "itgentan114");

                try
                {
                    if (UtilityBaseCore.CurrentInitialized)
                    {
                        Utility.Current.SaveApplicationSettings(owner, executionOptions, true);
                    }
                }
                catch (Exception x)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Ignore exception during {nameof(ThisAddIn_Shutdown)} saving application settings: {x}", "itgentan115", loggingLevel: LoggingLevel.Warning);
                }

                var manager = DataContext.Current.GetConnectionManager(owner, executionOptions);

                try
                {
                    // Close receives the same two true flags as in ThisAddIn_Quit.
                    manager.Close(owner, executionOptions, true, true);
                }
                catch (Exception x)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Ignore exception during {nameof(ThisAddIn_Shutdown)}: {x}", "itgentan117", loggingLevel: LoggingLevel.Warning);
                }
            }
            catch (Exception x)
            {
                // The outer catch reports through the static handler with a new UserInteraction,
                // as StartupAddIn does.
                IUserInteraction iUserInteraction = new UserInteraction(owner, executionOptions, UtilityBaseCore.GetMasterApplication());
                UtilityBaseCore.HandleUnexpectedExceptionStatic(owner,
                                                                executionOptions,
                                                                null,
                                                                x,
                                                                iUserInteraction,
                                                                false);
            }
        }

        /// <summary>
        /// Follows the same save-then-close sequence as ThisAddIn_Shutdown, with the same per-step
        /// warnings, but does not cancel the startup token.
        /// </summary>
        private void ThisAddIn_Quit()
        {
            try
            {
                DraritixTrace.WriteLine(owner, executionOptions, "Quit add-in.", "itgentan118");

                try
                {
                    if (UtilityBaseCore.CurrentInitialized)
                    {
                        Utility.Current.SaveApplicationSettings(owner, executionOptions, true);
                    }
                }
                catch (Exception x)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Ignore exception during {nameof(ThisAddIn_Shutdown)} saving application settings: {x}", "itgentan119", loggingLevel: LoggingLevel.Warning);
                }

                try
                {
                    DataContext.Current.GetConnectionManager(owner, executionOptions).Close(owner, executionOptions, true, true);
                }
                catch (Exception x)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Ignore exception during {nameof(ThisAddIn_Quit)}: {x}", "itgentan121", loggingLevel: LoggingLevel.Warning);
                }
            }
            catch (Exception x)
            {
                IUserInteraction iUserInteraction = new UserInteraction(owner, executionOptions, UtilityBaseCore.GetMasterApplication());
                UtilityBaseCore.HandleUnexpectedExceptionStatic(owner,
                                                                executionOptions,
                                                                null,
                                                                x,
                                                                iUserInteraction,
                                                                false);
            }
        }

        #region VSTO generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InternalStartup()
        {
            // FinishInitialization calls this before OnStartup, so these three subscriptions are
            // in place before OnStartup runs.
            this.Startup += this.ThisAddIn_Startup;
            this.Shutdown += this.ThisAddIn_Shutdown;
            this.Disposed += this.ThisAddIn_Disposed;
        }

        #endregion

        private enum CommandBarPlyControls : int
        {
            insert = 945,
            delete = 847,
            rename = 889,
            moveOrCopy = 848,
            viewCode = 1561,
            protectSheet = 893,
            tabColor = 12181,
            hide = 890,
            unhide = 891,
            selectAllSheets = 946,
            ungroupSheet = 1968,
        }
    }
}
