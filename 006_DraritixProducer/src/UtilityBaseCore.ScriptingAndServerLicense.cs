using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using DataContext = Draritix.Producer.Data.DataContext;

namespace Draritix.Producer
{
    /// <summary>
    /// Utility class supporting a library with unified access to:
    /// 
    /// - Operating system functions
    /// - Databases
    /// - Draritix Data Hub add-ins
    /// 
    /// </summary>
    public abstract partial class UtilityBaseCore
    {
        /// <summary>
        /// Set a scripting variable which can be used inside the FROM, WHERE and GROUP BY.
        /// 
        /// This method will only be effective inside the Draritix Script API.
        /// </summary>
        /// <param name="owner">Overruling global state.</param>
        /// <param name="executionOptions">Execution options to use.</param>
        /// <param name="variableName">Name of the variable to set.</param>
        /// <param name="variableValue">Value to set to the variable.</param>
        public void SetScriptingVariable(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string variableName,
            string variableValue)
        {
            try
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "Set value of Draritix Script variable '" + variableName + "'.",
                    "itgenube299");

                // Names are lower-cased before storing, so lookups in GetScriptingVariableValue
                // are case-insensitive on the name.
                string name = variableName?.ToLower();

                // A null or empty name is silently ignored; no variable is stored and no error is
                // raised.
                if (!string.IsNullOrEmpty(name))
                {
                    // The value is expanded before storing, so references inside it are resolved
                    // at the time it is set, not when it is read.
                    string value = EvaluateScriptingExpression(owner, executionOptions, variableValue);

                    // The value is kept in resolvedValues and also passed to the script execution session;
                    // UnsetScriptingVariable removes it from both to keep them in step.
                    resolvedValues[name] = value;

                    ScriptExecutionSession.SetVariable(name, value, false, "DEFINE");
                }
            }
            catch (Exception e)
            {
                // The variable name is attached to the exception data before rethrowing so the
                // failing variable can be identified.
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-set-scripting-variable-name", variableName);
                throw;
            }
        }

        /// <summary>
        /// Unset a scripting variable which can be used inside the FROM, WHERE and GROUP BY.
        /// </summary>
        /// <param name="variableName">Name of the variable to set.</param>
        public void UnsetScriptingVariable(string variableName)
        {
            string name = variableName?.ToLower();

            // Unsetting a name that is not present does nothing, so repeated calls are harmless.
            if (!string.IsNullOrEmpty(name) && resolvedValues.ContainsKey(name))
            {
                resolvedValues.Remove(name);

                ScriptExecutionSession.UnsetVariable(name);
            }
        }

        /// <summary>
        /// Gets the value of a scripting variable.
        /// </summary>
        /// <param name="owner">Overruling global state.</param>
        /// <param name="executionOptions">Execution options to use.</param>
        /// <param name="variableName">The name of the variable.</param>
        /// <param name="resultSet">The result set of the previous query.</param>
        /// <param name="raiseErrorOnUndefined">Whether to raise an error if the variable is not set.</param>
        /// <returns>Value of the variable.</returns>
        public object GetScriptingVariableValue(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string variableName,
            bool raiseErrorOnUndefined,
            ResultSet resultSet)
        {
            // The value from resolvedValues wins over every prefix rule below, so a variable set with a name
            // such as "stat:x" hides the built-in value.
            string lowerCaseName = variableName.ToLower();

            // Has been set.

            if (resolvedValues.TryGetValue(lowerCaseName, out string mapValue))
            {
                return mapValue;
            }

            // The prefix checks below use the name as given, not the lower-cased one, so they are
            // case-sensitive.
            if (variableName.StartsWith("res:"))
            {
                // The name is wrapped in braces and handed to the translation lookup, so "res:x"
                // is looked up as "{res:x}".
                return Helpers.Translations.GetTranslation(owner, executionOptions, "{{{0}}}".FormatSafe(variableName));
            }

            // Status codes.

            int outcome;

            if (variableName.StartsWith("stat:"))
            {
                string statisticCode = variableName.Substring("stat:".Length);

                switch (statisticCode)
                {
                    case "errorcountignore":
                        {
                            outcome = UserSettings.NumberOfErrorsIgnored;

                            return outcome.ToString();
                        }
                    case "errorcountcontinue":
                        {
                            outcome = UserSettings.NumberOfErrorsContinue;

                            return outcome.ToString();
                        }
                    case "errorcountdefault":
                        {
                            outcome = UserSettings.NumberOfErrorsDefaulted;

                            return outcome.ToString();
                        }
                    case "statementcount":
                        {
                            outcome = UserSettings.NumberOfStatementsExecuted;

                            return outcome.ToString();
                        }
                    default:
                        // Any unknown code after "stat:" is a validation error rather than an
                        // undefined variable.
                        throw new ValidationException(owner, executionOptions, "itgenuty648",
                            statisticCode.FormatSafe("stat:"),
                            DataContext.Current.Translations.fenladex_uty648_hint_par2.FormatSafe("stat:", "stat:"));
                }
            }

            // Local statuses.

            if (variableName.StartsWith("local:"))
            {
                string localCode = variableName.Substring("local:".Length);

                switch (localCode)
                {
                    case "hoststdout":
                        return UserSettings.HostLastStdout;
                    case "hoststderr":
                        return UserSettings.HostLastStderr;
                    case "hostexitcode":
                        return UserSettings.HostLastExitCode;
                    default:
                        throw new ValidationException(owner, executionOptions, "itgenuty725",
                            localCode.FormatSafe("local:"),
                            DataContext.Current.Translations.fenladex_uty725_hint_par2.FormatSafe("stat:", "stat:"));
                }
            }

            // Outcome of previous.

            if (variableName.StartsWith("outcome:"))
            {
                string valueWithoutPrefix = variableName.Substring("outcome:".Length);

                // The suffix must be exactly "row,column", for example "outcome:0,2" for the third
                // column of the first row; both indexes are zero-based.
                var parts = valueWithoutPrefix.Split(',');

                if (parts.Length != 2)
                {
                    throw new ValidationException(owner, executionOptions, "itgenuty449",
                        DataContext.Current.Translations.fenladex_uty449_user_message_par1.FormatSafe(
                            variableName),
                        DataContext.Current.Translations.fenladex_uty449_hint_par1.FormatSafe("outcome:"));
                }

                // A part that does not convert gives 0, so an unreadable index falls back to the
                // first row or column.
                long rowNumber = DataUtility.ConvertToInt32(owner, executionOptions, parts[0]) ?? 0;
                int columnNumber = DataUtility.ConvertToInt32(owner, executionOptions, parts[1]) ?? 0;

                if (resultSet == null)
                {
                    throw new ValidationException(owner, executionOptions, "itgenuty450",
                        DataContext.Current.Translations.fenladex_a_reference_is_made_to_outcome_of_last_query_but_result_set_is_not_available,
                        DataContext.Current.Translations.
                            fenladex_please_execute_query_first);
                }

                long rowMaximumNumber = resultSet.Data.Count - 1;

                // An empty result set is reported separately from an out-of-range row; the message
                // shows the row as one-based.
                if (rowMaximumNumber == -1)
                {
                    throw new ValidationException(owner, executionOptions, "itgenuty476",
                        DataContext.Current.Translations.fenladex_uty476_user_message_par2.FormatSafe(
                            variableName,
                            1 + rowNumber),
                        DataContext.Current.Translations.fenladex_uty476_hint);
                }

                if (rowNumber < 0 || rowNumber > rowMaximumNumber)
                {
                    throw new ValidationException(owner, executionOptions, "itgenuty451",
                        DataContext.Current.Translations.fenladex_uty451_user_message_par1.FormatSafe(rowNumber),
                        DataContext.Current.Translations.fenladex_uty451_hint_par2.FormatSafe(
                            rowMaximumNumber,
                            variableName));
                }

                int columnMaximumNumber = resultSet.Fields.Count - 1;

                if (columnNumber < 0 || columnNumber > columnMaximumNumber)
                {
                    throw new ValidationException(owner, executionOptions, "itgenuty452",
                        DataContext.Current.Translations.fenladex_uty452_user_message_par1.FormatSafe(columnNumber),
                        DataContext.Current.Translations.fenladex_uty452_hint_par1.FormatSafe(
                            columnMaximumNumber));
                }

                // The row is cast to int for indexing; it has been range-checked against the row
                // count just above.
                return DataBasicUtility.ConvertToString(owner, executionOptions, resultSet.Data[(int)rowNumber][columnNumber]);
            }

            if (variableName.StartsWith("application:") ||
                variableName.StartsWith("database:") ||
                variableName.StartsWith("system:"))
            {
                (object systemValue, bool isSystem, bool isCached) = EvaluateSystemVariable(owner, executionOptions, lowerCaseName, null);

                return systemValue;
            }

            // When errors are requested the caller gets a validation error instead of a prompt.
            if (raiseErrorOnUndefined)
            {
                throw new ValidationException(owner, executionOptions, "itgenqtl012",
                    DataContext.Current.Translations.fenladex_qt_def_var_first_par1.FormatSafe(variableName));
            }

            string value = null;

            // The user is prompted for a value; if the prompt is not confirmed nothing is stored.
            if (GenericUIHelper.AskQuestionString(
                    owner,
                    executionOptions,
                    null, ref value,
                    DataContext.Current.Translations.fenladex_enter_value_for_variable_par1.FormatSafe(variableName),
                    600,
                    100,
                    messageCode: "itgenube149"
                ))
            {
                this.SetScriptingVariable(owner, executionOptions, lowerCaseName, value);
            }

            // The second call raises an error when undefined, so it either returns the value just
            // set or fails; it cannot prompt again.
            return GetScriptingVariableValue(owner, executionOptions, lowerCaseName, true, resultSet);
        }

        /// <summary>
        /// Evaluates an expression to get the substituted result.
        /// </summary>
        /// <param name="owner">Overruling global state.</param>
        /// <param name="executionOptions">Execution options to use.</param>
        /// <param name="expression">The input expression to replace.</param>
        /// <param name="resultSet">The current result set, needed for some scripting variables.</param>
        /// <returns>The expression where the variables are replaced.</returns>
        [return: NotNullIfNotNull(nameof(expression))]
        public string EvaluateScriptingExpression(GlobalState owner, ExecutionOptions executionOptions, string expression, ResultSet resultSet = null)
        {
            // Null and empty input are returned as they are, which matches the NotNullIfNotNull
            // contract.
            if (expression == null || expression.Length == 0)
            {
                return expression;
            }

            var replacedText = expression;

            // Each pass replaces only the first match, then rescans the whole text, so a
            // substituted value that itself contains "${" is expanded in turn.
            while (replacedText.Contains("${"))
            {
                Match m = variableRegex.Match(replacedText);

                if (m != null && m.Success)
                {
                    string variableName = m.Groups["name"] == null
                        ? string.Empty
                        : m.Groups["name"].Value;

                    string defaultValue = m.Groups["defaultvalue"] == null
                        ? string.Empty
                        : m.Groups["defaultvalue"].Value;

                    // Undefined variables are requested with raiseErrorOnUndefined false, so the
                    // user may be asked for a value while the expression is being expanded.
                    object valueObject = GetScriptingVariableValue(owner, executionOptions, variableName, false, resultSet);

                    // The text is rebuilt as prefix, value, suffix around the match; a value of
                    // "x" for a match at index 4 of length 6 in a 12 character text keeps
                    // characters 0 to 3 and 10 to 11.
                    var sb = new StringBuilder(replacedText.Length);

                    if (m.Index != 0)
                    {
                        sb.Append(replacedText.AsSpan(0, m.Index));
                    }

                    string valueText = valueObject?.ToString();

                    sb.Append(string.IsNullOrEmpty(valueText) ? defaultValue : valueText);

                    if (m.Index + m.Length < replacedText.Length)
                    {
                        sb.Append(replacedText.AsSpan(m.Index + m.Length));
                    }

                    replacedText = sb.ToString();

                    if (string.IsNullOrEmpty(replacedText))
                    {
                        replacedText = defaultValue;
                    }
                }
                else
                {
                    // Stops when "${" is present but the pattern does not match, which would
                    // otherwise loop forever.
                    break;
                }
            }

            return replacedText;
        }


        /// <summary>
        /// Check whether a license is available for data server access.
        /// </summary>
        /// <param name="owner">Overruling global state.</param>
        /// <param name="executionOptions">Options to apply.</param>
        /// <returns>True if license is available.</returns>
        public bool GetServerLicenseExists(GlobalState owner, ExecutionOptions executionOptions)
        {
            try
            {
                // Checks run from cheapest to most specific; the database fetch is done only when
                // the licence and provider checks pass.
                if (!Basics.LicenseUtility.GetIsLicenseValid(owner, executionOptions))
                {
                    return false;
                }

                if (!KnownProviders.IsProviderAllowed(owner, executionOptions, "DraritixProducer"))
                {
                    return false;
                }

                return GetServerLicense(owner, executionOptions) != null;
            }
            catch (Exception e)
            {
                // Any error is handled and reported here and the method answers false rather than
                // throwing.
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e, false, null, true);
            }

            return false;
        }

        /// <summary>
        /// The code the server licence is fetched under: the session, database and user of the log on, so a licence
        /// fetched for one log on is never reused for another; empty when not logged on.
        /// </summary>
        protected string IssueAuthorizationCode(GlobalState owner, ExecutionOptions executionOptions)
        {
            ConnectionManager connectionManager = DataContext.Current.GetConnectionManager(owner, executionOptions);

            return connectionManager.IsLoggedOn
                ? $"{connectionManager.SessionId}|{connectionManager.GetDatabaseFullName(owner, executionOptions)}|{connectionManager.GetUserLogOnCode(owner, executionOptions)}"
                : string.Empty;
        }

        /// <summary>
        /// Gets the server license.
        /// </summary>
        /// <param name="owner">Overruling global state.</param>
        /// <param name="executionOptions">Options to apply.</param>
        /// <returns>The valid license.</returns>
        protected FenladexLicensesVEntity GetServerLicense(GlobalState owner, ExecutionOptions executionOptions)
        {
            try
            {
                // The options are replaced by a clone with a GUI action tag before use, so the
                // fetch below runs under that action.
                executionOptions = executionOptions.CloneWithGuiAction(owner, executionOptions, "fenladex-init", "GetServerLicense");

                string issueAuthorizationCode = this.IssueAuthorizationCode(owner, executionOptions);

                // The cached licence is reused only while the authorization code is non-empty and
                // equal to the one it was fetched with; an empty code always queries again.
                if (issueAuthorizationCode.Length > 0)
                {
                    // Reads and writes of license and bkb happen under the same lock so a licence is
                    // never paired with another code.
                    lock (bkc)
                    {
                        if (string.Equals(issueAuthorizationCode, bkb))
                        {
                            return license;
                        }
                    }
                }

                var licenseVcolumns = new DatabaseColumnList
                {
                    FenladexLicensesVFields.Current.lce_code_license
                };

                var qoLicense = new QueryObject(null, null, licenseVcolumns, true);

                // The fetched result is cached even when it is null, so a missing licence is
                // remembered for the same code.
                var licensesVEntity = DataContext.Current.FenladexLicensesVFactory.FetchSingle(owner, executionOptions, qoLicense);

                lock (bkc)
                {
                    license = licensesVEntity;
                    bkb = issueAuthorizationCode;

                    return licensesVEntity;
                }
            }
            catch (Exception e)
            {
                // Failures are reported and null is returned, which GetServerLicenseExists reads
                // as no licence.
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e, false, null, true);
            }

            return null;
        }

        /// <summary>
        /// (Re-)Set the user specific events measuring whether the product is being used for licensing purposes.
        /// </summary>
        /// <remarks>
        /// Error suppressing variant.
        /// </remarks>
        /// <param name="owner">Overruling global state.</param>
        /// <param name="executionOptions">Options to apply.</param>
        /// <param name="sqlExecutionStep">SQL execution step.</param>
        /// <param name="metrics">Metrics to register.</param>
        /// <param name="assemblyInfo">Assembly to check for version code</param>
        public void SetUserbaseMetricsNoFail(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            Dictionary<string, object> metrics,
            AssemblyInfo assemblyInfo)
        {
            // The error-suppressing variant passes false as the last argument; sqlExecutionStep is
            // not forwarded.
            SetUserbaseMetrics(owner, executionOptions, metrics, assemblyInfo, false);
        }

        /// <summary>
        /// Utility function of <see cref="UseDataContainerAttributeForCredentials"/>.
        /// </summary>
        /// <param name="owner">Overruling global state.</param>
        /// <param name="executionOptions">Options to apply.</param>
        /// <param name="dataContainer">The data container to check.</param>
        /// <param name="dataContainerCredentials">The data container credentials to check.</param>
        /// <param name="dataContainerProviderAttribute">The connection string attribute to check.</param>
        /// <returns>Tuple with decision and reason code indicating the logic path 'taken'.</returns>
        public (bool, string) GetUseDataContainerAttributeForCredentials(GlobalState owner, ExecutionOptions executionOptions, DataContainer dataContainer, Credentials dataContainerCredentials, ProviderAttributeWrapper dataContainerProviderAttribute)
        { 
            return UseDataContainerAttributeForCredentials(owner, executionOptions, dataContainer, dataContainerCredentials, dataContainerProviderAttribute);
        }

        /// <summary>
        /// Utility function of <see cref="AddInConnectionHandler.GetCredentialsAdapted"/>.
        /// </summary>
        /// <param name="owner">Overruling global state.</param>
        /// <param name="executionOptions">Options to apply.</param>
        /// <param name="dataContainer">The data container to check.</param>
        /// <param name="dataContainerCredentials">The data container credentials to check.</param>
        /// <param name="dataContainerProviderAttribute">The connection string attribute to check.</param>
        /// <returns>Tuple with decision and reason code indicating the logic path 'taken'.</returns>
        public static (bool, string) UseDataContainerAttributeForCredentials(GlobalState owner, ExecutionOptions executionOptions, DataContainer dataContainer, Credentials dataContainerCredentials, ProviderAttributeWrapper dataContainerProviderAttribute)
        {
            bool useParameterValue;
            string reason;

            // The first matching rule decides; the returned reason code identifies which branch
            // was taken.
            if (ReplaceDatabaseSettingsByMemorizedValues)
            {
                // -> Use database settings.
                useParameterValue = true;
                reason = "itgenlol017";
            }
            else if (dataContainerProviderAttribute.Value == null ||
                     dataContainerProviderAttribute.Value is string valueAsString &&
                     string.IsNullOrEmpty(valueAsString) ||
                     dataContainerProviderAttribute.Value == dataContainerProviderAttribute.DefaultValue)
            {
                // -> Use database settings.
                useParameterValue = true;
                reason = "itgenlol018";
            }
            else if (dataContainerProviderAttribute.Code == "api-access-token")
            {
                // For the access token the value memorized under "OriginalAccessToken" is compared
                // with the value in the original connection string.
                if (dataContainerCredentials?.ProviderAttributeSettings != null &&
                    dataContainerCredentials.ProviderAttributeSettings.
                        TryGetValue("OriginalAccessToken", out object memorizedValue))
                {
                    string parameterValue = DataBasicUtility.ConvertToString(owner, executionOptions, memorizedValue);

                    string originalValue = null;

                    // Without an original connection string originalValue stays null, so only a
                    // null memorized value counts as unchanged.
                    if (dataContainer is SerializableDataContainer sdc &&
                        !string.IsNullOrEmpty(sdc.OriginalConnectionString))
                    {
                        ConnectionString.GetConnectionAttributes(
                            owner,
                            executionOptions,
                            sdc.ProviderName,
                            null,
                            sdc.OriginalConnectionString, null)?
                            .TryGetValue<string>(
                                owner,
                                executionOptions,
                                dataContainerProviderAttribute.Code,
                                out originalValue);
                    }

                    // Equal values mean the stored value was not changed, so the parameter value
                    // is used; any difference keeps the database setting.
                    if (parameterValue == originalValue)
                    {
                        // -> Use the actually stored value.
                        useParameterValue = true;
                        reason = "itgenlol023";
                    }
                    else
                    {
                        // -> Use the database setting because the user stored a value to the database.
                        useParameterValue = false;
                        reason = "itgenlol024";
                    }
                }
                else
                {
                    // Who gave him the idea to pick UI credentials which are not present?
                    useParameterValue = false;
                    reason = "itgenlol025";
                }
            }
            else if (dataContainerProviderAttribute.Code == "api-refresh-token")
            {
                // The refresh token follows the same rule as the access token, using
                // "OriginalRefreshToken" and its own reason codes.
                if (dataContainerCredentials?.ProviderAttributeSettings != null &&
                    dataContainerCredentials.ProviderAttributeSettings.
                        TryGetValue("OriginalRefreshToken", out object memorizedValue))
                {
                    string parameterValue = DataBasicUtility.ConvertToString(owner, executionOptions, memorizedValue);

                    string originalValue = null;

                    if (dataContainer is SerializableDataContainer sdc &&
                        !string.IsNullOrEmpty(sdc.OriginalConnectionString))
                    {
                        ConnectionString.GetConnectionAttributes(
                            owner,
                            executionOptions,
                            sdc.ProviderName,
                            null,
                            sdc.OriginalConnectionString, null)?
                            .TryGetValue<string>(
                                owner,
                                executionOptions, dataContainerProviderAttribute.Code, out originalValue);
                    }

                    if (parameterValue == originalValue)
                    {
                        // -> Use the actually stored value.
                        useParameterValue = true;
                        reason = "itgenlol019";
                    }
                    else
                    {
                        // -> User the database setting has changed, use the stored value to avoid unnecessary authentication requests.
                        useParameterValue = false;
                        reason = "itgenlol021";
                    }
                }
                else
                {
                    // Who gave him the idea to pick UI credentials which are not present?
                    useParameterValue = false;
                    reason = "itgenlol022";
                }
            }
            else
            {
                // -> No database settings available anymore.
                useParameterValue = false;
                reason = "itgenlol020";
            }

            return (useParameterValue, reason);
        }

        /// <summary>
        /// Construct a query using, select and where clause.
        /// </summary>
        /// <param name="owner">Overruling global state.</param>
        /// <param name="executionOptions">Options to apply.</param>
        /// <param name="businessObject">The base object to retrieve the data from.</param>
        /// <param name="columns">Select columns (just the names).</param>
        /// <param name="whereClause">Filtering in 'where'.</param>
        /// <param name="orderByClause">Sorting in 'order by'.</param>
        /// <param name="maximumNumberOfRowsToRetrieve">Maximum number of rows to retrieve. 0 or null = all.</param>
        /// <param name="format">If query should be formatted.</param>
        /// <returns>The query.</returns>
        public string GetQueryForBusinessObject(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string businessObject,
            string[] columns,
            string whereClause,
            string orderByClause,
            long? maximumNumberOfRowsToRetrieve,
            bool format = false)
        {
            try
            {
                // With no active connection provider, ordering is assumed to be supported.
                var supportsOrdering = DataContext.Current.GetConnectionManager(owner, executionOptions).ActiveConnectionProvider?.SupportsOrdering ?? true;
                var noColumns = columns == null || columns.Length == 0;

                var sb = new StringBuilder(256);
                sb.Append("select ");

                if (noColumns)
                {
                    sb.Append("*");
                }
                else
                {
                    sb.Append(StringifyFormat.JoinNull(", ", columns));
                }

                // The check comes after the select list is built, so a missing business object
                // fails only here, before any from clause is written.
                if (string.IsNullOrEmpty(businessObject))
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgencmr053", "Business object must be provided to retrieve query.");
                }

                // The format flag only chooses between a line break and a single space before each
                // clause; the keywords are padded so from, where and order by line up when
                // formatted.
                sb.AppendFormat("{0}from   {1}", format ? Environment.NewLine : " ", businessObject);

                if (!string.IsNullOrEmpty(whereClause))
                {
                    var trimmedWhereClause = whereClause.TrimAllWhitespaces();

                    if (!string.IsNullOrEmpty(trimmedWhereClause))
                    {
                        sb.AppendFormat("{0}where  {1}", format ? Environment.NewLine : " ", trimmedWhereClause);
                    }
                }

                // The order by clause is appended untrimmed; trimming here only decides whether it
                // holds anything besides whitespace.
                if (!string.IsNullOrEmpty(orderByClause) && !string.IsNullOrEmpty(orderByClause.TrimAllWhitespaces()))
                {
                    if (supportsOrdering)
                    {
                        sb.AppendFormat("{0}order by {1}", format ? Environment.NewLine : " ", orderByClause);
                    }
                    else
                    {
                        // Where the provider cannot order, the clause is replaced by a SQL comment
                        // so the generated text still shows that ordering was requested.
                        sb.Append(" /* Order by excluded since platform does not support it. */");
                    }
                }

                // Only a positive limit restricts rows; null, 0 and negative values return the
                // query without any limit.
                if (maximumNumberOfRowsToRetrieve is > 0)
                {
                    // When the Draritix SQL engine is required, a plain limit clause is appended
                    // and returned at once, skipping the row_number() wrapping below.
                    if (DataContext.Current.GetConnectionManager(owner, executionOptions).RequireDraritixSqlEngine)
                    {
                        sb.Append(" limit ");
                        sb.Append(maximumNumberOfRowsToRetrieve);

                        return sb.ToString();
                    }

                    // Shield to prevent retrieving unlimited rows.

                    var innerQuery = sb.ToString();

                    var sbinner = new StringBuilder(100);

                    // The inner query is wrapped so a row_number() index can be added; with no
                    // order by clause it numbers over the constant 1, so which rows fall in the
                    // limit is then not fixed.
                    sbinner.Append($"select e.*, row_number() over (order by {orderByClause.IfNullOrEmpty("1")}) bribetra$idx from ({innerQuery}) e");

                    var innerQueryWithIndex = sbinner.ToString();

                    var sbouter = new StringBuilder(100);

                    sbouter.Append("select ");
                    // Each requested column is prefixed with the outer alias o, so columns "a" and
                    // "b" become "o.a, o.b".
                    sbouter.Append(noColumns ? "o.*" : StringifyFormat.JoinNull(", ", columns?.Select(f => "o." + f)));
                    sbouter.Append(" from (");
                    sbouter.Append(innerQueryWithIndex);
                    sbouter.Append(") o ");
                    // Row numbers start at 1, so a limit of 50 keeps rows 1 to 50 of the numbered
                    // set; when columns are listed the helper column bribetra$idx is left out because
                    // only those columns are selected from o.
                    sbouter.Append($"where bribetra$idx between 1 and {maximumNumberOfRowsToRetrieve}");

                    return sbouter.ToString();
                }

                return sb.ToString();
            }
            catch (Exception e)
            {
                // Query inputs are attached to the exception data before rethrowing, so the
                // failing query can be rebuilt from the error report; throw keeps the original
                // stack trace.
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-connection-get-query-business-object", businessObject);

                if (columns != null)
                {
                    e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-connection-get-query-select-clause-parts", StringifyFormat.JoinNull(", ", columns));
                }

                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-connection-get-query-maximum-number-of-rows-to-retrieve", maximumNumberOfRowsToRetrieve);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-connection-get-query-where-clause", whereClause);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-connection-get-query-order-by", orderByClause);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-connection-get-query-format", format);
                throw;
            }
        }

        /// <summary>
        /// Construct a query using, select and where clause.
        /// </summary>
        /// <param name="owner">Overruling global state.</param>
        /// <param name="executionOptions">Options to apply.</param>
        /// <param name="businessObject">The base object to retrieve the data from.</param>
        /// <param name="selectClause">Select clause.</param>
        /// <param name="whereClause">Filtering in 'where'.</param>
        /// <param name="orderByClause">Sorting in 'order by'.</param>
        /// <param name="format">If query should be formatted.</param>
        /// <returns>The query.</returns>
        public string GetQueryForBusinessObject(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string businessObject,
            string selectClause,
            string whereClause,
            string orderByClause,
            bool format = false)
        {
            try
            {
                var supportsOrdering = DataContext.Current.GetConnectionManager(owner, executionOptions).ActiveConnectionProvider?.SupportsOrdering ?? true;
                // Here the select clause is inserted as written, so an empty string selects every
                // column while whitespace does not.
                var noSelectClause = string.IsNullOrEmpty(selectClause);

                var sb = new StringBuilder(256);
                sb.Append("select ");

                if (noSelectClause)
                {
                    sb.Append("*");
                }
                else
                {
                    sb.Append(selectClause);
                }

                if (string.IsNullOrEmpty(businessObject))
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgencmr643", "Business object must be provided to retrieve query.");
                }

                sb.AppendFormat("{0}from   {1}", format ? Environment.NewLine : " ", businessObject);

                if (!string.IsNullOrEmpty(whereClause))
                {
                    var trimmedWhereClause = whereClause.TrimAllWhitespaces();

                    if (!string.IsNullOrEmpty(trimmedWhereClause))
                    {
                        sb.AppendFormat("{0}where  {1}", format ? Environment.NewLine : " ", trimmedWhereClause);
                    }
                }

                if (!string.IsNullOrEmpty(orderByClause) && !string.IsNullOrEmpty(orderByClause.TrimAllWhitespaces()))
                {
                    if (supportsOrdering)
                    {
                        sb.AppendFormat("{0}order by {1}", format ? Environment.NewLine : " ", orderByClause);
                    }
                    else
                    {
                        sb.Append(" /* Order by excluded since platform does not support it. */");
                    }
                }

                return sb.ToString();
            }
            catch (Exception e)
            {
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-connection-get-query-business-object", businessObject);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-connection-get-query-select-clause", selectClause);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-connection-get-query-where-clause", whereClause);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-connection-get-query-order-by", orderByClause);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-connection-get-query-format", format);
                throw;
            }
        }


        /// <summary>
        /// All the loaded add-ins.
        /// </summary>
        public Dictionary<string, AddInCache> AddIns
        {
            // Returns the current addInCaches dictionary directly; the setter is private so only this
            // class can replace it.
            get { return addInCaches; }
            private set { addInCaches = value; }
        }

        /// <summary>
        /// Get or initialize the in-memory cache if needed.
        ///
        /// This cache exists so that it does not need to be initialized again for every new session.
        ///
        /// Because this might lead to a rather high memory use, this cache can be disabled.
        ///
        /// However, experiments in .NET 8.0.10 with creating an instance of the class DataContext directly, after
        /// having loaded the data provider, shows that it does not lead to overhead anymore.
        /// </summary>
        /// <param name="owner">Overruling global state.</param>
        /// <param name="executionOptions">Execution options to use.</param>
        /// <returns>In-memory cache for add-ins.</returns>
        public SerializableAddInList GetAddInCache(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Double-checked locking: the field is tested again inside the lock so only one caller
            // loads the file.
            if (this.addInList == null)
            {
                lock (addInCacheLock)
                {
                    if (this.addInList == null)
                    
                    {
                        // A missing file and a file that cannot be parsed both leave an empty
                        // list, so the cache is never null after this call and the file is not
                        // read again.
                        if (FileBasicUtility.CheckFileExists(owner, executionOptions, FileLocations.GetAddInCacheFile(owner, executionOptions)))
                        {
                            var cacheContent = FileBasicUtility.ReadAllTextFromFile(owner, executionOptions, FileLocations.GetAddInCacheFile(owner, executionOptions), FileShare.Read, null, false);

                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                "Loaded add-ins code with total size of {0:N0} characters from cache file '{1}'.".FormatSafe(cacheContent?.Length ?? 0, FileLocations.GetAddInCacheFile(owner, executionOptions)),
                                "itgenube300");

                            try
                            {
                                // A parse failure is reported without rethrowing so startup
                                // continues with no add-ins.
                                this.addInList = cacheContent.FromJson<SerializableAddInList>(owner, executionOptions);
                            }
                            catch (Exception e)
                            {
                                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e, false, null, false);

                                DraritixTrace.WriteLine(
                                    owner,
                                    executionOptions,
                                    "Add-in loading failed, initializing in memory cache as an empty list.",
                                    "itgenube301",
                                    LoggingLevel.Warning);

                                this.addInList = new SerializableAddInList();
                            }
                        }
                        else
                        {
                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                "The add-in cache file '{0}' does not exist to load add-ins from.".FormatSafe(FileLocations.GetAddInCacheFile(owner, executionOptions)),
                                "itgenube302");

                            this.addInList = new SerializableAddInList();
                        }
                    }
                }
            }

            return this.addInList;
        }
    }
}
