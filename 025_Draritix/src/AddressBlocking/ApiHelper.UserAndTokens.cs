/*
 * Wraps calls to the server's REST API: reading the current user and its status, logging out,
 * posting a model to a URL, fetching tokens, and turning a failed HTTP response into an exception.
 * The user-scoped methods pass the configuration, server helper, user name and encrypted token on
 * to SendRequest, CreateEndpoints or SendHttpRequestAsync. When one of them fails, it adds the
 * user name to the exception's Data under a call-specific key and rethrows. The post method also
 * adds the URL and a token-length category. The token methods give AppTokenProvider a lambda, so
 * the provider decides when the configuration is turned into an input.
 */
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text.Encodings.Web;


using Draritix.Basics;
using Draritix.Cloud.Shared;
using Draritix.Cloud.Shared.Models;
using Draritix.Data;
using Draritix.UniversalSQL.Server;
using Draritix.UniversalSQL.Server.Integration;
using Draritix.UniversalSQL.Server.Models.Configuration;
using Draritix.Web.Core.Models;

using Microsoft.AspNetCore.Http;

using Newtonsoft.Json;

namespace AddressBlocking;

/// <summary>
/// Services to access the REST API of Draritix server.
/// </summary>
internal sealed partial class ApiHelper : ICloudClient
{
  /// <summary>
  /// Returns details for the authenticated user.
  /// </summary>
  public static async Task<UserModel> GetCurrentUser(
    GlobalState                   owner,
    ExecutionOptions              executionOptions,
    ServerConfig                  config,
    TdsCloudServerHelper          tdsServerHelper,
    string                        userName,
    string                        encryptedUserToken,
    CancellationToken             cancellationToken)
  {
    // Any failure below, whether in the request or in deserialization, reaches the catch, which
    // tags it with the user name.
    try
    {
      // The path is relative, so SendRequest resolves it against the configured server. The
      // response body is read as a UserModel. The trailing null is the last optional argument of
      // SendRequest.
      UserModel loUser =
        await
          SendRequest<UserModel>
          (
            owner,
            executionOptions,
            config,
            "/api/me",
            tdsServerHelper,
            userName,
            encryptedUserToken,
            cancellationToken,
            null
          ).
            ConfigureAwait(false);

      // The null check comes first because SendRequest may yield no user. Null or empty Gender is
      // normalized to "U": an empty Gender becomes "U", while "F" is kept.
      if (loUser                != null
          && string.IsNullOrEmpty(loUser.Gender))
      {
        loUser.Gender = "U";
      }
      
      // Null is returned as is when the request produced no user.
      return loUser;
    }
    catch (Exception ex)
    {
      // The user name is recorded under a key specific to this call, so a logged failure shows
      // whose profile lookup failed.
      ex.
        Data.
        AddOrKeepUntyped(owner,
                         executionOptions,
                         "draritix-api-helper-get-profile-user-name",
                         userName);

      // A bare throw keeps the original exception and its stack trace, now carrying the extra Data
      // entry.
      throw;
    }
  }

  /// <summary>
  /// Returns details for the status of the authenticated user.
  /// </summary>
  public static async Task<UserStatusModel> GetUserStatusModel(
    GlobalState                   owner,
    ExecutionOptions              executionOptions,
    ServerConfig                  config,
    TdsCloudServerHelper          tdsServerHelper,
    string                        userName,
    string                        encryptedUserToken,
    CancellationToken             cancellationToken)
  {
    try
    {
      // CreateEndpoints builds the endpoint object from the same credentials, and the profile
      // status is fetched through it. Both steps sit inside the try, so construction errors are
      // tagged too.
      return
        await
          CreateEndpoints(owner,
                          executionOptions,
                          config,
                          tdsServerHelper,
                          userName,
                          encryptedUserToken,
                          cancellationToken).
            GetProfileStatus(owner,
                             executionOptions).
            ConfigureAwait(false);
    }
    catch (Exception ex)
    {
      // The key differs from the one in GetCurrentUser, so logs tell the two lookups apart.
      ex.
        Data.
        AddOrKeepUntyped(owner,
                         executionOptions,
                         "draritix-api-helper-get-profile-status-user-name",
                         userName);

      throw;
    }
  }

  /// <summary>
  /// Returns the token URL for the given Cognito configuration.
  /// </summary>
  public static async Task<string> GetCognitoTokenAsync(
    GlobalState                   owner,
    ExecutionOptions              executionOptions,
    CognitoConfig                 cognitoConfig)
  {
    // The configuration is wrapped in a lambda because AppTokenProvider takes a factory rather
    // than a value.
    return
      await
        AppTokenProvider.GetTokenUrlAsync(owner,
                                          executionOptions,
                                          () => cognitoConfig).
          ConfigureAwait(false);
  }

  /// <summary>
  /// Returns an access token for the server itself.
  /// </summary>
  public static async Task<string> GetServerTokenAsync(
    GlobalState                   owner,
    ExecutionOptions              executionOptions,
    ServerConfig                  config)
  {
    // The identity provider client is built inside the lambda, so IdentityProviderClient.Get runs
    // only if and when AppTokenProvider invokes it.
    return
      await
        AppTokenProvider.GetAccessTokenAsync(owner,
                                             executionOptions,
                                             () => IdentityProviderClient.Get(owner,
                                                                              executionOptions,
                                                                              config)).
          ConfigureAwait(false);
  }

  /// <summary>
  /// Translates an unsuccessful API response into an exception.
  /// </summary>
  public static async Task<Exception> MapResponseExceptionAsync(
    GlobalState                   owner,
    ExecutionOptions              executionOptions,
    ITranslator                   translator,
    HttpResponseMessage           responseMessage)
  {
    // A missing response is thrown at once rather than returned, since there is no status or body
    // to translate.
    if (responseMessage == null)
    {
      throw new DraritixSystemException(owner,
                                         executionOptions,
                                         "itgenahr808",
                                         "Missing API response message.");
    }

    // Either RequestMessage or RequestUri may be null. In that case the URI passed on is null
    // instead of causing a NullReferenceException.
    string lsRequestUri = responseMessage.RequestMessage?.RequestUri?.ToString();

    // The response body is read as text, so the content is consumed here and is not available to
    // the caller afterwards.
    string lsResponseBody = await responseMessage.Content.ReadAsStringAsync().ConfigureAwait(false);

    // The exception is returned, not thrown, so the caller chooses where to throw it.
    return
      BuildUnsuccessfulResponseException(owner,
                                         executionOptions,
                                         translator,
                                         responseMessage.StatusCode,
                                         responseMessage.ReasonPhrase,
                                         lsResponseBody,
                                         lsRequestUri);
  }

  /// <summary>
  /// Logs out of the Draritix API server.
  /// </summary>
  public static async Task Logout(
    GlobalState                   owner,
    ExecutionOptions              executionOptions,
    ServerConfig                  config,
    TdsCloudServerHelper          tdsServerHelper,
    string                        userName,
    string                        encryptedUserToken,
    CancellationToken             cancellationToken)
  {
    try
    {
      // Unlike GetCurrentUser, the non-generic SendRequest is used, and no response body is read.
      await
        SendRequest(owner,
                    executionOptions,
                    config,
                    "/api/me/logout",
                    tdsServerHelper,
                    userName,
                    encryptedUserToken,
                    cancellationToken,
                    null)
          .
          ConfigureAwait(false);

      // The trace is written only after the request returned without an exception.
      DraritixTrace.WriteLine(owner,
                               executionOptions,
                               "API server: logged out.",
                               "itgenahr939",
                               LoggingLevel.Info,
                               tags: LoggingTags.DataGuardTags);
    }
    catch (Exception ex)
    {
      ex.
        Data.
        AddOrKeepUntyped(owner,
                         executionOptions,
                         "draritix-api-helper-logout-user-name",
                         userName);

      throw;
    }
  }

  /// <summary>
  /// Posts to <paramref name="url"/>.
  /// </summary>
  public static async Task SendRequestWithBody<T>(
    GlobalState                   owner,
    ExecutionOptions              executionOptions,
    ServerConfig                  config,
    string                        url,
    TdsCloudServerHelper          tdsServerHelper,
    T                             model,
    string                        userName,
    string                        encryptedUserToken,
    CancellationToken             cancellationToken,
    bool                          allowAnonymous,
    ITranslator                   translator)
  {
    try
    {
      // The checks run in a fixed order, so the first missing input decides which error code is
      // raised. The configuration is always checked first.
      if (config == null)
      {
        throw new DraritixSystemException(owner,
                                           executionOptions,
                                           "itgenahr798",
                                           "Missing configuration.");
      }

      // Either the server helper or the translator is enough, and only both missing is rejected.
      // Both are passed on to SendHttpRequestAsync.
      if (tdsServerHelper == null
          && translator   == null)
      {
        throw new DraritixSystemException(owner,
                                           executionOptions,
                                           "itgenahr800",
                                           "Missing HTTP context or translator.");
      }

      // For a value type T this check can never fire, since such a model is never null.
      if (model == null)
      {
        throw new DraritixSystemException(owner,
                                           executionOptions,
                                           "itgenahr802",
                                           "Missing model.");
      }

      // A null or empty URL is rejected before it reaches the Uri constructor.
      if (string.IsNullOrEmpty(url))
      {
        throw new DraritixSystemException(owner,
                                           executionOptions,
                                           "itgenahr804",
                                           "Missing URL.");
      }

      string      lsAbsoluteUrl;
      Uri         lsUri = new Uri(url, UriKind.RelativeOrAbsolute);

      if (!lsUri.IsAbsoluteUri)
      {
        // Data Guard configuration is needed only to resolve relative URLs. Absolute URLs work
        // without it.
        if (config.DataGuard == null)
        {
          throw new DraritixSystemException(owner,
                                             executionOptions,
                                             "itgentsr077",
                                             "Draritix Data Guard is not configured.");
        }

        lsAbsoluteUrl = config.DataGuard.ApiServer + url;
      }
      else
      {
        lsAbsoluteUrl = url;
      }

      // The resolved absolute URL is logged, not the URL as it was passed in.
      DraritixTrace.WriteLine(owner,
                               executionOptions,
                               $"Calling POST '{lsAbsoluteUrl}'.",
                               "itgenahr886",
                               LoggingLevel.Info,
                               tags: LoggingTags.DataGuardTags);

      // The generic argument int and the response callback returning 0 mean no result is read, and
      // the awaited value is discarded. The raw url goes to SendHttpRequestAsync, while the send
      // callback posts to the absolute URL. The pre-send callback does nothing.
      await
        SendHttpRequestAsync<int>(owner,
                                  executionOptions,
                                  config,
                                  tdsServerHelper,
                                  false,
                                  userName,
                                  url,
                                  encryptedUserToken,
                                  allowAnonymous,
                                  httpRequestMessage => Task.CompletedTask,
                                  (client,
                                   requestMessage) => SendPostAsync
                                  (
                                    cancellationToken,
                                    model,
                                    client,
                                    lsAbsoluteUrl,
                                    requestMessage
                                  ),
                                  httpResponseMessage => Task.FromResult(0),
                                  translator).
          ConfigureAwait(false);
    }
    catch (Exception ex)
    {
      // The URL and user name are attached so a failed post can be traced to its target and
      // caller.
      ex.
        Data.
        AddOrKeepUntyped(owner,
                         executionOptions,
                         "draritix-api-helper-post-url",
                         url);
      ex.
        Data.
        AddOrKeepUntyped(owner,
                         executionOptions,
                         "draritix-api-helper-post-user-name",
                         userName);

      // Only a coarse length bucket of the token is recorded, never its content. Null or empty
      // gives category-1, 1–6 characters category-2, 7–12 characters category-3, and anything
      // longer category-4. A 10-character token is recorded as category-3.
      if (string.IsNullOrEmpty(encryptedUserToken))
      {
        ex.
          Data.
          AddOrKeepUntyped(owner,
                           executionOptions,
                           "draritix-api-helper-post-user-token-indicator",
                           "category-1");
      }
      else if (encryptedUserToken.Length <= 6)
      {
        ex.
          Data.
          AddOrKeepUntyped(owner,
                           executionOptions,
                           "draritix-api-helper-post-user-token-indicator",
                           "category-2");
      }
      else if (encryptedUserToken.Length <= 12)
      {
        ex.
          Data.
          AddOrKeepUntyped(owner,
                           executionOptions,
                           "draritix-api-helper-post-user-token-indicator",
                           "category-3");
      }
      else
      {
        ex.
          Data.
          AddOrKeepUntyped(owner,
                           executionOptions,
                           "draritix-api-helper-post-user-token-indicator",
                           "category-4");
      }

      // The exception is rethrown unchanged apart from the added Data entries, so callers still
      // see the original type and stack trace.
      throw;
    }
  }

}
