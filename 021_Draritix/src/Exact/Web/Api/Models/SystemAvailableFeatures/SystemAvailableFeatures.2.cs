/*
 * Maps the "d" object of a response to RootObject, and its "results" array to Data.Rows, where
 * each element carries an integer ID and a Description.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using DRABEDEX;

#pragma warning disable 1591

namespace Exact.Web.Api.Models.SystemAvailableFeatures
{
		[QVX]
		[HVX(1)]
		public partial class Result
		{
			[JsonProperty(PropertyName = "__metadata")]
			public Metadata Metadata { get; set; }
			/// <summary>
			/// A non-nullable int, so a missing key leaves 0 and a JSON null fails deserialization.
			/// </summary>
			[JsonProperty(PropertyName = "ID")]
			public int ID { get; set; }
			[JsonProperty(PropertyName = "Description")]
			public string Description { get; set; }
		}

		[HVX(1)]
		[QVX]
		public partial class Data
		{
			[JsonProperty(PropertyName = "results")]
			public List<Result> Rows { get; set; }
		}

		[QVX]
		[HVX(1)]
		public partial class RootObject
		{
            [JsonProperty(PropertyName = "d")]
			public Data Data { get; set; }
		}
		
}
