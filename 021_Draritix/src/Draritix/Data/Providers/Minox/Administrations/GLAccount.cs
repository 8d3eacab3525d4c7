/*
 * Identifies a ledger account by id, scheme and type. LedgerAccounts holds one instance for each
 * purpose.
 */
using Newtonsoft.Json;
using System;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.Minox.Administrations
{
    public class GLAccount
    {
        [JsonProperty("id")]
        [System.Text.Json.Serialization.JsonPropertyName("id")]
        public string Id { get; set; }
        /// <summary>
        /// Scheme and type are plain strings, and nothing here checks their content.
        /// </summary>
        [JsonProperty("scheme")]
        [System.Text.Json.Serialization.JsonPropertyName("scheme")]
        public string Scheme { get; set; }
        [JsonProperty("type")]
        [System.Text.Json.Serialization.JsonPropertyName("type")]
        public string Type { get; set; }
    }
}
