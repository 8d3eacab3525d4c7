using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;

using Draritix.Basics;

namespace Draritix.Data
{
    /// <summary>
    /// Every call goes through the connection manager of the thread's current data context, so a
    /// context must be active before any method here is used.
    /// </summary>
    public abstract class ActionProceduresBase : IActionProcedures
    {
        /// <summary>
        /// Runs a statement of the caller (the screens' pass-through statements) through the connection manager of the
        /// current data context: its rows, its single value as the type asked for, or the number of rows it changed.
        /// </summary>
        public ResultSet PassthroughSqlActionTable(GlobalState owner, ExecutionOptions executionOptions, string actionSql, ParameterList parameters)
        {
            return DataContextBase.GetCurrent(owner, executionOptions).GetConnectionManager(owner, executionOptions).PassthroughSqlActionTable(owner, executionOptions, actionSql, parameters);
        }

        public ResultSet PassthroughSqlActionTable(string actionSql, ParameterList parameters = null)
        {
            return PassthroughSqlActionTable(GlobalState.ForMethod(nameof(PassthroughSqlActionTable)), new ExecutionOptions(nameof(PassthroughSqlActionTable)), actionSql, parameters);
        }

        public T PassthroughSqlActionScalar<T>(string actionSql, ParameterList parameters = null)
        {
            GlobalState owner = GlobalState.ForMethod(nameof(PassthroughSqlActionScalar));
            var executionOptions = new ExecutionOptions(nameof(PassthroughSqlActionScalar));

            return DataUtility.ConvertTo<T>(owner, executionOptions, DataContextBase.GetCurrent(owner, executionOptions).GetConnectionManager(owner, executionOptions).PassthroughSqlActionScalar(owner, executionOptions, actionSql, parameters, null, null));
        }

        public int PassthroughSqlAction(string actionSql, ParameterList parameters = null)
        {
            GlobalState owner = GlobalState.ForMethod(nameof(PassthroughSqlAction));
            var executionOptions = new ExecutionOptions(nameof(PassthroughSqlAction));

            return checked((int)DataContextBase.GetCurrent(owner, executionOptions).GetConnectionManager(owner, executionOptions).PassthroughSqlAction(owner, executionOptions, actionSql, parameters, null, null));
        }

        /// <summary>
        /// Executes an action through the connection manager of the current data context: the first provider that
        /// knows the action executes it.
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="action">Action to execute.</param>
        /// <param name="callSafeName">Name under which the call is reported; null for the action itself.</param>
        /// <param name="parameters">Parameters of the action.</param>
        /// <returns>Number of rows of the action; negative when it failed.</returns>
        protected long ExecuteAction(GlobalState owner, ExecutionOptions executionOptions, string action, string callSafeName, ParameterList parameters)
        {
            return DataContextBase.GetCurrent(owner, executionOptions).GetConnectionManager(owner, executionOptions).ExecuteAction(owner, executionOptions, null, action, parameters, callSafeName);
        }

        /// <summary>
        /// Executes an action and gives the first value of its result.
        /// </summary>
        protected T ExecuteActionScalar<T>(GlobalState owner, ExecutionOptions executionOptions, string action, string callSafeName, ParameterList parameters)
        {
            return DataContextBase.GetCurrent(owner, executionOptions).GetConnectionManager(owner, executionOptions).ExecuteActionScalar<T>(owner, executionOptions, null, action, parameters, callSafeName);
        }

        /// <summary>
        /// Executes an action and gives its rows.
        /// </summary>
        protected ResultSet ExecuteActionTable(GlobalState owner, ExecutionOptions executionOptions, string action, string callSafeName, ParameterList parameters)
        {
            return DataContextBase.GetCurrent(owner, executionOptions).GetConnectionManager(owner, executionOptions).ExecuteActionTable(owner, executionOptions, null, action, parameters, callSafeName);
        }

        /// <summary>
        /// Executes an action for a caller that is handed no owner.
        /// </summary>
        private T ExecuteActionScalar<T>(string action, ParameterList parameters)
        {
            return ExecuteActionScalar<T>(GlobalState.ForMethod(action), ExecutionOptions.Current, action, null, parameters);
        }

        /// <summary>
        /// Executes an action for a caller that is handed no owner.
        /// </summary>
        private ResultSet ExecuteActionTable(string action, ParameterList parameters)
        {
            return ExecuteActionTable(GlobalState.ForMethod(action), ExecutionOptions.Current, action, null, parameters);
        }

        #region Specified custom actions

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

            parameters.Add(GlobalState.ForMethod(nameof(GetTranslation)), ExecutionOptions.Current, new Parameter("hash", key));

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

            parameters.Add(GlobalState.ForMethod(nameof(GetAllTranslations)), ExecutionOptions.Current, new Parameter("hash", hash));

            ResultSet resultSet = ExecuteActionTable(getSql, parameters);

            // A null result set, a null row list or zero rows all leave both outputs null, so
            // callers must treat null as "nothing returned" rather than as an empty set.
            if (null != resultSet
                &&
                null != resultSet.Data
                &&
                resultSet.Data.Count > 0)
            {
                // Column positions default to 0, 1 and 2, so a result set whose columns carry
                // other names is still read by position; a matching name moves the index to where
                // that column actually appears.
                int hashIdx = 0,
                    hashHashIdx = 1,
                    translationIdx = 2;
                int colNum = 0;

                foreach (DatabaseColumn column in resultSet.Fields)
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
                    ISparseArray row = resultSet.Data[0];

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
        /// Gets all translations from the user interface administration, for the caller's owner and execution options. The
        /// procedure answers in the language of the database session; languageCode names the language the caller expects.
        /// </summary>
        public void GetAllTranslations(GlobalState owner, ExecutionOptions executionOptions, string hash, string languageCode, out string newHash, out string newTranslations)
        {
            GetAllTranslations(hash, out newHash, out newTranslations);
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
                null != resultSet.Data
                &&
                resultSet.Data.Count > 0)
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

                foreach (DatabaseColumn column in resultSet.Fields)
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
                ISparseArray row = resultSet.Data[0];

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

        /// <summary>
        /// Writes one logging message to the central log; false when nothing registered it.
        /// </summary>
        public abstract bool InsertInLogging(GlobalState owner, ExecutionOptions executionOptions, LoggingLevel level, string line, string applUser = null,
            string messageCode = null, string guiContext = null, string guiOsUser = null, string guiMachine = null, string guiModule = null,
            string guiAction = null, string sqlStatement = null, string parameters = null, string refTable = null,
            string refKey = null,
            DateTime? timeUtc = null, string stack = null, IPAddress guiIPAddress = null, IPAddress guiIPAddressExternal = null,
            string windowTitle = null, string partition = null, bool? shownToUser = null, string lastNK = null,
            string dataContainerId = null, string billingId = null, string billingPoolIdentityId = null, string billingReference = null, string poolIdentity = null,
            bool? applicationManaged = null,
            string userMessage = null, string providerName = null, string draretro = null, string licenseCode = null, string licenseKeyIdentifier = null,
            IPAddress ipAddressExternalSender = null, ushort? ipPortExternalSender = null, string sessionId = null,
            string iuid = null, Guid messageUid = default, string guiModuleName = null, string guiModuleVersion = null, string clientId = null,
            Guid? partyUid = null, string requestId = null, int? managedThreadId = null, int? taskId = null);

        /// <summary>
        /// Gets the contents found at a URL.
        /// </summary>
        public abstract byte[] GetLobFromUrl(GlobalState owner, ExecutionOptions executionOptions, string url);

        /// <summary>
        /// Whether the logging messages of these procedures go to the customer service only; the local log table then
        /// registers none.
        /// </summary>
        public virtual bool GetLogsOnlyToCustomerService(GlobalState owner, ExecutionOptions executionOptions)
        {
            return false;
        }

        /// <summary>
        /// Gets the logon code of the current user: the providers answer the action by its name.
        /// </summary>
        public virtual string GetCurrentUserLogonCode(GlobalState owner, ExecutionOptions executionOptions)
        {
            return ExecuteActionScalar<string>(owner, executionOptions, nameof(GetCurrentUserLogonCode), null, new ParameterList());
        }

        /// <summary>
        /// Gets the language of the current user: the providers answer the action by its name.
        /// </summary>
        public string GetCurrentUserLanguage(GlobalState owner, ExecutionOptions executionOptions)
        {
            return ExecuteActionScalar<string>(owner, executionOptions, nameof(GetCurrentUserLanguage), null, new ParameterList());
        }

        /// <summary>
        /// Checks the licence of an action on a table; the provider that knows the check refuses it with an error. When no
        /// provider executes the check, the check has not passed.
        /// </summary>
        public virtual void CheckLicense(GlobalState owner, ExecutionOptions executionOptions, string p_action, string p_table_name)
        {
            ParameterList parameters = new ParameterList();
            parameters.Add(owner, executionOptions, new Parameter("p_action", p_action));
            parameters.Add(owner, executionOptions, new Parameter("p_table_name", p_table_name));

            if (ExecuteAction(owner, executionOptions, nameof(CheckLicense), null, parameters) < 0)
            {
                throw new ValidationException(owner, executionOptions, "itgenapb001", $"The licence of '{p_action}' on '{p_table_name}' could not be checked.");
            }
        }

        /// <summary>
        /// Logs the user on with restricted access and registers the log on: the providers answer the action by its
        /// name, such as a directory that checks the log on code and password.
        /// </summary>
        public virtual void RestrictedAccessLogOn(GlobalState owner, ExecutionOptions executionOptions, string moduleName, string action, string userLogOnCode, string password, string description, IPAddress ipAddress, string hostName, string documentName, string sessionId, bool autoLogOn, string remark, string applicationName, string applicationVersion, string osUserName)
        {
            ParameterList parameters = new ParameterList();
            parameters.Add(owner, executionOptions, new Parameter("MODULENAME", moduleName));
            parameters.Add(owner, executionOptions, new Parameter("ACTION", action));
            parameters.Add(owner, executionOptions, new Parameter("USERLOGONCODE", userLogOnCode));
            parameters.Add(owner, executionOptions, new Parameter(owner, executionOptions, "PASSWORD", "string", password, excludeFromLogging: true));
            parameters.Add(owner, executionOptions, new Parameter("DESCRIPTION", description));
            parameters.Add(owner, executionOptions, new Parameter("IPADDRESS", ipAddress?.ToString()));
            parameters.Add(owner, executionOptions, new Parameter("HOSTNAME", hostName));
            parameters.Add(owner, executionOptions, new Parameter("DOCUMENTNAME", documentName));
            parameters.Add(owner, executionOptions, new Parameter("SESSIONID", sessionId));
            parameters.Add(owner, executionOptions, new Parameter("AUTOLOGON", autoLogOn));
            parameters.Add(owner, executionOptions, new Parameter("REMARK", remark));
            parameters.Add(owner, executionOptions, new Parameter("APPLICATIONNAME", applicationName));
            parameters.Add(owner, executionOptions, new Parameter("APPLICATIONVERSION", applicationVersion));
            parameters.Add(owner, executionOptions, new Parameter("OSUSERNAME", osUserName));

            ExecuteAction(owner, executionOptions, nameof(RestrictedAccessLogOn), null, parameters);
        }

        /// <summary>
        /// Runs the repository's log on checks of a function (privilege, settings, connection and client): the providers
        /// answer the action by its name; a refused check raises its error.
        /// </summary>
        public virtual void ExecuteLogonChecks(GlobalState owner, ExecutionOptions executionOptions, string function, string settings, string connection, string context, string p_gui_os_user, string p_gui_machine, string p_gui_module, string p_gui_action, IPAddress p_gui_ip_address_internal, IPAddress p_gui_ip_address_external)
        {
            ParameterList parameters = new ParameterList();
            parameters.Add(owner, executionOptions, new Parameter("p_function", function));
            parameters.Add(owner, executionOptions, new Parameter("p_settings", settings));
            parameters.Add(owner, executionOptions, new Parameter("p_connection", connection));
            parameters.Add(owner, executionOptions, new Parameter("p_context", context));
            parameters.Add(owner, executionOptions, new Parameter("p_gui_os_user", p_gui_os_user));
            parameters.Add(owner, executionOptions, new Parameter("p_gui_machine", p_gui_machine));
            parameters.Add(owner, executionOptions, new Parameter("p_gui_module", p_gui_module));
            parameters.Add(owner, executionOptions, new Parameter("p_gui_action", p_gui_action));
            parameters.Add(owner, executionOptions, new Parameter("p_gui_ip_address_internal", p_gui_ip_address_internal?.ToString()));
            parameters.Add(owner, executionOptions, new Parameter("p_gui_ip_address_external", p_gui_ip_address_external?.ToString()));

            ExecuteAction(owner, executionOptions, nameof(ExecuteLogonChecks), null, parameters);
        }

        #endregion Specified custom actions

        /// <summary>
        /// Returns null by default, which means no profile option is known; derived classes
        /// override this to read real values.
        /// </summary>
        public virtual object GetProfileOption(GlobalState owner, ExecutionOptions executionOptions, string profileOption)
        {
            return null;
        }

        /// <summary>
        /// A null dictionary here means no default profile options are available, not an empty set.
        /// </summary>
        public virtual Dictionary<string, object> GetDefaultProfileOptions(GlobalState owner, ExecutionOptions executionOptions)
        {
            return null;
        }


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
    }
}
