/*
 * Fetches application and application module models from the Data Guard API server and performs
 * authenticated GET requests against it. The three model getters build an endpoint object through
 * CreateEndpoints from the same configuration, TDS helper and user credentials, then pass the
 * lookup to it. On success they write a trace line; on failure they tag the exception with the
 * user name and IDs before rethrowing. The two SendRequest overloads validate their inputs and
 * resolve relative URLs against the configured API server address for tracing and error data. They
 * hand the HTTP exchange to SendHttpRequestAsync through callbacks: one overload only reads the
 * body, the other deserializes it from JSON into T.
 */
using Draritix.Basics;
using Draritix.Cloud.Shared.Models;
using Draritix.UniversalSQL.Server.Integration;
using Draritix.UniversalSQL.Server.Models.Configuration;

using Newtonsoft.Json;

namespace AddressBlocking;

/// <summary>
/// Implements the API calls on the Data Guard API server.
/// </summary>
internal sealed partial class
  ApiHelper
  :
  ICloudClient
{

  /// <summary>
  /// Gets the application's model.
  /// </summary>
  /// <returns>The application's model.</returns>
  internal static async Task<ApplicationModel?> GetApplication(
    GlobalState                owner,
    ExecutionOptions           executionOptions,
    ServerConfig?              config,
    TdsCloudServerHelper?      tdsServerHelper,
    Guid                       uid,
    string                   userName,
    string                   encryptedUserToken,
    CancellationToken          cancellationToken = default
  )
  {
    // Wrapping the whole call lets any failure from endpoint creation or the lookup pick up the
    // user name before it propagates.
    try
    {
      // A new endpoint object is created for each call from the passed credentials. The
      // cancellation token goes to CreateEndpoints, since the lookup itself takes only owner,
      // options and the ID.
      ApplicationModel? application =
        await
          CreateEndpoints(
            owner,
            executionOptions,
            config,
            tdsServerHelper,
            userName,
            encryptedUserToken,
            cancellationToken
          )
            .GetApplication(
               owner,
               executionOptions,
               uid
            )
            .ConfigureAwait(false);

      // The trace runs after any successful await, even when the returned model is null, so it
      // records a completed call rather than a found application.
      DraritixTrace.WriteLine(owner, executionOptions, $"API server: retrieved application with ID {uid}.", "itgenahr864", LoggingLevel.Debug,  LoggingTags.DataGuardTags);

      return application;
    }
    catch (Exception ex)
    {
      ex.Data.AddOrKeepUntyped(owner, executionOptions,  "draritix-api-helper-get-application-user-name", userName);
      // A bare throw keeps the original exception object and stack trace, so callers see the
      // source failure with the added Data entries.
      throw;
    }
  }

  /// <summary>
  /// Gets the specified application module's model.
  /// </summary>
  /// <returns>The application module's model.</returns>
  internal static async Task<ApplicationModuleModel?> GetApplicationModule(
    GlobalState                owner,
    ExecutionOptions           executionOptions,
    ServerConfig?              config,
    TdsCloudServerHelper?      tdsServerHelper,
    Guid                       uid,
    string                   userName,
    string                   encryptedUserToken,
    CancellationToken          cancellationToken = default
  )
  {
    try
    {
      // Same flow as GetApplication, but looks up the module by its own ID without an owning
      // application.
      ApplicationModuleModel? applicationModule =
        await
          CreateEndpoints(
            owner,
            executionOptions,
            config,
            tdsServerHelper,
            userName,
            encryptedUserToken,
            cancellationToken
          )
            .GetApplicationModule(
               owner,
               executionOptions,
               uid
            )
            .ConfigureAwait(false);

      DraritixTrace.WriteLine(owner, executionOptions, $"API server: retrieved application module with ID {uid}.", "itgenahr870", LoggingLevel.Debug,  LoggingTags.DataGuardTags);

      return applicationModule;
    }
    catch (Exception ex)
    {
      // The ID is stored alongside the user name so a failing lookup can be traced to the exact
      // module requested.
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-helper-get-application-module-user-name", userName);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-helper-get-application-module-uid"      , uid);
      throw;
    }
  }

  /// <summary>
  /// Gets the specified application module's model within an application.
  /// </summary>
  /// <returns>The application module's model.</returns>
  internal static async Task<ApplicationModuleModel?> GetApplicationModuleInApplication(
    GlobalState                owner,
    ExecutionOptions           executionOptions,
    ServerConfig?              config,
    TdsCloudServerHelper?      tdsServerHelper,
    Guid                       applicationUid,
    Guid                       uid,
    string                   userName,
    string                   encryptedUserToken,
    CancellationToken          cancellationToken = default
  )
  {
    try
    {
      // This GetApplicationModule overload takes the application ID first and the module ID
      // second. Swapping the two Guid arguments would still compile but query the wrong pair.
      ApplicationModuleModel? applicationModule =
        await
          CreateEndpoints(
            owner,
            executionOptions,
            config,
            tdsServerHelper,
            userName,
            encryptedUserToken,
            cancellationToken
          )
            .GetApplicationModule(
               owner,
               executionOptions,
               applicationUid,
               uid
            )
            .ConfigureAwait(false);

      DraritixTrace.WriteLine(owner, executionOptions, $"API server: retrieved application module with ID {uid}.", "itgenahr872", LoggingLevel.Debug,  LoggingTags.DataGuardTags);

      return applicationModule;
    }
    catch (Exception ex)
    {
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-helper-get-application-module-user-name"        , userName);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-helper-get-application-module-uid"             , uid);
      // The user name and module ID keys match those of GetApplicationModule, so diagnostics read
      // the same for both lookups; only the application ID gets its own key.
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-helper-get-application-module-application-uid", applicationUid);
      throw;
    }
  }

  /// <summary>
  /// Performs a GET request on the specified URL.
  /// </summary>
  internal static async Task
    SendRequest(
      GlobalState             owner
    , ExecutionOptions        executionOptions
    , ServerConfig?           config
    , string                  url
    , TdsCloudServerHelper?   tdsServerHelper
    , string                  userName
    , string                  encryptedUserToken
    , CancellationToken       cancellationToken = default
    , ITranslator?            translator = null
    )
  {
    // Declared outside the try so the catch can record how far URL resolution got; it stays null
    // if validation fails before resolution.
    string? absoluteUrl = null;

    try
    {
      if (config == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenahr940", "Missing configuration.");
      }

      // At least one of the TDS helper or the translator is required. Since translator defaults to
      // null, callers without a TDS helper must pass one.
      if (tdsServerHelper == null && translator == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenahr941", "Missing HTTP context or translator.");
      }

      if (string.IsNullOrEmpty(url))
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenahr942", "Missing URL.");
      }

      // An empty URL is already rejected above. A string that cannot be parsed as a URI throws
      // here and is still caught and annotated below.
      var relativeUri = new Uri(url, UriKind.RelativeOrAbsolute);

      if (!relativeUri.IsAbsoluteUri)
      {
        if (config.DataGuard == null)
        {
          throw new DraritixSystemException(owner, executionOptions, "itgentsr075", "Draritix Data Guard is not configured.");
        }

        // This is plain string concatenation with no separator handling, so ApiServer and the
        // relative URL must together supply exactly one slash. For example, a base ending in "/"
        // joined with "applications" gives the base followed directly by "applications".
        absoluteUrl = config.DataGuard.ApiServer + url;
      }
      else
      {
        absoluteUrl = url;
      }

      // Logs the resolved address; for absolute input it is the URL unchanged.
      DraritixTrace.WriteLine(owner, executionOptions, "Calling API GET '" + absoluteUrl + "'.", "itgenahr943", LoggingLevel.Debug,  LoggingTags.DataGuardTags);

      // SendHttpRequestAsync receives url as passed in, together with the credentials and three
      // callbacks. In this non-generic overload its result is awaited and discarded.
      await
        SendHttpRequestAsync(
             owner
           , executionOptions
           , config
           , tdsServerHelper
           , true
           , userName
           , url
           , encryptedUserToken
           , false
           , _ =>
             {
               // This callback completes at once and does nothing with its argument.
               return Task.CompletedTask;
             }
           , (
               httpClient
             , requestMessage
             ) =>
             {
               // Passing the caller's cancellation token lets the send be abandoned while in
               // progress; cancellation surfaces as an exception that the catch below annotates.
               return
                 httpClient
                   .SendAsync(
                      requestMessage
                    , cancellationToken
                   )
               ;
             }
           , (
               httpResponseMessage
             ) =>
             {
               // The body is read as a string with the same cancellation token, but this method
               // returns no value and does not pass the text on to its caller.
               return httpResponseMessage
                      .Content.ReadAsStringAsync(cancellationToken);

             }
           , translator
           )
         .ConfigureAwait(false);
    }
    catch (Exception ex)
    {
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-helper-get-url", url);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-helper-get-absolute-url", absoluteUrl);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-helper-get-user-name", userName);

      // Only a size class of the token is recorded, never its content. Null or empty gives
      // category-1, lengths 1 to 6 category-2, 7 to 12 category-3, and anything longer category-4.
      // A 10-character token fails the first two tests and lands in category-3.
      if (string.IsNullOrEmpty(encryptedUserToken))
      {
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-helper-get-user-token-indicator", "category-1");
      } else if (encryptedUserToken.Length<=6)
      {
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-helper-get-user-token-indicator", "category-2");
      } else if (encryptedUserToken.Length<=12)
      {
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-helper-get-user-token-indicator", "category-3");
      }
      else
      {
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-helper-get-user-token-indicator", "category-4");
      }

      // Rethrows the same exception after all Data entries are attached.
      throw;
    }
  }
  /// <summary>
  /// Gets the JSON result for the specified URL.
  /// </summary>
  /// <typeparam name="T">The type of deserializable object to produce.</typeparam>
  /// <returns>The result as deserialized object of a certain type.</returns>
  internal static async Task<T?>
    SendRequest<T>(
      GlobalState             owner
    , ExecutionOptions        executionOptions
    , ServerConfig?           config
    , string                  url
    , TdsCloudServerHelper?   tdsServerHelper
    , string                  userName
    , string                  encryptedUserToken
    , CancellationToken       cancellationToken = default
    , ITranslator?            translator = null
    )
  {
    // Same validation and URL resolution as the non-generic SendRequest, but with distinct message
    // codes, so logs show which overload failed.
    string? absoluteUrl = null;

    try
    {
      if (config == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenahr788", "Missing configuration.");
      }

      if (tdsServerHelper == null && translator == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenahr790", "Missing HTTP context or translator.");
      }

      if (string.IsNullOrEmpty(url))
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenahr792", "Missing URL.");
      }

      var relativeUri = new Uri(url, UriKind.RelativeOrAbsolute);

      if (!relativeUri.IsAbsoluteUri)
      {
        if (config.DataGuard == null)
        {
          throw new DraritixSystemException(owner, executionOptions, "itgentsr076", "Draritix Data Guard is not configured.");
        }

        absoluteUrl = config.DataGuard.ApiServer + url;
      }
      else
      {
        absoluteUrl = url;
      }

        DraritixTrace.WriteLine(owner, executionOptions, "Calling API GET '" + absoluteUrl + "'.", "itgenahr884", LoggingLevel.Debug,  LoggingTags.DataGuardTags);

      // Unlike the non-generic overload, the value produced by the response callback becomes this
      // method's result.
      return
        await
          SendHttpRequestAsync(
               owner
             , executionOptions
             , config
             , tdsServerHelper
             , true
             , userName
             , url
             , encryptedUserToken
             , false
             , _ =>
               {
                 return Task.CompletedTask;
               }
             , (
                 httpClient
               , requestMessage
               ) =>
               {
                 return
                   httpClient
                     .SendAsync(
                        requestMessage
                      , cancellationToken
                     )
                 ;
               }
             , async (
                 httpResponseMessage
               ) =>
               {
                 // The whole body is read into memory and then parsed by Newtonsoft.Json. A body
                 // holding the JSON literal null yields null. Malformed JSON throws inside the
                 // awaited call, so the catch below still annotates it.
                 T? deserialized
                   = JsonConvert.DeserializeObject<T>(
                       await
                         httpResponseMessage
                           .Content.ReadAsStringAsync(cancellationToken)
                    );

                 return deserialized;
               }
             , translator
             )
           .ConfigureAwait(false);
    }

    catch (Exception ex)
    {
      // These are the same keys as the non-generic overload, so diagnostics cannot tell the two
      // apart by key alone.
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-helper-get-url", url);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-helper-get-absolute-url", absoluteUrl);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-helper-get-user-name", userName);

      // Same length buckets as the non-generic overload: empty or null is category-1, up to 6
      // characters category-2, up to 12 category-3, and anything longer category-4.
      if (string.IsNullOrEmpty(encryptedUserToken))
      {
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-helper-get-user-token-indicator", "category-1");
      } else if (encryptedUserToken.Length<=6)
      {
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-helper-get-user-token-indicator", "category-2");
      } else if (encryptedUserToken.Length<=12)
      {
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-helper-get-user-token-indicator", "category-3");
      }
      else
      {
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-api-helper-get-user-token-indicator", "category-4");
      }

      // A bare rethrow preserves the original stack trace along with the attached context.
      throw;
    }
  }
}
