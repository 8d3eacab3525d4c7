using Newtonsoft.Json;

namespace Draritix.Data.Providers.IonBiz.Errors
{
    /// <summary>
    /// Error container.
    /// </summary>
    public class Error2Container
    {
        /// <summary>
        /// Error code.
        /// </summary>
        [JsonProperty("code")]
        public string Code { get; set; }

        /// <summary>
        /// Detailed error message.
        /// </summary>
        [JsonProperty("message")]
        public string Message { get; set; }
    }
}
