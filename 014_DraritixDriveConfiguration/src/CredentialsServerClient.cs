/*
 * Sends the driver's requests to the credentials server and turns its JSON answers into lists of
 * databases and data containers. Both public calls build a request against the configured server
 * and pass it to SendAsync. SendAsync signs it, asks for JSON, traces the call with its duration,
 * throws on a refused status and deserializes the body. A missing or null list in the answer comes
 * back as an empty list, never null.
 */
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;
using System.Text.Json.Serialization;

using Draritix.Basics;
using Draritix.Drive.Repository;

namespace Draritix.Drive.Configuration;

/// <summary>
///     A client of the Draritix Credentials Server: the central registry of the databases and their data
///     containers.
/// </summary>
public sealed class CredentialsServerClient
{
    /// <summary>
    ///     The credentials server of the development environment.
    /// </summary>
    public const string DevelopmentServer = "https://dcloud.example:54305";

    /// <summary>
    ///     The credentials server of the production environment.
    /// </summary>
    public const string ProductionServer = "https://credentials.example";

    /// <summary>
    ///     The credentials server that is used when none is configured.
    /// </summary>
    public const string DefaultServer = ProductionServer;

    /// <summary>
    /// Matches JSON property names regardless of case, so "data" in an answer still fills Data.
    /// </summary>
    private static readonly JsonSerializerOptions Options = new()
                                                            {
                                                                PropertyNameCaseInsensitive = true
                                                            };

    private readonly HttpClient _http;

    private readonly Uri _server;

    public CredentialsServerClient(HttpClient http, Uri server)
    {
        _http   = http;
        _server = server;
    }

    /// <summary>
    ///     The databases the caller may see.
    /// </summary>
    public async Task<IReadOnlyList<CredentialsDatabase>> ListDatabasesAsync(
        CredentialsAuthentication authentication,
        CancellationToken cancellationToken)
    {
        using var request = new HttpRequestMessage(HttpMethod.Get, new Uri(_server, "/credentials/api"));

        // A body of "null" or one without Data both end here as an empty array.
        return (await SendAsync<Databases>(request, authentication, cancellationToken))?.Data
               ?? Array.Empty<CredentialsDatabase>();
    }

    /// <summary>
    ///     The data containers of a database, with the passwords the caller may see.
    /// </summary>
    public async Task<IReadOnlyList<CredentialsDataContainer>> GetDataContainersAsync(
        string segment,
        CredentialsAuthentication authentication,
        CancellationToken cancellationToken)
    {
        // The segment is escaped so it stays one path segment, for example "a b/c" becomes
        // "a%20b%2Fc".
        using var request = new HttpRequestMessage(
                                 HttpMethod.Post,
                                 new Uri(_server, "/credentials/" + Uri.EscapeDataString(segment) + "/api"))
                            {
                                // Sends an empty JSON object "{}" as the body of the POST.
                                Content = JsonContent.Create(new Dictionary<string, object?>())
                            };

        return (await SendAsync<DataContainerList>(request, authentication, cancellationToken))
               ?.DataContainers
               ?? Array.Empty<CredentialsDataContainer>();
    }

    private async Task<T?> SendAsync<T>(
        HttpRequestMessage request,
        CredentialsAuthentication authentication,
        CancellationToken cancellationToken)
    {
        // Sets the Authorization header before the Accept header is added and before anything is
        // sent.
        authentication.Sign(request);
        request.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

        // Host and path only, without query, for the log messages; the refusal message below uses
        // the full address.
        string destination = request.RequestUri is null
                                 ? "(relative)"
                                 : request.RequestUri.Host + request.RequestUri!.AbsolutePath;

        using TraceActivityScope? span = DriveTrace.StartSpan(
                                                               $"Credentials Server {request.Method}",
                                                               "itgendrv061",
                                                               System.Diagnostics.ActivityKind.Client);

        long started = System.Diagnostics.Stopwatch.GetTimestamp();

        string json;
        HttpResponseMessage response;

        try
        {
            // Reading the body sits in the same try, so a failure while reading is traced and
            // logged like a failed send; "throw;" keeps the original exception and its stack.
            response = await _http.SendAsync(request, cancellationToken);
            json     = await response.Content.ReadAsStringAsync(cancellationToken);
        }
        catch (Exception failure)
        {
            DriveTrace.Fail(span, failure);
            DriveTrace.Write(
                             "itgendrv062",
                             LoggingLevel.Warning,
                             $"Credentials Server did not answer {request.Method} {destination}: " +
                             $"{failure.GetType().Name}: {failure.Message}",
                             durationMs: System.Diagnostics.Stopwatch.GetElapsedTime(started).
                                 TotalMilliseconds);
            throw;
        }

        // The response is disposed once it is logged and the body has been turned into T or into a
        // failure.
        using (response)
        {
            DriveTrace.Write(
                             "itgendrv063",
                             response.IsSuccessStatusCode ? LoggingLevel.Info : LoggingLevel.Warning,
                             $"Credentials Server answered {(int)response.StatusCode} to {request.Method} " +
                             $"{destination} with {json.Length:N0} characters.",
                             json.Length,
                             System.Diagnostics.Stopwatch.GetElapsedTime(started).TotalMilliseconds);

            // Checked before deserializing, so an error body is never read as T but passed in the
            // failure message instead.
            if (!response.IsSuccessStatusCode)
            {
                throw DriveFailure.Validation(
                                              "itgendrv106",
                $"Draritix Credentials Server refused {request.RequestUri} ({(int)response.StatusCode}): {json}");
            }

            // May return null, for example for a body of "null"; both callers turn that into an
            // empty list.
            return JsonSerializer.Deserialize<T>(json, Options);
        }
    }

    /// <summary>
    /// Wrapper of the answer to the database list, whose items sit under "Data".
    /// </summary>
    private sealed class Databases
    {
        [JsonPropertyName("Data")]
        public CredentialsDatabase[]? Data
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Wrapper of the answer for one database, whose items sit under "DataContainers".
    /// </summary>
    private sealed class DataContainerList
    {
        [JsonPropertyName("DataContainers")]
        public CredentialsDataContainer[]? DataContainers
        {
            get;
            set;
        }
    }
}
