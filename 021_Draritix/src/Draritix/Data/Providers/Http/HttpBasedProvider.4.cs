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
}
