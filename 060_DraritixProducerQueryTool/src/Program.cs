/*
 * Starts the query tool. It reads the command line first and stops early when that produced the
 * usage text, setting the process exit code. Otherwise it stores any statements to run for the
 * query window, then prepares Windows Forms, loads translations and settings, and may open the
 * auto-discovery dialog. It attaches a handler that runs the logon chain whenever the connection
 * manager raises DelayedLogOn. It then shows the query window modally once a connection is
 * confirmed. Each stage has its own try/catch, so a failure while reading settings or during
 * discovery is reported and the start still goes on.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Draritix.Basics;
using Draritix.Configuration;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;
using Draritix.Producer.QueryTool.Properties;

using Microsoft.VisualBasic.Devices;
using Application = System.Windows.Forms.Application;

namespace Draritix.Producer.QueryTool
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // The owner and the execution options built here are passed through every later call,
            // including the logon handler's calls that use the outer variables.
            GlobalState owner = GlobalState.FromBootState();
            ExecutionOptions executionOptions =
                ProducerExecutionOptions.GetExecutionOptions(owner, null, Assembly.GetExecutingAssembly(), true, nameof(Main));

            // The command line comes first: a null result has shown the usage (asked for, or for an unknown option) and
            // ends the run with its exit code. The statements of /execute= or /script= wait for the query window.
            ParsedCommandLine handled =
                StartupCommandLine.Handle(owner, executionOptions, args, CommandLineOptions.PRODUCT_NAME, out int exitCode,
                                          CommandLineOptions.ProductOptions, CommandLineOptions.Remarks, CommandLineOptions.Examples);

            if (handled == null)
            {
                // Main returns void, so the exit code reaches the process through
                // Environment.ExitCode when Main returns.
                Environment.ExitCode = exitCode;
                return;
            }

            CommandLineOptions options = CommandLineOptions.From(owner, executionOptions, handled);

            // The statements and the ExitAfterExecute flag are stored before any window exists, so
            // the query window finds them once it opens.
            StartupWork.Set(options.GetStatements(owner, executionOptions), options.ExitAfterExecute);

            Start(owner, executionOptions);
        }

        /// <summary>
        /// The start after the command line: a method of its own, so that the command line is read before the runtime
        /// loads the utility's classes.
        /// </summary>
        static void Start(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Both calls must come before the first window is created, and
            // SetCompatibleTextRenderingDefault throws if one already exists.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            WindowsUIHelper.ConfigureMultiCoreJIT(owner, executionOptions);
            // Translations are loaded before anything that may show text from
            // DataContext.Current.Translations, such as the fallback application name or the logon
            // status messages.
            Utility.Current.CreateAndLoadTranslations(owner, executionOptions);

            try
            {
                // An empty or null settings file name skips the read, and a failing read is only
                // reported, so the start goes on with the settings already in place.
                var queryToolSettingsFileName = Utility.Current.UsedSettingsFileName;

                if (!string.IsNullOrEmpty(queryToolSettingsFileName))
                {
                    DataContextProvider.Current.ReadSettingsFromFile(queryToolSettingsFileName);
                }
            }
            catch (Exception exception)
            {
                Utility.Current.HandleUnexpectedException(exception);
            }

            try
            {
                var keyboard = new Keyboard();
                // The dialog opens when Ctrl is held or when zero databases are defined. If
                // DefinedDatabases is null, the ?. yields null, which is not equal to 0, so that
                // case alone does not open the dialog.
                if (keyboard.CtrlKeyDown || DataContext.Current.GetConnectionManager(owner, executionOptions).DefinedDatabases?.NumberOfDefinedDatabases == 0)
                {
                    // The second argument is true only when the dialog opened for lack of
                    // databases, and the third when Ctrl was held. A false result ends Start
                    // before any logon handler or window is set up.
                    if (!Utility.Current.OpenAutoDiscoveryDialog(owner, executionOptions, !keyboard.CtrlKeyDown, keyboard.CtrlKeyDown))
                    {
                        return;
                    }
                }
            }
            catch (Exception exception)
            {
                Utility.Current.HandleUnexpectedException(exception);
            }

            try
            {
                var connectionManager = DataContext.Current.GetConnectionManager(owner, executionOptions);

                // The handler is attached before CheckConnection below and does its work only when
                // the connection manager raises DelayedLogOn.
                connectionManager
                    .DelayedLogOn += (sender1, e1) =>
                                    {
                                        try
                                        {
                                            // Administration registration.
                                            var user = e1.CredentialsContainer?.FirstOrDefault().Value?.UserLogOnCode;
                                            
                                            // The identifier uses the local time to the second,
                                            // for example "IQ-ws17-" followed by 14 digits. Two
                                            // logons from one host in the same second get the same
                                            // identifier.
                                            var sessionIdentifier = String.Format("IQ-{0}-{1}", ApplicationHelper.FullHostName, DateTime.Now.ToString("yyyyMMddHHmmss"));

                                            // The same address is passed to both the restricted
                                            // logon and the logon checks.
                                            var ipAddress = BaseSystemHelper.GetIpV6AddressDeviceInternal(e1.Owner, e1.ExecutionOptions, connectionManager);

                                            var startDateTime = DateTime.Now;
                                            // Each step first raises a status event and resets
                                            // startDateTime, so every trace line times only its
                                            // own step.
                                            connectionManager.FireEvent(e1.Owner, e1.ExecutionOptions, "itgenapp021", EventType.StatusReport, null, DataContext.Current.Translations.fenladex_logging_on);
                                            Trace.WriteLine(String.Format("Connect using restricted login as {0} from IP {1}.", user, ipAddress));

                                            // The steps run in a fixed order: restricted logon,
                                            // logon checks, license check, then loading the
                                            // current user. An exception in any step skips the
                                            // ones after it.
                                            DataContext.Current.ActionProcedures.RestrictedAccessLogOn(e1.Owner, e1.ExecutionOptions,
                                                                                                       ApplicationHelper.GetApplicationNameVersion(owner, executionOptions),
                                                                                                       "Login",
                                                                                                       user,
                                                                                                       e1.CredentialsContainer?.FirstOrDefault().Value?.Password,
                                                                                                       "Login",
                                                                                                       ipAddress,
                                                                                                       ApplicationHelper.FullHostName,
                                                                                                       "N/A",
                                                                                                       sessionIdentifier,
                                                                                                       UserSettings.GetAutoLogOn(owner, executionOptions),
                                                                                                       null,
                                                                                                       Utility.Current.ApplicationName,
                                                                                                       Draritix.Basics.Application.GetApplicationVersion(owner, executionOptions),
                                                                                                       Environment.UserName);
                                            // N0 rounds to whole milliseconds with group
                                            // separators, for example 1234.6 becomes "1,235" in an
                                            // English culture.
                                            Trace.WriteLine(String.Format("Action {0} took {1:N0} ms.", "Restricted logon", (DateTime.Now - startDateTime).TotalMilliseconds));

                                            startDateTime = DateTime.Now;
                                            connectionManager.FireEvent(e1.Owner, e1.ExecutionOptions, "itgenapp019", EventType.StatusReport, null, DataContext.Current.Translations.fenladex_check_compatibility_dot);
                                            DataContext
                                                .Current
                                                .ActionProcedures
                                                .ExecuteLogonChecks(
                                                    e1.Owner, e1.ExecutionOptions,
                                                    "fenladex_querytool", 
                                                    connectionManager.GetDatabaseFullName(e1.Owner, e1.ExecutionOptions),
                                                    Utility.Current.ConnectionName, 
                                                    null, 
                                                    ApplicationHelper.UserLogonCodeWithDomain,
                                                    ApplicationHelper.FullHostName,
                                                    Draritix.Basics.Application.GetApplicationVersion(owner, executionOptions),
                                                    "Login",
                                                    ipAddress,
                                                    null);

                                            Trace.WriteLine(String.Format("Action {0} took {1:N0} ms.", "Executing logon checks", (DateTime.Now - startDateTime).TotalMilliseconds));

                                            startDateTime = DateTime.Now;
                                            connectionManager.FireEvent(e1.Owner, e1.ExecutionOptions, "itgenapp018", EventType.StatusReport, null, DataContext.Current.Translations.fenladex_check_license_dot);
                                            // CheckLicense catches ValidationException itself and
                                            // only shows a warning, so an invalid license does not
                                            // stop SetCurrentUser from running.
                                            Utility.Current.CheckLicense();
                                            Trace.WriteLine(String.Format("Action {0} took {1:N0} ms.", "Checking license", (DateTime.Now - startDateTime).TotalMilliseconds));

                                            // SetCurrentUser throws when the user or their
                                            // preferences cannot be found, which sends control to
                                            // the catch below.
                                            Utility.Current.SetCurrentUser();
                                        }
                                        catch (Exception exception)
                                        {
                                            // Any failing step in the chain stops the remaining
                                            // steps and reports the login as failed.
                                            // The error of the step stands for the failed login.
                                            Utility.Current.HandleUnexpectedException(exception);
                                            // The bare throw rethrows the same exception with its
                                            // stack trace to the code that raised DelayedLogOn.
                                            throw;
                                        }
                                    };

                // A false result skips both the window and the saving of settings.
                if (Utility.Current.CheckConnection())
                {
                    QueryToolForm queryTool = new QueryToolForm();
                    queryTool.SetDataSource(true);

                    // ShowDialog runs its own message loop until the window closes, and settings
                    // are saved only after that.
                    queryTool.ShowDialog();

                    Utility.Current.SaveApplicationSettings(owner, executionOptions, true);
                }
            }
            catch(Exception exception)
            {
                // Any exception from connecting, the window or saving is reported here, after
                // which Start and then Main return.
                Utility.Current.HandleUnexpectedException(exception);
            }
        }
    }
}
