/*
 * Completes the ICloudClient implementation of ApiHelper for a server that cannot reach the cloud
 * service. Every member here throws an exception built by CloudServiceUnreachable, except three
 * that forward their arguments unchanged to class members of the same name.
 * EncryptCredentialsAsync refuses in the same way. AuthorizeHttpRequestAsync calls it when
 * DataGuard Connect is enabled and the decrypted token has a non-empty user part before a colon.
 * So that branch always ends in AuthorizeHttpRequestAsync's catch, which attaches the user name
 * and rethrows.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using Draritix.Basics;
using Draritix.Cloud.Shared.Models;
using Draritix.UniversalSQL.Server.Integration;
using Draritix.UniversalSQL.Server.Models.Configuration;

using Microsoft.AspNetCore.Http;

namespace AddressBlocking;

/// <summary>
/// The members of ICloudClient that this client lacks. They call the maker's cloud service, which is
/// not reachable here (the server runs in local mode), so each refuses; the three that the class
/// holds as static methods are handed on to them.
/// </summary>
internal sealed partial class ApiHelper
{
    /// <summary>
    /// Builds the exception without throwing it, so each caller writes "throw" itself. All refusals
    /// share the code "itgenahr999" and differ only in the member name. For example,
    /// nameof(ICloudClient.GetUser) yields just "GetUser", giving the message "... so 'GetUser' is
    /// not available."
    /// </summary>
    private static DraritixSystemException CloudServiceUnreachable(GlobalState owner, ExecutionOptions executionOptions, string member)
        => new DraritixSystemException(owner, executionOptions, "itgenahr999", $"The cloud service is not reachable from this server, so '{member}' is not available.");

    /// <summary>
    /// Would exchange the user's credentials for a bearer token at Draritix Connect, the maker's
    /// sign-in service; it is not reachable here, so this refuses.
    /// </summary>
    private static Task<string> EncryptCredentialsAsync(GlobalState owner, ExecutionOptions executionOptions, ServerConfig config, TdsCloudServerHelper tdsServerHelper, string userName, string password)
        => throw CloudServiceUnreachable(owner, executionOptions, nameof(EncryptCredentialsAsync));

    /// <summary>
    /// These members are not async and throw in their expression body. So the exception leaves at
    /// the call itself instead of coming back as a faulted Task, and a caller that stores the Task
    /// before awaiting it still sees the throw at once. The cancellation token and the other
    /// arguments are never read.
    /// </summary>
    Task<UserModel> ICloudClient.GetUser(GlobalState owner, ExecutionOptions executionOptions, ServerConfig serverConfig, TdsCloudServerHelper serverHelper, string userName, string encryptedUserToken, CancellationToken cancellationToken)
        => throw CloudServiceUnreachable(owner, executionOptions, nameof(ICloudClient.GetUser));

    /// <summary>
    /// SignOutUser returns a plain Task, but it refuses the same way, so a sign-out never completes
    /// here.
    /// </summary>
    Task ICloudClient.SignOutUser(GlobalState owner, ExecutionOptions executionOptions, ServerConfig serverConfig, TdsCloudServerHelper serverHelper, string userName, string encryptedUserToken, CancellationToken cancellationToken)
        => throw CloudServiceUnreachable(owner, executionOptions, nameof(ICloudClient.SignOutUser));

    Task<UserStatusModel> ICloudClient.GetUserStatus(GlobalState owner, ExecutionOptions executionOptions, ServerConfig serverConfig, TdsCloudServerHelper serverHelper, string userName, string encryptedUserToken, CancellationToken cancellationToken)
        => throw CloudServiceUnreachable(owner, executionOptions, nameof(ICloudClient.GetUserStatus));

    Task<UserFunctionModel[]> ICloudClient.GetUserFunctions(GlobalState owner, ExecutionOptions executionOptions, ServerConfig serverConfig, TdsCloudServerHelper serverHelper, string userName, string encryptedUserToken, CancellationToken cancellationToken)
        => throw CloudServiceUnreachable(owner, executionOptions, nameof(ICloudClient.GetUserFunctions));

    /// <summary>
    /// Unlike its neighbours, GetPartyById takes the id before serverConfig. Callers bind by
    /// position, so a reorder must keep the interface's order.
    /// </summary>
    Task<PartyModel> ICloudClient.GetPartyById(GlobalState owner, ExecutionOptions executionOptions, long partyId, ServerConfig serverConfig, TdsCloudServerHelper serverHelper, string userName, string encryptedUserToken, CancellationToken cancellationToken)
        => throw CloudServiceUnreachable(owner, executionOptions, nameof(ICloudClient.GetPartyById));

    /// <summary>
    /// Paging is ignored, so no page, not even an empty ListModel, is ever returned. Callers that
    /// list get the same exception as single lookups.
    /// </summary>
    Task<ListModel<PartyDatabaseModel>> ICloudClient.ListPartyDatabases(GlobalState owner, ExecutionOptions executionOptions, ServerConfig serverConfig, TdsCloudServerHelper serverHelper, Paging paging, string userName, string encryptedUserToken, CancellationToken cancellationToken)
        => throw CloudServiceUnreachable(owner, executionOptions, nameof(ICloudClient.ListPartyDatabases));

    Task<PartyDatabaseModel> ICloudClient.GetParty(GlobalState owner, ExecutionOptions executionOptions, ServerConfig serverConfig, TdsCloudServerHelper serverHelper, long partyDatabaseId, string userName, string encryptedUserToken, CancellationToken cancellationToken)
        => throw CloudServiceUnreachable(owner, executionOptions, nameof(ICloudClient.GetParty));

    Task<PartyDatabaseModel> ICloudClient.GetApplicationModuleByName(GlobalState owner, ExecutionOptions executionOptions, ServerConfig serverConfig, TdsCloudServerHelper serverHelper, string name, string userName, string encryptedUserToken, CancellationToken cancellationToken)
        => throw CloudServiceUnreachable(owner, executionOptions, nameof(ICloudClient.GetApplicationModuleByName));

    /// <summary>
    /// The update members refuse before reading partyDatabase or dataContainer, so nothing is sent
    /// or changed.
    /// </summary>
    Task<PartyDatabaseModel> ICloudClient.UpdatePartyDatabase(GlobalState owner, ExecutionOptions executionOptions, ServerConfig serverConfig, TdsCloudServerHelper serverHelper, long partyDatabaseId, PartyDatabaseModel partyDatabase, string userName, string encryptedUserToken, CancellationToken cancellationToken)
        => throw CloudServiceUnreachable(owner, executionOptions, nameof(ICloudClient.UpdatePartyDatabase));

    Task<PartyDatabaseDataContainerModel> ICloudClient.GetPartyDatabaseDataContainer(GlobalState owner, ExecutionOptions executionOptions, ServerConfig serverConfig, TdsCloudServerHelper serverHelper, long dataContainerId, string userName, string encryptedUserToken, CancellationToken cancellationToken)
        => throw CloudServiceUnreachable(owner, executionOptions, nameof(ICloudClient.GetPartyDatabaseDataContainer));

    /// <summary>
    /// Same as the update above: the data container model passed in is never read.
    /// </summary>
    Task<PartyDatabaseDataContainerModel> ICloudClient.UpdatePartyDatabaseDataContainer(GlobalState owner, ExecutionOptions executionOptions, ServerConfig serverConfig, TdsCloudServerHelper serverHelper, long dataContainerId, PartyDatabaseDataContainerModel dataContainer, string userName, string encryptedUserToken, CancellationToken cancellationToken)
        => throw CloudServiceUnreachable(owner, executionOptions, nameof(ICloudClient.UpdatePartyDatabaseDataContainer));

    /// <summary>
    /// This forwards to a class member of the same name. An explicit interface implementation
    /// cannot be reached by its simple name, so this does not call itself. The returned Task is
    /// passed back as is, without awaiting.
    /// </summary>
    Task ICloudClient.AddPartyDatabaseLogOnAttempt(GlobalState owner, ExecutionOptions executionOptions, ServerConfig serverConfig, TdsCloudServerHelper serverHelper, long partyDatabaseId, PartyDatabaseLogOnAttemptModel logOnAttempt, string userName, string encryptedUserToken, CancellationToken cancellationToken)
        => AddPartyDatabaseLogOnAttempt(owner, executionOptions, serverConfig, serverHelper, partyDatabaseId, logOnAttempt, userName, encryptedUserToken, cancellationToken);

    /// <summary>
    /// This forwards in the same way as the party database log-on attempt. The argument order,
    /// including dataContainerId before logOnAttempt, must match the target's parameters.
    /// </summary>
    Task ICloudClient.AddPartyDatabaseDataContainerLogOnAttempt(GlobalState owner, ExecutionOptions executionOptions, ServerConfig serverConfig, TdsCloudServerHelper serverHelper, long dataContainerId, PartyDatabaseDataContainerLogOnAttemptModel logOnAttempt, string userName, string encryptedUserToken, CancellationToken cancellationToken)
        => AddPartyDatabaseDataContainerLogOnAttempt(owner, executionOptions, serverConfig, serverHelper, dataContainerId, logOnAttempt, userName, encryptedUserToken, cancellationToken);

    /// <summary>
    /// GetDatabaseConnectionInfo refuses whatever name is asked for, so no connection details come
    /// from this client.
    /// </summary>
    Task<DatabaseConnectionInfo> ICloudClient.GetDatabaseConnectionInfo(GlobalState owner, ExecutionOptions executionOptions, ServerConfig serverConfig, TdsCloudServerHelper serverHelper, string name, string userName, string encryptedUserToken, CancellationToken cancellationToken)
        => throw CloudServiceUnreachable(owner, executionOptions, nameof(ICloudClient.GetDatabaseConnectionInfo));

    /// <summary>
    /// The licence lookup refuses as well, so any caller that needs a licence gets this exception
    /// here.
    /// </summary>
    Task<PartyDatabaseLicenseModel> ICloudClient.GetPartyDatabaseLicense(GlobalState owner, ExecutionOptions executionOptions, ServerConfig serverConfig, TdsCloudServerHelper serverHelper, string userName, string encryptedUserToken, CancellationToken cancellationToken)
        => throw CloudServiceUnreachable(owner, executionOptions, nameof(ICloudClient.GetPartyDatabaseLicense));

    Task<ListModel<ApplicationModel>> ICloudClient.ListApplications(GlobalState owner, ExecutionOptions executionOptions, ServerConfig serverConfig, TdsCloudServerHelper serverHelper, Paging paging, string userName, string encryptedUserToken, CancellationToken cancellationToken)
        => throw CloudServiceUnreachable(owner, executionOptions, nameof(ICloudClient.ListApplications));

    Task<ApplicationModel> ICloudClient.GetApplication(GlobalState owner, ExecutionOptions executionOptions, ServerConfig serverConfig, TdsCloudServerHelper serverHelper, Guid applicationId, string userName, string encryptedUserToken, CancellationToken cancellationToken)
        => throw CloudServiceUnreachable(owner, executionOptions, nameof(ICloudClient.GetApplication));

    Task<ListModel<ApplicationModuleModel>> ICloudClient.ListApplicationModules(GlobalState owner, ExecutionOptions executionOptions, ServerConfig serverConfig, TdsCloudServerHelper serverHelper, Paging paging, string userName, string encryptedUserToken, CancellationToken cancellationToken)
        => throw CloudServiceUnreachable(owner, executionOptions, nameof(ICloudClient.ListApplicationModules));

    Task<ListModel<ApplicationModuleModel>> ICloudClient.ListApplicationModulesForApplication(GlobalState owner, ExecutionOptions executionOptions, ServerConfig serverConfig, TdsCloudServerHelper serverHelper, Guid applicationId, Paging paging, string userName, string encryptedUserToken, CancellationToken cancellationToken)
        => throw CloudServiceUnreachable(owner, executionOptions, nameof(ICloudClient.ListApplicationModulesForApplication));

    /// <summary>
    /// This is the only application lookup that forwards. The other application and module members
    /// around it refuse, including the ForApplication and ByKey variants.
    /// </summary>
    Task<ApplicationModuleModel> ICloudClient.GetApplicationModule(GlobalState owner, ExecutionOptions executionOptions, ServerConfig serverConfig, TdsCloudServerHelper serverHelper, Guid applicationModuleId, string userName, string encryptedUserToken, CancellationToken cancellationToken)
        => GetApplicationModule(owner, executionOptions, serverConfig, serverHelper, applicationModuleId, userName, encryptedUserToken, cancellationToken);

    /// <summary>
    /// This refuses even though GetApplicationModule with the same module id forwards. The extra
    /// applicationId changes the outcome, not the result.
    /// </summary>
    Task<ApplicationModuleModel> ICloudClient.GetApplicationModuleForApplication(GlobalState owner, ExecutionOptions executionOptions, ServerConfig serverConfig, TdsCloudServerHelper serverHelper, Guid applicationId, Guid applicationModuleId, string userName, string encryptedUserToken, CancellationToken cancellationToken)
        => throw CloudServiceUnreachable(owner, executionOptions, nameof(ICloudClient.GetApplicationModuleForApplication));

    Task<ApplicationModuleModel> ICloudClient.GetApplicationModuleByKey(GlobalState owner, ExecutionOptions executionOptions, ServerConfig serverConfig, TdsCloudServerHelper serverHelper, string applicationKey, string moduleKey, string userName, string encryptedUserToken, CancellationToken cancellationToken)
        => throw CloudServiceUnreachable(owner, executionOptions, nameof(ICloudClient.GetApplicationModuleByKey));

    /// <summary>
    /// The four event members (audit, marketing, security, system) all refuse. So a caller that
    /// records an event through this client must expect an exception rather than a silent drop.
    /// </summary>
    Task ICloudClient.AddAuditEvent(GlobalState owner, ExecutionOptions executionOptions, ServerConfig serverConfig, TdsCloudServerHelper serverHelper, AuditEventModel auditEvent, string userName, string encryptedUserToken, CancellationToken cancellationToken)
        => throw CloudServiceUnreachable(owner, executionOptions, nameof(ICloudClient.AddAuditEvent));

    Task ICloudClient.AddMarketingEvent(GlobalState owner, ExecutionOptions executionOptions, ServerConfig serverConfig, TdsCloudServerHelper serverHelper, MarketingEventModel marketingEvent, string userName, string encryptedUserToken, CancellationToken cancellationToken)
        => throw CloudServiceUnreachable(owner, executionOptions, nameof(ICloudClient.AddMarketingEvent));

    Task ICloudClient.AddSecurityEvent(GlobalState owner, ExecutionOptions executionOptions, ServerConfig serverConfig, TdsCloudServerHelper serverHelper, SecurityEventModel securityEvent, string userName, string encryptedUserToken, CancellationToken cancellationToken)
        => throw CloudServiceUnreachable(owner, executionOptions, nameof(ICloudClient.AddSecurityEvent));

    /// <summary>
    /// A system event is refused the same way, before systemEvent is read.
    /// </summary>
    Task ICloudClient.AddSystemEvent(GlobalState owner, ExecutionOptions executionOptions, ServerConfig serverConfig, TdsCloudServerHelper serverHelper, SystemEventModel systemEvent, string userName, string encryptedUserToken, CancellationToken cancellationToken)
        => throw CloudServiceUnreachable(owner, executionOptions, nameof(ICloudClient.AddSystemEvent));

    (long, long, long, long, DateTime) ICloudClient.GetRequestTimings(GlobalState owner, ExecutionOptions executionOptions, HttpContext httpContext)
        => throw CloudServiceUnreachable(owner, executionOptions, nameof(ICloudClient.GetRequestTimings));

    /// <summary>
    /// The configuration members are synchronous, so the throw reaches the caller directly, with no
    /// Task involved.
    /// </summary>
    string ICloudClient.GetConfigurationValue(GlobalState owner, ExecutionOptions executionOptions, string key)
        => throw CloudServiceUnreachable(owner, executionOptions, nameof(ICloudClient.GetConfigurationValue));

    /// <summary>
    /// This throws instead of returning defaultValue, so a caller that counts on the fallback still
    /// gets the exception.
    /// </summary>
    string ICloudClient.GetConfigurationValueOrDefault(GlobalState owner, ExecutionOptions executionOptions, string key, string defaultValue)
        => throw CloudServiceUnreachable(owner, executionOptions, nameof(ICloudClient.GetConfigurationValueOrDefault));
}
