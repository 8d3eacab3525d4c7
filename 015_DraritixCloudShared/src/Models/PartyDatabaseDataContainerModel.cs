using System;
using System.Text.Json.Serialization;
using Draritix.Basics;
using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models
{
    /// <summary>
    /// A data container of a party database, as the Data Guard setup endpoints return it
    /// (/api/setup/datacontainers). The insert model adds the credentials to it.
    /// </summary>
    [JsonDocumentation (
        "A data container of a party database: its identity, the party database it belongs to and its alias.",
        Title = "Party Database Data Container",
        AvailableSince = "22.0")]
    public class PartyDatabaseDataContainerModel
    {
        [JsonDocumentation (
            "Identifier of this data container.",
            AvailableSince = "22.0")]
        [JsonProperty ("Id")]
        [JsonPropertyName ("Id")]
        public long? Id { get; set; }

        [JsonDocumentation (
            "Identifier of the party database this data container belongs to.",
            AvailableSince = "22.0")]
        [JsonProperty ("PartyDatabaseId")]
        [JsonPropertyName ("PartyDatabaseId")]
        public long? PartyDatabaseId { get; set; }

        [JsonDocumentation (
            "Alias by which this data container is addressed in a query, unique within the party database.",
            AvailableSince = "22.0")]
        [JsonProperty ("Alias")]
        [JsonPropertyName ("Alias")]
        public string Alias { get; set; }

        [JsonDocumentation (
            "Message code of the error of the last log-on to this data container, if any.",
            AvailableSince = "22.0")]
        [JsonProperty ("UserErrorMessageCode")]
        [JsonPropertyName ("UserErrorMessageCode")]
        public string UserErrorMessageCode { get; set; }

        /// <summary>
        /// The record of an attempt to open the data container <paramref name="alias"/>: succeeded
        /// without an exception; failed elsewhere when another data container of the database
        /// (<paramref name="faultingDataContainerAlias"/>) raised it; else failed, with the code and
        /// text that <see cref="PartyDatabaseModel.CreateLogOnAttempt"/> gives the exception. The
        /// driver's properties are those of <paramref name="provider"/>, none without one.
        /// </summary>
        public static PartyDatabaseDataContainerLogOnAttemptModel CreateLogOnAttempt(GlobalState owner, ExecutionOptions executionOptions, string alias, Draritix.Data.IDataProvider provider, Exception exception, string faultingDataContainerAlias)
        {
            var result = new PartyDatabaseDataContainerLogOnAttemptModel
            {
                ProviderProperties = provider == null ? null : new PartyDatabaseDataContainerProviderPropertiesModel { DataContainerId = provider.DataContainerId }
            };

            if (exception == null)
            {
                result.Outcome = PartyDatabaseDataContainerLogOnAttemptModel.Outcomes.Succeeded;
            }
            else if (faultingDataContainerAlias != null && !string.Equals(faultingDataContainerAlias, alias, StringComparison.OrdinalIgnoreCase))
            {
                result.Outcome = PartyDatabaseDataContainerLogOnAttemptModel.Outcomes.FailedElsewhere;
            }
            else
            {
                var attempt = PartyDatabaseModel.CreateLogOnAttempt(owner, executionOptions, DateTime.UtcNow, exception);

                result.Outcome = PartyDatabaseDataContainerLogOnAttemptModel.Outcomes.Failed;
                result.ExceptionCode = attempt.ExceptionCode;
                result.ExceptionMessage = attempt.ExceptionMessage;
            }

            return result;
        }
    }
}
