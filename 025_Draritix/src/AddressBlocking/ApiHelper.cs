/*
 * Builds the pieces behind the shared DataGuard client and turns failed API responses into
 * Draritix exceptions. An endpoints wrapper is created over a DataGuardTransport. The transport is
 * built from the caller's config, TDS helper and user credentials. UserTokenAuthorizer and
 * DataGuardErrorMapper hand authorization and response mapping back to static methods of this
 * class. BuildUnsuccessfulResponseException decides, from the status code and the shape of the
 * response body, which exception to return. User-token helpers encrypt, decrypt and prefix the
 * token strings that the authorizer forwards.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Draritix.Basics;
using Draritix.Cloud.Shared.Api;
using Draritix.Data;
using Draritix.UniversalSQL.Server.Integration;
using Draritix.UniversalSQL.Server.Models.Configuration;
using Draritix.Web.Core;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;


namespace AddressBlocking;


/// <summary>
/// API helper.
/// </summary>
internal sealed partial class ApiHelper : ICloudClient
{
  #region DataGuard shared JSON client

  /// <summary>
  /// Creates the DataGuard endpoints wrapper for the DataGuard generated endpoint methods.
  /// </summary>
  private static DataGuardEndpoints CreateEndpoints(
    GlobalState owner, 
    ExecutionOptions executionOptions,
    ServerConfig config,
    TdsCloudServerHelper tdsServerHelper,
    string userName,
    string encryptedUserToken,
    CancellationToken cancellationToken) =>
    new(new DataGuardTransport(owner, executionOptions, config, tdsServerHelper, userName, encryptedUserToken, cancellationToken));

  /// <summary>
  /// Reads DataGuard statistics collected by the process-wide shared client.
  /// </summary>
  public static (long totalCalls, long totalViaProcessCache, long totalViaPartnerRelayCache, long totalViaPartnerCache, DateTime lastCallUtc)
    PeekStatistics()
  {
    // Static call, so the counters come from GuardStatistics and not from this instance; every
    // caller reads the same numbers.
    return GuardStatistics.Peek();
  }

  /// <summary>
  /// Reads and resets the DataGuard statistics collected by the process-wide shared client.
  /// </summary>
  public (long, long, long, long, DateTime) FetchAndResetStatistics(GlobalState owner, ExecutionOptions executionOptions, HttpContext httpContext)
  {
    // Goes straight to GuardStatistics, so the owner, options and HTTP context passed in do not
    // change the result.
    return GuardStatistics.FetchAndReset();
  }


  #endregion


  #region Initialization support

  /// <summary>
  /// Call authorizer for the shared DataGuard client.
  /// </summary>
  private sealed class UserTokenAuthorizer
    : IDataGuardAuthorizer
  {
    /// <summary>
    /// Config, helper and credentials are captured once at construction and forwarded unchanged on
    /// every AuthorizeAsync call.
    /// </summary>
    private readonly ServerConfig serverConfig;
    private readonly TdsCloudServerHelper tdsHelper;
    private readonly string userName2;
    private readonly string encryptedUserToken2;

    public UserTokenAuthorizer(
      ServerConfig config,
      TdsCloudServerHelper tdsServerHelper,
      string userName,
      string encryptedUserToken)
    {
      this.serverConfig = config;
      this.tdsHelper = tdsServerHelper;
      this.userName2 = userName;
      this.encryptedUserToken2 = encryptedUserToken;
    }

    public Task AuthorizeAsync(GlobalState owner, ExecutionOptions executionOptions, HttpContext httpContext, HttpRequestMessage httpRequest, bool allowAnonymous)
    {
      // Authorizes with the credentials captured in the constructor, not with anything taken from
      // the incoming HttpContext.
      return ApiHelper.AuthorizeHttpRequestAsync(owner, executionOptions, serverConfig, tdsHelper, httpRequest, userName2, encryptedUserToken2, allowAnonymous);
    }

    public void DescribeFailure(GlobalState owner, ExecutionOptions executionOptions, Exception exception)
    {
      // Records only a length bucket for the encrypted token, never its text: null or empty gives
      // category-1, up to 6 characters category-2, up to 12 category-3, anything longer
      // category-4. For example, a 10-character token gives category-3.
      var tokenCategory =
        string.IsNullOrEmpty(encryptedUserToken2)
          ? "category-1"
          : (encryptedUserToken2.Length <= 6
              ? "category-2"
              : (encryptedUserToken2.Length <= 12
                  ? "category-3"
                  : "category-4"));

      // AddOrKeepUntyped is used so that values already on the exception are not overwritten when
      // the same failure is described twice.
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-execute-user-name", userName2);
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-execute-user-token-indicator", tokenCategory);
    }
  }

  /// <summary>
  /// Error mapper for the shared DataGuard client.
  /// </summary>
  private sealed partial class DataGuardErrorMapper
    : IDataGuardErrorMapper
  {
    private readonly ITranslator Translator;

    public DataGuardErrorMapper(ITranslator translator)
    {
      this.Translator = translator;
    }

    public Task<Exception> MapResponseAsync(GlobalState owner, ExecutionOptions executionOptions, HttpResponseMessage response)
    {
      // Passes the translator given at construction, so messages for failed responses are
      // localized through it.
      return ApiHelper.MapResponseExceptionAsync(owner, executionOptions, Translator, response);
    }
  }

  #endregion


  #region Handle APIs results


  private static async Task<T> RequestModelAsync<T>(
    GlobalState owner,
    ExecutionOptions executionOptions,
    ServerConfig config, 
    string url, 
    TdsCloudServerHelper tdsServerHelper,
    T model,
    string userName,
    string encryptedUserToken,
    CancellationToken cancellationToken)
  {
    // Request and response share the model type T, and no translator is passed on (null last
    // argument).
    return await RunModelRequestAsync<T, T>(owner, executionOptions, config, url, tdsServerHelper, model, userName, encryptedUserToken, cancellationToken, null);
  }

  private static async Task<T> RequestModelNoTranslatorAsync<T>(
    GlobalState owner,
    ExecutionOptions executionOptions,
    ServerConfig config, 
    string url, 
    TdsCloudServerHelper tdsServerHelper,
    T model,
    string userName,
    string encryptedUserToken,
    CancellationToken cancellationToken)
  {
    // Makes the same RunModelRequestAsync call as RequestModelAsync: one type for request and
    // response, and a null last argument.
    return await RunModelRequestAsync<T, T>(owner, executionOptions, config, url, tdsServerHelper, model, userName, encryptedUserToken, cancellationToken, null);
  }

  /// <summary>
  /// Maps a request exception.
  /// </summary>
  private static Exception MapRequestException(
    GlobalState owner,
    ExecutionOptions executionOptions,
    ITranslator translator,
    HttpRequestException exception)
  {
    // Returns the HttpRequestException itself, so callers keep its original type and stack trace.
    return exception;
  }

  /// <summary>
  /// Builds the exception for an unsuccessful response of the API server.
  /// </summary>
  private static Exception BuildUnsuccessfulResponseException(
    GlobalState owner,
    ExecutionOptions executionOptions,
    ITranslator translator,
    HttpStatusCode statusCode,
    string? reasonPhrase,
    string? content,
    string? requestUrl)
  {
    // Logs the raw status, reason and full body before any branching, so every path has at least
    // one error trace.
    DraritixTrace.WriteLine(
      owner,
      executionOptions,
      $"Response message has status code {statusCode} - {reasonPhrase}: {content}",
      "itgenahr900",
      LoggingLevel.Error,
      tags: LoggingTags.DataGuardTags);

    Exception exception;

    // A fresh ID per failure. It links the trace lines below to the exception built in the
    // branches that pass errorId.
    var errorId = Uuid7Utility.CreateNew();

    // A 404 skips all body inspection and carries the request URL in the exception.
    if (statusCode == HttpStatusCode.NotFound)
    {
      exception =
        new DraritixSystemException(
          owner,
          executionOptions,
          "itgenahr806",
          "API returned not found error.",
          null,
          null,
          requestUrl,
          null,
          false,
          errorId);
    }
    else
    {
      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"API server returned HTTP status code '{statusCode}' (ID '{errorId}').",
        "itgenahr902",
        LoggingLevel.Error,
        tags: LoggingTags.DataGuardTags);

      // Empty or null content is only logged here; further down it ends in a null errorResponse
      // and the generic itgenahr780 exception.
      if (string.IsNullOrEmpty(content))
      {
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"Received no JSON from remote server with error message, ID '{errorId}', URL '{requestUrl}'.",
          "itgenahr904",
          LoggingLevel.Error,
          tags: LoggingTags.DataGuardTags);
      }
      else
      {
        // The preview is cut to 1024 characters, while the full length is logged as a number next
        // to it.
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"Received {content.Length:N0} characters of JSON (ID '{errorId}', URL '{requestUrl}'): {content.CutOutWithEllipsis(1024)}",
          "itgenahr906",
          LoggingLevel.Error,
          null,
          null,
          null,
          content.Length,
          LoggingTags.DataGuardTags);
      }

      // A null body gives -1 through the null-coalescing operator, so the HTML branch is skipped
      // without a null check.
      var htmlPosition = content?.IndexOf("<!DOCTYPE html") ?? -1;

      // Only a doctype starting at index 0 to 4 counts as an HTML error page. With "\n<!DOCTYPE
      // html>" the index is 1 and the HTML branch runs. With the doctype at index 10, the body
      // goes on to the JSON parsing path.
      if (htmlPosition >= 0 && htmlPosition < 5)
      {
        // An HTML page gives no usable error detail, so only the status code decides the exception
        // here.
        if (statusCode == HttpStatusCode.Unauthorized)
        {
          // When the server supplies a reason phrase, it is placed into the translated message;
          // otherwise a fixed translated text is used.
          if (!string.IsNullOrEmpty(reasonPhrase))
          {
            exception =
              new ValidationException(
                owner,
                executionOptions,
                "itgenahr826",
                StringifyFormat.FormatSafe(translator.GetTranslationOfKey(owner, executionOptions, "fenladex_uss_ahr130_user_message_par1"), reasonPhrase),
                null,
                null,
                null,
                null,
                false,
                errorId);
          }
          else
          {
            exception =
              new ValidationException(
                owner,
                executionOptions,
                "itgenahr778",
                translator.GetTranslationOfKey(owner, executionOptions, "fenladex_uss_ahr101_user_message"),
                null,
                null,
                null,
                null,
                false,
                errorId);
          }
        }
        else if (statusCode == HttpStatusCode.InternalServerError)
        {
          exception =
            new DraritixSystemException(
              owner,
              executionOptions,
              "itgenahr810",
              "Error message associated with server error is incomplete.",
              null,
              null,
              null,
              null,
              false,
              errorId);
        }
        else
        {
          exception =
            new DraritixSystemException(
              owner,
              executionOptions,
              "itgenahr812",
              "Error message associated with error from API server is incomplete.",
              null,
              null,
              null,
              null,
              false,
              errorId);
        }
      }
      else
      {
        try
        {
          // Stays null when the body is empty, does not look like JSON, or deserializes to null
          // (for example the text "null"). All three cases lead to the generic branch below.
          ApiErrorResponse? errorResponse;

          if (!string.IsNullOrEmpty(content))
          {
            if (DataUtility.IsTextPossiblyJson(content))
            {
              try
              {
                errorResponse = JsonConvert.DeserializeObject<ApiErrorResponse>(content, BasicJsonUtility.DefaultJsonSerializerSettings);
              }
              catch (Exception jsonException)
              {
                // Attaches up to 4096 characters of the unreadable body so the failing JSON can be
                // inspected from the exception.
                jsonException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-bridgeonline-error-json", content.CutOutWithEllipsis(4096));

                throw;
              }
            }
            else
            {
              DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Could not deserialize API answer '" + content + "'.",
                "itgenahr982",
                LoggingLevel.Debug);

              errorResponse = null;
            }
          }
          else
          {
            errorResponse = null;
          }

          if (errorResponse != null)
          {
            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"Found proper API error response with ID '{errorResponse.Uid}', code {errorResponse.MessageCode} on remote request '{errorResponse.RequestId}': {errorResponse.Message} ({errorResponse.KindRequest}).",
              "itgenahr908",
              LoggingLevel.Debug,
              tags: LoggingTags.DataGuardTags);

            // A well-formed remote error becomes a ValidationException carrying the server's own
            // message code, message, kind and Uid. The locally generated errorId is not used here.
            exception =
              new ValidationException(
                owner,
                executionOptions,
                errorResponse.MessageCode,
                errorResponse.Message,
                errorResponse.KindRequest,
                null,
                $"{errorResponse.Uid}",
                null,
                false,
                errorResponse.Uid,
                errorResponse.IsRecoverable);

            // The retry hint is only set when the server sent RetryAfterSec.
            if (errorResponse.RetryAfterSec.HasValue)
            {
              RetryAfterUtility.SetRetryAfterSeconds(owner, executionOptions, exception, errorResponse.RetryAfterSec.Value);
            }

            // Keeps the remote request ID so the failure can be matched with server-side records.
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-remote-request-id", errorResponse.RequestId);
          }
          else
          {
            // Built first so that, for a 401, it can become the inner exception of the translated
            // ValidationException below.
            exception =
              new DraritixSystemException(
                owner,
                executionOptions,
                "itgenahr780",
                $"Error reading error message from API server with status '{statusCode}'.",
                null,
                null,
                null,
                null,
                false,
                errorId);

            // For any status other than 401, the itgenahr780 system exception is returned as is.
            if (statusCode == HttpStatusCode.Unauthorized)
            {
              if (!string.IsNullOrEmpty(reasonPhrase))
              {
                exception =
                  new ValidationException(
                    owner,
                    executionOptions,
                    "itgenahr824",
                    StringifyFormat.FormatSafe(translator.GetTranslationOfKey(owner, executionOptions, "fenladex_uss_ahr129_user_message_par1"), reasonPhrase),
                    null,
                    null,
                    null,
                    exception);
              }
              else
              {
                exception =
                  new ValidationException(
                    owner,
                    executionOptions,
                    "itgenahr820",
                    translator.GetTranslationOfKey(owner, executionOptions, "fenladex_uss_ahr127_user_message"),
                    null,
                    null,
                    null,
                    exception);
              }
            }
          }
        }
        catch (ValidationException)
        {
          // Lets any ValidationException from the try block leave unchanged, instead of being
          // replaced by one of the status-based system exceptions below.
          throw;
        }
        catch (Exception readException)
        {
          // Reached when reading or parsing the body threw. The status code chooses the message,
          // and the read exception becomes the inner exception.
          switch (statusCode)
          {
            // A 500 whose body could not be read is reported as the server being down, with a
            // retry hint.
            case HttpStatusCode.InternalServerError:
              exception =
                new DraritixSystemException(
                  owner,
                  executionOptions,
                  "itgenahr814",
                  "The API server is down.",
                  "Please try again later.",
                  null,
                  null,
                  readException,
                  false,
                  errorId);
              break;

            // A 401 whose body could not be read points the user to the credentials configuration.
            case HttpStatusCode.Unauthorized:
              exception =
                new DraritixSystemException(
                  owner,
                  executionOptions,
                  "itgenahr816",
                  "Can not read data from API server due to an authorziation error.",
                  "Please correctly configure credentials.",
                  null,
                  null,
                  readException,
                  false,
                  errorId);
              break;

            // A 502 is reported as a malfunctioning server, with a retry hint.
            case HttpStatusCode.BadGateway:
              exception =
                new DraritixSystemException(
                  owner,
                  executionOptions,
                  "itgenahr782",
                  "The API server is malfunctioning.",
                  "Please try again later.",
                  null,
                  null,
                  readException,
                  false,
                  errorId);
              break;

            // Every other status gets a generic message naming the status code.
            default:
              exception =
                new DraritixSystemException(
                  owner,
                  executionOptions,
                  "itgenahr818",
                  $"Error reading data from API server due to status {statusCode}.",
                  "Please try again later.",
                  null,
                  null,
                  readException,
                  false,
                  errorId);
              break;
          }
        }
      }
    }

    // Added on every path, including 404, so the failing URL is always on the returned exception.
    exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-helper-handle-unsuccessful-url", requestUrl);

    // The exception is returned, not thrown, so the caller decides when to raise it.
    return exception;
  }

  #endregion


  #region User tokens

  /// <summary>
  /// Formats the user token.
  /// </summary>
  public string FormatUserToken(GlobalState owner, ExecutionOptions executionOptions, string userToken)
  {
    // Prefixes the token as given, without encrypting or checking it.
    return "DraritixUserToken-" + userToken;
  }

  /// <summary>
  /// Decrypts the encrypted user token.
  /// </summary>
  internal static string DecryptUserToken(GlobalState owner, ExecutionOptions executionOptions, string encryptedUserToken)
  {
    // Null and empty are rejected before decryption is attempted, with error code itgenahr822.
    if (string.IsNullOrEmpty(encryptedUserToken))
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenahr822",
        "Missing token for decryption.");
    }

    return SecurityUtility.DecryptPasswordStrongKeyBase64(owner, executionOptions, encryptedUserToken);
  }

  /// <summary>
  /// Encrypts the combination of user name and password into a user token.
  /// </summary>
  public string EncryptUserToken(GlobalState owner, ExecutionOptions executionOptions, string userName, string password)
  {
    // Joins name and password with a colon before encryption, so the token holds both in one
    // encrypted string.
    var combined = userName + ":" + password;

    return SecurityUtility.EncryptPasswordStrongKeyBase64(owner, executionOptions, combined, true);
  }

  /// <summary>
  /// Ensures the API returned a value.
  /// </summary>
  private static void EnsureNotNull<T>(
    GlobalState owner,
    ExecutionOptions executionOptions,
    TdsCloudServerHelper tdsServerHelper,
    [NotNull] T item,
    string errorCode)
  {
    // The [NotNull] attribute lets the compiler treat item as non-null after this method returns
    // normally. On null, the caller's errorCode identifies where the value was missing.
    if (item is null)
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        errorCode,
        "API returns null value.");
    }
  }

  #endregion
}
