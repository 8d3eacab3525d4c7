using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

using Draritix.Basics;

namespace Draritix.Cloud.Shared.Runs
{
    /// <summary>
    /// A run of Draritix Cloud: statements of the SQL editor or one request of a module, with its state and the
    /// state of each statement.
    /// </summary>
    [JsonDocumentation("A run of Draritix Cloud: statements of the SQL editor or one request of a module, with its state and the state of each statement.", Title = "Run", AvailableSince = "27.1")]
    public sealed class CloudRunView
    {
        /// <summary>
        /// Full name of the .NET type of this object;
        /// tells a reader what shape the JSON has.
        /// </summary>
        [JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Runs.CloudRunView, which tells a reader what shape the JSON has.", Example = "Draritix.Cloud.Shared.Runs.CloudRunView", AvailableSince = "27.1")]
        [JsonPropertyName("metadataType")]
        public string MetadataType { get; } = typeof(CloudRunView).FullName;

        /// <summary>
        /// Identification of the run, used in every later request about it.
        /// </summary>
        [JsonDocumentation("Identification of the run, used in every later request about it.", Example = "4f1c2d3e-5a6b-4c7d-8e9f-0a1b2c3d4e5f", AvailableSince = "27.1")]
        [JsonPropertyName("runId")]
        public Guid RunId { get; init; }

        /// <summary>
        /// What the run executes: SqlEditor or ApplicationRequest.
        /// </summary>
        [JsonDocumentation("What the run executes: SqlEditor or ApplicationRequest.", Example = "SqlEditor", AvailableSince = "27.1")]
        [JsonPropertyName("kind")]
        [JsonConverter(typeof(JsonStringEnumConverter))]
        public CloudRunKind Kind { get; init; }

        /// <summary>
        /// Where the run stands: Running, Succeeded, Failed, Cancelled or TimedOut.
        /// </summary>
        [JsonDocumentation("Where the run stands: Running, Succeeded, Failed, Cancelled or TimedOut.", Example = "Running", AvailableSince = "27.1")]
        [JsonPropertyName("state")]
        [JsonConverter(typeof(JsonStringEnumConverter))]
        public CloudRunState State { get; init; }

        /// <summary>
        /// Whether the run was asked to stop; it may still be running while the engine notices.
        /// </summary>
        [JsonDocumentation("Whether the run was asked to stop; it may still be running while the engine notices.", Example = "false", AvailableSince = "27.1")]
        [JsonPropertyName("isCancelRequested")]
        public bool IsCancelRequested { get; init; }

        /// <summary>
        /// Why the run was asked to stop: None, User, Abandoned, SessionEnded or TimeLimit.
        /// </summary>
        [JsonDocumentation("Why the run was asked to stop: None, User, Abandoned, SessionEnded or TimeLimit.", Example = "None", AvailableSince = "27.1")]
        [JsonPropertyName("cancelReason")]
        [JsonConverter(typeof(JsonStringEnumConverter))]
        public CloudRunCancelReason CancelReason { get; init; }

        /// <summary>
        /// Moment the run was made, in UTC.
        /// </summary>
        [JsonDocumentation("Moment the run was made, in UTC.", Format = "date-time", Example = "2026-10-08T12:00:00Z", AvailableSince = "27.1")]
        [JsonPropertyName("createdUtc")]
        public DateTime CreatedUtc { get; init; }

        /// <summary>
        /// Moment the run ended, in UTC; absent while it runs.
        /// </summary>
        [JsonDocumentation("Moment the run ended, in UTC; absent while it runs.", Format = "date-time", Example = "2026-10-08T12:00:03Z", AvailableSince = "27.1")]
        [JsonPropertyName("endedUtc")]
        public DateTime? EndedUtc { get; init; }

        /// <summary>
        /// Milliseconds the run has executed so far, the time it was held left out.
        /// </summary>
        [JsonDocumentation("Milliseconds the run has executed so far, the time it was held left out.", Example = "1834", AvailableSince = "27.1")]
        [JsonPropertyName("executedMs")]
        public double ExecutedMs { get; init; }

        /// <summary>
        /// Milliseconds the run may execute; absent for no limit.
        /// </summary>
        [JsonDocumentation("Milliseconds the run may execute; absent for no limit.", Example = "600000", AvailableSince = "27.1")]
        [JsonPropertyName("executionLimitMs")]
        public double? ExecutionLimitMs { get; init; }

        /// <summary>
        /// Number of the last event of the run; a client asks for the events after the number it saw.
        /// </summary>
        [JsonDocumentation("Number of the last event of the run; a client asks for the events after the number it saw.", Example = "17", AvailableSince = "27.1")]
        [JsonPropertyName("lastSequence")]
        public long LastSequence { get; init; }

        /// <summary>
        /// The statements of the run, in the order they run.
        /// </summary>
        [JsonDocumentation("The statements of the run, in the order they run.", AvailableSince = "27.1")]
        [JsonPropertyName("statements")]
        public IReadOnlyList<CloudRunStatementView> Statements { get; init; } = Array.Empty<CloudRunStatementView>();

        /// <summary>
        /// Message of a failure outside the statements, such as a database which could not be connected.
        /// </summary>
        [JsonDocumentation("Message of a failure outside the statements, such as a database which could not be connected.", Example = "The database could not be connected.", AvailableSince = "27.1")]
        [JsonPropertyName("runErrorMessage")]
        public string RunErrorMessage { get; init; }

        /// <summary>
        /// Message code of a failure outside the statements.
        /// </summary>
        [JsonDocumentation("Message code of a failure outside the statements.", Example = "itgencrr019", AvailableSince = "27.1")]
        [JsonPropertyName("runErrorMessageCode")]
        public string RunErrorMessageCode { get; init; }

        /// <summary>
        /// Converts a run to a view shape.
        /// </summary>
        /// <param name="owner">Global state of the engine.</param>
        /// <param name="executionOptions">Options for execution of the request.</param>
        /// <param name="run">The run to convert.</param>
        /// <returns>The view shape.</returns>
        public static CloudRunView From(
            GlobalState owner,
            ExecutionOptions executionOptions,
            CloudRun run)
        {
            // The run error is read once so its message and its message code both come from the
            // same error object.
            var runError = run.RunError;

            // Each view is a new object filled once from the run, so it shows the run as it stood
            // at that moment and later changes to the run do not reach it.
            return new CloudRunView
            {
                RunId = run.Id,
                Kind = run.Kind,
                State = run.State,
                IsCancelRequested = run.IsCancelRequested,
                CancelReason = run.CancelReason,
                CreatedUtc = run.CreatedUtc,
                EndedUtc = run.EndedUtc,
                ExecutedMs = run.Clock.Executed.TotalMilliseconds,
                ExecutionLimitMs = run.Clock.Limit?.TotalMilliseconds,
                LastSequence = run.Events.LastSequence,
                RunErrorMessage = runError?.Message,
                RunErrorMessageCode = runError?.GetMessageCode(owner, executionOptions, "itgencrr019"),
                Statements = run.Statements
                    .Select(_statement => CloudRunStatementView.From(owner, executionOptions, _statement))
                    .ToArray(),
            };
        }
    }
}
