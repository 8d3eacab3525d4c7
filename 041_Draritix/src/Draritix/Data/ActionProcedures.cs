/*
 * Implements the action-procedure overrides for this provider. InsertInLogging turns a logging
 * request into a call of a server action. It picks the action name from the logging level, packs
 * its arguments into a ParameterList of named, type-tagged Parameter objects, and passes both to
 * the inherited ExecuteAction. It reports success when the returned count is above zero. If
 * anything on that path throws, the action name, line and parameter text are attached to the
 * exception's Data, and the same exception is rethrown. GetLobFromUrl, GetProfileOption and
 * GetDefaultProfileOptions do no work: each raises NotSupportedException and routes it through
 * DraritixException.HandleAndThrowError.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Net;
using Draritix.Basics;

namespace Draritix.Data
{
    /// <summary>
    ///     Provides access to actions and their results.
    /// </summary>
    public partial class ActionProcedures : ActionProceduresBase
    {
        /// <summary>
        ///     Writes a line to central logging.
        /// </summary>
        /// <param name="owner">Tag of the owner to register open source usage against.</param>
        /// <param name="executionOptions">Execution context for configuration and lifecycle management.</param>
        /// <param name="level">Informational, exception or message to user you want to raise.</param>
        /// <param name="p_line">Line number within the process supporting debugging.</param>
        /// <param name="p_appl_user">Application-maintained user name.</param>
        /// <param name="p_message_code">Message code to be used as is or for lookup in a message translation table.</param>
        /// <param name="p_gui_context">Context in which the page runs, e.g. the window title for a WinForm application.</param>
        /// <param name="p_gui_os_user">OS user under which the application runs.</param>
        /// <param name="p_gui_machine">Machine name from which the application was accessed.</param>
        /// <param name="p_gui_module">Module within the application.</param>
        /// <param name="p_gui_action">Action within the module.</param>
        /// <param name="p_sql_statement">SQL statement to be logged, if any.</param>
        /// <param name="p_parameters">Line containing all parameter names and values.</param>
        /// <param name="p_ref_table">Table name for which a message was raised, if any.</param>
        /// <param name="p_ref_key">Key value in the table for which a message was raised, if any.</param>
        /// <param name="p_time_utc">Time in UTC when the message was raised.</param>
        /// <param name="p_stack">Call stack (function, procedure, subroutine, ...) current at the time the message was raised.</param>
        /// <param name="p_gui_ip_address_internal">IP address of the client raising the message as assigned by the network provider.</param>
        /// <param name="p_gui_ip_address_external">IP address of the client raising the message as seen from outside the local network.</param>
        /// <param name="p_window_title">Title for the GUI window raising the message.</param>
        /// <param name="p_partition">Value by which the customer server will below partition requests for speed. Typical values are '-', 'gui' or 'batch'.</param>
        /// <param name="p_shown_to_user">User has been shown this information. For a LoggingLevel of 'E', users are shown the message.</param>
        /// <param name="p_last_nk">2nd level URN within the partition.</param>
        /// <param name="p_site_id">Organization installing the customer service; for instance 'contoso.com'.</param>
        /// <param name="billingId">Unique tenant identification.</param>
        /// <param name="billingReference">Invoice reference.</param>
        /// <param name="poolIdentity">Physical runtime identification.</param>
        /// <param name="applicationManaged">Treat by application (as opposed to default behaviour).</param>
        /// <param name="userMessage">User message associated to the message code.</param>
        /// <param name="providerName">The data provider which raised the message.</param>
        /// <param name="draretro">Installation ID.</param>
        /// <param name="licenseCode">Installation license code.</param>
        /// <param name="licenseKeyIdentifier">Identification which secret was used.</param>
        /// <param name="ipAddressExternalSender">IP address of the sender of the message.</param>
        /// <param name="sessionId">ASP.NET session ID, if any.</param>
        /// <param name="iuid">Client-side user ID.</param>
        /// <param name="messageUid">Unique identification of the message.</param>
        /// <param name="p_gui_module_name">Module name instead of code when available.</param>
        /// <param name="p_gui_module_version">Version name of the module.</param>
        /// <param name="clientId">Caller-supplied id to correlate within caller environment.</param>
        /// <returns>Record raised and written.</returns>
        [SuppressMessage(
            @"Microsoft.Design",
            @"CA1062:Validate arguments of public methods",
            MessageId = @"0"
            )
        ]
        public override Boolean InsertInLogging(
            GlobalState owner,
            ExecutionOptions executionOptions,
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
            DateTime? p_time_utc,
            string p_stack,
            IPAddress p_gui_ip_address_internal,
            IPAddress p_gui_ip_address_external,
            string p_window_title,
            string p_partition,
            bool? p_shown_to_user,
            string p_last_nk,
            string p_site_id,
            string billingId,
            string billingPoolIdentityId,
            string billingReference,
            string poolIdentity,
            bool? applicationManaged,
            string userMessage,
            string providerName,
            string draretro,
            string licenseCode,
            string licenseKeyIdentifier,
            IPAddress ipAddressExternalSender,
            ushort? ipPortExternalSender,
            string sessionId,
            string iuid,
            Guid messageUid,
            string p_gui_module_name,
            string p_gui_module_version,
            string clientId,
            Guid? partyUid,
            string requestId,
            int? managedThreadId,
            int? taskId
         )
        {
            // Fallback action name, kept for any level that has no case in the switch below.
            string actionName = "ITG$.ACTIONS.+/jdbc/INSERT_IN_LOGGING";

            // The level only selects the action suffix; all the parameters sent are the same for
            // every level.
            switch (level)
            {
                // Failure maps to the ERROR action.
                case LoggingLevel.Failure:
                    actionName = "ITG$.ACTIONS.+/jdbc/INSERT_IN_LOGGING/ERROR";
                    break;

                // Info maps to the MESSAGE action.
                case LoggingLevel.Info:
                    actionName = "ITG$.ACTIONS.+/jdbc/INSERT_IN_LOGGING/MESSAGE";
                    break;

                // Error maps to USER_ERROR, not to ERROR, which Failure uses. Keep this in mind
                // when adding or renaming levels.
                case LoggingLevel.Error:
                    actionName = "ITG$.ACTIONS.+/jdbc/INSERT_IN_LOGGING/USER_ERROR";
                    break;

                // Warning maps to the WARNING action.
                case LoggingLevel.Warning:
                    actionName = "ITG$.ACTIONS.+/jdbc/INSERT_IN_LOGGING/WARNING";
                    break;
            }

            // Declared outside the try block so the catch block can still read the parameters
            // already added.
            ParameterList parameters =
               new ParameterList(28);

            // The try covers building the parameters as well as running the action. A failure
            // while constructing any Parameter therefore also gets the logging context attached
            // before it is rethrown.
            try
            {
                // Thirty-seven named parameters are added in this order. Each one gets the owner
                // and options, a server-side name, a type tag ("STRING", "BOOLEAN" or
                // "IntDateTime"), the argument value and false. Null arguments are passed on
                // unchanged as parameter values.
                parameters.Add(
                   owner,
                   executionOptions,
                   new Parameter(
                      owner,
                      executionOptions,
                      "LINE",
                      "STRING",
                      p_line,
                      false));

                parameters.Add(
                   owner,
                   executionOptions,
                   new Parameter(
                      owner,
                      executionOptions,
                      "SITE_ID",
                      "STRING",
                      p_site_id,
                      false));

                parameters.Add(
                   owner,
                   executionOptions,
                   new Parameter(
                      owner,
                      executionOptions,
                      "APPL_USER",
                      "STRING",
                      p_appl_user,
                      false));

                parameters.Add(
                   owner,
                   executionOptions,
                   new Parameter(
                      owner,
                      executionOptions,
                      "MESSAGE_CODE",
                      "STRING",
                      p_message_code,
                      false));

                parameters.Add(
                   owner,
                   executionOptions,
                   new Parameter(
                      owner,
                      executionOptions,
                      "GUI_CONTEXT",
                      "STRING",
                      p_gui_context,
                      false));

                parameters.Add(
                   owner,
                   executionOptions,
                   new Parameter(
                      owner,
                      executionOptions,
                      "GUI_OS_USER",
                      "STRING",
                      p_gui_os_user,
                      false));

                parameters.Add(
                   owner,
                   executionOptions,
                   new Parameter(
                      owner,
                      executionOptions,
                      "GUI_MACHINE",
                      "STRING",
                      p_gui_machine,
                      false));

                parameters.Add(
                   owner,
                   executionOptions,
                   new Parameter(
                      owner,
                      executionOptions,
                      "GUI_MODULE",
                      "STRING",
                      p_gui_module,
                      false));

                parameters.Add(
                   owner,
                   executionOptions,
                   new Parameter(
                      owner,
                      executionOptions,
                      "GUI_ACTION",
                      "STRING",
                      p_gui_action,
                      false));

                parameters.Add(
                   owner,
                   executionOptions,
                   new Parameter(
                      owner,
                      executionOptions,
                      "SQL_STATEMENT",
                      "STRING",
                      p_sql_statement,
                      false));

                parameters.Add(
                   owner,
                   executionOptions,
                   new Parameter(
                      owner,
                      executionOptions,
                      "LAST_NK",
                      "STRING",
                      p_last_nk,
                      false));

                parameters.Add(
                   owner,
                   executionOptions,
                   new Parameter(
                      owner,
                      executionOptions,
                      "REF_TABLE",
                      "STRING",
                      p_ref_table,
                      false));

                parameters.Add(
                   owner,
                   executionOptions,
                   new Parameter(
                      owner,
                      executionOptions,
                      "REF_KEY",
                      "STRING",
                      p_ref_key,
                      false));

                // TIME_UTC is the only parameter with the "IntDateTime" tag. Its value is the
                // nullable DateTime as given, so a null time is sent as null.
                parameters.Add(
                   owner,
                   executionOptions,
                   new Parameter(
                      owner,
                      executionOptions,
                      "TIME_UTC",
                      "IntDateTime",
                      p_time_utc,
                      false));

                // The call stack goes to the server as text, exactly as the caller supplied it.
                parameters.Add(
                   owner,
                   executionOptions,
                   new Parameter(
                      owner,
                      executionOptions,
                      "STACK",
                      "STRING",
                      p_stack,
                      false));

                parameters.Add(
                   owner,
                   executionOptions,
                   new Parameter(
                      owner,
                      executionOptions,
                      "PARAMETERS",
                      "STRING",
                      p_parameters,
                      false));

                // The null-conditional call turns a null IPAddress into a null value instead of a
                // NullReferenceException. GetDatabaseString runs only for a non-null address.
                parameters.Add(
                   owner,
                   executionOptions,
                   new Parameter(
                      owner,
                      executionOptions,
                      "GUI_IP_ADDRESS_INTERNAL",
                      "STRING",
                      p_gui_ip_address_internal?.GetDatabaseString(),
                      false));

                // Same null handling as the internal address: a missing external address is sent
                // as null.
                parameters.Add(
                   owner,
                   executionOptions,
                   new Parameter(
                      owner,
                      executionOptions,
                      "GUI_IP_ADDRESS_EXTERNAL",
                      "STRING",
                      p_gui_ip_address_external?.GetDatabaseString(),
                      false));

                parameters.Add(
                   owner,
                   executionOptions,
                   new Parameter(
                      owner,
                      executionOptions,
                      "WINDOW_TITLE",
                      "STRING",
                      p_window_title,
                      false));

                parameters.Add(
                   owner,
                   executionOptions,
                   new Parameter(
                      owner,
                      executionOptions,
                      "PARTITION",
                      "STRING",
                      p_partition,
                      false));

                // Nullable bools go under the BOOLEAN tag, so null, true and false can all reach
                // the server.
                parameters.Add(
                   owner,
                   executionOptions,
                   new Parameter(
                      owner,
                      executionOptions,
                      "SHOWN_TO_USER",
                      "BOOLEAN",
                      p_shown_to_user,
                      false));

                // Same nullable BOOLEAN handling as SHOWN_TO_USER.
                parameters.Add(
                   owner,
                   executionOptions,
                   new Parameter(
                      owner,
                      executionOptions,
                      "APPLICATION_MANAGED",
                      "BOOLEAN",
                      applicationManaged,
                      false));

                parameters.Add(
                   owner,
                   executionOptions,
                   new Parameter(
                      owner,
                      executionOptions,
                      "USER_MESSAGE",
                      "STRING",
                      userMessage,
                      false));

                parameters.Add(
                   owner,
                   executionOptions,
                   new Parameter(
                      owner,
                      executionOptions,
                      "PROVIDER_NAME",
                      "STRING",
                      providerName,
                      false));

                parameters.Add(
                   owner,
                   executionOptions,
                   new Parameter(
                      owner,
                      executionOptions,
                      "DRARETRO",
                      "STRING",
                      draretro,
                      false));

                parameters.Add(
                   owner,
                   executionOptions,
                   new Parameter(
                      owner,
                      executionOptions,
                      "LICENSE_CODE",
                      "STRING",
                      licenseCode,
                      false));

                parameters.Add(
                   owner,
                   executionOptions,
                   new Parameter(
                      owner,
                      executionOptions,
                      "LICENSE_KEY_IDENTIFIER",
                      "STRING",
                      licenseKeyIdentifier,
                      false));

                // The sender's address is converted the same way as the GUI addresses; a null
                // sender gives null.
                parameters.Add(
                   owner,
                   executionOptions,
                   new Parameter(
                      owner,
                      executionOptions,
                      "IP_ADDRESS_EXTERNAL_SENDER",
                      "STRING",
                      ipAddressExternalSender?.GetDatabaseString(),
                      false));

                parameters.Add(
                   owner,
                   executionOptions,
                   new Parameter(
                      owner,
                      executionOptions,
                      "SESSION_ID",
                      "STRING",
                      sessionId,
                      false));

                parameters.Add(
                   owner,
                   executionOptions,
                   new Parameter(
                      owner,
                      executionOptions,
                      "IUID",
                      "STRING",
                      iuid,
                      false));

                parameters.Add(
                   owner,
                   executionOptions,
                   new Parameter(
                      owner,
                      executionOptions,
                      "BILLING_ID",
                      "STRING",
                      billingId,
                      false));

                parameters.Add(
                   owner,
                   executionOptions,
                   new Parameter(
                      owner,
                      executionOptions,
                      "BILLING_REFERENCE",
                      "STRING",
                      billingReference,
                      false));

                parameters.Add(
                   owner,
                   executionOptions,
                   new Parameter(
                      owner,
                      executionOptions,
                      "POOL_IDENTITY",
                      "STRING",
                      poolIdentity,
                      false));

                // The Guid is passed as an object under the STRING tag. It is not converted to
                // text here.
                parameters.Add(
                   owner,
                   executionOptions,
                   new Parameter(
                      owner,
                      executionOptions,
                      "MESSAGE_UID",
                      "STRING",
                      messageUid,
                      false));

                parameters.Add(
                   owner,
                   executionOptions,
                   new Parameter(
                      owner,
                      executionOptions,
                      "GUI_MODULE_NAME",
                      "STRING",
                      p_gui_module_name,
                      false));

                parameters.Add(
                   owner,
                   executionOptions,
                   new Parameter(
                      owner,
                      executionOptions,
                      "GUI_MODULE_VERSION",
                      "STRING",
                      p_gui_module_version,
                      false));

                // CLIENT_ID is added last; no parameter is added after it.
                parameters.Add(
                   owner,
                   executionOptions,
                   new Parameter(
                      owner,
                      executionOptions,
                      "CLIENT_ID",
                      "STRING",
                      clientId,
                      false));

                // The action name chosen by level and the finished parameter list go to the
                // inherited ExecuteAction. Its long result is read as the number of rows affected.
                long ret = ExecuteAction(owner, executionOptions, actionName, null, parameters);

                // Example: a result of 1 gives true; a result of 0 or below gives false.
                var retBool = ret > 0;

                if (!retBool)
                {
                    // A zero or negative result raises no exception. It is only traced, so callers
                    // have to check the returned bool to notice that nothing was written.
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        "Zero rows affected, but no fault raised by server.");
                }

                return retBool;
            }
            catch (Exception e)
            {
                // Before rethrowing, the action name, the line and the parameter list's text are
                // attached to the exception's Data. Whoever catches it can then see which logging
                // call failed.
                e.Data.AddOrKeepUntyped(owner, executionOptions, "SQL", actionName);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "SQL", p_line);
                // parameters is always non-null at this point, because it is assigned before the
                // try starts.
                e.Data.AddOrKeepUntyped(owner, executionOptions, "PARAMETERS", parameters.ToString());

                // A bare throw keeps the original exception type and stack trace, with the extra
                // Data entries added.
                throw;
            }
        }

        /// <summary>
        /// Every call ends in an exception. NotSupportedException is raised inside the try so that
        /// it passes through the same error handler as the other unsupported overrides.
        /// </summary>
        public override byte[] GetLobFromUrl(GlobalState owner, ExecutionOptions executionOptions, string url)
        {
            try
            {
                throw new NotSupportedException();
            }
            catch (Exception e)
            {
                // The handler receives the error trace level and tag, the caught exception and a
                // message naming the failed method.
                DraritixException.HandleAndThrowError(
                    DraritixTraceLevel.Error,
                    DraritixTraceTag.Error,
                    e,
                    "GetLobFromUrl failed to execute.");                
                // If the handler returns, the original exception is rethrown. This also tells the
                // compiler that no code path falls through without a return value.
                throw;
            }
        }

        /// <summary>
        /// Profile options are not supported by this provider; every call ends in an exception.
        /// </summary>
        public override object GetProfileOption(GlobalState owner, ExecutionOptions executionOptions, string profileOption)
        {
            try
            {
                throw new NotSupportedException();
            }
            catch (Exception e)
            {
                // Routed through the same handler as GetLobFromUrl, with its own message.
                DraritixException.HandleAndThrowError(
                    DraritixTraceLevel.Error,
                    DraritixTraceTag.Error,
                    e,
                    "GetProfileOption failed to execute.");                
                // Rethrows if the handler returns, so no value is ever returned.
                throw;
            }
        }

        /// <summary>
        /// Default profile options are not supported either, so a Dictionary is never returned.
        /// </summary>
        public override Dictionary<string, Object> GetDefaultProfileOptions(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            try
            {
                throw new NotSupportedException();
            }
            catch (Exception e)
            {
                // Routed through the shared handler with a message that names this method.
                DraritixException.HandleAndThrowError(
                    DraritixTraceLevel.Error,
                    DraritixTraceTag.Error,
                    e,
                    "GetDefaultProfileOptions failed to execute.");                
                // Rethrows the original NotSupportedException if the handler returns.
                throw;
            }
        }
    }
}
