using System;
using System.Text.Json.Serialization;

using Draritix.Basics;

namespace Draritix.Cloud.Shared.Runs
{
    /// <summary>
    /// One statement of a run of Draritix Cloud: where it stands in the text, where it stands in the run, and what
    /// it did.
    /// </summary>
    [JsonDocumentation("One statement of a run of Draritix Cloud: where it stands in the text, where it stands in the run, and what it did.", Title = "Run Statement", AvailableSince = "27.1")]
    public sealed class CloudRunStatementView
    {
        /// <summary>
        /// Position of the statement in its run, counting from 1.
        /// </summary>
        [JsonDocumentation("Position of the statement in its run, counting from 1.", Example = "2", AvailableSince = "27.1")]
        [JsonPropertyName("ordinal")]
        public int Ordinal { get; init; }

        /// <summary>
        /// Identification under which the Progress panel follows the statement, known before it starts.
        /// </summary>
        [JsonDocumentation("Identification under which the Progress panel follows the statement, known before it starts.", Example = "0f0e0d0c-0b0a-0908-0706-050403020100", AvailableSince = "27.1")]
        [JsonPropertyName("statementId")]
        public Guid StatementId { get; init; }

        /// <summary>
        /// Line of the editor the statement starts on, counting from 1.
        /// </summary>
        [JsonDocumentation("Line of the editor the statement starts on, counting from 1.", Example = "12", AvailableSince = "27.1")]
        [JsonPropertyName("startLineNumber")]
        public int StartLineNumber { get; init; }

        /// <summary>
        /// Number of lines of the editor the statement spans.
        /// </summary>
        [JsonDocumentation("Number of lines of the editor the statement spans.", Example = "3", AvailableSince = "27.1")]
        [JsonPropertyName("lineCount")]
        public int LineCount { get; init; }

        /// <summary>
        /// Where the statement stands: Pending, Running, Succeeded, Failed, Cancelled, TimedOut or Skipped.
        /// </summary>
        [JsonDocumentation("Where the statement stands: Pending, Running, Succeeded, Failed, Cancelled, TimedOut or Skipped.", Example = "Succeeded", AvailableSince = "27.1")]
        [JsonPropertyName("state")]
        [JsonConverter(typeof(JsonStringEnumConverter))]
        public CloudRunStatementState State { get; init; }

        /// <summary>
        /// Number of rows the statement returned.
        /// </summary>
        [JsonDocumentation("Number of rows the statement returned.", Example = "37", AvailableSince = "27.1")]
        [JsonPropertyName("rowCount")]
        public long? RowCount { get; init; }

        /// <summary>
        /// Milliseconds from the start of the statement to its end.
        /// </summary>
        [JsonDocumentation("Milliseconds from the start of the statement to its end.", Example = "1834", AvailableSince = "27.1")]
        [JsonPropertyName("durationMs")]
        public double? DurationMs { get; init; }

        /// <summary>
        /// Message of the error which ended the statement.
        /// </summary>
        [JsonDocumentation("Message of the error which ended the statement.", Example = "Table 'dual2' is not found.", AvailableSince = "27.1")]
        [JsonPropertyName("errorMessage")]
        public string ErrorMessage { get; init; }

        /// <summary>
        /// Message code of the error which ended the statement.
        /// </summary>
        [JsonDocumentation("Message code of the error which ended the statement.", Example = "itgensql151", AvailableSince = "27.1")]
        [JsonPropertyName("messageCode")]
        public string MessageCode { get; init; }

        /// <summary>
        /// Whether the result of the statement was released after it was delivered, so it can no longer be fetched.
        /// </summary>
        [JsonDocumentation("Whether the result of the statement was released after it was delivered, so it can no longer be fetched.", Example = "false", AvailableSince = "27.1")]
        [JsonPropertyName("isResultReleased")]
        public bool IsResultReleased { get; init; }

        /// <summary>
        /// Converts a statement to a view shape.
        /// </summary>
        /// <param name="owner">Global state of the engine.</param>
        /// <param name="executionOptions">Options for execution of the request.</param>
        /// <param name="statement">The statement to convert.</param>
        /// <returns>The view shape.</returns>
        public static CloudRunStatementView From(
            GlobalState owner,
            ExecutionOptions executionOptions,
            CloudRunStatement statement)
        {
            // The start and end moments are read once each, so the check that both are present and
            // the subtraction use the same values.
            var error = statement.Error;
            var startedUtc = statement.StartedUtc;
            var endedUtc = statement.EndedUtc;

            return new CloudRunStatementView
            {
                Ordinal = statement.Ordinal,
                StatementId = statement.StatementId,
                StartLineNumber = statement.StartLineNumber,
                LineCount = statement.LineCount,
                State = statement.State,
                RowCount = statement.RowCount,
                DurationMs = startedUtc.HasValue && endedUtc.HasValue
                    ? (endedUtc.Value - startedUtc.Value).TotalMilliseconds
                    : null,
                ErrorMessage = error?.Message,
                MessageCode = error?.GetMessageCode(owner, executionOptions, "itgencrr018"),
                IsResultReleased = statement.IsResultReleased,
            };
        }
    }
}
