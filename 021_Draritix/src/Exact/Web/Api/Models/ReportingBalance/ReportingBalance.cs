/*
 * Maps a page of reporting balance rows. RootObject reads "d", and Data holds the rows under
 * "results" and the "__next" link. Each Row carries a numeric Type, a BalanceType string, a Count
 * and three decimal amounts, all taken exactly as sent.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using Exact.Web.Api.Json;
using System;
using Draritix.Data.Providers.Exact;
#nullable enable
namespace Exact.Web.Api.Models.ReportingBalance {
	public class Row
	{
		[JsonProperty(PropertyName = "__metadata")]
        [System.Text.Json.Serialization.JsonPropertyName("__metadata")]
        public Metadata Metadata { get; set; }

		[JsonProperty(PropertyName = "Type")]
        [System.Text.Json.Serialization.JsonPropertyName("Type")]
        public int Type { get; set; }

		[JsonProperty(PropertyName = "BalanceType")]
        [System.Text.Json.Serialization.JsonPropertyName("BalanceType")]
        public string BalanceType { get; set; }
		
		[JsonProperty(PropertyName = "Count")]
        [System.Text.Json.Serialization.JsonPropertyName("Count")]
        public int Count { get; set; }
		
		/// <summary>
		/// The amounts are decimal, so they are kept in base ten without binary floating-point
		/// rounding. Nothing here derives Amount from AmountDebit and AmountCredit; each is read on
		/// its own.
		/// </summary>
		[JsonProperty(PropertyName = "Amount")]
        [System.Text.Json.Serialization.JsonPropertyName("Amount")]
        public decimal Amount { get; set; }
		
		[JsonProperty(PropertyName = "AmountCredit")]
        [System.Text.Json.Serialization.JsonPropertyName("AmountCredit")]
        public decimal AmountCredit { get; set; }
		
		[JsonProperty(PropertyName = "AmountDebit")]
        [System.Text.Json.Serialization.JsonPropertyName("AmountDebit")]
        public decimal AmountDebit { get; set; }

	}

	public class Data
	{
		/// <summary>
		/// Link to the next page; null when the JSON omits it.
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
