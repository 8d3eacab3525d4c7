using System.Net;
using System.Text;

using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Http;

/// <summary>
/// One request and its answer, the addresses they go to, and keeping answers in the memory and disk caches.
/// </summary>
public static partial class HttpWorker
{
    /// <summary>
    /// The URL on the base URL of the provider; an absolute HTTP or HTTPS URL stays as it is.
    /// </summary>
    public static string MakeUrlAbsolute(string relativeUrl, string apiBaseUrlTrimSlash)
    {
        if (Uri.TryCreate(relativeUrl, UriKind.Absolute, out Uri uri) && (uri.Scheme == Uri.UriSchemeHttps || uri.Scheme == Uri.UriSchemeHttp))
        {
            return relativeUrl;
        }

        if (string.IsNullOrEmpty(relativeUrl))
        {
            return apiBaseUrlTrimSlash;
        }

        return apiBaseUrlTrimSlash + (relativeUrl.StartsWith('/') || relativeUrl.StartsWith('?') ? "" : "/") + relativeUrl;
    }

    /// <summary>
    /// Checks a URL before it is called: an absolute HTTP or HTTPS address of a host, no longer than the worker accepts.
    /// </summary>
    public static void ValidateUrl(GlobalState owner, ExecutionOptions executionOptions, HttpWorkerConfig config, string url)
    {
        if (!Uri.TryCreate(url, UriKind.Absolute, out Uri uri)
            || (uri.Scheme != Uri.UriSchemeHttps && uri.Scheme != Uri.UriSchemeHttp)
            || string.IsNullOrEmpty(uri.Host))
        {
            throw new ValidationException(owner, executionOptions, "itgenhbr270", $"The web address '{HttpHelper.AnonymizeUrl(owner, executionOptions, url, false)}' is not an absolute HTTP or HTTPS address.", "Correct the web address in the settings of the data container.");
        }

        if (url.Length > config.MaxAcceptedUrlLengthDefaulted)
        {
            throw new ValidationException(owner, executionOptions, "itgenhbr271", $"The web address '{HttpHelper.AnonymizeUrl(owner, executionOptions, url)}' is {url.Length:N0} characters long, more than the {config.MaxAcceptedUrlLengthDefaulted:N0} accepted.", "Ask for less data at a time.");
        }
    }

    /// <summary>
    /// Sends the request once and reads the answer as text, in <paramref name="responseEncoding"/> or else in the
    /// character set of the answer. An unsuccessful answer throws when <paramref name="throwExceptionOnNonSuccessfulStatusCode"/>
    /// is set, and is else returned with the error instructions of the provider. Retries are left to the callers.
    /// </summary>
    internal static Task<HttpWorkerResult<string>> ExecuteRequestTextAsync(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IHttpBasedProvider self, string sessionIOAction, IDraritixHttpRequest request, string url, ObjectDefinition objectDefinition, QueryObject queryObject, string partitionCode, string callSafeNameOverrule, string anonymizedPostText, bool allowRetryOnNoConnectionMade, bool allowRetryOnConnectionLoss, ParameterList parameters, Guid nativeCallUid, bool throwExceptionOnNonSuccessfulStatusCode, object requestBody, long timeoutInitialMs, long timeoutMaxOnRetryMs, string resultCacheId, string publicQueryParameters, Encoding responseEncoding)
        => ExecuteRequestAsync(owner, executionOptions, sqlExecutionStep, self, request, url, objectDefinition, queryObject, partitionCode, parameters, throwExceptionOnNonSuccessfulStatusCode, requestBody, resultCacheId,
            (bytes, contentType) => (responseEncoding ?? GetEncoding(contentType)).GetString(bytes));

    /// <summary>
    /// Sends the request once and reads the answer as bytes, as <see cref="ExecuteRequestTextAsync"/> does as text.
    /// </summary>
    internal static Task<HttpWorkerResult<byte[]>> ExecuteRequestBytesAsync(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IHttpBasedProvider self, string sessionIOAction, IDraritixHttpRequest request, string url, ObjectDefinition objectDefinition, QueryObject queryObject, string partitionCode, string callSafeNameOverrule, string anonymizedPostData, bool allowRetryOnNoConnectionMade, bool allowRetryOnConnectionLoss, ParameterList parameters, Guid nativeCallUid, bool throwExceptionOnNonSuccessfulStatusCode, object requestBody, long timeoutInitialMs, long timeoutMaxOnRetryMs, string resultCacheId, string publicQueryParameters)
        => ExecuteRequestAsync(owner, executionOptions, sqlExecutionStep, self, request, url, objectDefinition, queryObject, partitionCode, parameters, throwExceptionOnNonSuccessfulStatusCode, requestBody, resultCacheId,
            (bytes, contentType) => bytes);

    private static async Task<HttpWorkerResult<T>> ExecuteRequestAsync<T>(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IHttpBasedProvider self, IDraritixHttpRequest request, string url, ObjectDefinition objectDefinition, QueryObject queryObject, string partitionCode, ParameterList parameters, bool throwExceptionOnNonSuccessfulStatusCode, object requestBody, string resultCacheId, Func<byte[], string, T> decode)
    {
        self.DelayBeforeRequestWhenRequired(owner, executionOptions, sqlExecutionStep, url, partitionCode, objectDefinition);

        // The callers have written the body into the request stream already (HttpWorker.PostText.cs, HttpWorker.PostBytes.cs); requestBody is only shown.

        ExecutionStatistics executionStatistics;
        T payload;
        ODataErrorProcessingInstructions errorProcessingInstructions = null;

        try
        {
            using IDraritixHttpResponse response = await request.GetResponseAsync(owner, executionOptions).ConfigureAwait(false);
            using MemoryStream answer = new MemoryStream();

#if NETFRAMEWORK
            // .NET Framework's Stream is not asynchronously disposable.
            using (Stream responseStream = response.GetResponseStream(owner, executionOptions))
#else
            await using (Stream responseStream = response.GetResponseStream(owner, executionOptions))
#endif
            {
                await responseStream.CopyToAsync(answer, executionOptions.CancellationToken).ConfigureAwait(false);
            }

            Dictionary<string, string> headers = HttpHelperExtended.GetHttpHeadersDictionary(owner, executionOptions, response);
            string contentType = response.GetResponseHeader("Content-Type");
            executionStatistics = new ExecutionStatistics(response.ResponseUri?.ToString(), headers, false, false, resultCacheId, answer.Length, contentType, response.StatusCode, DateTime.UtcNow, self.GetRemoteCorrelationIds(owner, executionOptions, headers), null);
            payload = decode(answer.ToArray(), contentType);
        }
        catch (DraritixHttpException exception) when (exception.ResponsePayload != null)
        {
            HttpWebResponsePayload failure = exception.ResponsePayload;
            Dictionary<string, string> headers = HttpHelperExtended.GetHttpHeadersDictionary(owner, executionOptions, failure);
            string contentType = failure.GetResponseHeader("Content-Type");
            byte[] failureBody = EncodingUtility.Utf8NoBom.GetBytes(failure.Payload ?? "");
            executionStatistics = new ExecutionStatistics(failure.ResponseUri?.ToString(), headers, false, false, resultCacheId, failureBody.Length, contentType, failure.StatusCode, DateTime.UtcNow, self.GetRemoteCorrelationIds(owner, executionOptions, headers), null);
            executionStatistics.AddExecutionStatisticsToException(owner, executionOptions, exception);

            if (throwExceptionOnNonSuccessfulStatusCode)
            {
                throw;
            }

            errorProcessingInstructions = self.GetErrorFromResponseContent(owner, executionOptions, sqlExecutionStep, failure.Payload, objectDefinition, queryObject, partitionCode, failure, parameters, url, DateTime.UtcNow);
            payload = decode(failureBody, contentType);
        }

        self.DelayAfterRequestWhenRequired(owner, executionOptions, sqlExecutionStep, url, partitionCode, objectDefinition, executionStatistics);

        return new HttpWorkerResult<T>(payload, executionStatistics, errorProcessingInstructions);
    }

    private static Encoding GetEncoding(string contentType)
    {
        string charset = contentType?.Split(';').Select(part => part.Trim()).FirstOrDefault(part => part.StartsWith("charset=", StringComparison.OrdinalIgnoreCase))?.Substring(8).Trim('"');

        try
        {
            return string.IsNullOrEmpty(charset) ? EncodingUtility.Utf8NoBom : Encoding.GetEncoding(charset);
        }
        catch (ArgumentException)
        {
            return EncodingUtility.Utf8NoBom;
        }
    }

    /// <summary>
    /// Keeps an answer in the memory cache of the provider, under its cache ID.
    /// </summary>
    public static void MemorizeInHttpMemoryCache(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IHttpBasedProvider self, HttpResponseCacheObject httpResponseCacheObject, string dataContainerId)
    {
        if (!string.IsNullOrEmpty(httpResponseCacheObject?.Id) && self.HttpFetchAndCacheStatistics.HttpMemoryResponseCache != null)
        {
            self.HttpFetchAndCacheStatistics.HttpMemoryResponseCache[httpResponseCacheObject.Id] = httpResponseCacheObject;
        }
    }

    /// <summary>
    /// Tries the disk cache of the provider for an answer under its cache ID, see <see cref="TryGetHttpFromDiskCacheFromFile"/>.
    /// A worker without a disk cache directory has no disk cache.
    /// </summary>
    public static bool TryGetHttpFromDiskCache(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IHttpBasedProvider self, ObjectDefinition objectDefinition, ParameterList parameters, string callSafeNameOverrule, string publicQueryParameters, CacheSettings cacheSettings, string cacheId, string expectedUrl, string dataContainerId, string dataContainerAlias, bool expectPreamble, string partitionCode, string tableName,
      out HttpResponseCacheObject httpResponseCacheObject,
      out ExecutionStatistics executionStatistics)
    {
        string diskCacheFilePath = GetHttpDiskCacheFilePath(self.HttpWorkerConfig, cacheId);

        if (diskCacheFilePath == null)
        {
            httpResponseCacheObject = null;
            executionStatistics = null;
            return false;
        }

        return TryGetHttpFromDiskCacheFromFile(owner, executionOptions, sqlExecutionStep, self, objectDefinition, parameters, callSafeNameOverrule, publicQueryParameters, cacheSettings, cacheId, diskCacheFilePath, expectedUrl, dataContainerId, dataContainerAlias, expectPreamble, partitionCode, tableName, out httpResponseCacheObject, out executionStatistics);
    }

    /// <summary>
    /// Writes an answer to the disk cache of the provider, as the disk cache is read: with its preamble as JSON, or the
    /// body alone; compressed; and encrypted when the settings require it. Write errors are traced and passed over when
    /// <paramref name="ignoreWriteErrors"/>.
    /// </summary>
    public static void MemorizeInHttpDiskCache(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IHttpBasedProvider self, CacheSettings cacheSettings, HttpResponseCacheObject httpResponseCacheObject, string providerName, string dataContainerId, string dataContainerAlias, bool ignoreWriteErrors, bool writePreamble, string partitionCode, ObjectDefinition objectDefinition, string callSafeNameOverrule)
    {
        string diskCacheFilePath = GetHttpDiskCacheFilePath(self.HttpWorkerConfig, httpResponseCacheObject?.Id);

        if (diskCacheFilePath == null)
        {
            return;
        }

        MemorizeInHttpDiskCacheToFile(owner, executionOptions, sqlExecutionStep, self, cacheSettings, httpResponseCacheObject, diskCacheFilePath, dataContainerId, dataContainerAlias, ignoreWriteErrors, writePreamble, partitionCode, objectDefinition, callSafeNameOverrule, providerName);
    }

    /// <summary>
    /// Writes an answer to the given disk cache file, as <see cref="MemorizeInHttpDiskCache"/> writes it to the file of
    /// its cache ID (the Exact Online provider keeps the chunks of its incremental images in files of its own).
    /// </summary>
    /// <param name="providerName">Name of the provider the file is registered for; that of the provider when null.</param>
    public static void MemorizeInHttpDiskCacheToFile(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IHttpBasedProvider self, CacheSettings cacheSettings, HttpResponseCacheObject httpResponseCacheObject, string diskCacheFilePath, string dataContainerId, string dataContainerAlias, bool ignoreWriteErrors, bool writePreamble, string partitionCode, ObjectDefinition objectDefinition, string callSafeNameOverrule, string providerName = null)
    {
        providerName ??= (self as IDataProvider)?.Name;

        try
        {
            HttpFetchAndCacheStatistics statistics = self.HttpFetchAndCacheStatistics;
            byte[] contents = writePreamble
                ? httpResponseCacheObject.ToJson(owner, executionOptions)
                : httpResponseCacheObject.GetResponseBinaryBody(owner, executionOptions) ?? EncodingUtility.Utf8NoBom.GetBytes(httpResponseCacheObject.GetResponseTextBody(owner, executionOptions) ?? "");

            contents = CompressionUtility.CompressBytesForCache(owner, executionOptions, contents);
            statistics.IncrementHttpDiskCacheWriteCompress(owner, executionOptions, contents.Length);

            if (cacheSettings.RequireEncryption)
            {
                DateTime start = DateTime.UtcNow;
                byte[] key = GetEncryptionKey(owner, executionOptions, false, self.GetUserLogOnCode(owner, executionOptions), dataContainerId);
                contents = AesTuple.Encode(owner, executionOptions, StrongAsymmetricKey.EncryptAesBytesLongMessage(owner, executionOptions, contents, key));
                statistics.IncrementHttpDiskCacheWriteEncrypt(owner, executionOptions, contents.Length, (DateTime.UtcNow - start).TotalMilliseconds);
            }

            ManagedFileContext managedFileContext = new ManagedFileContext(owner, executionOptions, executionOptions.PoolIdentityId, "itgenhbr273", ManagedFileTypes.ExternalApiCalls,
                new ManagedFileLifeCycle(owner, executionOptions, "permanent-generic", ManagedFileLifeCycleTypes.Permanent, DateTime.UtcNow.AddSeconds(cacheSettings.StoreAnswerInDiskCacheMaxAgeSec ?? 604800)));

            Directory.CreateDirectory(Path.GetDirectoryName(diskCacheFilePath));
            ManagedFilesUtility.WriteBytes(owner, executionOptions, sqlExecutionStep, managedFileContext, diskCacheFilePath, contents, providerName, dataContainerId, dataContainerAlias, partitionCode, objectDefinition?.CatalogName, objectDefinition?.SchemaName, objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), callSafeNameOverrule);
            statistics.IncrementHttpDiskCacheWrite(owner, executionOptions, contents.Length);
        }
        catch (Exception exception) when (ignoreWriteErrors)
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"Ignore error writing HTTP disk cache file '{diskCacheFilePath}': {exception.Message}", "itgenhbr274", LoggingLevel.Warning, partitionCode: partitionCode);
        }
    }

    /// <summary>
    /// Removes a disk cache file written by <see cref="MemorizeInHttpDiskCacheToFile"/>, so its answer is not read again.
    /// </summary>
    public static void RemoveFromHttpDiskCacheFile(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IHttpBasedProvider self, CacheSettings cacheSettings, string diskCacheFilePath, string dataContainerId, string dataContainerAlias, string partitionCode, ObjectDefinition objectDefinition, string callSafeNameOverrule)
    {
        if (!string.IsNullOrEmpty(diskCacheFilePath) && File.Exists(diskCacheFilePath))
        {
            File.Delete(diskCacheFilePath);
        }
    }

    /// <summary>
    /// Removes the answer of a GET of the URL from the memory and disk cache of the provider, under the cache ID the GET
    /// keeps it by, so the next request fetches again.
    /// </summary>
    public static void EvictAnswerFromCaches(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IHttpBasedProvider self, CacheSettings cacheSettings, string relativeUrl, ObjectDefinition objectDefinition, string partitionCode, string callSafeNameOverrule, string dataContainerIdOverrule, string dataContainerAliasOverrule)
    {
        string absoluteUrl = MakeUrlAbsolute(relativeUrl, self.GetApiBaseUrlTrimSlash(owner, executionOptions, objectDefinition));
        string dataContainerId = !string.IsNullOrEmpty(dataContainerIdOverrule) ? dataContainerIdOverrule : self.DataContainerId;
        string cacheId = self.GetResultCacheId(owner, executionOptions, sqlExecutionStep, cacheSettings, absoluteUrl, objectDefinition, partitionCode, dataContainerId, null, null, callSafeNameOverrule, absoluteUrl, true);

        EvictAnswerFromCachesByCacheId(owner, executionOptions, sqlExecutionStep, self, cacheSettings, cacheId, objectDefinition, partitionCode, callSafeNameOverrule);
    }

    /// <summary>
    /// Removes the answer under its cache ID from the memory and disk cache of the provider, so the next request fetches again.
    /// </summary>
    public static void EvictAnswerFromCachesByCacheId(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IHttpBasedProvider self, CacheSettings cacheSettings, string cacheId, ObjectDefinition objectDefinition, string partitionCode, string callSafeNameOverrule)
    {
        if (string.IsNullOrEmpty(cacheId))
        {
            return;
        }

        self.HttpFetchAndCacheStatistics.HttpMemoryResponseCache?.TryRemove(cacheId, out _);

        string diskCacheFilePath = GetHttpDiskCacheFilePath(self.HttpWorkerConfig, cacheId);

        if (diskCacheFilePath != null && File.Exists(diskCacheFilePath))
        {
            File.Delete(diskCacheFilePath);
        }
    }

    /// <summary>
    /// The file of a cache ID in the disk cache directory of the user; null without a directory or ID.
    /// </summary>
    private static string GetHttpDiskCacheFilePath(HttpWorkerConfig config, string cacheId)
    {
        if (string.IsNullOrEmpty(config.UserHttpDiskCacheDirectory) || string.IsNullOrEmpty(cacheId))
        {
            return null;
        }

        string fileName = string.Concat(cacheId.Select(c => Path.GetInvalidFileNameChars().Contains(c) ? '_' : c));

        return Path.Combine(config.UserHttpDiskCacheDirectory, fileName + ".cache");
    }

    /// <summary>
    /// The key of the disk cache files of a user in a data container.
    /// </summary>
    private static byte[] GetEncryptionKey(GlobalState owner, ExecutionOptions executionOptions, bool forReading, string userLogOnCode, string dataContainerId)
        => EncodingUtility.Utf8NoBom.GetBytes(Encryption.DetermineChecksum(owner, executionOptions, userLogOnCode + "#" + dataContainerId).Substring(0, 16));

    /// <summary>
    /// Whether a cached answer holds a body.
    /// </summary>
    private static bool IsValidContents(GlobalState owner, ExecutionOptions executionOptions, HttpResponseCacheObject httpResponseCacheObject)
        => httpResponseCacheObject?.ResponseTextBodyCompressed != null || httpResponseCacheObject?.ResponseBinaryBodyCompressed != null;

    /// <summary>
    /// Whether a cached answer read from disk can be used; its body is unpacked when it is asked for.
    /// </summary>
    private static bool TryUnpackToDataTableFromHttpCacheObject(GlobalState owner, ExecutionOptions executionOptions, HttpResponseCacheObject httpResponseCacheObject)
        => IsValidContents(owner, executionOptions, httpResponseCacheObject);

    /// <summary>
    /// Whether a failure to read a disk cache file may come from a damaged file, rather than from a missing file or
    /// missing rights.
    /// </summary>
    private static bool CanHaveDamagedDiskCacheFile(GlobalState owner, ExecutionOptions executionOptions, Exception exception)
        => exception is InvalidDataException or EndOfStreamException
           || exception is IOException and not FileNotFoundException and not DirectoryNotFoundException && !FileBasicUtility.IsAccessDeniedException(owner, executionOptions, exception);

    /// <summary>
    /// Registers an answer taken from a cache as an I/O of the provider in the session.
    /// </summary>
    /// <param name="dataContainerAlias">Alias of the data container; that of the provider when null.</param>
    /// <param name="providerName">Name of the provider; its own when null.</param>
    /// <param name="dataContainerId">Data container; that of the provider when null.</param>
    /// <param name="remoteCorrelationIds">Identifiers of the remote sessions; those of the statistics when null.</param>
    /// <param name="correlationId">Cache ID of the answer.</param>
    internal static LoggedSessionIO RegisterSessionIO(this IDataProvider self, GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string action, DateTime executionDateUtc, double durationOnClockMs, double durationOnCpuMs, double durationOnIoMs, double durationOnSleepMs, bool successful, string url, string errorMessage, string errorMessageCode, string partition, long? bytesReceived, long? bytesSent, int roundTrips, long? rowCount, ObjectDefinition objectDefinition, ConcurrentActionsContext concurrentActions, string callSafeName, string dataContainerAlias, string providerName, string dataContainerId, string remoteCorrelationIds, ParameterList parameters, string publicQueryParameters, ExecutionStatistics executionStatistics, bool fromMemoryCache, bool fromDiskCache, bool fromApplicationCache, string correlationId, bool? isSharedEnvironment, bool? isInternal)
    {
        GenericProvider provider = self as GenericProvider;

        LoggedSessionIO sessionIO = DataUtility.RegisterSessionIO(owner, executionOptions, sqlExecutionStep, provider?.Manager?.SessionGalvoDor, self, provider?.Manager, action, executionDateUtc, durationOnClockMs, durationOnCpuMs, durationOnIoMs, durationOnSleepMs, successful, url, errorMessage, errorMessageCode, partition, bytesReceived, bytesSent, roundTrips, rowCount, objectDefinition, concurrentActions, null, correlationId, providerName ?? self.Name, callSafeName ?? objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), dataContainerAlias ?? self.DataContainerAlias, parameters, publicQueryParameters, fromMemoryCache, fromDiskCache, fromApplicationCache, remoteCorrelationIds ?? executionStatistics?.RemoteCorrelationIds, dataContainerId ?? self.DataContainerId, isSharedEnvironment, isInternal, provider?.GetSessionIOProtocol(owner, executionOptions, url) ?? default);

        provider?.RegisterSessionIOStatistic(owner, executionOptions, sessionIO);

        return sessionIO;
    }
}
