using System.Net;

namespace Draritix.Basics;

/// <summary>
/// Cooperative cancellation of an outbound <see cref="WebRequest" />: ending the request
/// when the run is stopping.
/// </summary>
public static class HttpWebRequestCancellation
{
  /// <summary>
  /// Ends the request in flight when the run is cancelled. The registration is disposed by
  /// disposing the returned scope. Returns null when there is no request or nothing to cancel.
  /// </summary>
  public static IDisposable Register(GlobalState owner, ExecutionOptions executionOptions, WebRequest request)
  {
    if (request == null)
    {
      return null;
    }

    // An infinite timeout means no deadline, so the scope is null unless the run itself can be
    // cancelled.
    return HttpRequestCancellationScope.Begin(owner, executionOptions, request, Timeout.Infinite);
  }
}

/// <summary>
/// One request's combined abort: the deadline and, where there is one, the run's cancellation,
/// joined in a linked token source of its own so that a deadline never affects other requests.
/// </summary>
public sealed class HttpRequestCancellationScope : IDisposable
{
  /// <summary>
  /// Added to the deadline when a request is attached, so that the request's own timeout
  /// normally fires first.
  /// </summary>
  public const int CANCELLATION_GRACE_MS = 5000;

  private readonly CancellationTokenSource _source;
  private readonly CancellationTokenRegistration? _registration;
  private bool _disposed;
  private HttpRequestCancellationScope(CancellationTokenSource source, CancellationTokenRegistration? registration)
  {
    _source = source;
    _registration = registration;
  }

  /// <summary>
  /// The token the request's bounded wait takes.
  /// </summary>
  public CancellationToken Token => _source.Token;

  public static HttpRequestCancellationScope Begin(GlobalState owner, ExecutionOptions executionOptions,
    WebRequest request, int timeoutMs)
  {
    var runCancellable = executionOptions.CancellationToken.CanBeCanceled;
    // Zero and negative timeouts, including Timeout.Infinite (-1), impose no deadline.
    var hasDeadline = timeoutMs > 0 && timeoutMs != Timeout.Infinite;
    if (!runCancellable && !hasDeadline)
    {
      return null;
    }

    CancellationTokenSource source;
    try
    {
      // A linked source of its own is created even when the run is cancellable, so this request's
      // deadline never cancels the run's token.
      source = runCancellable
        ? CancellationTokenSource.CreateLinkedTokenSource(executionOptions.CancellationToken)
        : new CancellationTokenSource();
    }
    catch (ObjectDisposedException exception)
    {
      // A failure to bound the request leaves it unbounded rather than failing it.
      DraritixTrace.WriteLine(owner, executionOptions,
        $"Bounding a request failed with: {exception}. The request runs unbounded.",
        "itgenhwc004", LoggingLevel.Error, null, null, null, null, LoggingTags.ExceptionHandlingTags);
      return null;
    }

    try
    {
      if (hasDeadline)
      {
        // With an attached request the token fires 5000 ms later than the timeout. For example,
        // 30000 becomes 35000, leaving the request's own timeout to end it first.
        source.CancelAfter(request == null ? timeoutMs : timeoutMs + CANCELLATION_GRACE_MS);
      }

      // Only an attached request can be aborted; otherwise the token alone carries the
      // cancellation and the deadline.
      CancellationTokenRegistration? registration = null;
      if (request != null)
      {
        var token = source.Token;
        // The callback runs when either the run is cancelled or the deadline passes, and it may
        // run on the cancelling thread.
        registration = token.Register(() => AbortRequest(owner, executionOptions, request));
      }

      return new(source, registration);
    }
    catch (Exception exception)
    {
      DraritixTrace.WriteLine(owner, executionOptions,
        $"Bounding a request failed with: {exception}. The request runs unbounded.",
        "itgenhwc011", LoggingLevel.Error, null, null, null, null, LoggingTags.ExceptionHandlingTags);
      // On failure the partly set up source is disposed here, because no scope will own it.
      source.Dispose();
      return null;
    }
  }

  /// <summary>
  /// Lifts the deadline once the request has answered, so that reading the response is not
  /// ended by it.
  /// </summary>
  public void ClearDeadline()
  {
    if (_disposed)
    {
      return;
    }

    try
    {
      // Only the pending deadline is cancelled; cancellation of the run still flows through the
      // linked source.
      _source.CancelAfter(Timeout.Infinite);
    }
    catch (ObjectDisposedException)
    {
    }
  }
  private static void AbortRequest(GlobalState owner, ExecutionOptions executionOptions, WebRequest request)
  {
    try
    {
      DraritixTrace.WriteLine(owner, executionOptions,
        $"The request to '{request.RequestUri}' which is in flight is being ended; the run is stopping or the request has taken longer than it may.",
        "itgenhwc005", LoggingLevel.Warning);
      request.Abort();
    }
    catch (Exception exception)
    {
      DraritixTrace.WriteLine(owner, executionOptions,
        $"Ending the request in flight failed with: {exception}. Continue.",
        "itgenhwc006", LoggingLevel.Warning, null, null, null, null, LoggingTags.ExceptionHandlingTags);
    }
  }

  public void Dispose()
  {
    if (_disposed)
    {
      return;
    }

    _disposed = true;
    // The registration is disposed before the source, so no abort can fire while the source is
    // being torn down.
    _registration?.Dispose();
    _source.Dispose();
  }
}
