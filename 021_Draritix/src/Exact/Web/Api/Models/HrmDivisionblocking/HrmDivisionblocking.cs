/*
 * Maps a page of division blocking records. RootObject reads "d", and Data holds the "results"
 * rows and the "__next" link. Each Result describes one division with its customer, country,
 * currency, tax identifiers, status and blocking status. Creator and Modifier are nullable Guids,
 * while Customer, the dates and the numeric codes are not, and they keep their type defaults when
 * absent. CustomerCode is excluded from both serializers, and its setter trims whatever is
 * assigned to it.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System;
#nullable enable
namespace Exact.Web.Api.Models.HrmDivisionblocking {
	public class Result
	{
		[JsonProperty(PropertyName = "__metadata")]
        [System.Text.Json.Serialization.JsonPropertyName("__metadata")]
        public Metadata Metadata { get; set; }

        /// <summary>
        /// Plain int, so it reads 0 when the field is missing.
        /// </summary>
        [JsonProperty(PropertyName = "BlockingStatus")]
        [System.Text.Json.Serialization.JsonPropertyName("BlockingStatus")]
        public int BlockingStatus { get; set; }
		
		[JsonProperty(PropertyName = "Code")]
        [System.Text.Json.Serialization.JsonPropertyName("Code")]
        public int Code { get; set; }
		
		[JsonProperty(PropertyName = "Country")]
        [System.Text.Json.Serialization.JsonPropertyName("Country")]
        public string Country { get; set; }
		
		[JsonProperty(PropertyName = "CountryDescription")]
        [System.Text.Json.Serialization.JsonPropertyName("CountryDescription")]
        public string CountryDescription { get; set; }
		
		[JsonProperty(PropertyName = "Created")]
        [System.Text.Json.Serialization.JsonPropertyName("Created")]
        public DateTime Created { get; set; }
		
		/// <summary>
		/// Nullable, so a record without a creator keeps null instead of Guid.Empty. Modifier
		/// follows the same rule.
		/// </summary>
		[JsonProperty(PropertyName = "Creator")]
        [System.Text.Json.Serialization.JsonPropertyName("Creator")]
        public Guid? Creator { get; set; }
		
		[JsonProperty(PropertyName = "CreatorFullName")]
        [System.Text.Json.Serialization.JsonPropertyName("CreatorFullName")]
        public string CreatorFullName { get; set; }
		
		[JsonProperty(PropertyName = "Currency")]
        [System.Text.Json.Serialization.JsonPropertyName("Currency")]
        public string Currency { get; set; }
		
		[JsonProperty(PropertyName = "CurrencyDescription")]
        [System.Text.Json.Serialization.JsonPropertyName("CurrencyDescription")]
        public string CurrencyDescription { get; set; }
		
		/// <summary>
		/// Non-nullable, so a missing customer reads as Guid.Empty.
		/// </summary>
		[JsonProperty(PropertyName = "Customer")]
        [System.Text.Json.Serialization.JsonPropertyName("Customer")]
        public Guid Customer { get; set; }

        /// <summary>
        /// Backing field that holds either null or an already trimmed code.
        /// </summary>
        private string? customerCode;

        // Some customer codes contain trailing spaces.
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public string CustomerCode
        {
            get
            {
                return customerCode;
            }

            set
            {
                // Trims both ends, not only the trailing spaces, so "  1234  " becomes "1234". An
                // empty or whitespace-only value is stored as "", and only null stays null.
                if (value is not null)
                {
	                customerCode = value.Trim();
                }
                else
                {
                    customerCode = value;
                }
            }
        }

		[JsonProperty(PropertyName = "CustomerName")]
        [System.Text.Json.Serialization.JsonPropertyName("CustomerName")]
        public string CustomerName { get; set; }
		
		[JsonProperty(PropertyName = "Description")]
        [System.Text.Json.Serialization.JsonPropertyName("Description")]
        public string Description { get; set; }
		
		[JsonProperty(PropertyName = "HID")]
        [System.Text.Json.Serialization.JsonPropertyName("HID")]
        public string HID { get; set; }
		
		/// <summary>
		/// Reads false when absent.
		/// </summary>
		[JsonProperty(PropertyName = "Main")]
        [System.Text.Json.Serialization.JsonPropertyName("Main")]
        public bool Main { get; set; }
		
		[JsonProperty(PropertyName = "Modified")]
        [System.Text.Json.Serialization.JsonPropertyName("Modified")]
        public DateTime Modified { get; set; }
		
		[JsonProperty(PropertyName = "Modifier")]
        [System.Text.Json.Serialization.JsonPropertyName("Modifier")]
        public Guid? Modifier { get; set; }
		
		[JsonProperty(PropertyName = "ModifierFullName")]
        [System.Text.Json.Serialization.JsonPropertyName("ModifierFullName")]
        public string ModifierFullName { get; set; }
		
		[JsonProperty(PropertyName = "SiretNumber")]
        [System.Text.Json.Serialization.JsonPropertyName("SiretNumber")]
        public string SiretNumber { get; set; }
		
		[JsonProperty(PropertyName = "StartDate")]
        [System.Text.Json.Serialization.JsonPropertyName("StartDate")]
        public DateTime StartDate { get; set; }
		
		[JsonProperty(PropertyName = "Status")]
        [System.Text.Json.Serialization.JsonPropertyName("Status")]
        public int Status { get; set; }
		
		[JsonProperty(PropertyName = "TaxOfficeNumber")]
        [System.Text.Json.Serialization.JsonPropertyName("TaxOfficeNumber")]
        public string TaxOfficeNumber { get; set; }
		
		[JsonProperty(PropertyName = "TaxReferenceNumber")]
        [System.Text.Json.Serialization.JsonPropertyName("TaxReferenceNumber")]
        public string TaxReferenceNumber { get; set; }
		
		[JsonProperty(PropertyName = "VATNumber")]
        [System.Text.Json.Serialization.JsonPropertyName("VATNumber")]
        public string VATNumber { get; set; }
		
		[JsonProperty(PropertyName = "Website")]
        [System.Text.Json.Serialization.JsonPropertyName("Website")]
        public string Website { get; set; }

	}

	public class Data
	{
		/// <summary>
		/// Link to the next page as sent by the service; null when the JSON omits it.
		/// </summary>
		[JsonProperty(PropertyName = "__next")]
		[System.Text.Json.Serialization.JsonPropertyName("__next")]
        public string NextUrl { get; set; }
		
		/// <summary>
		/// The element type is Result, and each element is mapped through the attributes above.
		/// </summary>
		[JsonProperty(PropertyName = "results")]
        [System.Text.Json.Serialization.JsonPropertyName("results")]
        public List<Result> Rows { get; set; }
	}

	public class RootObject
	{
		[JsonProperty(PropertyName = "d")]
        [System.Text.Json.Serialization.JsonPropertyName("d")]
        public Data Data { get; set; }
	}
}
