using System.Net;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;

using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Http;

/// <summary>
/// What the HTTP worker asks of a provider (<see cref="IHttpBasedProvider"/>), with the behaviour of a provider
/// that has no rules of its own; the providers override the protected members.
/// </summary>
public abstract partial class HttpBasedProvider
{
    private readonly DraritixHttpClientHolder httpClientHolder = new DraritixHttpClientHolder(() => new DraritixHttpClientSettings());

    HttpWorkerConfig IHttpBasedProvider.HttpWorkerConfig => HttpWorkerConfig;

    HttpFetchAndCacheStatistics IHttpBasedProvider.HttpFetchAndCacheStatistics => (HttpFetchAndCacheStatistics)HttpFetchAndCacheStatistics;

    /// <summary>
    /// Bounds the calls running at the same time on the source; none unless the provider sets one.
    /// </summary>
    public NativeCallSemaphore MaxParallelNativeCallSemaphore { get; protected set; }

    /// <summary>
    /// Whether a disk cache file that cannot be decrypted is removed.
    /// </summary>
    public bool RemoveFileOnCryptographicException { get; set; }

    public virtual HttpClient GetHttpClient(GlobalState owner, ExecutionOptions executionOptions) => httpClientHolder.GetClient(owner, executionOptions);

    void IHttpBasedProvider.AddAuthenticationToRequest(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IDraritixHttpRequest request)
        => AddAuthenticationToRequest(owner, executionOptions, sqlExecutionStep, request);

    void IHttpBasedProvider.ValidateResponseUrl(GlobalState owner, ExecutionOptions executionOptions, string url, string returnUrl, string payload)
        => ValidateResponseUrl(owner, executionOptions, url, returnUrl, payload);

    /// <summary>
    /// Checks an answer that came from another URL than the one asked; a provider without sign-on accepts it.
    /// </summary>
    protected virtual void ValidateResponseUrl(GlobalState owner, ExecutionOptions executionOptions, string url, string returnUrl, string payload)
    {
    }

    bool IHttpBasedProvider.Reauthenticate(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        => Reauthenticate(owner, executionOptions, sqlExecutionStep);

    /// <summary>
    /// Signs on again after a failure; false when the provider has no sign-on to renew.
    /// </summary>
    protected virtual bool Reauthenticate(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) => false;

    double IHttpBasedProvider.DelayBeforeRequestWhenRequired(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string url, string partitionCode, ObjectDefinition objectDefinition)
        => DelayBeforeRequestWhenRequired(owner, executionOptions, sqlExecutionStep, url, partitionCode, objectDefinition);

    /// <summary>
    /// Waits before a request when the source asks for it (the delay that <see cref="SetNextPreRequestDelayMs"/> set, once); returns the milliseconds waited.
    /// </summary>
    protected virtual double DelayBeforeRequestWhenRequired(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string url, string partitionCode, ObjectDefinition objectDefinition)
    {
        long delayMs = System.Threading.Interlocked.Exchange(ref nextPreRequestDelayMs, 0L);

        if (delayMs > 0L)
        {
            executionOptions.CancellationToken.WaitHandle.WaitOne(TimeSpan.FromMilliseconds(delayMs));
            executionOptions.CancellationToken.ThrowIfCancellationRequested();
        }

        return delayMs;
    }

    private long nextPreRequestDelayMs;

    /// <summary>
    /// The milliseconds the next request waits before it is sent, as the source asked.
    /// </summary>
    protected long GetNextPreRequestDelayMs(GlobalState owner, ExecutionOptions executionOptions) => System.Threading.Interlocked.Read(ref nextPreRequestDelayMs);

    protected void SetNextPreRequestDelayMs(GlobalState owner, ExecutionOptions executionOptions, long delayMs) => System.Threading.Interlocked.Exchange(ref nextPreRequestDelayMs, delayMs);

    /// <summary>
    /// Lowers the wait of the next request to at most <paramref name="delayMs"/> (Chargebee's reading after a page).
    /// </summary>
    protected void ReduceNextPreRequestDelayMs(GlobalState owner, ExecutionOptions executionOptions, long delayMs)
    {
        long current;

        do
        {
            current = System.Threading.Interlocked.Read(ref nextPreRequestDelayMs);
        }
        while (current > delayMs && System.Threading.Interlocked.CompareExchange(ref nextPreRequestDelayMs, delayMs, current) != current);
    }

    double IHttpBasedProvider.DelayAfterRequestWhenRequired(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string url, string partitionCode, ObjectDefinition objectDefinition, ExecutionStatistics executionStatistics)
        => DelayAfterRequestWhenRequired(owner, executionOptions, sqlExecutionStep, url, partitionCode, objectDefinition, executionStatistics);

    /// <summary>
    /// Waits after a request when the source asks for it; returns the milliseconds waited.
    /// </summary>
    protected virtual double DelayAfterRequestWhenRequired(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string url, string partitionCode, ObjectDefinition objectDefinition, ExecutionStatistics executionStatistics) => 0;

    RateLimitInfo IHttpBasedProvider.GetRateLimitInfo(GlobalState owner, ExecutionOptions executionOptions, string partitionCode, Dictionary<string, string> headers, ObjectDefinition objectDefinition, string remoteCorrelationIds)
        => GetRateLimitInfo(owner, executionOptions, partitionCode, headers, objectDefinition, remoteCorrelationIds);

    void IHttpBasedProvider.UpdatePartitionRateLimitInfo(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string partitionCode, RateLimitInfo rateLimitInfoSoll, string url, ObjectDefinition objectDefinition, string remoteCorrelationIds)
        => UpdatePartitionRateLimitInfo(owner, executionOptions, sqlExecutionStep, partitionCode, rateLimitInfoSoll, url, objectDefinition, remoteCorrelationIds);

    /// <summary>
    /// Keeps the use limits the source reported for a partition; a provider without such limits keeps none.
    /// </summary>
    protected virtual void UpdatePartitionRateLimitInfo(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string partitionCode, RateLimitInfo rateLimitInfoSoll, string url, ObjectDefinition objectDefinition, string remoteCorrelationIds)
    {
    }

    void IHttpBasedProvider.RaiseWhenOutOfHardApiUseLimits(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string partitionCode, RateLimitInfo rateLimitInfo, string payload, ObjectDefinition objectDefinition, Dictionary<string, string> headers)
        => RaiseWhenOutOfHardApiUseLimits(owner, executionOptions, sqlExecutionStep, partitionCode, rateLimitInfo, payload, objectDefinition, headers);

    /// <summary>
    /// Throws when the source reports that its hard use limits are reached; a provider without such limits never does.
    /// </summary>
    protected virtual void RaiseWhenOutOfHardApiUseLimits(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string partitionCode, RateLimitInfo rateLimitInfo, string payload, ObjectDefinition objectDefinition, Dictionary<string, string> headers)
    {
    }

    /// <summary>
    /// Whether a failure may be tried again: a transient or throttled one by <see cref="FailureClassifier"/>; a lost
    /// connection without an answer only when <paramref name="allowRetryOnConnectionLoss"/>. The exception to recover
    /// is null when no retry is possible.
    /// </summary>
    public virtual (bool retryPossible, Exception exceptionToRecover) GetRecoveryInformationFromException(GlobalState owner, ExecutionOptions executionOptions, Exception ex, bool allowRetryOnConnectionLoss)
        => GetDefaultRecoveryInformation(owner, executionOptions, ex, allowRetryOnConnectionLoss);

    /// <summary>
    /// The recovery of a provider without rules of its own, for <see cref="GetRecoveryInformationFromException"/> and the other HTTP bases.
    /// </summary>
    internal static (bool retryPossible, Exception exceptionToRecover) GetDefaultRecoveryInformation(GlobalState owner, ExecutionOptions executionOptions, Exception ex, bool allowRetryOnConnectionLoss)
    {
        bool retryPossible = FailureClassifier.IsTransient(owner, executionOptions, ex)
                             && (allowRetryOnConnectionLoss || FailureClassifier.GetHttpStatus(ex).HasValue);

        return (retryPossible, retryPossible ? ex : null);
    }

    /// <summary>
    /// The exception for an unsuccessful answer of the source.
    /// </summary>
    public virtual Exception GetExceptionForHttpReason(GlobalState owner, ExecutionOptions executionOptions, HttpStatusCode? httpStatusCode, string reason, string anonymizedUrl, ObjectDefinition objectDefinition, QueryObject queryObject, string partitionCode, Exception ex)
        => new ValidationException(owner, executionOptions, "itgenhbr272", $"{Name} answered HTTP {(int?)httpStatusCode} {reason} on '{anonymizedUrl}'.", null, null, null, ex, partitionCode: partitionCode, tableName: objectDefinition?.GetFullQualifiedName(owner, executionOptions, null));

    /// <summary>
    /// The exception for a failed sign-on.
    /// </summary>
    public virtual Exception CreateAuthenticationException(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string messageCode, Exception ex, string errorMessage, string kindRequest, string url, ObjectDefinition objectDefinition, string partitionCode)
        => new ValidationException(owner, executionOptions, messageCode, errorMessage, kindRequest, null, null, ex, url: url, partitionCode: partitionCode, tableName: objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));

    /// <summary>
    /// Adds the partition, object, query and parameters of a call to its exception.
    /// </summary>
    public virtual void AddPartitionPropertiesToException(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Exception ex, string partitionCode, ObjectDefinition objectDefinition, QueryObject queryObject, ParameterList parameters)
        => AddDefaultPartitionProperties(owner, executionOptions, sqlExecutionStep, ex, partitionCode, objectDefinition, queryObject, parameters);

    /// <summary>
    /// The partition properties of a provider without rules of its own, for <see cref="AddPartitionPropertiesToException"/> and the other HTTP bases.
    /// </summary>
    internal static void AddDefaultPartitionProperties(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Exception ex, string partitionCode, ObjectDefinition objectDefinition, QueryObject queryObject, ParameterList parameters)
    {
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-partition-code", partitionCode);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-object-name", objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-query-object", queryObject?.ToString());
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-parameters", parameters?.ToString());
    }

    /// <summary>
    /// Adds the natural key of the data a call read (its partition and object) to its exception.
    /// </summary>
    public virtual void AddNaturalKeyToException(GlobalState owner, ExecutionOptions executionOptions, Exception ex, string partitionCode, ObjectDefinition objectDefinition, QueryObject queryObject, ParameterList parameters)
        => ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-natural-key", StringifyFormat.JoinNull("/", partitionCode, objectDefinition?.TableName));

    string IHttpBasedProvider.GetResultCacheId(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, CacheSettings cacheSettings, string absoluteUrl, ObjectDefinition objectDefinition, string partitionCode, string dataContainerId, string prefix, string postfix, string fullQualifiedNameOverrule, string originalAbsoluteUrl, bool eatIdenticalPrefixes)
        => GetResultCacheId(owner, executionOptions, sqlExecutionStep, cacheSettings, absoluteUrl, objectDefinition, partitionCode, dataContainerId, prefix, postfix, fullQualifiedNameOverrule, originalAbsoluteUrl, eatIdenticalPrefixes);

    /// <summary>
    /// The key of an answer in the caches: the provider, data container, partition, object and URL, hashed, between
    /// <paramref name="prefix"/> and <paramref name="postfix"/>.
    /// </summary>
    protected virtual string GetResultCacheId(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, CacheSettings cacheSettings, string absoluteUrl, ObjectDefinition objectDefinition, string partitionCode, string dataContainerId, string prefix, string postfix, string fullQualifiedNameOverrule, string originalAbsoluteUrl, bool eatIdenticalPrefixes)
    {
        string objectName = fullQualifiedNameOverrule ?? objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);
        string key = string.Join("\n", Name, dataContainerId, partitionCode, objectName, absoluteUrl);
        string hash = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(key))).ToLowerInvariant();

        return prefix + hash + postfix;
    }
}
