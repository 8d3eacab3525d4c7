using System;

using Newtonsoft.Json;

namespace Draritix.Deploy.Runtime.CustomerService
{
    /// <summary>
    /// The 'myinfo' response for the external IP Address of the caller.
    /// </summary>
    public sealed class MyInfoResponse
    {
        /// <summary>
        /// Type of response message.
        /// </summary>
        [JsonProperty("MetadataType")]
        public string MetadataType { get; } = typeof(MyInfoResponse).FullName;

        /// <summary>
        /// Backing fields let the setters skip assignments that would not change the stored value.
        /// </summary>
        private string ipAddress;
        private DateTime utcTime;

        /// <summary>
        /// Constructor.
        /// </summary>
        public MyInfoResponse()
        {
            // One shared reading makes created and modified start out exactly equal, so a later
            // difference means UtcTime was changed.
            var now = DateTime.UtcNow;
            LocalUtcTimeCreated = now;
            LocalUtcTimeModified = now;
        }

        /// <summary>
        /// The IP Addres of the request.
        /// </summary>
        [JsonProperty("IpAddress")]
        public string IpAddress
        {
            get => ipAddress;
            set
            {
                // Assigning the same address again is a no-op; unlike UtcTime, a changed address
                // does not touch LocalUtcTimeModified.
                if (ipAddress != value)
                {
                    ipAddress = value;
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
                // Only a real change of the server time refreshes LocalUtcTimeModified, so
                // deserializing an equal value leaves it alone.
                if (utcTime != value)
                {
                    utcTime = value;
                    // Records the caller's clock, not the server's, so the two times can be
                    // compared for drift.
                    LocalUtcTimeModified = DateTime.UtcNow;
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

        /// <summary>
        /// Correlation between request and response; can be used in the Gateway service.
        /// </summary>
        [JsonProperty("RequestId")]
        public string RequestId { get; set; }
    }
}
