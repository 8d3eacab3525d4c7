/*
 * Builds HTTP clients for DataGuard and for the Cognito-side OpenID and OAuth endpoints, and uses
 * them to fetch OpenID metadata, JSON web key sets and client-credentials tokens with retries.
 * Every client created here wraps one message handler that is built on first use and kept in a
 * static field, so connection setup and its connect timeout are shared while each client sets its
 * own overall timeout and HTTP/2 default. The three fetch methods follow the same path: validate
 * the address, log the call, loop over fresh Cognito clients with exponential backoff on
 * cancellations and HTTP request failures, then add the URL and a per-try timing record to any
 * exception that escapes before rethrowing it. Classifying status codes is delegated to
 * FailureClassifier.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Draritix.Basics;
using Draritix.Cloud.Shared.Models;
using Draritix.Data;
using Draritix.Web.Core;
using Microsoft.IdentityModel.Tokens;
using Newtonsoft.Json;

namespace Draritix.Cloud.Shared;

/// <summary>
/// Operations to connect to Draritix DataGuard via HTTPS.
/// </summary>
public static class DataGuardHelper
{
  /// <summary>
  /// The HTTP client handler.
  /// </summary>
  private static          HttpMessageHandler sharedHandler;
  /// <summary>
  /// Guards the one-time creation of sharedHandler; GetHandler takes it only when its unlocked read
  /// finds no handler yet.
  /// </summary>
  private static readonly object             sharedHandlerLock = new object();

  /// <summary>
  /// The common timeout used for short requests on data structures of AWS Cognito.
  /// </summary>
  public const int CONNECT_TIMEOUT_SEC = 15;

  /// <summary>
  /// The common timeout used for communications with DataGuard when the user is waiting for the request to complete.
  /// </summary>
  public const int INTERACTIVE_TIMEOUT_SEC = 300;

  /// <summary>
  /// The common timeout used for communications with DataGuard when the user is not waiting for the request to complete,
  /// like scheduled tasks and file uploads.
  /// </summary>
  public const int BACKGROUND_TIMEOUT_SEC = 180;

  /// <summary>
  /// Accept JSON web key set.
  /// </summary>
  public const string ACCEPT_JSON_WEB_KEY_SET = "application/jwk-set+json, application/json;q=0.9";

  /// <summary>
  /// Returns the process-wide handler, creating it on first use with double-checked locking. The
  /// owner and options of whichever caller gets here first configure the handler; the arguments of
  /// later calls are not consulted once it exists. Clients built on it pass disposeHandler: false,
  /// so disposing a client never tears down this shared handler.
  /// </summary>
  private static HttpMessageHandler GetHandler(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Reads the field once into a local, so the null test and the return see the same reference
    // without taking the lock.
    var existingInstance=
      sharedHandler;

    if (existingInstance != null)
    {
      return existingInstance;
    }

    // Slow path: several threads may reach this point together before any handler exists.
    lock (sharedHandlerLock)
    {
      // Checked again under the lock because another thread may have created the handler between
      // the unlocked read and acquiring the lock; without this check a second handler could be
      // built and one of them lost.
      if (sharedHandler == null)
      {
        // The connect timeout limits only connection establishment; the overall request timeout is
        // set per client by the methods that wrap this handler.
        sharedHandler=
          DraritixHttpClientFactory.CreateHandler(
            owner
          , executionOptions
          , new DraritixHttpClientSettings()
            {
              // Ignores the certificate for communication behind a reverse proxy.
              AcceptAnyServerCertificateOnDevelopmentWorkstation = true
            
            , ConnectTimeout = TimeSpan.FromSeconds(CONNECT_TIMEOUT_SEC)
            });
      }
    
      // May return a handler that another thread built while this one waited for the lock.
      return sharedHandler;
    }
  }

  /// <summary>
  /// Creates a new HTTP client with the correct SSL protocol.
  /// </summary>
  /// <returns>Preconfigured HTTP client to communicate with DataGuard.</returns>
  public static HttpClient GetHttpClientDataGuard(GlobalState owner, ExecutionOptions executionOptions, bool isInteractive)
  {
    // Interactive calls get 300 seconds and background calls 180; for example, isInteractive false
    // yields a client that gives up after three minutes.
    var secTimeout=
      isInteractive
        ? INTERACTIVE_TIMEOUT_SEC
        : BACKGROUND_TIMEOUT_SEC;
    
    // A new client per call over the shared handler. HTTP/2 is only the default version requested,
    // and under the default version policy a lower version may still be used.
    var client=
      new HttpClient(GetHandler(owner, executionOptions), disposeHandler: false)
      {
        Timeout =
          new TimeSpan(0, 0, secTimeout)

      , DefaultRequestVersion =
          new Version(2, 0)
          
      };

    // Only DataGuard clients receive these default request headers; the Cognito clients below are
    // left without them.
    AspNetCoreHelper.AddDefaultRequestHeaders(owner, executionOptions, client);
    
    // The caller owns the client and disposes it; the shared handler stays alive afterwards.
    return client;
  }
  
  #region Others
  
  /// <summary>
  /// Creates a new HTTP client with the correct SSL protocol for AWS Cognito.
  /// </summary>
  /// <param name="owner">Owner of the execution, like a database connection.</param>
  /// <param name="executionOptions">Options in effect to execute the statement.</param>
  /// <param name="tryCount">Number of tries, starting from zero.</param>
  /// <returns>Preconfigured HTTP client to communicate with AWS Cognito.</returns>
  public static HttpClient GetHttpClientCognito(GlobalState owner, ExecutionOptions executionOptions, int tryCount)
  {
    // Each retry in the fetch methods asks for a fresh client here, so headers set on one attempt
    // do not carry into the next. The 15-second timeout bounds the whole request, not only the
    // connect phase as it does in the handler.
    var httpClient=
      new HttpClient(GetHandler(owner, executionOptions), disposeHandler: false)
      {
        // Should be enough as no long commands start at an AWS service.
        Timeout =
          new TimeSpan(0, 0, CONNECT_TIMEOUT_SEC)

      ,  DefaultRequestVersion =
          new Version(2, 0)
      
      };

    return httpClient;
  }
  
  /// <summary>
  /// Retrieves a string from an URL via the HTTP client.
  /// </summary>
  /// <param name="httpClient">Client to use for retrieval.</param>
  /// <param name="url">URL to retrieve.</param>
  /// <param name="accept">Accept header to use in GET request.</param>
  /// <returns>Payload as a string.</returns>
  public static async Task<string> GetStringAsync(
    HttpClient httpClient
  , string   url
  , string   accept
  )
  {
    // The Accept header goes on this request rather than on the client's default headers, so one
    // client can be used with different accept values.
    using var request=
      new HttpRequestMessage(HttpMethod.Get, url);

    // ParseAdd accepts comma-separated lists with quality values, such as ACCEPT_JSON_WEB_KEY_SET,
    // and throws on malformed input.
    request.Headers.Accept.ParseAdd(accept);

    using var response=
      await httpClient.SendAsync(request);
    // Any non-2xx status throws HttpRequestException here, which the retry loops below handle
    // exactly like network failures.
    response.EnsureSuccessStatusCode();

    // The whole body is read into one string before the caller deserializes it.
    return await response.Content.ReadAsStringAsync();
  }
  
  /// <summary>
  /// Retrieves the OpenId configuration from an OpenId address.
  /// </summary>
  /// <param name="owner">Owner of the execution, like a database connection.</param>
  /// <param name="executionOptions">Options in effect to execute the statement.</param>
  /// <param name="metadataAddress">Metadata address to retrieve.</param>
  /// <returns>Open ID metadata configuration.</returns>
  public static async Task<OpenIdMetadata> GetOpenIdMetadata(
    GlobalState    owner
  , ExecutionOptions executionOptions
  , string       metadataAddress)
  {
    // Fails fast without any network call on a null or empty address; this throw comes before the
    // outer try, so it carries none of the retry diagnostics.
    if (string.IsNullOrEmpty(metadataAddress))
    {
      throw
        new DraritixSystemException(
          owner
        ,
          executionOptions
          ,"itgenchr259"
          ,"Missing metadata address."
        );
    }
    
    DraritixTrace.WriteLine(
      owner
      , executionOptions
      , "Calling GET '" + metadataAddress + "' to retrieve Open ID metadata."
      , id: "itgenchr258"
      , level: LoggingLevel.Info
    );
    
    // Stays null until a request succeeds; it is examined only after the loop.
    string? metadataJson=
      null;

    // Set only on success; otherwise the loop is left only through an exception.
    var finished=
      false;

    // Counts attempts started; it is incremented before each request, so the first failure sees 1.
    var tryCount=
      0;

    // Passed to each Delay call and adjusted from that call's result.
    var consecutiveSleeps =
      0;
    
    // One entry per attempt, successful or not, for the diagnostics attached in the outer catch.
    var requestTries=
      new List<(DateTime Start, DateTime End, HttpStatusCode? StatusCode, string? ErrorMessage)>(1);
    
    try
    {
      // The loop ends on success or when an exception escapes: either a rethrow at the retry limit
      // or any exception type not caught below.
      do
      {
        var startUtc=
          DateTime.UtcNow;
        
        HttpStatusCode? responseStatusCode=
          null;
        
        string? errorMessage=
          null;

        // Disposing the client at the end of each iteration leaves the shared handler intact
        // because of disposeHandler: false.
        using var httpClient=
          GetHttpClientCognito(
            owner
          , executionOptions
          , tryCount
          );

        try
        {
          tryCount++;

          metadataJson=
            await GetStringAsync(
              httpClient
            , metadataAddress
            , "application/json"
            );

          finished=
            true;
        }
        catch (TaskCanceledException e)
        {
          // A client timeout surfaces as TaskCanceledException, so a request that exceeds the
          // 15-second Cognito timeout is handled here.
          errorMessage=
            e.Message;
          
          // Because tryCount is incremented before the request, the ninth failure sees 9, exceeds
          // 8 and rethrows; at most nine attempts and eight sleeps occur.
          if (tryCount > 8)
          {
            throw;
          }

          // For cancelled messages.
          var sleepMillis =
            100 * (1 << tryCount);
            
          // The backoff doubles per attempt: tryCount 1 sleeps 200 ms, 2 sleeps 400 ms, and so on
          // up to 8 sleeping 25,600 ms, which adds up to 51 seconds of sleep before the final
          // attempt.
          DraritixTrace.WriteLine(
            owner
            , executionOptions
            , $"Retrieval of data failed on try #{tryCount:N0} with canceled task. Sleep {sleepMillis:N0} ms and try again."
              + ""
            , "itgenchr268"
            , LoggingLevel.Info
            , null
            , null
            , sleepMillis
            );

          // The delay helper receives the running consecutiveSleeps count; a nonzero result
          // increments it and zero resets it, so only unbroken runs of nonzero results add up.
          if (
            await ThreadUtility.Delay(
              owner
            , executionOptions
            , null
            , TimeSpan.FromMilliseconds (sleepMillis)
            , "itgenchr274"
            , "retry Open ID api retrieval"
            , null, null, consecutiveSleeps: consecutiveSleeps
            ) != 0)            
          {
            consecutiveSleeps++;
          }
          else
          {
            consecutiveSleeps=
              0;
          }
        }
        catch (HttpRequestException e)
        {
          // Covers connection failures as well as the non-success statuses raised by
          // EnsureSuccessStatusCode.
          errorMessage=
            e.Message;
          
          // Must be retryable.          
          if (tryCount > 8)
          {
            throw;
          }

          // For other errors like a timeout while connected.
          var sleepMillis =
            100 * (1 << tryCount);
            
          DraritixTrace.WriteLine(
            owner
            , executionOptions
            , $"Retrieval of data failed on try #{tryCount:N0} with web exception. Sleep {sleepMillis:N0} ms and try again."
              + ""
            , "itgenchr270"
            , LoggingLevel.Info
            , null
            , null
            , sleepMillis
            , noExecutionOptionsHandlerId: e.GetNoExecutionOptionsHandlerId()
            );

          if (
            await ThreadUtility.Delay(
              owner
            , executionOptions
            , null
            , TimeSpan.FromMilliseconds (sleepMillis)
            , "itgenchr276"
            , "retry Open ID api retrieval"
            , null, null, consecutiveSleeps: consecutiveSleeps
            ) != 0)            
          {
            consecutiveSleeps++;
          }
          else
          {
            consecutiveSleeps=
              0;
          }
        }
        finally
        {
          // Runs for every attempt, including the ones that rethrow, so the final failed try also
          // appears in the list.
          requestTries.Add((startUtc, DateTime.UtcNow, responseStatusCode, errorMessage));
        }
      }
      while (!finished);

      // A successful but empty body yields null instead of a deserialization attempt.
      if (string.IsNullOrEmpty(metadataJson))
      {
        return null;
      }

      try
      {
        return
          JsonConvert.DeserializeObject<OpenIdMetadata>( 
            metadataJson
          , BasicJsonUtility.DefaultJsonSerializerSettings
          );
      } 
      catch (Exception ex)
      {
        // Truncated storage at 4096 characters.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-metadata-json", metadataJson?.CutOutWithEllipsis(4096));
        
        // This rethrow is still inside the outer try, so the outer catch adds the URL and the try
        // history on top of the truncated JSON.
        throw;
      }
    }
    catch (Exception ex)
    {
      // Every exception that escapes, whether a retry-limit rethrow, a JSON error or an unexpected
      // type, gets these entries; the bare throw below keeps the original stack trace.
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-cognito-url", metadataAddress);
      
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-cognito-tries", tryCount);
      // Records the literal limit that the retry guards compare tryCount against.
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-cognito-max-tries", 8);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-cognito-finished", finished);

      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-cognito-try-count", tryCount);

      var tries=
        0;
      
      // Per-try keys are numbered from 0 in attempt order, with start and end times in UTC in a
      // compact, sortable form without separators.
      foreach (var requestTry in requestTries)
      {
        var (start, end, statusCode, errorMessage) =
          requestTry;
        
        ex.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-api-cognito-try-{tries}-start-utc", start.ToString("yyyyMMddHHmmssfff"));
        ex.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-api-cognito-try-{tries}-end-utc", end.ToString("yyyyMMddHHmmssfff"));
        ex.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-api-cognito-try-{tries}-status-code", statusCode);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-api-cognito-try-{tries}-error-message", errorMessage);

        tries++;
      }
      
      throw;
    }
  }

  /// <summary>
  /// Retrieves the JSON web keys from an open id address.
  /// </summary>
  /// <param name="owner">Owner of the execution, like a database connection.</param>
  /// <param name="executionOptions">Options in effect to execute the statement.</param>
  /// <param name="metadataAddress">Metadata address to retrieve the JSON keys from.</param>
  /// <returns>JSON web keys when found.</returns>
  public static async Task<JsonWebKeySet?> GetJsonWebKeySet(
    GlobalState    owner
  , ExecutionOptions executionOptions
  , string       metadataAddress)
  {
    // Same validation, logging, retry and exception path as GetOpenIdMetadata; only the Accept
    // header, the trace ids and the result type differ.
    if (string.IsNullOrEmpty(metadataAddress))
    {
      throw
        new DraritixSystemException(
          owner
        ,
          executionOptions
          ,"itgenchr049"
          ,"Missing metadata address."
        );
    }
    
    DraritixTrace.WriteLine(
      owner
      , executionOptions
      , "Calling GET '" + metadataAddress + "' to retrieve Open ID metadata."
      , id: "itgenchr050"
      , level: LoggingLevel.Info
    );
    
    string? metadataJson=
      null;

    var finished=
      false;

    var tryCount=
      0;

    var consecutiveSleeps =
      0;
    
    var requestTries=
      new List<(DateTime Start, DateTime End, HttpStatusCode? StatusCode, string? ErrorMessage)>(1);
    
    try
    {
      do
      {
        var startUtc=
          DateTime.UtcNow;
        
        HttpStatusCode? responseStatusCode=
          null;
        
        string? errorMessage=
          null;

        // A fresh client per attempt, as in the metadata retrieval, so a failed connection state
        // is not reused.
        using var httpClient=
          GetHttpClientCognito(
            owner
          , executionOptions
          , tryCount
          );
        try
        {
          tryCount++;

          // Asks for the JWK set media type first and for plain JSON at lower quality, so servers
          // that label the key set either way are accepted.
          metadataJson=
            await GetStringAsync(
              httpClient
            , metadataAddress
            , ACCEPT_JSON_WEB_KEY_SET
            );

          finished=
            true;
        }
        catch (TaskCanceledException e)
        {
          errorMessage=
            e.Message;
          
          // The same limit of nine attempts applies to both exception branches here.
          if (tryCount > 8)
          {
            throw;
          }

          // For cancelled messages.
          var sleepMillis =
            100 * (1 << tryCount);
            
          // The same doubling backoff as the metadata retrieval: 200 ms after the first failure up
          // to 25,600 ms after the eighth.
          DraritixTrace.WriteLine(
            owner
            , executionOptions
            , $"Retrieval of data failed on try #{tryCount:N0} with canceled task. Sleep {sleepMillis:N0} ms and try again."
              + ""
            , "itgenchr051"
            , LoggingLevel.Info
            , null
            , null
            , sleepMillis
            );

          if (
            await ThreadUtility.Delay(
              owner
            , executionOptions
            , null
            , TimeSpan.FromMilliseconds (sleepMillis)
            , "itgenchr052"
            , "retry Open ID api retrieval"
            , null, null, consecutiveSleeps: consecutiveSleeps
            ) != 0)            
          {
            consecutiveSleeps++;
          }
          else
          {
            consecutiveSleeps=
              0;
          }
        }
        catch (HttpRequestException e)
        {
          errorMessage=
            e.Message;
          
          // Must be retryable.          
          if (tryCount > 8)
          {
            throw;
          }

          // For other errors like a timeout while connected.
          var sleepMillis =
            100 * (1 << tryCount);
            
          DraritixTrace.WriteLine(
            owner
            , executionOptions
            , $"Retrieval of data failed on try #{tryCount:N0} with web exception. Sleep {sleepMillis:N0} ms and try again."
              + ""
            , "itgenchr053"
            , LoggingLevel.Info
            , null
            , null
            , sleepMillis
            , noExecutionOptionsHandlerId: e.GetNoExecutionOptionsHandlerId()
            );

          if (
            await ThreadUtility.Delay(
              owner
            , executionOptions
            , null
            , TimeSpan.FromMilliseconds (sleepMillis)
            , "itgenchr054"
            , "retry Open ID api retrieval"
            , null, null, consecutiveSleeps: consecutiveSleeps
            ) != 0)            
          {
            consecutiveSleeps++;
          }
          else
          {
            consecutiveSleeps=
              0;
          }
        }
        finally
        {
          requestTries.Add((startUtc, DateTime.UtcNow, responseStatusCode, errorMessage));
        }
      }
      while (!finished);

      // An empty body returns null, which the nullable return type allows callers to expect.
      if (string.IsNullOrEmpty(metadataJson))
      {
        return null;
      }

      try
      {
        // Newtonsoft fills the identity model's JsonWebKeySet using the shared default serializer
        // settings.
        return
          JsonConvert.DeserializeObject<JsonWebKeySet>( 
            metadataJson
          , BasicJsonUtility.DefaultJsonSerializerSettings
          );
      } 
      catch (Exception ex)
      {
        // Truncated storage at 4096 characters.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-metadata-json", metadataJson?.CutOutWithEllipsis(4096));
        
        // Passes through the outer catch as well, so a bad key set carries both its truncated JSON
        // and the try history.
        throw;
      }
    }
    catch (Exception ex)
    {
      // Uses the same diagnostic keys as the metadata retrieval, so failures from either call read
      // alike in logs.
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-cognito-url", metadataAddress);
      
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-cognito-tries", tryCount);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-cognito-max-tries", 8);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-cognito-finished", finished);

      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-cognito-try-count", tryCount);

      var tries=
        0;
      
      foreach (var requestTry in requestTries)
      {
        var (start, end, statusCode, errorMessage) =
          requestTry;
        
        ex.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-api-cognito-try-{tries}-start-utc", start.ToString("yyyyMMddHHmmssfff"));
        ex.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-api-cognito-try-{tries}-end-utc", end.ToString("yyyyMMddHHmmssfff"));
        ex.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-api-cognito-try-{tries}-status-code", statusCode);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-api-cognito-try-{tries}-error-message", errorMessage);

        tries++;
      }
      
      throw;
    }
  }
  
  /// <summary>
  /// Retrieves the AWS Cognito application token.
  /// </summary>
  /// <param name="owner">Owner of the execution, like a database connection.</param>
  /// <param name="executionOptions">Options in effect to execute the statement.</param>
  /// <param name="appTokenUrl">The URL for application tokens.</param>
  /// <param name="cognitoConfig">Cognito configuration.</param>
  /// <returns>Token response holding the application token.</returns>
  public static async Task<OAuthTokenResponse> GetOAuthAppToken(
    GlobalState owner, 
    ExecutionOptions executionOptions,
    string appTokenUrl,
    CognitoConfig cognitoConfig
  )
  {
    // Both checks run before the trace call, so a null configuration is never dereferenced while
    // building the log message.
    if (string.IsNullOrEmpty(appTokenUrl))
    {
      throw
        new DraritixSystemException(
          owner
        ,
          executionOptions
          ,"itgenchr263"
          ,"Missing application token URL."
        );
    }

    if (cognitoConfig == null)
    {
      throw
        new DraritixSystemException(
          owner
        ,
          executionOptions
          ,"itgenchr265"
          ,"Missing Cognito configuration."
        );
    }
    
    // Logs the client ID but not the secret.
    DraritixTrace.WriteLine(
      owner
      , executionOptions
      , $"Calling POST '{appTokenUrl}' to retrieve application token with client ID '{cognitoConfig.ClientId}'."
      , id: "itgenchr262"
      , level: LoggingLevel.Info
    );
    
    var finished=
      false;

    OAuthTokenResponse? oAuthAppToken=
      null;
    
    var tryCount=
      0;
    
    var requestTries=
      new List<(DateTime Start, DateTime End, HttpStatusCode? StatusCode, string? ErrorMessage)>(1);

    try
    {
      // Declared inside the try here, so each call starts from zero, as in the other two methods.
      var consecutiveSleeps =
        0;
      
      do
      {
        var startUtc=
          DateTime.UtcNow;
        
        HttpStatusCode? responseStatusCode=
          null;
        
        string? errorMessage=
          null;

        using var httpClient=
          GetHttpClientCognito(
            owner
          , executionOptions
          , tryCount
          );
        try
        {
          tryCount++;

          // Rebuilt on every attempt: a client-credentials grant with the ID and secret sent in
          // the form body; the capacity 3 matches the three fields.
          var formParameters=
            new Dictionary<string, string>(3);
        
          formParameters
            .AddSafe(
              owner
            , executionOptions
            , "grant_type"
            , "client_credentials"
            );

          formParameters
            .AddSafe(
              owner
            , executionOptions
            , "client_id"
            , cognitoConfig.ClientId
            );
          
          formParameters
            .AddSafe(
              owner
            , executionOptions
            , "client_secret"
            , cognitoConfig.ClientSecret
            );
            
          // Set on this attempt's fresh client, so the Accept value does not accumulate across
          // retries.
          httpClient.DefaultRequestHeaders.Accept.ParseAdd("application/json");
          
          // FormUrlEncodedContent sends the fields as application/x-www-form-urlencoded.
          var result = 
            await httpClient.PostAsync(appTokenUrl, new FormUrlEncodedContent(formParameters));

          // A rejected credential or any other non-2xx status becomes HttpRequestException and is
          // retried like a network failure, up to the same nine attempts.
          result.EnsureSuccessStatusCode();

          // If this read throws anything other than the two caught exception types, the loop ends
          // at once without a retry.
          oAuthAppToken=
            await result.Content.ReadAsAsync<OAuthTokenResponse>(
              owner
            ,
              executionOptions
            );

          finished=
            true;
        }
        catch (TaskCanceledException e)
        {
          errorMessage=
            e.Message;
          
          // Same limit as the other loops: the ninth failed attempt rethrows instead of sleeping.
          if (tryCount > 8)
          {
            throw;
          }

          // For cancelled messages.
          var sleepMillis =
            100 * (1 << tryCount);
            
          DraritixTrace.WriteLine(
            owner
            , executionOptions
            , $"Retrieval of data failed on try #{tryCount:N0} with canceled task. Sleep {sleepMillis:N0} ms and try again."
              + ""
            , "itgenchr272"
            , LoggingLevel.Info
            , null
            , null
            , sleepMillis
            );

          if (
            await ThreadUtility.Delay(
              owner
            , executionOptions
            , null
            , TimeSpan.FromMilliseconds (sleepMillis)
            , "itgenchr278"
            , "retry Open ID api retrieval"
            , null, null, consecutiveSleeps: consecutiveSleeps
            ) != 0)            
          {
            consecutiveSleeps++;
          }
          else
          {
            consecutiveSleeps=
              0;
          }
        }
        catch (HttpRequestException e)
        {
          errorMessage=
            e.Message;
          
          // Must be retryable.          
          if (tryCount > 8)
          {
            throw;
          }

          // For other errors like a timeout while connected.
          var sleepMillis =
            100 * (1 << tryCount);
            
          DraritixTrace.WriteLine(
            owner
            , executionOptions
            , $"Retrieval of data failed on try #{tryCount:N0} with web exception. Sleep {sleepMillis:N0} ms and try again."
              + ""
            , "itgenchr009"
            , LoggingLevel.Info
            , null
            , null
            , sleepMillis
            , noExecutionOptionsHandlerId: e.GetNoExecutionOptionsHandlerId()
            );

          if (
            await ThreadUtility.Delay(
              owner
            , executionOptions
            , null
            , TimeSpan.FromMilliseconds (sleepMillis)
            , "itgenchr280"
            , "retry Open ID api retrieval"
            , null, null, consecutiveSleeps: consecutiveSleeps
            ) != 0)            
          {
            consecutiveSleeps++;
          }
          else
          {
            consecutiveSleeps=
              0;
          }
        }
        finally
        {
          // Runs for every attempt, including the ones that rethrow, so a failed token request is
          // in the history too.
          requestTries.Add((startUtc, DateTime.UtcNow, responseStatusCode, errorMessage));
        }
      }
      while (!finished);

      // Reached only when the response body reads as null; this exception also passes through the
      // outer catch and gets the try history.
      if(oAuthAppToken == null)
      {
        throw
          new DraritixSystemException(
            owner
          ,
            executionOptions
            ,"itgenchr282"
            ,"Could not retrieve token."
          );
      }

      return
        oAuthAppToken;
    }
    catch (Exception e)
    {
      // Same diagnostic keys as the fetch methods, with the token URL as the recorded address; the
      // form fields, including the secret, are not recorded.
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-cognito-url", appTokenUrl);

      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-cognito-tries", tryCount);
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-cognito-max-tries", 8);
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-cognito-finished", finished);

      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-cognito-try-count", tryCount);

      var tries=
        0;
      
      foreach (var requestTry in requestTries)
      {
        var (start, end, statusCode, errorMessage) =
          requestTry;
        
        e.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-api-cognito-try-{tries}-start-utc", start.ToString("yyyyMMddHHmmssfff"));
        e.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-api-cognito-try-{tries}-end-utc", end.ToString("yyyyMMddHHmmssfff"));
        e.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-api-cognito-try-{tries}-status-code", statusCode);
        e.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-api-cognito-try-{tries}-error-message", errorMessage);

        tries++;
      }
      
      throw;
    }
  }
  #endregion
  
  #region Failure Classification

  /// <summary>
  /// Reports whether a status, which may be null, belongs to a transient class: FailureClassifier
  /// maps statusCode to a class and then tests that class.
  /// </summary>
  public static bool IsHttpStatusCodeRecoverable(GlobalState owner, ExecutionOptions executionOptions, HttpStatusCode? statusCode)
  {
    return 
      FailureClassifier.IsTransient(
        FailureClassifier.ClassifyHttpStatus(statusCode)
      );
  }

  #endregion
}
