/*
 * Sends an already configured HTTP request, reads the uncompressed response body as a string and
 * records the attempt as session input/output. A tracing span is opened first, and the request is
 * timed around GetResponse. A WebException thrown while reading the body can be suppressed, which
 * returns null. Any exception reaching the outer handler is captured on the span and may still
 * yield the server's error body. Web errors are suppressed only when errorSuppressed is set, and
 * anything else becomes a DraritixSqlException. The finally block ends the span, disposes the
 * response and registers timings, sizes and error details on every path.
 */
using System;
using System.Net;
using Draritix.Basics;

namespace Draritix.Data.OAuth;

/// <summary>
/// Background processing provider for OAuth. Not visible.
/// </summary>
public partial class OAuthBackgroundProvider : GenericServiceDataProvider, IOAuthProvider, IBasicProviderInfo
{
  /// <summary>
  /// Reads the data from the sockets webservice instantiated using the specified context (e.g. query information, cache).
  /// </summary>
  /// <param name="globalState">Global state.</param>
  /// <param name="executionOptions">Context containing e.g. the query information, optionally cache object.</param>
  /// <param name="sqlExecutionStep">SQL execution step summary information.</param>
  /// <param name="errorSuppressed">Whether or not to suppress web errors.</param>
  /// <param name="webRequest">Request configured for download.</param>
  /// <param name="messageCode">Message code associated with the downloaded data.</param>
  /// <param name="tableName">Table name.</param>
  /// <param name="responseUrl">Response URL.</param>
  /// <returns>Downloaded data.</returns>
  private string ReadDataFromSocketsWebService(
    GlobalState globalState,
    ExecutionOptions executionOptions,
    SqlExecutionStep? sqlExecutionStep,
    HttpWebRequest webRequest,
    string messageCode,
    string? tableName,
    bool errorSuppressed,
    out string responseUrl)
  {
    // Stays null unless a body is read, so callers must handle null when a suppressed failure had
    // no readable response.
    string result = null;
    // Accumulates only the milliseconds spent waiting inside GetResponse, kept apart from the
    // total duration.
    long waitDowload = 0;
    var bytesIn = 0L;

    // These outcome values are filled on each path and consumed by RegisterSessionIO in the
    // finally block.
    var haveSuccessDownload = false;
    string invocationError = null;
    string invocationMessageCode = null;
    // Single start time shared by the wait measurement and the total duration.
    var before = DateTime.UtcNow;

    HttpWebResponse? response = null;

    responseUrl = null;

    // The span may be null, for example when executionOptions is null, so every later use goes
    // through the null-conditional operator.
    var elasticApmSpanStartInformation =
      executionOptions?.StartActivityLocked(
        globalState,
        "OAuth Background " + webRequest.Method,
        "request",
        "http",
        null,
        "itgenobr133");

    elasticApmSpanStartInformation?.SetLabel("nk", webRequest.RequestUri?.ToString());
    elasticApmSpanStartInformation?.SetLabel("table", tableName);

    try
    {
      try
      {
        // Counted before sending, so failed attempts still report the request size.
        bytesIn += webRequest.GetHttpGetWebRequestEstimatedSize();

        try
        {
#pragma warning disable SYSLIB0014
          // HttpWebRequest throws WebException for non-success status codes, sending those cases
          // to the outer handler.
          response = (HttpWebResponse) webRequest.GetResponse();
#pragma warning restore SYSLIB0014
        }
        finally
        {
          // Runs even when GetResponse throws, so a failed request still records its wait time.
          waitDowload += (long) (DateTime.UtcNow - before).TotalMilliseconds;
        }

        // ResponseUri reflects any redirects, so this can differ from the request URI.
        responseUrl = response.ResponseUri.AbsoluteUri;

        DraritixTrace.WriteLine(
          globalState,
          executionOptions,
          "Get answer on URL.",
          "itgenobr142",
          null,
          null,
          null,
          null,
          LoggingLevel.Info,
          LoggingTags.OAuthTags,
          messageCode);

        try
        {
          result =
            HttpHelper.GetUncompressedAnswerFromWebResponse(
              globalState,
              executionOptions,
              response,
              null,
              out _,
              out _,
              out _);

          haveSuccessDownload = true;
          invocationError = null;
          invocationMessageCode = null;
        }
        catch (WebException webException)
        {
          // Suppression here returns without rethrowing, so the outer handler is never reached for
          // this error.
          if (errorSuppressed)
          {
            DraritixTrace.WriteLine(
              globalState,
              executionOptions,
              $"Suppressing web error when logging on: {webException}",
              "itgenobr198",
              null,
              null,
              null,
              null,
              LoggingLevel.Debug,
              LoggingTags.OAuthTags,
              messageCode);

            haveSuccessDownload = false;

            result = null;
            invocationError = webException.GetAllMessages(globalState, executionOptions, false, null, true);
            invocationMessageCode = webException.GetMessageCode(globalState, executionOptions, "itgenobr065");
          }
          else
          {
            throw;
          }
        }
      }
      catch (Exception ex)
      {
        // Captured before any suppression decision, so suppressed errors still appear on the span.
        elasticApmSpanStartInformation?.CaptureException(
          globalState,
          executionOptions,
          ex,
          false);

        try
        {
          // A WebException carrying an HTTP response, such as an error status, has its body read
          // so the caller receives the server's error text.
          if (ex is WebException webExWithResponse && webExWithResponse.Response is HttpWebResponse httpWebResponseWithResponse)
          {
            responseUrl = httpWebResponseWithResponse.ResponseUri.AbsoluteUri;

            result =
              HttpHelper.GetUncompressedAnswerFromWebResponse(
                globalState,
                executionOptions,
                httpWebResponseWithResponse,
                webExWithResponse,
                out _,
                out _,
                out _);
          }
          else
          {
            result = null;
          }
        }
        catch (Exception)
        {
          // A failure while reading the error body is swallowed so the original exception is the
          // one reported.
          result = null;
        }

        haveSuccessDownload = false;

        // Computed before rethrowing so both the thrown exception and the finally block's
        // registration carry the same message and code.
        invocationError = ex.GetAllMessages(globalState, executionOptions, false, null, false);
        invocationMessageCode = ex.GetMessageCode(globalState, executionOptions, "itgenobr066");

        // Only web errors can be suppressed; any other exception is always rethrown as a
        // DraritixSqlException.
        if (ex is WebException && errorSuppressed)
        {
          DraritixTrace.WriteLine(
            globalState,
            executionOptions,
            $"Suppressing error when logging on: {ex}",
            "itgenobr314",
            null,
            null,
            null,
            null,
            LoggingLevel.Debug,
            LoggingTags.OAuthTags,
            messageCode);
        }
        else
        {
          throw new DraritixSqlException(
            globalState,
            executionOptions,
            invocationMessageCode!,
            invocationError!);
        }
      }
    }
    finally
    {
      executionOptions?.EndActivitySpanLocked(globalState, elasticApmSpanStartInformation);

      // Null when GetResponse threw, hence the null-conditional dispose.
      response?.Dispose();

      var after = DateTime.UtcNow;
      var duration = (long) (after - before).TotalMilliseconds;

      var bytesOut = 0L;

      // For example, a 500 ms duration with 420 ms spent waiting gives 80 ms of processing.
      var waitProcess = duration - waitDowload - bytesOut;

      // Runs on success, suppression and rethrow alike; a null result registers a length of 0.
      this.RegisterSessionIO(
        globalState,
        executionOptions,
        sqlExecutionStep,
        "READ",
        before,
        duration,
        waitProcess,
        waitDowload,
        bytesOut,
        haveSuccessDownload,
        webRequest.RequestUri.AbsoluteUri,
        invocationError,
        invocationMessageCode,
        null,
        result?.Length ?? 0,
        bytesIn,
        1,
        null,
        null,
        this.Manager.ConcurrentActions,
        tableName
      );
    }

    return result;
  }
}
