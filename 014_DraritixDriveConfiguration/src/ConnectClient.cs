using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Draritix.Basics;
using Draritix.Drive.Repository;

namespace Draritix.Drive.Configuration;

/// <summary>
/// The part of the concrete driver that knows about Draritix Connect, not about the tenant behind it.
/// </summary>
/// <remarks>
/// The daemon holds the refresh token and obtains fresh access tokens for the tenant from the issuer.
/// </remarks>
public sealed class ConnectClient
{
    /// <summary>
    /// The Draritix Connect instance of the development environment.
    /// </summary>
    public const string
        DevelopmentIssuer = "https://dev-issuer.example:44380";

    /// <summary>
    /// The Draritix Connect instance of the production environment.
    /// </summary>
    public const string ProductionIssuer = "https://issuer.example";

    /// <summary>
    /// The issuer used when none is specified.
    /// </summary>
    public const string DefaultIssuer = ProductionIssuer;

    /// <summary>
    /// The path of the listener that receives the callback of the browser, so the authorization server
    /// can redirect without an external host.
    /// </summary>
    public const string RedirectPath = "/draritix-drive/";

    /// <summary>
    /// The scopes requested in the registration and the authorization request.
    /// </summary>
    public const string Scopes = "openid profile email offline_access bridge-online";

    /// <summary>
    /// The path of the dynamic registration, used when no client id has been issued yet.
    /// </summary>
    public const string RegistrationPath = "/register";

    private readonly HttpClient http;
    private readonly Uri issuer;
    private readonly string resource;
    private ConnectEndpoints? endpoints;

    /// <summary>
    /// Creates a new instance.
    /// </summary>
    /// <param name="http">
    /// The client for the exchanges with the authorization server.
    /// </param>
    /// <param name="issuer">
    /// The address of the authorization server.
    /// </param>
    /// <param name="resource">
    /// The tenant the token is issued for.
    /// </param>
    public ConnectClient(HttpClient http, Uri issuer, string resource)
    {
        this.http = http;
        this.issuer = issuer;
        this.resource = resource.TrimEnd('/');
    }

    /// <summary>
    /// Reads the endpoints from the discovery document and remembers them.
    /// </summary>
    public async Task<ConnectEndpoints> DiscoverAsync(CancellationToken cancellationToken)
    {
        // The discovery document is read once per instance; a failed read leaves the field null so
        // the next call tries again.
        if (endpoints != null)
        {
            return endpoints;
        }

        using var request = new HttpRequestMessage(
            HttpMethod.Get,
            new Uri(issuer, "/.well-known/openid-configuration"));

        using var response = await SendAsync(request, cancellationToken);

        response.EnsureSuccessStatusCode();

        endpoints = await response.Content.ReadFromJsonAsync<ConnectEndpoints>(cancellationToken)
            ?? throw DriveFailure.Validation(
                "itgendrv108",
                $"{issuer} published no OpenID configuration.");

        return endpoints;
    }

    /// <summary>
    /// Registers Draritix Drive with a dynamic registration.
    /// </summary>
    public async Task<string> RegisterAsync(CancellationToken cancellationToken)
    {
        var endpoints = await DiscoverAsync(cancellationToken);

        // Falls back to RegistrationPath on the issuer when discovery names no registration
        // endpoint.
        var registrationEndpoint = string.IsNullOrEmpty(endpoints.RegistrationEndpoint)
            ? new Uri(issuer, RegistrationPath).AbsoluteUri
            : endpoints.RegistrationEndpoint;

        var registration = new Dictionary<string, object>
        {
            ["client_name"] = "Draritix Drive",

            // A public client with a callback on the loopback address.
            ["redirect_uris"] = new[] { "http://127.0.0.1" + RedirectPath },
            ["token_endpoint_auth_method"] = "none",
            ["grant_types"] = new[] { "authorization_code", "refresh_token" },
            ["response_types"] = new[] { "code" },
            ["application_type"] = "native",
            ["scope"] = Scopes
        };

        using var request = new HttpRequestMessage(HttpMethod.Post, registrationEndpoint)
        {
            Content = JsonContent.Create(registration)
        };

        using var response = await SendAsync(request, cancellationToken);

        // The body is read before the status check so a refusal can carry the server's answer in
        // its message.
        var text = await response.Content.ReadAsStringAsync(cancellationToken);

        if (!response.IsSuccessStatusCode)
        {
            throw DriveFailure.Validation(
                "itgendrv109",
                "Draritix Connect refused the registration of Draritix Drive " +
                $"({(int)response.StatusCode}): {text}");
        }

        using var document = JsonDocument.Parse(text);

        // GetProperty throws when client_id is absent; the null check covers only a JSON null.
        return document.RootElement.GetProperty("client_id").GetString()
            ?? throw DriveFailure.System("itgendrv110", "Missing client id in the registration of Draritix Drive.");
    }

    /// <summary>
    /// Exchanges a refresh token for a new access token.
    /// </summary>
    public Task<ConnectSession> RefreshAsync(
        string clientId,
        string refreshToken,
        CancellationToken cancellationToken)
    {
        return TokenAsync(
            new Dictionary<string, string>
            {
                ["grant_type"] = "refresh_token",
                ["refresh_token"] = refreshToken,
                ["client_id"] = clientId,
                ["resource"] = resource
            },
            cancellationToken);
    }

    /// <summary>
    /// Runs the sign-in loop of Connect and returns the first session.
    /// </summary>
    /// <remarks>
    /// An authorization by proof key for code exchange with a loopback callback, as
    /// described for native applications: an ephemeral listener on an empty port, the browser opens
    /// the authorization page, the answer comes back on the address of the driver and
    /// is exchanged for the tokens in one step.
    /// </remarks>
    public async Task<ConnectSession> SignInAsync(
        string clientId,
        IBrowser browser,
        CancellationToken cancellationToken)
    {
        var endpoints = await DiscoverAsync(cancellationToken);

        // Thirty-two random bytes encode to a 43-character verifier, the shortest length the proof
        // key scheme accepts.
        var verifier = Encode(RandomNumberGenerator.GetBytes(32));
        // The challenge is the unpadded base64url of the SHA-256 of the ASCII verifier, matching
        // code_challenge_method=S256; hashing any other form of the verifier makes the token
        // exchange fail.
        var challenge = Encode(SHA256.HashData(Encoding.ASCII.GetBytes(verifier)));
        var state = Encode(RandomNumberGenerator.GetBytes(16));

        // The port is only reserved while FreePort holds it, so another process can take it before
        // the listener starts; Start then throws.
        var redirectUri = $"http://127.0.0.1:{FreePort()}{RedirectPath}";

        using var listener = new HttpListener();

        // HttpListener prefixes must end in a slash, which RedirectPath supplies.
        listener.Prefixes.Add(redirectUri);
        listener.Start();

        var url = BuildAuthorizationUrl(
            endpoints.AuthorizationEndpoint,
            clientId,
            redirectUri,
            challenge,
            state,
            resource);

        browser.Open(new Uri(url));

        // Only the first request to the listener is read; WaitAsync stops waiting on cancellation
        // but leaves the listener call pending until the listener is disposed.
        var context = await listener.GetContextAsync().WaitAsync(cancellationToken);
        var code = context.Request.QueryString["code"];
        // The state must come back unchanged; a callback with a code but a different state is
        // refused, so a code from another request is never exchanged.
        var valid = code != null && context.Request.QueryString["state"] == state;

        var body = Encoding.UTF8.GetBytes(
            valid
                ? "<html><body style=\"font-family:sans-serif\"><h2>Signed in to Draritix Drive</h2>"
                    + "<p>You can close this tab.</p></body></html>"
                : "<html><body style=\"font-family:sans-serif\"><h2>Sign-in to Draritix Drive failed</h2></body></html>");

        context.Response.ContentType = "text/html; charset=utf-8";

        // The page is written before the check below, so the browser gets an answer even when
        // sign-in fails.
        await context.Response.OutputStream.WriteAsync(body, cancellationToken);
        context.Response.Close();

        if (!valid || code == null)
        {
            throw DriveFailure.Validation(
                "itgendrv111",
                "Sign-in was not completed: "
                    + (context.Request.QueryString["error"] ?? "the answer did not match the request") + ".");
        }

        return await TokenAsync(
            new Dictionary<string, string>
            {
                ["grant_type"] = "authorization_code",
                ["code"] = code,
                ["redirect_uri"] = redirectUri,
                ["client_id"] = clientId,
                ["code_verifier"] = verifier,
                ["resource"] = resource
            },
            cancellationToken);
    }

    /// <summary>
    /// Asks Connect who is logged in.
    /// </summary>
    public async Task<(string? Name, string? Email)> GetUserAsync(
        string accessToken,
        CancellationToken cancellationToken)
    {
        var endpoints = await DiscoverAsync(cancellationToken);

        if (string.IsNullOrEmpty(endpoints.UserInfoEndpoint))
        {
            // Without a user-info endpoint both name and email are null.
            return default;
        }

        using var request = new HttpRequestMessage(
            HttpMethod.Get,
            endpoints.UserInfoEndpoint);

        request.Headers.Authorization = new AuthenticationHeaderValue(
            "Bearer",
            accessToken);

        using var response = await SendAsync(request, cancellationToken);

        response.EnsureSuccessStatusCode();

        var text = await response.Content.ReadAsStringAsync(cancellationToken);

        using var document = JsonDocument.Parse(text);

        return (
            Value(document, "name")
                ?? Value(document, "preferred_username")
                ?? Value(document, "sub"),
            Value(document, "email"));

        static string? Value(JsonDocument document, string property)
        {
            return document.RootElement.TryGetProperty(property, out var value)
                ? value.GetString() is var result && result?.Length > 0 ? result : null
                : null;
        }
    }

    /// <summary>
    /// Sends a request to Draritix Connect within a trace span and logs the outcome.
    /// </summary>
    private async Task<HttpResponseMessage> SendAsync(
        HttpRequestMessage request,
        CancellationToken cancellationToken)
    {
        // Every request to Connect asks for JSON, including the token and registration calls.
        request.Headers.Accept.ParseAdd("application/json");

        var target = request.RequestUri == null
            ? "(relative)"
            : request.RequestUri.Host + request.RequestUri.AbsolutePath;

        using var span = DriveTrace.StartSpan(
            $"Draritix Connect {request.Method}",
            "itgendrv058",
            System.Diagnostics.ActivityKind.Client);

        var started = System.Diagnostics.Stopwatch.GetTimestamp();

        try
        {
            var response = await http.SendAsync(request, cancellationToken);

            DriveTrace.Write(
                "itgendrv059",
                LoggingLevel.Debug,
                $"Draritix Connect answered {(int)response.StatusCode} to {request.Method} {target}.",
                durationMs: System.Diagnostics.Stopwatch.GetElapsedTime(started).TotalMilliseconds);

            return response;
        }
        catch (Exception e)
        {
            DriveTrace.Fail(span, e);

            DriveTrace.Write(
                "itgendrv060",
                LoggingLevel.Error,
                $"Draritix Connect did not answer {request.Method} {target}: {e.GetType().Name}: {e.Message}",
                durationMs: System.Diagnostics.Stopwatch.GetElapsedTime(started).TotalMilliseconds);

            // The failure is logged and rethrown unchanged; the caller still sees the original
            // exception.
            throw;
        }
    }

    /// <summary>
    /// Builds the authorization page at Draritix Connect, with the proof key for code exchange.
    /// </summary>
    public static string BuildAuthorizationUrl(
        string authorizationEndpoint,
        string clientId,
        string redirectUri,
        string challenge,
        string state,
        string resource)
    {
        return
            authorizationEndpoint
            + "?response_type=code"
            + $"&client_id={Uri.EscapeDataString(clientId)}"
            + $"&redirect_uri={Uri.EscapeDataString(redirectUri)}"
            + $"&scope={Uri.EscapeDataString(Scopes)}"
            + $"&resource={Uri.EscapeDataString(resource)}"
            + $"&code_challenge={challenge}"
            + "&code_challenge_method=S256"
            + $"&state={state}";
    }

    private async Task<ConnectSession> TokenAsync(
        Dictionary<string, string> form,
        CancellationToken cancellationToken)
    {
        var endpoints = await DiscoverAsync(cancellationToken);

        using var request = new HttpRequestMessage(HttpMethod.Post, endpoints.TokenEndpoint)
        {
            Content = new FormUrlEncodedContent(form)
        };

        using var response = await SendAsync(request, cancellationToken);

        var text = await response.Content.ReadAsStringAsync(cancellationToken);

        if (!response.IsSuccessStatusCode)
        {
            throw DriveFailure.Validation(
                "itgendrv112",
                $"Draritix Connect refused the token request ({(int)response.StatusCode}): {text}");
        }

        using var document = JsonDocument.Parse(text);
        var root = document.RootElement;

        // Without expires_in the token is taken to last an hour.
        var expiresIn = root.TryGetProperty("expires_in", out var value) ? value.GetInt32() : 3600;

        return new ConnectSession(
            root.GetProperty("access_token").GetString() ?? string.Empty,
            root.TryGetProperty("refresh_token", out value) ? value.GetString() : null,
            DateTime.UtcNow.AddSeconds(expiresIn));
    }

    private static int FreePort()
    {
        var listener = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);

        listener.Start();

        var port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;

        // Stopping frees the port number for the HttpListener that binds it next.
        listener.Stop();

        return port;
    }

    private static string Encode(byte[] bytes)
    {
        // Turns standard base64 into unpadded base64url, as the proof key and state need.
        return Convert.ToBase64String(bytes)
            .TrimEnd('=')
            .Replace('+', '-')
            .Replace('/', '_');
    }
}
