/*
 * Maps the inbox section of the website settings data into two booleans, each false when its key
 * is absent.
 */
using Newtonsoft.Json;

using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.Crisp.WebsiteSettings
{
    public class Inbox
    {
        [JsonProperty("lock_removal")]
        [JsonPropertyName("lock_removal")]
        public bool LockDataForNonOwnerOperators { get; set; }

        [JsonProperty("force_operator_token")]
        [JsonPropertyName("force_operator_token")]
        public bool ForceOperatorTotp { get; set; }
    }
}
