using System;

using Newtonsoft.Json;

namespace Draritix.Deploy.Runtime.CustomerService
{
    /// <summary>
    /// Message to user.
    /// </summary>
    public sealed class UserMessage
    {
        /// <summary>
        /// Name of the level of the message.
        /// </summary>
        [JsonProperty("Level")]
        public string Level { get; set; }

        /// <summary>
        /// Type of the messages.
        /// </summary>
        [JsonProperty("MessageType")]
        public MessageType MessageType
        {
            get
            {
                // Level is matched case-sensitively on single letters; "e" or "Error" falls
                // through to the Fatal check below.
                switch(Level)
                {
                    // Only "E" maps to Error here; "W" is the only source of Warning.
                    case "E": return MessageType.Error;
                    case "W": return MessageType.Warning;
                    case "I": return MessageType.Information;
                    // "D" and "M" are shown as Information, so their messages never show as
                    // warnings or errors.
                    case "D": return MessageType.Information;
                    case "M": return MessageType.Information;
                }

                // A null, empty or unknown Level is decided by Fatal alone: a fatal message
                // becomes Error, anything else Information, never Warning.
                return Fatal ? MessageType.Error : MessageType.Information;                
            }
        }
        
        /// <summary>
        /// Message code.
        /// </summary>
        [JsonProperty("MessageCode")]
        public string MessageCode { get; set; }

        /// <summary>
        /// Message text in the proper langauge.
        /// </summary>
        [JsonProperty("Text")]
        public string Text { get; set; }

        /// <summary>
        /// Is this a fatal message the application will be stop after?
        /// </summary>
        [JsonProperty("Fatal")]
        public bool Fatal { get; set; }

        /// <summary>
        /// Unique identifier in the messages used as an text/audit/monitoring reference.
        /// </summary>
        [JsonProperty("Id")]
        public decimal Id { get; set; }

        /// <summary>
        /// Type of response message.
        /// </summary>
        [JsonProperty("MetadataType")]
        public string MetadataType { get; } = typeof(UserMessage).FullName;

        /// <summary>
        /// Time when the message instance was created and can be shown.
        /// </summary>
        [JsonProperty("Instantiated")]
        public DateTime InstantiatedUtc { get; } = DateTime.UtcNow;

        /// <summary>
        /// Optional maximum allowed shows of this message to the end user. 
        /// If 'Null' then one time.
        /// </summary>
        [JsonProperty("MaxNumberOfShows")]
        public int? MaxNumberOfShows { get; set; }

        /// <summary>
        /// Optional required time in seconds between showing the same message to the end user. 
        /// If 'Null' then one time per session.
        /// </summary>
        [JsonProperty("TimeBetweenShowsSec")]
        public int? TimeBetweenShowsSec { get; set; }
    }
}
