/*
 * Maps financial periods from a response whose "d" value is itself the array of rows, with no
 * "results" or "__next" wrapper, so each response carries a single list. Each Row gives a
 * financial year, a period number and the period's start and end dates.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using Exact.Web.Api.Json;
using Draritix.Data.Providers.Exact;
#nullable enable
namespace Exact.Web.Api.Models.FinancialPeriod {
	public class Row
	{
		[JsonProperty(PropertyName = "__metadata")]
        [System.Text.Json.Serialization.JsonPropertyName("__metadata")]
        public Metadata Metadata { get; set; }

		/// <summary>
		/// Stored as short, so only values up to 32767 fit.
		/// </summary>
		[JsonProperty(PropertyName = "FinYear")]
        [System.Text.Json.Serialization.JsonPropertyName("FinYear")]
        public short FinYear { get; set; }
		
		[JsonProperty(PropertyName = "FinPeriod")]
        [System.Text.Json.Serialization.JsonPropertyName("FinPeriod")]
        public short FinPeriod { get; set; }
		
		[JsonProperty(PropertyName = "EndDate")]
        [System.Text.Json.Serialization.JsonPropertyName("EndDate")]
        public DateTime EndDate { get; set; }
		
		[JsonProperty(PropertyName = "StartDate")]
        [System.Text.Json.Serialization.JsonPropertyName("StartDate")]
        public DateTime StartDate { get; set; }

	}

	public class RootObject
	{
		[JsonProperty(PropertyName = "d")]
        [System.Text.Json.Serialization.JsonPropertyName("d")]
        public List<Row> Rows { get; set; }
	}
}
