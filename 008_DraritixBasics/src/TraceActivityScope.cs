using System;
using System.Diagnostics;
using System.Threading;

namespace Draritix.Basics;

/// <summary>
/// Represents a span started to cover the execution of some operation.
/// This object disposes the created span when it is no longer needed.
/// </summary>
public sealed class TraceActivityScope
    :IDisposable
{
    /// <summary>
    /// The fields stay fixed after construction; only _disposeState changes, so the scope may be
    /// disposed from another thread.
    /// </summary>
    private readonly GlobalState _owner;
    private readonly ExecutionOptions _executionOptions;
    private readonly string _name;
    private readonly Activity _activity;
    private readonly Activity _spanOfExecutionOptionsBefore;

    /// <summary>
    /// 0 until Dispose ran, 1 afterwards; read by the finalizer to tell a forgotten scope.
    /// </summary>
    private int _disposeState;

    internal TraceActivityScope(GlobalState owner, ExecutionOptions executionOptions, string name, Activity activity, Activity spanOfExecutionOptionsBefore)
    {
        _owner = owner;
        _executionOptions = executionOptions;
        _name = name;
        _activity = activity;
        _spanOfExecutionOptionsBefore = spanOfExecutionOptionsBefore;

        // Let code running within this span find the owner and the execution
        // options.
        activity?.SetCustomProperty(
            TraceActivity.TagOwner,
            owner);

        // Set even when the options are defaults, so nested code finds the same options object
        // that Dispose restores.
        activity?.SetCustomProperty(
            TraceActivity.TagExecutionOptions,
            executionOptions);
    }

    /// <summary>
    /// Gets the activity of this span.
    /// </summary>
    public Activity Activity {
        get {
            return
                _activity;
        }
    }

    /// <summary>
    /// Gets the 32 hexadecimal characters of the trace id of this span.
    /// </summary>
    public string TraceId {
        get {
            // Returns null when no activity was created as well as for non-W3C ids.
            if (_activity?.IdFormat != ActivityIdFormat.W3C)
            {
                return null;
            }

            return _activity.TraceId.ToHexString();
        }
    }

    /// <summary>
    /// Gets the 16 hexadecimal characters of the span id of this span.
    /// </summary>
    public string SpanId {
        get {
            if (_activity?.IdFormat != ActivityIdFormat.W3C)
            {
                return null;
            }

            return _activity.SpanId.ToHexString();
        }
    }

    /// <summary>
    /// Gets the 16 hexadecimal characters of the parent span id of this span.
    /// </summary>
    public string ParentSpanId {
        get {
            if (_activity?.IdFormat != ActivityIdFormat.W3C)
            {
                return null;
            }

            // A root span has a default parent span id, which is reported as null instead of
            // zeros.
            return
                _activity.ParentSpanId == default
                    ? null
                    : _activity.ParentSpanId.ToHexString();
        }
    }

    /// <summary>
    /// Gets the 16 hexadecimal characters of the span id of this span;
    /// see <see cref="SpanId"/>.
    /// </summary>
    public string Id {
        get {
            return
                SpanId;
        }
    }

    /// <summary>
    /// Gets the 16 hexadecimal characters of the parent span id of this span;
    /// see <see cref="ParentSpanId"/>.
    /// </summary>
    public string ParentId {
        get {
            return
                ParentSpanId;
        }
    }

    /// <summary>
    /// Gets the name of this span.
    /// </summary>
    public string Name {
        get {
            return
                _name;
        }
    }

    /// <summary>
    /// Gets whether data of this span is recorded.
    /// </summary>
    public bool IsSampled {
        get {
            // With the PropagationData sampling of the identity listener this is false unless
            // another listener asks for recording.
            return
                _activity?.Recorded ?? false;
        }
    }

    /// <summary>
    /// Gets the W3C trace parent to propagate to remote calls initiated within
    /// this span.
    /// </summary>
    public string TraceParent {
        get {
            if (_activity?.IdFormat != ActivityIdFormat.W3C)
            {
                return null;
            }

            return _activity.Id;
        }
    }

    /// <summary>
    /// Associates the specified string value to the provided label key when
    /// the value is not empty.
    /// </summary>
    public void SetLabel(string key, string value)
    {
        // Empty strings are skipped; numeric and boolean overloads always set the tag, including
        // zero and false.
        if (_activity != null && !string.IsNullOrEmpty(value))
        {
            _activity.SetTag(key, value);
        }
    }

    /// <summary>
    /// Associates the specified long value to the provided label key.
    /// </summary>
    public void SetLabel(string key, long value)
    {
        _activity?.SetTag(key, value);
    }

    /// <summary>
    /// Associates the specified int value to the provided label key.
    /// </summary>
    public void SetLabel(string key, int value)
    {
        _activity?.SetTag(key, value);
    }

    /// <summary>
    /// Associates the specified boolean value to the provided label key.
    /// </summary>
    public void SetLabel(string key, bool value)
    {
        _activity?.SetTag(key, value);
    }

    /// <summary>
    /// Associates the specified double value to the provided label key.
    /// </summary>
    public void SetLabel(string key, double value)
    {
        _activity?.SetTag(key, value);
    }

    /// <summary>
    /// Associates the specified decimal value to the provided label key.
    /// </summary>
    public void SetLabel(string key, decimal value)
    {
        _activity?.SetTag(key, value);
    }

    /// <summary>
    /// Records the provided exception on this span.
    /// </summary>
    /// <param name="exception">The exception.</param>
    /// <param name="exceptionHandled">A bool value indicating if the exception is handled or not.</param>
    public void CaptureException(Exception exception, bool exceptionHandled)
    {
        TraceActivity.
            RecordException(
                _activity,
                exception,
                exceptionHandled);
    }

    /// <summary>
    /// Disposes this span, stopping the span and restoring the span of the
    /// execution options. Nested spans shall be disposed before the spans in
    /// which they are nested.
    /// </summary>
    public void Dispose()
    {
        // Only the first call proceeds; repeated or concurrent disposal stops the activity at most
        // once.
        if (Interlocked.Exchange(ref _disposeState, 1) != 0)
        {
            return;
        }

        // A disposed scope needs no finalizer run, so it is not counted as left open.
        GC.SuppressFinalize(this);

        try
        {
            if (_activity != null)
            {
                // Stop makes the parent of this activity current again when it is the current one,
                // which is why nested scopes must be disposed first.
                _activity.Stop();

                // Restores the span saved at start; disposing out of order would put back a span
                // that has already ended.
                _executionOptions.TraceSpan =
                    _spanOfExecutionOptionsBefore;

                if (TraceActivity.TraceSpanLifecycle)
                {
                    DraritixTrace.WriteLine(
                        _owner,
                        _executionOptions,
                        "End span '" + _name + "'.",
                        "itgenbed037",
                        LoggingLevel.Debug,
                        null,
                        null,
                        null,
                        null,
                        LoggingTags.TracingTags);
                }
            }
        }
        catch (Exception)
        {
            // Tracing may never cause a failure.
        }
    }

    /// <summary>
    /// Counts and reports a span of which the scope was never disposed.
    /// </summary>
    ~TraceActivityScope()
    {
        // Only scopes never disposed are counted; a scope without activity is counted too.
        if (_disposeState != 0)
        {
            return;
        }

        try
        {
            TraceActivity.
                CountSpanLeftOpen();

            // During shutdown other objects used for writing may already be finalized, so only the
            // counter is updated then.
            if (!System.Environment.HasShutdownStarted)
            {
                DraritixTrace.WriteLine(
                    _owner,
                    _executionOptions,
                    "The span '" + _name +
                        "' was never ended; the site which started it did not dispose its scope.",
                    "itgenbed038",
                    LoggingLevel.Warning,
                    null,
                    null,
                    null,
                    null,
                    LoggingTags.TracingTags);
            }
        }
        catch (Exception)
        {
            // Tracing may never cause a failure.
        }
    }
}
