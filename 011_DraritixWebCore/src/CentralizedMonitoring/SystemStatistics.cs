/*
 * Holds a node's system statistics, its CPU load samples as SystemLoadData entries and its memory
 * use as text, under matching JSON names for both serializers, with a read-only MetadataType
 * naming this type. ToString produces the text that MonitoringData.ToString places in parentheses.
 */
using System.ComponentModel;
using System.Text;
using System.Text.Json.Serialization;
using Draritix.Basics;
using Newtonsoft.Json;

namespace Draritix.Web.Core.CentralizedMonitoring
{
    /// <summary>
    /// Statistics on system.
    /// </summary>
    [JsonDocumentation($"System-level statistics of a node: its recent CPU "
                  + "load samples and current memory usage.", Title = "System Statistics", AvailableSince = "22.0")]
    public class SystemStatistics
    {
        /// <summary>
        /// CPU.
        /// </summary>
        [JsonDocumentation($"Recent CPU load samples of the node.", AvailableSince = "22.0")]
        [JsonProperty("SystemLoad")]
        [JsonPropertyName("SystemLoad")]
        public SystemLoadData[] SystemLoad { get; init; }

        /// <summary>
        /// Memory used.
        /// </summary>
        [JsonDocumentation($"Current memory usage of the node.", AvailableSince = "22.0")]
        [JsonProperty("MemoryUsed")]
        [JsonPropertyName("MemoryUsed")]
        public string MemoryUsed { get; init; }

        /// <summary>
        /// Localizable(false) marks the built text as fixed diagnostic output that is not meant for
        /// translation.
        /// </summary>
        [Localizable(false)]
        public override string ToString()
        {
            var result = new StringBuilder(128);

            result.Append("CPU: '");
            // Append(object) writes nothing for a null array, and otherwise writes whatever the
            // array's ToString returns.
            result.Append(SystemLoad);
            result.Append(", memory used: '");
            // A null MemoryUsed likewise appends nothing, leaving the text ending right after the
            // label.
            result.Append(MemoryUsed);

            return result.ToString();
        }
        
        /// <summary>
        /// Full name of the .NET type of this object, which tells a reader what shape the JSON has.
        /// </summary>
        [JsonDocumentation($"Full name of the .NET type of this object, "
                      + $"Draritix.Web.Core.CentralizedMonitoring.SystemStatistics, which tells a reader what shape the JSON has.", Example = "Draritix.Web.Core.CentralizedMonitoring.SystemStatistics", AvailableSince = "24.0")]
        [JsonProperty("MetadataType")]
        [JsonPropertyName("MetadataType")]
        public string MetadataType { get; } = typeof(SystemStatistics).FullName;
    }
}
