/*
 * Carries one node's monitoring snapshot, the arrays of monitored requests and sessions plus the
 * system statistics, under identical JSON names for Newtonsoft.Json and System.Text.Json. The data
 * properties are init-only, so a snapshot is filled when it is created, and ToString condenses it
 * into a one-line summary.
 */
using System.Text;
using System.Text.Json.Serialization;
using Draritix.Basics;
using Newtonsoft.Json;

namespace Draritix.Web.Core.CentralizedMonitoring
{
    /// <summary>
    /// Data being monitored.
    /// </summary>
    [JsonDocumentation($"A snapshot sent to the centralised monitoring: "
                  + "the requests and sessions active on a node, plus its system statistics.", Title = "Monitoring Data", AvailableSince = "22.0")]
    public class MonitoringData
    {
        /// <summary>
        /// Monitored requests.
        /// </summary>
        [JsonDocumentation($"Requests currently monitored on the node.", AvailableSince = "22.0")]
        [JsonProperty("Requests")]
        [JsonPropertyName("Requests")]
        public MonitoredRequest[] Requests { get; init; }

        /// <summary>
        /// Sessions.
        /// </summary>
        [JsonDocumentation($"Sessions currently active on the node.", AvailableSince = "22.0")]
        [JsonProperty("Sessions")]
        [JsonPropertyName("Sessions")]
        public MonitoredSession[] Sessions { get; init; }

        /// <summary>
        /// Statistics of system.
        /// </summary>
        [JsonDocumentation($"System statistics of the node.", AvailableSince = "22.0")]
        [JsonProperty("System")]
        [JsonPropertyName("System")]
        public SystemStatistics System { get; init; }
    
        /// <summary>
        /// Summarises only the request count and the system statistics; sessions are left out of
        /// the text. With three requests and no statistics the result is "3 requests".
        /// </summary>
        public override string ToString()
        {
            var result = new StringBuilder(128);

            // A null array prints as "No requests", while an empty array prints as "0 requests".
            if (Requests != null)
            {
                result.Append(Requests.Length);
            }
            else
            {
                result.Append("No ");
            }
            
            result.Append(" requests");

            // The statistics part, parentheses included, is omitted entirely when System is null.
            if (System != null)
            {
                result.Append(" (");
                // Append(object) calls SystemStatistics.ToString, so its CPU and memory text lands
                // inside the parentheses.
                result.Append(System);
                result.Append(")");
            }

            return result.ToString();
        }

		/// <summary>
		/// Full name of the .NET type of this object, which tells a reader what shape the JSON has.
		/// </summary>
		[JsonDocumentation($"Full name of the .NET type of this object, "
			+ $"Draritix.Web.Core.CentralizedMonitoring.MonitoringData, which tells a reader what shape the JSON has.", Example = "Draritix.Web.Core.CentralizedMonitoring.MonitoringData", AvailableSince = "24.0")]
		[JsonProperty("MetadataType")]
		[JsonPropertyName("MetadataType")]
		public string MetadataType { get; } = typeof(MonitoringData).FullName;
	}
}
