/*
 * Holds one snapshot of lock measurements as a plain mutable data object with no logic: counts of
 * locks and requests, calculation timing, and identifying details of sample and most recently seen
 * problematic locks. Every property carries matching System.Text.Json and Newtonsoft.Json name
 * attributes plus a JsonDocumentation entry, so either serializer writes and reads the same field
 * names. Whatever code fills an instance decides which fields are set; nothing here checks that
 * related fields agree.
 */
using Draritix.Basics;
using Newtonsoft.Json;
using System;
using System.Text.Json.Serialization;

namespace Draritix.Web.Core
{
    /// <summary>
    /// The JsonDocumentation text here and on each property is the only description of what the
    /// fields mean; keep it in step with the property names and types when changing them.
    /// </summary>
    [JsonDocumentation("A periodic measurement of Exact Online incremental-loading locks becoming problematic: counts, timing and a sample of an already-problematic and a possibly-problematic lock.",
        Title = "Eol Problematic Locks", AvailableSince = "24.0")]
    public class EolProblematicLocks
    {
        /// <summary>
        /// CalculatedUtc and MeasurementDate are separate nullable timestamps where null means
        /// unset; the Utc suffix is naming only, since nothing in the type forces DateTimeKind.Utc
        /// on assigned values.
        /// </summary>
        [JsonPropertyName("CalculatedUtc")]
        [JsonProperty("CalculatedUtc")]
        [JsonDocumentation("Time at which the values were calculated.", Example = "2022-11-21T15:32:47Z", AvailableSince = "24.0")]
        public Nullable<DateTime> CalculatedUtc { get; set; }

        /// <summary>
        /// Unlike most numeric fields this is a non-nullable long, so an instance that was never
        /// assigned still reads 0 here rather than null, and 0 cannot be told apart from a missing
        /// value.
        /// </summary>
        [JsonPropertyName("CalculationNumber")]
        [JsonProperty("CalculationNumber")]
        [JsonDocumentation("Calculation sequential number.", AvailableSince = "24.0")]
        public long CalculationNumber { get; set; }

        /// <summary>
        /// The two overall totals use long while the four problematic-lock counts below use int, so
        /// copying a long count into one of those needs an explicit cast that loses values above
        /// int.MaxValue (2,147,483,647).
        /// </summary>
        [JsonPropertyName("AllLocksCnt")]
        [JsonProperty("AllLocksCnt")]
        [JsonDocumentation("Number of all locks.", AvailableSince = "24.0")]
        public Nullable<long> AllLocksCnt { get; set; }

        /// <summary>
        /// RequestsCnt counts requests while AllLocksCnt counts locks; no relation between the two
        /// is enforced, so either can exceed the other.
        /// </summary>
        [JsonPropertyName("RequestsCnt")]
        [JsonProperty("RequestsCnt")]
        [JsonDocumentation("Number of all requests in memory.", AvailableSince = "24.0")]
        public Nullable<long> RequestsCnt { get; set; }

        /// <summary>
        /// Each lock count here pairs with a distinct-request count; for example three
        /// already-problematic locks held by two requests would give 3 here and 2 in the next
        /// field.
        /// </summary>
        [JsonPropertyName("AlreadyCausingProblemProblematicLockCnt")]
        [JsonProperty("AlreadyCausingProblemProblematicLockCnt")]
        [JsonDocumentation("Number of locks already causing problems.", AvailableSince = "24.0")]
        public Nullable<int> AlreadyCausingProblemProblematicLockCnt { get; set; }

        [JsonPropertyName("AlreadyCausingProblematicLockRequestCnt")]
        [JsonProperty("AlreadyCausingProblematicLockRequestCnt")]
        [JsonDocumentation("Number of distinct requests already causing problems.", AvailableSince = "24.0")]
        public Nullable<int> AlreadyCausingProblematicLockRequestCnt { get; set; }

        [JsonPropertyName("PossibleProblematicLockCnt")]
        [JsonProperty("PossibleProblematicLockCnt")]
        [JsonDocumentation("Number of possible problematic locks.", AvailableSince = "24.0")]
        public Nullable<int> PossibleProblematicLockCnt { get; set; }

        [JsonPropertyName("PossibleProblematicLockRequestCnt")]
        [JsonProperty("PossibleProblematicLockRequestCnt")]
        [JsonDocumentation("Number of distinct requests having possible problematic locks.", AvailableSince = "24.0")]
        public Nullable<int> PossibleProblematicLockRequestCnt { get; set; }

        /// <summary>
        /// Independent of CalculatedUtc; the class requires neither to be set, nor any ordering
        /// between them.
        /// </summary>
        [JsonPropertyName("MeasurementDate")]
        [JsonProperty("MeasurementDate")]
        [JsonDocumentation("Time when measurement was done.", Example = "2022-11-21T15:32:47Z", AvailableSince = "24.0")]
        public Nullable<DateTime> MeasurementDate { get; set; }

        /// <summary>
        /// Initialized to a fixed message code, so new instances carry it without the producer
        /// setting it; deserializing JSON that contains this field replaces it, and an explicit
        /// JSON null leaves it null.
        /// </summary>
        [JsonPropertyName("MessageCode")]
        [JsonProperty("MessageCode")]
        [JsonDocumentation("Message code.", AvailableSince="24.0")]
        public string MessageCode { get; set; } = "itgeneli016";

        /// <summary>
        /// Start of the eight-field sample of an already-problematic lock (request, user, context,
        /// partition, uid, reason, start, end); nothing links these fields, so a producer should
        /// fill or clear the group together.
        /// </summary>
        [JsonPropertyName("SampleAlreadyProblematicLockRequestId")]
        [JsonProperty("SampleAlreadyProblematicLockRequestId")]
        [JsonDocumentation("Request ID of a sample already problematic lock.", AvailableSince = "24.0")]
        public string SampleAlreadyProblematicLockRequestId { get; set; }

        [JsonPropertyName("SampleAlreadyProblematicLockUserId")]
        [JsonProperty("SampleAlreadyProblematicLockUserId")]
        [JsonDocumentation("User ID of a sample already problematic lock.", AvailableSince = "24.0")]
        public string SampleAlreadyProblematicLockUserId { get; set; }

        [JsonPropertyName("SampleAlreadyProblematicLockContext")]
        [JsonProperty("SampleAlreadyProblematicLockContext")]
        [JsonDocumentation("Context of a sample already problematic lock.", AvailableSince = "24.0")]
        public string SampleAlreadyProblematicLockContext { get; set; }

        [JsonPropertyName("SampleAlreadyProblematicLockPartitionCode")]
        [JsonProperty("SampleAlreadyProblematicLockPartitionCode")]
        [JsonDocumentation("Partition code of a sample already problematic lock.", AvailableSince = "24.0")]
        public string SampleAlreadyProblematicLockPartitionCode { get; set; }

        [JsonPropertyName("SampleAlreadyProblematicLockUid")]
        [JsonProperty("SampleAlreadyProblematicLockUid")]
        [JsonDocumentation("UID of a sample already problematic lock.", AvailableSince = "24.0")]
        public Nullable<Guid> SampleAlreadyProblematicLockUid { get; set; }

        [JsonPropertyName("SampleAlreadyProblematicLockReasonCode")]
        [JsonProperty("SampleAlreadyProblematicLockReasonCode")]
        [JsonDocumentation("Reason code of a sample already problematic lock.", AvailableSince="24.0")]
        public string SampleAlreadyProblematicLockReasonCode { get; set; }

        /// <summary>
        /// StartUtc and EndUtc are independent nullables; no check keeps the end at or after the
        /// start.
        /// </summary>
        [JsonPropertyName("SampleAlreadyProblematicLockStartUtc")]
        [JsonProperty("SampleAlreadyProblematicLockStartUtc")]
        [JsonDocumentation("Start UTC of a sample already problematic lock.", Example = "2022-11-21T15:32:47Z", AvailableSince = "24.0")]
        public Nullable<DateTime> SampleAlreadyProblematicLockStartUtc { get; set; }

        [JsonPropertyName("SampleAlreadyProblematicLockEndUtc")]
        [JsonProperty("SampleAlreadyProblematicLockEndUtc")]
        [JsonDocumentation("End UTC of a sample already problematic lock.", Example = "2022-11-21T15:32:47Z", AvailableSince = "24.0")]
        public Nullable<DateTime> SampleAlreadyProblematicLockEndUtc { get; set; }

        /// <summary>
        /// Same eight fields as the already-problematic sample; the two samples are filled
        /// independently and may describe different requests.
        /// </summary>
        [JsonPropertyName("SamplePossibleProblematicLockRequestId")]
        [JsonProperty("SamplePossibleProblematicLockRequestId")]
        [JsonDocumentation("Request ID of a sample possible problematic lock.", AvailableSince = "24.0")]
        public string SamplePossibleProblematicLockRequestId { get; set; }

        [JsonPropertyName("SamplePossibleProblematicLockUserId")]
        [JsonProperty("SamplePossibleProblematicLockUserId")]
        [JsonDocumentation("User ID of a sample possible problematic lock.", AvailableSince = "24.0")]
        public string SamplePossibleProblematicLockUserId { get; set; }

        [JsonPropertyName("SamplePossibleProblematicLockContext")]
        [JsonProperty("SamplePossibleProblematicLockContext")]
        [JsonDocumentation("Context of a sample possible problematic lock.", AvailableSince = "24.0")]
        public string SamplePossibleProblematicLockContext { get; set; }

        [JsonPropertyName("SamplePossibleProblematicLockPartitionCode")]
        [JsonProperty("SamplePossibleProblematicLockPartitionCode")]
        [JsonDocumentation("Partition code of a sample possible problematic lock.", AvailableSince = "24.0")]
        public string SamplePossibleProblematicLockPartitionCode { get; set; }

        [JsonPropertyName("SamplePossibleProblematicLockUid")]
        [JsonProperty("SamplePossibleProblematicLockUid")]
        [JsonDocumentation("UID of a sample possible problematic lock.", AvailableSince = "24.0")]
        public Nullable<Guid> SamplePossibleProblematicLockUid { get; set; }

        [JsonPropertyName("SamplePossibleProblematicLockReasonCode")]
        [JsonProperty("SamplePossibleProblematicLockReasonCode")]
        [JsonDocumentation("Reason code of a sample possible problematic lock.", AvailableSince = "24.0")]
        public string SamplePossibleProblematicLockReasonCode { get; set; }

        [JsonPropertyName("SamplePossibleProblematicLockStartUtc")]
        [JsonProperty("SamplePossibleProblematicLockStartUtc")]
        [JsonDocumentation("Start UTC of a sample possible problematic lock.", Example = "2022-11-21T15:32:47Z", AvailableSince = "24.0")]
        public Nullable<DateTime> SamplePossibleProblematicLockStartUtc { get; set; }

        [JsonPropertyName("SamplePossibleProblematicLockEndUtc")]
        [JsonProperty("SamplePossibleProblematicLockEndUtc")]
        [JsonDocumentation("End UTC of a sample possible problematic lock.", Example = "2022-11-21T15:32:47Z", AvailableSince = "24.0")]
        public Nullable<DateTime> SamplePossibleProblematicLockEndUtc { get; set; }

        /// <summary>
        /// The Last group records the most recently seen lock of each kind, as opposed to the
        /// Sample group; it keeps only occurrence time, request, user and reason code, so context,
        /// partition, uid and start/end exist only for the samples.
        /// </summary>
        [JsonPropertyName("LastPossibleProblematicLockOccurrenceUtc")]
        [JsonProperty("LastPossibleProblematicLockOccurrenceUtc")]
        [JsonDocumentation("Occurrence UTC of last seen possible problematic lock.", Example = "2022-11-21T15:32:47Z", AvailableSince = "24.0")]
        public Nullable<DateTime> LastPossibleProblematicLockOccurrenceUtc { get; set; }

        [JsonPropertyName("LastAlreadyProblematicLockOccurrenceUtc")]
        [JsonProperty("LastAlreadyProblematicLockOccurrenceUtc")]
        [JsonDocumentation("Occurrence UTC of last seen already problematic lock.", Example = "2022-11-21T15:32:47Z", AvailableSince = "24.0")]
        public Nullable<DateTime> LastAlreadyProblematicLockOccurrenceUtc { get; set; }

        [JsonPropertyName("LastPossibleProblematicLockRequestId")]
        [JsonProperty("LastPossibleProblematicLockRequestId")]
        [JsonDocumentation("Request ID of last seen possible problematic lock.", AvailableSince = "24.0")]
        public string LastPossibleProblematicLockRequestId { get; set; }

        [JsonPropertyName("LastPossibleProblematicLockUserId")]
        [JsonProperty("LastPossibleProblematicLockUserId")]
        [JsonDocumentation("User ID of last seen possible problematic lock.", AvailableSince = "24.0")]
        public string LastPossibleProblematicLockUserId { get; set; }

        [JsonPropertyName("LastPossibleProblematicLockReasonCode")]
        [JsonProperty("LastPossibleProblematicLockReasonCode")]
        [JsonDocumentation("Reason code of last seen possible problematic lock.", AvailableSince = "24.0")]
        public string LastPossibleProblematicLockReasonCode { get; set; }

        [JsonPropertyName("LastAlreadyProblematicLockRequestId")]
        [JsonProperty("LastAlreadyProblematicLockRequestId")]
        [JsonDocumentation("Request ID of last seen already problematic lock.", AvailableSince = "24.0")]
        public string LastAlreadyProblematicLockRequestId { get; set; }

        [JsonPropertyName("LastAlreadyProblematicLockUserId")]
        [JsonProperty("LastAlreadyProblematicLockUserId")]
        [JsonDocumentation("User ID of last seen already problematic lock.", AvailableSince = "24.0")]
        public string LastAlreadyProblematicLockUserId { get; set; }

        [JsonPropertyName("LastAlreadyProblematicLockReasonCode")]
        [JsonProperty("LastAlreadyProblematicLockReasonCode")]
        [JsonDocumentation("Reason code of last seen already problematic lock.", AvailableSince = "24.0")]
        public string LastAlreadyProblematicLockReasonCode { get; set; }

        /// <summary>
        /// Timing fields are non-nullable doubles in milliseconds that default to 0, so an unfilled
        /// instance reports 0 rather than null; nothing here accumulates
        /// TotalCalculationDurationMs, so whatever sets it supplies the summed value.
        /// </summary>
        [JsonPropertyName("CalculationDurationMs")]
        [JsonProperty("CalculationDurationMs")]
        [JsonDocumentation("Duration of the calculation (ms).", AvailableSince = "24.0")]
        public double CalculationDurationMs { get; set; }

        [JsonPropertyName("TotalCalculationDurationMs")]
        [JsonProperty("TotalCalculationDurationMs")]
        [JsonDocumentation("Total duration of the calculation (ms).", AvailableSince = "24.0")]
        public double TotalCalculationDurationMs { get; set; }

        /// <summary>
        /// MaxCalculationDurationMs goes with MaxCalculationDurationOccurrenceUtc and
        /// MaxCalculationDurationRequestId; updating the maximum without the other two leaves them
        /// describing an earlier run. If the stored maximum is 40 ms and a run takes 55 ms, all
        /// three change together; a 30 ms run changes none.
        /// </summary>
        [JsonPropertyName("MaxCalculationDurationMs")]
        [JsonProperty("MaxCalculationDurationMs")]
        [JsonDocumentation("Maximum duration of the calculation (ms).", AvailableSince = "24.0")]
        public double MaxCalculationDurationMs { get; set; }

        [JsonPropertyName("MaxCalculationDurationOccurrenceUtc")]
        [JsonProperty("MaxCalculationDurationOccurrenceUtc")]
        [JsonDocumentation("Moment of occurrence of maximum duration of the calculation.", Example = "2022-11-21T15:32:47Z", AvailableSince = "24.0")]
        public Nullable<DateTime> MaxCalculationDurationOccurrenceUtc { get; set; }

        [JsonPropertyName("MaxCalculationDurationRequestId")]
        [JsonProperty("MaxCalculationDurationRequestId")]
        [JsonDocumentation("Request ID of maximum duration of the calculation.", AvailableSince = "24.0")]
        public string MaxCalculationDurationRequestId { get; set; }
    }
}
