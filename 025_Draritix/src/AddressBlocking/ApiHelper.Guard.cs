using System.Net.Http.Json;

using Draritix.Cloud.Shared.Api;

namespace AddressBlocking;

/// <summary>
/// The process-wide shared DataGuard client of the server, the statistics it collects, and the
/// POST of a model through it.
/// </summary>
internal sealed partial class ApiHelper
{
    private static readonly DataGuardStatistics GuardStatistics = new();

    private static readonly DataGuardClient GuardClient = new(new DataGuardClientSettings { Statistics = GuardStatistics });

    /// <summary>
    /// Posts the model as JSON to the absolute URL on the request message that the guard client
    /// prepared (and authorized).
    /// </summary>
    private static Task<HttpResponseMessage> SendPostAsync<T>(CancellationToken cancellationToken, T model, HttpClient client, string absoluteUrl, HttpRequestMessage requestMessage)
    {
        requestMessage.Method = HttpMethod.Post;
        requestMessage.RequestUri = new Uri(absoluteUrl);
        requestMessage.Content = JsonContent.Create(model);

        return client.SendAsync(requestMessage, cancellationToken);
    }
}
