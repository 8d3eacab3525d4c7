/*
 * Holds the result of an email address validation as a Newtonsoft.Json object whose MetadataType
 * names this type.
 */
using Newtonsoft.Json;

namespace Draritix.Deploy.Runtime.CustomerService
{
    public sealed class ValidateEmailAddressResponse
    {
        private readonly string ResponseType = typeof(ValidateEmailAddressResponse).FullName;

        /// <summary>
        /// Json.NET can deserialize through this constructor by matching parameter names to JSON
        /// names regardless of case. RequestId is not a parameter, so it stays null until it is
        /// set.
        /// </summary>
        public ValidateEmailAddressResponse(
            bool valid,
            string sourceCode,
            string messageCode)
        {
            Valid         = valid;
            SourceCode    = sourceCode;
            MessageCode   = messageCode;
        }   

        [JsonProperty("MetadataType")]
        public string MetadataType => ResponseType;

        [JsonProperty("Valid")]
        public bool Valid { get; set; }

        [JsonProperty("SourceCode")]
        public string SourceCode { get; set; }

        [JsonProperty("MessageCode")]
        public string MessageCode { get; set; }

        [JsonProperty("RequestId")]
        public string RequestId { get; set; }
    }
}
