namespace Draritix.Basics;

/// <summary>
/// Writing to the trace through the owner of a call, as <c>owner.Trace(executionOptions, ...)</c>,
/// and the corrected clock of the computer, as <c>owner.GetUtcNowCorrected(executionOptions)</c>.
/// </summary>
public static class GlobalStateTraceExtensions
{
    /// <summary>
    /// Writes a line to the trace, see <see cref="DraritixTrace.WriteLine"/>.
    /// </summary>
    /// <param name="loggingTags">Tags grouping the line, from <see cref="LoggingTags"/>.</param>
    /// <param name="optionalAdditionalNumericValue1">A number going with the line, written as its quantity.</param>
    public static void Trace(this GlobalState owner, ExecutionOptions executionOptions, string message, string messageCode, LoggingLevel level = LoggingLevel.Debug, string[] loggingTags = null, double? optionalAdditionalNumericValue1 = null)
    {
        DraritixTrace.WriteLine(owner, executionOptions, message, messageCode, level, null, null, null, optionalAdditionalNumericValue1, loggingTags);
    }

    /// <summary>
    /// Writes a line to the trace, see <see cref="DraritixTrace.WriteLine"/>; the message and its context are
    /// made only when the level is written.
    /// </summary>
    public static void WriteTrace(this GlobalState owner, ExecutionOptions executionOptions, Func<string> message, string messageCode, LoggingLevel level, Func<LogParameters>? parameters = null)
    {
        if (!DraritixTrace.IsLevelWritten(owner, executionOptions, level) && !DraritixTrace.IsCollectingTraceContexts)
        {
            return;
        }

        LogParameters? context = parameters?.Invoke();
        DraritixTrace.WriteLine(owner, executionOptions, message(), messageCode, level, providerName: context?.DataContainerId, dataContainerAlias: context?.DataContainerAlias, partitionCode: context?.PartitionCode, remoteCorrelationIds: context?.BackendCorrelationId, callSafeName: context?.CallSafeName, parameter5: context?.DataOperation5, parameter8: context?.DataOperation8, parameter10: context?.DataOperation10);
    }

    /// <summary>
    /// Writes an informational line to the trace.
    /// </summary>
    public static void TraceInformation(this GlobalState owner, ExecutionOptions executionOptions, string message, string messageCode)
    {
        DraritixTrace.WriteLine(owner, executionOptions, message, messageCode, LoggingLevel.Info);
    }

    /// <summary>
    /// Writes a warning to the trace, see <see cref="DraritixTrace.TraceWarning"/>.
    /// </summary>
    public static void TraceWarning(this GlobalState owner, ExecutionOptions executionOptions, string message, string messageCode)
    {
        DraritixTrace.TraceWarning(owner, executionOptions, message, messageCode);
    }

    /// <summary>
    /// The current time (UTC) corrected for the deviation of the clock of this computer, see
    /// <see cref="CustomerServiceClientUtility.GetUtcNowCorrected"/>.
    /// </summary>
    public static DateTime GetUtcNowCorrected(this GlobalState owner, ExecutionOptions executionOptions)
    {
        return CustomerServiceClientUtility.GetUtcNowCorrected(owner, executionOptions);
    }
}
