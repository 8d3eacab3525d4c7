using System;

using Draritix.Basics;

namespace Draritix.Data
{
    /// <summary>
    /// Backend-side decision restitches that <see cref="RestDraritixProviderConnection" /> performs for the
    /// diagnostics feature. All member methods are safe to call concurrently; the provider owns its connection
    /// pool, identifier creation, the conversation registry, and the backend visibility cache.
    /// </summary>
    public interface ISlowStatementProbes
    {
        /// <summary>
        /// The capabilities this backend can deliver, taking the current opt-in account parameter
        /// (<see cref="Draritix.Basics.ParameterDiagnostics.SlowStatementDiagnosticsAccountSystemViewEnabled"/>) into account.
        /// </summary>
        /// <param name="owner">Global state (logging, parameters).</param>
        /// <param name="executionOptions">ADO.NET options snapshot.</param>
        /// <returns>Capabilities.</returns>
        SlowStatementCapabilities GetCapabilities(
            GlobalState                                                    owner
          , ExecutionOptions                                               executionOptions
          );

        /// <summary>
        /// The plan kind this backend captures, or <c>null</c> when <see cref="SlowStatementCapabilities.PlanCapture"/> is not declared.
        /// </summary>
        string PlanKind
        { get; }

        /// <summary>
        /// Attempts to capture the query plan for <paramref name="sql" /> with the additional context property
        /// <paramref name="backendId" />. Errors are recorded as <see cref="ProbeStatus.Failed" /> (or
        /// <see cref="ProbeStatus.NotPermitted" />) instead of being thrown.
        /// </summary>
        /// <param name="owner">Global state (logging, parameters).</param>
        /// <param name="executionOptions">ADO.NET options snapshot.</param>
        /// <param name="sql">SQL as sent on for execution.</param>
        /// <param name="backendId">Correlation id of the conversation that ran <paramref name="sql" />.</param>
        /// <param name="timeoutSec">Add-on ADO.NET command timeout (seconds) or (-1) for the configured Draritix default.</param>
        /// <returns>Outcome.</returns>
        ProbeOutcome CapturePlan(
            GlobalState                                                    owner
          , ExecutionOptions                                               executionOptions
          , string                                                         sql
          , string                                                         backendId
          , int                                                            timeoutSec
          );

        /// <summary>
        /// After a timeout: one lookup whether the abandoned statement is still running, to classify the cause as
        /// genuine query timeout versus client or network.
        /// </summary>
        /// <param name="owner">Global state (logging, parameters).</param>
        /// <param name="executionOptions">ADO.NET options snapshot.</param>
        /// <param name="backendId">Correlation id of the conversation that ran the statement.</param>
        /// <param name="statementEndedUtc">When the statement ended on the client.</param>
        /// <param name="timeoutSec">Add-on ADO.NET command timeout (seconds) or (-1) for the configured Draritix default.</param>
        /// <returns>Outcome.</returns>
        ProbeOutcome CheckBackendAfterCancel(
            GlobalState                                                    owner
          , ExecutionOptions                                               executionOptions
          , string                                                         backendId
          , DateTime                                                       statementEndedUtc
          , int                                                            timeoutSec
          );

        /// <summary>
        /// Scrubs a captured plan for client-facing records: strips cost, row-estimate, and internal-path attribute
        /// values, keeping only the operator skeleton.
        /// </summary>
        /// <param name="plan">Raw plan text.</param>
        /// <returns>Scrubbed plan text.</returns>
        string ScrubPlan(
            string plan
          );
    }

    /// <summary>
    /// Status of an automatic backend-side probe run.
    /// </summary>
    public enum ProbeStatus
    {
        /// <summary>
        /// The probe succeeded.
        /// </summary>
        Ok,

        /// <summary>
        /// The backend does not expose the underlying catalog/DMV at all.
        /// </summary>
        NotSupported,

        /// <summary>
        /// Not permitted right away.
        /// </summary>
        NotPermitted,

        /// <summary>
        /// Earlier attempt resulted in a not-permitted.
        /// </summary>
        NotPermittedRemembered,

        /// <summary>
        /// All connections already occupied for diagnostics.
        /// </summary>
        SkippedPoolFull,

        /// <summary>
        /// Rate or budget exceeded.
        /// </summary>
        SkippedRateLimit,

        /// <summary>
        /// Attempts on connections in loose state timeout.
        /// </summary>
        SkippedConnectionUnusable,

        /// <summary>
        /// Probe itself timed out — inconclusive.
        /// </summary>
        TimedOut,

        /// <summary>
        /// Probe completed with an error.
        /// </summary>
        Failed,

        /// <summary>
        /// No probe needed for requested level of diagnostics.
        /// </summary>
        NotNeeded,

        /// <summary>
        /// Measurement timout, inconclusive.
        /// </summary>
        NoAnswer,
    }

    /// <summary>
    /// Which diagnostics a given <see cref="ISlowStatementProbes" /> implementation can actually deliver against the
    /// actual backend and the connection's account. Combine these flags to represent a capability set.
    /// </summary>
    [Flags]
    public enum SlowStatementCapabilities
    {
        /// <summary>
        /// No capabilities.
        /// </summary>
        None = 0,

        /// <summary>
        /// May obtain an additional context property to correlate client-side events with database activity.
        /// </summary>
        BackendIdentity = 1,

        /// <summary>
        /// May probe indirect information (timing, logical I/O) for a statement already executed.
        /// </summary>
        PostStatementProbe = 2,

        /// <summary>
        /// May obtain the query plan instead of only the sql text.
        /// </summary>
        PlanCapture = 4,

        /// <summary>
        /// May check after a timeout whether the abandoned statement is still active.
        /// </summary>
        AfterCancelCheck = 8,

        /// <summary>
        /// May check after a timeout whether server counters have changed (e.g. new log messages in the event log,
        /// higher last commit time) in the interval around the statement.
        /// </summary>
        ServerCounters = 16,
    }

    /// <summary>
    /// Best-known cause of a statement end.
    /// <para>
    /// Numeric values are persisted (<c>STATEMENT_CAUSE</c> column); do not reorder.
    /// </para>
    /// </summary>
    public enum SlowStatementCause
    {
        /// <summary>
        /// Statement completed/ended.
        /// </summary>
        CompletedSlow = 0,

        /// <summary>
        /// Client gave up on the statement with a timeout.
        /// </summary>
        Timeout = 1,

        /// <summary>
        /// Client gave up on the statement with an browser/user/programmatic cancel.
        /// </summary>
        Canceled = 2,

        /// <summary>
        /// Client gave up on the statement with a failure.
        /// </summary>
        Failed = 3,
    }

    /// <summary>
    /// Kinds of diagnostics records emitted when the feature is enabled.
    /// <para>
    /// Numeric values are persisted (<c>RECORD_KIND</c> column); do not reorder.
    /// </para>
    /// </summary>
    public enum SlowStatementRecordKind
    {
        /// <summary>
        /// Event.
        /// </summary>
        Event = 0,

        /// <summary>
        /// Descriptive shape/overflow pseudo record.
        /// </summary>
        Shape = 1,

        /// <summary>
        /// Overflow record.
        /// </summary>
        Suppressed = 2,

        /// <summary>
        /// Statement processing ended record.
        /// </summary>
        EntryEnded = 3,

        /// <summary>
        /// Optional diagnostics failed record.
        /// </summary>
        DiagnosticsFailed = 4,

        /// <summary>
        /// Check after termination record.
        /// </summary>
        AfterCancelCheck = 5,

        /// <summary>
        /// Reserved: periodic queue health sample (no statement).
        /// </summary>
        Snapshot = 6,
    }
}
