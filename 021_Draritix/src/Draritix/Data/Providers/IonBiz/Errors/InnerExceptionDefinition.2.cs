using System;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.IonBiz.Errors
{
    /// <summary>
    /// Provider specific exceptions for the API.
    /// </summary>
    public class InnerExceptionDefinition
    {
        /// <summary>
        /// Message of this inner exception.
        /// </summary>
        [JsonProperty("Message")]
        public string MessageText { get; set; }

        /// <summary>
        /// Rest of exception message.
        /// </summary>
        [JsonProperty("ExceptionMessage")]
        public string ExceptionMessageText { get; set; }

        /// <summary>
        /// Type of exception.
        /// </summary>
        [JsonProperty("ExceptionType")]
        public string ExceptionType { get; set; }

        /// <summary>
        /// Inner exception of this inner exception.
        /// </summary>
        [JsonProperty("InnerException")]
        public InnerExceptionDefinition InnerException { get; set; }
    }
}
