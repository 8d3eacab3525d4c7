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
        HttpWebRequest    request)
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
}
