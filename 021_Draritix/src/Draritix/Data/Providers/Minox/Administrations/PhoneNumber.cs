/*
 * Pairs a phone number with its type. The keys "phone_number_type" and "phone_number" fill Type
 * and Number under both serializers.
 */
using Newtonsoft.Json;
using System;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.Minox.Administrations
{
    public class PhoneNumber
    {
        [JsonProperty("phone_number_type")]
        [System.Text.Json.Serialization.JsonPropertyName("phone_number_type")]
        public string Type { get; set; }
        [JsonProperty("phone_number")]
        [System.Text.Json.Serialization.JsonPropertyName("phone_number")]
        public string Number { get; set; }
    }
}
