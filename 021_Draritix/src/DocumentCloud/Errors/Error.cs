/*
 * Models a JSON error body whose message may sit under "error" or "detail". Paired attributes let
 * Newtonsoft.Json and System.Text.Json both read it.
 */
using System;
using Newtonsoft.Json;

using System.Text.Json.Serialization;

namespace DocumentCloud.Errors
{
    public class Error
    {
        [Newtonsoft.Json.JsonProperty("status")]
        [System.Text.Json.Serialization.JsonPropertyName("status")]
        public string Status { get; set; }

        [Newtonsoft.Json.JsonProperty("error")]
        [System.Text.Json.Serialization.JsonPropertyName("error")]
        public string ErrorMessageAlt { get; set; }

        [Newtonsoft.Json.JsonProperty("detail")]
        [System.Text.Json.Serialization.JsonPropertyName("detail")]
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Prefers the "error" text and falls back to "detail" only when it is null or empty. Being
        /// get-only, the property is written on serialization but never set on reading.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("ErrorMessageCoalesced")]
        [System.Text.Json.Serialization.JsonPropertyName("ErrorMessageCoalesced")]
        public string ErrorMessageCoalesced => !String.IsNullOrEmpty(this.ErrorMessageAlt) ? this.ErrorMessageAlt : this.ErrorMessage;
    }
}
