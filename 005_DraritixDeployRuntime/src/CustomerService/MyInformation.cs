using System;

using Newtonsoft.Json;

namespace Draritix.Deploy.Runtime.CustomerService
{
    /// <summary>
    /// External IP Address of the request.
    /// </summary>
    public sealed class MyInformation
    {
        /// <summary>
        /// Type of response message.
        /// </summary>
        [JsonProperty("MetadataType")]
        public string MetadataType { get; } = typeof(MyInformation).FullName;

        /// <summary>
        /// Backing fields let the setters ignore assignments of the value already held.
        /// </summary>
        private string externalIpAddress;
        private DateTime utcTime;

        /// <summary>
        /// Constructor.
        /// </summary>
        public MyInformation()
        {
            // Both local times come from one clock reading, so they start out identical.
            var now = DateTime.UtcNow;
            LocalUtcTimeCreated = now;
            LocalUtcTimeModified = now;
        }

        /// <summary>
        /// Optional external IP Address.
        /// </summary>
        [JsonProperty("ExternalIpAddress")]
        public string ExternalIpAddress
        {
            get => externalIpAddress;
            set
            {
                // A changed address does not update LocalUtcTimeModified; nothing in this class
                // ever changes it after construction.
                if (externalIpAddress != value)
                {
                    externalIpAddress = value;
                }
            }
        }

        /// <summary>
        /// Current time of the server in UTC as the request was handled.
        /// </summary>
        [JsonProperty("UtcTime")]
        public DateTime UtcTime
        {
            get => utcTime;
            set
            {
                // Unlike MyInfoResponse, a changed server time leaves LocalUtcTimeModified
                // untouched here.
                if (utcTime != value)
                {
                    utcTime = value;
                }
            }
        }

        /// <summary>
        /// Time of the response creation as observed at the caller side.
        /// </summary>
        [JsonIgnore]
        public DateTime LocalUtcTimeCreated { get; set; }

        /// <summary>
        /// Time of the response modification as observed at the caller side.
        /// </summary>
        [JsonIgnore]
        public DateTime LocalUtcTimeModified { get; set; }
    }
}
