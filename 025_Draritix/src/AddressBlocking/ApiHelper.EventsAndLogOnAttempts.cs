/*
 * Sends server-to-server requests to the API server for a user. It issues PUT requests with a JSON
 * body, with or without a typed response, and registers audit events, marketing events and log-on
 * attempts on a party database or one of its data containers. The PUT methods turn a relative url
 * into an absolute one using the configured Data Guard API server, then hand a request delegate to
 * SendHttpRequestAsync. The event and log-on methods go through an endpoints object that
 * CreateEndpoints builds from the same config, helper, user name and token. Every method adds
 * context to the exception's Data and rethrows it, so callers get the original exception with
 * extra keys.
 */
using System;
using System.Collections.Concurrent;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Reflection;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;

using Draritix.Basics;
using Draritix.Cloud.Shared;
using Draritix.Cloud.Shared.Models;
using Draritix.Data;
using Draritix.UniversalSQL.Server.Integration;
using Draritix.UniversalSQL.Server.Models.Configuration;

using Newtonsoft.Json;

namespace AddressBlocking;

/// <summary>
/// Helper class for server-to-server communication.
/// </summary>
internal sealed partial class ApiHelper : ICloudClient
{
    /// <summary>
    /// Perform an action 'Put'.
    /// </summary>
    internal static async Task RunModelRequestAsync<T>(GlobalState owner, ExecutionOptions executionOptions, ServerConfig config, string url, TdsCloudServerHelper? tdsServerHelper, T model, string userName, string? encryptedUserToken, CancellationToken cancellationToken, ITranslator translator)
    {
        // The try also covers URL resolution, so a missing Data Guard configuration or a malformed
        // url still gets the url and user context below.
        try
        {
            var uri = new Uri(url, UriKind.RelativeOrAbsolute);

            string absoluteUrl;
            if (!uri.IsAbsoluteUri)
            {
                // Absolute urls skip this check, so they work even when Data Guard is not
                // configured.
                if (config.DataGuard == null)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgentsr079", $"Draritix Data Guard is not configured.");
                }

                absoluteUrl = config.DataGuard.ApiServer + url;
            }
            else
            {
                absoluteUrl = url;
            }

            DraritixTrace.WriteLine(owner, executionOptions, $"Calling PUT '" + absoluteUrl + $"'.", "itgenahr890", LoggingLevel.Debug, tags: LoggingTags.DataGuardTags);

            // The url is passed as given, possibly relative, while the request delegate PUTs to
            // absoluteUrl and ignores the request argument it receives. The response handler
            // returns 0 without reading the body, and the awaited result is discarded.
            await SendHttpRequestAsync<int>(
                owner, executionOptions,
                config, tdsServerHelper,
                false,
                userName,
                url,
                encryptedUserToken,
                false,
                _ => Task.CompletedTask,
                async (client, request) => await client.PutAsJsonAsync(absoluteUrl, model, cancellationToken),
                _ => Task.FromResult(0),
                translator
            ).ConfigureAwait(continueOnCapturedContext: false);
        }
        catch (Exception E)
        {
            // Keys carry a per-method prefix, so entries from this overload stay apart from the
            // with-result overload and the event methods.
            E.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-helper-put-url", url);
            E.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-helper-put-user-name", userName);
            // The token itself is never recorded, only a length bucket: null or empty gives
            // category-1, 1 to 6 characters category-2, 7 to 12 category-3, and anything longer
            // category-4. For example, a 20-character token gives category-4.
            if (string.IsNullOrEmpty(encryptedUserToken))
            {
                E.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-helper-put-user-token-indicator", "category-1");
            }
            else if (encryptedUserToken.Length <= 6)
            {
                E.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-helper-put-user-token-indicator", "category-2");
            }
            else if (encryptedUserToken.Length <= 12)
            {
                E.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-helper-put-user-token-indicator", "category-3");
            }
            else
            {
                E.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-helper-put-user-token-indicator", "category-4");
            }
            // A bare throw rethrows the same exception object with its stack trace and the Data
            // entries just added.
            throw;
        }
    }

    /// <summary>
    /// Perform an action 'Put' with a result.
    /// </summary>
    internal static async Task<R> RunModelRequestAsync<T, R>(GlobalState owner, ExecutionOptions executionOptions, ServerConfig config, string url, TdsCloudServerHelper? tdsServerHelper, T model, string userName, string? encryptedUserToken, CancellationToken cancellationToken, ITranslator translator)
    {
        // Same flow as the overload above, except that the response body is read back as R.
        try
        {
            var uri = new Uri(url, UriKind.RelativeOrAbsolute);

            string absoluteUrl;
            if (!uri.IsAbsoluteUri)
            {
                if (config.DataGuard == null)
                {
                    // This has its own message code, so the two overloads can be told apart in
                    // logs.
                    throw new DraritixSystemException(owner, executionOptions, "itgentsr080", $"Draritix Data Guard is not configured.");
                }

                absoluteUrl = config.DataGuard.ApiServer + url;
            }
            else
            {
                absoluteUrl = url;
            }

            // Logged before sending, so a failed request still leaves a trace of the target
            // address.
            DraritixTrace.WriteLine(owner, executionOptions, $"Calling PUT '" + absoluteUrl + $"'.", "itgenahr892", LoggingLevel.Debug, tags: LoggingTags.DataGuardTags);

            // The result of SendHttpRequestAsync is returned directly. It comes from deserializing
            // the response content as JSON into R.
            return await SendHttpRequestAsync(
                owner, executionOptions,
                config, tdsServerHelper,
                false,
                userName,
                url,
                encryptedUserToken,
                false,
                _ => Task.CompletedTask,
                async (client, request) => await client.PutAsJsonAsync(absoluteUrl, model, cancellationToken),
                async (response) => await response.Content.ReadFromJsonAsync<R>(),
                translator
            ).ConfigureAwait(continueOnCapturedContext: false);
        }
        catch (Exception E)
        {
            // The "with-result" prefix separates these keys from those of the overload without a
            // result.
            E.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-helper-put-with-result-url", url);
            E.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-helper-put-with-result-user-name", userName);
            // Same length buckets as the first overload: empty, at most 6, at most 12, or longer.
            if (string.IsNullOrEmpty(encryptedUserToken))
            {
                E.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-helper-put-with-result-user-token-indicator", "category-1");
            }
            else if (encryptedUserToken.Length <= 6)
            {
                E.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-helper-put-with-result-user-token-indicator", "category-2");
            }
            else if (encryptedUserToken.Length <= 12)
            {
                E.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-helper-put-with-result-user-token-indicator", "category-3");
            }
            else
            {
                E.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-helper-put-with-result-user-token-indicator", "category-4");
            }
            throw;
        }
    }
    /// <summary>
    /// Registers an audit event.
    /// </summary>
    internal static async Task WriteAuditEvent(GlobalState owner, ExecutionOptions executionOptions, ServerConfig config, TdsCloudServerHelper? tdsServerHelper, AuditEventModel auditEventModel, string userName, string? encryptedUserToken, CancellationToken cancellationToken)
    {
        try
        {
            // The null check is inside the try, so the catch below still runs and records the user
            // name.
            if (auditEventModel == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenahr828", $"Missing audit event.");
            }

            // Logs the model's text form, message code and user email address before the call, so
            // the event is traced even if registration fails.
            DraritixTrace.WriteLine(owner, executionOptions, $"API server: register audit event {auditEventModel}.", "itgenahr876", LoggingLevel.Debug, null, auditEventModel.MessageCode, userEmailAddress: auditEventModel.UserEmailAddress, tags: LoggingTags.DataGuardTags);

            // A new endpoints object is created for each call, carrying the user name, token and
            // cancellation token into RegisterAuditEvent.
            await CreateEndpoints(owner, executionOptions, config, tdsServerHelper, userName, encryptedUserToken, cancellationToken)
                .RegisterAuditEvent(owner, executionOptions, auditEventModel).ConfigureAwait(false);
        }
        catch (Exception E)
        {
            E.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-helper-register-audit-event-user-name", userName);
            // The null-conditional access is needed because this catch also handles the
            // missing-event exception thrown above, when the model is null.
            E.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-helper-register-audit-event-message-code", auditEventModel?.MessageCode);
            throw;
        }
    }

    /// <summary>
    /// Registers a marketing event.
    /// </summary>
    internal static async Task WriteMarketingEvent(GlobalState owner, ExecutionOptions executionOptions, ServerConfig config, TdsCloudServerHelper? tdsServerHelper, MarketingEventModel marketingEventModel, string userName, string? encryptedUserToken, CancellationToken cancellationToken)
    {
        try
        {
            // Same guard as for audit events, with its own message code.
            if (marketingEventModel == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenahr830", $"Missing marketing event.");
            }

            // Unlike the audit event, no user email address is passed to the trace.
            DraritixTrace.WriteLine(owner, executionOptions, $"API server: register marketing event {marketingEventModel}.", "itgenahr878", LoggingLevel.Debug, null, marketingEventModel.MessageCode, tags: LoggingTags.DataGuardTags);

            // Built the same way as for audit events; only the registration call differs.
            await CreateEndpoints(owner, executionOptions, config, tdsServerHelper, userName, encryptedUserToken, cancellationToken)
                .RegisterMarketingEvent(owner, executionOptions, marketingEventModel).ConfigureAwait(false);
        }
        catch (Exception E)
        {
            E.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-helper-register-marketing-event-user-name", userName);
            // The null-conditional access allows for a null model, just as in the audit catch.
            E.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-helper-register-marketing-event-message-code", marketingEventModel?.MessageCode);
            throw;
        }
    }

    /// <summary>
    /// Registers a log-on attempt on the database.
    /// </summary>
    internal static async Task AddPartyDatabaseLogOnAttempt(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ServerConfig config,
        TdsCloudServerHelper? tdsServerHelper,
        long id,
        PartyDatabaseLogOnAttemptModel logOnAttempt,
        string userName,
        string? encryptedUserToken,
        CancellationToken cancellationToken
    )
    {
        // There is no null check on logOnAttempt here; the model goes straight to the endpoint
        // together with id.
        try
        {
            // The endpoint receives the id and attempt model; this method has no return value.
            await CreateEndpoints(owner, executionOptions, config, tdsServerHelper, userName, encryptedUserToken, cancellationToken)
                .RegisterDatabaseLogOnAttempt(owner, executionOptions, id, logOnAttempt)
                .ConfigureAwait(false);

            // Written only after the registration succeeds, unlike the event methods, which log
            // before calling.
            DraritixTrace.WriteLine(owner, executionOptions, $"API server: registered log-on attempt on party database.", "itgenahr770", LoggingLevel.Debug, tags: LoggingTags.DataGuardTags);
        }
        catch (Exception E)
        {
            // The user-name key is shared with the data-container method, while the id key differs
            // between the two.
            E.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-helper-register-logon-user-name", userName);
            E.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-helper-register-database-logon-id", id);
            throw;
        }
    }

    /// <summary>
    /// Registers a log-on attempt on a database data container.
    /// </summary>
    internal static async Task AddPartyDatabaseDataContainerLogOnAttempt(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ServerConfig config,
        TdsCloudServerHelper? tdsServerHelper,
        long id,
        PartyDatabaseDataContainerLogOnAttemptModel logOnAttempt,
        string userName,
        string? encryptedUserToken,
        CancellationToken cancellationToken
    )
    {
        // Mirrors the database method, targeting a data container instead.
        try
        {
            // Passes id and the container-specific attempt model to its own registration call.
            await CreateEndpoints(owner, executionOptions, config, tdsServerHelper, userName, encryptedUserToken, cancellationToken)
                .RegisterDatabaseDataContainerLogOnAttempt(owner, executionOptions, id, logOnAttempt)
                .ConfigureAwait(false);

            // Like the database variant, the trace comes only after a successful call and has its
            // own message code.
            DraritixTrace.WriteLine(owner, executionOptions, $"API server: registered log-on attempt on party database data container.", "itgenahr771", LoggingLevel.Debug, tags: LoggingTags.DataGuardTags);
        }
        catch (Exception E)
        {
            E.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-helper-register-logon-user-name", userName);
            // Records which container id failed; the user-name key above matches the database
            // variant.
            E.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-helper-register-database-container-logon-id", id);
            // The bare throw keeps the original exception and stack trace for the caller.
            throw;
        }
    }
}
