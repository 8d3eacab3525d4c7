/*
 * Binds one address object from JSON, with every key named for both System.Text.Json and
 * Newtonsoft.Json so either serializer maps the same snake_case payload. All eight properties are
 * strings, so no value is parsed or checked while binding, and any absent key leaves its property
 * null.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using Newtonsoft.Json;
namespace Draritix.Data.Providers.Simplicate.Organization
{
    public class VisitingAddress
    {
        [System.Text.Json.Serialization.JsonPropertyName("type")]
        [Newtonsoft.Json.JsonProperty(PropertyName = "type")]
        public string Type
        {
            get;
            set;
        }
        /// <summary>
        /// The C# name AddressLine1 differs from the wire key line_1, and the attribute string, not
        /// the property name, decides the mapping.
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("line_1")]
        [Newtonsoft.Json.JsonProperty(PropertyName = "line_1")]
        public string AddressLine1
        {
            get;
            set;
        }
        [System.Text.Json.Serialization.JsonPropertyName("postal_code")]
        [Newtonsoft.Json.JsonProperty(PropertyName = "postal_code")]
        public string PostalCode
        {
            get;
            set;
        }
        [System.Text.Json.Serialization.JsonPropertyName("locality")]
        [Newtonsoft.Json.JsonProperty(PropertyName = "locality")]
        public string Locality
        {
            get;
            set;
        }
        /// <summary>
        /// The country appears three ways, as country_code, country_id and country. Each is bound
        /// on its own, so they are not checked to agree.
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("country_code")]
        [Newtonsoft.Json.JsonProperty(PropertyName = "country_code")]
        public string CountryCode
        {
            get;
            set;
        }
        [System.Text.Json.Serialization.JsonPropertyName("country_id")]
        [Newtonsoft.Json.JsonProperty(PropertyName = "country_id")]
        public string CountryId
        {
            get;
            set;
        }
        [System.Text.Json.Serialization.JsonPropertyName("id")]
        [Newtonsoft.Json.JsonProperty(PropertyName = "id")]
        public string Id
        {
            get;
            set;
        }
        [System.Text.Json.Serialization.JsonPropertyName("country")]
        [Newtonsoft.Json.JsonProperty(PropertyName = "country")]
        public string Country
        {
            get;
            set;
        }
    }
}
