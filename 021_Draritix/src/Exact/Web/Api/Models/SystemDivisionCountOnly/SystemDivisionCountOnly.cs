/*
 * Reads just the "__count" number from the "d" object into Data.Count. The field is a non-nullable
 * int, so a missing key leaves 0.
 */
using Newtonsoft.Json;
using DRABEDEX;

#pragma warning disable 1591

namespace Exact.Web.Api.Models.SystemDivisionCountOnly
{
		public partial class Data
		{
			[JsonProperty(PropertyName = "__count")]
			public int Count { get; set; }
		}

		[HVX(1)]
		[QVX]
		public partial class RootObject
		{
            [JsonProperty(PropertyName = "d")]
			public Data Data { get; set; }
		}
		
}
