/*
 * Sends one HTTP POST to the Customer Service and returns the text of its answer, checked against
 * an expected ending. The method traces the request, sends the bytes with caller-chosen content
 * type and cookies under a linked cancellation token that also enforces a timeout, and strips
 * trailing whitespace and the expected ending from the reply. Failed HTTP calls are mapped back
 * into Draritix exception types when the error body is JSON describing a server-side exception.
 * Other failures are enriched with context in their Data dictionary and rethrown. Every call that
 * gets past the user agent check records call statistics and traces its duration in the finally
 * block.
 */
using System;
using System.Diagnostics;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

using Draritix.Basics.CustomerService.Models.Errors;

using Microsoft.Net.Http.Headers;

namespace Draritix.Basics;

/// <summary>
/// Provides functions to Draritix's Customer Service.
/// Normal users will not need to call these functions directly.
/// </summary>
public static partial class CustomerServiceClientUtility
{
  /// <summary>
  /// Posts data to the specified URL.
  /// </summary>
  /// <param name="owner">Owning <see cref="GlobalState"/>.</param>
  /// <param name="executionOptions">Data-related execution options.</param>
  /// <param name="userAgent">Full <i>User-Agent</i> header value.</param>
  /// <param name="uncompressedData">Raw data to post.</param>
  /// <param name="url">URL/URI where to post the data to.</param>
  /// <param name="expectedAnswerEnd">The expected string that should be returned. Also when answer is empty.</param>
  /// <param name="compress">If true, compresses the given data.</param>
  /// <param name="mimeType">A mime-type from <see cref="MimeTypes" />.</param>
  /// <param name="cookies">Collection of cookies to post with this request to the URL.</param>
  /// <param name="cancellationToken">Token which can be used to cancel the asynchronous task.</param>
  /// <param name="timeoutMs">Maximum time in milliseconds that the overall operation may take.</param>
  /// <returns>The answer, without the expected ending.</returns>
  public static async Task<string> PostUrlAsync(
    GlobalState owner
    , ExecutionOptions executionOptions
    , string userAgent
    , byte[] uncompressedData
    , string url
    , string expectedAnswerEnd
    , bool compress
    , string mimeType
    , System.Net.CookieContainer? cookies
    , CancellationToken cancellationToken
    , long timeoutMs = MS_IN_ONE_MINUTE)
  {
    // The activity is disposed when the method exits, so it spans validation, sending, error
    // mapping and the finally block.
    using var LTRC = TraceActivity.Start(owner, executionOptions, "post to Customer Service", ActivityKind.Client, null);

    // This check runs before the try block, so a missing user agent throws without registering
    // call statistics or the duration trace.
    if (string.IsNullOrEmpty(userAgent))
    {
      throw new DraritixSystemException(owner, executionOptions, "itgencsy221",
        "Missing user agent.");
    }

    // Start time shared by the statistics and the duration trace in the finally block.
    var started = DateTime.UtcNow;

    // Only the general catch sets this to false; the finally block passes it to
    // RegisterCallStatistics.
    var wasSuccessful = true;

    try
    {
      // The URL goes through HttpHelper.AnonymizeUrlWhenExternal before it is written, and the
      // uncompressed size is also passed as count3.
      DraritixTrace.WriteLine(owner, executionOptions,
        $"Post {uncompressedData.Length:N0} bytes of data to URL '{HttpHelper.AnonymizeUrlWhenExternal(owner, executionOptions, url)}' expecting answer to contain '{expectedAnswerEnd}'. Compress: {compress}.",
        "itgencsy088", LoggingLevel.Debug, startedUtc: null, text3: null, duration: null,
        count3: uncompressedData.Length, tags: LoggingTags.CustomerServiceLoggerTags);

      // The answer is always requested as JSON, whatever content type the payload is sent with.
      var acceptedMimeType = MimeTypes.ApplicationJson;

      var payload = mimeType;

      byte[]? payloadBytes;

      if (compress)
      {
        payloadBytes = CompressionUtility.CompressBytes(owner, executionOptions, uncompressedData);
      }
      else
      {
        payloadBytes = uncompressedData;
      }

      if (payloadBytes is null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgencsy219",
          "The payload is not allowed to be null.", "Please contact Draritix Support.");
      }

      if (compress)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgencsy029",
          $"Compression is not available for posting messages to the URL '{url}'.");
      }

      using var HTTPCLIENT = DraritixHttpClientFactory.CreateClient(owner, executionOptions,
        new DraritixHttpClientSettings()
        {
          CookieContainer = cookies
        });

      // The linked source cancels when either the caller's token is cancelled or timeoutMs
      // elapses, and both the send and the body read use it. With the default, the overall limit
      // is MS_IN_ONE_MINUTE milliseconds.
      using var LCTS = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);

      LCTS.CancelAfter(TimeSpan.FromMilliseconds(timeoutMs));

      using var REQUEST = new HttpRequestMessage(HttpMethod.Post, url);

      REQUEST.Content = new ByteArrayContent(payloadBytes);

      // The caller's mimeType becomes the Content-Type of the body.
      REQUEST.Content.Headers.ContentType = new(payload);

      // Headers are added without format validation, so an unusual user agent string is passed
      // through as given; the boolean result is ignored.
      REQUEST.Headers.TryAddWithoutValidation(HeaderNames.Accept, acceptedMimeType);
      REQUEST.Headers.TryAddWithoutValidation(HeaderNames.UserAgent, userAgent);

      using var RESPONSE = await HTTPCLIENT.SendAsync(REQUEST, LCTS.Token).ConfigureAwait(false);

      // A non-success status leaves the normal path here, so the body is only read for successful
      // answers.
      HttpHelper.RaiseWhenNotSuccessful(owner, executionOptions, RESPONSE);

      var messageBody = await RESPONSE.Content.ReadAsStringAsync(LCTS.Token).ConfigureAwait(false);

      // -1 stands for an answer without a Content-Length header, both in the trace text and in
      // count3.
      var contentLength = RESPONSE.Content.Headers.ContentLength ?? -1;

      DraritixTrace.WriteLine(owner, executionOptions,
        $"Response status {RESPONSE.StatusCode}, length {contentLength:N0}.", "itgencsy089", LoggingLevel.Debug,
        startedUtc: null, text3: null, duration: null, count3: contentLength, tags: LoggingTags.CustomerServiceLoggerTags);
  
      // Trailing characters from ExtensionMethods.WhiteSpacesArray are removed before the ending
      // check and are also absent from the returned text.
      var answerToCheck = messageBody.TrimEnd(ExtensionMethods.WhiteSpacesArray);

      // An empty or null expectedAnswerEnd disables the check and the trimmed answer is returned
      // whole.
      if (!string.IsNullOrEmpty(expectedAnswerEnd))
      {
        // An empty body always fails here when an ending is expected. EndsWith with a single
        // string argument uses a culture-sensitive comparison.
        if (string.IsNullOrEmpty(messageBody)
            || !answerToCheck.EndsWith(expectedAnswerEnd))
        {
          // The license info supplies the community forums URL inserted into the hint; if there is
          // no license info the placeholder gets null.
          var lie = LicenseUtility.GetLicenseInfo(owner, executionOptions);

          var communityUrl = lie?.Supporter.GetCommunityForumsUrl(owner, executionOptions);

          var validationException = new ValidationException(owner, executionOptions,
            "itgencsy030", TranslationsManual.GetTranslationOfKey(owner, executionOptions,
              "fenladex_basics_csy030_user_message"),
            TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_basics_csy030_hint2_par1").FormatSafe(communityUrl));

          // The trimmed answer is attached so whoever handles the exception can see what was
          // actually received.
          validationException.Data.AddOrKeepUntyped(owner, executionOptions,
            "draritix-datautility-post-url-received-answer",
            answerToCheck, false);

          throw validationException;
        }

        // Removes the expected ending. For example, with expectedAnswerEnd "END" and trimmed
        // answer "abcEND", the length 6 minus 3 gives 3, so "abc" is returned.
        return answerToCheck.Substring(0, answerToCheck.Length - expectedAnswerEnd.Length);
      }

      return answerToCheck;
    }
    catch (DraritixHttpException webExceptionOriginal)
    {
      DraritixTrace.WriteLine(owner, executionOptions,
        $"Web exception for async Customer Service: {webExceptionOriginal}", "itgencsy090",
        LoggingLevel.Info, startedUtc: null, text3: null, duration: null, count3: null,
        tags: LoggingTags.CustomerServiceLoggerTags, handlerId: webExceptionOriginal.GetNoExecutionOptionsHandlerId());

      // Only when this returns non-null does the error body get inspected; otherwise the original
      // exception is rethrown untouched.
      var answeredMessageTranslated = HttpHelper.TryTranslateTransportFailure(owner, executionOptions, webExceptionOriginal);

      if (answeredMessageTranslated != null)
      {
        string? body;

        if (answeredMessageTranslated.ResponsePayload != null)
        {
          body = answeredMessageTranslated.ResponseBody;

          // The content encoding and the status code are only attached when a response payload
          // exists.
          var contentEncoding = answeredMessageTranslated.ResponsePayload.GetResponseHeader("Content-Encoding");

          DraritixTrace.WriteLine(owner, executionOptions, $"Error content is encoded as '{contentEncoding}'.",
            "itgencsy091", LoggingLevel.Debug, startedUtc: null, text3: null, duration: null, count3: null,
            tags: LoggingTags.CustomerServiceLoggerTags);

          if (!string.IsNullOrEmpty(contentEncoding))
          {
            webExceptionOriginal.Data.AddOrKeepUntyped(owner, executionOptions,
              "draritix-httphelper-post-error-content-encoding", contentEncoding!);
          }

          webExceptionOriginal.Data.AddOrKeepUntyped(owner, executionOptions,
            "draritix-httphelper-post-error-status", $"{answeredMessageTranslated.StatusCode}");
        }
        else
        {
          body = null;
        }

        // Containing "{" serves as a cheap test for a JSON error body before attempting to
        // deserialize it.
        if (!string.IsNullOrEmpty(body) && body.Contains("{"))
        {
          RootObject? e;

          try
          {
            // A body that fails to parse leaves e null, and the code falls through to attach the
            // raw body as text below.
            e = _deserializeObjectWithErrorDetail<RootObject>(owner, executionOptions, body, BasicJsonUtility.DefaultJsonSerializerSettings);
          }
          catch (Exception)
          {
            DraritixTrace.WriteLine(owner, executionOptions, $"Can't convert error from Customer Service using JSON. Read as text.", "itgencsy092", LoggingLevel.Warning, startedUtc: null, text3: null, duration: null, count3: null, tags: LoggingTags.CustomerServiceLoggerTags);

            e = null;
          }

          if (e != null)
          {
            // Fallback code and translated message are used when the server left these fields
            // empty.
            var errorCodeMessage = !string.IsNullOrEmpty(e.MessageCode)
              ? e.MessageCode
              : "itgencsy306";
            var errorMessageMessage = !string.IsNullOrEmpty(e.ErrorMessage)
              ? e.ErrorMessage
              : Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_csy209_unknown_msg");

            // The known exception types are rebuilt with the server's request kind, stack trace
            // and natural key, keeping the HTTP exception as inner exception.
            if (e.ExceptionType == ExceptionTypeDraritixSystem)
            {
              throw new DraritixSystemException(owner, executionOptions, errorCodeMessage,
                errorMessageMessage, e.KindRequest, e.StackTrace, e.NaturalKey, webExceptionOriginal);
            }

            if (e.ExceptionType == ExceptionTypeDraritixSql)
            {
              throw new DraritixSqlException(owner, executionOptions, errorCodeMessage,
                errorMessageMessage, e.KindRequest, e.StackTrace, e.NaturalKey, webExceptionOriginal);
            }

            if (e.ExceptionType == ExceptionTypeValidation)
            {
              throw new ValidationException(owner, executionOptions, errorCodeMessage,
                errorMessageMessage, e.KindRequest, e.StackTrace, e.NaturalKey, webExceptionOriginal);
            }

            // This type is rebuilt with only a code and message, without server details or inner
            // exception; an empty server code gives "itgencsy210".
            if (e.ExceptionType == ExceptionTypeOther)
            {
              if (string.IsNullOrEmpty(e.MessageCode))
              {
                throw new DraritixSystemException(owner, executionOptions, "itgencsy210",
                  errorMessageMessage);
              }
              else
              {
                throw new DraritixSystemException(owner, executionOptions, errorCodeMessage,
                  errorMessageMessage);
              }
            }

            // Any other exception type ends here as "itgencsy043", carrying the HTTP status, when
            // known, and the full body in Data.
            var statusCode = answeredMessageTranslated.ResponsePayload?.StatusCode;

            var messageCustomerServiceUnspecifiedNewException = new DraritixSystemException(owner, executionOptions, "itgencsy043",
              $"An internal Customer Service error occurred of type '{e.ExceptionType}', answered with HTTP status {(int?)statusCode} and message code '{errorCodeMessage}'.");

            if (statusCode != null)
            {
              messageCustomerServiceUnspecifiedNewException.Data.AddOrKeepUntyped(owner, executionOptions, EXCEPTION_KEY_ANSWERED_HTTP_STATUS, (int)statusCode.Value, false);
            }

            messageCustomerServiceUnspecifiedNewException.Data.AddOrKeepUntyped(owner, executionOptions, EXCEPTION_KEY_ANSWERED_BODY, body, false);

            throw messageCustomerServiceUnspecifiedNewException;
          }
        }

        // Reached when the body is not JSON or could not be parsed, so the raw body text is kept
        // on the original exception.
        if (!string.IsNullOrEmpty(body))
        {
          webExceptionOriginal.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-httphelper-post-error-message",
            body, false);
        }
      }

      // Rethrowing with a bare throw keeps the original stack trace. Exceptions leaving this
      // catch, including the ones rebuilt above, are not handled by the catch blocks below.
      throw;
    }
    catch (System.Net.Sockets.SocketException socketException)
    {
      DraritixTrace.WriteLine(owner, executionOptions,
        $"Network socket exception for async Customer Service.", "itgencsy093", LoggingLevel.Info,
        startedUtc: null, text3: null, duration: null, count3: null, tags: LoggingTags.CustomerServiceLoggerTags);

      // The socket error code is stored as text so it survives serialization of the Data
      // dictionary.
      socketException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-httphelper-post-socket-error-code",
        $"{socketException.SocketErrorCode}", false);

      throw;
    }
    catch (Exception ex)
    {
      // Everything not caught above lands here, including cancellation or timeout from the linked
      // token, and gets the URL, user agent and expected ending attached.
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-post-message-url", url, false);

      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-post-message-user-agent",
        userAgent, false);
      wasSuccessful = false;

      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-post-message-expected-answer", expectedAnswerEnd, false);

      throw;
    }
    finally
    {
      // The finally block runs after a return as well as after any exception from the try block.
      // The elapsed time is computed separately for the statistics and for the trace, so the two
      // values can differ slightly.
      RegisterCallStatistics(wasSuccessful, (DateTime.UtcNow - started)
        .TotalMilliseconds);

      { var capture1 = (DateTime.UtcNow - started).TotalMilliseconds; DraritixTrace.WriteLine(owner, executionOptions, $"POST took {capture1:N0} ms on '{HttpHelper.AnonymizeUrlWhenExternal(owner, executionOptions, url)}'.", "itgencsy094", LoggingLevel.Debug, startedUtc: null, text3: null, duration: capture1, count3: null, tags: LoggingTags.CustomerServiceLoggerTags); };
    }
  }
}
