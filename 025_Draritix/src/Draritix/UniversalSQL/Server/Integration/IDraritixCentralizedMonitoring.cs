using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Draritix.Basics;
using Draritix.Web.Core.CentralizedMonitoring;
using Microsoft.Data.Tools.TdsLib;

namespace Draritix.UniversalSQL.Server.Integration
{
    /// <summary>
    /// Centralized monitoring of requests and sessions.
    /// </summary>
    public interface IDraritixCentralizedMonitoring
    {
        #region Properties

        /// <summary>
        /// Monitoring settings shared by every call on this interface. The interface itself carries
        /// no request state; each call passes the owning global state, execution options and TDS
        /// request explicitly, so one instance can serve all sessions. Calls that return a
        /// monitored request, phase or session may return null, so callers must check the result
        /// before using it.
        /// </summary>
        public DraritixCentralizedMonitoringOptions Options { get; }
        #endregion
        #region Synchronous

        /// <summary>
        /// Indicates whether the environment has local requests.
        /// </summary>
        /// <param name="owner">Owning global state.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="tdsServerRequest">TDS server request.</param>
        /// <returns>Whether local queries are present.</returns>
        bool HasLocalRequest(GlobalState owner, ExecutionOptions executionOptions, TdsServerRequest tdsServerRequest);

        #endregion Synchronous
        #region Async

        /// <summary>
        /// Gets a list of monitored requests.
        /// </summary>
        /// <returns>Monitored requests.</returns>
        Task<MonitoredRequest[]> GetLocalMonitoredRequests(GlobalState owner, ExecutionOptions executionOptions, TdsServerRequest tdsServerRequest, bool? forceMultiOrgView, string sessionIdFilter, CancellationToken cancellationToken);

        /// <summary>
        /// Gets or adds a monitored request based upon the request uid.
        /// </summary>
        /// <param name="owner">Owning global state.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="tdsServerRequest">TDS server request.</param>
        /// <returns>Monitored request or null.</returns>
        Task<MonitoredRequest> GetOrAddMonitoredRequest(GlobalState owner, ExecutionOptions executionOptions, TdsServerRequest tdsServerRequest, CancellationToken cancellationToken);

        /// <summary>
        /// Adds a monitored request phase based upon the current request.
        /// </summary>
        /// <param name="owner">Owning global state.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="tdsServerRequest">TDS server request.</param>
        /// <returns>Monitored request phase or null.</returns>
        Task<MonitoredRequestPhase> AddMonitoredRequestPhase(
                                                      GlobalState       owner,
                                                      ExecutionOptions  executionOptions,
                                                      string            messageCode,
                                                      TdsServerRequest  tdsServerRequest,
                                                      string            phase,
                                                      string            description,
                                                      string            resourceCode,
                                                      object            resourceParameter1,
                                                      object            resourceParameter2,
                                                      object            resourceParameter3,
                                                      object            resourceParameter4,
                                                      object            resourceParameter5,
                                                      object            resourceParameter6,
                                                      object            resourceParameter7,
                                                      object            resourceParameter8,
                                                      object            resourceParameter9,
                                                      object            resourceParameter10,
                                                      object            featureValue1,
                                                      object            featureValue2,
                                                      object            featureValue3,
                                                      object            featureValue4,
                                                      object            featureValue5,
                                                      object            featureValue6,
                                                      object            featureValue7,
                                                      object            featureValue8,
                                                      string            traceAdditionalDescription,
                                                      long?             traceQuantity,
                                                      string            traceTableName,
                                                      object            traceParameter1,
                                                      object            traceParameter2,
                                                      object            traceParameter3,
                                                      object            traceParameter4,
                                                      object            traceParameter5,
                                                      object            traceParameter6,
                                                      object            traceParameter7,
                                                      object            traceParameter8,
                                                      object            traceParameter9,
                                                      object            traceParameter10
                                                      );

        /// <summary>
        /// Gets or adds a monitored session based upon the session uid.
        /// </summary>
        /// <param name="owner">Owning global state.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="tdsServerRequest">TDS server request.</param>
        /// <param name="sessionId">Globally used session id.</param>
        /// <param name="sessionUid">Session unique identifier as <see cref="Guid"/>.</param>
        /// <param name="sessionVariables">Session variables.</param>
        /// <returns>Monitored session or null.</returns>
        Task<MonitoredSession> GetOrAddMonitoredSession(GlobalState owner, ExecutionOptions executionOptions, TdsServerRequest tdsServerRequest, string sessionId, Guid sessionUid, TdsSessionVariables sessionVariables);

        /// <summary>
        /// Sets the user on the request based upon the user properties.
        /// </summary>
        /// <param name="owner">Owning global state.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="tdsServerRequest">TDS server request.</param>
        /// <param name="userName">User name.</param>
        /// <param name="userEmailAddress">User email address.</param>
        /// <param name="userNameOffered">Offered user name.</param>
        /// <returns>Task.</returns>
        Task SetUserOnRequest(
                            GlobalState       owner,
                            ExecutionOptions  executionOptions,
                            TdsServerRequest  tdsServerRequest,
                            string            userName,
                            string            userEmailAddress,
                            string            userNameOffered = null
                            );

        /// <summary>
        /// Sets the exception to a monitored request.
        /// </summary>
        /// <param name="owner">Owning global state.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="tdsServerRequest">TDS server request.</param>
        /// <param name="ex">Exception.</param>
        /// <returns>Task.</returns>
        Task SetMonitoredRequestException(
                                        GlobalState       owner,
                                        ExecutionOptions  executionOptions,
                                        TdsServerRequest  tdsServerRequest,
                                        Exception         ex
                                        );

        /// <summary>
        /// Sets the SQL statement to a monitored request.
        /// </summary>
        /// <param name="owner">Owning global state.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="tdsServerRequest">TDS server request.</param>
        /// <param name="sqlStatement">SQL Statement.</param>
        /// <param name="sqlParameters">SQL parameters.</param>
        /// <param name="tableFullQualifiedName">Full qualified table name.</param>
        /// <param name="numberOfPartitionsSelected">Number of partitions selected.</param>
        /// <param name="databaseUid">Uniquely identifying database environment.</param>
        /// <param name="billingId">Billing identifier.</param>
        /// <param name="productCode">Product code.</param>
        /// <param name="maxRowsPerDay">Maximum rows per day for an environment.</param>
        /// <param name="databaseCacheOnly">Query can be resolved entirely in database cache.</param>
        /// <returns>Task.</returns>
        Task SetMonitoredRequestSqlData(
                                GlobalState       owner,
                                ExecutionOptions  executionOptions,
                                TdsServerRequest  tdsServerRequest,
                                string            sqlStatement,
                                string            sqlParameters,
                                string            tableFullQualifiedName,
                                int?              numberOfPartitionsSelected,
                                Guid?             databaseUid,
                                string            billingId,
                                string            productCode,
                                long?             maxRowsPerDay,
                                bool              databaseCacheOnly
                                );

        /// <summary>
        /// Sets the number of rows to a monitored request.
        /// </summary>
        /// <param name="owner">Owning global state.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="tdsServerRequest">TDS server request.</param>
        /// <param name="numberOfRowsOut">Number of rows from SQL Engine to user.</param>
        /// <param name="numberOfRowsSqlEngineIn">Number of rows from API into SQL Engine.</param>
        /// <param name="numberOfApiCallsActual">Number of actual API calls.</param>
        /// <param name="numberOfApiCallsFromCache">Number of API calls resolved from cache.</param>
        /// <param name="numberOfApiRowsActual">Number API rows resolved using the API.</param>
        /// <param name="numberOfApiRowsFromCache">Number API rows resolved from cache.</param>
        /// <param name="networkSizeKbIn">Network size to Integration Server and back.</param>
        /// <returns>Task.</returns>
        Task SetMonitoredRequestSqlRows(
                                        GlobalState       owner,
                                        ExecutionOptions  executionOptions,
                                        TdsServerRequest  tdsServerRequest,
                                        long?             numberOfRowsOut,
                                        long?             numberOfRowsSqlEngineIn,
                                        long?             numberOfApiCallsActual,
                                        long?             numberOfApiCallsFromCache,
                                        long?             numberOfApiRowsActual,
                                        long?             numberOfApiRowsFromCache,
                                        long?             networkSizeKbIn
                                        );

        /// <summary>
        /// Sets the consecutive failed attempts due to the rate limiter to a monitored request.
        /// </summary>
        /// <param name="owner">Owning global state.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="tdsServerRequest">TDS server request.</param>
        /// <param name="attempt">Attempt number; less than zero indicates it is the final attempt.</param>
        /// <param name="delayMs">Delay in milliseconds between the preceding attempt and this one. When the attempt number is less than zero, this is the total delay experienced before finally giving up.</param>
        /// <returns>Task.</returns>
        Task SetMonitoredRequestConsecutiveFailedAttempts(
                                        GlobalState       owner,
                                        ExecutionOptions  executionOptions,
                                        TdsServerRequest  tdsServerRequest,
                                        int               attempt,
                                        int               delayMs);

        /// <summary>
        /// Sets whether the client is from cache.
        /// </summary>
        /// <param name="owner">Owning global state.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="tdsServerRequest">TDS server request.</param>
        /// <param name="fromCache">Whether the data was optained from cache in stead of from an online authority.</param>
        /// <param name="expirationSec">Number of seconds in the future when the data will expire from cache or null when the number is not yet known.</param>
        /// <param name="additionalProperties">Additional properties.</param>
        /// <returns>Task.</returns>
        Task SetMonitoredRequestFromCache(
                                          GlobalState owner,
                                          ExecutionOptions executionOptions,
                                          TdsServerRequest tdsServerRequest,
                                          bool fromCache,
                                          long? expirationSec,
                                          IDictionary<string, string> additionalProperties);

        /// <summary>
        /// Extends the session expiration by the configured interval.
        /// </summary>
        /// <param name="owner">Owning global state.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="sessionUid">Unique identifier for this session.</param>
        /// <param name="sessionVariables">Session variables.</param>
        /// <param name="expirationDateTimeUtc">Maximum expiration be of use.</param>
        /// <returns>Task.</returns>
        Task ExtendSessionExpiration(
          GlobalState       owner,
          ExecutionOptions  executionOptions,
          Guid              sessionUid,
          TdsSessionVariables sessionVariables,
          DateTime          expirationDateTimeUtc
          );

        /// <summary>
        /// Finalizes the monitored request.
        /// </summary>
        /// <param name="owner">Owning global state.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="tdsServerRequest">TDS server request.</param>
        /// <param name="monitoredRequest">Monitored request.</param>
        /// <param name="bytesSent">Bytes sent.</param>
        /// <returns>Task.</returns>
        Task FinalizeMonitoredRequest(
                                        GlobalState       owner,
                                        ExecutionOptions  executionOptions,
                                        TdsServerRequest  tdsServerRequest,
                                        MonitoredRequest  monitoredRequest,
                                        long bytesSent
                                        );

        /// <summary>
        /// Finalizes the monitored session.
        /// </summary>
        /// <param name="owner">Owning global state.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="monitoredSession">Monitored session.</param>
        /// <returns>Task.</returns>
        Task FinalizeMonitoredSession(
                                    GlobalState       owner,
                                    ExecutionOptions  executionOptions,
                                    MonitoredSession  monitoredSession
                                    );

        #endregion Async
    }
}
