using System;
using System.Text.Json.Serialization;
using Draritix.Basics;
using Newtonsoft.Json;

namespace Draritix.Web.Core.CentralizedMonitoring
{
	/// <summary>
	/// System load data.
	/// </summary>
	[JsonDocumentation($"A single sample of the CPU load and memory usage of a node.", Title = $"System Load Data", AvailableSince = "22.0")]
	public class SystemLoadData
	{
        /// <summary>
        /// Time.
        /// </summary>
        [JsonDocumentation($"Registration time of the sample.", Example = "2022-11-21T15:32:47Z", AvailableSince = "22.0")]
        [JsonProperty("Time")]
        [JsonPropertyName("Time")]
        public DateTime Time { get; set; }

        /// <summary>
        /// CPU load percentage.
        /// </summary>
        [JsonDocumentation($"CPU usage percentage.", AvailableSince = "22.0")]
        [JsonProperty("CpuLoadPercentage")]
        [JsonPropertyName("CpuLoadPercentage")]
        public double? CpuLoadPercentage { get; set; }
        
		/// <summary>
		/// Memory in use in bytes.
		/// </summary>
		[JsonDocumentation($"Memory in use, in bytes.", AvailableSince = "22.0")]
		[JsonProperty("MemoryInUseBytes")]
		[JsonPropertyName("MemoryInUseBytes")]
		public long MemoryInUseBytes { get; set; }
	}
}
