/*
 * Declares the calls through which the address-blocking code reads, updates and records cloud data
 * for a signed-in user: users, parties, party databases, data containers, licenses, applications,
 * modules, log-on attempts and events. Every Task-returning method starts with owner and
 * executionOptions, then takes the server configuration and TdsCloudServerHelper, and ends with
 * the user name, the encrypted user token and a CancellationToken. Callers must therefore supply
 * the credentials on every call. Only the two configuration lookups and the request-timing call
 * are synchronous, and they take no user credentials.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using Draritix.Basics;
using Draritix.Cloud.Shared.Models;
using Draritix.UniversalSQL.Server.Integration;
using Draritix.UniversalSQL.Server.Models.Configuration;

using Microsoft.AspNetCore.Http;

namespace AddressBlocking
{
    /// <summary>
    /// Access to the cloud on behalf of a user.
    /// </summary>
    internal interface ICloudClient
    {
        /// <summary>
        /// Returns a Task, so callers await the UserModel; the cancellationToken is the only means
        /// the signature offers to abandon the call.
        /// </summary>
        Task<UserModel> GetUser(GlobalState owner, ExecutionOptions executionOptions, ServerConfig serverConfig, TdsCloudServerHelper serverHelper, string userName, string encryptedUserToken, CancellationToken cancellationToken);

        /// <summary>
        /// Returns a plain Task with no result, so success is shown only by the task completing,
        /// and a failure surfaces when the task is awaited.
        /// </summary>
        Task SignOutUser(GlobalState owner, ExecutionOptions executionOptions, ServerConfig serverConfig, TdsCloudServerHelper serverHelper, string userName, string encryptedUserToken, CancellationToken cancellationToken);

        Task<UserStatusModel> GetUserStatus(GlobalState owner, ExecutionOptions executionOptions, ServerConfig serverConfig, TdsCloudServerHelper serverHelper, string userName, string encryptedUserToken, CancellationToken cancellationToken);

        /// <summary>
        /// Yields an array rather than a ListModel and takes no Paging argument, so the set comes
        /// back whole in one call.
        /// </summary>
        Task<UserFunctionModel[]> GetUserFunctions(GlobalState owner, ExecutionOptions executionOptions, ServerConfig serverConfig, TdsCloudServerHelper serverHelper, string userName, string encryptedUserToken, CancellationToken cancellationToken);

        /// <summary>
        /// Unlike its neighbours, this method takes partyId before serverConfig, so positional
        /// arguments must follow this order.
        /// </summary>
        Task<PartyModel> GetPartyById(GlobalState owner, ExecutionOptions executionOptions, long partyId, ServerConfig serverConfig, TdsCloudServerHelper serverHelper, string userName, string encryptedUserToken, CancellationToken cancellationToken);

        /// <summary>
        /// In every list call the Paging value sits just before userName, after any id such as the
        /// applicationId in ListApplicationModulesForApplication.
        /// </summary>
        Task<ListModel<PartyDatabaseModel>> ListPartyDatabases(GlobalState owner, ExecutionOptions executionOptions, ServerConfig serverConfig, TdsCloudServerHelper serverHelper, Paging paging, string userName, string encryptedUserToken, CancellationToken cancellationToken);

        Task<PartyDatabaseModel> GetParty(GlobalState owner, ExecutionOptions executionOptions, ServerConfig serverConfig, TdsCloudServerHelper serverHelper, long partyDatabaseId, string userName, string encryptedUserToken, CancellationToken cancellationToken);

        Task<PartyDatabaseModel> GetApplicationModuleByName(GlobalState owner, ExecutionOptions executionOptions, ServerConfig serverConfig, TdsCloudServerHelper serverHelper, string name, string userName, string encryptedUserToken, CancellationToken cancellationToken);

        /// <summary>
        /// The update calls take the record id separately from the model that carries the new
        /// contents, and they return a model of the same type.
        /// </summary>
        Task<PartyDatabaseModel> UpdatePartyDatabase(GlobalState owner, ExecutionOptions executionOptions, ServerConfig serverConfig, TdsCloudServerHelper serverHelper, long partyDatabaseId, PartyDatabaseModel partyDatabase, string userName, string encryptedUserToken, CancellationToken cancellationToken);

        Task<PartyDatabaseDataContainerModel> GetPartyDatabaseDataContainer(GlobalState owner, ExecutionOptions executionOptions, ServerConfig serverConfig, TdsCloudServerHelper serverHelper, long dataContainerId, string userName, string encryptedUserToken, CancellationToken cancellationToken);

        Task<PartyDatabaseDataContainerModel> UpdatePartyDatabaseDataContainer(GlobalState owner, ExecutionOptions executionOptions, ServerConfig serverConfig, TdsCloudServerHelper serverHelper, long dataContainerId, PartyDatabaseDataContainerModel dataContainer, string userName, string encryptedUserToken, CancellationToken cancellationToken);

        /// <summary>
        /// The two log-on attempt calls differ by target: this one is keyed by partyDatabaseId and
        /// the next by dataContainerId, and each takes its own attempt model type.
        /// </summary>
        Task AddPartyDatabaseLogOnAttempt(GlobalState owner, ExecutionOptions executionOptions, ServerConfig serverConfig, TdsCloudServerHelper serverHelper, long partyDatabaseId, PartyDatabaseLogOnAttemptModel logOnAttempt, string userName, string encryptedUserToken, CancellationToken cancellationToken);

        Task AddPartyDatabaseDataContainerLogOnAttempt(GlobalState owner, ExecutionOptions executionOptions, ServerConfig serverConfig, TdsCloudServerHelper serverHelper, long dataContainerId, PartyDatabaseDataContainerLogOnAttemptModel logOnAttempt, string userName, string encryptedUserToken, CancellationToken cancellationToken);

        /// <summary>
        /// Looked up by a string name rather than a numeric id.
        /// </summary>
        Task<DatabaseConnectionInfo> GetDatabaseConnectionInfo(GlobalState owner, ExecutionOptions executionOptions, ServerConfig serverConfig, TdsCloudServerHelper serverHelper, string name, string userName, string encryptedUserToken, CancellationToken cancellationToken);

        /// <summary>
        /// Takes no id, so its only inputs are the context, server and user arguments.
        /// </summary>
        Task<PartyDatabaseLicenseModel> GetPartyDatabaseLicense(GlobalState owner, ExecutionOptions executionOptions, ServerConfig serverConfig, TdsCloudServerHelper serverHelper, string userName, string encryptedUserToken, CancellationToken cancellationToken);

        Task<ListModel<ApplicationModel>> ListApplications(GlobalState owner, ExecutionOptions executionOptions, ServerConfig serverConfig, TdsCloudServerHelper serverHelper, Paging paging, string userName, string encryptedUserToken, CancellationToken cancellationToken);

        /// <summary>
        /// Applications and their modules are addressed by Guid, whereas parties, party databases
        /// and data containers use long ids.
        /// </summary>
        Task<ApplicationModel> GetApplication(GlobalState owner, ExecutionOptions executionOptions, ServerConfig serverConfig, TdsCloudServerHelper serverHelper, Guid applicationId, string userName, string encryptedUserToken, CancellationToken cancellationToken);

        Task<ListModel<ApplicationModuleModel>> ListApplicationModules(GlobalState owner, ExecutionOptions executionOptions, ServerConfig serverConfig, TdsCloudServerHelper serverHelper, Paging paging, string userName, string encryptedUserToken, CancellationToken cancellationToken);

        Task<ListModel<ApplicationModuleModel>> ListApplicationModulesForApplication(GlobalState owner, ExecutionOptions executionOptions, ServerConfig serverConfig, TdsCloudServerHelper serverHelper, Guid applicationId, Paging paging, string userName, string encryptedUserToken, CancellationToken cancellationToken);

        Task<ApplicationModuleModel> GetApplicationModule(GlobalState owner, ExecutionOptions executionOptions, ServerConfig serverConfig, TdsCloudServerHelper serverHelper, Guid applicationModuleId, string userName, string encryptedUserToken, CancellationToken cancellationToken);

        /// <summary>
        /// Takes both ids, where GetApplicationModule takes only the module id and
        /// GetApplicationModuleByKey finds a module by two string keys instead.
        /// </summary>
        Task<ApplicationModuleModel> GetApplicationModuleForApplication(GlobalState owner, ExecutionOptions executionOptions, ServerConfig serverConfig, TdsCloudServerHelper serverHelper, Guid applicationId, Guid applicationModuleId, string userName, string encryptedUserToken, CancellationToken cancellationToken);

        Task<ApplicationModuleModel> GetApplicationModuleByKey(GlobalState owner, ExecutionOptions executionOptions, ServerConfig serverConfig, TdsCloudServerHelper serverHelper, string applicationKey, string moduleKey, string userName, string encryptedUserToken, CancellationToken cancellationToken);

        /// <summary>
        /// The four event calls share one shape and return no result; they differ only in the type
        /// of the event model.
        /// </summary>
        Task AddAuditEvent(GlobalState owner, ExecutionOptions executionOptions, ServerConfig serverConfig, TdsCloudServerHelper serverHelper, AuditEventModel auditEvent, string userName, string encryptedUserToken, CancellationToken cancellationToken);

        Task AddMarketingEvent(GlobalState owner, ExecutionOptions executionOptions, ServerConfig serverConfig, TdsCloudServerHelper serverHelper, MarketingEventModel marketingEvent, string userName, string encryptedUserToken, CancellationToken cancellationToken);

        Task AddSecurityEvent(GlobalState owner, ExecutionOptions executionOptions, ServerConfig serverConfig, TdsCloudServerHelper serverHelper, SecurityEventModel securityEvent, string userName, string encryptedUserToken, CancellationToken cancellationToken);

        Task AddSystemEvent(GlobalState owner, ExecutionOptions executionOptions, ServerConfig serverConfig, TdsCloudServerHelper serverHelper, SystemEventModel systemEvent, string userName, string encryptedUserToken, CancellationToken cancellationToken);

        /// <summary>
        /// Synchronous and without server or user arguments, so configuration reads need only the
        /// context pair and a key.
        /// </summary>
        string GetConfigurationValue(GlobalState owner, ExecutionOptions executionOptions, string key);

        /// <summary>
        /// Takes an extra defaultValue alongside the key, the only difference from the signature
        /// above.
        /// </summary>
        string GetConfigurationValueOrDefault(GlobalState owner, ExecutionOptions executionOptions, string key, string defaultValue);

        (long, long, long, long, DateTime) GetRequestTimings(GlobalState owner, ExecutionOptions executionOptions, HttpContext httpContext);
    }
}
