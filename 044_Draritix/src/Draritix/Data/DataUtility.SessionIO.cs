using System;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// The registration of the I/O of a session: every call to a platform, file or memory that produces rows.
/// </summary>
public static partial class DataUtility
{
    /// <summary>
    /// Begins the registration of an I/O: records it as upcoming in the session (and in the step), announces it
    /// and gives the scope in which its outcome is registered with <see cref="SessionIOScope.Complete(GlobalState, ExecutionOptions, bool, string, string, long?, int)"/>.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">SQL execution step the I/O belongs to; null when none.</param>
    /// <param name="loggedSessionGalvoDor">The I/O of the session.</param>
    /// <param name="provider">Provider doing the I/O.</param>
    /// <param name="statisticsProvider">Provider the statistics of the I/O are counted for; null for the provider.</param>
    /// <param name="manager">Connection manager of the session.</param>
    /// <param name="action">What the I/O does, such as READ.</param>
    /// <param name="executionDateUtc">When it starts.</param>
    /// <param name="url">Where it goes.</param>
    /// <param name="callSafeName">Name of what it reads or writes.</param>
    /// <param name="objectDefinition">Definition of the object read; null when none.</param>
    /// <param name="recursionLevel">Level of nesting of the statement.</param>
    /// <param name="parameterListText">The parameters as text; null for none.</param>
    /// <param name="partition">Partition read; null for none.</param>
    /// <param name="providerName">Name of the provider to register; null for that of the provider.</param>
    /// <param name="dataContainerId">Identifier of the data container; null for that of the provider.</param>
    /// <param name="dataContainerAlias">Alias of the data container; null for that of the provider.</param>
    /// <param name="publicQueryParameters">The parameters that may be shown; null for none.</param>
    /// <param name="delaySend">Whether sending the I/O to the customer service may wait.</param>
    /// <param name="protocol">How the I/O is done, such as over the network or in memory.</param>
    public static SessionIOScope BeginSessionIO(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        LoggedSessionGalvoDor loggedSessionGalvoDor,
        IDataProvider provider,
        IDataProvider statisticsProvider,
        IProviderManager manager,
        string action,
        DateTime executionDateUtc,
        string url,
        string callSafeName,
        ObjectDefinition objectDefinition,
        int recursionLevel,
        string parameterListText,
        string partition = null,
        string providerName = null,
        string dataContainerId = null,
        string dataContainerAlias = null,
        string publicQueryParameters = null,
        bool? delaySend = null,
        SessionIOProtocol protocol = default)
    {
        if (loggedSessionGalvoDor == null || manager == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgendut020", "The session I/O can not be registered without the I/O of the session and its connection manager.");
        }

        LoggedSessionIO sessionIO = CreateSessionIO(owner, executionOptions, loggedSessionGalvoDor, provider ?? statisticsProvider, manager, action, executionDateUtc, null, null, null, null, false, url, null, null, partition, null, null, null, null, recursionLevel, callSafeName, providerName, dataContainerId, dataContainerAlias, parameterListText, publicQueryParameters, sqlExecutionStep?.Id, false, false, false, null, null, null, null);

        if (!protocol.Equals(default(SessionIOProtocol)))
        {
            sessionIO.SetProtocol(protocol);
        }

        loggedSessionGalvoDor.RegisterUpcoming(owner, executionOptions, sqlExecutionStep, sessionIO);

        if (sqlExecutionStep?.LoggedSessionGalvoDor is { } stepSessionGalvoDor && !ReferenceEquals(stepSessionGalvoDor, loggedSessionGalvoDor))
        {
            // Other I/Os of the same step may be registered at the same moment.
            lock (stepSessionGalvoDor)
            {
                stepSessionGalvoDor.RegisterUpcoming(owner, executionOptions, sqlExecutionStep, sessionIO);
            }
        }

        var scope = new SessionIOScope(owner, executionOptions, sqlExecutionStep, loggedSessionGalvoDor, provider, statisticsProvider, manager, sessionIO, objectDefinition, delaySend);

        scope.FireExternalRequestStarted(owner, executionOptions);

        return scope;
    }

    /// <summary>
    /// Registers the outcome of an I/O begun with <see cref="BeginSessionIO"/> and announces its end.
    /// </summary>
    /// <returns>The I/O with its outcome.</returns>
    public static LoggedSessionIO CompleteSessionIO(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SessionIOScope scope,
        double durationOnClockMs,
        double durationOnCpuMs,
        double durationOnIoMs,
        double durationOnSleepMs,
        bool successful,
        string url,
        string errorMessage,
        string errorMessageCode,
        string partition,
        long? bytesReceived,
        long? bytesSent,
        int roundTrips,
        long? rowCount,
        bool fromMemoryCache,
        bool fromDiskCache,
        bool fromApplicationCache,
        string cacheId,
        string remoteCorrelationIds,
        bool? isSharedEnvironment,
        bool? isInternalOnly)
    {
        LoggedSessionIO sessionIO = scope.SessionIO;

        sessionIO.RegisterOutcome(owner, executionOptions, durationOnClockMs, durationOnCpuMs, durationOnIoMs, durationOnSleepMs, successful, url, errorMessage, errorMessageCode, partition, bytesReceived, bytesSent, roundTrips, rowCount, fromMemoryCache, fromDiskCache, fromApplicationCache, cacheId, remoteCorrelationIds, isSharedEnvironment, isInternalOnly);

        scope.LoggedSessionGalvoDor.RegisterCompleted(owner, executionOptions, scope.Manager, sessionIO, scope.DelaySend);

        scope.FireExternalRequestEnded(owner, executionOptions);

        return sessionIO;
    }

    /// <summary>
    /// Registers an I/O that is done already, with its outcome, in the I/O of the session.
    /// </summary>
    /// <returns>The I/O registered.</returns>
    public static LoggedSessionIO RegisterSessionIO(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        LoggedSessionGalvoDor loggedSessionGalvoDor,
        IDataProvider provider,
        IProviderManager manager,
        string action,
        DateTime executionDateUtc,
        double? durationOnClockMs,
        double? durationOnCpuMs,
        double? durationOnIoMs,
        double? durationOnSleepMs,
        bool successful,
        string url,
        string errorMessage,
        string errorMessageCode,
        string partition,
        long? bytesReceived,
        long? bytesSent,
        int? roundTrips,
        long? rowCount,
        object callContext,
        ConcurrentActionsContext concurrentActions,
        object ioObject,
        string cacheId,
        string providerName,
        string callSafeName,
        string dataContainerAlias,
        object parameters,
        string publicQueryParameters,
        bool fromMemoryCache,
        bool fromDiskCache,
        bool fromApplicationCache,
        string remoteCorrelationIds,
        string dataContainerId,
        bool? isSharedEnvironment,
        bool? isInternalOnly,
        SessionIOProtocol protocol)
    {
        if (loggedSessionGalvoDor == null || manager == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgendut021", "The session I/O can not be registered without the I/O of the session and its connection manager.");
        }

        LoggedSessionIO sessionIO = CreateSessionIO(owner, executionOptions, loggedSessionGalvoDor, provider, manager, action, executionDateUtc, durationOnClockMs, durationOnCpuMs, durationOnIoMs, durationOnSleepMs, successful, url, errorMessage, errorMessageCode, partition, bytesReceived, bytesSent, roundTrips, rowCount, concurrentActions?.RecursionLevel ?? 0, callSafeName, providerName, dataContainerId, dataContainerAlias, parameters?.ToString(), publicQueryParameters, sqlExecutionStep?.Id, fromMemoryCache, fromDiskCache, fromApplicationCache, cacheId, remoteCorrelationIds, isSharedEnvironment, isInternalOnly);

        if (!protocol.Equals(default(SessionIOProtocol)))
        {
            sessionIO.SetProtocol(protocol);
        }

        loggedSessionGalvoDor.Register(owner, executionOptions, sqlExecutionStep, manager, sessionIO, null);

        return sessionIO;
    }

    /// <summary>
    /// A new I/O of the session, with what the connection manager knows of the session, its user and its billing.
    /// </summary>
    private static LoggedSessionIO CreateSessionIO(
        GlobalState owner,
        ExecutionOptions executionOptions,
        LoggedSessionGalvoDor loggedSessionGalvoDor,
        IDataProvider provider,
        IProviderManager manager,
        string action,
        DateTime executionDateUtc,
        double? durationOnClockMs,
        double? durationOnCpuMs,
        double? durationOnIoMs,
        double? durationOnSleepMs,
        bool successful,
        string url,
        string errorMessage,
        string errorMessageCode,
        string partition,
        long? bytesReceived,
        long? bytesSent,
        int? roundTrips,
        long? rowCount,
        int recursionLevel,
        string callSafeName,
        string providerName,
        string dataContainerId,
        string dataContainerAlias,
        string parameterListText,
        string publicQueryParameters,
        long? sqlExecutionStepId,
        bool fromMemoryCache,
        bool fromDiskCache,
        bool fromApplicationCache,
        string cacheId,
        string remoteCorrelationIds,
        bool? isSharedEnvironment,
        bool? isInternalOnly)
    {
        LicenseInfo licenseInfo = LicenseUtility.GetLicenseInfo(owner, executionOptions);

        return new LoggedSessionIO(
            owner,
            executionOptions,
            Uuid7Utility.CreateNew(),
            loggedSessionGalvoDor.LastUsedSessionIOId + 1,
            // An I/O of no data container (such as the server's pre-processor) is booked on the default one.
            dataContainerId ?? provider?.DataContainerId ?? DraretroBasicUtility.GetDefaultDataContainerId(owner, executionOptions),
            dataContainerAlias ?? provider?.DataContainerAlias,
            action,
            executionDateUtc,
            durationOnClockMs,
            durationOnCpuMs,
            durationOnIoMs,
            durationOnSleepMs,
            successful,
            url,
            errorMessage,
            errorMessageCode,
            partition,
            bytesReceived,
            bytesSent,
            roundTrips,
            rowCount,
            recursionLevel,
            callSafeName,
            licenseInfo?.LicenseContractCode,
            licenseInfo?.NaturalKey,
            providerName ?? provider?.Name,
            false,
            manager.Draretro,
            IuidBasicUtility.GetIuid(owner, executionOptions, null, manager, manager.Draretro),
            manager.SessionId,
            null,
            manager.GetBillingId(owner, executionOptions),
            manager.GetBillingPoolIdentityId(owner, executionOptions),
            manager.GetBillingReference(owner, executionOptions),
            manager.GetPoolIdentity(owner, executionOptions),
            parameterListText,
            publicQueryParameters,
            provider?.ObjectId,
            null,
            null,
            null,
            null,
            manager.LoggingGuiAction,
            sqlExecutionStepId,
            fromMemoryCache,
            fromDiskCache,
            fromApplicationCache,
            cacheId,
            remoteCorrelationIds,
            null,
            executionOptions.SqlExecutionId,
            isSharedEnvironment,
            isInternalOnly,
            null);
    }
}
