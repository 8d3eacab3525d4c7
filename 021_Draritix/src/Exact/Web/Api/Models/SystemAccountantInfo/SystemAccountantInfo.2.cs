/*
 * Result, Data and RootObject give Newtonsoft.Json the shape of one response envelope: the
 * top-level "d" object becomes RootObject.Data, and its "results" array fills Data.Rows with one
 * Result per element. Each property is bound by its JsonProperty name, not by its C# name, so
 * renaming a property leaves the wire format unchanged.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using DRABEDEX;

#pragma warning disable 1591

namespace Exact.Web.Api.Models.SystemAccountantInfo
{
		[HVX(1)]
		[QVX]
		public partial class Result
		{
			[JsonProperty(PropertyName = "__metadata")]
			public Metadata Metadata { get; set; }
			/// <summary>
			/// The JSON key "ID" is read into and written from Division1AccountID, so serialized
			/// output carries "ID", not the property name.
			/// </summary>
			[JsonProperty(PropertyName = "ID")]
			public Guid Division1AccountID { get; set; }
			[JsonProperty(PropertyName = "Name")]
			public string Name { get; set; }
			[JsonProperty(PropertyName = "AddressLine1")]
			public string AddressLine1 { get; set; }
			[JsonProperty(PropertyName = "AddressLine2")]
			public string AddressLine2 { get; set; }
			[JsonProperty(PropertyName = "AddressLine3")]
			public string AddressLine3 { get; set; }
			[JsonProperty(PropertyName = "Postcode")]
			public string Postcode { get; set; }
			[JsonProperty(PropertyName = "City")]
			public string City { get; set; }
			[JsonProperty(PropertyName = "Email")]
			public string Email { get; set; }
			[JsonProperty(PropertyName = "Phone")]
			public string Phone { get; set; }
			[JsonProperty(PropertyName = "Website")]
			public string Website { get; set; }
			/// <summary>
			/// Typed as object, so any token shape is accepted; Newtonsoft yields a JObject or
			/// JArray for structured values and a plain primitive for scalars.
			/// </summary>
			[JsonProperty(PropertyName = "Logo")]
			public object Logo { get; set; }
			[JsonProperty(PropertyName = "MenuLogoUrl")]
			public string MenuLogoUrl { get; set; }
			/// <summary>
			/// A missing key leaves false, while a JSON null fails deserialization because bool is
			/// not nullable.
			/// </summary>
			[JsonProperty(PropertyName = "IsAccountant")]
			public bool IsAccountant { get; set; }
		}

		[HVX(1)]
		[QVX]
		public partial class Data
		{
			[JsonProperty(PropertyName = "results")]
			public List<Result> Rows { get; set; }
		}

		[HVX(1)]
		[QVX]
		public partial class RootObject
		{
            [JsonProperty(PropertyName = "d")]
			public Data Data { get; set; }
		}
}
