namespace Draritix.Basics;

/// <summary>
/// A span started for an operation within a call by
/// <see cref="ExecutionOptions.StartActivityLocked"/>, such as a request to an outside service or
/// a step of a query; it is ended by <see cref="ExecutionOptions.EndActivitySpanLocked"/>.
/// Span attributes are not localized.
/// </summary>
public sealed class SpanInformation
{
    internal SpanInformation(TraceActivityScope scope)
    {
        Scope = scope;
    }

    /// <summary>
    /// The scope of the trace span; disposing it ends the span.
    /// </summary>
    internal TraceActivityScope Scope { get; }

    /// <summary>
    /// Associates the text value to the label key of the span when the value is not empty.
    /// </summary>
    public void SetLabel(string key, string value)
    {
        Scope.SetLabel(key, value);
    }

    /// <summary>
    /// Associates the number to the label key of the span.
    /// </summary>
    public void SetLabel(string key, long value)
    {
        Scope.SetLabel(key, value);
    }

    /// <summary>
    /// Records the exception on the span.
    /// </summary>
    /// <param name="exceptionHandled">Whether the code which started the span handles the exception; false when it is passed on.</param>
    public void CaptureException(GlobalState owner, ExecutionOptions executionOptions, Exception exception, bool exceptionHandled = true)
    {
        Scope.CaptureException(exception, exceptionHandled);
    }
}
