using System;
using System.Collections.Generic;
using System.Linq;



namespace Draritix.Cloud.Shared.Runs;

/// <summary>
/// What a run should do: the statements, the session of the customer, the scope, the database, the behaviour
/// after a failure, the period during which the client may leave the run without asking about it and the
/// execution limit.
/// </summary>
public sealed class CloudRunStartSpecification
{
    public CloudRunStartSpecification(
        CloudRunKind kind,
        string? ownerSessionId,
        string? scope,
        long databaseId,
        IEnumerable<(string Statement, int LineNumber, int LineCount)> statements,
        bool continueAfterFailure,
        TimeSpan? abandonAfter,
        TimeSpan? executionLimit)
    {
        this.Kind = kind;
        this.OwnerSessionId = ownerSessionId;
        this.Scope = scope;
        this.DatabaseId = databaseId;
        // The statements are copied into an array, so the specification does not change when the
        // caller's sequence does.
        this.Statements = statements.ToArray();
        this.ContinueAfterFailure = continueAfterFailure;
        this.AbandonAfter = abandonAfter;
        this.ExecutionLimit = executionLimit;
    }

    public CloudRunKind Kind { get; }

    /// <summary>
    /// The HTTP-session of the customer that starts the run; only this session may reach the result.
    /// </summary>
    public string? OwnerSessionId { get; }

    public string? Scope { get; }

    public long DatabaseId { get; }

    public IReadOnlyList<(string Statement, int LineNumber, int LineCount)> Statements { get; }

    public bool ContinueAfterFailure { get; }

    /// <summary>
    /// A null abandon period leaves the run out of the abandon check of the sweep; it is never
    /// cancelled for lack of client contact.
    /// </summary>
    public TimeSpan? AbandonAfter { get; }

    public TimeSpan? ExecutionLimit { get; }
}
