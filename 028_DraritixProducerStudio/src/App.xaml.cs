/*
 * Boots the WPF application and runs its whole start-up sequence from OnStartup. A GlobalState and
 * ExecutionOptions pair is built first and passed to every later call. StartupCommandLine may then
 * end this process so another one can start. Next comes a series of independent setup steps whose
 * exceptions are collected rather than thrown; any collected error is shown once and the boot is
 * hard-exited. Otherwise a DelayedLogOn handler is attached to the connection manager, then
 * privilege, module licence and connection are checked, and boot either shows StudioWindow or
 * hard-exits. OnExit rebuilds the same state pair, only reads the exit code and then calls the
 * base class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Windows.Forms;
using Draritix.Producer.Data;

using StartupEventArgs=System.Windows.StartupEventArgs;

namespace Draritix.Producer.Studio;

/// <summary>
/// Interaction logic for App.xaml
/// </summary>
public partial class App
{
    #region Constants

    /// <summary>
    /// Window title passed to StartupCommandLine.Handle; it is used nowhere else in this class.
    /// </summary>
    private const string ApplicationTitle = "Draritix Studio";

    #endregion

    /// <summary>
    /// OnStartup override.
    /// </summary>
    protected override void OnStartup (StartupEventArgs e)
    {
        GlobalState owner;
        ExecutionOptions executionOptions;

        // The assembly that contains App; it is given to the first options lookup and registered
        // as the application assembly in the next try block.
        Assembly thisAssembly =
            Assembly.GetExecutingAssembly ();

        owner = GlobalState.FromBootState ();

        // The first lookup passes no previous options, this assembly and true. Every later refresh
        // passes the current options, no assembly and false.
        executionOptions =
            ProducerExecutionOptions.GetExecutionOptions(
                owner,
                null,
                thisAssembly,
                true,
                "OnStartup"
            );

        // When Handle returns null, start-up must not go on in this process, and publicExitCode
        // holds the code passed to Shutdown. A non-null result lets boot continue, and the result
        // itself is not kept.
        int publicExitCode;

        //
        // Check if we need to "spawn" again in order to acquire
        // elevated privileges.
        //
        if (StartupCommandLine.Handle (owner, executionOptions, e.Args, ApplicationTitle, out publicExitCode) == null)
        {
            // Probably spawned another process for elevated privileges.
            Shutdown (publicExitCode);
            // Returning here skips every later step, including the error collection and window
            // creation.
            return;
        }

        // Failures in this block are swallowed and not recorded, so boot continues with the
        // options from the first lookup.
        try
        {
            AssemblyInfo.SetApplicationAssembly (owner, executionOptions, thisAssembly);

            executionOptions =
                ProducerExecutionOptions.GetExecutionOptions(
                    owner,
                    executionOptions,
                    null,
                    false,
                    "OnStartup"
                );
        }
            catch (Exception)
        {
            // Cannot use telemetry store.
        }

        // Runs after the options may have been refreshed, so error tracing starts with the newest
        // options. It is outside any try, so a failure here leaves OnStartup directly.
        ErrorToTrace.Initialize (owner, executionOptions);

        // Collects failures from the setup steps below. Each step has its own try, so one failure
        // does not stop the rest, and all of them are reported together afterwards.
        List<Exception> exceptionsDuringStartUp = new List<Exception> ();

        // Stays null if GetCurrent or ReInitialize throws, and then warm-up and the early
        // compatibility check are skipped.
        Utility utility;

        try
        {
            DraritixTrace.WriteLine(owner, executionOptions, "Base application start up.", "itgenapp039", loggingLevel: LoggingLevel.Debug);

            base.OnStartup (e);
        }
        catch (Exception ex)
        {
            exceptionsDuringStartUp.Add (ex);
        }

        try
        {
            // With OnExplicitShutdown the application keeps running until Shutdown is called, even
            // while windows open and close during boot. It is switched to OnMainWindowClose only
            // once StudioWindow is created.
            ShutdownMode = ShutdownMode.OnExplicitShutdown;
        }
        catch (Exception ex)
        {
            exceptionsDuringStartUp.Add (ex);
        }

        try
        {
            DraritixTrace.WriteLine(owner, executionOptions, "Register handler for unhandled exceptions.", "itgenapp047", loggingLevel: LoggingLevel.Debug);

            // Exceptions from the WPF dispatcher and from the Windows Forms thread exception event
            // both go to UtilityBase handlers, because Windows Forms settings are also configured
            // during this boot.
            DispatcherUnhandledException +=
                new System.Windows.Threading.DispatcherUnhandledExceptionEventHandler (
                    UtilityBase.OnApplicationDispatcherUnhandledException
                );
            System.Windows.Forms.Application.ThreadException +=
                UtilityBase.OnApplicationThreadException;
        }
        catch (Exception ex)
        {
            exceptionsDuringStartUp.Add (ex);
        }

        try
        {
            DraritixTrace.WriteLine(owner, executionOptions, "Enable visual styles.", "itgenapp051", loggingLevel: LoggingLevel.Debug);

            // SetCompatibleTextRenderingDefault throws InvalidOperationException if a Windows
            // Forms window already exists. Such a failure would simply be added to the collected
            // list.
            System.Windows.Forms.Application.EnableVisualStyles ();

            DraritixTrace.WriteLine(owner, executionOptions, "Disable compatible text rendering.", "itgenapp061", loggingLevel: LoggingLevel.Debug);

            System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
        }
        catch (Exception ex)
        {
            exceptionsDuringStartUp.Add (ex);
        }

        try
        {
            DraritixTrace.WriteLine(owner, executionOptions, "Start utility initialization.", "itgenapp062", loggingLevel: LoggingLevel.Debug);

            utility = Utility.GetCurrent (owner, executionOptions);

            utility.ReInitialize ();
        }
        catch (Exception ex)
        {
            utility = null;
            exceptionsDuringStartUp.Add (ex);
        }

        try
        {
            //
            // Might be changed due to re-initialization.
            //
            executionOptions =
                ProducerExecutionOptions.GetExecutionOptions(
                    owner,
                    executionOptions,
                    null,
                    false,
                    "OnStartup"
                );
        }
        catch (Exception ex)
        {
            exceptionsDuringStartUp.Add (ex);
        }

        try
        {
            // OnStartup runs on the dispatcher thread, so system events are claimed for the UI
            // thread.
            WindowsUIHelper.ClaimSystemEventsForCurrentThread (
                owner, executionOptions);
        }
        catch (Exception ex1)
        {
            exceptionsDuringStartUp.Add (ex1);
        }

        if (utility != null)
        {
            try
            {
                GenericUIHelper.WarmUpInBackground(owner, executionOptions);
            }
            catch (Exception ex)
            {
                exceptionsDuringStartUp.Add(ex);
            }

            //
            // Check if we are compatible with the connected provider manager.
            //
            try
            {
                // Runs only when the utility was initialized. Like the other steps, its failure is
                // collected instead of ending boot at once.
                utility.CheckEarlyCompatibility(owner, executionOptions);
            }
            catch (Exception ex)
            {
                exceptionsDuringStartUp.Add(ex);
            }
        }

        // All exceptions shown in single interactive way for most effective bug handling.
        if (exceptionsDuringStartUp.Any ())
        {
            // Exit code 4 is also used when the connection fails and when the later logon phase
            // throws.
            const int exitCodeStartUpFailed = 4;
            try
            {
                IUserInteraction userInteraction =
                    new UserInteraction(
                        owner,
                        executionOptions,
                        UtilityBaseCore.GetMasterApplication()
                        );

                // A single failure is passed as it is. Two or more are wrapped in one
                // AggregateException with a translated message: for example, three failures give
                // one report whose inner exceptions are those three.
                if (exceptionsDuringStartUp.Count == 1)
                {
                    UtilityBaseCore.HandleUnexpectedExceptionDuringBoot(owner, executionOptions,
                        null,
                        exceptionsDuringStartUp[0],
                        false, userInteraction);
                }
                else
                {
                    // Translations are used only if they are already resolved, since boot may have
                    // failed before they were set up. Otherwise null is passed together with an
                    // English default text.
                    ITranslationsHelper ? translations = Basics.Helpers.TranslationsIsResolved ? Basics.Helpers.Translations : null;

                    string errorsAtStartUp = DataUtility.GetTranslationWithDefault(owner, executionOptions, translations,
                        "fenladex_errors_during_start_up",
                        "Several errors occurred during start up.");

                    UtilityBaseCore.HandleUnexpectedExceptionDuringBoot(owner, executionOptions,
                        null,
                        new AggregateException (
                        errorsAtStartUp,
                        exceptionsDuringStartUp),
                        false, userInteraction);
                }

                // This return does not end the process by itself. The finally below still runs and
                // hard-exits the boot with exit code 4 and the first collected exception.
                return;
            }
            catch (Exception)
            {
                // If possible displayed by above handler.
                throw;
            }
            finally
            {
                // Runs on every path out of the try, including the rethrow, so a boot with
                // collected errors never reaches the logon phase.
                GenericUIHelper.HardExitApplicationBoot(owner, executionOptions, exitCodeStartUpFailed, exceptionsDuringStartUp[0], false);
            }
        }

        try
        {
            //
            // Load Windows user information.
            //

            BaseSystemHelper.GetOfficeUserInformation(owner, executionOptions, null, null);

            Utility.GetCurrent (owner, executionOptions).OpenAutoDiscoveryDialogWhenNecessary(owner, executionOptions);

            // The DelayedLogOn handler below is attached before CheckConnection is called later in
            // this block.
            ConnectionManager manager =
                DataContext.Current.GetConnectionManager(owner, executionOptions);

            manager.DelayedLogOn +=
                delegate (object _sender, DelayedLogOnEventArgs e)
                {
                    try
                    {
                        // Only the first entry of the credentials container is read. A null
                        // container gives null for both the name and the password.
                        string logOnName =
                            e.CredentialsContainer?.FirstOrDefault ().Value?.UserLogOnCode;

                        string password =
                            e.CredentialsContainer?.FirstOrDefault ().Value?.Password;

                        string platformProvider =
                            manager.GetUltimateConnectionProviderName(owner, executionOptions);

                        // Any provider other than "OracleManaged" is rejected with a
                        // ValidationException that carries the provider and the logon name in its
                        // Data. The catch at the end of the handler reports it, so none of the
                        // logon steps run.
                        if (platformProvider != "OracleManaged" &&
                            platformProvider != "OracleManaged")
                        {
                            ValidationException validationException =
                                new ValidationException(
                                e.Owner, e.ExecutionOptions,
                                "itgenapp013",
                                DataContext.Current.Translations.fenladex_application_requires_rdbms_platform_oracle_rdbms
                                );

                            validationException.Data.AddOrKeepUntyped(owner, executionOptions,
                                    "draritix-estate-ultimateprovider",
                                    platformProvider,
                                    false);

                            validationException.Data.AddOrKeepUntyped(owner, executionOptions,
                                    "draritix-estate-user-logon-code",
                                    logOnName,
                                    false);

                            throw validationException;
                        }

                        manager.GetActiveDatabase(owner, executionOptions);

                        ConnectionManager connectionManager = DataContext.Current.GetConnectionManager(owner, executionOptions);

                        // Each step below records a UTC start time, fires a status-report event
                        // with a translated message, runs, and then traces its duration at debug
                        // level.
                        DateTime appStart = DateTime.UtcNow;

                        connectionManager.FireEvent(e.Owner, e.ExecutionOptions, "itgenapp025",
                            EventType.StatusReport,
                            null,
                            DataContext.Current.Translations.fenladex_connect_dot
                        );

                        DraritixTrace.WriteLine(e.Owner, e.ExecutionOptions,
                            @"Log on using restricted log on as '{0}' from IP {1}.".FormatSafe(logOnName,
                                BaseSystemHelper.GetIpV6AddressDeviceInternal(owner, executionOptions, connectionManager)), "itgenapp107", loggingLevel: LoggingLevel.Debug);

                        DataContext.Current.ActionProcedures.RestrictedAccessLogOn (
                            e.Owner, e.ExecutionOptions,
                            ApplicationHelper.GetApplicationNameVersion (owner, executionOptions),
                            "Log on",
                            logOnName,
                            password,
                            "Log on",
                            BaseSystemHelper.GetIpV6AddressDeviceInternal (e.Owner, e.ExecutionOptions, connectionManager),
                            ApplicationHelper.FullHostName,
                            "N/A",
                            connectionManager.SessionId,
                            UserSettings.GetAutoLogOn (owner, executionOptions),
                            null,
                            ApplicationHelper.GetApplicationName (owner, executionOptions),
                            Basics.Application.GetApplicationVersion(owner, executionOptions, false),
                            Environment.UserName
                        );

                        // Duration is TotalMilliseconds of the UTC difference. For example, 1250.4
                        // is formatted by N0 as 1,250 in an English culture.
                        double durationLogOn = (DateTime.UtcNow - appStart).TotalMilliseconds;

                        DraritixTrace.WriteLine(e.Owner, e.ExecutionOptions,
                            @"Action '{0}' took {1:N0} ms.".FormatSafe("Restricted log on", durationLogOn), "itgenapp108", durationMs: durationLogOn, loggingLevel: LoggingLevel.Debug);

                        DateTime appCheckCompatibility = DateTime.UtcNow;

                        manager.FireEvent (e.Owner, e.ExecutionOptions, "itgenapp024",
                            EventType.StatusReport,
                            null,
                            DataContext.Current.Translations.fenladex_check_compatibility_dot
                        );

                        bool compatible =
                            Utility.GetCurrent (e.Owner, e.ExecutionOptions).CheckCompatibility (e.Owner, e.ExecutionOptions);

                        double durationCheckCompatibility = (DateTime.UtcNow - appCheckCompatibility).TotalMilliseconds;

                        DraritixTrace.WriteLine(e.Owner, e.ExecutionOptions,
                            @"Action '{0}' took {1:N0} ms.".FormatSafe("Check compatibility", durationCheckCompatibility), "itgenapp109", durationMs: durationCheckCompatibility, loggingLevel: LoggingLevel.Debug);

                        // An incompatible result ends the handler without an exception, so the
                        // licence check and user configuration are skipped.
                        if (!compatible)
                        {
                            return;
                        }

                        DateTime appCheckLicense = DateTime.UtcNow;

                        manager.FireEvent(e.Owner, e.ExecutionOptions, "itgenapp022",
                            EventType.StatusReport,
                            null,
                            DataContext.Current.Translations.fenladex_check_license_dot
                        );

                        // The result is not checked here, so a licence failure can only surface as
                        // an exception, which the catch below reports.
                        Utility.GetCurrent(e.Owner, e.ExecutionOptions).CheckLicense(e.Owner, e.ExecutionOptions);

                        double durationCheckLicense = (DateTime.UtcNow - appCheckLicense).TotalMilliseconds;

                        DraritixTrace.WriteLine(e.Owner, e.ExecutionOptions,
                            $@"Action 'Check license' took {durationCheckLicense:N0} ms.", "itgenapp110", durationMs: durationCheckLicense, loggingLevel: LoggingLevel.Debug);

                        DateTime appConfigureUser = DateTime.UtcNow;

                        manager.FireEvent(e.Owner, e.ExecutionOptions, "itgenapp023",
                            EventType.StatusReport,
                            null,
                            DataContext.Current.Translations.fenladex_configure_user_dot
                        );

                        Utility.GetCurrent (e.Owner, e.ExecutionOptions).SetCurrentUser(e.Owner, e.ExecutionOptions);

                        double durationConfigureUser = (DateTime.UtcNow - appConfigureUser).TotalMilliseconds;

                        DraritixTrace.WriteLine(e.Owner, e.ExecutionOptions,
                            $@"Action 'Configure user' took {durationConfigureUser:N0} ms.", "itgenapp111", durationMs: durationConfigureUser, loggingLevel: LoggingLevel.Debug);

                        return;
                    }
                    catch (Exception ex)
                    {
                        // Every exception in the handler, including the provider
                        // ValidationException, is reported here and then swallowed, so it does not
                        // reach the code that raised DelayedLogOn.
                        ApplicationErrorHelper.HandleUnexpectedException(e.Owner, e.ExecutionOptions, null, ex);

                        return;
                    }
                };

            // Checks run in order: the user privilege fenladex_studio, then the ProdDraritixStudio
            // module licence, then the connection. The first failing check decides how boot exits.
            if (!((UtilityBaseCore) UtilityBase.Current).IsUserPrivileged (owner, executionOptions, @"fenladex_studio"))
            {
                Exception licenceException = new DraritixLicenceException (owner, executionOptions,
                    "itgenlic873",
                    DataContext.Current.Translations.fenladex_not_authorized_use_par1.FormatSafe (
                        ApplicationHelper.GetApplicationName (owner, executionOptions)));

                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, licenceException);

                DraritixTrace.WriteLine(owner, executionOptions, "Exit application with exit code 1.", "itgenapp118", loggingLevel: LoggingLevel.Error);

                // Both authorisation failures hard-exit with code 7 and pass the licence exception
                // along.
                GenericUIHelper.UserInteraction.HardExitApplication(owner, executionOptions, "itgenapp009",
                    "Application not authorized", 7, licenceException);
            }
            else if (!Draritix.Basics.LicenseUtility.IsModuleLicensed(owner, executionOptions, @"ProdDraritixStudio"))
            {
                Exception licenceException = new DraritixLicenceException (owner, executionOptions,
                    "itgenlic097",
                    DataContext.Current.Translations.fenladex_not_authorized_use_par1.FormatSafe (
                        ApplicationHelper.GetApplicationName (owner, executionOptions)));

                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, licenceException);

                DraritixTrace.WriteLine(owner, executionOptions, "Exit application with exit code 1.", "itgenapp112", loggingLevel: LoggingLevel.Error);

                GenericUIHelper.UserInteraction.HardExitApplication(owner, executionOptions, "itgenapp009",
                    "Application not authorized", 7, licenceException);
            }
            else if (((UtilityBaseCore) UtilityBase.Current).CheckConnection(owner, executionOptions, false, false, null, null))
            {
                //
                // Show main window in meantime.
                //
                StudioWindow mainWindow =
                    new StudioWindow(owner, executionOptions);

                // Switched only now, so that closing the main window ends the application; the
                // Closed handler below also hard-exits with code 0.
                ShutdownMode = ShutdownMode.OnMainWindowClose;
                MainWindow = mainWindow;

                // OnStartup already runs on this dispatcher's thread, so Invoke runs the delegate
                // synchronously and the window is shown before OnStartup returns.
                Dispatcher.Invoke(
                    delegate
                    {
                        mainWindow.Show ();
                        mainWindow.Closed +=
                            delegate
                            {
                                GenericUIHelper.UserInteraction.HardExitApplication(owner, executionOptions, "itgenapp010",
                                    "Application finished", 0, null);
                            };
                    }
                );
            }
            else
            {
                // A false CheckConnection result ends boot with exit code 4, the same code used
                // for start-up errors.
                const int exitCodeConnectionFailed = 4;

                DraritixTrace.WriteLine(owner, executionOptions, $"Connection not established. Exit application with exit code {exitCodeConnectionFailed}.", "itgenapp113", loggingLevel: LoggingLevel.Debug);

                GenericUIHelper.UserInteraction.HardExitApplication(owner, executionOptions, "itgenapp011",
                    "Could not log in", exitCodeConnectionFailed, null);
            }
        }
        catch (Exception ex)
        {
            // An exception anywhere in the logon phase is reported once through the boot handler
            // and then ends the process with exit code 4. These exceptions are not collected like
            // the earlier setup errors.
            IUserInteraction userInteraction =
                new UserInteraction(
                    owner,
                    executionOptions,
                    UtilityBaseCore.GetMasterApplication()
                );

            UtilityBaseCore.HandleUnexpectedExceptionDuringBoot(owner, executionOptions,
                null,
                ex,
                false, userInteraction);

            DraritixTrace.WriteLine(owner, executionOptions, "Exit application with exit code 1.", "itgenapp114", loggingLevel: LoggingLevel.Error);

            GenericUIHelper.UserInteraction.HardExitApplication(owner, executionOptions, "itgenapp012",
                "Startup failed", 4, ex);

            return;
        }
    }

    /// <summary>
    /// OnExit override.
    /// </summary>
    protected override void OnExit (ExitEventArgs e)
    {
        // OnExit rebuilds the boot state itself, because this class keeps no fields from
        // OnStartup.
        GlobalState owner =
            GlobalState.FromBootState ();

        ExecutionOptions executionOptions =
            ProducerExecutionOptions.GetExecutionOptions(owner, null, null, false, "OnExit");

        try
        {
            // Only reads the exit code. A failure while reading it is reported, and base.OnExit
            // still runs.
            _ = e.ApplicationExitCode;
        }
            catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex, false, null, false);
        }

        base.OnExit (e);
    }
}
