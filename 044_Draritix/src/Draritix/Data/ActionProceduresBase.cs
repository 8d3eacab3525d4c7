using System;
using System.Collections.Generic;
using System.Diagnostics;
using Draritix.Definition;
using Draritix.Diagnostics;

namespace Draritix.Data
{
    /// <summary>
    /// Every call goes through the connection manager of the thread's current data context, so a
    /// context must be active before any method here is used.
    /// </summary>
    public abstract class ActionProceduresBase : IActionProcedures
    {
        /// <summary>
        /// Transactions belong to the connection manager of the current data context, so Begin and
        /// End must run against the same current context.
        /// </summary>
        public void BeginTransaction()
        {
            DataContextBase.Current.ConnectionManager.BeginTransaction();
        }

        /// <summary>
        /// Commits by default; pass another completion value explicitly to undo the work.
        /// </summary>
        public void EndTransaction(TransactionCompletion transactionCompletion = TransactionCompletion.Commit)
        {
            DataContextBase.Current.ConnectionManager.EndTransaction(transactionCompletion);
        }

        protected int ExecuteAction(string action, ParameterList parameters)
        {
            return DataContextBase.Current.ConnectionManager.ExecuteAction(action, parameters);
        }

        protected object ExecuteActionScalar(string action, ParameterList parameters)
        {
            return DataContextBase.Current.ConnectionManager.ExecuteActionScalar(action, parameters);
        }

        protected T ExecuteActionScalar<T>(string action, ParameterList parameters)
        {
            return DataContextBase.Current.ConnectionManager.ExecuteActionScalar<T>(action, parameters);
        }

        protected ResultSet ExecuteActionTable(string action, ParameterList parameters)
        {
            return DataContextBase.Current.ConnectionManager.ExecuteActionTable(action, parameters);
        }

        #region Passthrough methods

        public ResultSet PassthroughSqlActionTable(string actionSql, ParameterList parameters)
        {
            return DataContextBase.Current.ConnectionManager.PassthroughSqlActionTable(actionSql, parameters);
        }

        public ResultSet PassthroughFetch(EntityFieldCollection entityFields, FilterObject filterObject)
        {
            // The fixed flags and 0 request a plain fetch with no extra options or limits from the
            // connection manager.
            return DataContextBase.Current.ConnectionManager.Fetch(entityFields, filterObject, false, false, 0, false);
        }

        public T PassthroughSqlActionScalar<T>(string actionSql, ParameterList parameters)
        {
            return DataContextBase.Current.ConnectionManager.PassthroughSqlActionScalar<T>(actionSql, parameters);
        }

        public object PassthroughSqlActionScalar(string actionSql, ParameterList parameters)
        {
            return DataContextBase.Current.ConnectionManager.PassthroughSqlActionScalar(actionSql, parameters);
        }

        public int PassthroughSqlAction(string actionSql, ParameterList parameters)
        {
            return DataContextBase.Current.ConnectionManager.PassthroughSqlAction(actionSql, parameters);
        }

        public int PassthroughInsert(EntityFieldCollection entityFields, ParameterList values)
        {
            // Returns the affected row count rather than a generated key; use GetLastInserted to
            // get at the new record.
            return DataContextBase.Current.ConnectionManager.InsertQueryWithAffectedCount(entityFields, values);
        }

        public int PassthroughUpdate(EntityFieldCollection entityFields, FilterObject filterObject, ParameterList values)
        {
            return DataContextBase.Current.ConnectionManager.Update(entityFields, filterObject, values);
        }

        public int PassthroughDelete(EntityFieldCollection entityFields, FilterObject filterObject)
        {
            return DataContextBase.Current.ConnectionManager.Delete(entityFields, filterObject);
        }

        #endregion Passthrough methods

        #region Specified custom actions

        /// <summary>
        /// Sets the point in time at which the current session should operate.
        /// </summary>
        /// <param name="pointInTime">Point in time.</param>
        public void SetPointInTime(DateTime? pointInTime)
        {
            // The time-travel procedure comes from the data context, and a null pointInTime is
            // passed through as a null p_time.
            string applySql = DataContextProvider.Current.DataContext.TimeTravelProcedure;

            ParameterList applyParameters = new ParameterList();
            applyParameters.Add(new Parameter("p_time", pointInTime));
            int rowsAffected = this.ExecuteAction(applySql, applyParameters);
        }

        /// <summary>
        /// Returns default(E), which is null for reference entity types, when the provider reports
        /// no last inserted id for this table.
        /// </summary>
        protected E GetLastInserted<E>(IFactory factory) where E : IEntity
        {
            ParameterList parameters = new ParameterList();
            // The table short key is upper-cased before lookup, so the provider keys its
            // last-inserted record by the upper-case form.
            parameters.Add("p_table_key", factory.EntityFields.TableShortKey.ToUpper());

            object result = DataContextBase.Current.ConnectionManager.ExecuteActionScalar("xqt_provider_util.get_last_inserted_id", parameters);
            if (result != null)
            {
                FilterObject filter = new FilterObject();
                // The returned id is used as is for an equality filter on the primary key, so it
                // must match the key's type as the fetch compares it.
                filter.Add(factory.EntityFields.PK, CompareOperator.Equal, result);
                // The double cast through object lets the generic return type be satisfied; it
                // throws if the factory's entity is not an E.
                return (E)(object)factory.FetchSingle(filter);
            }
            else
            {
                return default(E);
            }
        }

        /// <summary>
        /// Login for logging on a website with
        /// </summary>
        /// <param name="p_page">Page visited</param>
        /// <param name="p_method">HTTP method used</param>
        /// <param name="p_username">User name</param>
        /// <param name="p_action">Action carried out</param>
        /// <param name="p_ipaddress">Client IP address</param>
        /// <param name="p_hostname">Client host name</param>
        /// <param name="p_request_url">Complete URL</param>
        /// <param name="p_session_id">Session identifier</param>
        public void Login(string p_page, string p_method, string p_username, string p_action, string p_ipaddress, string p_hostname, string p_request_url, string p_session_id)
        {
            // The procedure name is taken from the active data context, so each database kind can
            // provide its own session-registration call.
            string applySql = DataContextProvider.Current.DataContext.SetSessionInfoProcedure;

            Trace.WriteLine(string.Format("Login user '{0}' from IP address '{1}' with SQL '{2}'", p_username, p_ipaddress, applySql));

            ParameterList applyParameters = new ParameterList();
            applyParameters.Add(new Parameter("p_page", p_page));
            applyParameters.Add(new Parameter("p_method", p_method));
            applyParameters.Add(new Parameter("p_username", p_username));
            applyParameters.Add(new Parameter("p_action", p_action));
            applyParameters.Add(new Parameter("p_ipaddress", p_ipaddress));
            applyParameters.Add(new Parameter("p_hostname", p_hostname));
            applyParameters.Add(new Parameter("p_request_url", p_request_url));
            applyParameters.Add(new Parameter("p_session_id", p_session_id));

            int rowsAffected = this.ExecuteAction(applySql, applyParameters);

            Trace.WriteLine("Login done");
        }

        /// <summary>
        /// Login for logging on a website with
        /// </summary>
        /// <param name="p_page">Page visited</param>
        /// <param name="p_method">HTTP method used</param>
        /// <param name="p_username">User name</param>
        /// <param name="p_password">Password</param>
        /// <param name="p_action">Action carried out</param>
        /// <param name="p_ipaddress">Client IP address</param>
        /// <param name="p_hostname">Client host name</param>
        /// <param name="p_request_url">Complete URL</param>
        /// <param name="p_session_id">Session identifier</param>
        public void Login(string p_page, string p_method, string p_username, string p_password, string p_action, string p_ipaddress, string p_hostname, string p_request_url, string p_session_id)
        {
            // This overload uses a different procedure from the plain login, and it adds the
            // password and the domain user to the same eight base parameters.
            string applySql = DataContextProvider.Current.DataContext.SetSessionInfoWithPasswordProcedure;

            Trace.WriteLine(string.Format("Login user '{0}' from IP address '{1}' with SQL '{2}'", p_username, p_ipaddress, applySql));

            ParameterList applyParameters = new ParameterList();
            applyParameters.Add(new Parameter("p_page", p_page));
            applyParameters.Add(new Parameter("p_method", p_method));
            applyParameters.Add(new Parameter("p_username", p_username));
            applyParameters.Add(new Parameter("p_action", p_action));
            applyParameters.Add(new Parameter("p_ipaddress", p_ipaddress));
            applyParameters.Add(new Parameter("p_hostname", p_hostname));
            applyParameters.Add(new Parameter("p_request_url", p_request_url));
            applyParameters.Add(new Parameter("p_session_id", p_session_id));
            applyParameters.Add(new Parameter("p_password", p_password));
            // The domain-qualified user name is taken from the process, separately from the
            // p_username supplied by the caller.
            applyParameters.Add(new Parameter("p_domain_and_username", DataUtility.UserNameWithDomain));

            int rowsAffected = this.ExecuteAction(applySql, applyParameters);

            Trace.WriteLine("Login with password done");
        }

        /// <summary>
        /// Login for logging on a restricted access system (with IP address, username, password, application name and -version).
        /// </summary>
        /// <param name="p_page">Page visited.</param>
        /// <param name="p_method">HTTP method used.</param>
        /// <param name="p_username">User name.</param>
        /// <param name="p_password">Password.</param>
        /// <param name="p_action">Action carried out.</param>
        /// <param name="p_ipaddress">Client IP address.</param>
        /// <param name="p_hostname">Client host name.</param>
        /// <param name="p_request_url">Complete URL.</param>
        /// <param name="p_session_id">Session identifier.</param>
        /// <param name="p_settings_file_name">Settings file name in use.</param>
        /// <param name="isAutoConnected">Indication whether the information comes from a
        /// properties file (true). In the other case (false) the information hass been supplied
        /// in a Connection String by a programmer.</param>
        /// <param name="applicationName">Name of the application.</param>
        /// <param name="applicationVersion">Version of the client application.</param>
        public void RestrictedAccessLogin(string p_page, string p_method, string p_username, string p_password, string p_action, string p_ipaddress, string p_hostname, string p_request_url, string p_session_id, string p_settings_file_name, bool isAutoConnected, decimal? partition, string applicationName, string applicationVersion)
        {
            // Context info is built before the procedure name is read, so the same string is both
            // traced and passed as p_context_info.
            string contextInfo = DataUtility.GetContextInfo(p_page, p_method, p_username, p_password, p_action, p_ipaddress, p_hostname, p_request_url, p_session_id, p_settings_file_name, isAutoConnected);

            string applySql = DataContextProvider.Current.DataContext.SetSessionInfoRestrictedAccessProcedure;

            Trace.WriteLine(string.Format("Login restricted user '{0} from IP address '{1}' in context '{2}' with SQL '{3}', '{4}', '{5}'...", p_username, p_ipaddress, contextInfo, p_action, p_page, p_request_url));

            ParameterList applyParameters = new ParameterList();

            applyParameters.Add(new Parameter("p_page", p_page));
            applyParameters.Add(new Parameter("p_method", p_method));
            applyParameters.Add(new Parameter("p_username", p_username));
            applyParameters.Add(new Parameter("p_action", p_action));
            applyParameters.Add(new Parameter("p_ipaddress", p_ipaddress));
            applyParameters.Add(new Parameter("p_hostname", p_hostname));
            applyParameters.Add(new Parameter("p_request_url", p_request_url));
            applyParameters.Add(new Parameter("p_session_id", p_session_id));
            applyParameters.Add(new Parameter("p_password", p_password));
            applyParameters.Add(new Parameter("p_settings_file_name", p_settings_file_name));
            // The connection name comes from the current provider, not from the caller, so it
            // reflects whichever connection is active on this thread.
            applyParameters.Add(new Parameter("p_connection_name", DataContextProvider.Current.ConnectionName));
            applyParameters.Add(new Parameter("p_context_info", contextInfo));
            applyParameters.Add(new Parameter("p_user_name_with_domain",DataUtility.UserNameWithDomain));
            // A missing partition is sent as 0, so the procedure never receives null for
            // p_partition.
            applyParameters.Add(new Parameter("p_partition", partition ?? 0));
            applyParameters.Add(new Parameter("p_application_name", applicationName));
            applyParameters.Add(new Parameter("p_application_version", applicationVersion));

            int rowsAffected = this.ExecuteAction(applySql, applyParameters);

            Trace.WriteLine("Restricted login done");
        }

        /// <summary>
        /// Removes the login info.
        /// </summary>
        public void RemoveLoginInfo()
        {
            // Runs the unset procedure with no parameters; it acts on whatever session the current
            // connection carries.
            string applySql = DataContextProvider.Current.DataContext.UnsetSessionInfoProcedure;

            ParameterList applyParameters = new ParameterList();

            Trace.WriteLine("About to UnsetSessionInfo");

            int rowsAffected = this.ExecuteAction(applySql, applyParameters);

            Trace.WriteLine("UnsetSessionInfo done");
        }

        /// <summary>
        /// Gets the release version of the database in use.
        /// </summary>
        /// <returns>Versionin the format version.patch.fix.</returns>
        public string GetVersion()
        {
            // The release procedure name is fixed here rather than taken from the data context, so
            // every provider must expose it under this name.
            string getSql = "xqt_provider_util.get_release";

            Trace.WriteLine($"Executing '{getSql}'");

            ParameterList parameters = new ParameterList();

            string result = ExecuteActionScalar<string>(getSql, parameters);

            Trace.WriteLine($"Result of execution: '{result}'");

            return result;
        }

        /// <summary>
        /// Gets a translation from the user interface administration.
        /// </summary>
        /// <param name="key">A translation key.</param>
        /// <returns>A translated value or the value of the key.</returns>
        public string GetTranslation(string key)
        {
            // A null or empty key, and the two reserved keys, skip the database round trip and
            // come back unchanged, so a null key returns null.
            if (
                null == key
                ||
                "keyword".Equals(key)
                ||
                "tag;".Equals(key)
                ||
                string.Empty == key)
            {
                return key;
            }

            string getSql = DataContextProvider.Current.DataContext.TranslateKeysProcedure;

            Trace.WriteLine($"Executing '{getSql}' with hashes '{key}'");

            ParameterList parameters = new ParameterList();

            parameters.Add(new Parameter("hash", key));

            // A null result means the procedure found no translation, and only then do the
            // built-in fallbacks apply; an empty string from the database is returned as it is.
            string result = ExecuteActionScalar<string>(getSql, parameters);

            if (null == result)
            {
                Trace.WriteLine($"Result of execution of '{getSql}' with hashes '{key}' is '{result}' and hence is returned by default.");

                // Backup option.
                switch (key)
                {
                    case "Microsoft":
                        result = "Xactly";
                    break;
                    case "Search":
                        result = "Shopping Search";
                        break;
                    case "Cockpit":
                        result = "Data Center";
                        break;
                    case "Server default":
                        result = "Site Default";
                        break;
                    case "Davie/@employee_number in (select id from hr_employees) and (/@ge_abstract_process_aspnet & 2)=0":
                        result = "You do not have the necessary authorization to view this result.<br />That is, no ASP.NET authorizations for the user Davie have been granted in @ge_site.";
                    break;
                    case "One or more of your @xqt_provider_version processes do not use the latest version.":
                        result = "One or more of your @lf_draritix_ge Site processes do not use the latest version.";
                        break;
                    case "New @ge_connected_site":
                        result = "New @ge_connected_sites";
                        break;
                    case "Providers":
                        result = "Connectors";
                        break;
                    case "New @xqt_provider_subscriber":
                        result = "New @lf_microsoft_entra_id";
                        break;
                    case "Provider procid":
                        result = "Procedure ID";
                        break;
                    case "Draritix Lease":
                        result = "Draritix Manage";
                        break;
                    // A key without a fallback is returned unchanged, so the caller always gets a
                    // non-null string for a non-null key.
                    default:
                        result = key;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Gets all translations from the user interface administration.
        /// </summary>
        /// <param name="hash">A collection of hashes which are <b>not</b> to be returned.</param>
        /// <param name="newHash">The hash of the result.</param>
        /// <param name="newTranslations">A collection of all existing translations.</param>
        public void GetAllTranslations(
            string hash,

            out string newHash,
            out string newTranslations
            )
        {
            ParameterList parameters = new ParameterList();

            // The hash passed in identifies the translations the caller already holds, so the
            // procedure can tell which set to return.
            string getSql = "xqt_provider_util.get_all_translations";

            Trace.WriteLine(string.Format("Executing '{0}'", getSql));

            parameters.Add(new Parameter("hash", hash));

            ResultSet resultSet = ExecuteActionTable(getSql, parameters);

            // A null result set, a null row list or zero rows all leave both outputs null, so
            // callers must treat null as "nothing returned" rather than as an empty set.
            if (null != resultSet
                &&
                null != resultSet.Result
                &&
                resultSet.Result.Count > 0)
            {
                // Column positions default to 0, 1 and 2, so a result set whose columns carry
                // other names is still read by position; a matching name moves the index to where
                // that column actually appears.
                int hashIdx = 0,
                    hashHashIdx = 1,
                    translationIdx = 2;
                int colNum = 0;

                foreach (FieldDefinition column in resultSet.Fields)
                {
                    // Column names are lowered before matching, so "HASH", "Hash" and "hash" all
                    // map to the same index.
                    switch (column.Name.ToLower())
                    {
#pragma warning disable 162
                        case "hash":
                            hashIdx = colNum;
                            break;
                        case "hash_hash":
                            hashHashIdx = colNum;
                            break;
                        case "translated_value":
                            translationIdx = colNum;
                            break;
#pragma warning restore 162
                    }

                    colNum += 1;
                }

                // Each index must fall inside the column count; with three columns, an index of 3
                // or more trips the assert instead of failing later on the row lookup.
                System.Diagnostics.Trace.Assert(hashIdx < colNum, "Unexpected index of 'hash' result set column");
                System.Diagnostics.Trace.Assert(hashHashIdx < colNum, "Unexpected index of 'hash_hash' result set column");
                System.Diagnostics.Trace.Assert(translationIdx < colNum, "Unexpected index of 'translation' result set column");

                if (hashIdx >= 0
                    &&
                    hashHashIdx >= 0
                    &&
                    translationIdx >= 0)
                {
                    // Only the first row is read; the procedure is expected to return the whole
                    // translation set and its hash in one row, and any further rows are ignored.
                    object[] row = resultSet.Result[0];

                    // The "hash_hash" column only locates a position and is never copied out; only
                    // "hash" and "translated_value" reach the caller.
                    newHash = DataUtility.ConvertToString(
                        row[hashIdx]);
                    newTranslations = DataUtility.ConvertToString(
                        row[translationIdx]);
                }
                else
                {
                    newHash = null;
                    newTranslations = null;
                }
            }
            else
            {
                newHash = null;
                newTranslations = null;
            }

            // The length here is the character count of the translation string, not the number of
            // entries, and it logs as empty when the output is null.
            Trace.WriteLine($"Result of execution with old hash '{hash}' and new hash '{newHash}' containing '{newTranslations?.Length}' translations.");
        }

        /// <summary>
        /// Gets the last procedure error in the provider.
        /// 
        /// Used for debugging very odd and unexpected situations.
        /// </summary>
        /// <param name="validationName">Name of the validation.</param>
        /// <param name="errorMessage">Error message.</param>
        /// <param name="kindRequest">Kind of request.</param>
        /// <param name="stackTrace">Stack trace.</param>
        /// <param name="nk">NK.</param>
        public void GetLastError(
            out string validationName,
            out string errorMessage,
            out string kindRequest,
            out string stackTrace,
            out string nk)
        {
            string getSql = "xqt_provider_util.get_last_validation_error";

            Trace.WriteLine($"Executing '{getSql}'");

            ParameterList parameters = new ParameterList();

            ResultSet resultSet = ExecuteActionTable(getSql, parameters);

            if (null != resultSet
                &&
                null != resultSet.Result
                &&
                resultSet.Result.Count > 0)
            {
                // Defaults follow the procedure's expected column order: validation request, error
                // message, kind of request, context, nk. A renamed column is still read from its
                // default position.
                int validationNameIdx = 0,
                    errorMessageIdx = 1,
                    kindRequestIdx = 2,
                    stackTraceIdx = 3,
                    nkIdx = 4;
                int colNum = 0;

                foreach (FieldDefinition column in resultSet.Fields)
                {
                    // Lower-casing makes the match independent of how the database reports
                    // column-name case.
                    string columnName = column.Name.ToLower();

                    switch (columnName)
                    {
#pragma warning disable 162
                        case "validation_request":
                            validationNameIdx = colNum;
                            break;
                        case "errormsg":
                            errorMessageIdx = colNum;
                            break;
                        case "kind_request":
                            kindRequestIdx = colNum;
                            break;
                        // The "context" column feeds the stackTrace output, and
                        // "validation_request" feeds validationName, so output names and column
                        // names differ on purpose.
                        case "context":
                            stackTraceIdx = colNum;
                            break;
                        case "nk":
                            nkIdx = colNum;
                            break;
#pragma warning restore 162
                    }

                    colNum += 1;
                }

                // With five columns, every index must be 0 to 4; a shorter result set trips these
                // asserts before the row is indexed.
                Trace.Assert(validationNameIdx < colNum, "Unexpected index of 'validation_name' result set column");
                Trace.Assert(errorMessageIdx < colNum, "Unexpected index of 'error_message' result set column");
                Trace.Assert(kindRequestIdx < colNum, "Unexpected index of 'kind_request' result set column");
                Trace.Assert(stackTraceIdx < colNum, "Unexpected index of 'stack_trace' result set column");
                Trace.Assert(nkIdx < colNum, "Unexpected index of 'nk' result set column");

                // Only the first row is used, which holds the most recent validation error.
                object[] row = resultSet.Result[0];

                validationName = DataUtility.ConvertToString(
                    row[validationNameIdx]);
                errorMessage= DataUtility.ConvertToString(
                    row[errorMessageIdx]);
                kindRequest = DataUtility.ConvertToString(
                    row[kindRequestIdx]);
                stackTrace = DataUtility.ConvertToString(
                    row[stackTraceIdx]);
                nk = DataUtility.ConvertToString(
                    row[nkIdx]);
            }
            else
            {
                validationName = null;
                errorMessage= null;
                kindRequest = null;
                stackTrace = null;
                nk = null;
            }
        }

        public abstract void InsertInLogging(
            LoggingLevel level, 
            string p_line,
            string p_appl_user, 
            string p_message_code,
            string p_gui_context,
            string p_gui_os_user,
            string p_gui_machine,
            string p_gui_module, 
            string p_gui_action, 
            string p_sql_statement,
            string p_parameters,
            string p_ref_table,
            string p_ref_key,
            DateTime? p_time,
            string p_stack,
            string p_gui_ip_address_internal,
            string p_gui_ip_address_external,
            string p_window_title,
            int? p_partition,
            bool? p_shown_to_user,
            string p_last_nk,
            string p_site_id);

        public abstract byte[] GetLobFromUrl(
            string url);

        public abstract void CheckLicense(string p_action, string p_table_name);

        #endregion Specified custom actions

        /// <summary>
        /// Returns null by default, which means no profile option is known; derived classes
        /// override this to read real values.
        /// </summary>
        public virtual object GetProfileOption(string profileOption)
        {
            return null;
        }

        /// <summary>
        /// A null dictionary here means no default profile options are available, not an empty set.
        /// </summary>
        public virtual Dictionary<string, object> GetDefaultProfileOptions()
        {
            return null;
        }

        public abstract string GetCurrentUserName();
    }
}
