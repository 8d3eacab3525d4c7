using System;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using Draritix.Configuration;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;
using Draritix.Producer.QueryTool.Properties;

using Microsoft.VisualBasic.Devices;

namespace Draritix.Producer.QueryTool
{
    /// <summary>
    /// Start-up sequence: read connection settings, offer discovery, register the delayed login
    /// handler, then connect and show the query window.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Runs before any other work so that start-up code can benefit from the JIT profile.
            Utility.Current.ConfigureMultiCoreJIT();
            // Translations are needed early, because the discovery dialog and error handling below
            // use translated texts.
            Utility.Current.CreateAndLoadTranslations();

            // A failure to read the settings file is reported but does not stop start-up;
            // discovery below can still supply connections.
            try
            {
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
                // Holding Ctrl at start-up, or having no connections configured, opens discovery.
                // Cancelling it ends the application before any login is attempted.
                if (keyboard.CtrlKeyDown || DataContextProvider.Current.Connections.Count == 0)
                {
                    if (!Utility.Current.OpenAutoDiscoveryDialog())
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
                // The handler is attached before CheckConnection so that it is in place when the
                // connection manager performs the delayed login. Returning false reports a failed
                // login to the connection manager.
                DataContext
                    .Current
                    .ConnectionManager
                    .DelayedLogin += (sender1, e1) =>
                                    {
                                        try
                                        {
                                            // Administration registration.
                                            var user = Utility.Current.UserName; 
                                            
                                            // Built from the full host name and the local time to
                                            // the second, for example
                                            // "IQ-host.domain-20240131142501".
                                            var sessionIdentifier = String.Format("IQ-{0}-{1}", Utility.Current.FullHostName, DateTime.Now.ToString("yyyyMMddHHmmss"));

                                            var connectionWithLogin = DataContextProvider.Current.ActiveConnection;

                                            var startDateTime = DateTime.Now;
                                            DataContextProvider.Current.FireEvent(EventType.System, DataContext.Current.Translations.fenladex_logging_on);
                                            Trace.WriteLine(String.Format("Connect using restricted login as {0} from IP {1}.", user, Utility.Current.IpAddress));

                                            // The restricted login must come first, because the
                                            // logon checks, licence check and user lookup below
                                            // all run against this session.
                                            DataContext.Current.ActionProcedures.RestrictedAccessLogin(Utility.Current.ApplicationNameVersion,
                                                                                                       "Login",
                                                                                                       user,
                                                                                                       Utility.Current.DecryptPassword(Utility.Current.Password),
                                                                                                       "Login",
                                                                                                       Utility.Current.IpAddress,
                                                                                                       Utility.Current.FullHostName,
                                                                                                       "N/A",
                                                                                                       sessionIdentifier,
                                                                                                       Utility.Current.UsedSettingsFileName,
                                                                                                       UtilityBase.Current.AutoConnect,
                                                                                                       null,
                                                                                                       Utility.Current.ApplicationName,
                                                                                                       Utility.Current.CurrentVersion);
                                            // The same timing pattern repeats for each step: take
                                            // the start time, raise a status event, run the step,
                                            // then trace the elapsed milliseconds.
                                            Trace.WriteLine(String.Format("Action {0} took {1:N0} ms.", "Restricted logon", (DateTime.Now - startDateTime).TotalMilliseconds));

                                            startDateTime = DateTime.Now;
                                            DataContextProvider.Current.FireEvent(EventType.System, DataContext.Current.Translations.fenladex_checking_compatibility);
                                            DataContext
                                                .Current
                                                .ActionProcedures
                                                .ExecuteLogonChecks(
                                                    "fenladex_querytool", 
                                                    Utility.Current.UsedSettingsFileName,
                                                    Utility.Current.ConnectionName, 
                                                    null, 
                                                    Utility.Current.UserNameWithDomain,
                                                    Utility.Current.FullHostName,
                                                    UtilityBase.Current.CurrentVersion,
                                                    "Login",
                                                    Utility.Current.IpAddress,
                                                    Utility.Current.IpAddressExternal);

                                            Trace.WriteLine(String.Format("Action {0} took {1:N0} ms.", "Executing logon checks", (DateTime.Now - startDateTime).TotalMilliseconds));

                                            startDateTime = DateTime.Now;
                                            DataContextProvider.Current.FireEvent(EventType.System, DataContext.Current.Translations.fenladex_checking_license);
                                            Utility.Current.CheckLicense();
                                            Trace.WriteLine(String.Format("Action {0} took {1:N0} ms.", "Checking license", (DateTime.Now - startDateTime).TotalMilliseconds));

                                            // Runs last, after licence and compatibility checks
                                            // have passed, so profile, language and privileges
                                            // load only for an accepted login.
                                            Utility.Current.SetCurrentUser();

                                            return true;
                                        }
                                        catch (Exception exception)
                                        {
                                            // Any failing step in the chain stops the remaining
                                            // steps and reports the login as failed.
                                            Utility.Current.HandleUnexpectedException(exception);
                                            return false;
                                        }
                                    };

                if (Utility.Current.CheckConnection())
                {
                    QueryToolForm queryTool = new QueryToolForm();
                    queryTool.SetDataSource(true);

                    queryTool.ShowDialog();

                    // Settings are saved only after the window has closed, and only when a
                    // connection was made.
                    Utility.Current.SaveApplicationSettings();
                }
            }
            catch(Exception exception)
            {
                Utility.Current.HandleUnexpectedException(exception);
            }
        }
    }
}
