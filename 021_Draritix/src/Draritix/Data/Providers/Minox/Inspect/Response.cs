/*
 * Maps a JSON reply under both serializers. It holds validity and activity flags, a name, a tenant
 * id, a trial flag, a client id, scopes and linked tenants.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.Minox.Inspect
{
    /// <summary>
    /// Class Response.
    /// </summary>
    public class Response
    {
        /// <summary>
        /// Valid and Active read false when their keys are absent, so an incomplete reply looks
        /// invalid instead of raising an error.
        /// </summary>
        [JsonProperty("valid")]
        [System.Text.Json.Serialization.JsonPropertyName("valid")]
        public bool Valid { get; set; }
        [JsonProperty("active")]
        [System.Text.Json.Serialization.JsonPropertyName("active")]
        public bool Active { get; set; }
        [JsonProperty("name")]
        [System.Text.Json.Serialization.JsonPropertyName("name")]
        public string Name { get; set; }
        /// <summary>
        /// The "tenant_id" key fills OwnerTenantId, and as an int it reads 0 when absent.
        /// </summary>
        [JsonProperty("tenant_id")]
        [System.Text.Json.Serialization.JsonPropertyName("tenant_id")]
        public int OwnerTenantId { get; set; }
        [JsonProperty("is_trial")]
        [System.Text.Json.Serialization.JsonPropertyName("is_trial")]
        public bool IsTrial { get; set; }
        [JsonProperty("client_id")]
        [System.Text.Json.Serialization.JsonPropertyName("client_id")]
        public string ClientId { get; set; }
        /// <summary>
        /// Both lists stay null, not empty, when their keys are missing.
        /// </summary>
        [JsonProperty("scopes")]
        [System.Text.Json.Serialization.JsonPropertyName("scopes")]
        public List<string> Scopes { get; set; }
        [JsonProperty("linked_tenants")]
        [System.Text.Json.Serialization.JsonPropertyName("linked_tenants")]
        public List<LinkedTenant> LinkedTenants { get; set; }
    }
}
