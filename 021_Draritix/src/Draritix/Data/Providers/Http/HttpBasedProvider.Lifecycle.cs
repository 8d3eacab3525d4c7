namespace Draritix.Data.Providers.Http;

using Draritix.Basics;

using System.Net;

public abstract partial class HttpBasedProvider
    : GenericConnectionDataProvider
{
    /// <summary>
    /// Add authentication to the current request.
    /// </summary>
    protected virtual void AddAuthenticationToRequest(
        GlobalState       owner,
        ExecutionOptions  executionOptions,
        SqlExecutionStep  sqlExecutionStep,
        IDraritixHttpRequest request)
    {}

    /// <summary>
    /// Retry, timeout, cache and simulation settings of the HTTP worker; providers hand in their own.
    /// </summary>
    protected virtual HttpWorkerConfig HttpWorkerConfig { get; } = new HttpWorkerConfig();

    /// <summary>
    /// The base settings, followed by those of the HTTP worker.
    /// </summary>
    public override ProviderAttributes GetProviderAttributes(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
        ProviderAttributes result = base.GetProviderAttributes(owner, executionOptions, sqlExecutionStep);
        HttpWorker.RegisterProviderAttributes(owner, executionOptions, sqlExecutionStep, result, typeof(HttpBasedProvider), HttpWorkerConfig);
        return result;
    }

    /// <inheritdoc/>
    public override void Close(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
        // The provider specific work runs while the provider still counts as opened.
        if (IsOpened)
        {
            OnClose(owner, executionOptions, sqlExecutionStep);
        }

        base.Close(owner, executionOptions, sqlExecutionStep);
    }

    /// <summary>
    /// Invoked when an opened provider is closed, before it counts as closed.
    /// </summary>
    protected virtual void OnClose(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
    }

    /// <summary>
    /// Empties the HTTP memory response cache of the provider, so the next request fetches again.
    /// </summary>
    protected virtual void ResetHttpMemoryCache(GlobalState owner, ExecutionOptions? executionOptions)
    {
        HttpFetchAndCacheStatistics.ResetHttpMemoryCache(owner, executionOptions);
    }
}
