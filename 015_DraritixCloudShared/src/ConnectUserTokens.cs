using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Security.Cryptography;
using System.Threading.Tasks;

using Draritix.Basics;
using Draritix.Cloud.Shared.Models;
using Draritix.Web.Core;

namespace Draritix.Cloud.Shared;

/// <summary>
/// Exchanges the credentials of a person directly with Draritix Connect.
/// </summary>
/// <remarks>
/// The exchange runs the OAuth 2.0 password grant at the token endpoint of Draritix Connect.
///
/// The issued tokens are cached per person and password until a minute before they expire.
/// </remarks>
public static class ConnectUserTokens
{
    private const int ServiceFailureWaitUnitsInMs = 10_000;

    private static readonly TimeSpan LoginBucketRefillDuration = TimeSpan.FromSeconds(60);

    /// <summary>
    /// Maximum number of attempts when the answer indicates that the relaying service is temporarily over capacity.
    /// </summary>
    public const int MaxTriesWhenBusy = 3;

    /// <summary>
    /// Maximum number of milliseconds to wait for a retry requested by the 'Retry-After' header.
    /// </summary>
    public const int MaxRetryAfterMs = 10_000;

    /// <summary>
    /// Random key of 32 bytes per application instance, used to key the cache on the credentials.
    /// </summary>
    private static readonly byte[] CredentialKey = RandomNumberGenerator.GetBytes(32);

    private static readonly ConcurrentDictionary<string, CachedToken> TokenCache = new(StringComparer.Ordinal);

    /// <summary>
    /// Exchanges the credentials of a person for an access token of Draritix Connect.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="tokenUrl">Address of the token endpoint.</param>
    /// <param name="client">OAuth 2.0 client identity.</param>
    /// <param name="userName">Person to exchange.</param>
    /// <param name="password">Password of the person.</param>
    /// <returns>Result of the exchange.</returns>
    public static async Task<ConnectUserTokenResult> GetAsync(
        GlobalState owner, ExecutionOptions executionOptions,
        string tokenUrl, CognitoConfig client,
        string userName, string password)
    {
        var cacheKey = GetKey(userName, password);
        if (TokenCache.TryGetValue(cacheKey, out var cachedToken)
            && DateTime.UtcNow.Add(LoginBucketRefillDuration) < cachedToken.ExpiresUtc)
        {
            return new ConnectUserTokenResult(ConnectUserTokenOutcome.Issued, cachedToken.AccessToken, null);
        }

        HttpResponseMessage response;
        string responseText;
        try
        {
            using (var httpClient = DataGuardHelper.GetHttpClientCognito(owner, executionOptions, 0))
            {
                response = await SendWhenNotBusyAsync(owner, executionOptions, httpClient, () =>
                    {
                        var request = new HttpRequestMessage(HttpMethod.Post, tokenUrl)
                        {
                            Content = new FormUrlEncodedContent(new Dictionary<string, string>
                            {
                                ["grant_type"] = "password",
                                ["username"] = userName,
                                ["password"] = password,
                                ["client_id"] = client.ClientId ?? string.Empty,
                                ["client_secret"] = client.ClientSecret ?? string.Empty,
                            })
                        };

                        request.Headers.Accept.ParseAdd("application/json");
                        EndUserIpAddressForwarding.AddHeader(owner, executionOptions, request);
                        return request;
                    }, userName);

                responseText = await response.Content.ReadAsStringAsync();
            }
        }
        catch (Exception ex)
        {
            DraritixTrace.WriteLine(owner, executionOptions,
                $"Draritix Connect could not be reached to exchange the credentials of '{userName}': {ex.GetMessageWithData(owner,executionOptions)}",
                "itgenchr060", LoggingLevel.Error, userName: userName);

            return new ConnectUserTokenResult(ConnectUserTokenOutcome.Unavailable, null, ex.Message);
        }

        try
        {
            if (response.StatusCode == HttpStatusCode.OK)
            {
                var tokenAnswer = JsonSerializer.Deserialize<ConnectTokenAnswer>(responseText);

                if (string.IsNullOrEmpty(tokenAnswer?.AccessToken))
                {
                    return new ConnectUserTokenResult(ConnectUserTokenOutcome.Unavailable, null, "no access token in the answer");
                }

                // Bounds the memory by purging the cache when it grows large.
                if (TokenCache.Count >= 10_000)
                {
                    PurgeExpired();
                }

                TokenCache[cacheKey] = new CachedToken(
                    tokenAnswer.AccessToken,
                    DateTime.UtcNow.AddSeconds(tokenAnswer.ExpiresInSeconds > 0 ? tokenAnswer.ExpiresInSeconds : 300));

                return new ConnectUserTokenResult(ConnectUserTokenOutcome.Issued, tokenAnswer.AccessToken, null);
            }

            // A refusal arrives as a bad request with the failure code in the error description.
            var errorAnswer = response.StatusCode == HttpStatusCode.BadRequest
                ? ReadErrorAnswer(responseText)
                : null;

            var failureCode = GetFailureCode(errorAnswer?.ErrorDescription)
                              ?? errorAnswer?.ErrorCode
                              ?? $"HTTP {(int)response.StatusCode}";

            DraritixTrace.WriteLine(owner, executionOptions,
                $"Draritix Connect refused to exchange the credentials of '{userName}' with HTTP {(int)response.StatusCode:N0}, error '{errorAnswer?.ErrorCode}' and failure '{failureCode}'.",
                "itgenchr061", LoggingLevel.Warning, userName: userName);

            // A wrong name or password is an invalid grant, anything else reveals an account
            // state to fix or is not readable at all.
            var wrongCredentials = response.StatusCode == HttpStatusCode.BadRequest
                                   && string.Equals(errorAnswer?.ErrorCode, "invalid_grant", StringComparison.Ordinal)
                                   && !string.Equals(failureCode, "provider-down", StringComparison.Ordinal);

            return new ConnectUserTokenResult(
                wrongCredentials ? ConnectUserTokenOutcome.Refused : ConnectUserTokenOutcome.Unavailable,
                null, failureCode);
        }
        finally
        {
            response.Dispose();
        }
    }

    /// <summary>
    /// Sends the request while the relaying service is not temporarily over capacity.
    /// </summary>
    public static async Task<HttpResponseMessage> SendWhenNotBusyAsync(
        GlobalState owner, ExecutionOptions executionOptions, HttpClient httpClient,
        Func<HttpRequestMessage> createRequest, string naturalKey)
    {
        for (var tryNumber = 1; ; tryNumber++)
        {
            var response = await httpClient.SendAsync(createRequest());

            if (response.StatusCode != HttpStatusCode.ServiceUnavailable || tryNumber >= MaxTriesWhenBusy)
            {
                return response;
            }

            var retryAfterMs = (int)Math.Clamp(
                response.Headers.RetryAfter?.Delta?.TotalMilliseconds ?? ServiceFailureWaitUnitsInMs,
                0, MaxRetryAfterMs);

            DraritixTrace.WriteLine(owner, executionOptions,
                $"Draritix Connect answered {(int)response.StatusCode:N0} on try #{tryNumber:N0} to exchange credentials; ask again in {retryAfterMs:N0} ms as its Retry-After asks.",
                "itgenchr294", LoggingLevel.Info, null, naturalKey, retryAfterMs, tryNumber);

            response.Dispose();
            await Task.Delay(retryAfterMs);
        }
    }

    /// <summary>
    /// Picks the failure code from an OpenID Connect error description.
    /// </summary>
    /// <param name="description">Description of the error.</param>
    /// <returns>The code without its brackets, otherwise none.</returns>
    public static string GetFailureCode(string description)
    {
        if (string.IsNullOrEmpty(description) || !description.StartsWith('['))
        {
            return null;
        }

        var closingBrace = description.IndexOf(']', StringComparison.Ordinal);
        return closingBrace > 1
            ? description.Substring(1, closingBrace - 1)
            : null;
    }

    /// <summary>
    /// Keys the credentials for the cache of the exchange.
    /// </summary>
    /// <remarks>
    /// Keyed with the per-instance credential key. Keying in the password besides the name keeps
    /// a wrong password from reaching a cached token of the right one.
    /// </remarks>
    /// <param name="userName">Person being exchanged.</param>
    /// <param name="password">Password of the person.</param>
    /// <returns>Hexadecimal key of the credentials.</returns>
    public static string GetKey(string userName, string password)
    {
        using var hmac = new HMACSHA256(CredentialKey);

        return Convert.ToHexString(
            hmac.ComputeHash(Encoding.UTF8.GetBytes(userName.Trim().ToLowerInvariant() + "\n" + password)));
    }

    /// <summary>
    /// Reads the error answer of the token endpoint, otherwise none when it is not readable.
    /// </summary>
    private static ConnectTokenErrorAnswer ReadErrorAnswer(string responseText)
    {
        try
        {
            return JsonSerializer.Deserialize<ConnectTokenErrorAnswer>(responseText);
        }
        catch (JsonException)
        {
            return null;
        }
    }

    /// <summary>
    /// Drops the expired tokens of the cache of the exchange.
    /// </summary>
    private static void PurgeExpired()
    {
        var now = DateTime.UtcNow;
        foreach (var entry in TokenCache)
        {
            if (entry.Value.ExpiresUtc <= now)
            {
                TokenCache.TryRemove(entry.Key, out _);
            }
        }

        // Clears an entire still too large cache afresh.
        if (TokenCache.Count >= 10_000)
        {
            TokenCache.Clear();
        }
    }

    /// <summary>
    /// Successful answer of the OAuth token endpoint.
    /// </summary>
    [JsonDocumentation("Successful answer of the OAuth token endpoint.", Title = "Token Answer", AvailableSince = "27.0")]
    private sealed class ConnectTokenAnswer
    {
        /// <summary>
        /// The access token, sent as a bearer token in subsequent requests.
        /// </summary>
        [JsonPropertyName("access_token")]
        [JsonDocumentation("The access token, sent as a bearer token in subsequent requests.", AvailableSince = "27.0")]
        public string AccessToken { get; set; }

        /// <summary>
        /// Seconds until the access token expires.
        /// </summary>
        [JsonPropertyName("expires_in")]
        [JsonDocumentation("Seconds until the access token expires.", Example = "3600", AvailableSince = "27.0")]
        public int ExpiresInSeconds { get; set; }
    }

    /// <summary>
    /// Error answer of the OAuth token endpoint.
    /// </summary>
    [JsonDocumentation("Error answer of the OAuth token endpoint.", Title = "Token Error Answer", AvailableSince = "27.0")]
    private sealed class ConnectTokenErrorAnswer
    {
        /// <summary>
        /// OAuth error code.
        /// </summary>
        [JsonPropertyName("error")]
        [JsonDocumentation("OAuth error code.", Example = "invalid_grant", AvailableSince = "27.0")]
        public string ErrorCode { get; set; }

        /// <summary>
        /// Human-readable description of the error.
        /// </summary>
        [JsonPropertyName("error_description")]
        [JsonDocumentation("Human-readable description of the error.", AvailableSince = "27.0")]
        public string ErrorDescription { get; set; }
    }

    /// <summary>
    /// One cached token answer of the exchange.
    /// </summary>
    /// <param name="AccessToken">The access token.</param>
    /// <param name="ExpiresUtc">Point where the token expires.</param>
    private sealed record CachedToken(string AccessToken, DateTime ExpiresUtc);
}
