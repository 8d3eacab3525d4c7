/*
 * Forwards application, module, function and connection-info requests to an endpoints object that
 * CreateEndpoints builds from the config, optional TDS helper, user name, encrypted token and
 * cancellation token. The data-fetching methods write a Debug trace tagged with DataGuardTags
 * after a successful call. GetConnectionInfo returns without tracing. On failure, each of these
 * methods adds its inputs to the exception's Data under method-specific keys and rethrows.
 * GetAccessToken takes a separate path: it reads identity-provider config, obtains a Cognito
 * token, and exchanges the user's credentials through ConnectUserTokens, turning the outcome into
 * a token string or an exception.
 */
using Draritix.Basics;
using Draritix.Cloud.Shared;
using Draritix.Cloud.Shared.Models;
using Draritix.UniversalSQL.Server;
using Draritix.UniversalSQL.Server.Integration;
using Draritix.UniversalSQL.Server.Models.Configuration;
using Draritix.Web.Core;
using System;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace AddressBlocking
{
    internal sealed partial class ApiHelper : ICloudClient
    {
        /// <summary>
        /// Looks up one module by its application code and module code, building a new endpoints
        /// object for this call only.
        /// </summary>
        public async Task<ApplicationModuleModel> GetApplicationModuleByCode(
            GlobalState owner,
            ExecutionOptions executionOptions,
            ServerConfig config,
            TdsCloudServerHelper? tdsServerHelper,
            string userName,
            string? encryptedUserToken,
            CancellationToken cancellationToken,
            string applicationCode,
            string code)
        {
            // The try covers both the remote call and the trace, so a failure in either gets the
            // same context added before it propagates.
            try
            {
                // ConfigureAwait(false) lets the continuation run without the captured
                // synchronization context, which matters for callers that block on the task.
                var result = await CreateEndpoints(owner, executionOptions, config, tdsServerHelper, userName, encryptedUserToken, cancellationToken)
                    .GetApplicationModuleByCode(owner, executionOptions, applicationCode, code)
                    .ConfigureAwait(false);

                // The trace is written only after the call returns, so a logged line always means
                // a result was obtained.
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"API server: retrieved application module with application code '{applicationCode}' and module code '{code}'.",
                    "itgenahr874",
                    LoggingLevel.Debug,
                    null,
                    null,
                    null,
                    null,
                    LoggingTags.DataGuardTags);

                return result;
            }
            catch (Exception ex)
            {
                // Each method uses its own key prefix, so context added by different helpers on
                // the same exception stays apart.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-helper-get-applicationbc-user-name", userName);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-helper-get-applicationbc-application-code", applicationCode);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-helper-get-applicationbc-code", code);
                // A bare throw keeps the original stack trace; throw ex would reset it to this
                // line.
                throw;
            }
        }

        /// <summary>
        /// Paging is handed to the endpoints unchanged, and the ListModel result comes back as
        /// returned.
        /// </summary>
        public async Task<ListModel<ApplicationModuleModel>> GetApplicationModules(
            GlobalState owner,
            ExecutionOptions executionOptions,
            ServerConfig config,
            TdsCloudServerHelper? tdsServerHelper,
            string userName,
            string? encryptedUserToken,
            CancellationToken cancellationToken,
            Paging paging)
        {
            // Same shape as the single-module lookup, except that only the user name is kept as
            // context.
            try
            {
                var result = await CreateEndpoints(owner, executionOptions, config, tdsServerHelper, userName, encryptedUserToken, cancellationToken)
                  .GetApplicationModules(owner, executionOptions, paging)
                  .ConfigureAwait(false);

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "API server: retrieved application modules.",
                    "itgenahr866",
                    LoggingLevel.Debug,
                    null,
                    null,
                    null,
                    null,
                    LoggingTags.DataGuardTags);

                return result;
            }
            catch (Exception ex)
            {
                // Paging is not recorded, so a failure here carries only the user name.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-helper-get-application-modules-user-name", userName);
                throw;
            }
        }

        /// <summary>
        /// Lists the modules that belong to one application, identified by its Guid, one page at a
        /// time.
        /// </summary>
        public async Task<ListModel<ApplicationModuleModel>> GetApplicationModulesByApplicationUid(
            GlobalState owner,
            ExecutionOptions executionOptions,
            ServerConfig config,
            TdsCloudServerHelper? tdsServerHelper,
            string userName,
            string? encryptedUserToken,
            CancellationToken cancellationToken,
            Guid applicationUid,
            Paging paging)
        {
            try
            {
                var result = await CreateEndpoints(owner, executionOptions, config, tdsServerHelper, userName, encryptedUserToken, cancellationToken)
                    .GetApplicationModulesByApplicationUid(owner, executionOptions, applicationUid, paging)
                    .ConfigureAwait(false);

                // Guid.ToString() uses the default "D" format, 32 hex digits in hyphenated groups,
                // so the trace shows the full identifier.
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"API server: retrieved application modules for application {applicationUid.ToString()}.",
                    "itgenahr868",
                    LoggingLevel.Debug,
                    null,
                    null,
                    null,
                    null,
                    LoggingTags.DataGuardTags);

                return result;
            }
            catch (Exception ex)
            {
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-helper-get-application-modulebau-user-name", userName);
                // The Guid goes into Data as an untyped value, boxed rather than converted to
                // text.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-helper-get-application-modulebau-application-uid", applicationUid);
                throw;
            }
        }

        /// <summary>
        /// Lists applications with the same paging, tracing and error-context pattern as the module
        /// listings.
        /// </summary>
        public async Task<ListModel<ApplicationModel>> GetApplications(
            GlobalState owner,
            ExecutionOptions executionOptions,
            ServerConfig config,
            TdsCloudServerHelper? tdsServerHelper,
            string userName,
            string? encryptedUserToken,
            CancellationToken cancellationToken,
            Paging paging)
        {
            try
            {
                var result = await CreateEndpoints(owner, executionOptions, config, tdsServerHelper, userName, encryptedUserToken, cancellationToken)
                    .GetApplications(owner, executionOptions, paging)
                    .ConfigureAwait(false);

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "API server: retrieved applications.",
                    "itgenahr862",
                    LoggingLevel.Debug,
                    null,
                    null,
                    null,
                    null,
                    LoggingTags.DataGuardTags);

                return result;
            }
            catch (Exception ex)
            {
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-helper-get-applications-user-name", userName);
                throw;
            }
        }

        /// <summary>
        /// Takes no paging and returns an array, not a ListModel, of the functions available to the
        /// user.
        /// </summary>
        public async Task<UserFunctionModel[]> GetAvailableFunctions(
            GlobalState owner,
            ExecutionOptions executionOptions,
            ServerConfig config,
            TdsCloudServerHelper? tdsServerHelper,
            string userName,
            string? encryptedUserToken,
            CancellationToken cancellationToken)
        {
            try
            {
                var result = await CreateEndpoints(owner, executionOptions, config, tdsServerHelper, userName, encryptedUserToken, cancellationToken)
                    .GetAvailableFunctions(owner, executionOptions)
                    .ConfigureAwait(false);

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "API server: retrieve available functions for user.",
                    "itgenahr840",
                    LoggingLevel.Debug,
                    null,
                    null,
                    null,
                    null,
                    LoggingTags.DataGuardTags);

                return result;
            }
            catch (Exception ex)
            {
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-helper-get-available-functions-user-name", userName);
                throw;
            }
        }

        /// <summary>
        /// Has no try block and builds no endpoints; the TDS helper is only used to pick a
        /// translator when a refusal has no mapped exception.
        /// </summary>
        public async Task<string> GetAccessToken(
            GlobalState owner,
            ExecutionOptions executionOptions,
            ServerConfig config,
            string userName,
            string password,
            TdsCloudServerHelper? tdsServerHelper)
        {
            // The identity-provider settings are read from the server config and feed both the
            // Cognito token request and the credential exchange.
            var cognitoConfig = IdentityProviderClient.Get(owner, executionOptions, config);

            // A service-level Cognito token is fetched first, because ConnectUserTokens.GetAsync
            // needs it to authorise the credential check.
            var authorizationToken = await GetCognitoTokenAsync(owner, executionOptions, cognitoConfig).ConfigureAwait(false);

            // The user's name and password are sent together with the authorization token; the
            // outcome decides what this method returns.
            var connectResult =
                await ConnectUserTokens.GetAsync(
                    owner,
                    executionOptions,
                    authorizationToken,
                    cognitoConfig,
                    userName,
                    password).ConfigureAwait(false);

            // Only Issued with a non-empty token returns a value. Issued with an empty token
            // breaks out of the switch, and any other outcome skips both cases, so both reach the
            // system exception below.
            switch (connectResult.Outcome)
            {
                case ConnectUserTokenOutcome.Issued:
                {
                    // A null or empty token counts as no token; for example, Issued with "" leads
                    // to the system exception.
                    if (!string.IsNullOrEmpty(connectResult.AccessToken))
                    {
                        // The null-forgiving operator only silences the compiler, which cannot see
                        // that the IsNullOrEmpty check ruled out null.
                        return connectResult.AccessToken!;
                    }

                    break;
                }
                case ConnectUserTokenOutcome.Refused:
                {
                    // ForFailureCode may return null for a failure code it does not map; the ??
                    // below handles that case.
                    var refusal = ConnectRefusals.ForFailureCode(
                        owner,
                        executionOptions,
                        connectResult.FailureCode);

                    // Without a mapped refusal, a ValidationException carries the translated user
                    // message for the fixed key.
                    throw refusal ?? new ValidationException(
                        owner,
                        executionOptions,
                        "itgenahr777",
                        (tdsServerHelper?.GetTranslator(owner, executionOptions) ?? (ITranslator)Helpers.Translations)
                            .GetTranslationOfKey(owner, executionOptions, "fenladex_uss_ahr101_user_message"));
                }
            };

            // The failure code is put in the message so the log can tell the fallthrough cases
            // apart.
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenssr600",
                $"Draritix Connect could not weigh the credentials ('{connectResult.FailureCode}'). Please try again in a few minutes.");
        }

        /// <summary>
        /// Returns connection details for a database segment without writing a trace; the fourth
        /// argument, true, is passed through as given.
        /// </summary>
        public async Task<DatabaseConnectionInfo> GetConnectionInfo(
            GlobalState owner,
            ExecutionOptions executionOptions,
            ServerConfig config,
            TdsCloudServerHelper? tdsServerHelper,
            string userName,
            string? encryptedUserToken,
            CancellationToken cancellationToken,
            string databaseSegment)
        {
            // The awaited result is returned directly, so the catch only sees failures from
            // building the endpoints or from the lookup.
            try
            {
                return await CreateEndpoints(owner, executionOptions, config, tdsServerHelper, userName, encryptedUserToken, cancellationToken)
                    .GetConnectionInfo(owner, executionOptions, databaseSegment, true)
                    .ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                // The segment and user name are added so a failed lookup can be traced back to its
                // request.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-helper-get-connection-info-db-segment", databaseSegment);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-helper-get-connection-info-user-name", userName);
                throw;
            }
        }
    }
}
