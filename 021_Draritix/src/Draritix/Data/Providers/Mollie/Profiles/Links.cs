/*
 * Models a Mollie profiles list response. List wraps an _embedded object whose profiles array
 * becomes Profile objects, plus a count and a _links block. Each Profile carries its own Links,
 * and every link is an HrefAndType pair. Every property has both a Newtonsoft JsonProperty and a
 * System.Text.Json JsonPropertyName attribute with the same wire name, so either serializer maps
 * the same JSON to the same properties.
 */
using System;
using Newtonsoft.Json;
using System.Text.Json.Serialization;
using Draritix.Data.Providers.Mollie.Shared;

namespace Draritix.Data.Providers.Mollie.Profiles
{
    /// <summary>
    /// Used both per Profile and for the whole List; any link a given response leaves out stays
    /// null.
    /// </summary>
    public class Links
    {
        [JsonProperty("self")]
        [JsonPropertyName("self")]
        public HrefAndType Self { get; set; }

        [JsonProperty("dashboard")]
        [JsonPropertyName("dashboard")]
        public HrefAndType Dashboard { get; set; }

        [JsonProperty("chargebacks")]
        [JsonPropertyName("chargebacks")]
        public HrefAndType Chargebacks { get; set; }

        [JsonProperty("methods")]
        [JsonPropertyName("methods")]
        public HrefAndType Methods { get; set; }

        [JsonProperty("payments")]
        [JsonPropertyName("payments")]
        public HrefAndType Payments { get; set; }

        [JsonProperty("refunds")]
        [JsonPropertyName("refunds")]
        public HrefAndType Refunds { get; set; }

        [JsonProperty("checkoutPreviewUrl")]
        [JsonPropertyName("checkoutPreviewUrl")]
        public HrefAndType CheckoutPreviewUrl { get; set; }

        [JsonProperty("documentation")]
        [JsonPropertyName("documentation")]
        public HrefAndType Documentation { get; set; }
    }

    public class Profile
    {
        [JsonProperty("resource")]
        [JsonPropertyName("resource")]
        public string Resource { get; set; }

        [JsonProperty("id")]
        [JsonPropertyName("id")]
        public string Id { get; set; }

        [JsonProperty("mode")]
        [JsonPropertyName("mode")]
        public string Mode { get; set; }

        [JsonProperty("name")]
        [JsonPropertyName("name")]
        public string Name { get; set; }

        [JsonProperty("website")]
        [JsonPropertyName("website")]
        public string Website { get; set; }

        [JsonProperty("email")]
        [JsonPropertyName("email")]
        public string Email { get; set; }

        [JsonProperty("phone")]
        [JsonPropertyName("phone")]
        public string Phone { get; set; }

        /// <summary>
        /// Nullable, so an absent or null categoryCode stays null instead of turning into 0.
        /// </summary>
        [JsonProperty("categoryCode")]
        [JsonPropertyName("categoryCode")]
        public int? CategoryCode { get; set; }

        [JsonProperty("businessCategory")]
        [JsonPropertyName("businessCategory")]
        public string BusinessCategory { get; set; }

        [JsonProperty("status")]
        [JsonPropertyName("status")]
        public string Status { get; set; }

        /// <summary>
        /// Nullable, so an absent or null createdAt stays null; the timestamp string is parsed by
        /// whichever serializer reads it.
        /// </summary>
        [JsonProperty("createdAt")]
        [JsonPropertyName("createdAt")]
        public DateTime? CreatedAt { get; set; }

        /// <summary>
        /// Reuses the same Links type as the list-level _links.
        /// </summary>
        [JsonProperty("_links")]
        [JsonPropertyName("_links")]
        public Links Links { get; set; }
    }

    public class Embedded
    {
        [JsonProperty("profiles")]
        [JsonPropertyName("profiles")]
        public System.Collections.Generic.List<Profile> Profiles { get; set; }
    }

    /// <summary>
    /// Top-level object of the response; the profiles sit one level down, under Embedded.Profiles.
    /// </summary>
    public class List
    {
        [JsonProperty("_embedded")]
        [JsonPropertyName("_embedded")]
        public Embedded Embedded { get; set; }

        /// <summary>
        /// Non-nullable, so it reads as 0 when count is missing. It comes straight from the JSON
        /// and is not computed from Embedded.Profiles.
        /// </summary>
        [JsonProperty("count")]
        [JsonPropertyName("count")]
        public int Count { get; set; }

        [JsonProperty("_links")]
        [JsonPropertyName("_links")]
        public Links Links { get; set; }
    }

}
