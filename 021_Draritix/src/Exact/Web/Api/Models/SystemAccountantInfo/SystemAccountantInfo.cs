/*
 * Maps a JSON payload shaped as d → results onto typed objects: RootObject holds the d wrapper,
 * Data holds the results array, and each Result carries one record's name, address, contact and
 * accountant fields. Every property has both a Newtonsoft.Json and a System.Text.Json name
 * attribute, so either serializer reads and writes the same wire names.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

using Newtonsoft.Json;

namespace Exact.Web.Api.Models.SystemAccountantInfo
{
    public class Result
    {
        [JsonProperty(PropertyName = "__metadata")]
        [JsonPropertyName("__metadata")]
        public Metadata Metadata { get; set; }

        /// <summary>
        /// Bound to the wire name ID rather than the property name; a payload without ID leaves
        /// Guid.Empty because the type is not nullable.
        /// </summary>
        [JsonProperty(PropertyName = "ID")]
        [JsonPropertyName("ID")]
        public Guid Division1AccountID { get; set; }

        [JsonProperty(PropertyName = "Name")]
        [JsonPropertyName("Name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "AddressLine1")]
        [JsonPropertyName("AddressLine1")]
        public string AddressLine1 { get; set; }

        [JsonProperty(PropertyName = "AddressLine2")]
        [JsonPropertyName("AddressLine2")]
        public string AddressLine2 { get; set; }

        [JsonProperty(PropertyName = "AddressLine3")]
        [JsonPropertyName("AddressLine3")]
        public string AddressLine3 { get; set; }

        [JsonProperty(PropertyName = "Postcode")]
        [JsonPropertyName("Postcode")]
        public string Postcode { get; set; }

        [JsonProperty(PropertyName = "City")]
        [JsonPropertyName("City")]
        public string City { get; set; }

        [JsonProperty(PropertyName = "Email")]
        [JsonPropertyName("Email")]
        public string Email { get; set; }

        [JsonProperty(PropertyName = "Phone")]
        [JsonPropertyName("Phone")]
        public string Phone { get; set; }

        [JsonProperty(PropertyName = "Website")]
        [JsonPropertyName("Website")]
        public string Website { get; set; }

        /// <summary>
        /// Typed as object, so whatever JSON shape arrives is kept in the serializer's own untyped
        /// form instead of being bound to a model class.
        /// </summary>
        [JsonProperty(PropertyName = "Logo")]
        [JsonPropertyName("Logo")]
        public object Logo { get; set; }

        [JsonProperty(PropertyName = "MenuLogoUrl")]
        [JsonPropertyName("MenuLogoUrl")]
        public string MenuLogoUrl { get; set; }

        /// <summary>
        /// Non-nullable, so an absent IsAccountant reads as false.
        /// </summary>
        [JsonProperty(PropertyName = "IsAccountant")]
        [JsonPropertyName("IsAccountant")]
        public bool IsAccountant { get; set; }

    }

    public class Data
    {
        /// <summary>
        /// Stays null when the payload has no results key, so callers that loop over it need a null
        /// check.
        /// </summary>
        [JsonProperty(PropertyName = "results")]
        [JsonPropertyName("results")]
        public List<Result> Rows { get; set; }

    }

    public class RootObject
    {
        [JsonProperty(PropertyName = "d")]
        [JsonPropertyName("d")]
        public Data Data { get; set; }
    }
}
