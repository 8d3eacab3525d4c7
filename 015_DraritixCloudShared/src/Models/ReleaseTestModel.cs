using System;
using Draritix.Basics;
using Draritix.Data;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Cloud.Shared.Models
{
    /// <summary>
    /// A single automated test case and its outcome within a release run.
    /// </summary>
    [JsonDocumentation(
       "The outcome of a single automated test case run against a release, with its class, " +
       "timing and, on failure, the error message and stack trace."
       , Title = "Release Test"
       , AvailableSince = "27.0"
       )]
    public class ReleaseTestModel
    {
        /// <summary>
        /// Full .NET type name. Always <c>Draritix.Cloud.Shared.Models.ReleaseTestModel</c>;
        /// informs readers what shape this JSON has.
        /// </summary>
        [JsonDocumentation(
            "Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.ReleaseTestModel, which tells a reader what shape the JSON has."
            , Example = "Draritix.Cloud.Shared.Models.ReleaseTestModel"
            , AvailableSince = "27.0"
            )]
        [JsonProperty("MetadataType")]
        [JsonPropertyName("MetadataType")]
        public string MetadataType { get; } =
            typeof(ReleaseTestModel).FullName;

        /// <summary>
        /// The constructor.
        /// </summary>
        public ReleaseTestModel() { }

        /// <summary>
        /// The identifier of this test result.
        /// </summary>
        [JsonDocumentation(
           "Identifier of this test result."
            , Example = "12345"
       , AvailableSince = "27.0"
           )]
        [ObtaRelbaseColumnName("id")]
        [JsonProperty("Id")]
        [JsonPropertyName("Id")]
        public long? Id { get; set; }

        /// <summary>
        /// The unique identifier of this test result.
        /// </summary>
        [JsonDocumentation(
           "Unique identifier of this test result."
            , Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301"
       , AvailableSince = "27.0"
           )]
        [ObtaRelbaseColumnName("uid")]
        [JsonProperty("Uid")]
        [JsonPropertyName("Uid")]
        public Guid? Uid { get; set; }

        /// <summary>
        /// The release this test result belongs to.
        /// </summary>
        [JsonDocumentation(
           "Code of the release this test result was run against."
            , Example = "26.0.123"
       , AvailableSince = "27.0"
           )]
        [ObtaRelbaseColumnName("release")]
        [JsonProperty("Release")]
        [JsonPropertyName("Release")]
        public string? Release { get; set; }

        /// <summary>
        /// The version of the test suite that produced this test result.
        /// </summary>
        [JsonDocumentation(
           "Version of the test suite that produced this test result."
            , Example = "3.0"
       , AvailableSince = "27.0"
           )]
        [ObtaRelbaseColumnName("version3so")]
        [JsonProperty("Version")]
        [JsonPropertyName("Version")]
        public string? Version { get; set; }

        /// <summary>
        /// The name of the test case.
        /// </summary>
        [JsonDocumentation(
           "Name of the test case this result belongs to."
            , Example = "SelectAccountsTest"
       , AvailableSince = "27.0"
           )]
        [ObtaRelbaseColumnName("name")]
        [JsonProperty("Name")]
        [JsonPropertyName("Name")]
        public string? Name { get; set; }

        /// <summary>
        /// The class name of the test case, usually the namespace plus class.
        /// </summary>
        [JsonDocumentation(
           "Fully qualified class name of the test case this result belongs to."
            , Example = "Draritix.SQL.UnitTest.AccountTests"
       , AvailableSince = "27.0"
           )]
        [ObtaRelbaseColumnName("class_name")]
        [JsonProperty("ClassName")]
        [JsonPropertyName("ClassName")]
        public string? ClassName { get; set; }

        /// <summary>
        /// The outcome of the test case, like passed or failed.
        /// </summary>
        [JsonDocumentation(
           "Outcome of this test case."
            , Example = "Passed"
       , AvailableSince = "27.0"
           )]
        [ObtaRelbaseColumnName("outcome")]
        [JsonProperty("Outcome")]
        [JsonPropertyName("Outcome")]
        public string? Outcome { get; set; }

        /// <summary>
        /// The error message of the test case, when it failed.
        /// </summary>
        [JsonDocumentation(
           "Error message of this test case, present when it failed."
       , AvailableSince = "27.0"
           )]
        [ObtaRelbaseColumnName("message")]
        [JsonProperty("Message")]
        [JsonPropertyName("Message")]
        public string? Message { get; set; }

        /// <summary>
        /// The stack trace of the test case's failure, when it failed.
        /// </summary>
        [JsonDocumentation(
           "Stack trace of this test case's failure, present when it failed."
       , AvailableSince = "27.0"
           )]
        [ObtaRelbaseColumnName("stack_trace")]
        [JsonProperty("StackTrace")]
        [JsonPropertyName("StackTrace")]
        public string? StackTrace { get; set; }

        /// <summary>
        /// The date and time in UTC at which the test case started.
        /// </summary>
        [JsonDocumentation(
           "Date and time in UTC at which this test case started running."
            , Example = "2026-09-26T10:00:00Z"
       , AvailableSince = "27.0"
           )]
        [ObtaRelbaseColumnName("start_time_utc")]
        [JsonProperty("StartTimeUtc")]
        [JsonPropertyName("StartTimeUtc")]
        public DateTime StartTimeUtc { get; set; }

        /// <summary>
        /// The date and time in UTC at which the test case finished.
        /// </summary>
        [JsonDocumentation(
           "Date and time in UTC at which this test case finished running."
            , Example = "2026-09-26T10:00:03Z"
       , AvailableSince = "27.0"
           )]
        [ObtaRelbaseColumnName("end_time_utc")]
        [JsonProperty("EndTimeUtc")]
        [JsonPropertyName("EndTimeUtc")]
        public DateTime EndTimeUtc { get; set; }

        /// <summary>
        /// The date and time in UTC at which this record was created.
        /// </summary>
        [JsonDocumentation(
           "Date and time in UTC at which this record was created."
            , Example = "2026-09-26T10:00:04Z"
       , AvailableSince = "27.0"
           )]
        [ObtaRelbaseColumnName("date_created")]
        [JsonProperty("DateCreatedUtc")]
        [JsonPropertyName("DateCreatedUtc")]
        public DateTime DateCreatedUtc { get; set; }
        
        /// <summary>
        /// Display label combining the test name, version and outcome.
        /// </summary>
        [JsonDocumentation(
           "Not part of the JSON contract; kept for the application's own use."
       , AvailableSince = "27.0"
           )]
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public string Label => $"{Name} ({Version}): {Outcome}";
    }
}
