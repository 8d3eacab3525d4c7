#nullable enable

using Draritix.Basics;
using Draritix.Cloud.Shared;
using Draritix.Cloud.Shared.Models;
using Draritix.UniversalSQL.Server.Integration;
using Draritix.UniversalSQL.Server.Models.Configuration;

namespace AddressBlocking;

/// <summary>
/// Helper methods for most APIs combining global state, execution logging, server configuration,
/// TDS server helper, and user authentication.
/// </summary>
internal sealed partial class ApiHelper : ApiBaseClass
{
    /// <summary>
    /// Returns the organisation with the provided ID as per Draritix Cloud.
    /// </summary>
    /// <param name="owner">Connection owner.</param>
    /// <param name="executionOptions">Command-specific execution option, like a timeout for an SQL statement.</param>
    /// <param name="config">Parameters of server to use for retrieval.</param>
    /// <param name="tdsServerHelper">Debug helper for back-end connections to Draritix Cloud.</param>
    /// <param name="userName">Draritix Cloud user name.</param>
    /// <param name="encryptedUserToken">Draritix Cloud user password or token.</param>
    /// <param name="cancellationToken">Cancellation token for using outside of IDE.</param>
    /// <param name="id">Identifying number of party.</param>
    public static async Task<PartyModel> GetOrganisation(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ServerConfig config,
        TdsCloudServerHelper tdsServerHelper,
        string? userName,
        string? encryptedUserToken,
        CancellationToken cancellationToken,
        long id)
    {
        try
        {
            // A fresh endpoint set is built for every call from the server config and the user's
            // credentials, so no authenticated state is shared between requests or users.
            // ConfigureAwait(false) avoids resuming on a captured context, since nothing after the
            // await needs one.
            var result = await CreateEndpoints(owner, executionOptions, config, tdsServerHelper, userName, encryptedUserToken, cancellationToken).GetOrganisation(owner, executionOptions, id).ConfigureAwait(false);

            // The {id:N0} format prints the ID with group separators for the current culture, for
            // example 1234567 as "1,234,567". The organisation name goes into a separate trace
            // argument rather than the message text. DataGuardTags marks the entry as carrying
            // user-related data.
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"API server: retrieved organisation with ID {id:N0}.",
                "itgenahr968",
                LoggingLevel.Debug,
                null,
                result?.Name,
                null,
                null,
                LoggingTags.DataGuardTags);

            // Tracing runs before this check on purpose, so a missing organisation still leaves a
            // trace entry, with a null name, before the failure. The organisation lookup is the
            // only method here that rejects a null result; the database, segment, container,
            // license and list lookups return whatever the endpoint yields.
            EnsureNotNull(owner, executionOptions, tdsServerHelper, result, "itgenahr970");

            return result;
        }
        catch (Exception e)
        {
            // Only the user name is attached here, not the ID, unlike the database lookups.
            // AddOrKeepUntyped is expected to keep an entry already present under the same key, so
            // when this helper is nested, the innermost caller's context survives the rethrow.
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-helper-get-organisation-user-name", userName);
            // A bare throw keeps the original stack trace. Wrapping or using "throw e" would lose
            // the point of failure inside the endpoint call.
            throw;
        }
    }

    /// <summary>
    /// Returns the database with the provided ID from the Draritix Cloud.
    /// </summary>
    /// <param name="owner">Connection owner.</param>
    /// <param name="executionOptions">Command-specific execution option, like a timeout for an SQL statement.</param>
    /// <param name="config">Parameters of server to use for retrieval.</param>
    /// <param name="tdsServerHelper">Debug helper for back-end connections to Draritix Cloud.</param>
    /// <param name="userName">Draritix Cloud user name.</param>
    /// <param name="encryptedUserToken">Draritix Cloud user password or token.</param>
    /// <param name="cancellationToken">Cancellation token for using outside of IDE.</param>    
    /// <param name="id">Identifying number of party.</param>
    /// <seealso cref="GetDatabaseBySegment"/>
    public static async Task<PartyDatabaseModel> GetDatabase(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ServerConfig config,
        TdsCloudServerHelper tdsServerHelper,
        string? userName,
        string? encryptedUserToken,
        CancellationToken cancellationToken,
        long id)
    {
        try
        {
            // Unlike GetOrganisation, no null check follows, so a null database from the endpoint
            // reaches the caller.
            var result = await CreateEndpoints(owner, executionOptions, config, tdsServerHelper, userName, encryptedUserToken, cancellationToken).GetDatabase(owner, executionOptions, id).ConfigureAwait(false);

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"API server: retrieved party database with ID {id:N0}.",
                "itgenahr846",
                LoggingLevel.Debug,
                null,
                null,
                null,
                null,
                LoggingTags.DataGuardTags);

            return result;
        }
        catch (Exception e)
        {
            // Both the user name and the requested ID are attached, so a failed lookup can be
            // traced to the exact record and account. The encrypted token is never attached.
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-helper-get-database-user-name", userName);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-helper-get-database-id", id);
            throw;
        }
    }

    /// <summary>
    /// Returns the database with the provided segment ID from the Draritix Cloud.
    /// </summary>
    /// <param name="owner">Connection owner.</param>
    /// <param name="executionOptions">Command-specific execution option, like a timeout for an SQL statement.</param>
    /// <param name="config">Parameters of server to use for retrieval.</param>
    /// <param name="tdsServerHelper">Debug helper for back-end connections to Draritix Cloud.</param>
    /// <param name="userName">Draritix Cloud user name.</param>
    /// <param name="encryptedUserToken">Draritix Cloud user password or token.</param>
    /// <param name="cancellationToken">Cancellation token for using outside of IDE.</param>    
    /// <param name="segment">Segment ID of party database.</param>
    /// <seealso cref="GetDatabase(GlobalState, ExecutionOptions, ServerConfig, TdsCloudServerHelper, string?, string?, CancellationToken, long)"/>
    public static async Task<PartyDatabaseModel> GetDatabaseBySegment(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ServerConfig config,
        TdsCloudServerHelper tdsServerHelper,
        string? userName,
        string? encryptedUserToken,
        CancellationToken cancellationToken,
        string segment)
    {
        try
        {
            // The segment is passed through without validation; an empty or null segment is left
            // for the endpoint to reject.
            var result = await CreateEndpoints(owner, executionOptions, config, tdsServerHelper, userName, encryptedUserToken, cancellationToken).GetDatabaseBySegment(owner, executionOptions, segment).ConfigureAwait(false);

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"API server: retrieved party database with segment {segment}.",
                "itgenahr848",
                LoggingLevel.Debug,
                null,
                null,
                null,
                null,
                LoggingTags.DataGuardTags);

            return result;
        }
        catch (Exception e)
        {
            // The "databasebs" keys are distinct from the "database" keys of the ID lookup, so
            // both sets of context can coexist on one exception if the calls are nested.
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-helper-get-databasebs-user-name", userName);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-helper-get-databasebs-segment", segment);
            throw;
        }
    }

    /// <summary>
    /// Returns the database data container with the provided ID from the Draritix Cloud.
    /// </summary>
    /// <param name="owner">Connection owner.</param>
    /// <param name="executionOptions">Command-specific execution option, like a timeout for an SQL statement.</param>
    /// <param name="config">Parameters of server to use for retrieval.</param>
    /// <param name="tdsServerHelper">Debug helper for back-end connections to Draritix Cloud.</param>
    /// <param name="userName">Draritix Cloud user name.</param>
    /// <param name="encryptedUserToken">Draritix Cloud user password or token.</param>
    /// <param name="cancellationToken">Cancellation token for using outside of IDE.</param>    
    /// <param name="id">Identifying number of party.</param>
    public static async Task<PartyDatabaseDataContainerModel> GetDatabaseDataContainer(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ServerConfig config,
        TdsCloudServerHelper tdsServerHelper,
        string? userName,
        string? encryptedUserToken,
        CancellationToken cancellationToken,
        long id)
    {
        try
        {
            var result = await CreateEndpoints(owner, executionOptions, config, tdsServerHelper, userName, encryptedUserToken, cancellationToken).GetDatabaseDataContainer(owner, executionOptions, id).ConfigureAwait(false);

            // The data container lookup may return null without throwing. That case is traced
            // under its own code, so a missing container can be told apart from a found one in the
            // log. The null is passed back to the caller unchanged.
            if (result != null)
            {
                // Result.Label is read only inside this branch. Moving it into the shared trace
                // would throw a NullReferenceException when no container is found.
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"API server: retrieved party database data container with ID {id:N0}: {result.Alias}.",
                    "itgenahr850",
                    LoggingLevel.Debug,
                    null,
                    null,
                    null,
                    null,
                    LoggingTags.DataGuardTags);
            }
            else
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"API server: retrieved NULL party database data container for ID {id:N0}.",
                    "itgenahr919",
                    LoggingLevel.Debug,
                    null,
                    null,
                    null,
                    null,
                    LoggingTags.DataGuardTags);
            }

            return result;
        }
        catch (Exception e)
        {
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-helper-get-database-container-user-name", userName);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-helper-get-database-container-id", id);
            throw;
        }
    }

    /// <summary>
    /// Returns the database license.
    /// </summary>
    /// <param name="owner">Connection owner.</param>
    /// <param name="executionOptions">Command-specific execution option, like a timeout for an SQL statement.</param>
    /// <param name="config">Parameters of server to use for retrieval.</param>
    /// <param name="tdsServerHelper">Debug helper for back-end connections to Draritix Cloud.</param>
    /// <param name="userName">Draritix Cloud user name.</param>
    /// <param name="encryptedUserToken">Draritix Cloud user password or token.</param>
    /// <param name="cancellationToken">Cancellation token for using outside of IDE.</param>    
    public static async Task<PartyDatabaseLicenseModel> GetDatabaseLicense(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ServerConfig config,
        TdsCloudServerHelper tdsServerHelper,
        string? userName,
        string? encryptedUserToken,
        CancellationToken cancellationToken)
    {
        try
        {
            // The license and list lookups trace both before and after the remote call. If the
            // call hangs or throws, the lone "retrieve" entry shows the request was attempted. The
            // ID-based lookups trace only after success.
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"API server: retrieve database license.",
                "itgenahr924",
                LoggingLevel.Debug,
                null,
                null,
                null,
                null,
                LoggingTags.DataGuardTags);

            // The license lookup takes no key, so on failure only the user name is recorded.
            var result = await CreateEndpoints(owner, executionOptions, config, tdsServerHelper, userName, encryptedUserToken, cancellationToken).GetDatabaseLicense(owner, executionOptions).ConfigureAwait(false);

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"API server: retrieved database license.",
                "itgenahr925",
                LoggingLevel.Debug,
                null,
                null,
                null,
                null,
                LoggingTags.DataGuardTags);

            return result;
        }
        catch (Exception e)
        {
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-helper-get-database-license-user-name", userName);
            throw;
        }
    }

    /// <summary>
    /// Returns the databases accessible to the user.
    /// </summary>
    /// <param name="owner">Connection owner.</param>
    /// <param name="executionOptions">Command-specific execution option, like a timeout for an SQL statement.</param>
    /// <param name="config">Parameters of server to use for retrieval.</param>
    /// <param name="tdsServerHelper">Debug helper for back-end connections to Draritix Cloud.</param>
    /// <param name="userName">Draritix Cloud user name.</param>
    /// <param name="encryptedUserToken">Draritix Cloud user password or token.</param>
    /// <param name="cancellationToken">Cancellation token for using outside of IDE.</param>    
    /// <param name="paging">Paging for retrieval of result.</param>
    public static async Task<ListModel<PartyDatabaseModel>> GetDatabases(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ServerConfig config,
        TdsCloudServerHelper tdsServerHelper,
        string? userName,
        string? encryptedUserToken,
        CancellationToken cancellationToken,
        Paging paging)
    {
        try
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"API server: retrieve party databases.",
                "itgenahr842",
                LoggingLevel.Debug,
                null,
                null,
                null,
                null,
                LoggingTags.DataGuardTags);

            // Paging is forwarded as given; page size and offset limits, if any, are applied by
            // the endpoint.
            var result = await CreateEndpoints(owner, executionOptions, config, tdsServerHelper, userName, encryptedUserToken, cancellationToken).GetDatabases(owner, executionOptions, paging).ConfigureAwait(false);

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"API server: retrieved party databases.",
                "itgenahr844",
                LoggingLevel.Debug,
                null,
                null,
                null,
                null,
                LoggingTags.DataGuardTags);

            return result;
        }
        catch (Exception e)
        {
            // The paging values are not attached to the error, only the user name.
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-helper-get-databases-user-name", userName);
            throw;
        }
    }
}
