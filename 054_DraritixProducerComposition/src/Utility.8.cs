/*
 * Runs the sign-in sequence and a news refresh, and provides small accessors that read one key
 * column from data rows. IsAuthenticated gathers the user name, host details and client identity,
 * and decides whether an existing connection already carries the authentication. It then either
 * asks the data context for the current user or performs a restricted-access login. After that it
 * reports status and times each of these steps: compatibility, license, export assembly,
 * compatibility check and add-ins. Finally it registers the user with the cache. In remote mode
 * step failures are tolerated; otherwise any failure ends in HandleUnexpectedException and a false
 * result.
 */
using System;
using System.Diagnostics;
using System.Resources;

using Antlr.Runtime;
using Antlr.Runtime.Tree;

using Draritix.Data;
using Draritix.Producer.Composition.Properties;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;
using Draritix.Windows.Forms;

using Microsoft.Office.Tools.Ribbon;

using Microsoft.Win32;

namespace Draritix.Producer.Composition
{
    /// <summary>
    /// Composition Base Class for all composition systems.
    /// </summary>
    public abstract partial class Utility : UtilityBase
    {
        #region Public Common

        /// <summary>
        /// Check whether the application is authenticated.
        /// </summary>
        static bool IsAuthenticated(object sender, EventArgs e)
        {
            // Any exception that reaches this outer level, including those rethrown from the inner
            // blocks in local mode, goes to HandleUnexpectedException, and the method returns
            // false instead of propagating it.
            try
            {
                {
                    {
                        // This is the locally configured name; in remote mode it is replaced
                        // further down by the name the data context reports.
                        string user_name = Current.UserName;

                        Debug.Assert(!string.IsNullOrEmpty(user_name));

                        // Combines the full host name with a 14-digit local timestamp (year,
                        // month, day, hour, minute, second); the result is passed to the login
                        // call as its host information argument.
                        string hostInformation = string.Format(
                            Resources.Utility_IsAuthenticated_Computer___0____1_,
                            Current.FullHostName,
                            DateTime.Now.ToString("yyyyMMddHHmmss"));

                        Debug.Assert(!string.IsNullOrEmpty(hostInformation));

                        Trace.WriteLine(
                            string.Format(
                                "Utility.IsAuthenticated: using connection parameters: user = '{0}', password = '{1}'",
                                user_name,
                                hostInformation));

                        // When producer is available for remote authentication, the authentication does not have to happen again
                        // as it is already established.
                        SerializableConnection activeRemoteConnection = DataContextProvider.Current.ActiveConnection;

                        // Remote mode requires an active connection that uses either system stored
                        // credentials or remote authentication; a null connection always means
                        // local login. The flag chooses the login path and also decides whether
                        // later step failures are rethrown.
                        bool isRemote =
                            (null != activeRemoteConnection
                            && (activeRemoteConnection.AuthenticationMode == AuthenticationMode.SystemStoredCredentials
                                 || activeRemoteConnection.RemoteAuthenticationMode == RemoteAuthenticationMode.Remote));

                        // Client identifier of the form "name/version", for example application
                        // "App" at version "5.1" gives "App/5.1".
                        string client =
                            string.Format(
                                "{0}/{1}",
                                CacheManager.Current.ApplicationName,
                                Current.CurrentVersion);

                        Trace.WriteLine(string.Format("Utility.IsAuthenticated: client {0}", client));

                        string documentName = GlobalsHandler.Current.CurrentOpenFilePath;

                        // A null or empty path is replaced by "***", so the trace and the login
                        // call never receive an empty document name.
                        if (string.IsNullOrEmpty(documentName))
                        {
                            documentName = "***";
                        }

                        Trace.WriteLine(string.Format("Utility.IsAuthenticated: document {0}", documentName));

                        try
                        {
                            // Each step records its own start time and traces the elapsed
                            // milliseconds when done; FireEvent publishes the translated status
                            // text before the work begins.
                            DateTime startLogin = DateTime.Now;

                            bool fireStep = DataContextProvider.Current.FireEvent(EventType.StatusReport, DataContext.Current.Translations.fenladex_logging_on);

                            // No login call is made on this path; the user name is taken from the
                            // data context's current session.
                            if (isRemote)
                            {
                                // When producer is available for remote authentication, the authentication does not have to happen again as
                                // it is already established.
                                user_name = DataContext.Current.ActionProcedures.GetCurrentUserName();

                                Debug.Assert(!string.IsNullOrEmpty(user_name));
                            }
                            else
                            {
                                string ipAddress = Current.IpAddress;

                                Trace.WriteLine(string.Format("Utility.IsAuthenticated: user {0}, ipAddress {1}", user_name, ipAddress));

                                // Local login sends the client id, user name, the password
                                // decrypted from its stored bytes, IP address, host name, document
                                // name, host information, default settings file name and the
                                // auto-connect flag; two positional arguments are passed as empty
                                // strings.
                                DataContext.Current.ActionProcedures.RestrictedAccessLogin(
                                    client,
                                    string.Empty,
                                    user_name,
                                    Current.DecryptPassword(Current.Password.Bytes),
                                    string.Empty,
                                    ipAddress,
                                    Current.FullHostName,
                                    documentName,
                                    hostInformation,
                                    Current.GetDefaultSettingsFileName(),
                                    Current.AutoConnect);
                            }

                            Trace.WriteLine(
                                string.Format(
                                    "{0}: {1} ms",
                                    "Utility.IsAuthenticated: logging on",
                                    (DateTime.Now - startLogin).TotalMilliseconds));

                            DateTime startCompatibility = DateTime.Now;

                            bool fireCompatibility = DataContextProvider.Current.FireEvent(EventType.StatusReport, DataContext.Current.Translations.fenladex_checking_compatibility);

                            Trace.WriteLine(
                                string.Format(
                                    "{0}: {1} ms",
                                    "Utility.IsAuthenticated: checking compatibility",
                                    (DateTime.Now - startCompatibility).TotalMilliseconds));

                            DateTime startLicense = DateTime.Now;

                            bool fireCheckerror = DataContextProvider.Current.FireEvent(EventType.StatusReport, DataContext.Current.Translations.fenladex_checking_license);

                            // Reached only if the login branch did not throw, because an exception
                            // there skips every remaining step in this block.
                            CacheManager.Current.CheckLicense();

                            Trace.WriteLine(
                                string.Format(
                                    "{0}: {1} ms",
                                    "Utility.IsAuthenticated: checking license",
                                    (DateTime.Now - startLicense).TotalMilliseconds));

                            // The export assembly is loaded before the compatibility check that
                            // follows.
                            Current.LoadInfragisticsUltraGridExcelExportAssembly();

                            DateTime startUltra = DateTime.Now;

                            bool firePaintingcheck = DataContextProvider.Current.FireEvent(EventType.StatusReport, DataContext.Current.Translations.fenladex_checking_compatibility);

                            // Unlike the other steps, an exception here is discarded in local mode
                            // too, so loading add-ins still proceeds.
                            try
                            {
                                Current.CheckCompatibility(owner, executionOptions);
                            }
                            catch (Exception)
                            {
                                // Will fail on remote datasources.
                            }

                            Trace.WriteLine(
                                string.Format(
                                    "{0}: {1} ms",
                                    "Utility.IsAuthenticated: checking compatibility",
                                    (DateTime.Now - startUltra).TotalMilliseconds));

                            DateTime startAddIns = DateTime.Now;

                            bool fireLoadaddin = DataContextProvider.Current.FireEvent(EventType.StatusReport, DataContext.Current.Translations.fenladex_loading_addins);

                            Current.LoadAddIns();

                            Trace.WriteLine(
                                string.Format(
                                    "{0}: {1} ms",
                                    "Utility.IsAuthenticated: loading addins",
                                    (DateTime.Now - startAddIns).TotalMilliseconds));
                        }
                        catch (Exception)
                        {
                            // In remote mode the first failing step silently skips the rest of the
                            // block and execution continues with the user settings; in local mode
                            // the exception goes to the outer handler and the result is false.
                            if (!isRemote)
                            {
                                throw;
                            }
                        }

                        try
                        {
                            DateTime startUsersettings = DateTime.Now;

                            // The cache's current user is set only for a non-empty name; in remote
                            // mode this is the name returned by the data context.
                            if (!string.IsNullOrEmpty(user_name))
                            {
                                CacheManager.Current.SetCurrentUser(user_name);
                            }

                            Trace.WriteLine(
                                string.Format(
                                    "{0}: {1} ms",
                                    "Utility.IsAuthenticated: setting user preferences",
                                    (DateTime.Now - startUsersettings).TotalMilliseconds));
                        }
                        catch (Exception)
                        {
                            // The same tolerance applies: a failure while setting the user is
                            // ignored only for remote connections.
                            if (!isRemote)
                            {
                                throw;
                            }
                        }
                    }
                }

                // True means every step succeeded, or that in remote mode the failures were
                // tolerated.
                return true;
            }
            catch (Exception exception)
            {
                // The handler's return value does not affect the outcome; this path always returns
                // false.
                bool fixFailed = Current.HandleUnexpectedException(exception);

                return false;
            }
        }

        /// <summary>
        /// Refresh the news cache asynchronously.
        /// </summary>
        private static void SynchronizeNews()
        {
            // Publishes a status report, refreshes the news cache and traces the elapsed
            // milliseconds. Exceptions from the refresh go to HandleUnexpectedException and are
            // not rethrown, so the trace line is still written.
            DateTime startNews = DateTime.Now;

            bool fireNews = DataContextProvider.Current.FireEvent(EventType.StatusReport, DataContext.Current.Translations.fenladex_draritix_news);

            try
            {
                Current.RefreshNewsItemsCache();
            }
            catch (Exception exc)
            {
                bool rethrow = Current.HandleUnexpectedException(exc);
            }

            Trace.WriteLine(
                string.Format(
                    "{0}: {1} ms",
                    "Utility.SynchronizeNews: synchronization",
                    (DateTime.Now - startNews).TotalMilliseconds));
        }

        /// <summary>
        /// These accessors each return one column of a row type, either a name or a numeric id, for
        /// use as a key; GetFieldName and GetFieldNameKey return the same fid_name value.
        /// </summary>
        private static string GetFieldName(icn_fields_v e) => e.fid_name;

        private static string GetFieldNameKey(icn_fields_v e) => e.fid_name;

        /// <summary>
        /// Works on the RepositoryV5 property row type, which differs from the icn_properties_v
        /// type used by GetPropertyId.
        /// </summary>
        private static long GetRepositoryPropertyId(Draritix.Producer.Composition.RepositoryV5.icn_properties_v e) => e.ppy_id;

        private static long GetParameterId(icn_parameters_v e) => e.prr_id;

        private static long GetBlockId(icn_blocks_v e) => e.blk_id;

        private static long GetHookId(icn_hooks_v e) => e.hok_id;

        private static long GetFieldId(icn_fields_v e) => e.fid_id;

        private static long GetPropertyId(icn_properties_v e) => e.ppy_id;

        private static long GetResourceId(icn_resources_v e) => e.rse_id;

        /// <summary>
        /// Returns the hook's load order rather than its id, so hooks can be ordered by this value.
        /// </summary>
        private static long GetHookLoadOrder(icn_hooks_v h) => h.hok_load_order;

        #endregion
    }
}
