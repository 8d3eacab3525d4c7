/*
 * Maps one customer cooperation record between JSON and .NET objects. It carries both Newtonsoft
 * and System.Text.Json attributes, so either serializer reads and writes the same key names. Its
 * only logic is a computed display label.
 */
using Newtonsoft.Json;
using System;
using System.Text.Json.Serialization;

namespace Exact.Web.Api.Models.CustomerCooperation
{
    public class Row
    {
        [JsonProperty(PropertyName = "__metadata")]
        [JsonPropertyName("__metadata")]
        public Metadata Metadata { get; set; }
        
        /// <summary>
        /// Account is a non-nullable Guid, so a missing key leaves it as Guid.Empty.
        /// </summary>
        [JsonProperty(PropertyName = "Account")]
        [JsonPropertyName("Account")]
        public Guid Account { get; set; }
        
        [JsonProperty(PropertyName = "ID")]
        [JsonPropertyName("ID")]
        public Guid Id { get; set; }
        
        [JsonProperty(PropertyName = "TypeHID")]
        [JsonPropertyName("TypeHID")]
        public int TypeHID { get; set; }
        
        [JsonProperty(PropertyName = "TypeDescription")]
        [JsonPropertyName("TypeDescription")]
        public string TypeDescription { get; set; }
        
        [JsonProperty(PropertyName = "RequestComments")]
        [JsonPropertyName("RequestComments")]
        public string RequestComments { get; set; }
        
        [JsonProperty(PropertyName = "Description")]
        [JsonPropertyName("Description")]
        public string Description { get; set; }
        
        [JsonProperty(PropertyName = "Created")]
        [JsonPropertyName("Created")]
        public DateTime Created { get; set; }
        
        [JsonProperty(PropertyName = "Modified")]
        [JsonPropertyName("Modified")]
        public DateTime Modified { get; set; }
        
        [JsonProperty(PropertyName = "Status")]
        [JsonPropertyName("Status")]
        public int Status { get; set; }
        
        /// <summary>
        /// Computed on every read and excluded from both serializers, so it never appears in JSON
        /// and needs no setter. For TypeHID 3 and Description "Visit" it gives "3 - ", then the
        /// Account Guid in hyphenated form, then " (Visit)". A null Description leaves empty
        /// parentheses.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public string Label {
            get {
                return $"{this.TypeHID} - {this.Account} ({this.Description})";
            }
        }
    }
}
