/*
 * Serves GET responses from an encrypted on-disk cache. On a miss it runs the rest of the pipeline
 * once and streams the output both to the client and to numbered encrypted part files. Invoke
 * settles the expiry and cache key, optionally through OnBegin. RespondFromCacheAndCacheRestAnswer
 * then waits on a per-key lock shared by all requests on this instance and reads the JSON metadata
 * through TryRespondFromMetadataFile. It either replays the parts with SendResponseFromCache or
 * regenerates them with AddContents. An XOR checksum of the plain bytes, kept in the metadata, is
 * compared after each replay, and the outcome goes to the response cache service and OnCompleted.
 */
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Web.Core.CentralizedMonitoring;
using Draritix.Web.Core.Translations;

using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Extensions;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Primitives;
using Microsoft.IO;
using Microsoft.Net.Http.Headers;

namespace Draritix.Web.Core.ResponseCache;

/// <summary>
/// Conventional ASP.NET Core middleware, built once per pipeline. Its fields, including the lock
/// dictionary and the memory stream manager, are therefore shared by every concurrent request that
/// passes through it, and any state added here must tolerate parallel access.
/// </summary>
public class DraritixResponseCacheV2Middleware
{
    #region Private members

    private readonly RequestDelegate _next;
    /// <summary>
    /// Supplies the cache directory, the allow-list for analysis overrides and the optional OnBegin
    /// and OnCompleted callbacks that Invoke consults on every request.
    /// </summary>
    private readonly DraritixResponseCacheV2MiddlewareOptions _options;
    /// <summary>
    /// Pools the buffers of the memory streams that AddContents uses to capture a freshly generated
    /// response; one manager serves every request of this instance.
    /// </summary>
    private readonly RecyclableMemoryStreamManager _recyclableMemoryStreamManager;

    /// <summary>
    /// Start value of the XOR checksum, both when AddContents writes parts and when
    /// SendResponseFromCache replays them. Both sides must start from the same seed, or every
    /// replay fails the comparison with the stored value.
    /// </summary>
    private const byte ByteXorChecksumSeed = 90;
    /// <summary>
    /// Container ID mixed with the user folder name in DetermineResponseCacheFileEncryptionKey.
    /// Changing it changes every derived key, so part files written before the change can no longer
    /// be decrypted into the bytes that produced their stored checksum.
    /// </summary>
    private const string MethodResponseCache = "responsecache";
    /// <summary>
    /// Expiry used when there is no OnBegin callback, and also when a callback or header yields 0
    /// seconds.
    /// </summary>
    private const int SecondsInAnHour = 3600;
    /// <summary>
    /// Written into each new metadata file by AddContents.
    /// </summary>
    private const int MetadataVersion = 2;
    /// <summary>
    /// Metadata files with a lower Version are treated as outdated in TryRespondFromMetadataFile,
    /// and their entry is regenerated.
    /// </summary>
    private const int MinimumMetadataVersion = 1;

    /// <summary>
    /// Folder name, and encryption key input, for requests without a pool identity. All such
    /// requests share one cache folder and one key.
    /// </summary>
    private const string UserIdAnonymous = "anonymous";

    /// <summary>
    /// One lock per cache key, created on first use through GetOrAdd. The key does not contain the
    /// user, so requests of different users with the same key wait on the same lock, even though
    /// their files sit in different folders.
    /// </summary>
    private ConcurrentDictionary<string, SemaphoreSlimInstrumented> _cacheKeyElementLocks = new();

    #endregion Private members

    #region Public methods

    /// <summary>
    /// Validates both dependencies at construction, so a misconfigured pipeline fails before any
    /// request arrives. The cache directory itself is only checked in Invoke.
    /// </summary>
    public DraritixResponseCacheV2Middleware(RequestDelegate next,
        DraritixResponseCacheV2MiddlewareOptions options)
    {
        var c = GlobalState.ForMethod(nameof(DraritixResponseCacheV2Middleware));
        ExecutionOptions? executionOptions = null;

        if (next == null)
        {
            throw new DraritixSystemException(c, executionOptions, "itgenire004", "Missing next request delegate.");
        }

        if (options == null)
        {
            throw new DraritixSystemException(c, executionOptions, "itgenire005", "Missing options for next request delegate.");
        }

        _next = next;
        _options = options;

        // A single manager is created here and reused by all requests; AddContents takes a stream
        // from it per miss.
        _recyclableMemoryStreamManager = new RecyclableMemoryStreamManager();

        DraritixTrace.WriteLine(
            c,
            executionOptions,
            $"Configured response cache middle ware with cache folder '{_options.ODataResponseCacheDirectory}'.",
            "itgenire054",
            null, null, null, null,
            LoggingLevel.Debug);
    }

    #endregion Public methods

    #region Private methods

    /// <summary>
    /// Overload for live request and response header collections, used when AddContents builds the
    /// metadata dictionaries.
    /// </summary>
    private static bool ExcludeHeader(GlobalState globalState, ExecutionOptions? executionOptions, KeyValuePair<string, StringValues> header)
    {
        return ExcludeHeader(globalState, executionOptions, header.Key);
    }

    /// <summary>
    /// Overload for the string-array pairs stored in ResponseMetadata.ResponseHeaders, used when
    /// SendResponseFromCache replays them.
    /// </summary>
    private static bool ExcludeHeader(GlobalState globalState, ExecutionOptions? executionOptions, KeyValuePair<string, string[]> header)
    {
        return ExcludeHeader(globalState, executionOptions, header.Key);
    }

    /// <summary>
    /// Returns true for a header that is kept and false for one that is dropped, since every caller
    /// filters with Where. Security-sensitive names are dropped, and so are the listed validators
    /// and caching headers. This middleware writes its own x-cache, Last-Modified, Cache-Control
    /// and ETag on both hit and miss, so these never enter a metadata file.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static bool ExcludeHeader(GlobalState globalState, ExecutionOptions? executionOptions, string key)
    {
        if (HttpHelper.IsHttpHeaderNameSecuritySensitive(globalState, executionOptions, key))
        {
            return false;
        }

        // A switch on strings compares ordinally and case-sensitively. For example, a header
        // arriving as 'cache-control' in lower case does not match 'Cache-Control' and is kept.
        switch (key)
        {
            case "x-cache":
            case "Last-Modified":
            case "Cache-Control":
            case "If-None-Match":
            case "ETag":
            case "If-Modified-Since":
            case "Transfer-Encoding":
                {
                    return false;
                }

            default:
                {
                    return true;
                }
        }
    }

    /// <summary>
    /// Executes the middleware with a specified HTTP context.
    /// </summary>
    /// <param name="httpContext">The HTTP context containing request and response information.</param>
    /// <returns>A task that represents the asynchronous operation.</returns>
    public async Task Invoke(HttpContext httpContext)
    {
        var globalState =
            GlobalState.ForMethod(
                nameof(DraritixResponseCacheV2Middleware) + "." + nameof(Invoke));

        // Execution options carry the pool identity that later picks the cache folder, the lock
        // label and the encryption key.
        var executionOptions =
            AspNetCoreHelper.GetExecutionOptions(
                globalState,
                httpContext);

        var cacheDirectory =
            _options.ODataResponseCacheDirectory;

        // Checked per request rather than in the constructor. An empty directory option makes
        // every request through this middleware fail with itgenire025 before anything else
        // happens.
        if (string.IsNullOrEmpty(cacheDirectory))
        {
            throw new DraritixSystemException(
                globalState,
                executionOptions,
                "itgenire025",
                "Missing cache directory.");
        }

        // Stored as SessionIdCreated in the metadata of entries this request creates; it plays no
        // part in lookups.
        var sessionId =
            Draritix.Basics.Helpers.State.GetSessionId(
                globalState,
                executionOptions);

        var onBegin =
            _options.OnBegin;

        var onCompleted =
            _options.OnCompleted;

        // Null or empty falls back to the 'anonymous' folder further on.
        var owner =
            executionOptions?.PoolIdentityId;

        var centralizedMonitoring =
            httpContext.RequestServices.GetService<IDraritixCentralizedMonitoring>();

        // Optional; it supplies additional properties for new metadata and receives the final
        // ResponseCacheResult when it implements the nested interface checked below.
        var responseCacheService =
            httpContext.RequestServices.GetService<IDraritixResponseCache>();

        // Optionally override the X-Draritix-Cache-Control.
        long? maxAgeOptional = null;
        var usingMaxAgeOverride = false;

        // Only owners on the analysis allow-list may steer expiry with
        // X-Draritix-Analysis-Cache-Control. usingMaxAgeOverride is set even when that header
        // yields no max-age. Example: an allowed owner sending 'max-age=60' there gets 60, and the
        // regular Cache-Control header is not read.
        if (_options.AllowedAnalysisUserIds?.Contains(owner) == true)
        {
            maxAgeOptional = DetermineCacheControlHeader(
                globalState,
                executionOptions,
                httpContext.Request.Headers["X-Draritix-Analysis-Cache-Control"],
                "analysis");

            usingMaxAgeOverride = true;
        }

        // Regular Cache-Control is the fallback for everyone else, and for allowed owners whose
        // analysis header gave nothing usable.
        if (!maxAgeOptional.HasValue)
        {
            maxAgeOptional = DetermineCacheControlHeader(
                globalState,
                executionOptions,
                httpContext.Request.Headers.CacheControl,
                "regular"
            );
        }

        ResponseCacheInfo? responseCacheInfo = null;

        long maxAgeSec;
        string? cacheKey;
        var allowFromCache = true;

        // With OnBegin, the callback receives the header-derived max-age and decides expiry, cache
        // key and whether the cache may be used. usingMaxAgeOverride becomes true, which makes
        // TryRespondFromMetadataFile ignore the stored client-side expiry. Without a callback, the
        // header value only reaches the trace: expiry is a fixed hour and the key is derived from
        // the request.
        if (onBegin is not null)
        {
            DraritixTrace.WriteLine(
                globalState,
                executionOptions,
                $"Evaluate pre-execution settings for response cache use using Cache-Control max-age of {maxAgeOptional:N0} seconds.",
                "itgenire081",
                null, null, null, null,
                LoggingLevel.Debug);

            var responseCacheResult =
                await onBegin(
                    globalState,
                    executionOptions,
                    httpContext,
                    maxAgeOptional,
                    usingMaxAgeOverride);

            responseCacheInfo = responseCacheResult;

            // An ExpirationSec of 0 is later replaced by one hour in
            // RespondFromCacheAndCacheRestAnswer.
            maxAgeSec = responseCacheResult.ExpirationSec;
            usingMaxAgeOverride = true;
            // A null or empty key from the callback is derived from path, query and headers in
            // RespondFromCacheAndCacheRestAnswer.
            cacheKey = responseCacheResult.CacheKey;
            allowFromCache = responseCacheResult.AllowFromCache;

            DraritixTrace.WriteLine(
                globalState,
                executionOptions,
                $"Pre-execution settings for response cache use using Cache-Control max-age of {maxAgeOptional:N0} seconds is expiration time of {maxAgeSec:N0} seconds and allow cache use: {allowFromCache}.",
                "itgenire080",
                null, cacheKey, null, null,
                LoggingLevel.Debug);
        }
        else
        {
            responseCacheInfo = null;
            maxAgeSec = SecondsInAnHour;
            usingMaxAgeOverride = false;
            cacheKey = null;
            allowFromCache = true;

            DraritixTrace.WriteLine(
                globalState,
                executionOptions,
                $"There are NO pre-execution settings for response cache (Cache-Control max-age of {maxAgeOptional:N0} seconds); allow use with default expiration time of {maxAgeSec:N0} seconds.",
                "itgenire079",
                null, cacheKey, null, null,
                LoggingLevel.Debug);
        }

        // Both branches only record a translated monitoring phase and a trace; the decision itself
        // is acted on further down, where allowFromCache picks the path.
        if (allowFromCache)
        {
            var message =
                StringifyFormat.FormatSafe(
                    await TranslationsHelper
                              .GetTranslationUsingTranslatorService(
                                  globalState,
                                  executionOptions,
                                  httpContext,
                                  "fenladex_web_ire029_user_message_par1"),
                    maxAgeSec);

            DraritixTrace.WriteLine(
                globalState,
                executionOptions,
                $"Request may be answered from response cache when the cached response is no older than {maxAgeSec:N0} seconds.",
                "itgenire055",
                null, null, maxAgeSec * 1000, null,
                LoggingLevel.Debug);

            centralizedMonitoring?.AddMonitoredRequestPhase(
                globalState,
                executionOptions,
                "itgenire029",
                httpContext,
                "ResponseCache",
                message);
        }
        else
        {
            var message =
                await TranslationsHelper
                      .GetTranslationUsingTranslatorService(
                          globalState,
                          executionOptions,
                          httpContext,
                          "fenladex_web_ire071_user_message");

            DraritixTrace.WriteLine(
                globalState,
                executionOptions,
                "Request may not be answered from response cache.",
                "itgenire072",
                null, null, null, null,
                LoggingLevel.Debug);

            centralizedMonitoring?.AddMonitoredRequestPhase(
                globalState,
                executionOptions,
                "itgenire071",
                httpContext,
                "ResponseCache",
                message);
        }

        // Captured once and reused for freshness checks, expiry, Last-Modified and the ETag, so
        // all of them refer to the same instant.
        var requestReceivedUtc = DateTime.UtcNow;
        long numberOfBytesFromCache = 0L;

        bool answeredFromCache;
        bool addedToCache;
        ResponseMetadata? metadata;

        // With the cache disabled, the pipeline runs directly: no lock, no files, no headers from
        // this middleware. The result then reports zero bytes from cache and no metadata.
        if (!allowFromCache)
        {
            answeredFromCache = false;
            addedToCache = false;
            metadata = null;

            await _next(httpContext);
        }
        else
        {
            (answeredFromCache, addedToCache, metadata, numberOfBytesFromCache) =
                await RespondFromCacheAndCacheRestAnswer(
                          globalState,
                          executionOptions,
                          httpContext,
                          centralizedMonitoring,
                          responseCacheService,
                          sessionId,
                          cacheKey,
                          maxAgeSec,
                          usingMaxAgeOverride,
                          requestReceivedUtc,
                          owner,
                          cacheDirectory);
        }

        // metadata is the one read from disk, not the one AddContents writes. On a hit these are
        // the served entry's properties; on an expired refresh they are the previous entry's; with
        // no readable file they are null.
        var responseCacheResponseInfo =
            new ResponseCacheResult(
                cacheKey,
                answeredFromCache,
                addedToCache,
                numberOfBytesFromCache,
                requestReceivedUtc,
                metadata?.AdditionalProperties != null
                    ? new ReadOnlyDictionary<string, string>(metadata.AdditionalProperties)
                    : null,
                responseCacheInfo);

        // SetResult is reached only when the registered service also implements
        // DraritixResponseCacheMiddleware.IDraritixResponseCache; any other implementation is
        // skipped.
        if (responseCacheService is DraritixResponseCacheMiddleware.IDraritixResponseCache cacheImplementation)
        {
            cacheImplementation.SetResult(responseCacheResponseInfo);
        }

        // Runs after the response was forwarded, replayed or regenerated; its monitoring phase is
        // recorded only when the callback exists.
        if (onCompleted is not null)
        {
            await onCompleted(
                globalState,
                executionOptions,
                httpContext,
                responseCacheResponseInfo);

            var message2 =
                await TranslationsHelper
                      .GetTranslationUsingTranslatorService(
                          globalState,
                          executionOptions,
                          httpContext,
                          "fenladex_web_ire052_user_message");

            DraritixTrace.WriteLine(
                globalState,
                executionOptions,
                "Completed response cache extension method.",
                "itgenire069",
                null, null, null, null,
                LoggingLevel.Debug);

            centralizedMonitoring?.AddMonitoredRequestPhase(
                globalState,
                executionOptions,
                "itgenire052",
                httpContext,
                "ResponseCache",
                message2);
        }
    }

    /// <summary>
    /// Does the cached path for one request: derive the key, serialize work per key, then answer
    /// from disk, regenerate, or just forward. The lock is held while the metadata is read and, on
    /// a miss, while the new answer is generated and written. Concurrent requests for the same key
    /// therefore wait and then find the fresh entry instead of generating it again. releasedLock
    /// makes sure the lock is released exactly once across branches, catch and finally.
    /// </summary>
    private async Task<(bool AnsweredFromCache, bool AddedToCache, ResponseMetadata? Metadata, long NumberOfBytesFromCache)> RespondFromCacheAndCacheRestAnswer(
                    GlobalState owner,
                    ExecutionOptions? executionOptions,
                    HttpContext httpContext,
                    IDraritixCentralizedMonitoring? centralizedMonitoring,
                    IDraritixResponseCache? responseCacheService,
                    string? sessionId,
                    string? cacheKey,
                    long maxAgeSec,
                    bool usingMaxAgeOverride,
                    DateTime requestReceivedUtc,
                    string? owningUserId,
                    string? cacheDirectory)
    {
        // Counts decrypted bytes replayed to the client; it stays 0 on a miss, a 304 or a non-GET
        // request.
        long numberOfBytesFromCache = 0L;

        // Path separators and '$' become '_' so the path can feed a file name. Example:
        // '/odata/$metadata' becomes '_odata__metadata'.
        var requestPath =
            httpContext.Request.Path
                       .ToString()
                       .Replace('/', '_')
                       .Replace('$', '_');

        // Includes the leading '?' when present; DetermineCacheKey strips it.
        var queryString =
            httpContext.Request.QueryString.ToString();

        // A key supplied by OnBegin is used as given; only an empty one is derived here.
        if (string.IsNullOrEmpty(cacheKey))
        {
            cacheKey =
                DetermineCacheKey(
                    owner,
                    executionOptions,
                    httpContext,
                    requestPath,
                    queryString);
        }

        // 0 means no decision and becomes one hour; negative values pass through unchanged.
        if (maxAgeSec == 0)
        {
            maxAgeSec = SecondsInAnHour;
        }

        // GetOrAdd may call the factory more than once under contention, but only one semaphore is
        // stored per key and returned to every caller. The factory only traces and builds the lock
        // with counts 1 and 1. The label carries the user ID even though the dictionary is keyed
        // by the cache key.
        var responseCacheLock =
            _cacheKeyElementLocks
                .GetOrAdd(
                    cacheKey,
                    (key) =>
                    {
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            "Register new lock for response cache key element.",
                            "itgenire108",
                            null, cacheKey, null, null,
                            LoggingLevel.Debug,
                            null, null, null, null, null, null,
                            queryString);

                        return new SemaphoreSlimInstrumented(
                            owner,
                            executionOptions,
                            null,
                            "User",
                            1,
                            1,
                            $"UserResponseCache.{owningUserId}",
                            "itgenire106");
                    }
                );

        #region Lock on cache key

        string message =
            await TranslationsHelper
                      .GetTranslationUsingTranslatorService(
                          owner,
                          executionOptions,
                          httpContext,
                          "fenladex_web_ire049_user_message");

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Wait for lock on response cache key element.",
            "itgenire056",
            null, cacheKey, null, null,
            LoggingLevel.Debug,
            null, null, null, null, null, null,
            queryString);

        centralizedMonitoring?.AddMonitoredRequestPhase(
            owner,
            executionOptions,
            "itgenire049",
            httpContext,
            "ResponseCache",
            message);

        // The same token bounds the lock wait, the metadata read, the replay and the writes of a
        // regenerated answer.
        var cancellationToken =
            AspNetCoreHelper.GetDefaultCancellationToken(
                owner,
                executionOptions,
                httpContext);

        // Waits until no other request works on this key. If the wait is cancelled, the method
        // leaves here, before the try below, so no Release is attempted for a lock that was never
        // taken.
        await
            responseCacheLock.WaitAsync(
                owner,
                executionOptions,
                cancellationToken,
                "itgenire097",
                httpContext.TraceIdentifier
            );

        // From here on, every path must release the lock exactly once. The flag records whether a
        // branch has already done so.
        var releasedLock = false;

        message =
            await TranslationsHelper
                  .GetTranslationUsingTranslatorService(
                      owner,
                      executionOptions,
                      httpContext,
                      "fenladex_web_ire030_user_message");

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Acquired lock on response cache key element.",
            "itgenire057",
            null, cacheKey, null, null,
            LoggingLevel.Debug);

        centralizedMonitoring?.AddMonitoredRequestPhase(
            owner,
            executionOptions,
            "itgenire030",
            httpContext,
            "ResponseCache",
            message);

        #endregion Lock on cache key

        string cacheKeyForFileName;

        // Keys longer than a file name may be are replaced by their checksum before being turned
        // into a file name, so no key is cut short and long keys still map to short names.
        const int maximumFileNameLength = 100;

        // Example: a 140-character key is replaced by its checksum, while a 60-character key is
        // used as is. Either result is then normalized with '_' as replacement and 100 as the
        // maximum length.
        if (cacheKey.Length > maximumFileNameLength)
        {
            cacheKeyForFileName =
                Encryption.DetermineChecksum(
                    owner,
                    executionOptions,
                    cacheKey);
        }
        else
        {
            cacheKeyForFileName = cacheKey;
        }

        // The base name of this entry: the metadata file is '<name>.metadata', and each new set of
        // part files starts with '<name>-<guid>-'.
        var fileNameReplacements =
            FileBasicUtility.GetNormalizedFileName(
                owner,
                executionOptions,
                cacheKeyForFileName,
                maximumFileNameLength,
                false,
                "_",
                true,
                "",
                true,
                "");

        #region Locate ready cache file

        string? metadataFilePath = null;
        var answeredFromCache = false;
        var addedToCache = false;
        // Stays null unless TryRespondFromMetadataFile returns the metadata of a hit, an outdated
        // entry or an expired entry.
        ResponseMetadata? metadata = null;

        try
        {
            try
            {
                string userFolder;
                string cacheDirectoryForUser;

                // The cache is partitioned by pool identity. Requests without one share the
                // 'anonymous' folder and, through the same name, one encryption key.
                if (!string.IsNullOrEmpty(owningUserId))
                {
                    userFolder = owningUserId;
                    cacheDirectoryForUser = Path.Combine(cacheDirectory, owningUserId);
                }
                else
                {
                    userFolder = UserIdAnonymous;
                    cacheDirectoryForUser = Path.Combine(cacheDirectory, UserIdAnonymous);
                }

                // Directory.CreateDirectory also creates missing parents, so a brand-new cache
                // directory needs no setup.
                if (!Directory.Exists(cacheDirectoryForUser))
                {
                    Directory.CreateDirectory(
                        cacheDirectoryForUser);
                }

                // The metadata path is determined before any lookup, so the catch below can attach
                // it to an exception that occurs later.
                metadataFilePath =
                    DetermineMetadataFileName(
                        owner,
                        executionOptions,
                        httpContext,
                        cacheDirectoryForUser,
                        fileNameReplacements);

                string? dataFilePrefix;

                (answeredFromCache, addedToCache, dataFilePrefix, metadata) =
                    await TryRespondFromMetadataFile(
                              owner,
                              executionOptions,
                              httpContext,
                              centralizedMonitoring,
                              metadataFilePath,
                              fileNameReplacements,
                              cacheKey,
                              cacheDirectoryForUser,
                              usingMaxAgeOverride,
                              requestPath,
                              queryString,
                              requestReceivedUtc,
                              maxAgeSec,
                              cancellationToken);

                // Checked after the metadata read, so a cancelled request neither replays nor
                // regenerates.
                cancellationToken.ThrowIfCancellationRequested();

                // Derived from the folder name rather than the raw identity, so every anonymous
                // request uses the same key. It is computed here for both the hit and the miss
                // path.
                var responseCacheFileEncryptionKey =
                    DetermineResponseCacheFileEncryptionKey(
                        owner,
                        executionOptions,
                        userFolder,
                        MethodResponseCache);

                // On a hit the lock is released first and the parts are replayed afterwards. A
                // later regeneration writes under a new prefix and then rewrites only the
                // metadata, so the part files being read stay in place.
                if (answeredFromCache && metadata is not null)
                {
                    if (!releasedLock)
                    {
                        responseCacheLock.Release(
                            owner,
                            executionOptions,
                            "itgenire098",
                            httpContext.TraceIdentifier);

                        releasedLock = true;
                    }

                    numberOfBytesFromCache +=
                        await SendResponseFromCache(
                                owner,
                                executionOptions,
                                httpContext,
                                metadata,
                                centralizedMonitoring,
                                cancellationToken,
                                requestReceivedUtc,
                                cacheDirectoryForUser,
                                dataFilePrefix,
                                responseCacheFileEncryptionKey,
                                requestPath,
                                queryString,
                                true);
                }
                else if (addedToCache)
                {
                    try
                    {
                        await AddContents(
                                owner,
                                executionOptions,
                                httpContext,
                                centralizedMonitoring,
                                cancellationToken,
                                requestReceivedUtc,
                                cacheDirectoryForUser,
                                dataFilePrefix,
                                responseCacheFileEncryptionKey,
                                requestPath,
                                queryString,
                                userFolder,
                                maxAgeSec,
                                cacheKey,
                                responseCacheService,
                                sessionId,
                                metadataFilePath,
                                responseCacheLock);
                    }
                    finally
                    {
                        //
                        //  Adding contents releases the lock itself.
                        //
                        releasedLock = true;
                    }
                }
                else
                {
                    // Not a GET: nothing is read or written, so the lock is released before the
                    // pipeline runs and other requests on the key proceed.
                    if (!releasedLock)
                    {
                        responseCacheLock.Release(
                            owner,
                            executionOptions,
                            "itgenire099",
                            null);

                        releasedLock = true;
                    }

                    message =
                        await TranslationsHelper
                              .GetTranslationUsingTranslatorService(
                                  owner,
                                  executionOptions,
                                  httpContext,
                                  "fenladex_web_ire043_user_message");

                    centralizedMonitoring?.AddMonitoredRequestPhase(
                        owner,
                        executionOptions,
                        "itgenire043",
                        httpContext,
                        "ResponseCache",
                        message);

                    await _next(httpContext);
                }
            }
            catch (Exception e)
            {
                // Classifies the failure for monitoring only. Codes in
                // ExceptionsForAbondentCancellation, the two codes tested next, and everything
                // else each record a different phase. The exception is rethrown in every case.
                var messageCode =
                    e.GetMessageCode(
                        owner,
                        executionOptions,
                        "itgenire115");

                string errorMessage;
                string errorCode;

                if (ExceptionsForAbondentCancellation.Contains(messageCode))
                {
                    errorMessage =
                        await TranslationsHelper.GetTranslationUsingTranslatorService(
                            owner,
                            executionOptions,
                            httpContext,
                            "fenladex_web_ire117_cancellations_user_message");

                    errorCode = "itgenire117";
                }
                else if (messageCode == "itgenclr150" || messageCode == "itgenpmr001")
                {
                    errorMessage =
                        await TranslationsHelper.GetTranslationUsingTranslatorService(
                            owner,
                            executionOptions,
                            httpContext,
                            "fenladex_web_ire116_cancellations_message");

                    errorCode = "itgenire116";
                }
                else
                {
                    errorMessage =
                        await TranslationsHelper.GetTranslationUsingTranslatorService(
                            owner,
                            executionOptions,
                            httpContext,
                            "fenladex_web_ire118_msg");

                    errorCode = "itgenire118";
                }

                // Logged as a warning, because the exception continues up the pipeline and is
                // reported there.
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Exception when processing request for response cache key element: {e}",
                    "itgenire107",
                    null, cacheKey, null, null,
                    LoggingLevel.Warning);

                centralizedMonitoring?.AddMonitoredRequestPhase(
                    owner,
                    executionOptions,
                    errorCode,
                    httpContext,
                    "ResponseCache",
                    errorMessage,
                    e.GetAllMessages(
                        owner,
                        executionOptions,
                        false,
                        null,
                        true,
                        true,
                        true,
                        true));

                // metadataFilePath is still null if the failure happened before the path was
                // determined, for example while creating the user folder.
                e.Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-response-cache-metadata-file-name", metadataFilePath, false);

                throw;
            }
        }
        finally
        {
            // Covers failures before any branch released the lock, such as an exception from
            // TryRespondFromMetadataFile or from deriving the encryption key.
            if (!releasedLock)
            {
                responseCacheLock.Release(
                    owner,
                    executionOptions,
                    "itgenire100",
                    httpContext.TraceIdentifier);

                releasedLock = true;
            }

            // The release phase is recorded on every exit, including after AddContents released
            // the lock itself.
            message =
                await TranslationsHelper
                      .GetTranslationUsingTranslatorService(
                          owner,
                          executionOptions,
                          httpContext,
                          "fenladex_web_ire068_user_message");

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Released lock on response cache element.",
                "itgenire068",
                null, cacheKey, null, null,
                LoggingLevel.Debug);

            centralizedMonitoring?.AddMonitoredRequestPhase(
                owner,
                executionOptions,
                "itgenire044",
                httpContext,
                "ResponseCache",
                message);
        }

        #endregion Locate ready cache file

        return (answeredFromCache, addedToCache, metadata, numberOfBytesFromCache);
    }

    /// <summary>
    /// Builds the key from up to six segments joined by '-': rewritten request path (or NONE),
    /// query without '?', Accept, Accept-Encoding, Prefer and OData-MaxVersion. logOnDemandPrefix
    /// receives the path, and acceptEncodingHash holds the query. A segment up to 36 characters is
    /// used verbatim, and a longer one becomes its checksum. Example: path '_api_items', query
    /// '?top=5' and Accept 'application/json' give '_api_items-top=5-application/json'.
    /// </summary>
    private string? DetermineCacheKey(
        GlobalState owner,
        ExecutionOptions? executionOptions,
        HttpContext httpContext,
        string logOnDemandPrefix,
        string queryString
        )
    {
        string acceptHash;

        if (string.IsNullOrEmpty(logOnDemandPrefix))
        {
            acceptHash = null;
        }
        else
        {
            // Example of the 36-character rule: a 20-character path stays readable in the key,
            // while a 50-character path is replaced by its checksum, so keys stay short while
            // distinct values still give distinct segments.
            acceptHash =
                logOnDemandPrefix.Length <= 36
                    ? logOnDemandPrefix
                    : Encryption.DetermineChecksum(owner, executionOptions, logOnDemandPrefix);
        }

        string acceptEncodingHash;

        if (string.IsNullOrEmpty(queryString))
        {
            acceptEncodingHash = null;
        }
        else
        {
            // QueryString.ToString includes the leading '?', which is removed so it does not reach
            // the key.
            queryString =
                queryString.Substring(1);

            acceptEncodingHash =
                queryString.Length <= 36
                    ? queryString
                    : Encryption.DetermineChecksum(owner, executionOptions, queryString);
        }

        // Different Accept values select different cached bodies, so a JSON request never receives
        // a cached answer produced for another format.
        var acceptFormatsJoined =
            GetAcceptHeaderFormats(
                owner,
                executionOptions,
                httpContext.Request);

        string acceptFormatsHash;

        if (string.IsNullOrEmpty(acceptFormatsJoined))
        {
            acceptFormatsHash = null;
        }
        else
        {
            acceptFormatsHash =
                acceptFormatsJoined.Length <= 36
                    ? acceptFormatsJoined
                    : Encryption.DetermineChecksum(owner, executionOptions, acceptFormatsJoined);
        }

        // Accept-Encoding is part of the key, so differently encoded bodies are stored as separate
        // entries.
        var acceptEncodingsJoined =
            GetAcceptEncodingHeaderFormats(
                owner,
                executionOptions,
                httpContext.Request);

        string acceptEncodingsHash;

        if (string.IsNullOrEmpty(acceptEncodingsJoined))
        {
            acceptEncodingsHash = null;
        }
        else
        {
            acceptEncodingsHash =
                acceptEncodingsJoined.Length <= 36
                    ? acceptEncodingsJoined
                    : Encryption.DetermineChecksum(owner, executionOptions, acceptEncodingsJoined);
        }

        // Prefer and OData-MaxVersion can change an OData answer, so they become segments too.
        var preferJoined =
            ReadPreferHeader(
                owner,
                executionOptions,
                httpContext.Request);

        string preferHash;

        if (string.IsNullOrEmpty(preferJoined))
        {
            preferHash = null;
        }
        else
        {
            preferHash =
                preferJoined.Length <= 36
                    ? preferJoined
                    : Encryption.DetermineChecksum(owner, executionOptions, preferJoined);
        }

        var odataMaxVersionJoined =
            ReadODataMaxVersionHeader(
                owner,
                executionOptions,
                httpContext.Request);

        string odataMaxVersionHash;

        if (string.IsNullOrEmpty(odataMaxVersionJoined))
        {
            odataMaxVersionHash = null;
        }
        else
        {
            odataMaxVersionHash =
                odataMaxVersionJoined.Length <= 36
                    ? odataMaxVersionJoined
                    : Encryption.DetermineChecksum(owner, executionOptions, odataMaxVersionJoined);
        }

        var stringBuilder =
            new StringBuilder(128);

        // The first segment is present even when the path is empty, as NONE, so the key starts
        // with a segment in every case. The other segments are skipped when empty, without a
        // placeholder.
        if (string.IsNullOrEmpty(acceptHash))
        {
            stringBuilder.Append("NONE");
        }
        else
        {
            stringBuilder.Append(acceptHash);
        }

        if (!string.IsNullOrEmpty(acceptEncodingHash))
        {
            stringBuilder.Append('-');
            stringBuilder.Append(acceptEncodingHash);
        }

        if (!string.IsNullOrEmpty(acceptFormatsHash))
        {
            stringBuilder.Append('-');
            stringBuilder.Append(acceptFormatsHash);
        }

        if (!string.IsNullOrEmpty(acceptEncodingsHash))
        {
            stringBuilder.Append('-');
            stringBuilder.Append(acceptEncodingsHash);
        }

        if (!string.IsNullOrEmpty(preferHash))
        {
            stringBuilder.Append('-');
            stringBuilder.Append(preferHash);
        }

        if (!string.IsNullOrEmpty(odataMaxVersionHash))
        {
            stringBuilder.Append('-');
            stringBuilder.Append(odataMaxVersionHash);
        }

        var result =
            stringBuilder.ToString();

        return result;
    }

    /// <summary>
    /// Determines the maximum age in seconds requested by the cache control header values.
    /// </summary>
    private long? DetermineCacheControlHeader(
        GlobalState owner,
        ExecutionOptions? executionOptions,
        StringValues cacheControlHeaders,
        string headerKind)
    {
        // Every value is parsed. Entries marked public are skipped, and the last non-public one
        // carrying a max-age wins. Example: 'private, max-age=600' followed by 'max-age=30' gives
        // 30; 'public, max-age=600' alone gives null, and so does 'no-cache'.
        long? result;

        // A missing header compares equal to StringValues.Empty and yields null without any
        // parsing.
        if (cacheControlHeaders == StringValues.Empty)
        {
            result = null;
        }
        else
        {
            result = null;

            foreach (var cacheControlHeader in ((IEnumerable<string>)cacheControlHeaders).WhereNotNullOrEmpty())
            {
                if (CacheControlHeaderValue.TryParse(cacheControlHeader, out var cacheControl))
                {
                    if (cacheControl.Public)
                    {
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            "Cache-control entry (" + headerKind + ") is public, so ignore.",
                            "itgenire082",
                            null, cacheControlHeader, null, null,
                            LoggingLevel.Debug);
                    }
                    else if (cacheControl.MaxAge.HasValue)
                    {
                        // A later value overwrites an earlier one, so with several headers only
                        // the last usable max-age counts.
                        result = (long)cacheControl.MaxAge.Value.TotalSeconds;

                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"Cache control header ({headerKind}) requires maximum age of {result:N0} seconds.",
                            "itgenire076",
                            null, cacheControlHeader, null, null,
                            LoggingLevel.Debug);
                    }
                }
                else
                {
                    // Unparsable values are only traced; they neither fail the request nor reset
                    // an earlier result.
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Unparsable cache control header '{cacheControlHeader}' ({headerKind}).",
                        "itgenire077",
                        null, null, null, null,
                        LoggingLevel.Warning);
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Joins the non-empty header values sorted, separated by a comma.
    /// </summary>
    private string? JoinHeaderValuesSorted(
        GlobalState owner,
        ExecutionOptions? executionOptions,
        StringValues headerValues)
    {
        // Empty values are dropped, and the rest are sorted with the default string comparer
        // before joining. Example: 'b', '' and 'a' become 'a,b', so the same set of values gives
        // the same text in any order.
        if (headerValues == StringValues.Empty)
        {
            return null;
        }

        var result =
            StringifyFormat.JoinNull(
                ",",
                ((IEnumerable<string>)headerValues)
                    .Where(value => !string.IsNullOrEmpty(value))
                    .OrderBy(value => value));

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Rewrote '{headerValues}' to '{result}'.",
            "itgenire070",
            null, null, null, null,
            LoggingLevel.Debug);

        return result;
    }

    /// <summary>
    /// Determines whether the request can be answered with HTTP 304 - Not Modified.
    /// </summary>
    private bool CanRespondNotModified(
        GlobalState owner,
        ExecutionOptions? executionOptions,
        HttpContext httpContext,
        ResponseMetadata metadata)
    {
        // Validators are checked in order: ETag first, If-Modified-Since as fallback. A single
        // If-None-Match value equal to the stored ETag answers 304. Otherwise a single parsable
        // If-Modified-Since no earlier than a second before the entry's creation also does.
        bool result;

        if (!string.IsNullOrEmpty(metadata.ETagValue))
        {
            if (httpContext.Request.Headers.TryGetValue("If-None-Match", out var ifNoneMatchValues))
            {
                // Several If-None-Match header lines never match. A list such as '"a", "b"' on one
                // line arrives as a single value and is compared whole, so it does not match
                // either, and neither does '*'.
                if (ifNoneMatchValues.Count == 1)
                {
                    var ifNoneMatch = ifNoneMatchValues[0];

                    if (!string.IsNullOrEmpty(ifNoneMatch))
                    {
                        string ifNoneMatchETag;

                        // Surrounding quotes are stripped because the ETag is sent quoted and
                        // stored bare. A weak validator such as 'W/"x"' does not start with a
                        // quote, keeps its prefix and therefore never matches.
                        if (ifNoneMatch.StartsWith('"') && ifNoneMatch.EndsWith('"'))
                        {
                            ifNoneMatchETag = ifNoneMatch.Substring(1, ifNoneMatch.Length - 2);
                        }
                        else
                        {
                            ifNoneMatchETag = ifNoneMatch;
                        }

                        result = ifNoneMatchETag == metadata.ETagValue;

                        if (result)
                        {
                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                "Can respond with HTTP 304 since the ETag and If-None-Match both have the value '" + metadata.ETagValue + "'.",
                                "itgenire060",
                                null, null, null, null,
                                LoggingLevel.Debug);
                        }
                        else
                        {
                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                $"Can not respond with HTTP 304 since the ETag '{metadata.ETagValue}' does not match the If-None-Match '{ifNoneMatchETag}'.",
                                "itgenire061",
                                null, null, null, null,
                                LoggingLevel.Debug);
                        }
                    }
                    else
                    {
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            "Can not respond with HTTP 304 since there is no non-null If-None-Match header value in the request for the ETag in the metadata.",
                            "itgenire062",
                            null, null, null, null,
                            LoggingLevel.Debug);

                        result = false;
                    }
                }
                else
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        "Can not respond with HTTP 304 since there is more than one If-None-Match header value in the request for the ETag in the metadata.",
                        "itgenire063",
                        null, null, null, null,
                        LoggingLevel.Debug);

                    result = false;
                }
            }
            else
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "Can not respond with HTTP 304 since there is no If-None-Match header value in the request for the ETag in the metadata.",
                    "itgenire064",
                    null, null, null, null,
                    LoggingLevel.Debug);

                result = false;
            }
        }
        else
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Can not respond with HTTP 304 since there is no ETag value in the metadata.",
                "itgenire065",
                null, null, null, null,
                LoggingLevel.Debug);

            result = false;
        }

        // The date fallback is only tried when the ETag gave no match, so a mismatching ETag can
        // still be overruled by a recent If-Modified-Since.
        if (!result)
        {
            if (httpContext.Request.Headers.TryGetValue("If-Modified-Since", out var ifModifiedSinceValues)
                && ifModifiedSinceValues.Count == 1)
            {
                var ifModifiedSinceText = ifModifiedSinceValues[0];
                DateTime ifModifiedSince = default;

                if (!string.IsNullOrEmpty(ifModifiedSinceText)
                    && HttpHelper.TryParseRfc850DateTime(ifModifiedSinceText, ref ifModifiedSince))
                {
                    // One second of slack covers the whole-second precision of the Last-Modified
                    // text. Example: entry created at 10:00:00.400, client sends 10:00:00;
                    // 10:00:01 >= 10:00:00.400, so the answer is 304. A date two seconds earlier
                    // fails.
                    result = ifModifiedSince.AddSeconds(1) >= metadata.DateCreatedUtc;
                }
                else
                {
                    result = false;
                }
            }
            else
            {
                result = false;
            }
        }

        return result;
    }

    /// <summary>
    /// Attempts to respond from the metadata file with caching logic.
    /// </summary>
    private async Task<(bool AnsweredFromCache, bool AddedToCache, string? DataFilePrefix, ResponseMetadata? Metadata)> TryRespondFromMetadataFile(
        GlobalState owner,
        ExecutionOptions? executionOptions,
        HttpContext httpContext,
        IDraritixCentralizedMonitoring? centralizedMonitoring,
        string metadataFilePath,
        string fileNameReplacements,
        string cacheKey,
        string cacheDirectoryForUser,
        bool usingMaxAgeOverride,
        string requestPath,
        string queryString,
        DateTime requestReceivedUtc,
        long maxAgeSec,
        CancellationToken cancellationToken)
    {
        // Returns answered, continue-to-cache, data file prefix and metadata. Every GET returns
        // true in the second slot, so the caller regenerates unless the first is also true. A miss
        // gets a new prefix from DetermineResponseCacheLockObjectPrefix, while a hit returns the
        // stored prefix. Metadata comes back for hits, outdated entries and expired entries, and
        // as null otherwise.
        string message;

        if (HttpMethods.IsGet(httpContext.Request.Method))
        {
            // A missing metadata file is an ordinary first-time miss; the entry is built from
            // scratch.
            if (FileBasicUtility.CheckFileExists(owner, executionOptions, metadataFilePath))
            {
                message =
                    StringifyFormat.FormatSafe(
                        await TranslationsHelper
                              .GetTranslationUsingTranslatorService(
                                  owner,
                                  executionOptions,
                                  httpContext,
                                  "fenladex_web_ire031_user_message_par2"),
                        fileNameReplacements,
                        cacheKey);

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Found metadata '{fileNameReplacements}' for cache key '{cacheKey}' in persistent storage.",
                    "itgenire058",
                    null, cacheKey, null, null,
                    LoggingLevel.Debug);

                centralizedMonitoring?.AddMonitoredRequestPhase(
                    owner,
                    executionOptions,
                    "itgenire031",
                    httpContext,
                    "ResponseCache",
                    message);

                ResponseMetadata? metadata;

                // A corrupt, half-written or otherwise unreadable metadata file is treated like a
                // missing one: the error is traced as a warning and the entry is regenerated.
                try
                {
                    using (var fileStream = File.OpenRead(metadataFilePath))
                    {
                        metadata = await JsonSerializer.DeserializeAsync<ResponseMetadata>(
                            fileStream,
                            AspNetCoreHelper.GetDefaultJsonSerializerOptions(
                                owner,
                                executionOptions),
                            cancellationToken);
                    }
                }
                catch (Exception e)
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Ignoring exception reading JSON metadata file '{metadataFilePath}'. Exception: {e}",
                        "itgenire019",
                        null, requestPath, null, null,
                        LoggingLevel.Warning,
                        null, null, null, null, null, null,
                        queryString);

                    metadata = null;
                }

                // Also reached when the file holds the JSON literal null, since DeserializeAsync
                // then returns null without throwing.
                if (metadata is null)
                {
                    message =
                        await TranslationsHelper
                              .GetTranslationUsingTranslatorService(
                                  owner,
                                  executionOptions,
                                  httpContext,
                                  "fenladex_web_ire038_user_message");

                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        "Metadata could not be retrieved from persistent storage.",
                        "itgenire008",
                        null, cacheKey, null, null,
                        LoggingLevel.Debug);

                    centralizedMonitoring?.AddMonitoredRequestPhase(
                        owner,
                        executionOptions,
                        "itgenire038",
                        httpContext,
                        "ResponseCache",
                        message);

                    // Metadata is returned as null here, so Invoke reports no additional
                    // properties for this request.
                    return (false, true, DetermineResponseCacheLockObjectPrefix(owner, executionOptions, httpContext, fileNameReplacements), null);
                }

                // Version 0, which is also the value when the JSON lacks a Version field, falls
                // below the minimum of 1 and forces regeneration.
                if (metadata.Version < MinimumMetadataVersion)
                {
                    message =
                        await TranslationsHelper
                              .GetTranslationUsingTranslatorService(
                                  owner,
                                  executionOptions,
                                  httpContext,
                                  "fenladex_web_ire032_user_message");

                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        "Metadata version outdated.",
                        "itgenire009",
                        null, cacheKey, null, null,
                        LoggingLevel.Debug);

                    centralizedMonitoring?.AddMonitoredRequestPhase(
                        owner,
                        executionOptions,
                        "itgenire032",
                        httpContext,
                        "ResponseCache",
                        message);

                    return (false, true, DetermineResponseCacheLockObjectPrefix(owner, executionOptions, httpContext, fileNameReplacements), metadata);
                }

                // Client-side freshness compares the stored expiry with the request time, and
                // server-side freshness compares the entry's age with this request's max-age.
                // Example: maxAgeSec 600, request at 12:10:00, entry created 12:01:00 and expiring
                // 12:05:00. Server-side holds, since 12:01:00 >= 12:00:00, but client-side fails,
                // so only a request using the override is served.
                var mayBeCachedClientSide = metadata.DateExpiryUtc > requestReceivedUtc;
                var mayBeCachedServerSide = metadata.DateCreatedUtc >= requestReceivedUtc.AddSeconds(-1 * maxAgeSec);

                // Check if this request should be answered from cache or executed new.
                var mayBeCachedAccrodingToExpiry = usingMaxAgeOverride
                    ? mayBeCachedServerSide
                    : mayBeCachedClientSide && mayBeCachedServerSide;

                if (mayBeCachedAccrodingToExpiry)
                {
                    // A valid entry must name the prefix of its part files; without one the data
                    // cannot be located and the entry is rebuilt.
                    if (!string.IsNullOrEmpty(metadata.DataFilePrefix))
                    {
                        var dataFilePrefix =
                            metadata.DataFilePrefix;

                        if (!string.IsNullOrEmpty(dataFilePrefix))
                        {
                            //
                            //  Try the first part.
                            //
                            var dataFileNameFirstPart =
                                DetermineResponseCacheFileName(
                                    owner,
                                    executionOptions,
                                    httpContext,
                                    cacheDirectoryForUser,
                                    dataFilePrefix,
                                    0);

                            // Only part 0 is probed here. A present first part is enough to count
                            // as a hit, and later parts are discovered while replaying.
                            if (FileBasicUtility.CheckFileExists(
                                    owner,
                                    executionOptions,
                                    dataFileNameFirstPart))
                            {
                                message =
                                    await TranslationsHelper
                                          .GetTranslationUsingTranslatorService(
                                              owner,
                                              executionOptions,
                                              httpContext,
                                              "fenladex_web_ire034_user_message");

                                centralizedMonitoring?.AddMonitoredRequestPhase(
                                    owner,
                                    executionOptions,
                                    "itgenire034",
                                    httpContext,
                                    "ResponseCache",
                                    message);

                                //
                                //  First part is there, so we may use the cache to answer.
                                //
                                DraritixTrace.WriteLine(
                                    owner,
                                    executionOptions,
                                    "HTTP response cache data file exists and is not expired: " +
                                    dataFileNameFirstPart,
                                    "itgenire022",
                                    null, cacheKey, null, null,
                                    LoggingLevel.Debug);

                                // The stored prefix is returned, not a new one, because
                                // SendResponseFromCache must read the existing part files.
                                return (true, true, dataFilePrefix, metadata);
                            }
                            else
                            {
                                message =
                                    await TranslationsHelper
                                          .GetTranslationUsingTranslatorService(
                                              owner,
                                              executionOptions,
                                              httpContext,
                                              "fenladex_web_ire033_user_message");

                                centralizedMonitoring?.AddMonitoredRequestPhase(
                                    owner,
                                    executionOptions,
                                    "itgenire033",
                                    httpContext,
                                    "ResponseCache",
                                    message);

                                DraritixTrace.WriteLine(
                                    owner,
                                    executionOptions,
                                    "HTTP response cache data file is not expired, but no longer exists: " +
                                    dataFileNameFirstPart +
                                    ".",
                                    "itgenire021",
                                    null, cacheKey, null, null,
                                    LoggingLevel.Debug);

                                // Part 0 is gone although the metadata is fresh; a new prefix is
                                // returned so the entry is regenerated under new file names.
                                return (false, true, DetermineResponseCacheLockObjectPrefix(owner, executionOptions, httpContext, fileNameReplacements), null);
                            }
                        }
                        else
                        {
                            //
                            //  Data file prefix exists, but is empty. Strange.
                            //

                            message =
                                await TranslationsHelper
                                      .GetTranslationUsingTranslatorService(
                                          owner,
                                          executionOptions,
                                          httpContext,
                                          "fenladex_web_ire035_user_message");

                            centralizedMonitoring?.AddMonitoredRequestPhase(
                                owner,
                                executionOptions,
                                "itgenire035",
                                httpContext,
                                "ResponseCache",
                                message);

                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                "HTTP response cache metadata file doesn't have a data file prefix.",
                                "itgenire027",
                                null, cacheKey, null, null,
                                LoggingLevel.Debug);

                            return (false, true, DetermineResponseCacheLockObjectPrefix(owner, executionOptions, httpContext, fileNameReplacements), null);
                        }
                    }
                    else
                    {
                        //
                        //  DataFilePrefix hasn't been set.
                        //

                        message =
                            await TranslationsHelper
                                  .GetTranslationUsingTranslatorService(
                                      owner,
                                      executionOptions,
                                      httpContext,
                                      "fenladex_web_ire090_user_message");

                        centralizedMonitoring?.AddMonitoredRequestPhase(
                            owner,
                            executionOptions,
                            "itgenire090",
                            httpContext,
                            "ResponseCache",
                            message);

                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            "HTTP response cache meta data is invalid.",
                            "itgenire091",
                            null, cacheKey, null, null,
                            LoggingLevel.Debug);

                        //
                        //  Like if the file didn't exist.
                        //
                        return (false, true, DetermineResponseCacheLockObjectPrefix(owner, executionOptions, httpContext, fileNameReplacements), null);
                    }
                }
                else
                {
                    // Expired entries return their metadata so Invoke can still report the
                    // previous entry's additional properties.
                    message =
                        await TranslationsHelper
                              .GetTranslationUsingTranslatorService(
                                  owner,
                                  executionOptions,
                                  httpContext,
                                  "fenladex_web_ire047_user_message");

                    centralizedMonitoring?.AddMonitoredRequestPhase(
                        owner,
                        executionOptions,
                        "itgenire047",
                        httpContext,
                        "ResponseCache",
                        message);

                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        "HTTP response cache data file has expired.",
                        "itgenire020",
                        null, cacheKey, null, null,
                        LoggingLevel.Debug);

                    return (false, true, DetermineResponseCacheLockObjectPrefix(owner, executionOptions, httpContext, fileNameReplacements), metadata);
                }
            }
            else
            {
                message =
                    await TranslationsHelper
                          .GetTranslationUsingTranslatorService(
                              owner,
                              executionOptions,
                              httpContext,
                              "fenladex_web_ire036_user_message");

                centralizedMonitoring?.AddMonitoredRequestPhase(
                    owner,
                    executionOptions,
                    "itgenire036",
                    httpContext,
                    "ResponseCache",
                    message);

                //
                //  Meta data file not there.
                //
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "HTTP response cache meta data file does not exist: " + fileNameReplacements,
                    "itgenire013",
                    null, cacheKey, null, null,
                    LoggingLevel.Debug);

                return (false, true, DetermineResponseCacheLockObjectPrefix(owner, executionOptions, httpContext, fileNameReplacements), null);
            }
        }
        else
        {
            // Methods other than GET are neither answered from nor added to the cache; the second
            // value false makes the caller forward the request.
            message =
                StringifyFormat.FormatSafe(
                    await TranslationsHelper
                          .GetTranslationUsingTranslatorService(
                              owner,
                              executionOptions,
                              httpContext,
                              "fenladex_web_ire048_user_message_par1"),
                    httpContext.Request.Method);

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Method '" +
                httpContext.Request.Method +
                "' is not supported with HTTP response cache.",
                "itgenire014",
                null, null, null, null,
                LoggingLevel.Debug);

            centralizedMonitoring?.AddMonitoredRequestPhase(
                owner,
                executionOptions,
                "itgenire048",
                httpContext,
                "ResponseCache",
                message);

            // Do not cache further.
            return (false, false, DetermineResponseCacheLockObjectPrefix(owner, executionOptions, httpContext, fileNameReplacements), null);
        }
    }

    /// <summary>
    /// Sends the response from the cache files and returns the number of bytes sent.
    /// </summary>
    private async Task<long> SendResponseFromCache(
        GlobalState owner,
        ExecutionOptions? executionOptions,
        HttpContext httpContext,
        ResponseMetadata metadata,
        IDraritixCentralizedMonitoring? centralizedMonitoring,
        CancellationToken cancellationToken,
        DateTime requestReceivedUtc,
        string cacheDirectoryForUser,
        string dataFilePrefix,
        byte[] responseCacheFileEncryptionKey,
        string requestPath,
        string queryString,
        bool setResponseHeaders)
    {
        // Sets status and headers from the metadata, then streams each decrypted part to the body
        // and compares the running XOR with the stored checksum. Returns the number of plain bytes
        // written, which is 0 for a 304. With setResponseHeaders false, only the status and body
        // are affected.
        var numberOfBytesSent = 0L;

        var message =
            await TranslationsHelper
                  .GetTranslationUsingTranslatorService(
                      owner,
                      executionOptions,
                      httpContext,
                      "fenladex_web_ire037_user_message");

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Send answer from HTTP response cache.",
            "itgenire059",
            null, null, null, null,
            LoggingLevel.Debug);

        centralizedMonitoring?.AddMonitoredRequestPhase(
            owner,
            executionOptions,
            "itgenire037",
            httpContext,
            "ResponseCache",
            message);

        var notModified =
            CanRespondNotModified(
                owner,
                executionOptions,
                httpContext,
                metadata);

        if (notModified)
        {
            // A status code can only be set before the first byte of the response is sent. If
            // earlier middleware already started the response, a 304 is impossible and this throws
            // instead.
            if (httpContext.Response.HasStarted)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenire026",
                    "Can not set status code to 304 - Not Modified since the response has already started.");
            }

            httpContext.Response.StatusCode =
                StatusCodes.Status304NotModified;
        }

        // Checked before touching headers or disk, so a request cancelled during the lookup ends
        // without a partial replay.
        cancellationToken.ThrowIfCancellationRequested();

        if (setResponseHeaders)
        {
            if (metadata.ResponseHeaders is not null)
            {
                // Stored response headers are replayed first, so the caching headers set next
                // overwrite any that match. ExcludeHeader filters again in case a file holds
                // headers that are now excluded.
                foreach (var header in
                         metadata
                             .ResponseHeaders
                             .Where(
                                 (header) =>
                                     ExcludeHeader(owner, executionOptions, header)))
                {
                    httpContext.Response.Headers[header.Key] = header.Value;
                }
            }

            var dateExpiry =
                metadata.DateExpiryUtc;

            // Remaining lifetime in whole seconds, clamped at 0. Example: expiry 12:10:00 and
            // request at 12:07:30 give max-age=150. An entry served past its expiry under the
            // override gets max-age=0, and stale-while-revalidate gets the same value.
            var maxAgePeriod =
                Math.Max(
                    0,
                    (int)((dateExpiry -
                           requestReceivedUtc)
                        .TotalSeconds));

            httpContext.Response.Headers["Last-Modified"] =
                HttpHelper.ConvertToRfc850DateTime(metadata.DateCreatedUtc);

            httpContext.Response.Headers["Cache-Control"] =
                $"private,immutable,max-age={maxAgePeriod},stale-while-revalidate={maxAgePeriod}";

            // The stored ETag is bare, so quotes are added here; CanRespondNotModified strips them
            // again from the client's If-None-Match.
            if (!string.IsNullOrEmpty(metadata.ETagValue))
            {
                httpContext.Response.Headers["ETag"] =
                    $"\"{metadata.ETagValue}\"";
            }

            Tracing.TraceResponse.Apply(httpContext);

            // x-cache tells the client whether its local copy was confirmed (304) or the full body
            // is about to follow.
            if (notModified)
            {
                httpContext.Response.Headers["x-cache"] =
                    "Hit from Draritix Response Cache (local cache up to date)";
            }
            else
            {
                httpContext.Response.Headers["x-cache"] =
                    "Hit from Draritix Response Cache";
            }
        }

        // A 304 carries headers but no body, so the part files are not read and no checksum is
        // compared.
        if (notModified)
        {
            return numberOfBytesSent;
        }

        #region Read from disk

        var part = 0;
        var numberOfFilesRead = 0;
        var totalNumberOfBytesRead = 0L;
        // XOR chain starting from the seed. Example: seed 90 with bytes 1 and 2 gives 90^1 = 91,
        // then 91^2 = 89. The order of the bytes does not change the result, but changing any
        // single byte does.
        byte byteXorChecksum = ByteXorChecksumSeed;

        try
        {
            // Parts are probed by number: 0, 1, 2 and so on, through the same naming method
            // AddContents used when writing them.
            var cacheFileName =
                DetermineResponseCacheFileName(
                    owner,
                    executionOptions,
                    httpContext,
                    cacheDirectoryForUser,
                    dataFilePrefix,
                    part);

            //
            //  A file may be deleted out of scope. The parts found so far are still delivered;
            //  the checksum reveals an incomplete answer.
            //
            while (FileBasicUtility.CheckFileExists(owner, executionOptions, cacheFileName))
            {
                // Checked before each part, so a cancelled request stops between parts rather than
                // reading every remaining file.
                cancellationToken.ThrowIfCancellationRequested();

                var totalNumberOfBytesReadForThisPart = 0L;

                try
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Read response cache data file #{part:N0}: {cacheFileName}",
                        "itgenire083",
                        null, null, null, null,
                        LoggingLevel.Debug);

                    // Each part is read whole into memory; its size is the chunk size AddContents
                    // received when writing it.
                    var contents =
                        await File.ReadAllBytesAsync(
                            cacheFileName,
                            cancellationToken);

                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Done reading response cache data file #{part:N0}: {cacheFileName}",
                        "itgenire084",
                        null, null, null, null,
                        LoggingLevel.Debug);

                    // These counts are of encrypted file bytes, while numberOfBytesSent counts
                    // decrypted bytes. An empty file adds 0 here, is skipped below and is not
                    // counted in numberOfFilesRead.
                    totalNumberOfBytesReadForThisPart += contents.Length;
                    totalNumberOfBytesRead += contents.Length;

                    if (contents.Length != 0)
                    {
                        // Reverses the AesTuple.Encode and EncryptAesBytesLongMessage steps of
                        // AddContents, using the same per-folder key.
                        var tuple = AesTuple.DecodeInPlace(
                            owner,
                            executionOptions,
                            contents,
                            "response cache middleware");

                        var decrypted =
                            StrongAsymmetricKey.DecryptAesLongMessageToSegment(
                                owner,
                                executionOptions,
                                tuple,
                                responseCacheFileEncryptionKey,
                                null,
                                null).ToArray();

                        if (decrypted is not null)
                        {
                            // The checksum covers plain bytes, exactly as on the write side, so it
                            // does not depend on how the parts were encrypted.
                            foreach (var t in decrypted)
                            {
                                byteXorChecksum ^= t;
                            }

                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                $"Write response cache data file #{part:N0} to HTTP response.",
                                "itgenire085",
                                null, null, null, null,
                                LoggingLevel.Debug);

                            // Each part reaches the client as soon as it is decrypted. If a later
                            // part fails, or the checksum differs, the earlier parts have already
                            // been sent when the exception is raised.
                            await httpContext
                                .Response
                                .Body
                                .WriteAsync(decrypted, cancellationToken);

                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                $"Done writing response cache data file #{part:N0} to HTTP response.",
                                "itgenire086",
                                null, null, null, null,
                                LoggingLevel.Debug);

                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                $"Output {decrypted.Length:N0} bytes to HTTP response from '{cacheFileName}'.",
                                "itgenire015",
                                null, requestPath, null, null,
                                LoggingLevel.Debug,
                                null, null, null, null, null, null,
                                queryString);

                            numberOfBytesSent +=
                                decrypted.Length;
                        }
                        else
                        {
                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                "Output no bytes to HTTP response from '" +
                                cacheFileName + "'.",
                                "itgenire028",
                                null, requestPath, null, null,
                                LoggingLevel.Debug,
                                null, null, null, null, null, null,
                                queryString);
                        }

                        numberOfFilesRead++;
                    }
                }
                catch (Exception e)
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Error {e} on loading '{cacheFileName}' for part {part:N0}.",
                        "itgenire073",
                        null, requestPath, null, null,
                        LoggingLevel.Error,
                        null, null, null, null, null, null,
                        queryString);

                    e.Data.AddOrKeepUntyped(
                        owner,
                        executionOptions,
                        "draritix-response-cache-read-file-name", cacheFileName, false);

                    e.Data.AddOrKeepUntyped(
                        owner,
                        executionOptions,
                        "draritix-response-cache-bytes-read-file", totalNumberOfBytesReadForThisPart, false);

                    e.Data.AddOrKeepUntyped(
                        owner,
                        executionOptions,
                        "draritix-response-cache-part-counter", part, false);

                    e.Data.AddOrKeepUntyped(
                        owner,
                        executionOptions,
                        "draritix-response-cache-request-path", requestPath, false);

                    e.Data.AddOrKeepUntyped(
                        owner,
                        executionOptions,
                        "draritix-response-cache-query-string", queryString, false);

                    throw;
                }

                // The loop ends at the first number without a file, so a gap hides all later parts
                // from the replay.
                part++;

                cacheFileName =
                    DetermineResponseCacheFileName(
                        owner,
                        executionOptions,
                        httpContext,
                        cacheDirectoryForUser,
                        dataFilePrefix,
                        part);
            }

            // A part missing from the end, or altered content, shows up here as a different XOR
            // value.
            if (byteXorChecksum != metadata.ByteXorChecksum)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenire023",
                    "Invalid data returned from response cache.");
            }

            // Reports encrypted bytes read and the number of non-empty parts for monitoring; the
            // return value counts decrypted bytes instead.
            var messageByteCount =
                StringifyFormat.FormatSafe(
                    await TranslationsHelper
                          .GetTranslationUsingTranslatorService(
                              owner,
                              executionOptions,
                              httpContext,
                              "fenladex_web_ire039_user_message_par2"),
                    totalNumberOfBytesRead,
                    numberOfFilesRead);

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                messageByteCount,
                "itgenire016",
                null, null, null, null,
                LoggingLevel.Debug);

            centralizedMonitoring?.AddMonitoredRequestPhase(
                owner,
                executionOptions,
                "itgenire039",
                httpContext,
                "ResponseCache",
                messageByteCount);
        }
        catch (Exception e)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Error {e} on loading response cache data for part {part:N0}.",
                "itgenire074",
                null, requestPath, null, null,
                LoggingLevel.Error,
                null, null, null, null, null, null,
                queryString);

            e.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-response-cache-file-count", part, false);

            e.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-response-cache-bytes-read-total", totalNumberOfBytesRead, false);

            e.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-response-cache-request-path", requestPath, false);

            e.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-response-cache-query-string", queryString, false);

            throw;
        }

        #endregion Read from disk

        return numberOfBytesSent;
    }

    /// <summary>
    /// Executes the next delegate to generate new contents, sends them to the client and writes them to the cache.
    /// </summary>
    private async Task AddContents(
        GlobalState owner,
        ExecutionOptions? executionOptions,
        HttpContext httpContext,
        IDraritixCentralizedMonitoring? centralizedMonitoring,
        CancellationToken cancellationToken,
        DateTime requestReceivedUtc,
        string cacheDirectoryForUser,
        string dataFilePrefix,
        byte[] responseCacheFileEncryptionKey,
        string requestPath,
        string queryString,
        string userFolder,
        long maxAgeSec,
        string cacheKey,
        IDraritixResponseCache? responseCacheService,
        string? sessionId,
        string metadataFilePath,
        SemaphoreSlimInstrumented responseCacheLock)
    {
        // Runs the pipeline with the response body replaced by a chunking stream over an in-memory
        // buffer. Each chunk is copied and queued for a background task that forwards it to the
        // real body. While caching is on, it is also encrypted into part file number index.
        // Afterwards, a 200 response gets metadata, the lock is released, and only then is
        // forwarding awaited. The caller's lock is owned from entry and released once on every
        // path.
        var lockReleased = false;

        try
        {
            var message =
                await TranslationsHelper
                      .GetTranslationUsingTranslatorService(
                          owner,
                          executionOptions,
                          httpContext,
                          "fenladex_web_ire053_user_message");

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Update response cache contents.",
                "itgenire066",
                null, cacheKey, null, null,
                LoggingLevel.Debug);

            centralizedMonitoring?.AddMonitoredRequestPhase(
                owner,
                executionOptions,
                "itgenire053",
                httpContext,
                "ResponseCache",
                message);

            // Turned off by the first failed part write. Later chunks are then only forwarded, and
            // no metadata is written, so the incomplete parts are never referenced.
            var addToCacheOnDisk = true;
            byte byteXorChecksum = ByteXorChecksumSeed;
            // Hands chunks from the pipeline's writes to the background task that sends them to
            // the client, so the producer does not wait on the network.
            var availableChunks = new BlockingCollection<(int Index, byte[] Data)>();
            var numberOfChunks = 0;

            // Example: a request at 12:00:00 with maxAgeSec 3600 expires at 13:00:00 and sends
            // max-age=3600. A negative maxAgeSec clamps max-age to 0, while the stored expiry lies
            // in the past.
            var dateExpiryUtc =
                requestReceivedUtc.AddSeconds(maxAgeSec);

            var maxAgePeriod =
                Math.Max(
                    0,
                    (int)((dateExpiryUtc - requestReceivedUtc)
                        .TotalSeconds));

            // The ETag combines the request time, formatted with the pattern shown, and the cache
            // key. It changes with the request time, so a regenerated entry normally stops
            // matching an older If-None-Match.
            var etag =
                $"{requestReceivedUtc:yyyymmddHHmmssff}-{cacheKey}";

            // Set before the pipeline writes anything, so they go out with the first chunk.
            // ExcludeHeader keeps all four out of the stored metadata.
            httpContext.Response.Headers["x-cache"] =
                "Miss from Draritix Response Cache";

            httpContext.Response.Headers["Last-Modified"] =
                HttpHelper.ConvertToRfc850DateTime(requestReceivedUtc);

            httpContext.Response.Headers["Cache-Control"] =
                $"private,immutable,max-age={maxAgePeriod},stale-while-revalidate={maxAgePeriod}";

            httpContext.Response.Headers["ETag"] =
                $"\"{etag}\"";

            Tracing.TraceResponse.Apply(httpContext);

            //
            //  Pessimistic estimation of report size.
            //
            const int initialStreamSizeInBytes = 10 * 1024 * 1024;

            // The recyclable stream only backs the ChunkedStream; the using declaration disposes
            // it when AddContents returns.
            using var stream =
                _recyclableMemoryStreamManager.GetStream(
                    httpContext.TraceIdentifier,
                    initialStreamSizeInBytes);

            // Kept for two reasons: the background task writes the client's bytes to it, and the
            // finally puts it back as the response body.
            var originalBodyStream =
                httpContext.Response.Body;

            try
            {
                //
                //  Forward the chunks to the original response stream.
                //
                var backgroundTask =
                    Task.Run(
                        async () =>
                        {
                            var numberOfChunksWritten = 0;
                            var numberOfSleepsSinceLastChunk = 0;
                            var numberOfSleeps = 0;
                            long durationInSleeps = 0;
                            long numberOfBytesWritten = 0;

                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                "Start writing chunks to response cache.",
                                "itgenire109",
                                null, null, null, null,
                                LoggingLevel.Debug);

                            while (!availableChunks.IsCompleted)
                            {
                                if (availableChunks.TryTake(out var chunk))
                                {
                                    DraritixTrace.WriteLine(
                                        owner,
                                        executionOptions,
                                        $"Write chunk {chunk.Index:N0} with size {chunk.Data.Length:N0} bytes to response cache.",
                                        "itgenire110",
                                        null, null, null, null,
                                        LoggingLevel.Debug);

                                    numberOfSleepsSinceLastChunk =
                                        0;

                                    // Index must equal the number of chunks written so far.
                                    // Example: after chunks 0 and 1, the next must be 2.
                                    if (chunk.Index != numberOfChunksWritten)
                                    {
                                        throw new DraritixSystemException(
                                            owner,
                                            executionOptions,
                                            "itgenire092",
                                            $"Unexpected part number. Got {chunk.Index:N0}, expecting {numberOfChunksWritten:N0}.");
                                    }

                                    numberOfBytesWritten += chunk.Data.Length;

                                    await originalBodyStream.WriteAsync(chunk.Data, cancellationToken);

                                    numberOfChunksWritten++;
                                }
                                else
                                {
                                    // Delay returns the time actually slept, which is summed for
                                    // the final trace together with the number of sleeps.
                                    var durationMs =
                                        await Draritix.Data.ThreadUtility.Delay(
                                            owner,
                                            executionOptions,
                                            null,
                                            50L,
                                            cancellationToken,
                                            "itgenire096",
                                            "await take chunk to write response to output",
                                            null,
                                            null,
                                            numberOfSleepsSinceLastChunk,
                                            null);

                                    numberOfSleepsSinceLastChunk++;
                                    numberOfSleeps++;
                                    durationInSleeps += (long)durationMs;
                                }
                            }

                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                $"Done writing {numberOfChunksWritten:N0} chunks with a total size of {numberOfBytesWritten:N0} bytes to response cache. Slept {numberOfSleeps:N0} times for {durationInSleeps:N0} ms in total.",
                                "itgenire111",
                                null, null, null, null,
                                LoggingLevel.Debug);
                        });

                try
                {
                    using var chunkedStream =
                        new ChunkedStream(
                            owner,
                            executionOptions,
                            stream,
                            (index, chunk, offset, count) =>
                            {
                                // Copies only the valid slice into a new array, so the queued
                                // chunk and the part file each hold their own bytes, independent
                                // of the buffer passed to the callback.
                                var chunk2 =
                                    chunk
                                        .Skip(offset)
                                        .Take(count)
                                        .ToArray();

                                // Queued before the disk write, so the client receives the chunk
                                // even if writing its part file fails.
                                availableChunks.Add((index, chunk2));

                                // Add to cache on disk.
                                if (addToCacheOnDisk)
                                {
                                    var partFileName =
                                        DetermineResponseCacheFileName(
                                            owner,
                                            executionOptions,
                                            httpContext,
                                            cacheDirectoryForUser,
                                            dataFilePrefix,
                                            index);

                                    DraritixTrace.WriteLine(
                                        owner,
                                        executionOptions,
                                        $"Read {count:N0} bytes from in-place response stream (part {index:N0}). Writing it to the original response stream and to '{partFileName}'.",
                                        "itgenire067",
                                        null, cacheKey, null, null,
                                        LoggingLevel.Debug);

                                    try
                                    {
                                        // Checksum over plain bytes in chunk order, mirroring the
                                        // replay loop in SendResponseFromCache.
                                        foreach (var t in chunk2)
                                        {
                                            byteXorChecksum ^= t;
                                        }

                                        // Same derivation as the key passed to
                                        // SendResponseFromCache, so the folder name alone decides
                                        // which key encrypts and decrypts.
                                        var key =
                                            DetermineResponseCacheFileEncryptionKey(
                                                owner,
                                                executionOptions,
                                                userFolder,
                                                MethodResponseCache);

                                        var tuple =
                                            StrongAsymmetricKey.EncryptAesBytesLongMessage(
                                                owner,
                                                executionOptions,
                                                chunk2,
                                                key);

                                        var encoded =
                                            AesTuple.Encode(
                                                owner,
                                                executionOptions,
                                                tuple);

                                        // The part number in the file name is the chunk index,
                                        // matching the sequence 0, 1, 2 and so on that the replay
                                        // loop probes.
                                        FileBasicUtility.WriteAllBytesToFile(
                                            owner,
                                            executionOptions,
                                            partFileName,
                                            encoded,
                                            false,
                                            false,
                                            3,
                                            250,
                                            100,
                                            null,
                                            null);

                                        // Counts parts successfully written to disk; the total is
                                        // stored as NumberOfChunks.
                                        numberOfChunks++;
                                    }
                                    catch (Exception e)
                                    {
                                        DraritixTrace.WriteLine(
                                            owner,
                                            executionOptions,
                                            $"Error {e} on writing response cache data for file '{partFileName}'.",
                                            "itgenire075",
                                            null, requestPath, null, null,
                                            LoggingLevel.Error,
                                            null, null, null, null, null, null,
                                            queryString);

                                        addToCacheOnDisk = false;

                                        e.Data.AddOrKeepUntyped(
                                            owner,
                                            executionOptions,
                                            "draritix-response-cache-write-file", partFileName, false);

                                        e.Data.AddOrKeepUntyped(
                                            owner,
                                            executionOptions,
                                            "draritix-response-cache-request-path", requestPath, false);

                                        e.Data.AddOrKeepUntyped(
                                            owner,
                                            executionOptions,
                                            "draritix-response-cache-query-string", queryString, false);

                                        throw;
                                    }
                                }
                            });

                    // From here on, everything the pipeline writes passes through the chunking
                    // stream. The finally further down restores the real body even on failure.
                    httpContext.Response.Body = chunkedStream;

                    await ExecuteNext(
                        owner,
                        executionOptions,
                        httpContext,
                        centralizedMonitoring,
                        cacheKey,
                        requestPath,
                        queryString);
                }
                finally
                {
                    // Completing in a finally lets the background loop end even when the pipeline
                    // throws. Without it, IsCompleted would never become true and the task would
                    // keep polling.
                    availableChunks.CompleteAdding();

                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        "Done adding chunks to collection to be written to disk.",
                        "itgenire112",
                        null, null, null, null,
                        LoggingLevel.Debug);
                }

                Dictionary<string, string>? additionalProperties;

                // Read after the pipeline has run, so properties gathered by the service during
                // the request are stored in the new entry.
                if (responseCacheService != null)
                {
                    additionalProperties =
                        responseCacheService
                            .GetAdditionalProperties(owner, executionOptions)
                            .ToDictionarySafe(owner, executionOptions, _property => _property.Key, _property => _property.Value);
                }
                else
                {
                    additionalProperties = null;
                }

                // Request and response headers are stored after ExcludeHeader filtering. Response
                // headers are read after the pipeline, so they include whatever it set.
                // DataFilePrefix and ByteXorChecksum tie this metadata to the part files just
                // written.
                var metadata =
                    new ResponseMetadata()
                    {
                        Version = MetadataVersion,
                        RequestUri = httpContext.Request.GetDisplayUrl(),
                        RequestHeaders =
                            httpContext.Request.Headers
                                .Where(header => ExcludeHeader(owner, executionOptions, header))
                                .ToDictionarySafe(
                                    owner,
                                    executionOptions,
                                    header => header.Key,
                                    header => header.Value.ToArray()),
                        ResponseHeaders =
                            httpContext.Response.Headers
                                .Where(header => ExcludeHeader(owner, executionOptions, header))
                                .ToDictionarySafe(
                                    owner,
                                    executionOptions,
                                    header => header.Key,
                                    header => header.Value.ToArray()),
                        DateCreatedUtc = requestReceivedUtc,
                        DateExpiryUtc = dateExpiryUtc,
                        SessionIdCreated = sessionId,
                        OsUserFullName = DeviceInfoUtility.UserLogonCodeWithDomain,
                        MachineFullName = DeviceInfoUtility.MachineNameFull,
                        ApplicationUserId = userFolder,
                        ApplicationUserIpV6AddressExternal = AspNetCoreHelper.GetRemoteIpV6Address(owner, executionOptions, null, httpContext, null),
                        ApplicationUserIpV6PortExternal = AspNetCoreHelper.GetRemoteIpV6Port(owner, executionOptions, null, httpContext),
                        DataFilePrefix = dataFilePrefix,
                        ByteXorChecksum = byteXorChecksum,
                        ETagValue = etag,
                        AdditionalProperties = additionalProperties,
                        NumberOfChunks = numberOfChunks
                    };

                // Only successful responses become entries. For other status codes, or after a
                // write failure, part files may exist, but no metadata names their prefix, so no
                // lookup ever reaches them.
                if (addToCacheOnDisk && httpContext.Response.StatusCode == StatusCodes.Status200OK)
                {
                    message =
                        StringifyFormat.FormatSafe(
                            await TranslationsHelper
                                  .GetTranslationUsingTranslatorService(
                                      owner,
                                      executionOptions,
                                      httpContext,
                                      "fenladex_web_ire051_user_message_par1"),
                            cacheKey);

                    centralizedMonitoring?.AddMonitoredRequestPhase(
                        owner,
                        executionOptions,
                        "itgenire051",
                        httpContext,
                        "ResponseCache",
                        message);

                    // Write metadata to disk.
                    using (var fileStream = File.Create(metadataFilePath))
                    {
                        await JsonSerializer.SerializeAsync(
                            fileStream,
                            metadata,
                            AspNetCoreHelper.GetDefaultJsonSerializerOptions(
                                owner,
                                executionOptions),
                            cancellationToken);
                    }

                    message =
                        await TranslationsHelper
                              .GetTranslationUsingTranslatorService(
                                  owner,
                                  executionOptions,
                                  httpContext,
                                  "fenladex_web_ire040_user_message");

                    centralizedMonitoring?.AddMonitoredRequestPhase(
                        owner,
                        executionOptions,
                        "itgenire040",
                        httpContext,
                        "ResponseCache",
                        message);
                }
                else
                {
                    message =
                        await TranslationsHelper
                              .GetTranslationUsingTranslatorService(
                                  owner,
                                  executionOptions,
                                  httpContext,
                                  "fenladex_web_ire041_user_message");

                    centralizedMonitoring?.AddMonitoredRequestPhase(
                        owner,
                        executionOptions,
                        "itgenire041",
                        httpContext,
                        "ResponseCache",
                        message);
                }

                // Released before awaiting the forwarding task. Parts and metadata are complete,
                // so other requests for the key can proceed while this client is still receiving
                // data.
                if (!lockReleased)
                {
                    responseCacheLock.Release(
                        owner,
                        executionOptions,
                        "itgenire101",
                        httpContext.TraceIdentifier);

                    lockReleased = true;
                }

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "Await until writing to response cache is done.",
                    "itgenire113",
                    null, null, null, null,
                    LoggingLevel.Debug);

                // Errors from the forwarding task, such as a chunk out of order or a failed write
                // to the client, surface here after the lock is already released.
                await backgroundTask;

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "Done writing to response cache.",
                    "itgenire114",
                    null, null, null, null,
                    LoggingLevel.Debug);
            }
            finally
            {
                // Restores the real body, so later middleware and the server see the original
                // stream, even when the pipeline or the writer failed.
                httpContext.Response.Body = originalBodyStream;
            }
        }
        finally
        {
            // Covers exceptions thrown before the release above, for example from the pipeline or
            // the metadata write, and reuses the same release code.
            if (!lockReleased)
            {
                responseCacheLock.Release(
                    owner,
                    executionOptions,
                    "itgenire101",
                    httpContext.TraceIdentifier);

                lockReleased = true;
            }
        }
    }

    /// <summary>
    /// Executes the next delegate, reporting progress and failures.
    /// </summary>
    private async Task ExecuteNext(
        GlobalState owner,
        ExecutionOptions? executionOptions,
        HttpContext httpContext,
        IDraritixCentralizedMonitoring? centralizedMonitoring,
        string cacheKey,
        string requestPath,
        string queryString)
    {
        // Wraps the pipeline call with monitoring phases. An exception is logged and rethrown, so
        // AddContents skips writing metadata for a failed request.
        try
        {
            var message =
                await TranslationsHelper
                      .GetTranslationUsingTranslatorService(
                          owner,
                          executionOptions,
                          httpContext,
                          "fenladex_web_ire050_user_message");

            centralizedMonitoring?.AddMonitoredRequestPhase(
                owner,
                executionOptions,
                "itgenire050",
                httpContext,
                "ResponseCache",
                message);

            await _next(httpContext);

            message =
                await TranslationsHelper
                      .GetTranslationUsingTranslatorService(
                          owner,
                          executionOptions,
                          httpContext,
                          "fenladex_web_ire046_user_message");

            centralizedMonitoring?.AddMonitoredRequestPhase(
                owner,
                executionOptions,
                "itgenire046",
                httpContext,
                "ResponseCache",
                message);
        }
        catch (Exception e)
        {
            var message =
                await TranslationsHelper
                      .GetTranslationUsingTranslatorService(
                          owner,
                          executionOptions,
                          httpContext,
                          "fenladex_web_ire045_user_message");

            centralizedMonitoring?.AddMonitoredRequestPhase(
                owner,
                executionOptions,
                "itgenire045",
                httpContext,
                "ResponseCache",
                message);

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Response for cache key '{cacheKey}' had HTTP response with exception. Return response without adding it to the response cache: {e}",
                "itgenire018",
                null, requestPath, null, null,
                LoggingLevel.Error,
                null, null, null, null, null, null,
                queryString);

            throw;
        }
    }

    /// <summary>
    /// Returns the header values joined with commas, or an empty string when the header is absent;
    /// DetermineCacheKey treats an empty string as no segment.
    /// </summary>
    private static string GetAcceptHeaderFormats(GlobalState owner,
        ExecutionOptions? executionOptions, HttpRequest request)
    {
        return
            request.Headers[HeaderNames.Accept].ToString();
    }

    /// <summary>
    /// Same contract as GetAcceptHeaderFormats, applied to Accept-Encoding.
    /// </summary>
    private static string GetAcceptEncodingHeaderFormats(GlobalState owner,
        ExecutionOptions? executionOptions, HttpRequest request)
    {
        return
            request.Headers[HeaderNames.AcceptEncoding].ToString();
    }

    /// <summary>
    /// Same contract, applied to the Prefer header.
    /// </summary>
    private static string ReadPreferHeader(GlobalState owner,
        ExecutionOptions? executionOptions, HttpRequest request)
    {
        return
            request.Headers["Prefer"].ToString();
    }

    /// <summary>
    /// Same contract, applied to the OData-MaxVersion header.
    /// </summary>
    private static string ReadODataMaxVersionHeader(GlobalState owner,
        ExecutionOptions? executionOptions, HttpRequest request)
    {
        return
            request.Headers["OData-MaxVersion"].ToString();
    }

    /// <summary>
    /// Derives the key from the checksum of user folder plus container ID, keeping the first 16
    /// characters. The same inputs always give the same key, so any request for that folder can
    /// read parts written by another. The key is 16 bytes only when those characters are
    /// single-byte in UTF-8.
    /// </summary>
    private byte[] DetermineResponseCacheFileEncryptionKey(
        GlobalState globalState,
        ExecutionOptions? executionOptions,
        string userLogOnCode,
        string containerId)
    {
        if (string.IsNullOrEmpty(containerId))
        {
            throw new DraritixSystemException(globalState, executionOptions, "itgenire006", "Missing data container ID.");
        }

        if (string.IsNullOrEmpty(userLogOnCode))
        {
            throw new DraritixSystemException(globalState, executionOptions, "itgenire007", "Missing user log on code.");
        }

        // Example: folder 'anonymous' with container 'responsecache' hashes the text
        // 'anonymousresponsecache'.
        var checksum =
            Encryption.DetermineChecksum(globalState, executionOptions, userLogOnCode + containerId);

        if (string.IsNullOrEmpty(checksum))
        {
            throw new DraritixSystemException(globalState, executionOptions, "itgenire024", "Signature is null.");
        }

        // 16 bytes for AES.
        checksum =
            checksum.Substring(0, 16);

        var result =
            Encoding.UTF8.GetBytes(checksum);

        return result;
    }

    #region Cache file and lock determination

    /// <summary>
    /// Returns '&lt;directory&gt;/&lt;name&gt;.metadata'. The caller passes the normalized file
    /// name, not the raw cache key, as the cacheKey argument.
    /// </summary>
    private static string DetermineMetadataFileName(
        GlobalState globalState,
        ExecutionOptions? executionOptions,
        HttpContext httpContext,
        string cacheDirectory,
        string cacheKey)
    {
        if (string.IsNullOrEmpty(cacheDirectory))
        {
            throw new DraritixSystemException(
                globalState,
                executionOptions,
                "itgenire008",
                "Missing cache directory.");
        }

        if (string.IsNullOrEmpty(cacheKey))
        {
            throw new DraritixSystemException(
                globalState,
                executionOptions,
                "itgenire009",
                "Missing cache key.");
        }

        var fileName =
            cacheKey + ".metadata";

        return Path.Combine(
            cacheDirectory,
            fileName);
    }

    /// <summary>
    /// Writer and reader both call this, so their names agree. Example: prefix 'key-&lt;guid&gt;-'
    /// and part 3 give 'key-&lt;guid&gt;--3.response' inside the user folder.
    /// </summary>
    private static string DetermineResponseCacheFileName(
        GlobalState globalState,
        ExecutionOptions? executionOptions,
        HttpContext httpContext,
        string cacheDirectory,
        string dataFilePrefix,
        int part)
    {
        if (string.IsNullOrEmpty(cacheDirectory))
        {
            throw new DraritixSystemException(
                globalState,
                executionOptions,
                "itgenire010",
                "Missing cache directory.");
        }

        if (string.IsNullOrEmpty(dataFilePrefix))
        {
            throw new DraritixSystemException(
                globalState,
                executionOptions,
                "itgenire011",
                "Missing data file prefix.");
        }

        var fileName =
            $"{dataFilePrefix}-{part}.response";

        return Path.Combine(
            cacheDirectory,
            fileName);
    }

    /// <summary>
    /// A new GUID on every call makes each regeneration's part files distinct from those of earlier
    /// generations; the trailing '-' separates it from the part number.
    /// </summary>
    private static string DetermineResponseCacheLockObjectPrefix(
        GlobalState globalState,
        ExecutionOptions? executionOptions,
        HttpContext httpContext,
        string containerId)
    {
        if (string.IsNullOrEmpty(containerId))
        {
            throw new DraritixSystemException(
                globalState,
                executionOptions,
                "itgenire012",
                "Missing cache key.");
        }

        return $"{containerId}-{Guid.NewGuid()}-";
    }

    #endregion Cache file and lock determination

    /// <summary>
    /// Message codes that RespondFromCacheAndCacheRestAnswer reports under itgenire117. Membership
    /// only changes the monitoring phase, not whether the exception is rethrown.
    /// </summary>
    private static readonly HashSet<string> ExceptionsForAbondentCancellation =
        new HashSet<string>()
        {
            "itgenboe147",
            "itgenboe161",
            "itgenboe240",
            "itgenboe241",
            "itgenboe242",

            "itgenboe302",
            "itgenboe303",
            "itgenboe304",
            "itgenboe305",
            "itgenboe306",
            "itgenboe307",
            "itgenboe308",
            "itgenboe309",
            "itgenboe310",
            "itgenboe311",
            "itgenboe312",
            "itgenboe313",
            "itgenboe314",
            "itgenboe315",

            "itgenboe363",
            "itgenboe364",
            "itgenboe365",
            "itgenboe366",
            "itgenboe367",
        };

    #endregion Private methods
}
