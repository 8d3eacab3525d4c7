/*
 * Authorizes and sends HTTP requests for the cloud API. AuthorizeHttpRequestAsync first adds
 * default headers that carry a server access token. It then works out a user token: the one passed
 * in, one fetched from the TDS helper, or none if anonymous access is allowed. A resolved token is
 * decrypted and becomes either a Bearer header with re-encrypted credentials or a Basic
 * X-Database-Authorization header. SendHttpRequestAsync resolves a translator, packs the call
 * settings into a DataGuardCall and hands it to GuardClient.ExecuteAsync with the caller's three
 * handlers.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Draritix.Basics;
using Draritix.Cloud.Shared.Api;
using Draritix.UniversalSQL.Server.Integration;
using Draritix.UniversalSQL.Server.Models.Configuration;
using Draritix.Web.Core;

namespace AddressBlocking;

internal sealed partial class ApiHelper : ICloudClient
{
  /// <summary>
  /// Applies the necessary authorization tokens, if any, to the request.
  /// </summary>
  /// <param name="httpRequest">HTTP request to be sent.</param>
  /// <param name="userName">Specific user name.</param>
  /// <param name="encryptedUserToken">Specific encrypted user token.</param>
  public static async Task AuthorizeHttpRequestAsync
  (
    GlobalState owner,
    ExecutionOptions executionOptions,
    ServerConfig? config,
    TdsCloudServerHelper? tdsServerHelper,
    HttpRequestMessage? httpRequest,
    string? userName = null,
    string? encryptedUserToken = null,
    bool allowAnonymous = false
  )
  {
    try
    {
      if (config is null)
      {
        throw
          new DraritixSystemException
          (
            owner,
            executionOptions,
            "itgenahr794",
            "Missing configuration."
          );
      }

      if (httpRequest is null)
      {
        throw
          new DraritixSystemException
          (
            owner,
            executionOptions,
            "itgenahr796",
            "Missing HTTP request."
          );
      }

      // The server token and default headers are applied before any user check, so anonymous
      // requests still carry them.
      var accessToken =
        await
          GetServerTokenAsync(owner, executionOptions, config)
            .ConfigureAwait(false);

      AspNetCoreHelper.AddDefaultRequestHeaders(owner, executionOptions, httpRequest, null, accessToken, config.NodeName);

      // An explicit encrypted token takes precedence. Only when it is missing does a user name
      // lead to a lookup through tdsServerHelper. If a user name is given but the helper is null,
      // the token stays empty and the request fails below unless anonymous access is allowed.
      if (string.IsNullOrEmpty(encryptedUserToken))
      {
        if (string.IsNullOrEmpty(userName))
        {
          if (!allowAnonymous)
          {
            throw new DraritixSystemException
                (
                  owner,
                  executionOptions,
                  "itgenahr952",
                  "No user token for anonymous user."
                );
          }
        }
        else if (tdsServerHelper != null)
        {
          encryptedUserToken =
            tdsServerHelper.GetEncryptedUserToken(owner, executionOptions);
        }
      }

      // This is re-checked because the lookup above may also return an empty token.
      if (!string.IsNullOrEmpty(encryptedUserToken))
      {
        var decryptedUserToken =
          DecryptUserToken(owner, executionOptions, encryptedUserToken);

        if (string.IsNullOrEmpty(decryptedUserToken))
        {
          throw
            new DraritixSystemException
            (
              owner,
              executionOptions,
              "itgenahr951",
              "Authorization is missing."
            );
        }

        // The decrypted token is split at its first colon into a user part and a password part.
        // For example, "u:p" gives colon = 1, user "u" and password "p". Requiring colon > 0
        // rejects tokens that have no colon or start with one.
        var colon = decryptedUserToken.IndexOf(':', StringComparison.Ordinal);

        if (   config.DataGuard?.Connect?.Enabled == true
            && colon > 0)
        {
          var token =
            await
              EncryptCredentialsAsync
              (
                owner,
                executionOptions,
                config,
                tdsServerHelper!,
                decryptedUserToken.Substring(0, colon),
                decryptedUserToken.Substring(colon + 1)
              )
              .ConfigureAwait(false);

          httpRequest.Headers.Authorization =
            new AuthenticationHeaderValue
            (
              "Bearer",
              token
            );
        }
        else
        {
          // This branch runs when DataGuard Connect is off or the token has no usable colon. The
          // whole decrypted token is sent as UTF-8 without a BOM, base64-encoded.
          var base64 =
            Convert.ToBase64String(EncodingUtility.Utf8NoBom.GetBytes(decryptedUserToken));

          httpRequest.Headers.Add("X-Database-Authorization", "Basic " + base64);
        }
      }
      else
      {
        // This is reached when no token could be resolved, including the case of a user name with
        // no helper.
        if (!allowAnonymous)
        {
          throw
            new DraritixSystemException
            (
              owner,
              executionOptions,
              "itgenahr784",
              "Empty user token for user '" + userName + "'."
            );
        }
      }
    }
    catch (Exception ex)
    {
      // The user name is recorded in the exception's Data before the rethrow. The bare throw keeps
      // the original stack trace.
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-helper-add-authorization-user-name", userName, false);

      throw;
    }
  }

  public static async Task<TResult> SendHttpRequestAsync<TResult>
  (
    GlobalState owner,
    ExecutionOptions executionOptions,
    ServerConfig config,
    TdsCloudServerHelper? tdsServerHelper,
    bool canRetry,
    string? userName,
    string url,
    string? encryptedUserToken,
    bool allowAnonymous,
    Func<HttpRequestMessage, Task> initializeHandler,
    Func<HttpClient, HttpRequestMessage, Task<HttpResponseMessage>> requestHandler,
    Func<HttpResponseMessage, Task<TResult>> responseHandler,
    ITranslator? translator
  )
  {
    // An explicit translator wins. Otherwise one is taken from tdsServerHelper, and a missing
    // helper leaves it null.
    if (translator is null)
    {
      var translator1 =
        tdsServerHelper?.GetTranslator(owner, executionOptions);

      translator = translator1;
    }

    if (translator is null)
    {
      throw
        new DraritixSystemException
        (
          owner,
          executionOptions,
          "itgenahr954",
          "Could not determine translator."
        );
    }

    // Authorization is not applied here. It is handed to UserTokenAuthorizer along with the same
    // user name, token and anonymous flag.
    var call =
      new DataGuardCall
      {
        Owner = owner,
        ExecutionOptions = executionOptions,
        Url = url,
        Authorizer = new UserTokenAuthorizer(config, tdsServerHelper, userName, encryptedUserToken),
        ErrorMapper = new DataGuardErrorMapper(translator),
        CanRetry = canRetry,
        AllowAnonymous = allowAnonymous
      };

    // The initialize, request and response handlers are passed through unchanged, and the result
    // comes from the response handler via GuardClient.
    return
      await
        GuardClient
        .ExecuteAsync<TResult>
        (
          call,
          initializeHandler,
          requestHandler,
          responseHandler
        )
        .ConfigureAwait(false);
  }
}
