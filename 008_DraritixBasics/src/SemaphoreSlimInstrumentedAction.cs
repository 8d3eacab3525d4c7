namespace Draritix.Basics;

/// <summary>
/// Instrumented action to store on a semaphore in the global state for troubleshooting and support purposes.
/// </summary>
public class SemaphoreSlimInstrumentedAction {
    /// <summary>
    /// Constructor setting all required attributes.
    /// </summary>
    /// <param name="owner">Owning global state.</param>
    /// <param name="executionOptions">Independent execution options.</param>
    /// <param name="messageCode">Specific message code. Can be seen in the short-lived semaphore list.</param>
    /// <param name="text">Longer textual description specific for the occurrence. Will be shown for each specific semaphore occurrence.</param>
    public SemaphoreSlimInstrumentedAction(GlobalState owner, ExecutionOptions executionOptions, string messageCode, string text)
    {
        // Taken at construction, so the moment is when the action is declared rather than when the
        // semaphore is released; the owner argument is not stored.
        OccurrenceDateutc = DateTime.UtcNow;
        RequestId = executionOptions.RequestId;
        MessageCode = messageCode;
        Text = text;
    }

    /// <summary>
    /// The originator program unit who switched execution to a blocking state by declaring this action.
    /// </summary>
    public string MessageCode { get; set; }

    /// <summary>
    /// Request Id for troubleshooting and support purposes.
    /// </summary>
    public string RequestId { get; set; }

    /// <summary>
    /// UTC moment the action is declared, i.e. when the execution is switched to blocking state.
    /// </summary>
    public DateTime OccurrenceDateutc { get; set; }

    /// <summary>
    /// Longer textual description of the multi-threaded usage, with a unique value suited for troubleshooting and support purposes.
    /// </summary>
    public string Text { get; set; }

    /// <summary>
    /// Short textual description of this action.
    /// </summary>
    /// <returns>Short textual description.</returns>
    public override string ToString()
    {
        // Timestamp is compact and sortable, for example 20240131235959123 for the last
        // millisecond of a day, kept separate from the longer text.
        return $"{RequestId}: {MessageCode} ({OccurrenceDateutc.ToString("yyyyMMddHHmmssfff")}, {Text})";
    }
}
