/*
 * Turns the JSON document returned by the monitoring endpoint into table rows for two sources:
 * sessions and requests. Each method gets cache settings from the execution options, then fetches
 * and deserializes "/monitoring-api" into Models.MonitoringData through the base class helper. It
 * checks that the document and the list it needs are present, and yields one pooled sparse array
 * per list entry. Both methods are iterators, so the fetch, the checks and any exception happen
 * only when the caller starts enumerating. Each new enumeration runs the fetch again, subject to
 * the cache settings.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text.Json;
using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.BridgeOnline
{
    /// <summary>
    ///     Provides access to the Bridge Online SQL monitoring interface using SQL.
    /// </summary>
    public partial class BridgeOnlineProvider : ODataV4ProviderBase
    {
        /// <summary>
        /// Yields one row per session in the monitoring document, with four values per row: id,
        /// start, expiration and key count. Because this is an iterator, calling it does no work
        /// until the result is enumerated.
        /// </summary>
        private IEnumerable<ISparseArray> GetSessionRows(
            GlobalState owner,
            ExecutionOptions executionOptions,
            Draritix.Basics.SqlExecutionStep sqlExecutionStep,
            IProviderManager providerManager,
            SparseArrayPool sparseArrayPool,
            ObjectDefinition objectDefinition,
            QueryObject queryObject,
            ParameterList parameters,
            bool checkedSelect,
            bool isOptimizedCountOnlySelect,
            int limitOnRowCount,
            bool isDynamicSql)
        {
            // Cache behaviour comes from the execution options together with IsPublicDataSource.
            // The same settings apply to the single HTTP fetch below.
            CacheSettings cacheSettings =
                HttpWorkerConfig.GetCacheSettingsFromExecutionOptions(
                    owner,
                    executionOptions,
                    IsPublicDataSource);

            // Retries are allowed when the connection drops, and the execution statistics returned
            // through the out parameter are discarded. The same call with the same arguments
            // appears in GetRequestRows, so both row sources read one shared document shape.
            Models.MonitoringData monitoringData =
                GetAndDeserializeJson<Models.MonitoringData>(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    $"/monitoring-api",
                    objectDefinition: null,
                    queryObject,
                    partitionCode: null,
                    cacheSettings,
                    allowRetryOnConnectionLoss: true,
                    false,
                    parameters,
                    out ExecutionStatistics _,
                    nameof(Models.MonitoringData.Requests));

            // A null result means nothing could be deserialized. This is reported under its own
            // message code, separate from the missing-list case, so the two failures can be told
            // apart.
            if (monitoringData == null)
            {
                throw new DraritixSystemException(owner,
                                          executionOptions,
                                          "itgenbpr030",
                                          $"Missing monitoring data.");
            }

            // The document can deserialize while lacking the sessions list. Without this check the
            // loop below would throw a NullReferenceException instead of a coded system exception.
            if (monitoringData.Sessions == null)
            {
                throw new DraritixSystemException(owner,
                                          executionOptions,
                                          "itgenbpr031",
                                          $"Missing sessions list.");
            }

            foreach (Models.Session session in monitoringData.Sessions)
            {
                // Values are passed by position, so their order here fixes which position each
                // session field takes in the row. An empty sessions list yields no rows and raises
                // no error.
                yield return
                    SparseArray
                        .CreateWithPooling(
                            owner,
                            executionOptions,
                            sparseArrayPool,
                            session.SessionId,
                            session.StartDateUtc,
                            session.ExpirationDateUtc,
                            session.KeyCount);
            }
        }

        /// <summary>
        /// Yields one row per request in the monitoring document, with 41 values per row. It
        /// follows the same fetch-and-check sequence as GetSessionRows but uses the message codes
        /// itgenbpr032 and itgenbpr033, so errors identify which row source failed.
        /// </summary>
        private IEnumerable<ISparseArray> GetRequestRows(
            GlobalState owner,
            ExecutionOptions executionOptions,
            Draritix.Basics.SqlExecutionStep sqlExecutionStep,
            IProviderManager providerManager,
            SparseArrayPool sparseArrayPool,
            ObjectDefinition objectDefinition,
            QueryObject queryObject,
            ParameterList parameters,
            bool checkedSelect,
            bool isOptimizedCountOnlySelect,
            int limitOnRowCount,
            bool isDynamicSql)
        {
            // This is built separately from GetSessionRows, so each enumeration of either source
            // derives its own cache settings from the current execution options.
            CacheSettings cacheSettings =
                HttpWorkerConfig.GetCacheSettingsFromExecutionOptions(
                    owner,
                    executionOptions,
                    IsPublicDataSource);

            Models.MonitoringData monitoringData =
                GetAndDeserializeJson<Models.MonitoringData>(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    "/monitoring-api",
                    objectDefinition: null,
                    queryObject,
                    partitionCode: null,
                    cacheSettings,
                    allowRetryOnConnectionLoss: true,
                    false,
                    parameters,
                    out ExecutionStatistics _,
                    nameof(Models.MonitoringData.Requests));

            if (monitoringData == null)
            {
                throw new DraritixSystemException(owner,
                                          executionOptions,
                                          "itgenbpr032",
                                          $"Missing monitoring data.");
            }

            // The requests list is checked on its own; a document whose sessions list is present
            // but whose requests list is null still fails here.
            if (monitoringData.Requests == null)
            {
                throw new DraritixSystemException(owner,
                                          executionOptions,
                                          "itgenbpr033",
                                          $"Missing requests list.");
            }

            foreach (Models.Request request in monitoringData.Requests)
            {
                // The order of the values is the order of positions in the row, so inserting or
                // moving one shifts every value after it. The fields read through the
                // null-conditional operator become null when AdditionalPublicData is absent, so a
                // request without that block still yields a full-width row instead of throwing.
                yield return
                    SparseArray
                        .CreateWithPooling(
                            owner,
                            executionOptions,
                            sparseArrayPool,

                            request.RequestId,
                            request.SessionId,
                            request.Method,
                            request.IpV6Address,
                            request.LocalIpV6Address,
                            request.ProtocolVersion,
                            request.UserAgent,
                            request.Path,
                            request.RouteTemplate,
                            request.StatusCode,
                            request.UncompressedResponseLengthNetwork,
                            request.CompressedResponseLengthNetwork,
                            request.ResponseLengthNetwork,
                            request.CompressionRatio,
                            request.User,
                            request.UserEmailAddress,
                            request.StartUtc,
                            request.EndUtc,
                            request.DurationOnClockMs,
                            request.DurationOnCpuMs,
                            request.DurationOnIoMs,
                            request.DurationOnSleepMs,
                            request.IsCompleted,
                            request.ExceptionMessageCode,
                            request.Exception,
                            request.AdditionalPublicData?.Referer,
                            request.AdditionalPublicData?.PreferAcceptEncodingKey,
                            request.AdditionalPublicData?.PreferCacheControlKey,
                            request.AdditionalPublicData?.DeviceMemoryGbKey,
                            request.AdditionalPublicData?.PreferAcceptLanguageKey,
                            request.AdditionalPublicData?.SecChUaModelKey,
                            request.AdditionalPublicData?.SecChUaKey,
                            request.AdditionalPublicData?.SecChUaPlatformKey,
                            request.AdditionalPublicData?.IpAddressOwner,
                            request.AdditionalPublicData?.CognitoUserId,
                            request.AdditionalPublicData?.CloudUserUrl,
                            request.AdditionalPublicData?.ThrottleIdenticalRequests,
                            request.AdditionalPublicData?.ThrottleGeneralRequests,
                            request.AdditionalPublicData?.ThrottleInstanceMaxActiveRequests,
                            request.AdditionalPublicData?.FromCache,
                            request.AdditionalPublicData?.ThrottleProcessingTimeMs);
            }
        }
    }
}
