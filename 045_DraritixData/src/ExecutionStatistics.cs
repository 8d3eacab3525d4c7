using System;
using System.Collections.Generic;
using System.Net;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Provides information about a request processed by Draritix Cloud and it's execution.
/// </summary>
public class ExecutionStatistics
{
    private System.DateTime creationDateUtc;
    private string returnUrl;
    private string cacheKey;
    private string responseContentType;
    private HttpStatusCode? responseStatusCode;
    private Dictionary<string, string> headers;
    private bool fromMemoryCache;
    private bool fromDiskCache;
    private long retrievedBytes;
    private LoggedSessionIO loggedSessionIO;

    /// <summary>
    /// Stores the arguments as given; the headers dictionary and the session are kept by reference,
    /// so later changes by the caller show through these properties.
    /// </summary>
    public ExecutionStatistics(
        string returnUrl,
        Dictionary<string, string> headers,
        bool fromMemoryCache,
        bool fromDiskCache,
        string cacheKey,
        long retrievedBytes,
        string responseContentType,
        HttpStatusCode? responseStatusCode,
        DateTime creationDateUtc,
        LoggedSessionIO loggedSessionIO
    )
    {
        ReturnUrl = returnUrl;
        Headers = headers;
        FromMemoryCache = fromMemoryCache;
        FromDiskCache = fromDiskCache;
        CacheKey = cacheKey;
        RetrievedBytes = retrievedBytes;
        ResponseContentType = responseContentType;
        ResponseStatusCode = responseStatusCode;
        CreationDateUtc = creationDateUtc;
        LoggedSessionIO = loggedSessionIO;
    }

    /// <summary>
    /// As above, with the correlation ids the remote service gave the request.
    /// </summary>
    public ExecutionStatistics(
        string returnUrl,
        Dictionary<string, string> headers,
        bool fromMemoryCache,
        bool fromDiskCache,
        string cacheKey,
        long retrievedBytes,
        string responseContentType,
        HttpStatusCode? responseStatusCode,
        DateTime creationDateUtc,
        string remoteCorrelationIds,
        LoggedSessionIO loggedSessionIO
    ) : this(returnUrl, headers, fromMemoryCache, fromDiskCache, cacheKey, retrievedBytes, responseContentType, responseStatusCode, creationDateUtc, loggedSessionIO)
    {
        RemoteCorrelationIds = remoteCorrelationIds;
    }

    /// <summary>
    /// Correlation ids the remote service gave the request, as logged with the native call.
    /// </summary>
    public string RemoteCorrelationIds { get; set; }
    
    /// <summary>
    /// Date-time in UTC format when the request was processed.
    /// </summary>
    public System.DateTime CreationDateUtc
    {
        get => creationDateUtc;
        set => creationDateUtc = value;
    }

    /// <summary>
    /// URL with actual execution details on Draritix Cloud.
    /// </summary>
    public string ReturnUrl
    {
        get => returnUrl;
        private set => returnUrl = value;
    }

    /// <summary>
    /// HTTP cache key of result.
    /// </summary>
    public string CacheKey
    {
        get => cacheKey;
        private set => cacheKey = value;
    }

    /// <summary>
    /// Content type of HTTP result.
    /// </summary>
    public string ResponseContentType
    {
        get => responseContentType;
        private set => responseContentType = value;
    }

    /// <summary>
    /// HTTP status code of result.
    /// </summary>
    public HttpStatusCode? ResponseStatusCode
    {
        get => responseStatusCode;
        private set => responseStatusCode = value;
    }

    /// <summary>
    /// HTTP headers of result.
    /// </summary>
    public Dictionary<string, string> Headers
    {
        get => headers;
        private set => headers = value;
    }

    /// <summary>
    /// Indication whether the request was returned from in-memory cache.
    /// </summary>
    public bool FromMemoryCache
    {
        get => fromMemoryCache;
        private set => fromMemoryCache = value;
    }

    /// <summary>
    /// Indication whether the request was returned from disk-based cache.
    /// </summary>
    public bool FromDiskCache
    {
        get => fromDiskCache;
        private set => fromDiskCache = value;
    }

    /// <summary>
    /// Amount of bytes retrieved in the transfer.
    /// </summary>
    public long RetrievedBytes
    {
        get => retrievedBytes;
        private set => retrievedBytes = value;
    }

    /// <summary>
    /// Indication whether the source data was retrieved from a cache.
    /// </summary>
    public bool FromCache => FromDiskCache || FromMemoryCache;

    /// <summary>
    /// Gets the logged session IO.
    /// </summary>
    public LoggedSessionIO LoggedSessionIO
    {
        get => loggedSessionIO;
        // Internal setter lets the data layer attach or replace the session after construction,
        // while the other values stay fixed once built.
        internal set => loggedSessionIO = value;
    }

    /// <summary>
    /// Increase the number of rows in LoggedSessionIO.
    /// </summary>
    /// <param name="owner">Global state, either for a connection or one-off query.</param>
    /// <param name="executionOptions">Execution call-level options.</param>
    /// <param name="count">Amount to increase the number of rows with.</param>
    public void IncreaseLogicalSessionIORows(GlobalState owner, ExecutionOptions executionOptions, long count = 1)
    {
        // The owner and options arguments are not used here; only the session, when present, is
        // changed.
        if (LoggedSessionIO != null)
        {
            // A null row count counts as zero, so the first increase of 1 gives 1; without a
            // session there is nothing to count and the call does nothing.
            LoggedSessionIO.RowCount = (LoggedSessionIO.RowCount ?? 0) + count;
        }
    }

    /// <summary>
    /// Adds the statistics of the request to the data of the exception; values already there are kept.
    /// </summary>
    public void AddExecutionStatisticsToException(GlobalState owner, ExecutionOptions executionOptions, Exception ex)
    {
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-execution-statistics-creation-date-utc", CreationDateUtc);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-execution-statistics-return-url", ReturnUrl);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-execution-statistics-cache-key", CacheKey);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-execution-statistics-response-content-type", ResponseContentType);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-execution-statistics-response-status-code", ResponseStatusCode);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-execution-statistics-from-memory-cache", FromMemoryCache);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-execution-statistics-from-disk-cache", FromDiskCache);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-execution-statistics-retrieved-bytes", RetrievedBytes);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-execution-statistics-session-io-row-count", LoggedSessionIO?.RowCount);
    }
}
