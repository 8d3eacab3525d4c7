using System;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>Outcome of a single probe attempt, carried inside a diagnostic record.</summary>
public enum ProbeStatus
{
    /// <summary>
    /// Members take implicit values from 0 in declaration order. Ok is 0, so an unset ProbeStatus
    /// reads as Ok. Inserting a member shifts every later value.
    /// </summary>
    Ok,
    /// <summary>
    /// Keep this apart from NotNeeded, which is documented as a call-site decision and not a
    /// provider restriction.
    /// </summary>
    NotSupported,
    NotPermitted,
    NotPermittedRemembered,
    SkippedPoolFull,
    SkippedRateLimit,
    SkippedConnectionUnusable,
    /// <summary>
    /// This is the outcome of the probe attempt itself. It is distinct from
    /// SlowStatementCause.Timeout, the statement's stop cause.
    /// </summary>
    TimedOut,
    Failed,

    /// <summary>The probe was not executed because it was not needed for this record. This is a deliberate decision on the
    /// call site, not a restriction of the provider.</summary>
    NotNeeded,

    NoAnswer,
}

/// <summary>
/// What a provider can contribute at slow-statement diagnostics level 2. <see cref="SlowStatementCapabilities.None"/>
/// means: "no provider diagnostics" — the core then skips the probe entirely and emits no diagnostic records.
/// </summary>
[Flags]
public enum SlowStatementCapabilities
{
    /// <summary>
    /// Each capability is one bit, so capabilities combine with bitwise OR. All five together give
    /// 31. A new member needs the next free bit, 1 &lt;&lt; 5.
    /// </summary>
    None = 0,

    /// <summary>A stable backend identity for the statement's execution (for instance a server-side process id) can be captured.</summary>
    BackendIdentity = 1 << 0,

    /// <summary>A probe can be run after the statement has completed (while the connection is still intact). This enables
    /// the "was the backend still busy?" contribution of the SQL Server rule.</summary>
    PostStatementProbe = 1 << 1,

    /// <summary>An execution plan can be captured after the statement completed (at <see cref="SlowStatementOptions.PlanCaptureMinimumMs"/>
    /// and above). Softer than <see cref="PostStatementProbe"/>: the whole rule does not depend on it; a provider
    /// without plan capability contributes backend identity and after-cancel check only.</summary>
    PlanCapture = 1 << 2,

    /// <summary>A post-cancel check can be taken: after entry-end on a cancelled entry (bounded by
    /// <see cref="SlowStatementOptions.AfterCancelWaitMs"/>), the provider can report whether its backend was still busy with the
    /// statement — falling back to its own rows-affected counter and the backend rollback signal where the command
    /// text no longer identifies the backend. This is the "after cancel" half of the SQL Server rule.</summary>
    AfterCancelCheck = 1 << 3,

    /// <summary>Server-side counters for the statement can be collected at entry-end (the SQL Server family reads
    /// the backend's counter row joined on <i>cpu_time</i>, i.e. the current request). This enables the load /
    /// concurrency contribution of the rule; a provider without it still gets the overwhelming verdicts.</summary>
    ServerCounters = 1 << 4,
}

/// <summary>Diagnostic record kind. <see cref="Event"/>, <see cref="Shape"/> and <see cref="Suppressed"/> reach
/// the caller's delegate; <see cref="DiagnosticsFailed"/> is log-only, by design (see <see cref="DraritixStatement"/>).</summary>
public enum SlowStatementRecordKind
{
    /// <summary>
    /// Event is 0 and therefore the default of an unset record kind. Reordering members changes the
    /// values of the ones that follow.
    /// </summary>
    Event,
    Shape,
    Suppressed,
    EntryEnded,
    DiagnosticsFailed,
    AfterCancelCheck,
    Snapshot,
}

/// <summary>The stop cause reported at entry-end.</summary>
public enum SlowStatementCause
{
    /// <summary>
    /// CompletedSlow is 0, so an unset cause reads as CompletedSlow rather than as any failure.
    /// </summary>
    CompletedSlow,
    Timeout,
    Canceled,
    Failed,
}

/// <summary>Provider-side capability + probe used by the core's slow-statement forensics.</summary>
public interface ISlowStatementProbes
{
    /// <summary>
    /// What this provider can deliver at all. Checked by the core before the first probe.
    /// </summary>
    SlowStatementCapabilities GetCapabilities(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>Text format of <see cref="ProbeOutcome.Plan"/> (for instance "showplan-xml", "explain", "json"); the UI
    /// uses it to choose the viewer. Null when no provider supports plan capture.</summary>
    string PlanKind { get; }

    /// <summary>
    /// Captures the execution plan for the given executable statement (<c>select</c>, <c>insert</c>, <c>update</c>,
    /// <c>delete</c>), or returns <c>null</c> when this provider cannot (yet). Optional complement to
    /// <see cref="ISlowStatementProbes.ProbePostStatement"/>: the whole rule does not depend on it. Called after the statement has
    /// completed, on the statement's own connection (after the counter probe, so the activity row — and for the
    /// SQL Server family the plan-cache entry of this statement — is still visible).
    /// </summary>
    ProbeOutcome CapturePlan(GlobalState owner, ExecutionOptions executionOptions, String sql, String? backendId, Int32 timeoutSec);

    /// <summary>Post-cancel check: called after entry-end of a cancelled entry, on a fresh connection (the
    /// cancel-trusting connection is never reused), bounded by <see cref="SlowStatementOptions.AfterCancelWaitMs"/>.
    /// Reports whether the backend was still busy with the cancelled statement — from process information where the
    /// command text still identifies it, falling back to the provider's own rows-affected counter and the backend
    /// rollback signal where it no longer does (a committing UPDATE ends <c>committed_busy</c> with zero rows
    /// affected while the command text is already gone). Returns <c>null</c> when the provider cannot run the check
    /// at all — the whole cancel decision then stays open (<see cref="SlowStatementVerdict.BackendUnknown"/>), the rule never decides
    /// from nothing.</summary>
    ProbeOutcome? CheckBackendAfterCancel(GlobalState owner, ExecutionOptions executionOptions, String? backendId, DateTime statementEndedUtc, Int32 timeoutSec);

    /// <summary>
    /// Scrubs a captured plan: replaces or compresses literal filter values the same way SQL text is scrubbed
    /// (see <see cref="SlowStatementDiagnostics.ScrubbedSqlText"/>), so a captured plan cannot leak either. Called by
    /// the core on every plan outcome before it is stored or emitted — a new provider can therefore never bypass
    /// the scrub, only fail to apply it (then it returns the plan unchanged and the verdict — not the plan — decides
    /// on sharing; the whole rule does not depend on plan capture). Pure function of <paramref name="plan"/>.
    /// </summary>
    String? ScrubPlan(String? plan);
}
