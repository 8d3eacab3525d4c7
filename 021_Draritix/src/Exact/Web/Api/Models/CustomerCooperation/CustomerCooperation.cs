/*
 * Maps one page of customer cooperation records from an OData verbose-style JSON response.
 * RootObject holds the object under "d", whose Data carries the rows under "results" and the
 * "__next" link. Each Row is a flat set of fields that either serializer can fill, plus a Label
 * composed for display.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using Exact.Web.Api.Json;
using System;
using Draritix.Data.Providers.Exact;
#nullable enable
namespace Exact.Web.Api.Models.CustomerCooperation {
	public class Row
	{
		[JsonProperty(PropertyName = "__metadata")]
        [System.Text.Json.Serialization.JsonPropertyName("__metadata")]
        public Metadata Metadata { get; set; }

		[JsonProperty(PropertyName = "Account")]
        [System.Text.Json.Serialization.JsonPropertyName("Account")]
        public Guid Account { get; set; }
		
		[JsonProperty(PropertyName = "ID")]
        [System.Text.Json.Serialization.JsonPropertyName("ID")]
        public Guid Id { get; set; }
		
		[JsonProperty(PropertyName = "TypeHID")]
        [System.Text.Json.Serialization.JsonPropertyName("TypeHID")]
        public int TypeHID { get; set; }
		
		[JsonProperty(PropertyName = "TypeDescription")]
        [System.Text.Json.Serialization.JsonPropertyName("TypeDescription")]
        public string TypeDescription { get; set; }
		
		[JsonProperty(PropertyName = "RequestComments")]
        [System.Text.Json.Serialization.JsonPropertyName("RequestComments")]
        public string RequestComments { get; set; }
		
		[JsonProperty(PropertyName = "Description")]
        [System.Text.Json.Serialization.JsonPropertyName("Description")]
        public string Description { get; set; }
		
		[JsonProperty(PropertyName = "Created")]
        [System.Text.Json.Serialization.JsonPropertyName("Created")]
        public DateTime Created { get; set; }
		
		[JsonProperty(PropertyName = "Modified")]
        [System.Text.Json.Serialization.JsonPropertyName("Modified")]
        public DateTime Modified { get; set; }
		
		[JsonProperty(PropertyName = "Status")]
        [System.Text.Json.Serialization.JsonPropertyName("Status")]
        public int Status { get; set; }

        /// <summary>
        /// Built on every read and ignored by both serializers. With TypeHID 3 and Description
        /// "Audit" it reads "3 - " followed by the Account Guid and " (Audit)". A null Description
        /// leaves empty parentheses.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public string Label
        {
            get { return $"{this.TypeHID} - {this.Account} ({this.Description})";  }
        }

	}

	public class Data
	{
		/// <summary>
		/// Link to the next page as sent by the service; null when the JSON omits it.
		/// </summary>
		[JsonProperty(PropertyName = "__next")]
		[System.Text.Json.Serialization.JsonPropertyName("__next")]
        public string NextUrl { get; set; }
		
		[JsonProperty(PropertyName = "results")]
        [System.Text.Json.Serialization.JsonPropertyName("results")]
        public List<Row> Rows { get; set; }
	}

	public class RootObject
	{
		[JsonProperty(PropertyName = "d")]
        [System.Text.Json.Serialization.JsonPropertyName("d")]
        public Data Data { get; set; }
	}
}
