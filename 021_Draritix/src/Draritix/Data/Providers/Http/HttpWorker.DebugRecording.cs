using System;
using System.Collections.Generic;
using System.Net;

using Draritix.Basics;


namespace Draritix.Data.Providers.Http;

/// <summary>
///   HTTP utilities.
/// </summary>
public static partial class HttpWorker
{
  /// <summary>
  /// Web exceptions for network issues.
  /// </summary>
  private static readonly HashSet<WebExceptionStatus> TransientWebExceptionStatuses = new()
                                                                          {
                                                                            WebExceptionStatus.ConnectFailure,
                                                                            WebExceptionStatus.RequestCanceled,
                                                                            WebExceptionStatus.SecureChannelFailure,
                                                                            WebExceptionStatus.NameResolutionFailure,
                                                                            WebExceptionStatus.ProxyNameResolutionFailure
                                                                          };

  /// <summary>
  ///   URL schemes supported.
  /// </summary>
  private static HashSet<string> SupportedSchemes = new()
                                                     {
                                                       "http",
                                                       "https",
                                                       "init"
                                                     };

  /// <summary>
  ///   Delimiter characters in a URL.
  /// </summary>
  private static char[] UrlDelimiters = ['?', '-', '&'];

  /// <summary>
  /// Separators.
  /// </summary>
  private static string[] JoinSeparators = ["-"];

  /// <summary>
  /// Random generator for the simulation of failures.
  /// </summary>
  private static Random RandomGenerator = null;

  /// <summary>
  /// Synchronization object to secure random use.
  /// </summary>
  private static readonly object SyncRoot = new();

  /// <summary>
  /// Simulated failures, enabled by configuration.
  /// </summary>
  private static readonly (
                            string                                name,
                            Func<HttpWorkerConfig, bool>          isEnabled,
                            Func<HttpWorkerConfig, ushort>        getFailurePercentage,
                            HttpStatusCode?                       webErrorCode,
                            WebExceptionStatus                    webExceptionStatus)[] SimulatedErrorRules
    =
    [
      ("HTTP 400",    config => config.SimulateHttp400Errors,    config => config.SimulateHttp400Percentage,    HttpStatusCode.BadRequest,          WebExceptionStatus.Success),
      ("HTTP 401",    config => config.SimulateHttp401Errors,    config => config.SimulateHttp401Percentage,    HttpStatusCode.Unauthorized,        WebExceptionStatus.Success),
      ("HTTP 403",    config => config.SimulateHttp403Errors,    config => config.SimulateHttp403Percentage,    HttpStatusCode.Forbidden,           WebExceptionStatus.Success),
      ("HTTP 408",    config => config.SimulateHttp408Errors,    config => config.SimulateHttp408Percentage,    HttpStatusCode.RequestTimeout,      WebExceptionStatus.Success),
      ("HTTP 429",    config => config.SimulateHttp429Errors,    config => config.SimulateHttp429Percentage,    HttpStatusCode.TooManyRequests,     WebExceptionStatus.Success),
      ("HTTP 500",    config => config.SimulateHttp500Errors,    config => config.SimulateHttp500Percentage,    HttpStatusCode.InternalServerError, WebExceptionStatus.Success),
      ("HTTP 502",    config => config.SimulateHttp502Errors,    config => config.SimulateHttp502Percentage,    HttpStatusCode.BadGateway,          WebExceptionStatus.Success),
      ("HTTP 503",    config => config.SimulateHttp503Errors,    config => config.SimulateHttp503Percentage,    HttpStatusCode.ServiceUnavailable,  WebExceptionStatus.Success),
      ("HTTP 504",    config => config.SimulateHttp504Errors,    config => config.SimulateHttp504Percentage,    HttpStatusCode.GatewayTimeout,      WebExceptionStatus.Success),
      ("HTTP 522",    config => config.SimulateHttp522Errors,    config => config.SimulateHttp522Percentage,    (HttpStatusCode)522,                WebExceptionStatus.Success),
      ("HTTP 524",    config => config.SimulateHttp524Errors,    config => config.SimulateHttp524Percentage,    (HttpStatusCode)524,                WebExceptionStatus.Success),
      (
        "HTTP connection time out",
        config => config.SimulateHttpTimeoutErrors,
        config => config.SimulateHttpTimeoutPercentage,
        (HttpStatusCode?)null,
        WebExceptionStatus.Timeout),
      (
      "HTTP connection protocol",
      config => config.SimulateHttpProtocolErrors,
      config => config.SimulateHttpProtocolPercentage,
        (HttpStatusCode?)null,
        WebExceptionStatus.ProtocolError)
    ];

  /// <summary>
  ///   Records the timing of an HTTP fetch in the statistics.
  /// </summary>
  private static void RecordFetchTiming(
    GlobalState                 owner,
    ExecutionOptions            executionOptions,
    HttpFetchAndCacheStatistics statistics,
    double                      elapsedTimeMs)
  {
    // Every timed fetch counts once and adds its time to the total, so the average is total
    // divided by count. Fetches of 10, 20 and 30 ms give a count of 3, a total of 60, a minimum of
    // 10 and a maximum of 30.
    statistics.IncrementHttpRequestsExecuted(owner, executionOptions);

    statistics.IncrementHttpMemoryCacheMissesFetchTimeMsTotal(owner, executionOptions, elapsedTimeMs);

    // The comparisons are strict, so a time equal to the stored minimum or maximum leaves it
    // unchanged.
    if (elapsedTimeMs < statistics.GetHttpMemoryCacheMissesFetchTimeMsMin(owner, executionOptions))
    {
      statistics.SetHttpMemoryCacheMissesFetchTimeMsMin(owner, executionOptions, elapsedTimeMs);
    }

    if (elapsedTimeMs > statistics.GetHttpMemoryCacheMissesFetchTimeMsMax(owner, executionOptions))
    {
      statistics.SetHttpMemoryCacheMissesFetchTimeMsMax(owner, executionOptions, elapsedTimeMs);
    }
  }

  /// <summary>
  ///   Puts a request through the recording boundary; passes it through unchanged when no capture is active.
  /// </summary>
  private static HttpWorkerResult<T> ExecuteWithDebugRecording<T>(
    GlobalState                         owner,
    ExecutionOptions                    executionOptions,
    SqlExecutionStep                    sqlExecutionStep,
    IHttpBasedProvider                  self,
    string                              sessionIOAction,
    string                              method,
    string                              url,
    object                              body,
    string                              partitionCode,
    ObjectDefinition                    objectDefinition,
    string                              callSafeNameOverrule,
    Func<HttpWorkerResult<T>>           run)
    where T : class
  {
    // The recorder is only used when the debug context implements it and its mode is not None.
    // Otherwise no masking, hashing or positioning happens.
    if (executionOptions.PSqlDebugContext is not IPSqlDebugIoRecorder recorder
        || recorder.IoRecordingMode == PSqlDebugIoRecordingMode.None)
    {
      // The default: nothing is recorded, the request runs as usual.
      return run();
    }

    PSqlDebugIoRequest request =
      new()
      {
        // The requesting provider as it is known for display.
        Provider = self.Name,

        Method   = string.IsNullOrEmpty(method) ? "GET" : method.ToUpperInvariant(),

        // A signature travels as a credential in the query string, so the URL is masked.
        Url      = PSqlDebugIoRecordingRules.MaskUrl(url) ?? string.Empty,

        BodyHash = PSqlDebugIoRecordingRules.HashBody(body)
      };

    // The body is captured as text only where the recorder elects to keep it.
    if (body != null && recorder is IPSqlDebugIoBodyRecorder bodyRecorder
        && bodyRecorder.IsBodyTextWanted(request))
    {
      // The kept body text is masked in the same way as the URL and the answer text.
      request.BodyText = PSqlDebugIoRecordingRules.MaskBody(body);
    }

    // Positioning happens before the mode is checked so that recording and playback both see the
    // request placed. The replayed failure message quotes request.Position and request.Key.
    recorder.Position(request);

    if (recorder.IoRecordingMode == PSqlDebugIoRecordingMode.PlayBack)
    {
      // In Play mode run is never called, so no network request is made. The answer comes only
      // from the recording.
      return ReplayRecordedResponse<T>(owner, executionOptions, sqlExecutionStep, self, sessionIOAction, partitionCode, objectDefinition, callSafeNameOverrule, recorder, request);
    }

    // The answer is recorded for the replay to make it unnecessary to have the source at all.
    HttpWorkerResult<T> result;

    try
    {
      result = run();
    }
    catch (Exception exception)
    {
      // A failing run is recorded as an answer with a failure code. Replay raises that failure
      // again instead of returning a payload.
      recorder.Record(
        owner,
        executionOptions,
        request,
        new PSqlDebugIoAnswer
        {
          FailureCode    = exception.GetMessageCode(owner, executionOptions, "itgendbg014"),

          FailureMessage = PSqlDebugIoRecordingRules.MaskUrl(exception.GetAllMessages(owner, executionOptions, false, null, false, true, true, true))
        });

      // The bare throw rethrows the original exception with its stack trace after it has been
      // recorded.
      throw;
    }

    // Statistics may be null. The null-conditional reads then leave the status code, content type,
    // return URL and headers null.
    ExecutionStatistics statistics = result.ExecutionStatistics;

    PSqlDebugIoAnswer answer =
      new()
      {
        StatusCode  = statistics?.ResponseStatusCode.HasValue == true
                        ? (int)statistics.ResponseStatusCode.Value
                        : null,

        ContentType = statistics?.ResponseContentType,

        ReturnUrl   = PSqlDebugIoRecordingRules.MaskUrl(statistics?.ReturnUrl),

        Headers     = PSqlDebugIoRecordingRules.FilterHeaders(statistics?.Headers)
      };

    // The payload is either text — which may carry a credential — or binary.
    switch (result.Payload)
    {
      // A payload that is neither a string nor a byte array records neither Text nor Bytes.
      case string text:
        answer.Text = PSqlDebugIoRecordingRules.MaskAnswer(text, out bool credentialsLeftOut);

        answer.CredentialsLeftOut = credentialsLeftOut;

        break;

      case byte[] binary:
        // Binary payloads are stored as Base64 text. Replay decodes them when T is byte[].
        answer.Bytes = Convert.ToBase64String(binary);

        break;
    }

    // Only runs that return normally reach this point. A thrown run was recorded in the catch
    // block.
    recorder.Record(owner, executionOptions, request, answer);

    return result;
  }

  /// <summary>
  ///   Answers a request from the recording instead of the network.
  /// </summary>
  /// <remarks>
  ///   The session IO is registered as for a live request, a recorded failure is raised again,
  ///   and a byte array answer is restored.
  /// </remarks>
  private static HttpWorkerResult<T> ReplayRecordedResponse<T>(
    GlobalState                     owner,
    ExecutionOptions                executionOptions,
    SqlExecutionStep                sqlExecutionStep,
    IHttpBasedProvider              self,
    string                          sessionIOAction,
    string                          partitionCode,
    ObjectDefinition                objectDefinition,
    string                          callSafeNameOverrule,
    IPSqlDebugIoRecorder            recorder,
    PSqlDebugIoRequest              request)
    where T : class
  {
    // The session IO is registered as for a live request, so that the replay is indistinguishable
    // from a live run.
    SessionIOScope scope =
      self.BeginSessionIO(
        owner,
        executionOptions,
        sqlExecutionStep,
        sessionIOAction ?? "READ",
        request.Url,
        partitionCode,
        objectDefinition,
        callSafeNameOverrule);

    try
    {
      PSqlDebugIoAnswer answer;

      try
      {
        answer = recorder.PlayBack(owner, executionOptions, request);
      }
      catch (Exception exception)
      {
        // A playback failure still completes the session IO as failed before it propagates. The
        // finally block then disposes the scope.
        scope.Complete(owner, executionOptions, false, exception.Message, exception.GetMessageCode(owner, executionOptions, "itgendbg013"), null);

        throw;
      }

      // A non-null FailureCode marks a recorded failure. The inner exception carries the recorded
      // code, and its message falls back to that code when no message was recorded.
      if (answer.FailureCode != null)
      {
        // A failing recorded request is reproduced as the failure it was recorded for.
        scope.Complete(owner, executionOptions, false, answer.FailureMessage, answer.FailureCode, null);

        throw new ValidationException(
          owner,
          executionOptions,
          "itgendbg014",
          StringifyFormat.FormatSafe(
            TranslationsUtility.GetTranslationOfKeyWithDefault(
              owner,
              executionOptions,
              "fenladex_dbg014_msg_par4",
              "The recording answers request {0} of '{1}' with the failure '{2}': {3}"),
            request.Position,
            request.Key,
            answer.FailureCode,
            answer.FailureMessage),
          null,
          null,
          null,
          new ValidationException(
            owner,
            executionOptions,
            answer.FailureCode,
            answer.FailureMessage ?? answer.FailureCode));
      }

      // The session IO is completed as successful before the result is built. The scope is
      // disposed afterwards in the finally block.
      scope.Complete(owner, executionOptions, true, null, null, null);

      // The payload is restored to the shape the requesting caller expects.
      object payload =
        typeof(T) == typeof(byte[])
          ? answer.Bytes != null ? Convert.FromBase64String(answer.Bytes) : null
          : answer.Text;

      ExecutionStatistics statistics =
        new(
          answer.ReturnUrl,
          answer.Headers,
          false,
          false,
          null,
          payload switch { byte[] binary => binary.Length, string text => text.Length, _ => 0 },
          answer.ContentType,
          answer.StatusCode != null ? (HttpStatusCode)answer.StatusCode.Value : null,
          DateTime.UtcNow,
          null,
          scope.SessionIO);

      return new HttpWorkerResult<T>((T)payload!, statistics, null);
    }
    finally
    {
      // Dispose runs on every path, after Complete has already been called on the success and
      // failure paths.
      scope?.Dispose();
    }
  }
}
