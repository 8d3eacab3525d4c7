using Draritix.Basics;
using Draritix.Cloud.Shared.Models;

using System;
using System.Net;
using System.Threading.Tasks;

namespace Draritix.Cloud.Shared.Api
{
    /// <summary>
    /// Defines endpoints as exposed by the DataGuard solution (registration).
    /// </summary>
    public sealed class DataGuardEndpoints
    {
        private readonly IDataGuardTransport transport;

        /// <summary>
        /// Constructs an object.
        /// </summary>
        /// <param name="transport">The transport to use.</param>
        public DataGuardEndpoints(
            IDataGuardTransport transport)
        {
            this.transport = transport;
        }

        /// <summary>
        /// Retrieves the status of the current user.
        /// </summary>
        /// <param name="owner">The object requesting cancellation, typically <code>this</code>.</param>
        /// <param name="executionOptions">The options used for execution, mostly from routing rules.</param>
        /// <returns>The status.</returns>
        public Task<UserStatusModel> GetProfileStatus(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return transport.GetAsync<UserStatusModel>(
                route: "/api/me/status");
        }

        /// <summary>
        /// Retrieves the available functions of the current user.
        /// </summary>
        /// <param name="owner">The object requesting cancellation, typically <code>this</code>.</param>
        /// <param name="executionOptions">The options used for execution, mostly from routing rules.</param>
        /// <returns>A list with function codes.</returns>
        public Task<UserFunctionModel[]> GetAvailableFunctions(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return transport.GetAsync<UserFunctionModel[]>(
                route: "/api/me/functions");
        }

        /// <summary>
        /// Retrieves the delegations for the current user.
        /// </summary>
        /// <param name="owner">The object requesting cancellation, typically <code>this</code>.</param>
        /// <param name="executionOptions">The options used for execution, mostly from routing rules.</param>
        public Task<ListModel<MyDelegationModel>> GetMyDelegations(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return transport.GetAsync<ListModel<MyDelegationModel>>(
                route: "/api/me/delegations");
        }

        /// <summary>
        /// Retrieves the licensed organisation by identifier.
        /// </summary>
        /// <param name="owner">The object requesting cancellation, typically <code>this</code>.</param>
        /// <param name="executionOptions">The options used for execution, mostly from routing rules.</param>
        /// <param name="id">Identifier of the object.</param>
        /// <returns>The organisation, if found.</returns>
        public Task<PartyModel> GetOrganisation(
            GlobalState owner,
            ExecutionOptions executionOptions,
            long id)
        {
            return 
                execute(
                    owner,
                    executionOptions,
                    "get-organisation",
                    call: () => transport.GetAsync<PartyModel>(
                        route: $"/api/license/organisations/{id}"),
                    data: ("id", id));
        }

        /// <summary>
        /// Retrieves the contracts of an organisation.
        /// </summary>
        /// <param name="owner">The object requesting cancellation, typically <code>this</code>.</param>
        /// <param name="executionOptions">The options used for execution, mostly from routing rules.</param>
        /// <param name="id">The id of the organisation, which may be a university, company or other licensed organisation.</param>
        /// <returns>Contract attributes of the organisation filtered by the current user and function-code state.</returns>
        public Task<ListModel<PartyContractModel>> GetOrganisationContracts(
            GlobalState owner,
            ExecutionOptions executionOptions,
            long id)
        {
            return
                execute(
                    owner,
                    executionOptions,
                    "get-organisation-contracts",
                    call: () => transport.GetAsync<ListModel<PartyContractModel>>(
                        route: $"/api/license/organisations/{id}/contracts"),
                    data: ("id", id));
        }

        /// <summary>
        /// Retrieves the license usage statistics of a license contract.
        /// </summary>
        /// <param name="owner">The object requesting cancellation, typically <code>this</code>.</param>
        /// <param name="executionOptions">The options used for execution, mostly from routing rules.</param>
        /// <param name="licenseContractCode">The code of the licensed contract which may be registered several times over a long data period.</param>
        /// <returns>A list of license usage statistic attributes.</returns>
        public Task<ListModel<LicenseUsageStatisticsModel>> GetLicenseUsageStatistics(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string licenseContractCode)
        {
            return
                execute(
                    owner,
                    executionOptions,
                    "get-license-usage-statistics",
                    call: () => transport.GetAsync<ListModel<LicenseUsageStatisticsModel>>(
                        route: "/api/license/usagestatistics/" + licenseContractCode),
                    data: ("license-contract-code", licenseContractCode));
        }

        /// <summary>
        /// Retrieves all databases.
        /// </summary>
        /// <param name="owner">The object requesting cancellation, typically <code>this</code>.</param>
        /// <param name="executionOptions">The options used for execution, mostly from routing rules.</param>
        /// <param name="paging">Page size and offset, just fill in <code>new Paging { }</code> for defaults.</param>
        public Task<ListModel<PartyDatabaseModel>> GetDatabases(
            GlobalState owner,
            ExecutionOptions executionOptions,
            Paging paging)
        {
            return transport.GetAsync<ListModel<PartyDatabaseModel>>(
                    route: $"/api/setup/databases?" + paging?.ToQueryString());
        }

        /// <summary>
        /// Retrieves the database with indicated identifier.
        /// </summary>
        /// <param name="owner">The object requesting cancellation, typically <code>this</code>.</param>
        /// <param name="executionOptions">The options used for execution, mostly from routing rules.</param>
        /// <param name="id">Identifier of the object.</param>
        /// <returns>The database, if found.</returns>
        public Task<PartyDatabaseModel> GetDatabase(
            GlobalState owner,
            ExecutionOptions executionOptions,
            long id)
        {
            return
                execute(
                    owner,
                    executionOptions,
                    "get-database",
                    call: () => transport.GetAsync<PartyDatabaseModel>(
                        route: $"/api/setup/databases/{id}"),
                    data: ("id", id));
        }

        /// <summary>
        /// Retrieves the database with indicated segment.
        /// </summary>
        /// <param name="owner">The object requesting cancellation, typically <code>this</code>.</param>
        /// <param name="executionOptions">The options used for execution, mostly from routing rules.</param>
        /// <param name="segment">Identifier of the object.</param>
        /// <returns>The database, if found.</returns>
        public Task<PartyDatabaseModel> GetDatabaseBySegment(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string segment)
        {
            return
                execute(
                    owner,
                    executionOptions,
                    "get-database-by-segment",
                    call: () => transport.GetAsync<PartyDatabaseModel>(
                        route: "/api/setup/databases/seg/" + WebUtility.UrlEncode(segment)),
                    data: ("segment", segment)
                );
        }

        /// <summary>
        /// Updates the database.
        /// </summary>
        /// <param name="owner">The object requesting cancellation, typically <code>this</code>.</param>
        /// <param name="executionOptions">The options used for execution, mostly from routing rules.</param>
        /// <param name="id">Identifier of the database to update.</param>
        /// <param name="databaseModel">The database to update.</param>
        /// <returns>Resulting object.</returns>
        public Task<PartyDatabaseModel> UpdateDatabase(
            GlobalState owner,
            ExecutionOptions executionOptions,
            long id,
            PartyDatabaseModel databaseModel)
        {
            if (databaseModel == null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgencac034",
                    "Missing database.");
            }

            return execute(
                owner,
                executionOptions,
                "update-database",
                call: () => transport.PutWithResultAsync<PartyDatabaseModel>(
                    route: $"/api/setup/databases/{id}",
                    value: databaseModel),
                data: ("id", id));
        }

        /// <summary>
        /// Retrieves the data container with indicated identifier.
        /// </summary>
        /// <param name="owner">The object requesting cancellation, typically <code>this</code>.</param>
        /// <param name="executionOptions">The options used for execution, mostly from routing rules.</param>
        /// <param name="id">Identifier of the object.</param>
        /// <returns>The data container, if found.</returns>
        public Task<PartyDatabaseDataContainerModel> GetDatabaseDataContainer(
            GlobalState owner,
            ExecutionOptions executionOptions,
            long id)
        {
            return
                execute(
                    owner,
                    executionOptions,
                    "get-database-data-container",
                    call: () =>transport.GetAsync<PartyDatabaseDataContainerModel>(
                        route: $"/api/setup/datacontainers/{id}"),
                    data: ("id", id));
        }

        /// <summary>
        /// Retrieves all database data containers, paged.
        /// </summary>
        /// <param name="owner">The object requesting cancellation, typically <code>this</code>.</param>
        /// <param name="executionOptions">The options used for execution, mostly from routing rules.</param>
        /// <param name="paging">Page size and offset, just fill in <code>new Paging { }</code> for defaults.</param>
        public Task<ListModel<PartyDatabaseDataContainerModel>> GetDatabaseDataContainers(
            GlobalState owner,
            ExecutionOptions executionOptions,
            Paging paging)
        {
            return transport.GetAsync<ListModel<PartyDatabaseDataContainerModel>>(
                route: $"/api/setup/datacontainers?" + paging?.ToQueryString());
        }

        /// <summary>
        /// Registers a database log on attempt.
        /// </summary>
        /// <param name="owner">The object requesting cancellation, typically <code>this</code>.</param>
        /// <param name="executionOptions">The options used for execution, mostly from routing rules.</param>
        /// <param name="id">The identifier of the database on which the attempt was made.</param>
        /// <param name="logOnAttempt">Database log on attempt.</param>
        public Task RegisterDatabaseLogOnAttempt(
            GlobalState owner,
            ExecutionOptions executionOptions,
            long id,
            PartyDatabaseLogOnAttemptModel logOnAttempt)
        {
            if (logOnAttempt == null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgencac035",
                    "Missing log-on attempt.");
            }

            return execute(
                owner,
                executionOptions,
                "register-database-log-on-attempt",
                call: () => transport.PostAsync(
                    route: $"/api/setup/databases/{id}/logonattempts",
                    value: logOnAttempt,
                    allowAnonymous: false),
                data: ("id", id));
        }

        /// <summary>
        /// Registers a database data container log on attempt.
        /// </summary>
        /// <param name="owner">The object requesting cancellation, typically <code>this</code>.</param>
        /// <param name="executionOptions">The options used for execution, mostly from routing rules.</param>
        /// <param name="id">The identifier of the data container on which the attempt was made.</param>
        /// <param name="logOnAttempt">Database log on attempt.</param>
        public Task RegisterDatabaseDataContainerLogOnAttempt(
            GlobalState owner,
            ExecutionOptions executionOptions,
            long id,
            PartyDatabaseDataContainerLogOnAttemptModel logOnAttempt)
        {
            if (logOnAttempt == null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgencac036",
                    "Missing log-on attempt.");
            }

            return execute(
                owner,
                executionOptions,
                "register-database-data-container-log-on-attempt",
                call: () => transport.PostAsync(
                    route: $"/api/setup/datacontainers/{id}/logonattempts",
                    value: logOnAttempt,
                    allowAnonymous: false),
                data: ("id", id));
        }

        /// <summary>
        /// Retrieves the database license.
        /// </summary>
        /// <param name="owner">The object requesting cancellation, typically <code>this</code>.</param>
        /// <param name="executionOptions">The options used for execution, mostly from routing rules.</param>
        /// <returns>The database license.</returns>
        public Task<PartyDatabaseLicenseModel> GetDatabaseLicense(
            GlobalState owner, 
            ExecutionOptions executionOptions)
        {
            return transport.GetAsync<PartyDatabaseLicenseModel>(
                route: "/api/setup/license");
        }

        /// <summary>
        /// Retrieves the connection information of a database.
        /// </summary>
        /// <param name="owner">The object requesting cancellation, typically <code>this</code>.</param>
        /// <param name="executionOptions">The options used for execution, mostly from routing rules.</param>
        /// <param name="databaseSegment">The public segment of the database.</param>
        /// <param name="fromBridgeOnline">Whether the intended consumer is a Bridge Online product, such as, e.g., the
        /// Save Gateway or Insight. In this case we do not want to reveal the segment which also leads to the user identifier
        /// in the Site Certificate Password generating message and consequentially a compromise of the password for direct database
        /// access for users. As a bonus, we can have a globally secret hash over here instead of each product or gateway.</param>
        /// <returns>The database connection information.</returns>
        public Task<DatabaseConnectionInfo> GetConnectionInfo(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string databaseSegment,
            bool fromBridgeOnline)
        {
            // Only the last part of the route differs; the encoded segment prefix is shared by
            // both variants.
            string route =
                fromBridgeOnline
                    ? "connectioninfo/bol"
                    : "connectioninfo";

            return
                execute(
                    owner,
                    executionOptions,
                    "get-connection-info",
                    call: () => transport.GetAsync<DatabaseConnectionInfo>(
                        route: "/api/setup/databases/seg/"
                             + WebUtility.UrlEncode(databaseSegment)
                             + "/"
                             + route),
                    data: ("db-segment", databaseSegment));
        }

        /// <summary>
        /// Retrieves application development applications paged.
        /// </summary>
        /// <param name="owner">The object requesting cancellation, typically <code>this</code>.</param>
        /// <param name="executionOptions">The options used for execution, mostly from routing rules.</param>
        /// <param name="paging">Page size and offset, just fill in <code>new Paging { }</code> for defaults.</param>
        public Task<ListModel<ApplicationModel>> GetApplications(
            GlobalState owner,
            ExecutionOptions executionOptions,
            Paging paging)
        {
            return transport.GetAsync<ListModel<ApplicationModel>>(
                route: $"/api/development/applications?" + paging?.ToQueryString());
        }

        /// <summary>
        /// Retrieves the application with indicated identifier.
        /// </summary>
        /// <param name="owner">The object requesting cancellation, typically <code>this</code>.</param>
        /// <param name="executionOptions">The options used for execution, mostly from routing rules.</param>
        /// <param name="uid">Unique identifier of the object.</param>
        /// <returns>The application, if found.</returns>
        public Task<ApplicationModel> GetApplication(
            GlobalState owner,
            ExecutionOptions executionOptions,
            Guid uid)
        {
            return
                execute(
                    owner,
                    executionOptions,
                    "get-application",
                    call: () => transport.GetAsync<ApplicationModel>(
                        route: $"/api/development/applications/{uid}"),
                    data: ("uid", uid));
        }

        /// <summary>
        /// Retrieves application development modules, paged.
        /// </summary>
        /// <param name="owner">The object requesting cancellation, typically <code>this</code>.</param>
        /// <param name="executionOptions">The options used for execution, mostly from routing rules.</param>
        /// <param name="paging">Page size and offset, just fill in <code>new Paging { }</code> for defaults.</param>
        public Task<ListModel<ApplicationModuleModel>> GetApplicationModules(
            GlobalState owner,
            ExecutionOptions executionOptions,
            Paging paging)
        {
            return transport.GetAsync<ListModel<ApplicationModuleModel>>(
                route: $"/api/development/modules?" + paging?.ToQueryString());
        }

        /// <summary>
        /// Retrieves application development modules by application, paged.
        /// </summary>
        /// <param name="owner">The object requesting cancellation, typically <code>this</code>.</param>
        /// <param name="executionOptions">The options used for execution, mostly from routing rules.</param>
        /// <param name="applicationUid">Unique identifier of the application.</param>
        /// <param name="paging">Page size and offset, just fill in <code>new Paging { }</code> for defaults.</param>
        public Task<ListModel<ApplicationModuleModel>> GetApplicationModulesByApplicationUid(
            GlobalState owner,
            ExecutionOptions executionOptions,
            Guid applicationUid,
            Paging paging)
        {
            return execute(
                owner,
                executionOptions,
                "get-application-modules-by-application-uid",
                call: () => transport.GetAsync<ListModel<ApplicationModuleModel>>(
                    route: $"/api/development/applications/{applicationUid}/modules?{paging?.ToQueryString()}"),
                data: ("application-uid", applicationUid));
        }

        /// <summary>
        /// Retrieves the application development module with indicated identifier.
        /// </summary>
        /// <param name="owner">The object requesting cancellation, typically <code>this</code>.</param>
        /// <param name="executionOptions">The options used for execution, mostly from routing rules.</param>
        /// <param name="uid">Unique identifier of the object.</param>
        /// <returns>The module, if found.</returns>
        public Task<ApplicationModuleModel> GetApplicationModule(
            GlobalState owner,
            ExecutionOptions executionOptions,
            Guid uid)
        {
            return execute(
                owner,
                executionOptions,
                "get-application-module",
                call: () => transport.GetAsync<ApplicationModuleModel>(
                    route: $"/api/development/modules/{uid}"),
                data: ("uid", uid));
        }

        /// <summary>
        /// Retrieves the application development module with indicated identifier.
        /// </summary>
        /// <param name="owner">The object requesting cancellation, typically <code>this</code>.</param>
        /// <param name="executionOptions">The options used for execution, mostly from routing rules.</param>
        /// <param name="applicationUid">Unique identifier of the application.</param>
        /// <param name="uid">Unique identifier of the object.</param>
        /// <returns>The module, if found.</returns>
        public Task<ApplicationModuleModel> GetApplicationModule(
            GlobalState owner,
            ExecutionOptions executionOptions,
            Guid applicationUid,
            Guid uid)
        {
            return execute(
                owner,
                executionOptions,
                "get-application-module",
                call: () => transport.GetAsync<ApplicationModuleModel>(
                    route: $"/api/development/applications/{applicationUid}/modules/{uid}"),
                data: new (string, object)[]
                {
                    ("application-uid", applicationUid),
                    ("uid", uid)
                });
        }

        /// <summary>
        /// Retrieves the application development module with indicated code.
        /// </summary>
        /// <param name="owner">The object requesting cancellation, typically <code>this</code>.</param>
        /// <param name="executionOptions">The options used for execution, mostly from routing rules.</param>
        /// <param name="applicationCode">Unique identifier of the application.</param>
        /// <param name="code">Unique identifier of the module within the application.</param>
        /// <returns>The module, if found.</returns>
        public Task<ApplicationModuleModel> GetApplicationModuleByCode(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string applicationCode,
            string code)
        {
            return execute(
                owner,
                executionOptions,
                "get-application-module-by-code",
                call: () => transport.GetAsync<ApplicationModuleModel>(
                    route: "/api/development/modules/code?applicationCode=" + WebUtility.UrlEncode(applicationCode) + "&code=" + WebUtility.UrlEncode(code)),
                data: new (string, object)[]
                {
                    ("application-code", applicationCode),
                    ("code", code)
                }
            );
        }

        /// <summary>
        /// Records an audit event.
        /// </summary>
        /// <param name="owner">The object requesting cancellation, typically <code>this</code>.</param>
        /// <param name="executionOptions">The options used for execution, mostly from routing rules.</param>
        /// <param name="auditEventModel">Audit event to register.</param>
        public Task RegisterAuditEvent(
            GlobalState owner,
            ExecutionOptions executionOptions,
            AuditEventModel auditEventModel)
        {
            if (auditEventModel == null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgencac037",
                    "Missing audit event.");
            }

            return execute(
                owner,
                executionOptions,
                "register-audit-event",
                call: () => transport.PostAsync(
                    route: "/api/events/audit",
                    value: auditEventModel,
                    allowAnonymous: true),
                data: ("message-code", auditEventModel.MessageCode));
        }

        /// <summary>
        /// Records a marketing event.
        /// </summary>
        /// <param name="owner">The object requesting cancellation, typically <code>this</code>.</param>
        /// <param name="executionOptions">The options used for execution, mostly from routing rules.</param>
        /// <param name="marketingEventModel">Marketing event to register.</param>
        public Task RegisterMarketingEvent(
            GlobalState owner,
            ExecutionOptions executionOptions,
            MarketingEventModel marketingEventModel)
        {
            if (marketingEventModel == null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgencac038",
                    "Missing marketing event.");
            }

            return execute(
                owner,
                executionOptions,
                "register-marketing-event",
                call: () => transport.PostAsync(
                    route: "/api/events/marketing",
                    value: marketingEventModel,
                    allowAnonymous: false),
                data: ("message-code", marketingEventModel.MessageCode));
        }

        /// <summary>
        /// Records a security event.
        /// </summary>
        /// <param name="owner">The object requesting cancellation, typically <code>this</code>.</param>
        /// <param name="executionOptions">The options used for execution, mostly from routing rules.</param>
        /// <param name="securityEventModel">Security event to register.</param>
        public Task RegisterSecurityEvent(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SecurityEventModel securityEventModel)
        {
            if (securityEventModel == null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgencac039",
                    "Missing security event.");
            }

            return execute(
                owner,
                executionOptions,
                "register-security-event",
                call: () => transport.PostAsync(
                    route: "/api/events/security",
                    value: securityEventModel,
                    allowAnonymous: false),
                data: ("message-code", securityEventModel.MessageCode));
        }

        /// <summary>
        /// Records a system event.
        /// </summary>
        /// <param name="owner">The object requesting cancellation, typically <code>this</code>.</param>
        /// <param name="executionOptions">The options used for execution, mostly from routing rules.</param>
        /// <param name="systemEventModel">System event to register.</param>
        public Task RegisterSystemEvent(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SystemEventModel systemEventModel)
        {
            if (systemEventModel == null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgencac040",
                    "Missing system event.");
            }

            return execute(
                owner,
                executionOptions,
                "register-system-event",
                call: () => transport.PostAsync(
                    route: "/api/events/system",
                    value: systemEventModel,
                    allowAnonymous: false),
                data: ("message-code", systemEventModel.MessageCode));
        }

        /// <summary>
        /// Awaits the call so both synchronous throws and faulted tasks are caught in one place.
        /// Context is added to the exception and it is rethrown with a bare throw, which keeps the
        /// original stack trace and type.
        /// </summary>
        private static async Task<T> execute<T>(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string operation,
            Func<Task<T>> call,
            params (string key, object value)[] data)
        {
            try
            {
                // The await has to stay inside the try; returning the task without awaiting it
                // would let a failure escape without any context.
                return await call();
            }
            catch (Exception e)
            {
                addData(
                    owner,
                    executionOptions,
                    e,
                    operation,
                    data);

                // A bare throw is used because "throw e" would reset the stack trace.
                throw;
            }
        }

        /// <summary>
        /// The same as the generic overload, but for calls that return no result, such as posts of
        /// events and log-on attempts.
        /// </summary>
        private static async Task execute(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string operation,
            Func<Task> call,
            params (string key, object value)[] data)
        {
            try
            {
                await call();
            }
            catch (Exception e)
            {
                addData(
                    owner,
                    executionOptions,
                    e,
                    operation,
                    data);

                throw;
            }
        }

        /// <summary>
        /// Each key is built as "draritix-api-helper-" + operation + "-" + key. For example,
        /// operation "get-database" with key "id" becomes "draritix-api-helper-get-database-id".
        /// AddOrKeepUntyped is named so that a key already on the exception is kept.
        /// </summary>
        private static void addData(
            GlobalState owner,
            ExecutionOptions executionOptions,
            Exception exception,
            string operation,
            (string key, object value)[] data)
        {
            // A call with no data entries gives an empty params array, so the loop adds nothing
            // and the exception is rethrown unchanged.
            foreach (var (key, value) in data)
            {
                exception.Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-api-helper-" + operation + "-" + key,
                    value
                );
            }
        }
    }
}
