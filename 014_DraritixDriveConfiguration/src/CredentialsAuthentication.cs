using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace Draritix.Drive.Configuration;

/// <summary>
///     The way a caller proves who he/she is towards the Draritix Credentials Server: a bearer token, or a login
///     and password.
/// </summary>
public sealed record CredentialsAuthentication(
    string? BearerToken,
    string? UserName,
    string? Password)
{
    /// <summary>
    ///     A request with a bearer token in the authorization header of the invocation.
    /// </summary>
    public static CredentialsAuthentication Bearer(string token) => new(token, null, null);

    /// <summary>
    ///     A request with a login and password in the authorization header of the invocation.
    /// </summary>
    public static CredentialsAuthentication Basic(
        string userName,
        string password) => new(null, userName, password);

    /// <summary>
    ///     Signs the invocation with the bearer token when there is one, otherwise with the login and password.
    /// </summary>
    internal void Sign(HttpRequestMessage request)
    {
        // The bearer token wins whenever it is set, even when a login and password are present as
        // well.
        request.Headers.Authorization = BearerToken is not null
                                            ? new AuthenticationHeaderValue("Bearer", BearerToken)
                                            : new AuthenticationHeaderValue(
                                                         "Basic",
                                                         Convert.ToBase64String(
                                                             Encoding.UTF8.GetBytes(UserName + ":" + Password)));
    }
}
