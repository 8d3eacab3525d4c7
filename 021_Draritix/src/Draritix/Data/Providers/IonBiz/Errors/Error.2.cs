using System;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.IonBiz.Errors
{
    /// <summary>
    /// Provider specific exceptions for the API.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true, Feature = "renaming")]
    public class Error
    {
        /// <summary>
        /// Message of the error.
        /// </summary>
        [JsonProperty("Message")]
        public string MessageText { get; set; }

        /// <summary>
        /// Detailed exception message.
        /// </summary>
        [JsonProperty("ExceptionMessage")]
        public string ExceptionMessageText { get; set; }

        /// <summary>
        /// Type of this exception.
        /// </summary>
        [JsonProperty("ExceptionType")]
        public string ExceptionType { get; set; }

        /// <summary>
        /// Inner exception of this error.
        /// </summary>
        [JsonProperty("InnerException")]
        public InnerExceptionDefinition InnerException { get; set; }
    }
}
