using Draritix.Basics;
using Microsoft.AspNetCore.Http;

namespace Draritix.Web.Core.CentralizedMonitoring;

/// <summary>
/// Admin-only monitoring to allow for centralized viewing of Centralized Monitoring related information.
/// </summary>
public interface IDraritixCentralizedMonitoring
{
    /// <summary>
    /// Options during construction of this object.
    /// </summary>
    DraritixCentralizedMonitoringOptions Options { get; }

    /// <summary>
    /// Gets whether a local request is present.
    /// If so, monitoring endpoints are active.
    /// </summary>
    /// <param name="owner">The owning global state (the single lifetime carrier).</param>
    /// <param name="executionOptions">The immutable per-execution options.</param>
    /// <param name="httpContext">The current HTTP context.</param>
    /// <returns>True if this request can access monitoring, false otherwise.</returns>
    bool HasLocalRequest(GlobalState owner, ExecutionOptions executionOptions, HttpContext httpContext);

    /// <summary>
    /// Gets a set of requests to show to a client.
    /// </summary>
    /// <param name="owner">The owning global state (the single lifetime carrier).</param>
    /// <param name="executionOptions">The immutable per-execution options.</param>
    /// <param name="httpContext">The current HTTP context.</param>
    /// <param name="sessionIdFilter">Filter on Session ID to limit presented results; null to disable.</param>
    /// <param name="forceMultiOrgView">Whether to show full information even in multi-org setting, overriding default</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns>List with monitored requests.</returns>
    Task< MonitoredRequest[] > GetLocalMonitoredRequests (GlobalState       owner,
                                                          ExecutionOptions  executionOptions,
                                                          HttpContext        httpContext,
                                                          bool?             forceMultiOrgView,
                                                          string?           sessionIdFilter,
                                                          CancellationToken cancellationToken);

    /// <summary>
    /// Gets or adds monitored request information.
    /// </summary>
    /// <param name="owner">The owning global state (the single lifetime carrier).</param>
    /// <param name="executionOptions">The immutable per-execution options.</param>
    /// <param name="httpContext">The current HTTP context.</param>
    /// <param name="callContextCode">The current call context code.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns>Monitored Request.</returns>
    Task<MonitoredRequest> GetOrAddMonitoredRequest(GlobalState       owner,
                                                    ExecutionOptions  executionOptions,
                                                    HttpContext       httpContext,
                                                    string            callContextCode      ,
                                                    CancellationToken cancellationToken);

    /// <summary>
    /// Adds a monitored request phase.
    /// </summary>
    /// <param name="owner">The owning global state (the single lifetime carrier).</param>
    /// <param name="executionOptions">The immutable per-execution options.</param>
    /// <param name="messageCode">The message code.</param>
    /// <param name="httpContext">The current HTTP context.</param>
    /// <param name="phase">The phase.</param>
    /// <param name="description">The description.</param>
    /// <param name="resourceCode">The resource code.</param>
    /// <param name="resourceParameter1">Resource parameter 1.</param>
    /// <param name="resourceParameter2">Resource parameter 2.</param>
    /// <param name="resourceParameter3">Resource parameter 3.</param>
    /// <param name="resourceParameter4">Resource parameter 4.</param>
    /// <param name="resourceParameter5">Resource parameter 5.</param>
    /// <param name="resourceParameter6">Resource parameter 6.</param>
    /// <param name="resourceParameter7">Resource parameter 7.</param>
    /// <param name="resourceParameter8">Resource parameter 8.</param>
    /// <param name="resourceParameter9">Resource parameter 9.</param>
    /// <param name="resourceParameter10">Resource parameter 10.</param>
    /// <param name="featureValue1">Feature value 1.</param>
    /// <param name="featureValue2">Feature value 2.</param>
    /// <param name="featureValue3">Feature value 3.</param>
    /// <param name="featureValue4">Feature value 4.</param>
    /// <param name="featureValue5">Feature value 5.</param>
    /// <param name="featureValue6">Feature value 6.</param>
    /// <param name="featureValue7">Feature value 7.</param>
    /// <param name="featureValue8">Feature value 8.</param>
    /// <param name="traceAdditionalDescription">Additional trace description.</param>
    /// <param name="traceQuantity">Trace quantity.</param>
    /// <param name="traceTableName">Trace table name.</param>
    /// <param name="traceParameter1">Trace parameter 1.</param>
    /// <param name="traceParameter2">Trace parameter 2.</param>
    /// <param name="traceParameter3">Trace parameter 3.</param>
    /// <param name="traceParameter4">Trace parameter 4.</param>
    /// <param name="traceParameter5">Trace parameter 5.</param>
    /// <param name="traceParameter6">Trace parameter 6.</param>
    /// <param name="traceParameter7">Trace parameter 7.</param>
    /// <param name="traceParameter8">Trace parameter 8.</param>
    /// <param name="traceParameter9">Trace parameter 9.</param>
    /// <param name="traceParameter10">Trace parameter 10.</param>
    /// <returns>The added phase.</returns>
    Task<MonitoredRequestPhase> AddMonitoredRequestPhase(GlobalState       owner,
                                                         ExecutionOptions  executionOptions,
                                                         string            messageCode                   ,
                                                         HttpContext       httpContext                   ,
                                                         string            phase                         ,
                                                         string            description                   ,
                                                         string?           resourceCode                  = null,
                                                         object?           resourceParameter1            = null,
                                                         object?           resourceParameter2            = null,
                                                         object?           resourceParameter3            = null,
                                                         object?           resourceParameter4            = null,
                                                         object?           resourceParameter5            = null,
                                                         object?           resourceParameter6            = null,
                                                         object?           resourceParameter7            = null,
                                                         object?           resourceParameter8            = null,
                                                         object?           resourceParameter9            = null,
                                                         object?           resourceParameter10           = null,
                                                         object?           featureValue1                 = null,
                                                         object?           featureValue2                 = null,
                                                         object?           featureValue3                 = null,
                                                         object?           featureValue4                 = null,
                                                         object?           featureValue5                 = null,
                                                         object?           featureValue6                 = null,
                                                         object?           featureValue7                 = null,
                                                         object?           featureValue8                 = null,
                                                         string?           traceAdditionalDescription    = null,
                                                         long?             traceQuantity                 = null,
                                                         string?           traceTableName                = null,
                                                         object?           traceParameter1               = null,
                                                         object?           traceParameter2               = null,
                                                         object?           traceParameter3               = null,
                                                         object?           traceParameter4               = null,
                                                         object?           traceParameter5               = null,
                                                         object?           traceParameter6               = null,
                                                         object?           traceParameter7               = null,
                                                         object?           traceParameter8               = null,
                                                         object?           traceParameter9               = null,
                                                         object?           traceParameter10              = null);

    /// <summary>
    /// Gets or adds monitored session information.
    /// </summary>
    /// <param name="owner">The owning global state (the single lifetime carrier).</param>
    /// <param name="executionOptions">The immutable per-execution options.</param>
    /// <param name="httpContext">The current HTTP context.</param>
    /// <param name="sessionId">ASP.NET Core session ID.</param>
    /// <param name="sessionUid">Session UID.</param>
    /// <param name="sessionVariables">ASP.NET Core session variables.</param>
    /// <returns>Monitored session.</returns>
    Task< MonitoredSession > GetOrAddMonitoredSession(GlobalState              owner,
                                                       ExecutionOptions        executionOptions,
                                                       HttpContext             httpContext,
                                                       string?                 sessionId,
                                                       Guid                    sessionUid,
                                                       AspNetCoreSessionVariables   sessionVariables);

    /// <summary>
    /// Sets the user for a monitored request.
    /// </summary>
    /// <param name="owner">The owning global state (the single lifetime carrier).</param>
    /// <param name="executionOptions">The immutable per-execution options.</param>
    /// <param name="httpContext">The current HTTP context.</param>
    /// <param name="callContextCode">The call context code.</param>
    /// <param name="userName">The user name.</param>
    /// <param name="userEmailAddress">The user email address.</param>
    Task SetUserOnRequest(GlobalState        owner,
                          ExecutionOptions   executionOptions,
                          HttpContext        httpContext,
                          string?            callContextCode,
                          string?            userName,
                          string?            userEmailAddress);

    /// <summary>
    /// Sets the exception for a monitored request.
    /// </summary>
    /// <param name="owner">The owning global state (the single lifetime carrier).</param>
    /// <param name="executionOptions">The immutable per-execution options.</param>
    /// <param name="httpContext">The current HTTP context.</param>
    /// <param name="ex">The exception.</param>
    Task SetMonitoredRequestException(GlobalState      owner,
                                      ExecutionOptions executionOptions,
                                      HttpContext      httpContext,
                                      Exception?       ex);

    /// <summary>
    /// Sets the exception for a monitored request.
    /// </summary>
    /// <param name="owner">The owning global state (the single lifetime carrier).</param>
    /// <param name="executionOptions">The immutable per-execution options.</param>
    /// <param name="httpContext">The current HTTP context.</param>
    /// <param name="messageCode">The message code.</param>
    /// <param name="messageText">The message text.</param>
    /// <param name="kindRequest">The kind of request.</param>
    /// <param name="naturalKey">The natural key.</param>
    Task SetMonitoredRequestException(GlobalState      owner,
                                      ExecutionOptions executionOptions,
                                      HttpContext      httpContext,
                                      string?          messageCode,
                                      string?          messageText,
                                      string?          kindRequest,
                                      string?          naturalKey);

    /// <summary>
    /// Sets the SQL data for a monitored request.
    /// </summary>
    /// <param name="owner">The owning global state (the single lifetime carrier).</param>
    /// <param name="executionOptions">The immutable per-execution options.</param>
    /// <param name="httpContext">The http context.</param>
    /// <param name="sqlStatement">The SQL statement.</param>
    /// <param name="sqlParameters">The optional SQL parameters.</param>
    /// <param name="tableFullQualifiedName">Full qualified name of the primary request table.</param>
    /// <param name="numberOfPartitionsSelected">Number of selected partitions from the SQL engine.</param>
    /// <param name="databaseUid">Database UID.</param>
    /// <param name="billingId">The billing ID.</param>
    /// <param name="productCode">The product code.</param>
    /// <param name="maxRowsPerDay">The maximum number of rows per day.</param>
    /// <param name="databaseCacheOnly">Whether this database is for cache retrieval only.</param>
    Task SetMonitoredRequestSqlData(GlobalState      owner,
                                    ExecutionOptions executionOptions,
                                    HttpContext      httpContext,
                                    string?          sqlStatement,
                                    string?          sqlParameters,
                                    string?          tableFullQualifiedName,
                                    int?             numberOfPartitionsSelected,
                                    Guid?            databaseUid,
                                    string?          billingId,
                                    string?          productCode,
                                    long?            maxRowsPerDay,
                                    bool             databaseCacheOnly);

    /// <summary>
    /// Sets the SQL statistics for a monitored request.
    /// </summary>
    /// <param name="owner">The owning global state (the single lifetime carrier).</param>
    /// <param name="executionOptions">The immutable per-execution options.</param>
    /// <param name="httpContext">The http context.</param>
    /// <param name="numberOfRowsOut">The number of rows relayed to the end-user.</param>
    /// <param name="numberOfRowsSqlEngineIn">The number of rows coming into the SQL engine.</param>
    /// <param name="numberOfApiCallsActual">The number of actual API calls.</param>
    /// <param name="numberOfApiCallsFromCache">The number of API calls from cache.</param>
    /// <param name="numberOfApiRowsActual">The number of actual API rows.</param>
    /// <param name="numberOfApiRowsFromCache">The number of API rows from cache.</param>
    /// <param name="networkSizeKbIn">Number of kb it took to transfer to us from the remote endpoints.</param>
    Task SetMonitoredRequestSqlRows(GlobalState      owner,
                                    ExecutionOptions executionOptions,
                                    HttpContext      httpContext,
                                    long?            numberOfRowsOut,
                                    long?            numberOfRowsSqlEngineIn,
                                    long?            numberOfApiCallsActual,
                                    long?            numberOfApiCallsFromCache,
                                    long?            numberOfApiRowsActual,
                                    long?            numberOfApiRowsFromCache,
                                    long?            networkSizeKbIn);

    /// <summary>
    /// Sets the consecutive failed attempts for a monitored request.
    /// </summary>
    /// <param name="owner">The owning global state (the single lifetime carrier).</param>
    /// <param name="executionOptions">The immutable per-execution options.</param>
    /// <param name="httpContext">The current HTTP context.</param>
    /// <param name="attempt">The attempt.</param>
    /// <param name="delayMs">The delay in ms.</param>
    Task SetMonitoredRequestConsecutiveFailedAttempts(GlobalState      owner,
                                                      ExecutionOptions executionOptions,
                                                      HttpContext      httpContext,
                                                      int              attempt,
                                                      int              delayMs);

    /// <summary>
    /// Sets whether the monitored request results from the cache.
    /// </summary>
    /// <param name="owner">The owning global state (the single lifetime carrier).</param>
    /// <param name="executionOptions">The immutable per-execution options.</param>
    /// <param name="httpContext">The current HTTP context.</param>
    /// <param name="fromCache">Whether results are from the cache.</param>
    /// <param name="expirationSec">The expiration in seconds since Unix Epoch.</param>
    /// <param name="additionalProperties">Properties for the cache result.</param>
    Task SetMonitoredRequestFromCache(GlobalState        owner,
                                      ExecutionOptions   executionOptions,
                                      HttpContext        httpContext,
                                      bool               fromCache          ,
                                      long?              expirationSec      ,
                                      IDictionary<string, string> additionalProperties);

    /// <summary>
    /// Extends the expiration of the session cookie.
    /// </summary>
    /// <param name="owner">The owning global state (the single lifetime carrier).</param>
    /// <param name="executionOptions">The immutable per-execution options.</param>
    /// <param name="sessionUid">Session UID.</param>
    /// <param name="sessionVariables">ASP.NET Core session variables.</param>
    /// <param name="expirationDateTimeUtc">The expiration date.</param>
    Task ExtendSessionExpiration(GlobalState                owner,
                                 ExecutionOptions           executionOptions,
                                 Guid                       sessionUid,
                                 AspNetCoreSessionVariables sessionVariables,
                                 DateTime                   expirationDateTimeUtc);

    /// <summary>
    /// Finalizes monitored request information.
    /// </summary>
    /// <param name="owner">The owning global state (the single lifetime carrier).</param>
    /// <param name="executionOptions">The immutable per-execution options.</param>
    /// <param name="httpContext">The current HTTP context.</param>
    /// <param name="monitoredRequest">The monitored request.</param>
    Task FinalizeMonitoredRequest(GlobalState      owner,
                                  ExecutionOptions executionOptions,
                                  HttpContext      httpContext,
                                  MonitoredRequest monitoredRequest);

    /// <summary>
    /// Finalizes monitored session information.
    /// </summary>
    /// <param name="owner">The owning global state (the single lifetime carrier).</param>
    /// <param name="executionOptions">The immutable per-execution options.</param>
    /// <param name="monitoredSession">The monitored session.</param>
    Task FinalizeMonitoredSession(GlobalState      owner,
                                  ExecutionOptions executionOptions,
                                  MonitoredSession monitoredSession);
}
