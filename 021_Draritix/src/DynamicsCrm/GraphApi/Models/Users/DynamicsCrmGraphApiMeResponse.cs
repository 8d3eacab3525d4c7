/*
 * Two classes for JSON profile replies: Me holds only a name and an id, while User maps a long
 * list of profile keys. Every property is bound under the same JSON key for both Newtonsoft.Json
 * and System.Text.Json. Most values stay strings; only three flags, two dates, test_group and
 * timezone are typed.
 */
using System;
using Newtonsoft.Json;

using System.Text.Json.Serialization;


namespace DynamicsCrm.GraphApi.Models.Users
{
    /// <summary>
    /// Reads only name and id; with default serializer settings, any other members in the JSON are
    /// skipped.
    /// </summary>
    public class Me
    {
        [Newtonsoft.Json.JsonProperty("name")]
        [System.Text.Json.Serialization.JsonPropertyName("name")]
        public string name { get; set; }

        /// <summary>
        /// The id is kept as text, so long identifiers are read without numeric conversion or
        /// overflow.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("id")]
        [System.Text.Json.Serialization.JsonPropertyName("id")]
        public string id { get; set; }
    }

    /// <summary>
    /// Missing keys leave the string and nullable properties null and the plain bool flags false,
    /// so an absent flag cannot be told apart from an explicit false.
    /// </summary>
    public class User
    {
        [Newtonsoft.Json.JsonProperty("id")]
        [System.Text.Json.Serialization.JsonPropertyName("id")]
        public string id { get; set; }

        /// <summary>
        /// The property named about is filled from the JSON key "given_aboutname", not from
        /// "about"; a payload that only has "about" leaves it null.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("given_aboutname")]
        [System.Text.Json.Serialization.JsonPropertyName("given_aboutname")]
        public string about { get; set; }

        [Newtonsoft.Json.JsonProperty("age_range")]
        [System.Text.Json.Serialization.JsonPropertyName("age_range")]
        public string age_range { get; set; }

        [Newtonsoft.Json.JsonProperty("bio")]
        [System.Text.Json.Serialization.JsonPropertyName("bio")]
        public string bio { get; set; }

        [Newtonsoft.Json.JsonProperty("birthday")]
        [System.Text.Json.Serialization.JsonPropertyName("birthday")]
        public string birthday { get; set; }

        [Newtonsoft.Json.JsonProperty("context")]
        [System.Text.Json.Serialization.JsonPropertyName("context")]
        public string context { get; set; }

        [Newtonsoft.Json.JsonProperty("cover")]
        [System.Text.Json.Serialization.JsonPropertyName("cover")]
        public string cover { get; set; }

        [Newtonsoft.Json.JsonProperty("currency")]
        [System.Text.Json.Serialization.JsonPropertyName("currency")]
        public string currency { get; set; }

        [Newtonsoft.Json.JsonProperty("email")]
        [System.Text.Json.Serialization.JsonPropertyName("email")]
        public string email { get; set; }

        /// <summary>
        /// first_name, middle_name and last_name are read separately from name, and nothing in this
        /// class combines them.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("first_name")]
        [System.Text.Json.Serialization.JsonPropertyName("first_name")]
        public string first_name { get; set; }

        [Newtonsoft.Json.JsonProperty("gender")]
        [System.Text.Json.Serialization.JsonPropertyName("gender")]
        public string gender { get; set; }

        [Newtonsoft.Json.JsonProperty("hometown")]
        [System.Text.Json.Serialization.JsonPropertyName("hometown")]
        public string hometown { get; set; }

        [Newtonsoft.Json.JsonProperty("install_type")]
        [System.Text.Json.Serialization.JsonPropertyName("install_type")]
        public string install_type { get; set; }

        /// <summary>
        /// installed, is_shared_login and is_verified are plain bool, so a JSON null in any of them
        /// makes deserialization fail instead of giving a default.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("installed")]
        [System.Text.Json.Serialization.JsonPropertyName("installed")]
        public bool installed { get; set; }

        [Newtonsoft.Json.JsonProperty("is_shared_login")]
        [System.Text.Json.Serialization.JsonPropertyName("is_shared_login")]
        public bool is_shared_login { get; set; }

        [Newtonsoft.Json.JsonProperty("is_verified")]
        [System.Text.Json.Serialization.JsonPropertyName("is_verified")]
        public bool is_verified { get; set; }

        [Newtonsoft.Json.JsonProperty("last_name")]
        [System.Text.Json.Serialization.JsonPropertyName("last_name")]
        public string last_name { get; set; }

        [Newtonsoft.Json.JsonProperty("link")]
        [System.Text.Json.Serialization.JsonPropertyName("link")]
        public string link { get; set; }

        [Newtonsoft.Json.JsonProperty("locale")]
        [System.Text.Json.Serialization.JsonPropertyName("locale")]
        public string locale { get; set; }

        [Newtonsoft.Json.JsonProperty("location")]
        [System.Text.Json.Serialization.JsonPropertyName("location")]
        public string location { get; set; }

        [Newtonsoft.Json.JsonProperty("middle_name")]
        [System.Text.Json.Serialization.JsonPropertyName("middle_name")]
        public string middle_name { get; set; }

        [Newtonsoft.Json.JsonProperty("name")]
        [System.Text.Json.Serialization.JsonPropertyName("name")]
        public string name { get; set; }

        [Newtonsoft.Json.JsonProperty("name_format")]
        [System.Text.Json.Serialization.JsonPropertyName("name_format")]
        public string name_format { get; set; }

        [Newtonsoft.Json.JsonProperty("political")]
        [System.Text.Json.Serialization.JsonPropertyName("political")]
        public string political { get; set; }

        [Newtonsoft.Json.JsonProperty("public_key")]
        [System.Text.Json.Serialization.JsonPropertyName("public_key")]
        public string public_key { get; set; }

        [Newtonsoft.Json.JsonProperty("quotes")]
        [System.Text.Json.Serialization.JsonPropertyName("quotes")]
        public string quotes { get; set; }

        [Newtonsoft.Json.JsonProperty("relationship_status")]
        [System.Text.Json.Serialization.JsonPropertyName("relationship_status")]
        public string relationship_status { get; set; }

        [Newtonsoft.Json.JsonProperty("religion")]
        [System.Text.Json.Serialization.JsonPropertyName("religion")]
        public string religion { get; set; }

        [Newtonsoft.Json.JsonProperty("security_settings")]
        [System.Text.Json.Serialization.JsonPropertyName("security_settings")]
        public string security_settings { get; set; }

        /// <summary>
        /// A nullable DateTime: an absent or null value stays null, while a present value must be
        /// date text the serializer can parse.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("shared_login_upgrade_required_by")]
        [System.Text.Json.Serialization.JsonPropertyName("shared_login_upgrade_required_by")]
        public DateTime? shared_login_upgrade_required_by { get; set; }

        [Newtonsoft.Json.JsonProperty("significant_other")]
        [System.Text.Json.Serialization.JsonPropertyName("significant_other")]
        public string significant_other { get; set; }

        /// <summary>
        /// Unsigned and nullable: a null or absent value gives null, while a negative number cannot
        /// be stored and fails deserialization.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("test_group")]
        [System.Text.Json.Serialization.JsonPropertyName("test_group")]
        public uint? test_group { get; set; }

        [Newtonsoft.Json.JsonProperty("third_party_id")]
        [System.Text.Json.Serialization.JsonPropertyName("third_party_id")]
        public string third_party_id { get; set; }

        /// <summary>
        /// Single? keeps the timezone as a nullable float, so a fractional value such as 5.5 is
        /// preserved.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("timezone")]
        [System.Text.Json.Serialization.JsonPropertyName("timezone")]
        public Single? timezone { get; set; }

        [Newtonsoft.Json.JsonProperty("token_for_business")]
        [System.Text.Json.Serialization.JsonPropertyName("token_for_business")]
        public string token_for_business { get; set; }

        /// <summary>
        /// Parsed like shared_login_upgrade_required_by, and null when absent.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("updated_time")]
        [System.Text.Json.Serialization.JsonPropertyName("updated_time")]
        public DateTime? updated_time { get; set; }

        /// <summary>
        /// Held as text, unlike the bool is_verified; the two keys are bound independently of each
        /// other.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("verified")]
        [System.Text.Json.Serialization.JsonPropertyName("verified")]
        public string verified { get; set; }

        [Newtonsoft.Json.JsonProperty("viewer_can_send_gift")]
        [System.Text.Json.Serialization.JsonPropertyName("viewer_can_send_gift")]
        public string viewer_can_send_gift { get; set; }

        [Newtonsoft.Json.JsonProperty("website")]
        [System.Text.Json.Serialization.JsonPropertyName("website")]
        public string website { get; set; }
    }
}
