/*
 * Forwards DataGuard writes from the API server: recording system and security events, and
 * updating a party database or its data container. Each public method follows the same shape. It
 * rejects a null model with an exception, traces the action, and sends the model either through
 * the object built by CreateEndpoints from the config, server helper, user name and encrypted
 * token, or as a direct request to a setup URL. It then returns the response model where there is
 * one. Any exception raised on the way, including the null-model one, gets the user name and the
 * message code or id attached before it is rethrown.
 */
using Draritix.Basics;
using Draritix.Cloud.Shared.Models;
using Draritix.UniversalSQL.Server.Integration;
using Draritix.UniversalSQL.Server.Models.Configuration;

// ReSharper disable once CheckNamespace

namespace ApiServer;

internal sealed partial class ApiHelper : ApiBaseClass
{
    /// <summary>
    /// Registers the system event in DataGuard.
    /// </summary>
    public async Task WriteSystemEvent(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ServerConfig config,
        TdsCloudServerHelper tdsServerHelper,
        SystemEventModel systemEventModel,
        string userName,
        string? encryptedUserToken,
        CancellationToken cancellationToken
    )
    {
        // The null check sits inside the try, so a missing model also passes through the catch
        // below and gets the user name attached.
        try
        {
            // A null model cannot be sent, and its MessageCode is needed for the trace below, so
            // it is rejected first with a system exception.
            if (systemEventModel == null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenahr836",
                    "Missing system event."
                );
            }

            // The trace runs before the request, so an event that later fails to register is still
            // logged with its message code.
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"API server: register system event: {systemEventModel}",
                "itgenahr882",
                tags: LoggingTags.DataGuardTags,
                loggingLevel: LoggingLevel.Info,
                messageCode: systemEventModel.MessageCode);

            // The endpoint object is rebuilt on every call from the caller's user name and token,
            // so each request carries that caller's identity; ConfigureAwait(false) lets the
            // continuation run without the captured context.
            await CreateEndpoints(
                    owner,
                    executionOptions,
                    config,
                    tdsServerHelper,
                    userName,
                    encryptedUserToken,
                    cancellationToken
                )
                .RegisterSystemEvent(
                    owner,
                    executionOptions,
                    systemEventModel
                )
                .ConfigureAwait(false);
        }
        catch (Exception e)
        {
            // Attaching the user name to the exception's Data lets whoever catches it higher up
            // see whose request failed without a separate log lookup.
            e
                .Data
                .AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-api-helper-register-system-event-user-name",
                    userName
                );

            // The null-conditional is needed because this catch also handles the missing-model
            // exception, when systemEventModel is null and the stored value is null.
            e
                .Data
                .AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-api-helper-register-system-event-message-code",
                    systemEventModel?.MessageCode
                );

            // A bare throw keeps the original stack trace while passing on the now annotated
            // exception.
            throw;
        }
    }

    /// <summary>
    /// Registers the security event in DataGuard.
    /// </summary>
    public async Task WriteSecurityEvent(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ServerConfig config,
        TdsCloudServerHelper tdsServerHelper,
        SecurityEventModel securityEventModel,
        string userName,
        string? encryptedUserToken,
        CancellationToken cancellationToken
    )
    {
        try
        {
            // Mirrors the system-event method step for step, with its own error, trace and Data
            // keys so the two event kinds can be told apart in logs.
            if (securityEventModel == null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenahr832",
                    "Missing security event."
                );
            }

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"API server: register security event {securityEventModel}.",
                "itgenahr880",
                tags: LoggingTags.DataGuardTags,
                loggingLevel: LoggingLevel.Info,
                messageCode: securityEventModel.MessageCode);

            await CreateEndpoints(
                    owner,
                    executionOptions,
                    config,
                    tdsServerHelper,
                    userName,
                    encryptedUserToken,
                    cancellationToken
                )
                .RegisterSecurityEvent(
                    owner,
                    executionOptions,
                    securityEventModel
                )
                .ConfigureAwait(false);
        }
        catch (Exception e)
        {
            // Data keys are specific to the security-event method, so an exception that passes
            // through several helpers keeps each one's context under a distinct name.
            e
                .Data
                .AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-api-helper-register-security-event-user-name",
                    userName
                );

            e
                .Data
                .AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-api-helper-register-security-event-message-code",
                    securityEventModel?.MessageCode
                );

            throw;
        }
    }

    /// <summary>
    /// Updates the database in DataGuard.
    /// </summary>
    public async Task<PartyDatabaseModel> UpdatePartyDatabase(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ServerConfig config,
        TdsCloudServerHelper tdsServerHelper,
        long id,
        PartyDatabaseModel databaseModel,
        string userName,
        string? encryptedUserToken,
        CancellationToken cancellationToken
    )
    {
        try
        {
            // The id selects the database to update, and the model holds the new values; a null
            // model is rejected before any request is made.
            if (databaseModel == null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenahr838",
                    "No database."
                );
            }

            // The result is what DataGuard returns for the updated database and is handed back to
            // the caller unchanged.
            var result =
                await CreateEndpoints(
                        owner,
                        executionOptions,
                        config,
                        tdsServerHelper,
                        userName,
                        encryptedUserToken,
                        cancellationToken
                    )
                    .UpdateDatabase(
                        owner,
                        executionOptions,
                        id,
                        databaseModel
                    )
                    .ConfigureAwait(false);

            // Unlike the event methods, the trace runs only after the request returns, so only
            // completed updates are logged, and without the id.
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"API server: update party database.",
                "itgenahr860",
                tags: LoggingTags.DataGuardTags,
                loggingLevel: LoggingLevel.Info
            );

            return result;
        }
        catch (Exception e)
        {
            e
                .Data
                .AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-api-helper-update-database-user-name",
                    userName
                );

            // The id is attached alongside the user name so a failed update can be traced to the
            // exact database record.
            e
                .Data
                .AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-api-helper-update-database-id",
                    id
                );

            throw;
        }
    }

    /// <summary>
    /// Updates the database data container (i.e. the edition) in DataGuard.
    /// </summary>
    public async Task<PartyDatabaseDataContainerModel> UpdatePartyDatabaseDataContainer(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ServerConfig config,
        TdsCloudServerHelper tdsServerHelper,
        long id,
        PartyDatabaseDataContainerModel databaseDataContainerModel,
        string userName,
        string? encryptedUserToken,
        CancellationToken cancellationToken
    )
    {
        try
        {
            // Unlike the other methods, a null model here raises a validation exception with a
            // translated user message instead of a system exception.
            if (databaseDataContainerModel == null)
            {
                // The translator comes from the server helper; if that lookup itself throws, the
                // catch below annotates that exception instead.
                throw new ValidationException(
                    owner,
                    executionOptions,
                    "itgenahr834",
                    tdsServerHelper
                        .GetTranslator(
                            owner,
                            executionOptions
                        )
                        .GetTranslationOfKey(
                            owner,
                            executionOptions,
                            "fenladex_uss_ahr135_user_message"
                        )
                );
            }

            // Instead of going through CreateEndpoints, this sends the model straight to a setup
            // path built from the id, for example id 42 gives "/api/setup/datacontainers/42", and
            // the response is read as the same model type.
            var result =
                await RequestModelNoTranslatorAsync<PartyDatabaseDataContainerModel>(
                        owner,
                        executionOptions,
                        config,
                        $"/api/setup/datacontainers/{id}",
                        tdsServerHelper,
                        databaseDataContainerModel,
                        userName,
                        encryptedUserToken,
                        cancellationToken
                    )
                    .ConfigureAwait(false);

            // Logged only after a successful request, like the database update.
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"API server: updated party database data container.",
                "itgenahr852",
                tags: LoggingTags.DataGuardTags,
                loggingLevel: LoggingLevel.Info
            );

            return result;
        }
        catch (Exception e)
        {
            e
                .Data
                .AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-api-helper-update-database-container-user-name",
                    userName
                );

            // The id is stored under a container-specific key, separate from the database update's
            // id key.
            e
                .Data
                .AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-api-helper-update-database-container-id",
                    id
                );

            throw;
        }
    }
}
